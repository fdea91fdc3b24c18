using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shown by Program.CheckBranchAndVersion when another terminal of the database already runs a
    /// newer build. OK starts this older build anyway; Cancel shuts down.
    /// </summary>
    public class WrongVersionForm : Form
    {
        public WrongVersionForm(int localVersion, int onlineVersion)
        {
            Text = "Veraltete Version";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(640, 260);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TopMost = true;

            Label message = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15),
                Text = string.Format("Diese Kasse hat den Stand {0}, an der Datenbank arbeitet bereits der neuere Stand {1}.\r\n\r\n" +
                    "Bitte aktualisieren Sie die Kasse.\r\nTrotzdem starten: die Kasse startet mit dem alten Stand.\r\nHerunterfahren: die Kasse wird ausgeschaltet.",
                    localVersion, onlineVersion)
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button ok = new Button { Text = "Trotzdem starten", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Herunterfahren", Size = new Size(200, 55), DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(message);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
