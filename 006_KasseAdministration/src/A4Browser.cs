/*
 * Displays a document in a WebView2 browser inside a resizable tool window, with buttons to print
 * it and save a copy. One constructor takes HTML text, writes it to a randomly named temporary
 * .html file, shows that file and deletes it when the form closes. The other shows an existing
 * path or URL directly and picks PDF or HTML printing by its extension. Both attach to an MDI
 * parent when one is given, wire the button handlers after the designer code has created the
 * buttons, and then create the browser asynchronously, adding it to the form once its environment
 * exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Valnezo;
using static Valnezo.Configuration;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace KasseAdministration
{
    public class A4Browser : Form
    {
        private Button LieferscheinExportieren;
        private Button LieferscheinDruckeinstellungen;
        private Button Drucken;

        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Holds the location passed to the second constructor; the HTML-text constructor leaves it
        /// null.
        /// </summary>
        private string Url;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Document is the complete HTML text; it is written to disk because the browser is
        /// navigated by Uri, not fed a string.
        /// </summary>
        public A4Browser(Form Parent, string DocumentTitle, string Document)
        {
            // write to temporary file and hand over to html browser
            string filePath = Path.GetRandomFileName();
            // For example a random name "q1w2e3r4.t5y" becomes "q1w2e3r4.html", and the next line
            // places it in the user's temp directory.
            filePath = Path.ChangeExtension(filePath, "html");
            filePath = Path.Combine(Path.GetTempPath(), filePath);
            File.WriteAllText(filePath, Document);

            // Must run before the Click handlers below are attached, because the buttons are only
            // created here.
            InitializeComponent();
            // A parent that is not an MDI container is ignored and the form stays top-level.
            if (Parent != null && Parent.IsMdiContainer)
            {
                MdiParent = Parent;
            }
            Text = DocumentTitle;

            // Prints the temporary file rather than the string, using the printer configured for
            // Sammelrechnung.
            Drucken.Click += (sender, args) => { Printer.PrintHtml(Print.Sammelrechnung.Printer, filePath); };
            // export HTML document to file
            LieferscheinExportieren.Click += (sender, args) =>
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = _strings.GenericFileDialog_HtmlFilter;
                    sfd.DefaultExt = "htm";
                    sfd.FileName = DocumentTitle + ".htm";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // Saves the original HTML text, so the saved copy does not depend on
                            // the temporary file.
                            File.WriteAllText(sfd.FileName, Document);
                            MessageBox.Show(this, _strings.GenericFileDialog_SaveSuccess, _strings.GenericFileDialog_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception e)
                        {
                            // The exception message is inserted into the localized failure text,
                            // so a failed save only shows a warning.
                            MessageBox.Show(this, string.Format(_strings.GenericFileDialog_SaveFailure, e.Message), _strings.GenericFileDialog_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            };

            // async initialisation helper, to circumvent not having async on the constructor
            new Action(async () =>
                {
                    // The async lambda runs synchronously up to this await; the constructor then
                    // returns and the rest continues later on the UI thread. A null runtime folder
                    // selects the installed WebView2 runtime, and the user data folder is placed
                    // in the temp directory.
                    var env = await CoreWebView2Environment.CreateAsync(null, Path.GetTempPath());
                    WebView2 browser = new WebView2();
                    // Initialization is not awaited; Source is set right away, and any
                    // initialization error is only written to the console by the continuation.
                    var result = browser.EnsureCoreWebView2Async(env).GetAwaiter();
                    result.OnCompleted(() =>
                    {

                        try
                        {
                            result.GetResult();
                        }
                        catch (Exception e)
                        {
                            System.Console.WriteLine(e);
                        }
                    });

                    browser.Location = new Point(2, 2);
                    // Leaves a strip on the right for the buttons: a 800 px form with 100 px
                    // buttons gives a 680 px wide browser. Without a Right anchor the width stays
                    // fixed when the form is resized.
                    browser.Size = new Size(Width - Drucken.Width - 20, Height - 4);
                    browser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                    browser.Source = new Uri(filePath);
                    // add the browser control to the form
                    Controls.Add(browser);
                }
            ).Invoke();

            // remove temporary file on exit
            Closed += (o, e) =>
            {
                // Removes the temporary file once the form has closed.
                File.Delete(filePath);
            };
        }

        /// <summary>
        /// Url may be a local file path or a web address; it is shown as given, with no temporary
        /// copy.
        /// </summary>
        public A4Browser(Form Parent, string DocumentTitle, string Url, bool external=true)
        {
            this.Url = Url;

            InitializeComponent();
            if (Parent != null && Parent.IsMdiContainer)
            {
                MdiParent = Parent;
            }
            Text = DocumentTitle;
            
            Drucken.Click += (sender, args) =>
            {
                // The extension check is on the exact ending ".pdf"; anything else is printed as
                // HTML.
                if (Url.EndsWith(".pdf"))
                {
                    Valnezo.Printer.PrintPDF(Print.Sammelrechnung.Printer, "", Url, 1);
                }
                else
                {
                    Valnezo.Printer.PrintHtml(Print.Sammelrechnung.Printer, Url);
                }
            };
            LieferscheinExportieren.Click += (sender, args) =>
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    // Takes the text after the last dot, so "C:\docs\a.b.pdf" gives "pdf" and the
                    // suggested name becomes the title plus ".pdf".
                    sfd.DefaultExt = Url.Split('.').Last();
                    sfd.Filter = (sfd.DefaultExt.ToLower() == "pdf") ? _strings.GenericFileDialog_PdfFilter : _strings.GenericFileDialog_HtmlFilter;
                    sfd.FileName = DocumentTitle + "." + sfd.DefaultExt;
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // Copies the bytes from Url, which only works when Url is a readable
                            // file path; a web address fails here and the failure warning is
                            // shown.
                            File.WriteAllBytes(sfd.FileName, File.ReadAllBytes(Url));
                            MessageBox.Show(this, _strings.GenericFileDialog_SaveSuccess, _strings.GenericFileDialog_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(this, string.Format(_strings.GenericFileDialog_SaveFailure, e.Message), _strings.GenericFileDialog_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            };

            // async initialisation helper, to circumvent not having async on the constructor
            new Action(async () =>
                {
                            var env = await CoreWebView2Environment.CreateAsync(null, Path.GetTempPath());
                            WebView2 browser = new WebView2();
                            var result = browser.EnsureCoreWebView2Async(env).GetAwaiter();
                            result.OnCompleted(() =>
                            {

                                try
                                {
                                    result.GetResult();
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }
                            });

                            browser.Location = new Point(2, 2);
                            browser.Size = new Size(Width - Drucken.Width - 20, Height - 4);
                            browser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                            browser.Source = new Uri(Url);
                            // add the browser control to the form
                            Controls.Add(browser);
                        }
            ).Invoke();

        }

        /// <summary>
        /// Disposes the designer container only when managed disposal was requested and a container
        /// exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A4Browser));
            this.LieferscheinExportieren = new System.Windows.Forms.Button();
            this.LieferscheinDruckeinstellungen = new System.Windows.Forms.Button();
            this.Drucken = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LieferscheinExportieren
            // 
            resources.ApplyResources(this.LieferscheinExportieren, "LieferscheinExportieren");
            this.LieferscheinExportieren.Name = "LieferscheinExportieren";
            this.LieferscheinExportieren.UseVisualStyleBackColor = true;
            // 
            // LieferscheinDruckeinstellungen
            // 
            resources.ApplyResources(this.LieferscheinDruckeinstellungen, "LieferscheinDruckeinstellungen");
            this.LieferscheinDruckeinstellungen.Name = "LieferscheinDruckeinstellungen";
            this.LieferscheinDruckeinstellungen.UseVisualStyleBackColor = true;
            // 
            // Drucken
            // 
            resources.ApplyResources(this.Drucken, "Drucken");
            this.Drucken.Name = "Drucken";
            this.Drucken.UseVisualStyleBackColor = true;
            // 
            // A4Browser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LieferscheinExportieren);
            this.Controls.Add(this.LieferscheinDruckeinstellungen);
            this.Controls.Add(this.Drucken);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "A4Browser";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
