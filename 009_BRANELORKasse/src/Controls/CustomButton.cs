/*
 * Paints a button whose face is built from nine bitmaps per color style, chosen by ColorStyle and
 * stretched to the control's size, then draws the button's Image and Text over that face. Setting
 * ColorStyle invalidates the control. The next OnPaint picks the matching bitmap set, stores the
 * thickness of its four edge bitmaps in the border fields, and then uses those thicknesses as
 * margins to place the image and text. The border fields are shared state within one paint: the
 * skin step writes them and the layout steps read them, so the skin must be drawn first.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRANELOR.Kasse.Properties;
using System.ComponentModel;

namespace BRANELOR.Kasse.Controls
{
    /// <summary>
    /// Button subclass that replaces the standard face with a bitmap skin. Only ColorStyle, Image,
    /// ImageAlign, Text, TextAlign, Font, ForeColor and RightToLeft change what OnPaint draws;
    /// pressed, hovered, focused and disabled states are not consulted.
    /// </summary>
    public class CustomButton : Button
    {
        /// <summary>
        /// Pixel margins used to inset the image and text from the edges. The 12 is only a starting
        /// value: every paint that matches a style case overwrites all four from that style's
        /// bitmap sizes before they are read. The initial value is used only when ColorStyle holds
        /// a value that no case handles.
        /// </summary>
        private int leftBorderWidth = 12;
        private int topBorderWidth = 12;
        /// <summary>
        /// Read only by the bottom-aligned image and text placement.
        /// </summary>
        private int bottomBorderWidth = 12;
        private int rightBorderWidth = 12;
        /// <summary>
        /// Backing field for ColorStyle. Its initial value equals the DefaultValue attribute below,
        /// so the designer treats LightGrey as unchanged and leaves it out of generated code.
        /// </summary>
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        /// <summary>
        /// Browsable makes the style selectable in the property grid at design time.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get
            {
                return colorStyle;
            }
            set
            {
                colorStyle = value;
                // Queues a repaint so the new bitmap set appears. Without it the old skin stays
                // visible until something else invalidates the control.
                Invalidate();
            }
        }

        /// <summary>
        /// Adds nothing to Button's construction; the whole appearance comes from OnPaint.
        /// </summary>
        public CustomButton()
        {
        }


        /// <summary>
        /// Draws the skin, then the image, then the text, each over the previous one. base.OnPaint
        /// is not called, so the standard button face is not drawn and handlers attached to the
        /// Paint event are not raised from here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The control must have a parent when painted, because Parent is dereferenced here.
            // Filling with the parent's color means any area the skin bitmaps leave uncovered, or
            // only partly cover, shows the surrounding surface rather than the button's own
            // BackColor.
            Color backcolor = this.Parent.BackColor;

            Graphics g = pevent.Graphics;
            // Pixel units make DrawImage coordinates and MeasureString sizes match the bitmaps'
            // Width and Height values, so the margin arithmetic below stays in one unit.
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            g.FillRectangle(new SolidBrush(backcolor), this.ClientRectangle);
            // Nearest-neighbor scaling repeats source pixels when the edge and middle bitmaps are
            // stretched, instead of blending them with neighboring pixels.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Each case follows the same layout with its own bitmap set. A style value not matched
            // here draws no skin and leaves the border fields at their previous values.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:

                    // Top and bottom margins come from the heights of the bitmaps stretched along
                    // the top and bottom edges; left and right margins come from the widths of the
                    // bitmaps stretched down the sides.
                    topBorderWidth = Properties.Resources.lightGreyO.Height;
                    bottomBorderWidth = Properties.Resources.lightGreyU.Height;
                    leftBorderWidth = Properties.Resources.lightGreyL.Width;
                    rightBorderWidth = Properties.Resources.lightGreyR.Width;

                    // The four bitmaps placed at the corners are drawn at their natural size. The
                    // two on the right are pulled 2 pixels in from the right edge.
                    g.DrawImage(Properties.Resources.lightGreyOL, 0, 0);
                    // Example: client width 100 with a right-corner bitmap 10 wide puts it at x =
                    // 100 - 10 - 2 = 88.
                    g.DrawImage(Properties.Resources.lightGreyOR, this.ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.lightGreyUL, 0, this.ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    g.DrawImage(Properties.Resources.lightGreyUR, this.ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    // The top strip starts where the top-left bitmap ends and is stretched to meet
                    // the top-right one. With both corners 10 wide and client width 100, it is 100
                    // - 10 - 10 - 2 = 78 wide, from x 10 to 88, so it touches the corner placed at
                    // 88.
                    g.DrawImage(Properties.Resources.lightGreyO, Properties.Resources.lightGreyOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width - 2, Properties.Resources.lightGreyO.Height);
                    // The bottom strip uses the same width formula, using the bottom corner
                    // bitmaps' widths.
                    g.DrawImage(Properties.Resources.lightGreyU, Properties.Resources.lightGreyUL.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyU.Height, this.ClientRectangle.Width - Properties.Resources.lightGreyUL.Width - Properties.Resources.lightGreyUR.Width - 2, Properties.Resources.lightGreyU.Height);
                    // The side strip fills the height between the top and bottom corner bitmaps
                    // plus one pixel. With client height 40 and 10-pixel corners it is 40 - 10 -
                    // 10 + 1 = 21 tall from y 10, so it overlaps the bottom corner's first row and
                    // leaves no gap when rounding differs.
                    g.DrawImage(Properties.Resources.lightGreyL, 0, Properties.Resources.lightGreyOL.Height, Properties.Resources.lightGreyL.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOL.Height - Properties.Resources.lightGreyUL.Height + 1);
                    // The right strip shares the right corners' 2-pixel inset, so its x equals the
                    // right corners' x when the strip and corners are the same width.
                    g.DrawImage(Properties.Resources.lightGreyR, this.ClientRectangle.Width - Properties.Resources.lightGreyR.Width - 2, Properties.Resources.lightGreyOR.Height, Properties.Resources.lightGreyR.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    // The middle bitmap fills the area inside the edges. Its width subtracts only
                    // the two corner widths and not the 2-pixel inset, so it runs slightly under
                    // the right strip, which is drawn earlier and is covered where they overlap.
                    g.DrawImage(Properties.Resources.lightGreyM, Properties.Resources.lightGreyL.Width, Properties.Resources.lightGreyO.Height, this.ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    break;
                // Same layout as LightGrey, using the darkGrey bitmaps.
                case UIColorStyle.DarkGrey:

                    topBorderWidth = Properties.Resources.darkGreyO.Height;
                    bottomBorderWidth = Properties.Resources.darkGreyU.Height;
                    leftBorderWidth = Properties.Resources.darkGreyL.Width;
                    rightBorderWidth = Properties.Resources.darkGreyR.Width;

                    g.DrawImage(Properties.Resources.darkGreyOL, 0, 0);
                    g.DrawImage(Properties.Resources.darkGreyOR, this.ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.darkGreyUL, 0, this.ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Properties.Resources.darkGreyUR, this.ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Properties.Resources.darkGreyO, Properties.Resources.darkGreyOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width - 2, Properties.Resources.darkGreyO.Height);
                    g.DrawImage(Properties.Resources.darkGreyU, Properties.Resources.darkGreyUL.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyU.Height, this.ClientRectangle.Width - Properties.Resources.darkGreyUL.Width - Properties.Resources.darkGreyUR.Width - 2, Properties.Resources.darkGreyU.Height);
                    g.DrawImage(Properties.Resources.darkGreyL, 0, Properties.Resources.darkGreyOL.Height, Properties.Resources.darkGreyL.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOL.Height - Properties.Resources.darkGreyUL.Height + 1);
                    g.DrawImage(Properties.Resources.darkGreyR, this.ClientRectangle.Width - Properties.Resources.darkGreyR.Width - 2, Properties.Resources.darkGreyOR.Height, Properties.Resources.darkGreyR.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    g.DrawImage(Properties.Resources.darkGreyM, Properties.Resources.darkGreyL.Width, Properties.Resources.darkGreyO.Height, this.ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    break;
                // Same layout as LightGrey, using the white bitmaps.
                case UIColorStyle.White:
                    topBorderWidth = Properties.Resources.whiteO.Height;
                    bottomBorderWidth = Properties.Resources.whiteU.Height;
                    leftBorderWidth = Properties.Resources.whiteL.Width;
                    rightBorderWidth = Properties.Resources.whiteR.Width;

                    g.DrawImage(Properties.Resources.whiteOL, 0, 0);
                    g.DrawImage(Properties.Resources.whiteOR, this.ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.whiteUL, 0, this.ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    g.DrawImage(Properties.Resources.whiteUR, this.ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    g.DrawImage(Properties.Resources.whiteO, Properties.Resources.whiteOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width - 2, Properties.Resources.whiteO.Height);
                    g.DrawImage(Properties.Resources.whiteU, Properties.Resources.whiteUL.Width, this.ClientRectangle.Height - Properties.Resources.whiteU.Height, this.ClientRectangle.Width - Properties.Resources.whiteUL.Width - Properties.Resources.whiteUR.Width - 2, Properties.Resources.whiteU.Height);
                    g.DrawImage(Properties.Resources.whiteL, 0, Properties.Resources.whiteOL.Height, Properties.Resources.whiteL.Width, this.ClientRectangle.Height - Properties.Resources.whiteOL.Height - Properties.Resources.whiteUL.Height + 1);
                    g.DrawImage(Properties.Resources.whiteR, this.ClientRectangle.Width - Properties.Resources.whiteR.Width - 2, Properties.Resources.whiteOR.Height, Properties.Resources.whiteR.Width, this.ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    g.DrawImage(Properties.Resources.whiteM, Properties.Resources.whiteL.Width, Properties.Resources.whiteO.Height, this.ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width, this.ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    break;
                // Same layout as LightGrey, using the red bitmaps.
                case UIColorStyle.Red:
                    topBorderWidth = Properties.Resources.redO.Height;
                    bottomBorderWidth = Properties.Resources.redU.Height;
                    leftBorderWidth = Properties.Resources.redL.Width;
                    rightBorderWidth = Properties.Resources.redR.Width;

                    g.DrawImage(Properties.Resources.redOL, 0, 0);
                    g.DrawImage(Properties.Resources.redOR, this.ClientRectangle.Width - Properties.Resources.redOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.redUL, 0, this.ClientRectangle.Height - Properties.Resources.redUL.Height);
                    g.DrawImage(Properties.Resources.redUR, this.ClientRectangle.Width - Properties.Resources.redOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.redUL.Height);
                    g.DrawImage(Properties.Resources.redO, Properties.Resources.redOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width - 2, Properties.Resources.redO.Height);
                    g.DrawImage(Properties.Resources.redU, Properties.Resources.redUL.Width, this.ClientRectangle.Height - Properties.Resources.redU.Height, this.ClientRectangle.Width - Properties.Resources.redUL.Width - Properties.Resources.redUR.Width - 2, Properties.Resources.redU.Height);
                    g.DrawImage(Properties.Resources.redL, 0, Properties.Resources.redOL.Height, Properties.Resources.redL.Width, this.ClientRectangle.Height - Properties.Resources.redOL.Height - Properties.Resources.redUL.Height + 1);
                    g.DrawImage(Properties.Resources.redR, this.ClientRectangle.Width - Properties.Resources.redR.Width - 2, Properties.Resources.redOR.Height, Properties.Resources.redR.Width, this.ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    g.DrawImage(Properties.Resources.redM, Properties.Resources.redL.Width, Properties.Resources.redO.Height, this.ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width, this.ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    break;
                // Same layout as LightGrey, using the inset bitmaps.
                case UIColorStyle.Inset:
                    topBorderWidth = Properties.Resources.insetO.Height;
                    bottomBorderWidth = Properties.Resources.insetU.Height;
                    leftBorderWidth = Properties.Resources.insetL.Width;
                    rightBorderWidth = Properties.Resources.insetR.Width;

                    g.DrawImage(Properties.Resources.insetOL, 0, 0);
                    g.DrawImage(Properties.Resources.insetOR, this.ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.insetUL, 0, this.ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    g.DrawImage(Properties.Resources.insetUR, this.ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    g.DrawImage(Properties.Resources.insetO, Properties.Resources.insetOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width - 2, Properties.Resources.insetO.Height);
                    g.DrawImage(Properties.Resources.insetU, Properties.Resources.insetUL.Width, this.ClientRectangle.Height - Properties.Resources.insetU.Height, this.ClientRectangle.Width - Properties.Resources.insetUL.Width - Properties.Resources.insetUR.Width - 2, Properties.Resources.insetU.Height);
                    g.DrawImage(Properties.Resources.insetL, 0, Properties.Resources.insetOL.Height, Properties.Resources.insetL.Width, this.ClientRectangle.Height - Properties.Resources.insetOL.Height - Properties.Resources.insetUL.Height + 1);
                    g.DrawImage(Properties.Resources.insetR, this.ClientRectangle.Width - Properties.Resources.insetR.Width - 2, Properties.Resources.insetOR.Height, Properties.Resources.insetR.Width, this.ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);
                    g.DrawImage(Properties.Resources.insetM, Properties.Resources.insetL.Width, Properties.Resources.insetO.Height, this.ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width, this.ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);

                    break;
                // Same layout as LightGrey, using the greenInset bitmaps.
                case UIColorStyle.GreenInset:
                    topBorderWidth = Properties.Resources.greenInsetO.Height;
                    bottomBorderWidth = Properties.Resources.greenInsetU.Height;
                    leftBorderWidth = Properties.Resources.greenInsetL.Width;
                    rightBorderWidth = Properties.Resources.greenInsetR.Width;

                    g.DrawImage(Properties.Resources.greenInsetOL, 0, 0);
                    g.DrawImage(Properties.Resources.greenInsetOR, this.ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.greenInsetUL, 0, this.ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Properties.Resources.greenInsetUR, this.ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Properties.Resources.greenInsetO, Properties.Resources.greenInsetOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width - 2, Properties.Resources.greenInsetO.Height);
                    g.DrawImage(Properties.Resources.greenInsetU, Properties.Resources.greenInsetUL.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetU.Height, this.ClientRectangle.Width - Properties.Resources.greenInsetUL.Width - Properties.Resources.greenInsetUR.Width - 2, Properties.Resources.greenInsetU.Height);
                    g.DrawImage(Properties.Resources.greenInsetL, 0, Properties.Resources.greenInsetOL.Height, Properties.Resources.greenInsetL.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOL.Height - Properties.Resources.greenInsetUL.Height + 1);
                    g.DrawImage(Properties.Resources.greenInsetR, this.ClientRectangle.Width - Properties.Resources.greenInsetR.Width - 2, Properties.Resources.greenInsetOR.Height, Properties.Resources.greenInsetR.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);
                    g.DrawImage(Properties.Resources.greenInsetM, Properties.Resources.greenInsetL.Width, Properties.Resources.greenInsetO.Height, this.ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);

                    break;
            }


            // The image is placed with the margins recorded by the skin step above, so
            // edge-aligned images sit just inside the skin's edge bitmaps rather than on top of
            // them.
            if (this.Image != null)
            {
                int x = 0;
                int y = 0;
                // Example: with a 100 by 40 client area and a 24 by 16 image, MiddleCenter gives x
                // = (100 - 24) / 2 = 38 and y = (40 - 16) / 2 = 12. BottomRight with 12-pixel
                // margins gives x = 100 - 24 - 12 = 64 and y = 40 - 12 - 16 = 12. Integer division
                // rounds odd remainders down.
                switch (this.ImageAlign)
                {
                    case ContentAlignment.BottomCenter:
                        x = (this.ClientRectangle.Width - this.Image.Width) / 2;
                        y = this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height;
                        break;
                    case ContentAlignment.BottomLeft:
                        x = this.leftBorderWidth;
                        y = this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        x = this.ClientRectangle.Width - this.Image.Width - this.rightBorderWidth;
                        y = this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height;
                        break;
                    case ContentAlignment.MiddleCenter:
                        x = (this.ClientRectangle.Width - this.Image.Width) / 2;
                        y = (this.ClientRectangle.Height - this.Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        x = this.leftBorderWidth;
                        y = (this.ClientRectangle.Height - this.Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleRight:
                        x = this.ClientRectangle.Width - this.Image.Width - this.rightBorderWidth;
                        y = (this.ClientRectangle.Height - this.Image.Height) / 2;
                        break;
                    case ContentAlignment.TopCenter:
                        x = (this.ClientRectangle.Width - this.Image.Width) / 2;
                        y = this.topBorderWidth;
                        break;
                    case ContentAlignment.TopLeft:
                        x = this.leftBorderWidth;
                        y = this.topBorderWidth;
                        break;
                    case ContentAlignment.TopRight:
                        x = this.ClientRectangle.Width - this.Image.Width - this.rightBorderWidth;
                        y = this.topBorderWidth;
                        break;
                }

                // Drawn at natural size with no clipping to the margins. An image larger than the
                // area inside the margins gets a negative or overlapping position and covers the
                // skin edges.
                g.DrawImage(this.Image, x, y);
            }

            // The using block disposes the brush after the text is drawn.
            using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
            {

                // The measured size is in pixels because of the PageUnit set above, and the text
                // position math below depends on it.
                SizeF size = g.MeasureString(this.Text, this.Font);



                // Top-aligned text keeps this default, so it starts just below the top edge
                // bitmap.
                float y = this.topBorderWidth;
                switch (this.TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Centers on the control's full Height rather than between the margins.
                        // Example: Height 40 with a measured text height of 15 gives y = 12.5;
                        // fractional positions are allowed because DrawString takes floats.
                        y = (this.Height - size.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom-aligned text ends at the top of the bottom edge bitmap. Example:
                        // 40 - 15 - 12 = 13.
                        y = this.Height - size.Height - this.bottomBorderWidth;
                        break;
                }

                // The one-pixel pull left of the left margin is used both for this default and for
                // left-aligned text below.
                float x = this.leftBorderWidth - 1;
                switch (this.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // With RightToLeft set to Yes, left and right alignments swap, so
                        // left-aligned text is placed against the right margin instead.
                        x = this.RightToLeft == RightToLeft.Yes ? this.Width - size.Width - this.rightBorderWidth : this.leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Example: Width 100 with measured text width 40 gives x = 30. Centering
                        // ignores the margins and the right-side 2-pixel inset of the skin.
                        x = (this.Width - size.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Mirror of the left-aligned case. Right-aligned text ends at the right
                        // margin unless RightToLeft is Yes, in which case it starts at the left
                        // margin.
                        x = this.RightToLeft == RightToLeft.Yes ? this.leftBorderWidth - 1 : this.Width - size.Width - this.rightBorderWidth;
                        break;
                }

                // Drawing at a point rather than into a rectangle means text wider than the
                // control is neither wrapped nor trimmed, and it runs past the skin edges.
                g.DrawString(this.Text, this.Font, foreBrush, x, y);
            }

        }
    }



}
