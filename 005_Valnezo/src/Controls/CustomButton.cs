/*
 * A Windows Forms button that draws its whole face itself in one OnPaint override and never hands
 * off to the base Button painting. Painting runs in three layers: a background chosen by
 * ColorStyle, then the optional Image placed by ImageAlign, then Text placed by TextAlign. Four of
 * the styles build a rounded rectangle from stacked translucent layers plus a solid fill. Three
 * styles tile nine resource bitmaps instead and also overwrite the shared border-width fields.
 * Those fields then serve as margins for the image and text, so the background has to be drawn
 * first.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Valnezo.Properties;

namespace Valnezo.Controls
{
    /// <summary>
    /// Setting ColorStyle repaints the control; Image, ImageAlign, Text, TextAlign, Font,
    /// ForeColor, BackColor and RightToLeft are the inherited properties that OnPaint reads.
    /// </summary>
    public class CustomButton : Button
    {
        #region Private  user defined properties
        /// <summary>
        /// Margins in pixels between the control edge and the image or text. They start at 13 and
        /// are reassigned only by the bitmap-based styles, from the sizes of their edge bitmaps.
        /// </summary>
        private int leftBorderWidth = 13;
        /// <summary>
        /// Top margin. TopLeft, TopCenter and TopRight image placement and the default text top
        /// read it.
        /// </summary>
        private int topBorderWidth = 13;
        /// <summary>
        /// Bottom margin, subtracted when an image or text is aligned to the bottom.
        /// </summary>
        private int bottomBorderWidth = 13;
        /// <summary>
        /// Right margin, subtracted when an image or text is aligned to the right, or for
        /// left-aligned text under right-to-left layout.
        /// </summary>
        private int rightBorderWidth = 13;
        #endregion
        #region Public user defined properties
        /// <summary>
        /// Selects which background branch OnPaint runs. A value that no case matches leaves only
        /// the plain BackColor fill under the image and text.
        /// </summary>
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get
            {
                return colorStyle;
            }
            // Storing the value does not redraw anything by itself; the Invalidate call queues the
            // repaint that picks up the new style.
            set
            {
                colorStyle = value;
                Invalidate();
            }
        }
        #endregion

        #region Constructor
        public CustomButton() : base()
        {
                
        }
        #endregion
        /// <summary>
        /// Draws everything in one pass on pevent.Graphics. Border widths set by a bitmap style
        /// stay in the fields after a later switch to a layered style, because those branches never
        /// reset them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {

            Color backColor1 = BackColor;
            pevent.Graphics.PageUnit = GraphicsUnit.Pixel;
            pevent.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Fills the whole client area with BackColor first, so the corners outside the rounded
            // shapes and any gaps between bitmaps show this color.
            pevent.Graphics.FillRectangle(new SolidBrush(backColor1), ClientRectangle);
            // Nearest-neighbor sampling makes the stretched edge and middle bitmaps repeat their
            // pixels rather than blend them.
            pevent.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            switch (colorStyle)
            {
                // The four layered styles (LightGrey, DarkGrey, Red, Blue, Green use this same
                // code) differ only in the fill color used at the last step.
                case UIColorStyle.LightGrey:
                    using (Control c = new Control())
                    {
                        // Depth 6 gives seven passes, i from 0 to 6. Passes 0 to 5 lay translucent
                        // black layers and pass 6 lays the opaque fill.
                        int Depth = 6;
                        // Only the alpha of this color varies between passes; its RGB stays black.
                        Color baseColor = Color.FromArgb(60, 0, 0, 0);
                        for (int i = 0; i <= Depth; i++)
                        {
                            // Alpha is 60 / (6 - i) in integer math: 10, 12, 15, 20, 30, 60 for i
                            // = 0 to 5. The conditional evaluates only the chosen branch, so the
                            // zero divisor at i = 6 is never reached.
                            using (Brush b = new SolidBrush(i == Depth ? Color.FromArgb(237, 239, 242) : Color.FromArgb(baseColor.A / (Depth - i),
                                baseColor.R, baseColor.G, baseColor.B)))
                            {
                                // Each pass shrinks the rectangle by i pixels on every side. Inner
                                // pixels are covered by more layers, so the shade builds toward
                                // the opaque fill, leaving a dark rim just outside it.
                                int Width = ClientRectangle.Width - (2 * i);
                                int Height = ClientRectangle.Height - (2 * i);
                                int Y = i;
                                int X = i;
                                // The corner radius shrinks as the rectangle does. For a 100x30
                                // button, pass 0 is 0,0,100x30 with radius 9 (18-pixel arcs), and
                                // pass 6 is 6,6,88x18 with radius 3.
                                int R = 9 - i;

                                // A fresh path per pass, disposed after filling, keeps layers from
                                // accumulating into one figure.
                                using (GraphicsPath GP = new GraphicsPath())
                                {
                                    // Edges and corner arcs go clockwise from the top: arcs at
                                    // 270, 0, 90 and 180 degrees, each sweeping 90. GraphicsPath
                                    // joins each segment to the previous one with a straight line.
                                    GP.AddLine(X + R, Y, X + Width - (R * 2), Y);
                                    GP.AddArc(X + Width - (R * 2), Y, (R * 2), (R * 2), 270, 90);
                                    GP.AddLine(X + Width, Y + R, X + Width, Y + Height - (R * 2));
                                    GP.AddArc(X + Width - (R * 2), Y + Height - (R * 2), (R * 2), (R * 2), 0, 90);
                                    GP.AddLine(X + Width - (R * 2), Y + Height, X + R, Y + Height);
                                    GP.AddArc(X, Y + Height - (R * 2), (R * 2), (R * 2), 90, 90);
                                    GP.AddLine(X, Y + Height - (R * 2), X, Y + R);
                                    GP.AddArc(X, Y, (R * 2), (R * 2), 180, 90);
                                    // Closing the figure joins the last arc back to the starting
                                    // point so FillPath fills a single closed region.
                                    GP.CloseFigure();
                                    pevent.Graphics.FillPath(b, GP);
                                }
                            }
                        }
                    }
                    break;
                // Same layering as LightGrey; only the final fill color differs.
                case UIColorStyle.DarkGrey:
                    using (Control c = new Control())
                    {
                        int Depth = 6;
                        Color baseColor = Color.FromArgb(60, 0, 0, 0);
                        for (int i = 0; i <= Depth; i++)
                        {
                            using (Brush b = new SolidBrush(i == Depth ? Color.FromArgb(126, 132, 140) : Color.FromArgb(baseColor.A / (Depth - i),
                                baseColor.R, baseColor.G, baseColor.B)))
                            {
                                int Width = ClientRectangle.Width - (2 * i);
                                int Height = ClientRectangle.Height - (2 * i);
                                int Y = i;
                                int X = i;
                                int R = 9 - i;

                                using (GraphicsPath GP = new GraphicsPath())
                                {
                                    GP.AddLine(X + R, Y, X + Width - (R * 2), Y);
                                    GP.AddArc(X + Width - (R * 2), Y, (R * 2), (R * 2), 270, 90);
                                    GP.AddLine(X + Width, Y + R, X + Width, Y + Height - (R * 2));
                                    GP.AddArc(X + Width - (R * 2), Y + Height - (R * 2), (R * 2), (R * 2), 0, 90);
                                    GP.AddLine(X + Width - (R * 2), Y + Height, X + R, Y + Height);
                                    GP.AddArc(X, Y + Height - (R * 2), (R * 2), (R * 2), 90, 90);
                                    GP.AddLine(X, Y + Height - (R * 2), X, Y + R);
                                    GP.AddArc(X, Y, (R * 2), (R * 2), 180, 90);
                                    GP.CloseFigure();
                                    pevent.Graphics.FillPath(b, GP);
                                }
                            }
                        }
                    }
                    break;
                // The bitmap styles (White, Inset, GreenInset) share one layout: four corner
                // bitmaps at natural size, four edge bitmaps stretched between them, and one
                // middle bitmap stretched over the rest.
                case UIColorStyle.White:
                    // All nine bitmaps are fetched from the resources per paint and disposed when
                    // the block ends.
                    using (Bitmap whiteO = Resources.whiteO, whiteU = Resources.whiteU, whiteL = Resources.whiteL, whiteR = Resources.whiteR,
                        whiteOL = Resources.whiteOL, whiteOR = Resources.whiteOR, whiteUL = Resources.whiteUL, whiteUR = Resources.whiteUR, whiteM = Resources.whiteM)
                    {
                        // These assignments carry the bitmap edge sizes out of this branch, so
                        // image and text placement later in OnPaint keeps clear of the drawn
                        // border.
                        topBorderWidth = whiteO.Height;
                        bottomBorderWidth = whiteU.Height;
                        leftBorderWidth = whiteL.Width;
                        rightBorderWidth = whiteR.Width;
                        // The corner bitmaps are drawn unscaled. The right-hand column sits 2
                        // pixels in from the client's right edge, and the bottom row is flush with
                        // the bottom edge.
                        pevent.Graphics.DrawImage(whiteOL, 0, 0);
                        pevent.Graphics.DrawImage(whiteOR, ClientRectangle.Width - whiteOR.Width - 2, 0);
                        pevent.Graphics.DrawImage(whiteUL, 0, ClientRectangle.Height - whiteUL.Height);
                        pevent.Graphics.DrawImage(whiteUR, ClientRectangle.Width - whiteOR.Width - 2, ClientRectangle.Height - whiteUL.Height);
                        // The bitmap drawn at y 0 spans horizontally between the two upper corner
                        // bitmaps. On a 100-pixel-wide button with 10-pixel corners it is
                        // stretched to 100 - 10 - 10 - 2 = 78 pixels.
                        pevent.Graphics.DrawImage(whiteO, whiteOL.Width, 0, ClientRectangle.Width - whiteOL.Width - whiteOR.Width - 2, whiteO.Height);
                        pevent.Graphics.DrawImage(whiteU, whiteUL.Width, ClientRectangle.Height - whiteU.Height, ClientRectangle.Width - whiteUL.Width - whiteUR.Width - 2, whiteU.Height);
                        // The side bitmaps stretch vertically between the corner rows, one pixel
                        // taller than the gap between them.
                        pevent.Graphics.DrawImage(whiteL, 0, whiteOL.Height, whiteL.Width, ClientRectangle.Height - whiteOL.Height - whiteUL.Height + 1);
                        pevent.Graphics.DrawImage(whiteR, ClientRectangle.Width - whiteR.Width - 2, whiteOR.Height, whiteR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                        // The middle bitmap starts inside the left edge and the top edge and is
                        // stretched across the remaining width and height.
                        pevent.Graphics.DrawImage(whiteM, whiteL.Width, whiteO.Height, ClientRectangle.Width - whiteOL.Width - whiteOR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                    }
                    break;
                // Same layering as LightGrey; only the final fill color differs.
                case UIColorStyle.Red:
                    using (Control c = new Control())
                    {
                        int Depth = 6;
                        Color baseColor = Color.FromArgb(60, 0, 0, 0);
                        for (int i = 0; i <= Depth; i++)
                        {
                            using (Brush b = new SolidBrush(i == Depth ? Color.FromArgb(255, 82, 82) : Color.FromArgb(baseColor.A / (Depth - i),
                                baseColor.R, baseColor.G, baseColor.B)))
                            {
                                int Width = ClientRectangle.Width - (2 * i);
                                int Height = ClientRectangle.Height - (2 * i);
                                int Y = i;
                                int X = i;
                                int R = 9 - i;

                                using (GraphicsPath GP = new GraphicsPath())
                                {
                                    GP.AddLine(X + R, Y, X + Width - (R * 2), Y);
                                    GP.AddArc(X + Width - (R * 2), Y, (R * 2), (R * 2), 270, 90);
                                    GP.AddLine(X + Width, Y + R, X + Width, Y + Height - (R * 2));
                                    GP.AddArc(X + Width - (R * 2), Y + Height - (R * 2), (R * 2), (R * 2), 0, 90);
                                    GP.AddLine(X + Width - (R * 2), Y + Height, X + R, Y + Height);
                                    GP.AddArc(X, Y + Height - (R * 2), (R * 2), (R * 2), 90, 90);
                                    GP.AddLine(X, Y + Height - (R * 2), X, Y + R);
                                    GP.AddArc(X, Y, (R * 2), (R * 2), 180, 90);
                                    GP.CloseFigure();
                                    pevent.Graphics.FillPath(b, GP);
                                }
                            }
                        }
                    }
                    break;
                // Same nine-bitmap layout as White with the inset resources.
                case UIColorStyle.Inset:
                    using (Bitmap insetO = Resources.insetO, insetU = Resources.insetU, insetL = Resources.insetL, insetR = Resources.insetR,
                        insetOL = Resources.insetOL, insetOR = Resources.insetOR, insetUL = Resources.insetUL, insetUR = Resources.insetUR, insetM = Resources.insetM)
                    {
                        topBorderWidth = insetO.Height;
                        bottomBorderWidth = insetU.Height;
                        leftBorderWidth = insetL.Width;
                        rightBorderWidth = insetR.Width;
                        pevent.Graphics.DrawImage(insetOL, 0, 0);
                        pevent.Graphics.DrawImage(insetOR, ClientRectangle.Width - insetOR.Width - 2, 0);
                        pevent.Graphics.DrawImage(insetUL, 0, ClientRectangle.Height - insetUL.Height);
                        pevent.Graphics.DrawImage(insetUR, ClientRectangle.Width - insetOR.Width - 2, ClientRectangle.Height - insetUL.Height);
                        pevent.Graphics.DrawImage(insetO, insetOL.Width, 0, ClientRectangle.Width - insetOL.Width - insetOR.Width - 2, insetO.Height);
                        pevent.Graphics.DrawImage(insetU, insetUL.Width, ClientRectangle.Height - insetU.Height, ClientRectangle.Width - insetUL.Width - insetUR.Width - 2, insetU.Height);
                        pevent.Graphics.DrawImage(insetL, 0, insetOL.Height, insetL.Width, ClientRectangle.Height - insetOL.Height - insetUL.Height + 1);
                        pevent.Graphics.DrawImage(insetR, ClientRectangle.Width - insetR.Width - 2, insetOR.Height, insetR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                        pevent.Graphics.DrawImage(insetM, insetL.Width, insetO.Height, ClientRectangle.Width - insetOL.Width - insetOR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                    }
                    break;
                // Same nine-bitmap layout as White with the green inset resources.
                case UIColorStyle.GreenInset:
                    using (Bitmap greenInsetO = Resources.greenInsetO, greenInsetU = Resources.greenInsetU, greenInsetL = Resources.greenInsetL, greenInsetR = Resources.greenInsetR,
                        greenInsetOL = Resources.greenInsetOL, greenInsetOR = Resources.greenInsetOR, greenInsetUL = Resources.greenInsetUL, greenInsetUR = Resources.greenInsetUR, greenInsetM = Resources.greenInsetM)
                    {
                        topBorderWidth = greenInsetO.Height;
                        bottomBorderWidth = greenInsetU.Height;
                        leftBorderWidth = greenInsetL.Width;
                        rightBorderWidth = greenInsetR.Width;
                        pevent.Graphics.DrawImage(greenInsetOL, 0, 0);
                        pevent.Graphics.DrawImage(greenInsetOR, ClientRectangle.Width - greenInsetOR.Width - 2, 0);
                        pevent.Graphics.DrawImage(greenInsetUL, 0, ClientRectangle.Height - greenInsetUL.Height);
                        pevent.Graphics.DrawImage(greenInsetUR, ClientRectangle.Width - greenInsetOR.Width - 2, ClientRectangle.Height - greenInsetUL.Height);
                        pevent.Graphics.DrawImage(greenInsetO, greenInsetOL.Width, 0, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width - 2, greenInsetO.Height);
                        pevent.Graphics.DrawImage(greenInsetU, greenInsetUL.Width, ClientRectangle.Height - greenInsetU.Height, ClientRectangle.Width - greenInsetUL.Width - greenInsetUR.Width - 2, greenInsetU.Height);
                        pevent.Graphics.DrawImage(greenInsetL, 0, greenInsetOL.Height, greenInsetL.Width, ClientRectangle.Height - greenInsetOL.Height - greenInsetUL.Height + 1);
                        pevent.Graphics.DrawImage(greenInsetR, ClientRectangle.Width - greenInsetR.Width - 2, greenInsetOR.Height, greenInsetR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                        pevent.Graphics.DrawImage(greenInsetM, greenInsetL.Width, greenInsetO.Height, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                    }
                    break;
                // Same layering as LightGrey; only the final fill color differs.
                case UIColorStyle.Blue:
                    using (Control c = new Control())
                    {
                        int Depth = 6;
                        Color baseColor = Color.FromArgb(60, 0, 0, 0);
                        for (int i = 0; i <= Depth; i++)
                        {
                            using (Brush b = new SolidBrush(i == Depth ? Color.FromArgb(45, 104, 175) : Color.FromArgb(baseColor.A / (Depth - i),
                                baseColor.R, baseColor.G, baseColor.B)))
                            {
                                int Width = ClientRectangle.Width - (2 * i);
                                int Height = ClientRectangle.Height - (2 * i);
                                int Y = i;
                                int X = i;
                                int R = 9 - i;

                                using (GraphicsPath GP = new GraphicsPath())
                                {
                                    GP.AddLine(X + R, Y, X + Width - (R * 2), Y);
                                    GP.AddArc(X + Width - (R * 2), Y, (R * 2), (R * 2), 270, 90);
                                    GP.AddLine(X + Width, Y + R, X + Width, Y + Height - (R * 2));
                                    GP.AddArc(X + Width - (R * 2), Y + Height - (R * 2), (R * 2), (R * 2), 0, 90);
                                    GP.AddLine(X + Width - (R * 2), Y + Height, X + R, Y + Height);
                                    GP.AddArc(X, Y + Height - (R * 2), (R * 2), (R * 2), 90, 90);
                                    GP.AddLine(X, Y + Height - (R * 2), X, Y + R);
                                    GP.AddArc(X, Y, (R * 2), (R * 2), 180, 90);
                                    GP.CloseFigure();
                                    pevent.Graphics.FillPath(b, GP);
                                }
                            }
                        }
                    }
                    break;
                // Same layering as LightGrey; only the final fill color differs.
                case UIColorStyle.Green:
                    using (Control c = new Control())
                    {
                        int Depth = 6;
                        Color baseColor = Color.FromArgb(60, 0, 0, 0);
                        for (int i = 0; i <= Depth; i++)
                        {
                            using (Brush b = new SolidBrush(i == Depth ? Color.FromArgb(0, 146, 69) : Color.FromArgb(baseColor.A / (Depth - i),
                                baseColor.R, baseColor.G, baseColor.B)))
                            {
                                int Width = ClientRectangle.Width - (2 * i);
                                int Height = ClientRectangle.Height - (2 * i);
                                int Y = i;
                                int X = i;
                                int R = 9 - i;

                                using (GraphicsPath GP = new GraphicsPath())
                                {
                                    GP.AddLine(X + R, Y, X + Width - (R * 2), Y);
                                    GP.AddArc(X + Width - (R * 2), Y, (R * 2), (R * 2), 270, 90);
                                    GP.AddLine(X + Width, Y + R, X + Width, Y + Height - (R * 2));
                                    GP.AddArc(X + Width - (R * 2), Y + Height - (R * 2), (R * 2), (R * 2), 0, 90);
                                    GP.AddLine(X + Width - (R * 2), Y + Height, X + R, Y + Height);
                                    GP.AddArc(X, Y + Height - (R * 2), (R * 2), (R * 2), 90, 90);
                                    GP.AddLine(X, Y + Height - (R * 2), X, Y + R);
                                    GP.AddArc(X, Y, (R * 2), (R * 2), 180, 90);
                                    GP.CloseFigure();
                                    pevent.Graphics.FillPath(b, GP);
                                }
                            }
                        }
                    }
                    break;

            }

            // The image is drawn after the background so it sits on top. Its position uses the
            // current border widths as margins.
            if (Image != null)
            {
                int XImage = 0, YImage = 0;
                // Centered axes are halved. A 16-pixel image on a 100-pixel-wide button gets x =
                // (100 - 16) / 2 = 42. Right alignment with the default margin gives 100 - 16 - 13
                // = 71.
                switch (ImageAlign)
                {
                    case ContentAlignment.BottomCenter:
                        XImage = (ClientRectangle.Width - Image.Width) / 2;
                        YImage = ClientRectangle.Height - bottomBorderWidth - Image.Height;
                        break;
                    case ContentAlignment.BottomLeft:
                        XImage = leftBorderWidth;
                        YImage = ClientRectangle.Height - bottomBorderWidth - Image.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        XImage = ClientRectangle.Width - Image.Width - rightBorderWidth;
                        YImage = ClientRectangle.Height - bottomBorderWidth - Image.Height;
                        break;
                    case ContentAlignment.MiddleCenter:
                        XImage = (ClientRectangle.Width - Image.Width) / 2;
                        YImage = (ClientRectangle.Height - Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        XImage = leftBorderWidth;
                        YImage = (ClientRectangle.Height - Image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleRight:
                        XImage = ClientRectangle.Width - Image.Width - rightBorderWidth;
                        YImage = (ClientRectangle.Height - Image.Height) / 2;
                        break;
                    case ContentAlignment.TopCenter:
                        XImage = (ClientRectangle.Width - Image.Width) / 2;
                        YImage = topBorderWidth;
                        break;
                    case ContentAlignment.TopLeft:
                        XImage = leftBorderWidth;
                        YImage = topBorderWidth;
                        break;
                    case ContentAlignment.TopRight:
                        XImage = ClientRectangle.Width - Image.Width - rightBorderWidth;
                        YImage = topBorderWidth;
                        break;
                }
                // An ImageAlign value not listed above keeps the image at 0,0.
                pevent.Graphics.DrawImage(Image, XImage, YImage);
            }

            // Text is drawn last, over both the background and the image.
            using (SolidBrush b = new SolidBrush(ForeColor))
            {
                // The measured size drives both offsets. The text is drawn as one unclipped
                // string, so text larger than the button can spill past its edges or start at a
                // negative offset.
                SizeF textSize = pevent.Graphics.MeasureString(Text, Font);
                // Starting at the top margin covers the three Top alignments, which the following
                // switch does not list.
                float textTop = topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Middle alignments center on the control's Height, not on
                        // ClientRectangle. A 30-pixel button with 14-pixel-high text gives a top
                        // of 8.
                        textTop = (Height - textSize.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignments keep the bottom margin clear below the text.
                        textTop = Height - textSize.Height - bottomBorderWidth;
                        break;
                }
                // The default of one pixel less than the left margin is used for left alignment
                // and for any unlisted TextAlign value.
                float textLeft = leftBorderWidth - 1;
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Under right-to-left layout, left alignment moves the text to the right
                        // margin. The right-aligned case below swaps the other way.
                        textLeft = RightToLeft == System.Windows.Forms.RightToLeft.Yes ? Width - textSize.Width - rightBorderWidth : leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Center alignment ignores RightToLeft and ignores the margins.
                        textLeft = (Width - textSize.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        textLeft = RightToLeft == System.Windows.Forms.RightToLeft.Yes ? leftBorderWidth - 1 : Width - textSize.Width - rightBorderWidth;
                        break;
                }
                // DrawString uses the float position directly with default string formatting, so
                // there is no wrapping and no use of TextAlign beyond the offsets worked out
                // above.
                pevent.Graphics.DrawString(Text, Font, b, textLeft, textTop);
            }
        }
    }
}
