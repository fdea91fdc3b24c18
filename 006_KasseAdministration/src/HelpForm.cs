using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

namespace KasseAdministration
{
    /// <summary>
    /// Shows one page of the help, given by its path below the help folder ("Hilfe" beside the
    /// program). Without that page the window says so.
    /// </summary>
    public class HelpForm : Form
    {
        public string HelpPath { get; private set; }

        private Label lblMissing;
        private WebView2 browser;
        private IContainer components = null;

        public HelpForm(string path)
        {
            InitializeComponent();
            HelpPath = path;

            string file = Path.Combine(Application.StartupPath, "Hilfe", path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(file))
            {
                browser.Source = new Uri(file);
                browser.Visible = true;
                lblMissing.Visible = false;
            }
            else
            {
                lblMissing.Text = string.Format(lblMissing.Text, path);
                browser.Visible = false;
                lblMissing.Visible = true;
            }

            Activated += (o, e) =>
            {
                Program.MainForm.ActiveForm = this;
            };
            Deactivate += (o, e) =>
            {
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HelpForm));
            lblMissing = new Label();
            browser = new WebView2();
            SuspendLayout();

            resources.ApplyResources(lblMissing, "lblMissing");
            lblMissing.Name = "lblMissing";

            browser.Dock = DockStyle.Fill;
            browser.Name = "browser";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(browser);
            Controls.Add(lblMissing);
            Name = "HelpForm";
            ShowIcon = false;
            ResumeLayout(false);
        }
    }
}
