using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Valnezo.Controls
{
    /// <summary>
    /// A label with a separately configured color, size and style for each of its four sides.
    /// </summary>
    public class CustomLabel : Label
    {
        [Browsable(true)]
        public Border LeftBorder { get; set; }

        [Browsable(true)]
        public Border RightBorder { get; set; }

        [Browsable(true)]
        public Border TopBorder { get; set; }

        [Browsable(true)]
        public Border BottomBorder { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base draws the text first, so the border is painted on top of it. All four
            // Border properties must be assigned before the first paint, because each one is
            // dereferenced here.
            base.OnPaint(e);

            //Left, top, right, bottom
            ControlPaint.DrawBorder(e.Graphics, 
                this.ClientRectangle, 
                this.LeftBorder.BorderColor, this.LeftBorder.BorderSize, this.LeftBorder.BorderStyle,
                this.TopBorder.BorderColor, this.TopBorder.BorderSize, this.TopBorder.BorderStyle,
                this.RightBorder.BorderColor, this.RightBorder.BorderSize, this.RightBorder.BorderStyle,
                this.BottomBorder.BorderColor, this.BottomBorder.BorderSize, this.BottomBorder.BorderStyle);
        }
    }
}
