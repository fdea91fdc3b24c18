using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shows a stored receipt-format document (office mode, "Beleg anzeigen") and prints it on the
    /// receipt printer.
    /// </summary>
    public class BonBrowser : Form
    {
        public BonBrowser(Form parent, string documentTitle, string file)
        {
            Text = documentTitle;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(500, 800);
            Font = new Font("Microsoft Sans Serif", 14F);

            WebView2 browser = new WebView2 { Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button close = new Button { Text = "Schließen", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            Button print = new Button { Text = "Drucken", Size = new Size(200, 55) };
            print.Click += (sender, e) =>
            {
                if (file.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                    Valnezo.Printer.PrintPDF(Valnezo.Configuration.Print.Abholbelege.Printer, "", file, 1);
                else
                    Valnezo.Printer.PrintHtml(Valnezo.Configuration.Print.Abholbelege.Printer, file);
            };
            buttons.Controls.Add(close);
            buttons.Controls.Add(print);
            Controls.Add(browser);
            Controls.Add(buttons);
            CancelButton = close;

            Shown += async (sender, e) =>
            {
                await browser.EnsureCoreWebView2Async();
                browser.Source = new Uri(file);
            };
        }
    }
}
