using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shown by Program.CheckBranchAndVersion when this terminal's update channel differs from the
    /// channel stored for all terminals of the database. OK takes over the common channel (or, for
    /// a higher local channel, makes it the common one) and restarts; Cancel shuts down.
    /// </summary>
    public class WrongBranchForm : Form
    {
        private static readonly string[] channels = { "", "Release", "Beta", "Alpha", "Dev", "Nightly" };

        public WrongBranchForm(int localBranch, int onlineBranch)
        {
            Text = "Falscher Update-Kanal";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(640, 260);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TopMost = true;

            Label message = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15),
                Text = string.Format("Diese Kasse nutzt den Update-Kanal \"{0}\", die Datenbank ist auf den Kanal \"{1}\" eingestellt.\r\n\r\n" +
                    "Übernehmen: der Kanal wird angeglichen und die Kasse neu gestartet.\r\nHerunterfahren: die Kasse wird ausgeschaltet.",
                    ChannelName(localBranch), ChannelName(onlineBranch))
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button ok = new Button { Text = "Übernehmen", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Herunterfahren", Size = new Size(200, 55), DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(message);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static string ChannelName(int branch)
        {
            return branch > 0 && branch < channels.Length ? channels[branch] : branch.ToString();
        }
    }
}
