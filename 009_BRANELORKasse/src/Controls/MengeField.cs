/*
 * Shows a quantity that is typed digit by digit, like a calculator, and paints it on a background
 * made of images. The number is kept in Value as a scaled integer counting steps of 10^-Decimals,
 * so 1.25 with two decimals is stored as 125. Reset loads the unit, the decimal count and the
 * integer-digit limit from Core. AddNumber and SetValue change Value, and Reset, AddNumber and
 * SetValue each rebuild Text from Value; AddNumber and SetValue then raise OnValueChanged with the
 * unscaled double. OnPaint draws one image set as a frame, records the sizes of its edges and uses
 * them to place Text inside it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRANELOR.Kasse.Properties;
using Valnezo.Configuration;

namespace BRANELOR.Kasse.Controls
{
    public class MengeField : Label, INumberField
    {
        private string volumeUnit;
        /// <summary>
        /// Number of digits after the decimal point; Value is scaled by 10 to this power.
        /// </summary>
        private Byte decimals;
        /// <summary>
        /// Maximum number of digits before the decimal point; AddNumber and the FieldLength setter
        /// cut off any higher digits.
        /// </summary>
        private Byte fieldLength;

        /// <summary>
        /// Handlers receive the value already divided by 10^Decimals, for example 1.25 for a stored
        /// 125, not the raw Value.
        /// </summary>
        public delegate void ValueChangedEventHandler(object sender, Double Value);

        public event ValueChangedEventHandler OnValueChanged;

        /// <summary>
        /// Edge sizes in pixels, used to inset the text. They hold 12 until OnPaint first runs with
        /// a known ColorStyle, and afterwards they keep the sizes of the last style drawn.
        /// </summary>
        private int leftBorderWidth = 12;

        private int topBorderWidth = 12;

        private int bottomBorderWidth = 12;

        private int rightBorderWidth = 12;

        /// <summary>
        /// Scaled integer: the number shown is Value / 10^Decimals.
        /// </summary>
        protected Int32 Value = 0;
        [Browsable(true), DefaultValue(UIColorStyle.LightGrey), Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get
            {
                return colorStyle;
            }
            set
            {
                // Setting the style only asks for a repaint; the image set and the border sizes
                // are picked in OnPaint.
                colorStyle = value;
                Invalidate();
            }
        }

        private UIColorStyle colorStyle = UIColorStyle.LightGrey;

        public MengeField()
        {
            // Starts from the Core defaults with a zero value, so Text is already formatted before
            // any input arrives.
            Reset();
        }

        public void Reset()
        {
            // The backing fields are written directly, so the Decimals and FieldLength setters do
            // not rescale or trim Value here. Value is zeroed right after, and no OnValueChanged
            // is raised.
            volumeUnit = Core.volumeUnit;
            decimals = Core.volumeDecimals;
            fieldLength = Core.volumeMaxDecimalsBefore;

            Value = 0;
            // With 2 decimals the format becomes "{0:F2} {1}", so Value 0 shows 0.00, then a space
            // and the unit, using the current culture's decimal separator.
            Text = String.Format("{0:F" + Decimals + "} {1}", Value / Math.Pow(10, Decimals), VolumeUnit);
        }

        [Browsable(true), DefaultValue(4), Description("The volume unit to use")]
        public String VolumeUnit
        {
            get { return volumeUnit; }
            set
            {
                // Only a repaint follows. Text keeps the old unit until Reset, AddNumber or
                // SetValue rebuilds it.
                volumeUnit = value;
                Invalidate();
            }
        }

        [Browsable(true), DefaultValue(4), Description("The number of decimals to use")]
        public byte Decimals
        {
            get { return decimals; }
            set
            {
                // Rescales Value so the number shown keeps its size. With Value 1234 at 3 decimals
                // (1.234), setting 1 divides by 100 and gives 12 (1.2), with the extra digits
                // dropped by integer division; setting 4 multiplies by 10 and gives 12340. Text is
                // not rebuilt here.
                if (value < decimals)
                    Value /= (Int32)Math.Pow(10, decimals - value);
                else if (value > decimals)
                    Value *= (Int32)Math.Pow(10, value - decimals);
                decimals = value;
                Invalidate();
            }
        }

        [Browsable(true), DefaultValue(4), Description("The field's length")]
        public byte FieldLength
        {
            get { return fieldLength; }
            set
            {
                // Shrinking removes the integer digits above the new length. With 2 decimals,
                // Value 123456 (1234.56) and a new length of 2, floor(123456 / 10^4) * 10^4 =
                // 120000 is subtracted, leaving 3456 (34.56). Growing the length leaves Value as
                // it is.
                if (value < fieldLength)
                {
                    Value -= (Int32)(Math.Floor(Value / Math.Pow(10, value + Decimals))
                        * Math.Pow(10, value + Decimals));
                }

                fieldLength = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Adds one digit at the right end, like a calculator keypad, and the earlier digits shift
        /// left one place: with 2 decimals, typing 1, 2, 5 shows 0.01, then 0.12, then 1.25.
        /// </summary>
        public void AddNumber(Char number)
        {
            Int32 tmp = 0;

            switch (number)
            {
                case '0':
                    tmp = 0;
                    break;
                case '1':
                    tmp = 1;
                    break;
                case '2':
                    tmp = 2;
                    break;
                case '3':
                    tmp = 3;
                    break;
                case '4':
                    tmp = 4;
                    break;
                case '5':
                    tmp = 5;
                    break;
                case '6':
                    tmp = 6;
                    break;
                case '7':
                    tmp = 7;
                    break;
                case '8':
                    tmp = 8;
                    break;
                case '9':
                    tmp = 9;
                    break;
                default:
                    // Any character other than '0' to '9' throws before Value is touched.
                    throw new ArgumentOutOfRangeException("number", "Number has to be an numeric character");
            }
            Value *= 10;
            Value += tmp;

            // When the integer part gets more digits than FieldLength, only the lowest FieldLength
            // + Decimals digits are kept. With 2 decimals and a length of 3, 12345 (123.45) plus
            // '6' gives 123456, whose integer part 1234 has 4 digits, so 100000 is subtracted,
            // leaving 23456 (234.56).
            if (Math.Floor(Value / Math.Pow(10, Decimals)).ToString().Length > FieldLength)
                Value -= (Int32)(Math.Floor(Value / Math.Pow(10, FieldLength + Decimals)) * Math.Pow(10, FieldLength + Decimals));
            
            Text = String.Format("{0:F" + Decimals + "} {1}", Value / Math.Pow(10, Decimals), VolumeUnit);
            // Math.Pow returns a double, so this division keeps the fractional part instead of
            // doing integer division.
            ValueChanged(this, Value / Math.Pow(10, Decimals));
        }

        protected void ValueChanged(object sender, double value)
        {
            // The event is raised only when a handler is attached.
            if (OnValueChanged != null)
            {
                OnValueChanged(sender, value);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Replaces the label's own painting entirely, since base.OnPaint is not called: the
            // area is filled with the parent's background, the frame for ColorStyle is drawn, then
            // Text. Parent must be set, because its BackColor is read first.
            Color erase = Parent.BackColor;

            Graphics g = pevent.Graphics;
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            g.FillRectangle(new SolidBrush(erase), this.ClientRectangle);

            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Each case draws the same nine-piece layout from its own image set. The four corners
            // are drawn unscaled, the O and U images are stretched across the top and bottom rows,
            // L and R down the sides, and M over the middle. A style with no case here gets no
            // frame, and the border sizes stay as they were last set.
            switch (colorStyle)
            {

                case UIColorStyle.LightGrey:
                    {
                        // The edge sizes are read from the images, so the text inset matches the
                        // frame that is actually drawn.
                        topBorderWidth = Resources.lightGreyO.Height;
                        bottomBorderWidth = Resources.lightGreyU.Height;
                        leftBorderWidth = Resources.lightGreyL.Width;
                        rightBorderWidth = Resources.lightGreyR.Width;

                        g.DrawImage(Resources.lightGreyOL, 0, 0);
                        // The right-hand corners sit 2 pixels in from the right edge of the client
                        // area.
                        g.DrawImage(Resources.lightGreyOR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, 0);
                        g.DrawImage(Resources.lightGreyUL, 0, ClientRectangle.Height - Resources.lightGreyUL.Height);
                        g.DrawImage(Resources.lightGreyUR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, ClientRectangle.Height - Resources.lightGreyUL.Height);

                        // The top row spans between the two top corners and, like the right
                        // corners, stops 2 pixels short of the right edge.
                        g.DrawImage(Resources.lightGreyO, Resources.lightGreyOL.Width, 0, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width - 2, Resources.lightGreyO.Height);
                        g.DrawImage(Resources.lightGreyU, Resources.lightGreyUL.Width, ClientRectangle.Height - Resources.lightGreyU.Height, ClientRectangle.Width - Resources.lightGreyUL.Width - Resources.lightGreyUR.Width - 2, Resources.lightGreyU.Height);
                        // The side strips run from below the top corner to above the bottom corner
                        // and are one pixel taller than that gap.
                        g.DrawImage(Resources.lightGreyL, 0, Resources.lightGreyOL.Height, Resources.lightGreyL.Width, ClientRectangle.Height - Resources.lightGreyOL.Height - Resources.lightGreyUL.Height + 1);
                        g.DrawImage(Resources.lightGreyR, ClientRectangle.Width - Resources.lightGreyR.Width - 2, Resources.lightGreyOR.Height, Resources.lightGreyR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1);
                        // The middle fill starts inside the left and top edges; its width
                        // subtracts only the corner widths, without the 2-pixel shift.
                        g.DrawImage(Resources.lightGreyM, Resources.lightGreyL.Width, Resources.lightGreyO.Height, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1);
                        break;
                    }

                // Same layout as the LightGrey case, using the darkGrey images.
                case UIColorStyle.DarkGrey:
                    {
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

                // Same layout, using the white images.
                case UIColorStyle.White:
                    {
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

                // Same layout, using the red images.
                case UIColorStyle.Red:
                    {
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

                // Same layout, using the inset images.
                case UIColorStyle.Inset:
                    {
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

                // Same layout, using the greenInset images.
                case UIColorStyle.GreenInset:
                    {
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

            using (SolidBrush stringBrush = new SolidBrush(ForeColor))
            {
                // The measured text size drives the alignment offsets below.
                SizeF size = g.MeasureString(Text, Font);

                // Top alignments keep this default, which starts the text just below the top edge.
                var y = (float)topBorderWidth;

                switch (TextAlign)
                {
                    case System.Drawing.ContentAlignment.MiddleLeft:
                    case System.Drawing.ContentAlignment.MiddleCenter:
                    case System.Drawing.ContentAlignment.MiddleRight:
                        // Middle alignments center the text in the full control height and ignore
                        // the edge sizes: a Height of 40 and a text 16 pixels high give y = 12.
                        y = (Height - size.Height) / 2;
                        break;
                    case System.Drawing.ContentAlignment.BottomLeft:
                    case System.Drawing.ContentAlignment.BottomCenter:
                    case System.Drawing.ContentAlignment.BottomRight:
                        // Bottom alignments keep the text above the bottom edge.
                        y = Height - size.Height - bottomBorderWidth;
                        break;
                    default:
                        break;
                }

                // Default start is one pixel inside the left edge width; each TextAlign value then
                // sets x in one of the cases below.
                var x = (float)leftBorderWidth - 1;

                switch (TextAlign)
                {
                    case System.Drawing.ContentAlignment.TopLeft:
                    case System.Drawing.ContentAlignment.MiddleLeft:
                    case System.Drawing.ContentAlignment.BottomLeft:
                        // With RightToLeft.Yes, left and right alignments swap sides, so
                        // left-aligned text ends at the right edge.
                        x = ((RightToLeft == RightToLeft.Yes) ? (Width - size.Width - rightBorderWidth) : (leftBorderWidth - 1));
                        break;
                    case System.Drawing.ContentAlignment.TopCenter:
                    case System.Drawing.ContentAlignment.MiddleCenter:
                    case System.Drawing.ContentAlignment.BottomCenter:
                        // Center alignments use the full width, as the middle case does for
                        // height.
                        x = (Width - size.Width) / 2;
                        break;
                    case System.Drawing.ContentAlignment.TopRight:
                    case System.Drawing.ContentAlignment.MiddleRight:
                    case System.Drawing.ContentAlignment.BottomRight:
                        x = ((RightToLeft == RightToLeft.Yes) ? (leftBorderWidth - 1) : (Width - size.Width - rightBorderWidth));
                        break;
                }

                g.DrawString(Text, Font, stringBrush, x, y);
            }
        }

        public void SetValue(double value)
        {
            // Converts an outside value to the scaled integer with Math.Round, which rounds halves
            // to even by default: with 3 decimals, 2.5 becomes 2500. Unlike AddNumber, this does
            // not cut digits above FieldLength.
            Value = (Int32)Math.Round(value * Math.Pow(10, this.Decimals));
            Text = String.Format("{0:F" + Decimals + "} {1}", Value/Math.Pow(10, Decimals), VolumeUnit);
            // Raises the event with the rounded value, which can differ from the argument passed
            // in.
            ValueChanged(this, Value / Math.Pow(10, Decimals));
        }
    }
}
