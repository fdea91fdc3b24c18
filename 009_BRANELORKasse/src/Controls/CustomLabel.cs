/*
 * Draws a label whose four edges each get their own color, width and style. The base label paints
 * its background and text first, and then ControlPaint.DrawBorder draws all four borders over the
 * client rectangle in one call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRANELOR.Kasse.Properties;
using Valnezo.Configuration;

namespace BRANELOR.Kasse.Controls
{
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

        /// <summary>
        /// Paint the necessary bits
        /// </summary>
        /// <param name="e">Graphics object</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // DrawBorder takes its sides in the order left, top, right, bottom, so the Top values
            // are passed before the Right ones here.
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, LeftBorder.BorderColor, LeftBorder.BorderSize, LeftBorder.BorderStyle, TopBorder.BorderColor, TopBorder.BorderSize, TopBorder.BorderStyle, RightBorder.BorderColor, RightBorder.BorderSize, RightBorder.BorderStyle, BottomBorder.BorderColor, BottomBorder.BorderSize, BottomBorder.BorderStyle);
        }
    }
}
