/*
 * Draws a product tile as a clickable control whose background is a nine-piece frame of bitmaps
 * chosen by colorStyle, with the picture box and labels laid over it. The constructor routes
 * clicks on every child to the control's own Click, so a tap anywhere on the tile raises one
 * event. On each background paint the area is first filled with the parent's color. Then four
 * corners are drawn at their own size, four edges are stretched between them, and a middle piece
 * fills the inside. Each paint also stores the edge bitmap sizes in the four border width fields,
 * replacing their starting value of 12.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Valnezo.Properties;

namespace Valnezo.Controls
{
    public partial class ProductButton2 : UserControl
    {
        /// <summary>
        /// Builds the child controls and wires click forwarding; the product and the style are set
        /// later through Produkt2 and ColorStyle.
        /// </summary>
        public ProductButton2()
        {
            // Must run before the subscriptions below, because it creates the labels and picture
            // box they attach to.
            InitializeComponent();
            // A click on a child is raised by that child, not by this control, so each handler
            // calls OnClick with the same arguments to fire this control's Click; lblNumber,
            // lblPrice and pictureBox1 are wired the same way below.
            this.lblName.Click += (sender, args) => this.OnClick(args);
            this.lblNumber.Click += (sender, args) => this.OnClick(args);
            this.lblPrice.Click += (sender, args) => this.OnClick(args);
            this.pictureBox1.Click += (sender, args) => this.OnClick(args);
        }

        /// <summary>
        /// Paints the frame instead of the default background, so the child controls draw on top of
        /// it; ColorStyle calls Invalidate, so changing the style runs this again.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Parent is read without a check, so the control must sit in a container when it
            // paints; taking the parent's color lets pixels the pieces leave uncovered blend into
            // what surrounds the tile.
            Color bgColor = this.Parent.BackColor;
            Graphics g = e.Graphics;
            g.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Clears the whole client area first, because the pieces below do not cover every
            // pixel, for example the 2-pixel strip at the right edge.
            g.FillRectangle(new SolidBrush(bgColor), ClientRectangle);

            // Nearest-neighbour sampling makes the stretched edges and middle repeat their source
            // pixels instead of blending neighbours, so stretched strips keep hard color steps.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Each case draws the same layout from its own nine resource bitmaps; a colorStyle
            // value with no case gets only the parent-color fill.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    {
                        // Judging by where each is drawn, O runs along the top, U along the
                        // bottom, L and R down the left and right sides, OL, OR, UL and UR are the
                        // corners, and M is the middle; the using block disposes all nine once
                        // they are drawn.
                        using (Bitmap lightGreyO = Resources.lightGreyO, lightGreyU = Resources.lightGreyU, lightGreyL = Resources.lightGreyL, lightGreyR = Resources.lightGreyR,
                            lightGreyOL = Resources.lightGreyOL, lightGreyOR = Resources.lightGreyOR, lightGreyUL = Resources.lightGreyUL, lightGreyUR = Resources.lightGreyUR,
                            lightGreyM = Resources.lightGreyM)
                        {
                            // These record the frame thickness of the style just painted: top and
                            // bottom come from the edge heights, left and right from the edge
                            // widths.
                            topBorderWidth = lightGreyO.Height;
                            bottomBorderWidth = lightGreyU.Height;
                            leftBorderWidth = lightGreyL.Width;
                            rightBorderWidth = lightGreyR.Width;
                            // Corners are drawn unscaled, and the right-hand ones sit 2 pixels in
                            // from the edge; on the default 321-pixel width with a 12-pixel
                            // corner, the top-right corner goes at x = 321 - 12 - 2 = 307, leaving
                            // a 2-pixel strip of parent color.
                            g.DrawImage(lightGreyOL, 0, 0);
                            g.DrawImage(lightGreyOR, ClientRectangle.Width - lightGreyOR.Width - 2, 0);
                            g.DrawImage(lightGreyUL, 0, ClientRectangle.Height - lightGreyUL.Height);
                            // The bottom-right corner is placed using the top-right width and the
                            // bottom-left height, so those pieces are expected to have matching
                            // sizes.
                            g.DrawImage(lightGreyUR, ClientRectangle.Width - lightGreyOR.Width - 2, ClientRectangle.Height - lightGreyUL.Height);
                            // The top and bottom edges stretch between the corners; with 12-pixel
                            // corners on 321 pixels, the top edge starts at x = 12 and is 321 - 12
                            // - 12 - 2 = 295 wide, ending at 307 where the right corner begins.
                            g.DrawImage(lightGreyO, lightGreyOL.Width, 0, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width - 2, lightGreyO.Height);
                            g.DrawImage(lightGreyU, lightGreyUL.Width, ClientRectangle.Height - lightGreyU.Height, ClientRectangle.Width - lightGreyUL.Width - lightGreyUR.Width - 2, lightGreyU.Height);
                            // The side edges run from below the top corners down to the bottom
                            // corners, and the +1 makes them one pixel taller; with 12-pixel
                            // pieces on 251 pixels, a 228-pixel edge from y = 12 reaches y = 240,
                            // one row into a bottom corner that starts at 239, so no gap shows.
                            g.DrawImage(lightGreyL, 0, lightGreyOL.Height, lightGreyL.Width, ClientRectangle.Height - lightGreyOL.Height - lightGreyUL.Height + 1);
                            g.DrawImage(lightGreyR, ClientRectangle.Width - lightGreyR.Width - 2, lightGreyOR.Height, lightGreyR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);
                            // The middle is drawn last over the inner area, and its width has no
                            // -2, so with 12-pixel pieces it spans x = 12 to 309, two pixels
                            // further right than the top edge.
                            g.DrawImage(lightGreyM, lightGreyL.Width, lightGreyO.Height, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);


                        }
                        break;
                    }
                // Same layout as the light grey case, drawn from the dark grey bitmaps.
                case UIColorStyle.DarkGrey:
                    {
                        using (Bitmap darkGreyO = Resources.darkGreyO, darkGreyU = Resources.darkGreyU, darkGreyL = Resources.darkGreyL, darkGreyR = Resources.darkGreyR,
                            darkGreyOL = Resources.darkGreyOL, darkGreyOR = Resources.darkGreyOR, darkGreyUL = Resources.darkGreyUL, darkGreyUR = Resources.darkGreyUR,
                            darkGreyM = Resources.darkGreyM)
                        {
                            // As above, the stored widths now follow the dark grey pieces.
                            topBorderWidth = darkGreyO.Height;
                            bottomBorderWidth = darkGreyU.Height;
                            leftBorderWidth = darkGreyL.Width;
                            rightBorderWidth = darkGreyR.Width;
                            g.DrawImage(darkGreyOL, 0, 0);
                            g.DrawImage(darkGreyOR, ClientRectangle.Width - darkGreyOR.Width - 2, 0);
                            g.DrawImage(darkGreyUL, 0, ClientRectangle.Height - darkGreyUL.Height);
                            g.DrawImage(darkGreyUR, ClientRectangle.Width - darkGreyOR.Width - 2, ClientRectangle.Height - darkGreyUL.Height);
                            g.DrawImage(darkGreyO, darkGreyOL.Width, 0, ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width - 2, darkGreyO.Height);
                            g.DrawImage(darkGreyU, darkGreyUL.Width, ClientRectangle.Height - darkGreyU.Height, ClientRectangle.Width - darkGreyUL.Width - darkGreyUR.Width - 2, darkGreyU.Height);
                            g.DrawImage(darkGreyL, 0, darkGreyOL.Height, darkGreyL.Width, ClientRectangle.Height - darkGreyOL.Height - darkGreyUL.Height + 1);
                            g.DrawImage(darkGreyR, ClientRectangle.Width - darkGreyR.Width - 2, darkGreyOR.Height, darkGreyR.Width, ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1);
                            g.DrawImage(darkGreyM, darkGreyL.Width, darkGreyO.Height, ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width, ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1);
                        }
                        break;
                    }
                // Same layout again, drawn from the white bitmaps.
                case UIColorStyle.White:
                    {
                        using (Bitmap whiteO = Resources.whiteO, whiteU = Resources.whiteU, whiteL = Resources.whiteL, whiteR = Resources.whiteR,
                            whiteOL = Resources.whiteOL, whiteOR = Resources.whiteOR, whiteUL = Resources.whiteUL, whiteUR = Resources.whiteUR,
                            whiteM = Resources.whiteM)
                        {
                            topBorderWidth = whiteO.Height;
                            bottomBorderWidth = whiteU.Height;
                            leftBorderWidth = whiteL.Width;
                            rightBorderWidth = whiteR.Width;
                            g.DrawImage(whiteOL, 0, 0);
                            g.DrawImage(whiteOR, ClientRectangle.Width - whiteOR.Width - 2, 0);
                            g.DrawImage(whiteUL, 0, ClientRectangle.Height - whiteUL.Height);
                            g.DrawImage(whiteUR, ClientRectangle.Width - whiteOR.Width - 2, ClientRectangle.Height - whiteUL.Height);
                            g.DrawImage(whiteO, whiteOL.Width, 0, ClientRectangle.Width - whiteOL.Width - whiteOR.Width - 2, whiteO.Height);
                            g.DrawImage(whiteU, whiteUL.Width, ClientRectangle.Height - whiteU.Height, ClientRectangle.Width - whiteUL.Width - whiteUR.Width - 2, whiteU.Height);
                            g.DrawImage(whiteL, 0, whiteOL.Height, whiteL.Width, ClientRectangle.Height - whiteOL.Height - whiteUL.Height + 1);
                            g.DrawImage(whiteR, ClientRectangle.Width - whiteR.Width - 2, whiteOR.Height, whiteR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                            g.DrawImage(whiteM, whiteL.Width, whiteO.Height, ClientRectangle.Width - whiteOL.Width - whiteOR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                        }
                        break;
                    }
                // Same layout, drawn from the red bitmaps.
                case UIColorStyle.Red:
                    {
                        using (Bitmap redO = Resources.redO, redU = Resources.redU, redL = Resources.redL, redR = Resources.redR,
                            redOL = Resources.redOL, redOR = Resources.redOR, redUL = Resources.redUL, redUR = Resources.redUR,
                            redM = Resources.redM)
                        {
                            topBorderWidth = redO.Height;
                            bottomBorderWidth = redU.Height;
                            leftBorderWidth = redL.Width;
                            rightBorderWidth = redR.Width;
                            g.DrawImage(redOL, 0, 0);
                            g.DrawImage(redOR, ClientRectangle.Width - redOR.Width - 2, 0);
                            g.DrawImage(redUL, 0, ClientRectangle.Height - redUL.Height);
                            g.DrawImage(redUR, ClientRectangle.Width - redOR.Width - 2, ClientRectangle.Height - redUL.Height);
                            g.DrawImage(redO, redOL.Width, 0, ClientRectangle.Width - redOL.Width - redOR.Width - 2, redO.Height);
                            g.DrawImage(redU, redUL.Width, ClientRectangle.Height - redU.Height, ClientRectangle.Width - redUL.Width - redUR.Width - 2, redU.Height);
                            g.DrawImage(redL, 0, redOL.Height, redL.Width, ClientRectangle.Height - redOL.Height - redUL.Height + 1);
                            g.DrawImage(redR, ClientRectangle.Width - redR.Width - 2, redOR.Height, redR.Width, ClientRectangle.Height - redOR.Height - redUR.Height + 1);
                            g.DrawImage(redM, redL.Width, redO.Height, ClientRectangle.Width - redOL.Width - redOR.Width, ClientRectangle.Height - redOR.Height - redUR.Height + 1);
                        }
                        break;
                    }
                // Same layout, drawn from the inset bitmaps.
                case UIColorStyle.Inset:
                    {
                        using (Bitmap insetO = Resources.insetO, insetU = Resources.insetU, insetL = Resources.insetL, insetR = Resources.insetR,
                            insetOL = Resources.insetOL, insetOR = Resources.insetOR, insetUL = Resources.insetUL, insetUR = Resources.insetUR,
                            insetM = Resources.insetM)
                        {
                            topBorderWidth = insetO.Height;
                            bottomBorderWidth = insetU.Height;
                            leftBorderWidth = insetL.Width;
                            rightBorderWidth = insetR.Width;
                            g.DrawImage(insetOL, 0, 0);
                            g.DrawImage(insetOR, ClientRectangle.Width - insetOR.Width - 2, 0);
                            g.DrawImage(insetUL, 0, ClientRectangle.Height - insetUL.Height);
                            g.DrawImage(insetUR, ClientRectangle.Width - insetOR.Width - 2, ClientRectangle.Height - insetUL.Height);
                            g.DrawImage(insetO, insetOL.Width, 0, ClientRectangle.Width - insetOL.Width - insetOR.Width - 2, insetO.Height);
                            g.DrawImage(insetU, insetUL.Width, ClientRectangle.Height - insetU.Height, ClientRectangle.Width - insetUL.Width - insetUR.Width - 2, insetU.Height);
                            g.DrawImage(insetL, 0, insetOL.Height, insetL.Width, ClientRectangle.Height - insetOL.Height - insetUL.Height + 1);
                            g.DrawImage(insetR, ClientRectangle.Width - insetR.Width - 2, insetOR.Height, insetR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                            g.DrawImage(insetM, insetL.Width, insetO.Height, ClientRectangle.Width - insetOL.Width - insetOR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                        }
                        break;
                    }
                // Same layout, drawn from the green inset bitmaps.
                case UIColorStyle.GreenInset:
                    {
                        using (Bitmap greenInsetO = Resources.greenInsetO, greenInsetU = Resources.greenInsetU, greenInsetL = Resources.greenInsetL, greenInsetR = Resources.greenInsetR,
                            greenInsetOL = Resources.greenInsetOL, greenInsetOR = Resources.greenInsetOR, greenInsetUL = Resources.greenInsetUL, greenInsetUR = Resources.greenInsetUR,
                            greenInsetM = Resources.greenInsetM)
                        {
                            // As in every case, these widths stay as set here until the next paint
                            // draws another style.
                            topBorderWidth = greenInsetO.Height;
                            bottomBorderWidth = greenInsetU.Height;
                            leftBorderWidth = greenInsetL.Width;
                            rightBorderWidth = greenInsetR.Width;
                            g.DrawImage(greenInsetOL, 0, 0);
                            g.DrawImage(greenInsetOR, ClientRectangle.Width - greenInsetOR.Width - 2, 0);
                            g.DrawImage(greenInsetUL, 0, ClientRectangle.Height - greenInsetUL.Height);
                            g.DrawImage(greenInsetUR, ClientRectangle.Width - greenInsetOR.Width - 2, ClientRectangle.Height - greenInsetUL.Height);
                            g.DrawImage(greenInsetO, greenInsetOL.Width, 0, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width - 2, greenInsetO.Height);
                            g.DrawImage(greenInsetU, greenInsetUL.Width, ClientRectangle.Height - greenInsetU.Height, ClientRectangle.Width - greenInsetUL.Width - greenInsetUR.Width - 2, greenInsetU.Height);
                            g.DrawImage(greenInsetL, 0, greenInsetOL.Height, greenInsetL.Width, ClientRectangle.Height - greenInsetOL.Height - greenInsetUL.Height + 1);
                            g.DrawImage(greenInsetR, ClientRectangle.Width - greenInsetR.Width - 2, greenInsetOR.Height, greenInsetR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                            g.DrawImage(greenInsetM, greenInsetL.Width, greenInsetO.Height, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                        }
                        break;
                    }
            }
        }
    }
}
