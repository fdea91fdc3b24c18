// Stands in for Microsoft.Web.WebView2.WinForms.WebView2 (a browser control rendered by Edge, not here):
// a plain control that holds the page it is pointed at (Source) and shows it as text: the page's
// address, then for an HTML or text file its text without markup, for any other file (PDF) its name and size.
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        private Uri source;

        public WebView2()
        {
            BackColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>The environment given to EnsureCoreWebView2Async; null until then.</summary>
        public CoreWebView2Environment Environment { get; private set; }

        /// <summary>The page shown; setting it loads the page's text.</summary>
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                Text = Load(value);
                Invalidate();
            }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            Environment = environment;
            return Task.FromResult(true);
        }

        private static string Load(Uri uri)
        {
            if (uri == null) return "";
            if (!uri.IsFile) return uri.ToString();
            string path = uri.LocalPath;
            if (!File.Exists(path)) return uri.ToString();
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".html" || ext == ".htm" || ext == ".txt" || ext == ".xml")
            {
                string html = File.ReadAllText(path);
                html = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                html = Regex.Replace(html, "<(br|/p|/tr|/div|/h[1-6]|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, "<[^>]+>", "");
                html = System.Net.WebUtility.HtmlDecode(html);
                html = Regex.Replace(html, "[ \t\r]+", " ");
                html = Regex.Replace(html, "\n\\s*\n+", "\n");
                return uri.LocalPath + "\n\n" + html.Trim();
            }
            return uri.LocalPath + "\n\n" + Path.GetFileName(path) + " (" + new FileInfo(path).Length + " Bytes)";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 4, Width - 8, Height - 8), ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }
    }
}
