/*
 * Collects digits one at a time in a Label-based field, keeps only the latest FieldLength of them,
 * and shows them right-aligned behind a run of dashes. Callers feed characters through AddNumber
 * and start over with Reset. Each accepted digit raises OnValueChanged, and OnPinFieldCompleted is
 * raised too once the field is full, or on every digit when
 * Valnezo.Configuration.Core.useLocalReference is true. Painting is fully custom: ColorStyle picks
 * nine resource bitmaps laid out as corners, stretched edges and a stretched centre, or for Blue a
 * filled rounded rectangle. The text is then placed by TextAlign inside border widths that the
 * same paint reads from those bitmaps.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valnezo.Controls
{
    /// <summary>
    /// Value holds the entered digits, and Text holds what is shown: Value padded on the left with
    /// '-' to FieldLength. OnPaint also draws Text itself without calling the base paint.
    /// </summary>
    public class CustomerNumberField : Label, INumberField
    {
        /// <summary>
        /// Changing the style only invalidates the control; the matching bitmaps are loaded on the
        /// next OnPaint, which also updates the border widths used to place the text.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get
            {
                return this.colorStyle;
            }
            set
            {
                this.colorStyle = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// DefaultValue only tells the designer which value not to serialize. The backing field
        /// itself starts at the same value of 4.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The field's length")]
        public ushort FieldLength
        {
            get
            {
                return this.fieldLength;
            }
            set
            {
                this.fieldLength = value;
                // When the field shrinks below the shown text, only the rightmost characters are
                // kept. For example, Text "--12" with FieldLength set to 2 becomes "12", and
                // assigning Text repaints the control. Value itself is not trimmed here, and a
                // longer field is not re-padded until the next Reset or AddNumber.
                if (this.Text.Length > value)
                {
                    this.Text = this.Text.Substring(this.Text.Length - value);
                }
                else
                {
                    // Text is not reassigned on this path, so an explicit repaint is requested.
                    this.Invalidate();
                }
            }
        }

        protected int CharsEntered = 0;
        /// <summary>
        /// Holds only digits, at most FieldLength of them after each AddNumber; an empty string
        /// means nothing has been entered yet.
        /// </summary>
        protected string Value = "";
        /// <summary>
        /// These start at 12 and are overwritten from the edge bitmap sizes whenever an image-based
        /// style paints. The Blue style leaves them at whatever the last paint set, and the text
        /// layout at the end of OnPaint reads them.
        /// </summary>
        private int leftBorderWidth = 12, topBorderWidth = 12, bottomBorderWidth = 12, rightBorderWidth = 12;
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        private ushort fieldLength = 4;

        public CustomerNumberField()
        {
            // At this point fieldLength holds its default of 4, so the padded placeholder is
            // "----" until FieldLength is assigned.
            this.Text = string.Empty.PadLeft(this.FieldLength, '-');
            this.Reset();
        }

        // begin a new number
        public void Reset()
        {
            this.CharsEntered = 0;
            // With the default length of 4 this shows "----", giving a placeholder of one dash per
            // position until digits arrive.
            this.Text = string.Empty.PadLeft(this.FieldLength, '-');
            this.Value = "";
        }

        // add a number to the field
        public void AddNumber(char number)
        {
            // Only the ASCII characters '0' to '9' pass. Any other character, including other
            // Unicode digits, throws before Value or Text is touched.
            switch (number)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    break;
                default:
                    throw new ArgumentOutOfRangeException("number", "Number has to be an numeric character");
            }

            this.Value += number.ToString();
            // Entry rolls over instead of stopping when full. With FieldLength 4 and Value "1234",
            // adding '5' gives "12345", which is cut to the last four, "2345".
            if (this.Value.Length > this.FieldLength)
            {
                this.Value = this.Value.Substring(this.Value.Length - this.FieldLength);
            }

            // Example with FieldLength 4: Value "7" is shown as "---7" and Value "12" as "--12".
            this.Text = this.Value.PadLeft(this.fieldLength, '-');

            // Raised after Text is updated, so a handler reading Text already sees the new digit.
            ValueChanged(this, this.Value.TrimStart(new char[] { '-' }));
            // Once the field has filled, truncation keeps Value at FieldLength, so every further
            // digit raises completion again. When the configuration flag is set, Value is never
            // empty after the append, so each call completes. With FieldLength 0, Value is cut to
            // "" and completion is raised with an empty string.
            if (this.Value.Length == this.FieldLength || (this.Value.Length > 0 && Valnezo.Configuration.Core.useLocalReference))
            {
                CustomerNumberFieldCompleted(this, this.Value.TrimStart(new char[] { '-' }));
            }
        }

        // the event that is fired when the number is complete
        public event CustomerNumberFieldCompletedEventHandler OnPinFieldCompleted;
        /// <summary>
        /// Wraps the digits in PinFieldCompletedEventArgs; with no subscriber the call does
        /// nothing.
        /// </summary>
        protected void CustomerNumberFieldCompleted(object sender, string value)
        {
            if (this.OnPinFieldCompleted != null)
            {
                this.OnPinFieldCompleted(sender, new PinFieldCompletedEventArgs(value));
            }
        }
        public delegate void CustomerNumberFieldCompletedEventHandler(object sender, PinFieldCompletedEventArgs e);

        // the event that is fired when the field's value changes
        public event ValueChangedEventHandler OnValueChanged;
        /// <summary>
        /// Passes the digit string directly rather than in an EventArgs; with no subscriber nothing
        /// happens.
        /// </summary>
        protected void ValueChanged(object sender, string value)
        {
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged(sender, value);
            }
        }
        public delegate void ValueChangedEventHandler(object sender, string Value);

        // override the onpaint method to draw the border round the field
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The whole client area is first cleared to the parent's background color, so anything
            // outside the drawn frame images or the Blue rounded shape blends with the container.
            // This reads Parent, so the control has to be placed in a parent before it paints.
            var bColor = this.Parent.BackColor;
            Graphics g = pevent.Graphics;
            // Drawing positions below are computed in pixels from bitmap sizes, so the page unit
            // is pinned to pixels to keep them aligned.
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.FillRectangle(new SolidBrush(bColor), this.ClientRectangle);
            // Nearest-neighbour scaling stretches the edge and centre bitmaps by repeating pixels
            // instead of blending them, so their colors stay unsmoothed.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Each image style below follows the same nine-piece layout, so a change to the
            // geometry in one case has to be repeated in the others to keep the styles aligned.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    using (Bitmap lightGreyO = Valnezo.Properties.Resources.lightGreyO, lightGreyU = Valnezo.Properties.Resources.lightGreyU, lightGreyL = Valnezo.Properties.Resources.lightGreyL, lightGreyR = Valnezo.Properties.Resources.lightGreyR,
                        lightGreyOL = Valnezo.Properties.Resources.lightGreyOL, lightGreyOR = Valnezo.Properties.Resources.lightGreyOR, lightGreyUL = Valnezo.Properties.Resources.lightGreyUL, lightGreyUR = Valnezo.Properties.Resources.lightGreyUR,
                        lightGreyM = Valnezo.Properties.Resources.lightGreyM)
                    {
                        // The widths come from the bitmap drawn along each side: the height of the
                        // one drawn along the top and bottom, and the width of the one drawn down
                        // the left and right. The text layout after the switch uses these values.
                        topBorderWidth = lightGreyO.Height;
                        bottomBorderWidth = lightGreyU.Height;
                        leftBorderWidth = lightGreyL.Width;
                        rightBorderWidth = lightGreyR.Width;

                        // Corner pieces are drawn at natural size, the top-left at the origin. The
                        // right-hand pieces are placed 2 pixels in from the right edge of the
                        // client area.
                        g.DrawImage(lightGreyOL, 0, 0);
                        g.DrawImage(lightGreyOR, this.ClientRectangle.Width - lightGreyOR.Width - 2, 0);
                        g.DrawImage(lightGreyUL, 0, this.ClientRectangle.Height - lightGreyUL.Height);
                        g.DrawImage(lightGreyUR, this.ClientRectangle.Width - lightGreyOR.Width - 2, this.ClientRectangle.Height - lightGreyUL.Height);
                        // The top edge piece is stretched horizontally to span the gap between the
                        // two top corners. Example: width 100 and corners 10 wide give x = 10 and
                        // width 100 - 10 - 10 - 2 = 78, ending at 88, where the top-right corner
                        // starts.
                        g.DrawImage(lightGreyO, lightGreyOL.Width, 0, this.ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width - 2, lightGreyO.Height);
                        g.DrawImage(lightGreyU, lightGreyUL.Width, this.ClientRectangle.Height - lightGreyU.Height, this.ClientRectangle.Width - lightGreyUL.Width - lightGreyUR.Width - 2, lightGreyU.Height);
                        // The side pieces are stretched vertically between the corners, plus one
                        // pixel. Example: height 40 and corners 10 high give y = 10 and height 40
                        // - 10 - 10 + 1 = 21.
                        g.DrawImage(lightGreyL, 0, lightGreyOL.Height, lightGreyL.Width, this.ClientRectangle.Height - lightGreyOL.Height - lightGreyUL.Height + 1);
                        g.DrawImage(lightGreyR, this.ClientRectangle.Width - lightGreyR.Width - 2, lightGreyOR.Height, lightGreyR.Width, this.ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);
                        // The centre piece is drawn last, stretched in both directions over the
                        // interior. Its width, ClientRectangle.Width minus both corner widths,
                        // does not take off the 2-pixel offset the right-hand pieces use.
                        g.DrawImage(lightGreyM, lightGreyL.Width, lightGreyO.Height, this.ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width, this.ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);
                    }
                    break;
                // The remaining image styles repeat the layout above with their own set of nine
                // resource bitmaps; each set is disposed when its using block ends.
                case UIColorStyle.DarkGrey:
                    using (Bitmap darkGreyO = Valnezo.Properties.Resources.darkGreyO, darkGreyU = Valnezo.Properties.Resources.darkGreyU, darkGreyL = Valnezo.Properties.Resources.darkGreyL, darkGreyR = Valnezo.Properties.Resources.darkGreyR,
                        darkGreyOL = Valnezo.Properties.Resources.darkGreyOL, darkGreyOR = Valnezo.Properties.Resources.darkGreyOR, darkGreyUL = Valnezo.Properties.Resources.darkGreyUL, darkGreyUR = Valnezo.Properties.Resources.darkGreyUR,
                        darkGreyM = Valnezo.Properties.Resources.darkGreyM)
                    {
                        topBorderWidth = darkGreyO.Height;
                        bottomBorderWidth = darkGreyU.Height;
                        leftBorderWidth = darkGreyL.Width;
                        rightBorderWidth = darkGreyR.Width;

                        g.DrawImage(darkGreyOL, 0, 0);
                        g.DrawImage(darkGreyOR, this.ClientRectangle.Width - darkGreyOR.Width - 2, 0);
                        g.DrawImage(darkGreyUL, 0, this.ClientRectangle.Height - darkGreyUL.Height);
                        g.DrawImage(darkGreyUR, this.ClientRectangle.Width - darkGreyOR.Width - 2, this.ClientRectangle.Height - darkGreyUL.Height);
                        g.DrawImage(darkGreyO, darkGreyOL.Width, 0, this.ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width - 2, darkGreyO.Height);
                        g.DrawImage(darkGreyU, darkGreyUL.Width, this.ClientRectangle.Height - darkGreyU.Height, this.ClientRectangle.Width - darkGreyUL.Width - darkGreyUR.Width - 2, darkGreyU.Height);
                        g.DrawImage(darkGreyL, 0, darkGreyOL.Height, darkGreyL.Width, this.ClientRectangle.Height - darkGreyOL.Height - darkGreyUL.Height + 1);
                        g.DrawImage(darkGreyR, this.ClientRectangle.Width - darkGreyR.Width - 2, darkGreyOR.Height, darkGreyR.Width, this.ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1);
                        g.DrawImage(darkGreyM, darkGreyL.Width, darkGreyO.Height, this.ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width, this.ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1);
                    }
                    break;
                case UIColorStyle.White:
                    using (Bitmap whiteO = Valnezo.Properties.Resources.whiteO, whiteU = Valnezo.Properties.Resources.whiteU, whiteL = Valnezo.Properties.Resources.whiteL, whiteR = Valnezo.Properties.Resources.whiteR,
                        whiteOL = Valnezo.Properties.Resources.whiteOL, whiteOR = Valnezo.Properties.Resources.whiteOR, whiteUL = Valnezo.Properties.Resources.whiteUL, whiteUR = Valnezo.Properties.Resources.whiteUR,
                        whiteM = Valnezo.Properties.Resources.whiteM)
                    {
                        topBorderWidth = whiteO.Height;
                        bottomBorderWidth = whiteU.Height;
                        leftBorderWidth = whiteL.Width;
                        rightBorderWidth = whiteR.Width;

                        g.DrawImage(whiteOL, 0, 0);
                        g.DrawImage(whiteOR, this.ClientRectangle.Width - whiteOR.Width - 2, 0);
                        g.DrawImage(whiteUL, 0, this.ClientRectangle.Height - whiteUL.Height);
                        g.DrawImage(whiteUR, this.ClientRectangle.Width - whiteOR.Width - 2, this.ClientRectangle.Height - whiteUL.Height);
                        g.DrawImage(whiteO, whiteOL.Width, 0, this.ClientRectangle.Width - whiteOL.Width - whiteOR.Width - 2, whiteO.Height);
                        g.DrawImage(whiteU, whiteUL.Width, this.ClientRectangle.Height - whiteU.Height, this.ClientRectangle.Width - whiteUL.Width - whiteUR.Width - 2, whiteU.Height);
                        g.DrawImage(whiteL, 0, whiteOL.Height, whiteL.Width, this.ClientRectangle.Height - whiteOL.Height - whiteUL.Height + 1);
                        g.DrawImage(whiteR, this.ClientRectangle.Width - whiteR.Width - 2, whiteOR.Height, whiteR.Width, this.ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                        g.DrawImage(whiteM, whiteL.Width, whiteO.Height, this.ClientRectangle.Width - whiteOL.Width - whiteOR.Width, this.ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1);
                    }
                    break;
                case UIColorStyle.Red:
                    using (Bitmap redO = Valnezo.Properties.Resources.redO, redU = Valnezo.Properties.Resources.redU, redL = Valnezo.Properties.Resources.redL, redR = Valnezo.Properties.Resources.redR,
                        redOL = Valnezo.Properties.Resources.redOL, redOR = Valnezo.Properties.Resources.redOR, redUL = Valnezo.Properties.Resources.redUL, redUR = Valnezo.Properties.Resources.redUR,
                        redM = Valnezo.Properties.Resources.redM)
                    {
                        topBorderWidth = redO.Height;
                        bottomBorderWidth = redU.Height;
                        leftBorderWidth = redL.Width;
                        rightBorderWidth = redR.Width;

                        g.DrawImage(redOL, 0, 0);
                        g.DrawImage(redOR, this.ClientRectangle.Width - redOR.Width - 2, 0);
                        g.DrawImage(redUL, 0, this.ClientRectangle.Height - redUL.Height);
                        g.DrawImage(redUR, this.ClientRectangle.Width - redOR.Width - 2, this.ClientRectangle.Height - redUL.Height);
                        g.DrawImage(redO, redOL.Width, 0, this.ClientRectangle.Width - redOL.Width - redOR.Width - 2, redO.Height);
                        g.DrawImage(redU, redUL.Width, this.ClientRectangle.Height - redU.Height, this.ClientRectangle.Width - redUL.Width - redUR.Width - 2, redU.Height);
                        g.DrawImage(redL, 0, redOL.Height, redL.Width, this.ClientRectangle.Height - redOL.Height - redUL.Height + 1);
                        g.DrawImage(redR, this.ClientRectangle.Width - redR.Width - 2, redOR.Height, redR.Width, this.ClientRectangle.Height - redOR.Height - redUR.Height + 1);
                        g.DrawImage(redM, redL.Width, redO.Height, this.ClientRectangle.Width - redOL.Width - redOR.Width, this.ClientRectangle.Height - redOR.Height - redUR.Height + 1);
                    }
                    break;
                case UIColorStyle.Inset:
                    using (Bitmap insetO = Valnezo.Properties.Resources.insetO, insetU = Valnezo.Properties.Resources.insetU, insetL = Valnezo.Properties.Resources.insetL, insetR = Valnezo.Properties.Resources.insetR,
                        insetOL = Valnezo.Properties.Resources.insetOL, insetOR = Valnezo.Properties.Resources.insetOR, insetUL = Valnezo.Properties.Resources.insetUL, insetUR = Valnezo.Properties.Resources.insetUR,
                        insetM = Valnezo.Properties.Resources.insetM)
                    {
                        topBorderWidth = insetO.Height;
                        bottomBorderWidth = insetU.Height;
                        leftBorderWidth = insetL.Width;
                        rightBorderWidth = insetR.Width;

                        g.DrawImage(insetOL, 0, 0);
                        g.DrawImage(insetOR, this.ClientRectangle.Width - insetOR.Width - 2, 0);
                        g.DrawImage(insetUL, 0, this.ClientRectangle.Height - insetUL.Height);
                        g.DrawImage(insetUR, this.ClientRectangle.Width - insetOR.Width - 2, this.ClientRectangle.Height - insetUL.Height);
                        g.DrawImage(insetO, insetOL.Width, 0, this.ClientRectangle.Width - insetOL.Width - insetOR.Width - 2, insetO.Height);
                        g.DrawImage(insetU, insetUL.Width, this.ClientRectangle.Height - insetU.Height, this.ClientRectangle.Width - insetUL.Width - insetUR.Width - 2, insetU.Height);
                        g.DrawImage(insetL, 0, insetOL.Height, insetL.Width, this.ClientRectangle.Height - insetOL.Height - insetUL.Height + 1);
                        g.DrawImage(insetR, this.ClientRectangle.Width - insetR.Width - 2, insetOR.Height, insetR.Width, this.ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                        g.DrawImage(insetM, insetL.Width, insetO.Height, this.ClientRectangle.Width - insetOL.Width - insetOR.Width, this.ClientRectangle.Height - insetOR.Height - insetUR.Height + 1);
                    }
                    break;
                case UIColorStyle.GreenInset:
                    using (Bitmap greenInsetO = Valnezo.Properties.Resources.greenInsetO, greenInsetU = Valnezo.Properties.Resources.greenInsetU, greenInsetL = Valnezo.Properties.Resources.greenInsetL, greenInsetR = Valnezo.Properties.Resources.greenInsetR,
                        greenInsetOL = Valnezo.Properties.Resources.greenInsetOL, greenInsetOR = Valnezo.Properties.Resources.greenInsetOR, greenInsetUL = Valnezo.Properties.Resources.greenInsetUL, greenInsetUR = Valnezo.Properties.Resources.greenInsetUR,
                        greenInsetM = Valnezo.Properties.Resources.greenInsetM)
                    {
                        topBorderWidth = greenInsetO.Height;
                        bottomBorderWidth = greenInsetU.Height;
                        leftBorderWidth = greenInsetL.Width;
                        rightBorderWidth = greenInsetR.Width;

                        g.DrawImage(greenInsetOL, 0, 0);
                        g.DrawImage(greenInsetOR, this.ClientRectangle.Width - greenInsetOR.Width - 2, 0);
                        g.DrawImage(greenInsetUL, 0, this.ClientRectangle.Height - greenInsetUL.Height);
                        g.DrawImage(greenInsetUR, this.ClientRectangle.Width - greenInsetOR.Width - 2, this.ClientRectangle.Height - greenInsetUL.Height);
                        g.DrawImage(greenInsetO, greenInsetOL.Width, 0, this.ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width - 2, greenInsetO.Height);
                        g.DrawImage(greenInsetU, greenInsetUL.Width, this.ClientRectangle.Height - greenInsetU.Height, this.ClientRectangle.Width - greenInsetUL.Width - greenInsetUR.Width - 2, greenInsetU.Height);
                        g.DrawImage(greenInsetL, 0, greenInsetOL.Height, greenInsetL.Width, this.ClientRectangle.Height - greenInsetOL.Height - greenInsetUL.Height + 1);
                        g.DrawImage(greenInsetR, this.ClientRectangle.Width - greenInsetR.Width - 2, greenInsetOR.Height, greenInsetR.Width, this.ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                        g.DrawImage(greenInsetM, greenInsetL.Width, greenInsetO.Height, this.ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width, this.ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1);
                    }
                    break;
                case UIColorStyle.Blue:
                    // Blue draws no bitmaps and leaves the border width fields unchanged. It fills
                    // a light grey rounded rectangle inset by Roundness pixels on every side.
                    var Roundness = 6;
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(230, 230, 230)))
                    {
                        // Example: a 100 by 40 client area gives x = y = 6, w = 88 and h = 28, so
                        // the shape spans 6..94 horizontally and 6..34 vertically.
                        int w = ClientRectangle.Width - (2 * Roundness);
                        int h = ClientRectangle.Height - (2 * Roundness);
                        int y = Roundness;
                        int x = Roundness;
                        int cornerSize = 6;
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // The outline runs clockwise from the top edge. Each arc sits in a
                            // square twice cornerSize wide at one corner, and the start angles
                            // 270, 0, 90 and 180 select the top-right, bottom-right, bottom-left
                            // and top-left quarter circles in that order.
                            path.AddLine(x + cornerSize, y, x + w - cornerSize * 2, y);
                            path.AddArc(x + w - (cornerSize * 2), y, cornerSize * 2, cornerSize * 2, 270, 90);
                            path.AddLine(x + w, y + cornerSize, x + w, y + h - cornerSize * 2);
                            path.AddArc(x + w - (cornerSize * 2), y + h - (cornerSize * 2), cornerSize * 2, cornerSize * 2, 0, 90);
                            path.AddLine(x + w - (cornerSize * 2), y + h, x + cornerSize, y + h);
                            path.AddArc(x, y + h - (cornerSize * 2), cornerSize * 2, cornerSize * 2, 90, 90);
                            path.AddLine(x, y + h - (cornerSize * 2), x, y + cornerSize);
                            path.AddArc(x, y, cornerSize * 2, cornerSize * 2, 180, 90);
                            // Closing the figure joins the last arc back to the starting line, so
                            // FillPath fills one closed shape.
                            path.CloseFigure();
                            g.FillPath(sb, path);
                        }
                    }
                    break;
            }

            using (SolidBrush drawBrush = new SolidBrush(this.ForeColor))
            {
                // The measured size of the whole Text string is the basis for all alignment
                // offsets below.
                SizeF stringSize = g.MeasureString(this.Text, this.Font);
                // Top alignments keep this default, so the text starts just below the top border.
                float yAxis = this.topBorderWidth;
                switch (this.TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Middle alignments centre on the full control height, ignoring the border
                        // widths. Example: height 40 and text height 18 give y = 11.
                        yAxis = (this.Height - stringSize.Height) / 2;
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignments place the text so that it ends at the top of the
                        // bottom border.
                        yAxis = this.Height - stringSize.Height - this.bottomBorderWidth;
                        break;
                }

                // The nine ContentAlignment values are all handled below, so this starting value
                // is always replaced.
                float xAxis = this.leftBorderWidth - 1;
                switch (this.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Left alignments start one pixel into the left border. With RightToLeft
                        // set to Yes they mirror to the right side and end at the right border
                        // instead.
                        xAxis = this.RightToLeft == RightToLeft.Yes ? this.Width - stringSize.Width - this.rightBorderWidth : this.leftBorderWidth - 1;
                        break;

                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centre alignments centre on the full control width, ignoring the border
                        // widths. Example: width 100 and text width 40 give x = 30.
                        xAxis = ((float)this.Width - stringSize.Width) / 2;
                        break;

                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Right alignments end at the right border. With RightToLeft set to Yes
                        // they mirror to the left position used for left alignment.
                        xAxis = this.RightToLeft == RightToLeft.Yes ? this.leftBorderWidth - 1 : this.Width - stringSize.Width - this.rightBorderWidth;
                        break;
                }

                // The text is drawn once, after the background, at the computed position and in
                // ForeColor; the Label's own text rendering is not used.
                g.DrawString(this.Text, this.Font, drawBrush, xAxis, yAxis);
            }
        }
    }
}
