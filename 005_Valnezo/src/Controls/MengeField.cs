/*
 * Shows a volume as a bordered label that is built digit by digit or set directly. It stores the
 * amount as a whole number of the smallest decimal step and turns it back into a formatted string
 * with the unit. AddNumber and SetValue both rebuild Text and raise OnValueChanged, and Reset puts
 * the unit, decimal count and field length back to the configured values. OnPaint draws a frame
 * made of nine bitmaps for the chosen ColorStyle. It then places Text inside that frame, using the
 * border sizes it measured while drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Valnezo.Properties;

namespace Valnezo.Controls
{
    /// <summary>
    /// A Label whose shown value lives in the integer Value, scaled by 10^Decimals, so that digit
    /// entry never has to handle fractions.
    /// </summary>
    public class MengeField : Label, INumberField
    {
        /// <summary>
        /// Appended after the number in every formatted Text.
        /// </summary>
        private string volumeUnit;
        /// <summary>
        /// Number of digits after the decimal point, and so the power of ten that Value is scaled
        /// by.
        /// </summary>
        private byte decimals;
        /// <summary>
        /// Largest number of digits allowed before the decimal point. AddNumber drops leading
        /// integer digits once this is exceeded.
        /// </summary>
        private byte fieldLength;

        /// <summary>
        /// Changing the style only triggers a repaint, because the frame bitmaps are picked anew on
        /// each OnPaint.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle { get { return colorStyle; } set { colorStyle = value; Invalidate(); } }

        /// <summary>
        /// Only invalidates. Text is not reformatted here, so a new unit shows up after the next
        /// Reset, AddNumber or SetValue.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The volume unit to use")]
        public string VolumeUnit { get { return volumeUnit; } set { volumeUnit = value; Invalidate(); } }

        /// <summary>
        /// Changing the decimal count rescales Value so the shown amount keeps its magnitude. Text
        /// is not rebuilt here.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The number of decimals to use")]
        public byte Decimals
        {
            get
            {
                return decimals;
            }
            set
            {
                // Fewer decimals means integer division, so the dropped digits are truncated, not
                // rounded. Example: Value 12345 at 3 decimals (12.345) set to 1 gives 12345 / 100
                // = 123, shown as 12.3.
                if (value < decimals)
                {
                    Value /= (int)Math.Pow(10, (decimals - value));
                }
                else if (value > decimals)
                {
                    // More decimals appends zeros. Example: Value 123 at 1 decimal set to 3 gives
                    // 12300, still 12.300.
                    Value *= (int)Math.Pow(10, (value - decimals));
                }
                decimals = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Shrinking the length cuts Value down to its lowest FieldLength + Decimals digits.
        /// Growing it leaves Value unchanged.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The field's length")]
        public byte FieldLength
        {
            get
            {
                return fieldLength;
            }
            set
            {
                if (value < fieldLength)
                {
                    // This is Value modulo 10^(length+decimals), done with floor and multiply.
                    // Example: Value 123456 with 2 decimals (1234.56) set to length 2:
                    // floor(123456 / 10000) = 12, 12 * 10000 = 120000, leaving 3456, shown as
                    // 34.56.
                    Value -= (int)(Math.Floor(Value / Math.Pow(10, value + Decimals)) * Math.Pow(10, value + Decimals));
                }
                fieldLength = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Start values only. OnPaint overwrites them with the sizes of the current style's edge
        /// bitmaps, and the text placement reads them afterwards.
        /// </summary>
        private int leftBorderWidth = 13;
        private int topBorderWidth = 13;
        private int bottomBorderWidth = 13;
        private int rightBorderWidth = 13;

        /// <summary>
        /// The amount times 10^Decimals. Example: 12.34 with 2 decimals is stored as 1234.
        /// </summary>
        protected int Value = 0;
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;

        /// <summary>
        /// Reset runs during construction, so Configuration.Core has to be readable whenever an
        /// instance is created.
        /// </summary>
        public MengeField()
        {
            this.Reset();
        }

        public void Reset()
        {
            // Writes the backing fields directly instead of the properties, so the rescaling and
            // truncation in the Decimals and FieldLength setters do not run against the old Value.
            volumeUnit = Configuration.Core.volumeUnit;
            decimals = Configuration.Core.volumeDecimals;
            fieldLength = Configuration.Core.volumeMaxDecimalsBefore; ;
            this.Value = 0;
            // Math.Pow returns a double, so the division keeps the fraction. The N format adds
            // group separators and uses the current culture's decimal separator. Example: Value 0
            // with 2 decimals and unit "l" gives "0.00 l" under an English culture.
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
        }

        /// <summary>
        /// Appends one digit to the right of the stored value, much like a calculator keypad. The
        /// existing digits move one place to the left.
        /// </summary>
        public void AddNumber(char number)
        {
            int num;
            // Any character other than '0' to '9' throws, and Value stays unchanged.
            switch (number)
            {
                case '0':
                    num = 0;
                    break;
                case '1':
                    num = 1;
                    break;
                case '2':
                    num = 2;
                    break;
                case '3':
                    num = 3;
                    break;
                case '4':
                    num = 4;
                    break;
                case '5':
                    num = 5;
                    break;
                case '6':
                    num = 6;
                    break;
                case '7':
                    num = 7;
                    break;
                case '8':
                    num = 8;
                    break;
                case '9':
                    num = 9;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("number", "Number has to be an numeric character");
            }
            // Shifting left by one decimal place and adding the digit makes the new digit the last
            // decimal. Example: with 2 decimals, Value 123 (1.23) plus '4' becomes 1234 (12.34).
            Value *= 10;
            Value += num;
            // Counts the digits of the integer part by flooring the scaled value and taking the
            // length of its string.
            if (Math.Floor(Value / Math.Pow(10, Decimals)).ToString().Length > FieldLength)
            {
                // Drops the leading integer digits that went past FieldLength, so the oldest digit
                // leaves on the left. Example: 2 decimals, length 3, Value 123456 (1234.56) has a
                // 4-digit integer part, so floor(123456 / 100000) * 100000 = 100000 is subtracted,
                // leaving 23456 (234.56).
                Value -= (int)(Math.Floor(Value / Math.Pow(10, FieldLength + Decimals)) * Math.Pow(10, FieldLength + Decimals));
            }
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
            // Listeners get the unscaled amount as a double, not the internal integer.
            this.ValueChanged(this, Value / (Math.Pow(10, Decimals)));
        }

        /// <summary>
        /// Raised by AddNumber and SetValue. Reset and the Decimals and FieldLength setters do not
        /// raise it.
        /// </summary>
        public event ValueChangedEventHandler OnValueChanged;

        protected void ValueChanged(object sender, double value)
        {
            // Skips the call when nothing has subscribed.
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged(sender, value);
            }
        }

        /// <summary>
        /// Draws the whole control itself: the parent's background colour, then a nine-piece frame
        /// whose bitmaps depend on colorStyle, then Text placed according to TextAlign and
        /// RightToLeft.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Reads Parent.BackColor, so painting expects the control to sit inside a parent.
            Color parentsColor = this.Parent.BackColor;
            Graphics graphic = pevent.Graphics;
            graphic.PageUnit = GraphicsUnit.Pixel;
            graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Clears the whole client area first, so the corners of the frame bitmaps show the
            // parent's colour around them.
            graphic.FillRectangle(new SolidBrush(parentsColor), ClientRectangle);
            // Nearest-neighbour scaling keeps the stretched edge and centre bitmaps sharp instead
            // of blending pixels at their seams.
            graphic.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Every case repeats the same layout with its own bitmap set. A style with no matching
            // case draws only the background and keeps the border widths from the last paint.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    // The using block disposes all nine bitmaps once the frame has been drawn.
                    using (Bitmap lightGreyO = Resources.lightGreyO, lightGreyU = Resources.lightGreyU, lightGreyL = Resources.lightGreyL, lightGreyR = Resources.lightGreyR,
                        lightGreyOL = Resources.lightGreyOL, lightGreyOR = Resources.lightGreyOR, lightGreyUL = Resources.lightGreyUL, lightGreyUR = Resources.lightGreyUR,
                        lightGreyM = Resources.lightGreyM)
                    {
                        // Records the edge thicknesses of this style, so the text placement below
                        // keeps clear of the frame.
                        topBorderWidth = lightGreyO.Height;
                        bottomBorderWidth = lightGreyU.Height;
                        leftBorderWidth = lightGreyL.Width;
                        rightBorderWidth = lightGreyR.Width;
                        // The four corners are drawn at natural size. The right-hand pieces are
                        // placed 2 pixels in from the right edge of the client area.
                        graphic.DrawImage(lightGreyOL, 0, 0); //OL
                        graphic.DrawImage(lightGreyOR, ClientRectangle.Width - lightGreyOR.Width - 2, 0); //OR
                        graphic.DrawImage(lightGreyUL, 0, ClientRectangle.Height - lightGreyUL.Height); //UL
                        graphic.DrawImage(lightGreyUR, ClientRectangle.Width - lightGreyOR.Width - 2, ClientRectangle.Height - lightGreyUL.Height); //UR
                        // The top and bottom edges stretch across the gap between the corners. For
                        // example, a width of 120 with 13-pixel corners gives 120 - 13 - 13 - 2 =
                        // 92 pixels.
                        graphic.DrawImage(lightGreyO, lightGreyOL.Width, 0, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width - 2, lightGreyO.Height); //O
                        graphic.DrawImage(lightGreyU, lightGreyUL.Width, ClientRectangle.Height - lightGreyU.Height, ClientRectangle.Width - lightGreyUL.Width - lightGreyUR.Width - 2, lightGreyU.Height); //U
                        // The side edges stretch down between the corners with one extra pixel, so
                        // they overlap the bottom corner and leave no gap.
                        graphic.DrawImage(lightGreyL, 0, lightGreyOL.Height, lightGreyL.Width, ClientRectangle.Height - lightGreyOL.Height - lightGreyUL.Height + 1); //L
                        graphic.DrawImage(lightGreyR, ClientRectangle.Width - lightGreyR.Width - 2, lightGreyOR.Height, lightGreyR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1); //R
                        // The centre fills the area inside the borders. Its width omits the
                        // 2-pixel inset, so it reaches slightly further right than the edge
                        // pieces.
                        graphic.DrawImage(lightGreyM, lightGreyL.Width, lightGreyO.Height, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1); //M
                    }
                    break;
                case UIColorStyle.DarkGrey:
                    using (Bitmap darkGreyO = Resources.darkGreyO, darkGreyU = Resources.darkGreyU, darkGreyL = Resources.darkGreyL, darkGreyR = Resources.darkGreyR,
                        darkGreyOL = Resources.darkGreyOL, darkGreyOR = Resources.darkGreyOR, darkGreyUL = Resources.darkGreyUL, darkGreyUR = Resources.darkGreyUR,
                        darkGreyM = Resources.darkGreyM)
                    {
                        topBorderWidth = darkGreyO.Height;
                        bottomBorderWidth = darkGreyU.Height;
                        leftBorderWidth = darkGreyL.Width;
                        rightBorderWidth = darkGreyR.Width;
                        graphic.DrawImage(darkGreyOL, 0, 0); //OL
                        graphic.DrawImage(darkGreyOR, ClientRectangle.Width - darkGreyOR.Width - 2, 0); //OR
                        graphic.DrawImage(darkGreyUL, 0, ClientRectangle.Height - darkGreyUL.Height); //UL
                        graphic.DrawImage(darkGreyUR, ClientRectangle.Width - darkGreyOR.Width - 2, ClientRectangle.Height - darkGreyUL.Height); //UR
                        graphic.DrawImage(darkGreyO, darkGreyOL.Width, 0, ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width - 2, darkGreyO.Height); //O
                        graphic.DrawImage(darkGreyU, darkGreyUL.Width, ClientRectangle.Height - darkGreyU.Height, ClientRectangle.Width - darkGreyUL.Width - darkGreyUR.Width - 2, darkGreyU.Height); //U
                        graphic.DrawImage(darkGreyL, 0, darkGreyOL.Height, darkGreyL.Width, ClientRectangle.Height - darkGreyOL.Height - darkGreyUL.Height + 1); //L
                        graphic.DrawImage(darkGreyR, ClientRectangle.Width - darkGreyR.Width - 2, darkGreyOR.Height, darkGreyR.Width, ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1); //R
                        graphic.DrawImage(darkGreyM, darkGreyL.Width, darkGreyO.Height, ClientRectangle.Width - darkGreyOL.Width - darkGreyOR.Width, ClientRectangle.Height - darkGreyOR.Height - darkGreyUR.Height + 1); //M
                    }
                    break;
                case UIColorStyle.White:
                    using (Bitmap whiteO = Resources.whiteO, whiteU = Resources.whiteU, whiteL = Resources.whiteL, whiteR = Resources.whiteR,
                        whiteOL = Resources.whiteOL, whiteOR = Resources.whiteOR, whiteUL = Resources.whiteUL, whiteUR = Resources.whiteUR,
                        whiteM = Resources.whiteM)
                    {
                        topBorderWidth = whiteO.Height;
                        bottomBorderWidth = whiteU.Height;
                        leftBorderWidth = whiteL.Width;
                        rightBorderWidth = whiteR.Width;
                        graphic.DrawImage(whiteOL, 0, 0); //OL
                        graphic.DrawImage(whiteOR, ClientRectangle.Width - whiteOR.Width - 2, 0); //OR
                        graphic.DrawImage(whiteUL, 0, ClientRectangle.Height - whiteUL.Height); //UL
                        graphic.DrawImage(whiteUR, ClientRectangle.Width - whiteOR.Width - 2, ClientRectangle.Height - whiteUL.Height); //UR
                        graphic.DrawImage(whiteO, whiteOL.Width, 0, ClientRectangle.Width - whiteOL.Width - whiteOR.Width - 2, whiteO.Height); //O
                        graphic.DrawImage(whiteU, whiteUL.Width, ClientRectangle.Height - whiteU.Height, ClientRectangle.Width - whiteUL.Width - whiteUR.Width - 2, whiteU.Height); //U
                        graphic.DrawImage(whiteL, 0, whiteOL.Height, whiteL.Width, ClientRectangle.Height - whiteOL.Height - whiteUL.Height + 1); //L
                        graphic.DrawImage(whiteR, ClientRectangle.Width - whiteR.Width - 2, whiteOR.Height, whiteR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1); //R
                        graphic.DrawImage(whiteM, whiteL.Width, whiteO.Height, ClientRectangle.Width - whiteOL.Width - whiteOR.Width, ClientRectangle.Height - whiteOR.Height - whiteUR.Height + 1); //M
                    }
                    break;
                case UIColorStyle.Red:
                    using (Bitmap redO = Resources.redO, redU = Resources.redU, redL = Resources.redL, redR = Resources.redR,
                        redOL = Resources.redOL, redOR = Resources.redOR, redUL = Resources.redUL, redUR = Resources.redUR,
                        redM = Resources.redM)
                    {
                        topBorderWidth = redO.Height;
                        bottomBorderWidth = redU.Height;
                        leftBorderWidth = redL.Width;
                        rightBorderWidth = redR.Width;
                        graphic.DrawImage(redOL, 0, 0); //OL
                        graphic.DrawImage(redOR, ClientRectangle.Width - redOR.Width - 2, 0); //OR
                        graphic.DrawImage(redUL, 0, ClientRectangle.Height - redUL.Height); //UL
                        graphic.DrawImage(redUR, ClientRectangle.Width - redOR.Width - 2, ClientRectangle.Height - redUL.Height); //UR
                        graphic.DrawImage(redO, redOL.Width, 0, ClientRectangle.Width - redOL.Width - redOR.Width - 2, redO.Height); //O
                        graphic.DrawImage(redU, redUL.Width, ClientRectangle.Height - redU.Height, ClientRectangle.Width - redUL.Width - redUR.Width - 2, redU.Height); //U
                        graphic.DrawImage(redL, 0, redOL.Height, redL.Width, ClientRectangle.Height - redOL.Height - redUL.Height + 1); //L
                        graphic.DrawImage(redR, ClientRectangle.Width - redR.Width - 2, redOR.Height, redR.Width, ClientRectangle.Height - redOR.Height - redUR.Height + 1); //R
                        graphic.DrawImage(redM, redL.Width, redO.Height, ClientRectangle.Width - redOL.Width - redOR.Width, ClientRectangle.Height - redOR.Height - redUR.Height + 1); //M
                    }
                    break;
                case UIColorStyle.Inset:
                    using (Bitmap insetO = Resources.insetO, insetU = Resources.insetU, insetL = Resources.insetL, insetR = Resources.insetR,
                        insetOL = Resources.insetOL, insetOR = Resources.insetOR, insetUL = Resources.insetUL, insetUR = Resources.insetUR,
                        insetM = Resources.insetM)
                    {
                        topBorderWidth = insetO.Height;
                        bottomBorderWidth = insetU.Height;
                        leftBorderWidth = insetL.Width;
                        rightBorderWidth = insetR.Width;
                        graphic.DrawImage(insetOL, 0, 0); //OL
                        graphic.DrawImage(insetOR, ClientRectangle.Width - insetOR.Width - 2, 0); //OR
                        graphic.DrawImage(insetUL, 0, ClientRectangle.Height - insetUL.Height); //UL
                        graphic.DrawImage(insetUR, ClientRectangle.Width - insetOR.Width - 2, ClientRectangle.Height - insetUL.Height); //UR
                        graphic.DrawImage(insetO, insetOL.Width, 0, ClientRectangle.Width - insetOL.Width - insetOR.Width - 2, insetO.Height); //O
                        graphic.DrawImage(insetU, insetUL.Width, ClientRectangle.Height - insetU.Height, ClientRectangle.Width - insetUL.Width - insetUR.Width - 2, insetU.Height); //U
                        graphic.DrawImage(insetL, 0, insetOL.Height, insetL.Width, ClientRectangle.Height - insetOL.Height - insetUL.Height + 1); //L
                        graphic.DrawImage(insetR, ClientRectangle.Width - insetR.Width - 2, insetOR.Height, insetR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1); //R
                        graphic.DrawImage(insetM, insetL.Width, insetO.Height, ClientRectangle.Width - insetOL.Width - insetOR.Width, ClientRectangle.Height - insetOR.Height - insetUR.Height + 1); //M
                    }
                    break;
                case UIColorStyle.GreenInset:
                    using (Bitmap greenInsetO = Resources.greenInsetO, greenInsetU = Resources.greenInsetU, greenInsetL = Resources.greenInsetL, greenInsetR = Resources.greenInsetR,
                        greenInsetOL = Resources.greenInsetOL, greenInsetOR = Resources.greenInsetOR, greenInsetUL = Resources.greenInsetUL, greenInsetUR = Resources.greenInsetUR,
                        greenInsetM = Resources.greenInsetM)
                    {
                        topBorderWidth = greenInsetO.Height;
                        bottomBorderWidth = greenInsetU.Height;
                        leftBorderWidth = greenInsetL.Width;
                        rightBorderWidth = greenInsetR.Width;
                        graphic.DrawImage(greenInsetOL, 0, 0); //OL
                        graphic.DrawImage(greenInsetOR, ClientRectangle.Width - greenInsetOR.Width - 2, 0); //OR
                        graphic.DrawImage(greenInsetUL, 0, ClientRectangle.Height - greenInsetUL.Height); //UL
                        graphic.DrawImage(greenInsetUR, ClientRectangle.Width - greenInsetOR.Width - 2, ClientRectangle.Height - greenInsetUL.Height); //UR
                        graphic.DrawImage(greenInsetO, greenInsetOL.Width, 0, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width - 2, greenInsetO.Height); //O
                        graphic.DrawImage(greenInsetU, greenInsetUL.Width, ClientRectangle.Height - greenInsetU.Height, ClientRectangle.Width - greenInsetUL.Width - greenInsetUR.Width - 2, greenInsetU.Height); //U
                        graphic.DrawImage(greenInsetL, 0, greenInsetOL.Height, greenInsetL.Width, ClientRectangle.Height - greenInsetOL.Height - greenInsetUL.Height + 1); //L
                        graphic.DrawImage(greenInsetR, ClientRectangle.Width - greenInsetR.Width - 2, greenInsetOR.Height, greenInsetR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1); //R
                        graphic.DrawImage(greenInsetM, greenInsetL.Width, greenInsetO.Height, ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width, ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height + 1); //M
                    }
                    break;
            }
            // The brush follows ForeColor and is disposed once the text is drawn.
            using (var textBrush = new SolidBrush(ForeColor))
            {
                // Measures with the current Font, so the placement adapts to both the font and the
                // formatted string length.
                SizeF textSize = graphic.MeasureString(Text, Font);
                // r1 is the vertical position. Top alignments keep the default, which places the
                // text just below the top border.
                float r1 = topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Centres vertically in the full control height. Example: height 40 with
                        // text height 18 gives r1 = 11.
                        r1 = (Height - textSize.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Places the text just above the bottom border.
                        r1 = Height - textSize.Height - bottomBorderWidth;
                        break;
                }

                // r2 is the horizontal position. Its default sits one pixel inside the left
                // border.
                float r2 = leftBorderWidth - 1;
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Left alignment is mirrored to the right side when RightToLeft is Yes.
                        r2 = RightToLeft == RightToLeft.Yes ? (Width - textSize.Width) - rightBorderWidth : leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centres in the full width and ignores the border widths. Example: width
                        // 120 with text width 50 gives r2 = 35.
                        r2 = (Width - textSize.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Right alignment keeps the text clear of the right border. Example: width
                        // 120, text width 50 and right border 13 give r2 = 57. With RightToLeft
                        // set to Yes it moves to the left instead.
                        r2 = RightToLeft == RightToLeft.Yes ? leftBorderWidth - 1 : (Width - textSize.Width) - rightBorderWidth;
                        break;
                }
                graphic.DrawString(Text, Font, textBrush, r2, r1);
            }
        }

        /// <summary>
        /// Sets the amount from outside. Unlike AddNumber, it does not check the result against
        /// FieldLength.
        /// </summary>
        public void SetValue(double value)
        {
            // Scales to the internal integer with Math.Round's default round-half-to-even.
            // Example: 0.125 with 2 decimals gives 12.5, which rounds to 12 and shows as 0.12.
            this.Value = (int)Math.Round(value * Math.Pow(10, Decimals));
            // Formats from the rounded integer, so Text and the event value reflect the stored
            // precision, not the raw argument.
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
            this.ValueChanged(this, Value / (Math.Pow(10, Decimals)));
        }

        /// <summary>
        /// Signature of OnValueChanged handlers. They receive the sender and the amount as a
        /// double.
        /// </summary>
        public delegate void ValueChangedEventHandler(object sender, double Value);
    }
}
