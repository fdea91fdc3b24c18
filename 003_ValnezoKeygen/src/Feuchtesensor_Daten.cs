using System.Drawing;
using System.Windows.Forms;

namespace Valnezo.Keygen
{
	/// <summary>
	/// Daten des Feuchtesensors einer Komponente: Steigung und Offset der linearen Umrechnung.
	/// Beide gehen mal 1000 als ushort in den QR-Code, daher 0 bis 65,535.
	/// </summary>
	public class Feuchtesensor_Daten : Form
	{
		private NumericUpDown numSteigung = new NumericUpDown { Location = new Point(90, 12), DecimalPlaces = 3, Maximum = 65.535M, Increment = 0.1M };
		private NumericUpDown numOffset = new NumericUpDown { Location = new Point(90, 40), DecimalPlaces = 3, Maximum = 65.535M, Increment = 0.1M };

		public SensorFormula Value
		{
			get { return new SensorFormula(numOffset.Value, numSteigung.Value); }
		}

		public Feuchtesensor_Daten(SensorFormula sensor)
		{
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(12, 75) };
			var btnAbbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(115, 75) };

			Controls.Add(new Label { Text = "Steigung:", Location = new Point(12, 14), AutoSize = true });
			Controls.Add(numSteigung);
			Controls.Add(new Label { Text = "Offset:", Location = new Point(12, 42), AutoSize = true });
			Controls.Add(numOffset);
			Controls.Add(btnOk);
			Controls.Add(btnAbbrechen);

			Text = "Feuchte-Sensor";
			ClientSize = new Size(220, 110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			AcceptButton = btnOk;
			CancelButton = btnAbbrechen;

			if (sensor != null)
			{
				numSteigung.Value = sensor.Steigung;
				numOffset.Value = sensor.Offset;
			}
		}
	}
}
