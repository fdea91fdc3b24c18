using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRANELOR.Kasse.SignoPad
{
    /// <summary>
    /// Signature window: shows DisplayText, takes the customer's signature drawn on screen and
    /// hands it back as Signature when confirmed with OK. Cancel and "Löschen" discard it.
    /// </summary>
    public class MainWindow : Form
    {
        private readonly Label text = new Label { Dock = DockStyle.Top, Height = 60, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Panel pad = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle };
        private readonly List<List<Point>> strokes = new List<List<Point>>();
        private readonly Button ok = new Button { Text = "OK", Size = new Size(200, 55), Enabled = false };

        /// <summary>The text the customer confirms with the signature.</summary>
        public string DisplayText
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        /// <summary>The signature as an image of the pad's size; null until confirmed.</summary>
        public Image Signature { get; private set; }

        public MainWindow()
        {
            Text = "Unterschrift";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 420);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TopMost = true;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button cancel = new Button { Text = "Abbrechen", Size = new Size(200, 55), DialogResult = DialogResult.Cancel };
            Button clear = new Button { Text = "Löschen", Size = new Size(200, 55) };
            ok.Click += (sender, e) =>
            {
                Signature = Draw();
                DialogResult = DialogResult.OK;
            };
            clear.Click += (sender, e) =>
            {
                strokes.Clear();
                ok.Enabled = false;
                pad.Invalidate();
            };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(clear);

            pad.MouseDown += (sender, e) =>
            {
                strokes.Add(new List<Point> { e.Location });
            };
            pad.MouseMove += (sender, e) =>
            {
                if (e.Button != MouseButtons.Left || strokes.Count == 0) return;
                strokes[strokes.Count - 1].Add(e.Location);
                ok.Enabled = true;
                pad.Invalidate();
            };
            pad.Paint += (sender, e) => DrawStrokes(e.Graphics);

            Controls.Add(pad);
            Controls.Add(text);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        private void DrawStrokes(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color.Black, 3) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round })
            {
                foreach (List<Point> stroke in strokes)
                {
                    if (stroke.Count > 1) graphics.DrawLines(pen, stroke.ToArray());
                }
            }
        }

        private Image Draw()
        {
            Bitmap image = new Bitmap(Math.Max(1, pad.ClientSize.Width), Math.Max(1, pad.ClientSize.Height));
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                DrawStrokes(graphics);
            }
            return image;
        }
    }
}
