using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valnezo.Properties;

namespace Valnezo.Controls
{
    public partial class ProductButton2 : UserControl
    {
        /// <summary>
        /// Child controls cover most of the tile, so their clicks are forwarded to this control's
        /// own Click event so the whole tile acts as one button.
        /// </summary>
        public ProductButton2()
        {
            InitializeComponent();
            this.lblName.Click += (sender, args) => this.OnClick(args);
            this.lblNumber.Click += (sender, args) => this.OnClick(args);
            this.lblPrice.Click += (sender, args) => this.OnClick(args);
            this.pictureBox1.Click += (sender, args) => this.OnClick(args);
        }

        /// <summary>
        /// Draws the tile as a nine-part frame: four corners at natural size, four edges stretched
        /// along the sides, and a stretched middle. This needs a parent, because the fill colour is
        /// read from Parent.BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The area outside the rounded corner images shows the parent's colour, so the tile
            // blends into whatever it is placed on.
            Color bgColor = this.Parent.BackColor;
            Graphics g = e.Graphics;
            g.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // The fill covers the whole client area first so corner transparency never shows stale
            // pixels.
            g.FillRectangle(new SolidBrush(bgColor), ClientRectangle);

            // Nearest-neighbour keeps stretched one-pixel-wide edge and middle images crisp
            // instead of blurring them into the background.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Every case follows the same layout with a different image set. A style without a
            // case gets only the background fill and keeps the previous border widths.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    {
                        // Border widths are taken from the current style's edge images on every
                        // paint, so they hold the field defaults of 12 until the first paint.
                        topBorderWidth = Resources.lightGreyO.Height;
                        bottomBorderWidth = Resources.lightGreyU.Height;
                        leftBorderWidth = Resources.lightGreyL.Width;
                        rightBorderWidth = Resources.lightGreyR.Width;
                        g.DrawImage(Resources.lightGreyOL, 0, 0);
                        // The right column is placed 2 pixels in from the right edge. For example,
                        // at the designer width of 321 with a 12-pixel-wide corner, x = 321 - 12 -
                        // 2 = 307.
                        g.DrawImage(Resources.lightGreyOR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, 0);
                        g.DrawImage(Resources.lightGreyUL, 0, ClientRectangle.Height - Resources.lightGreyUL.Height);
                        g.DrawImage(Resources.lightGreyUR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, ClientRectangle.Height - Resources.lightGreyUL.Height);
                        // The top edge spans the gap between the two top corners, less the same
                        // 2-pixel right inset, so it ends exactly where the right corner begins.
                        g.DrawImage(Resources.lightGreyO, Resources.lightGreyOL.Width, 0, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width - 2, Resources.lightGreyO.Height);
                        g.DrawImage(Resources.lightGreyU, Resources.lightGreyUL.Width, ClientRectangle.Height - Resources.lightGreyU.Height, ClientRectangle.Width - Resources.lightGreyUL.Width - Resources.lightGreyUR.Width - 2, Resources.lightGreyU.Height);
                        // The +1 stretches the side edges one pixel further, so they overlap the
                        // bottom corner and no gap row appears after rounding.
                        g.DrawImage(Resources.lightGreyL, 0, Resources.lightGreyOL.Height, Resources.lightGreyL.Width, ClientRectangle.Height - Resources.lightGreyOL.Height - Resources.lightGreyUL.Height + 1);
                        g.DrawImage(Resources.lightGreyR, ClientRectangle.Width - Resources.lightGreyR.Width - 2, Resources.lightGreyOR.Height, Resources.lightGreyR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1);
                        // The middle is drawn last, so it covers the inner area between all four
                        // edges. Its width leaves out the 2-pixel inset, so it reaches one column
                        // further right.
                        g.DrawImage(Resources.lightGreyM, Resources.lightGreyL.Width, Resources.lightGreyO.Height, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1);


