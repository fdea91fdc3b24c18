using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Non-modal notice from Program.ShowUpdateWarning that a newer version is available on the
    /// update server. It holds Global.ForeGroundBlocked (set by the caller) until it is closed.
    /// </summary>
    public class UpdateNotificationForm : Form
    {
        public UpdateNotificationForm(string currentVersion, string newVersion)
        {
            Text = "Update verfügbar";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 220);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TopMost = true;

            Label message = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15),
                Text = string.Format("Eine neue Version der Kassensoftware ist verfügbar.\r\n\r\nInstalliert: {0}\r\nVerfügbar: {1}\r\n\r\nDas Update wird beim nächsten Start der Kasse angeboten.", (currentVersion ?? "").Trim(), (newVersion ?? "").Trim())
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button ok = new Button { Text = "OK", Size = new Size(200, 55) };
            ok.Click += (sender, e) => Close();
            buttons.Controls.Add(ok);
            Controls.Add(message);
            Controls.Add(buttons);
            AcceptButton = ok;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Valnezo.Global.ForeGroundBlocked = false;
        }
    }
}
