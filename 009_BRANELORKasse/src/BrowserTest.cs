/*
 * Opens an 800×450 window that hosts a browser control built at runtime and navigated to a fixed
 * web address. The constructor lays out the form first, then an asynchronous step creates a
 * WebView2 environment whose user data folder is the system temp directory, builds the control,
 * starts its core initialisation and adds it to the form.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BRANELOR.Kasse
{
    public class BrowserTest : Form
    {
        private WebView2 webView21;
        private IContainer components = null;

        public BrowserTest()
        {
            InitializeComponent();
            // The async lambda is invoked as an Action, so the constructor returns at the first
            // await and the control is built only after the environment exists.
            new Action(async () =>
            {
                CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, Path.GetTempPath(), null);
                WebView2 webview = new WebView2();
                var result = webview.EnsureCoreWebView2Async(env).GetAwaiter();
                result.OnCompleted(() =>
                {
                    try
                    {
                        // GetResult rethrows any failure of the core initialisation, so it is
                        // written to the console instead of being lost.
                        result.GetResult();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                });

                webview.Location = new Point(20, 20);
                webview.Size = new Size(400, 400);
                // Fill docking sizes the control to the form, overriding the location and size set
                // just before.
                webview.Dock = DockStyle.Fill;
                webview.Source = new Uri("https://www.bing.com");
                Controls.Add(webview);
            }).Invoke();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.webView21);
            this.Name = "BrowserTest";
            this.Text = "BrowserTest";
            this.ResumeLayout(false);
        }
    }
}