                        break;
                    }
                case UIColorStyle.DarkGrey:
                    {
                        // DarkGrey uses the same nine-part layout and offsets as LightGrey, with
                        // the dark image set.
                        topBorderWidth = Resources.darkGreyO.Height;
                        bottomBorderWidth = Resources.darkGreyU.Height;
                        leftBorderWidth = Resources.darkGreyL.Width;
                        rightBorderWidth = Resources.darkGreyR.Width;
                        g.DrawImage(Resources.darkGreyOL, 0, 0);
                        g.DrawImage(Resources.darkGreyOR, ClientRectangle.Width - Resources.darkGreyOR.Width - 2, 0);
                        g.DrawImage(Resources.darkGreyUL, 0, ClientRectangle.Height - Resources.darkGreyUL.Height);
                        g.DrawImage(Resources.darkGreyUR, ClientRectangle.Width - Resources.darkGreyOR.Width - 2, ClientRectangle.Height - Resources.darkGreyUL.Height);
                        g.DrawImage(Resources.darkGreyO, Resources.darkGreyOL.Width, 0, ClientRectangle.Width - Resources.darkGreyOL.Width - Resources.darkGreyOR.Width - 2, Resources.darkGreyO.Height);
                        g.DrawImage(Resources.darkGreyU, Resources.darkGreyUL.Width, ClientRectangle.Height - Resources.darkGreyU.Height, ClientRectangle.Width - Resources.darkGreyUL.Width - Resources.darkGreyUR.Width - 2, Resources.darkGreyU.Height);
                        g.DrawImage(Resources.darkGreyL, 0, Resources.darkGreyOL.Height, Resources.darkGreyL.Width, ClientRectangle.Height - Resources.darkGreyOL.Height - Resources.darkGreyUL.Height + 1);
                        g.DrawImage(Resources.darkGreyR, ClientRectangle.Width - Resources.darkGreyR.Width - 2, Resources.darkGreyOR.Height, Resources.darkGreyR.Width, ClientRectangle.Height - Resources.darkGreyOR.Height - Resources.darkGreyUR.Height + 1);
                        g.DrawImage(Resources.darkGreyM, Resources.darkGreyL.Width, Resources.darkGreyO.Height, ClientRectangle.Width - Resources.darkGreyOL.Width - Resources.darkGreyOR.Width, ClientRectangle.Height - Resources.darkGreyOR.Height - Resources.darkGreyUR.Height + 1);
                        break;
                    }
                case UIColorStyle.White:
                    {
                        // White uses the same nine-part layout and offsets, with the white image
                        // set.
                        topBorderWidth = Resources.whiteO.Height;
                        bottomBorderWidth = Resources.whiteU.Height;
                        leftBorderWidth = Resources.whiteL.Width;
                        rightBorderWidth = Resources.whiteR.Width;
                        g.DrawImage(Resources.whiteOL, 0, 0);
                        g.DrawImage(Resources.whiteOR, ClientRectangle.Width - Resources.whiteOR.Width - 2, 0);
                        g.DrawImage(Resources.whiteUL, 0, ClientRectangle.Height - Resources.whiteUL.Height);
                        g.DrawImage(Resources.whiteUR, ClientRectangle.Width - Resources.whiteOR.Width - 2, ClientRectangle.Height - Resources.whiteUL.Height);
                        g.DrawImage(Resources.whiteO, Resources.whiteOL.Width, 0, ClientRectangle.Width - Resources.whiteOL.Width - Resources.whiteOR.Width - 2, Resources.whiteO.Height);
                        g.DrawImage(Resources.whiteU, Resources.whiteUL.Width, ClientRectangle.Height - Resources.whiteU.Height, ClientRectangle.Width - Resources.whiteUL.Width - Resources.whiteUR.Width - 2, Resources.whiteU.Height);
                        g.DrawImage(Resources.whiteL, 0, Resources.whiteOL.Height, Resources.whiteL.Width, ClientRectangle.Height - Resources.whiteOL.Height - Resources.whiteUL.Height + 1);
                        g.DrawImage(Resources.whiteR, ClientRectangle.Width - Resources.whiteR.Width - 2, Resources.whiteOR.Height, Resources.whiteR.Width, ClientRectangle.Height - Resources.whiteOR.Height - Resources.whiteUR.Height + 1);
                        g.DrawImage(Resources.whiteM, Resources.whiteL.Width, Resources.whiteO.Height, ClientRectangle.Width - Resources.whiteOL.Width - Resources.whiteOR.Width, ClientRectangle.Height - Resources.whiteOR.Height - Resources.whiteUR.Height + 1);
                        break;
                    }
                case UIColorStyle.Red:
                    {
                        // Red uses the same nine-part layout and offsets, with the red image set.
                        topBorderWidth = Resources.redO.Height;
                        bottomBorderWidth = Resources.redU.Height;
                        leftBorderWidth = Resources.redL.Width;
                        rightBorderWidth = Resources.redR.Width;
                        g.DrawImage(Resources.redOL, 0, 0);
                        g.DrawImage(Resources.redOR, ClientRectangle.Width - Resources.redOR.Width - 2, 0);
                        g.DrawImage(Resources.redUL, 0, ClientRectangle.Height - Resources.redUL.Height);
                        g.DrawImage(Resources.redUR, ClientRectangle.Width - Resources.redOR.Width - 2, ClientRectangle.Height - Resources.redUL.Height);
                        g.DrawImage(Resources.redO, Resources.redOL.Width, 0, ClientRectangle.Width - Resources.redOL.Width - Resources.redOR.Width - 2, Resources.redO.Height);
                        g.DrawImage(Resources.redU, Resources.redUL.Width, ClientRectangle.Height - Resources.redU.Height, ClientRectangle.Width - Resources.redUL.Width - Resources.redUR.Width - 2, Resources.redU.Height);
                        g.DrawImage(Resources.redL, 0, Resources.redOL.Height, Resources.redL.Width, ClientRectangle.Height - Resources.redOL.Height - Resources.redUL.Height + 1);
                        g.DrawImage(Resources.redR, ClientRectangle.Width - Resources.redR.Width - 2, Resources.redOR.Height, Resources.redR.Width, ClientRectangle.Height - Resources.redOR.Height - Resources.redUR.Height + 1);
                        g.DrawImage(Resources.redM, Resources.redL.Width, Resources.redO.Height, ClientRectangle.Width - Resources.redOL.Width - Resources.redOR.Width, ClientRectangle.Height - Resources.redOR.Height - Resources.redUR.Height + 1);
                        break;
                    }
                case UIColorStyle.Inset:
                    {
                        // Inset uses the same nine-part layout and offsets, with the inset image
                        // set.
                        topBorderWidth = Resources.insetO.Height;
                        bottomBorderWidth = Resources.insetU.Height;
                        leftBorderWidth = Resources.insetL.Width;
                        rightBorderWidth = Resources.insetR.Width;
                        g.DrawImage(Resources.insetOL, 0, 0);
                        g.DrawImage(Resources.insetOR, ClientRectangle.Width - Resources.insetOR.Width - 2, 0);
                        g.DrawImage(Resources.insetUL, 0, ClientRectangle.Height - Resources.insetUL.Height);
                        g.DrawImage(Resources.insetUR, ClientRectangle.Width - Resources.insetOR.Width - 2, ClientRectangle.Height - Resources.insetUL.Height);
                        g.DrawImage(Resources.insetO, Resources.insetOL.Width, 0, ClientRectangle.Width - Resources.insetOL.Width - Resources.insetOR.Width - 2, Resources.insetO.Height);
                        g.DrawImage(Resources.insetU, Resources.insetUL.Width, ClientRectangle.Height - Resources.insetU.Height, ClientRectangle.Width - Resources.insetUL.Width - Resources.insetUR.Width - 2, Resources.insetU.Height);
                        g.DrawImage(Resources.insetL, 0, Resources.insetOL.Height, Resources.insetL.Width, ClientRectangle.Height - Resources.insetOL.Height - Resources.insetUL.Height + 1);
                        g.DrawImage(Resources.insetR, ClientRectangle.Width - Resources.insetR.Width - 2, Resources.insetOR.Height, Resources.insetR.Width, ClientRectangle.Height - Resources.insetOR.Height - Resources.insetUR.Height + 1);
                        g.DrawImage(Resources.insetM, Resources.insetL.Width, Resources.insetO.Height, ClientRectangle.Width - Resources.insetOL.Width - Resources.insetOR.Width, ClientRectangle.Height - Resources.insetOR.Height - Resources.insetUR.Height + 1);
                        break;
                    }
                case UIColorStyle.GreenInset:
                    {
                        // GreenInset uses the same nine-part layout and offsets, with the green
                        // inset image set.
                        topBorderWidth = Resources.greenInsetO.Height;
                        bottomBorderWidth = Resources.greenInsetU.Height;
                        leftBorderWidth = Resources.greenInsetL.Width;
                        rightBorderWidth = Resources.greenInsetR.Width;
                        g.DrawImage(Resources.greenInsetOL, 0, 0);
                        g.DrawImage(Resources.greenInsetOR, ClientRectangle.Width - Resources.greenInsetOR.Width - 2, 0);
                        g.DrawImage(Resources.greenInsetUL, 0, ClientRectangle.Height - Resources.greenInsetUL.Height);
                        g.DrawImage(Resources.greenInsetUR, ClientRectangle.Width - Resources.greenInsetOR.Width - 2, ClientRectangle.Height - Resources.greenInsetUL.Height);
                        g.DrawImage(Resources.greenInsetO, Resources.greenInsetOL.Width, 0, ClientRectangle.Width - Resources.greenInsetOL.Width - Resources.greenInsetOR.Width - 2, Resources.greenInsetO.Height);
                        g.DrawImage(Resources.greenInsetU, Resources.greenInsetUL.Width, ClientRectangle.Height - Resources.greenInsetU.Height, ClientRectangle.Width - Resources.greenInsetUL.Width - Resources.greenInsetUR.Width - 2, Resources.greenInsetU.Height);
                        g.DrawImage(Resources.greenInsetL, 0, Resources.greenInsetOL.Height, Resources.greenInsetL.Width, ClientRectangle.Height - Resources.greenInsetOL.Height - Resources.greenInsetUL.Height + 1);
                        g.DrawImage(Resources.greenInsetR, ClientRectangle.Width - Resources.greenInsetR.Width - 2, Resources.greenInsetOR.Height, Resources.greenInsetR.Width, ClientRectangle.Height - Resources.greenInsetOR.Height - Resources.greenInsetUR.Height + 1);
                        g.DrawImage(Resources.greenInsetM, Resources.greenInsetL.Width, Resources.greenInsetO.Height, ClientRectangle.Width - Resources.greenInsetOL.Width - Resources.greenInsetOR.Width, ClientRectangle.Height - Resources.greenInsetOR.Height - Resources.greenInsetUR.Height + 1);
                        break;
                    }
            }
        }
    }
}
