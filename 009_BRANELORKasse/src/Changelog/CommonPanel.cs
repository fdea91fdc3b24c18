/*
 * Shows a block of changelog HTML in an embedded WebBrowser and lets the user move on with a
 * button or the Enter key. HTML set before the browser has first navigated is held in a field and
 * written into the browser from the Navigated handler. Each click raises NextStepRequested with
 * this panel's Version, and IsLast switches the button caption between "Schließen" and "Weiter".
 */
using System;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Changelog
{
    public partial class CommonPanel : UserControl, IChangeLogPanel
    {
        /// <summary>
        /// Holds HTML assigned through Html while browserLoaded is false, until the Navigated
        /// handler copies it into the browser.
        /// </summary>
        string html = "";
        bool browserLoaded = true;
        private bool isLast = true;

        /// <summary>
        /// Defaults to 0 and is passed unchanged to NextStepRequested handlers.
        /// </summary>
        public int Version { get; set; } = 0;

        public CommonPanel()
        {
            InitializeComponent();

            browserLoaded = false;
            webBrowser.Navigated += (sender, args) =>
            {
                // Assigning DocumentText below starts another navigation and raises Navigated
                // again; setting the flag stops the handler from re-assigning the buffered HTML
                // each time.
                if (!browserLoaded)
                {
                    webBrowser.DocumentText = html;
                    browserLoaded = true;
                }
            };

            KeyUp += (sender, args) =>
            {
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

        public string Html
        {
            // Reads from the browser, so HTML still buffered in the html field is not returned
            // until Navigated has copied it.
            get => webBrowser.DocumentText;
            set
            {
                if (!browserLoaded)
                {
                    html = value;
                }
                else
                {
                    webBrowser.DocumentText = value;
                }
            }
        }

        public bool IsLast
        {
            get => isLast;
            set {
                isLast = value;
                necxtStepButton.Text = isLast ? "Schließen" : "Weiter";
            }
        }

        public void Initialize()
        {
            necxtStepButton.Focus();
        }
    }
}
