/*
 * Configuration step for version 115 that only shows a notice that nothing needs configuring.
 * Clicking the button or pressing Enter raises NextStepRequested with 115. IsLast sets the button
 * caption.
 */
using BRANELOR.Kasse.Administration;
using Valnezo.Administration;
using System;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Changelog
{
    public partial class Version115Panel : UserControl, IChangeLogPanel
    {
        private bool isLast = true;

        /// <summary>
        /// Passed to NextStepRequested handlers so they know this step finished.
        /// </summary>
        public int Version { get; set; } = 115;

        public Version115Panel()
        {
            InitializeComponent();

            KeyUp += (sender, args) =>
            {
                // Lets Enter act like a click on the next-step button.
                if (args.KeyCode == Keys.Return || args.KeyCode == Keys.Return)
                {
                    args.Handled = true;
                    necxtStepButton.PerformClick();
                }
            };

            necxtStepButton.Click += (sender, args) =>
            {
                NextStepRequested?.Invoke(Version);
            };
        }

        public event NextStepHandler NextStepRequested;

        public event RestartRequestedHandler RestartRequested;

        public bool IsLast
        {
            get => isLast;
            set
            {
                isLast = value;
                necxtStepButton.Text = isLast ? "Schließen" : "Weiter";
            }
        }

        /// <summary>
        /// No setup is needed, so unlike the other panels this does not move focus to the button.
        /// </summary>
        public void Initialize()
        {
            
        }
    }
}
