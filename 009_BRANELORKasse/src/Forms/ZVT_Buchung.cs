using System;
using System.Drawing;
using System.Windows.Forms;
using ZVT;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// The card terminal's end of day (Tagesabschluss), opened by GlobalTimer when it is due:
    /// starts it, shows the terminal's status texts and then the result, and closes. Closing
    /// frees the foreground that GlobalTimer claimed for it.
    /// </summary>
    public class ZVT_Buchung : Form
    {
        private readonly Label status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public ZVT_Buchung()
        {
            Text = "Kartenterminal: Tagesabschluss";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 200);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            TopMost = true;
            status.Text = "Tagesabschluss wird durchgeführt ...";
            Controls.Add(status);

            Client.SetIntermediateStatusEventHandler showStatus = message => BeginInvoke((Action)(() => status.Text = message));
            Client.OnSetIntermediateStatus += showStatus;
            FormClosed += (sender, e) => Client.OnSetIntermediateStatus -= showStatus;

            Shown += (sender, e) =>
            {
                Application.DoEvents();
                try
                {
                    Client.Tagesabschluss();
                    DateTime start = DateTime.Now;
                    while (Client.Busy && (DateTime.Now - start).TotalSeconds < 300)
                        Application.DoEvents();
                    // The result stays on screen for a few seconds before the window closes.
                    status.Text = Client.Success ? "Tagesabschluss erfolgreich" : "Tagesabschluss fehlgeschlagen";
                    for (DateTime shown = DateTime.Now; (DateTime.Now - shown).TotalSeconds < 3; System.Threading.Thread.Sleep(20))
                        Application.DoEvents();
                }
                catch (Exception ex)
                {
                    Valnezo.Log.Manager.Add("ZVT_Buchung", "Tagesabschluss fehlgeschlagen", ex, Valnezo.Log.Type.Error);
                }
                Close();
            };
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Valnezo.Global.ForeGroundBlocked = false;
        }
    }
}
