using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shown at start when the card terminal is active: waits Zvt.StartDelay seconds so the
    /// terminal has booted before the Kasse registers with it, counting down on screen.
    /// </summary>
    public class ZvtWaitingDialog : Form
    {
        private readonly Timer timer = new Timer { Interval = 1000 };
        private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Bottom, Height = 30 };
        private readonly Label message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private int remaining;

        public ZvtWaitingDialog()
        {
            Text = "Kartenterminal";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(500, 160);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            TopMost = true;

            remaining = Math.Max(0, Valnezo.Configuration.Zvt.StartDelay);
            progress.Maximum = Math.Max(1, remaining);
            Controls.Add(message);
            Controls.Add(progress);
            ShowRemaining();

            timer.Tick += (sender, e) =>
            {
                remaining--;
                ShowRemaining();
                if (remaining <= 0)
                {
                    timer.Stop();
                    DialogResult = DialogResult.OK;
                }
            };
            Shown += (sender, e) => timer.Start();
        }

        private void ShowRemaining()
        {
            message.Text = string.Format("Warte auf das Kartenterminal ... {0} s", Math.Max(0, remaining));
            progress.Value = Math.Min(progress.Maximum, progress.Maximum - Math.Max(0, remaining));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
