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
            // The base draws the text first, so the border is painted on top of it. A side
            // whose Border property is not assigned is left undrawn.
            base.OnPaint(e);

            //Left, top, right, bottom
            ControlPaint.DrawBorder(e.Graphics, 
                this.ClientRectangle, 
                this.LeftBorder?.BorderColor ?? Color.Empty, this.LeftBorder?.BorderSize ?? 0, this.LeftBorder?.BorderStyle ?? ButtonBorderStyle.None,
                this.TopBorder?.BorderColor ?? Color.Empty, this.TopBorder?.BorderSize ?? 0, this.TopBorder?.BorderStyle ?? ButtonBorderStyle.None,
                this.RightBorder?.BorderColor ?? Color.Empty, this.RightBorder?.BorderSize ?? 0, this.RightBorder?.BorderStyle ?? ButtonBorderStyle.None,
                this.BottomBorder?.BorderColor ?? Color.Empty, this.BottomBorder?.BorderSize ?? 0, this.BottomBorder?.BorderStyle ?? ButtonBorderStyle.None);
        }
    }
}
