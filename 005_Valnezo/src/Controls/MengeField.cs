using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Valnezo.Properties;

namespace Valnezo.Controls
{
    public class MengeField : Label, INumberField
    {
        private string volumeUnit;
        private byte decimals;
        private byte fieldLength;

        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle { get { return colorStyle; } set { colorStyle = value; Invalidate(); } }

        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The volume unit to use")]
        public string VolumeUnit { get { return volumeUnit; } set { volumeUnit = value; Invalidate(); } }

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
                if (value < decimals)
                {
                    // Value holds the amount scaled by 10^Decimals, so changing Decimals rescales
                    // it to keep the shown amount. Going from 3 to 1 divides by 100 with integer
                    // division, so 12345 (12.345) becomes 123 (12.3) and the dropped digits are
                    // lost.
                    Value /= (int)Math.Pow(10, (decimals - value));
                }
                else if (value > decimals)
                {
                    // Going from 2 to 3 multiplies by 10, so 1234 (12.34) becomes 12340 (12.340).
                    Value *= (int)Math.Pow(10, (value - decimals));
                }
                // The field is set only after rescaling, because the exponent above is taken from
                // the old and new counts.
                decimals = value;
                Invalidate();
            }
        }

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
                // Shrinking the length removes the integer digits above the new limit. With
                // Decimals 2, length 3 and Value 123456 (1234.56), floor(123456 / 10^5) is 1, so
                // 100000 is subtracted and 23456 (234.56) is left.
                if (value < fieldLength)
                {
                    // Decimals is read before fieldLength changes, but only the new length is
                    // needed here, so the order does not matter.
                    Value -= (int)(Math.Floor(Value / Math.Pow(10, value + Decimals)) * Math.Pow(10, value + Decimals));
                }
                fieldLength = value;
                Invalidate();
            }
        }

        /// <summary>
        /// These start at 13 and are overwritten in OnPaint by the measured skin images. The text
        /// placement reads them afterwards, so a style that matches no case keeps the widths from
        /// the previous paint.
        /// </summary>
        private int leftBorderWidth = 13;
        private int topBorderWidth = 13;
        private int bottomBorderWidth = 13;
        private int rightBorderWidth = 13;

        /// <summary>
        /// Scaled integer amount: the shown value is Value / 10^Decimals, so 1234 with Decimals 2
        /// means 12.34.
        /// </summary>
        protected int Value = 0;
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;

        public MengeField()
        {
            this.Reset();
        }

        /// <summary>
        /// Loads the unit, decimals and length straight into the fields rather than through the
        /// properties, so Value is not rescaled or trimmed. OnValueChanged is not raised here.
        /// </summary>
        public void Reset()
        {
            volumeUnit = Configuration.Core.volumeUnit;
            decimals = Configuration.Core.volumeDecimals;
            fieldLength = Configuration.Core.volumeMaxDecimalsBefore; ;
            this.Value = 0;
            // The N format uses the current culture's group and decimal separators, so 1234.5 with
            // 2 decimals may show as "1,234.50" or "1.234,50".
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
        }

        /// <summary>
        /// Appends one typed digit at the last decimal place and shifts the earlier digits one
        /// place left. Any character other than '0'–'9' throws before Value is touched.
        /// </summary>
        public void AddNumber(char number)
        {
            int num;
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
            Value *= 10;
            Value += num;
            // When the integer part grows longer than FieldLength, the oldest digit scrolls out
            // instead of the input being refused. With FieldLength 2 and Decimals 2, 1234 (12.34)
            // plus '5' gives 12345, whose integer part 123 is too long. 10000 is subtracted,
            // leaving 2345 (23.45).
            if (Math.Floor(Value / Math.Pow(10, Decimals)).ToString().Length > FieldLength)
            {
                Value -= (int)(Math.Floor(Value / Math.Pow(10, FieldLength + Decimals)) * Math.Pow(10, FieldLength + Decimals));
            }
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
            // Listeners receive the unscaled decimal amount, not the raw integer.
            this.ValueChanged(this, Value / (Math.Pow(10, Decimals)));
        }

        public event ValueChangedEventHandler OnValueChanged;

        /// <summary>
        /// Raised with the caller's sender. The null check keeps the call harmless when no handler
        /// is attached.
        /// </summary>
        protected void ValueChanged(object sender, double value)
        {
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged(sender, value);
            }
        }

        /// <summary>
        /// Draws a nine-piece skinned frame (corners, edges and a stretched middle) and then the
        /// text inside it, without using the base Label painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The client area is first filled with the parent's colour so the pixels outside the
            // rounded corners match the background. This reads Parent, so the control must be
            // placed in a container before it is painted.
            Color parentsColor = this.Parent.BackColor;
            Graphics graphic = pevent.Graphics;
            graphic.PageUnit = GraphicsUnit.Pixel;
            graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphic.FillRectangle(new SolidBrush(parentsColor), ClientRectangle);
            // Nearest-neighbour scaling keeps the stretched edge and middle pieces from blurring
            // their borders into neighbouring pixels.
            graphic.InterpolationMode = InterpolationMode.NearestNeighbor;
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    // The border widths are taken from the skin images so the text placement below
                    // stays inside the frame for each style.
                    topBorderWidth = Resources.lightGreyO.Height;
                    bottomBorderWidth = Resources.lightGreyU.Height;
                    leftBorderWidth = Resources.lightGreyL.Width;
                    rightBorderWidth = Resources.lightGreyR.Width;
                    graphic.DrawImage(Resources.lightGreyOL, 0, 0); //OL
                    // The right-hand pieces are shifted 2 pixels left of the client edge, and the
                    // top and bottom strips are shortened by the same 2 pixels to meet them.
                    graphic.DrawImage(Resources.lightGreyOR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.lightGreyUL, 0, ClientRectangle.Height - Resources.lightGreyUL.Height); //UL
                    graphic.DrawImage(Resources.lightGreyUR, ClientRectangle.Width - Resources.lightGreyOR.Width - 2, ClientRectangle.Height - Resources.lightGreyUL.Height); //UR
                    graphic.DrawImage(Resources.lightGreyO, Resources.lightGreyOL.Width, 0, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width - 2, Resources.lightGreyO.Height); //O
                    graphic.DrawImage(Resources.lightGreyU, Resources.lightGreyUL.Width, ClientRectangle.Height - Resources.lightGreyU.Height, ClientRectangle.Width - Resources.lightGreyUL.Width - Resources.lightGreyUR.Width - 2, Resources.lightGreyU.Height); //U
                    // The side strips and the middle are one pixel taller than the gap between the
                    // corners, so they overlap and leave no seam.
                    graphic.DrawImage(Resources.lightGreyL, 0, Resources.lightGreyOL.Height, Resources.lightGreyL.Width, ClientRectangle.Height - Resources.lightGreyOL.Height - Resources.lightGreyUL.Height + 1); //L
                    graphic.DrawImage(Resources.lightGreyR, ClientRectangle.Width - Resources.lightGreyR.Width - 2, Resources.lightGreyOR.Height, Resources.lightGreyR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1); //R
                    graphic.DrawImage(Resources.lightGreyM, Resources.lightGreyL.Width, Resources.lightGreyO.Height, ClientRectangle.Width - Resources.lightGreyOL.Width - Resources.lightGreyOR.Width, ClientRectangle.Height - Resources.lightGreyOR.Height - Resources.lightGreyUR.Height + 1); //M
                    break;
                case UIColorStyle.DarkGrey:
                    topBorderWidth = Resources.darkGreyO.Height;
                    bottomBorderWidth = Resources.darkGreyU.Height;
                    leftBorderWidth = Resources.darkGreyL.Width;
                    rightBorderWidth = Resources.darkGreyR.Width;
                    graphic.DrawImage(Resources.darkGreyOL, 0, 0); //OL
                    graphic.DrawImage(Resources.darkGreyOR, ClientRectangle.Width - Resources.darkGreyOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.darkGreyUL, 0, ClientRectangle.Height - Resources.darkGreyUL.Height); //UL
                    graphic.DrawImage(Resources.darkGreyUR, ClientRectangle.Width - Resources.darkGreyOR.Width - 2, ClientRectangle.Height - Resources.darkGreyUL.Height); //UR
                    graphic.DrawImage(Resources.darkGreyO, Resources.darkGreyOL.Width, 0, ClientRectangle.Width - Resources.darkGreyOL.Width - Resources.darkGreyOR.Width - 2, Resources.darkGreyO.Height); //O
                    graphic.DrawImage(Resources.darkGreyU, Resources.darkGreyUL.Width, ClientRectangle.Height - Resources.darkGreyU.Height, ClientRectangle.Width - Resources.darkGreyUL.Width - Resources.darkGreyUR.Width - 2, Resources.darkGreyU.Height); //U
                    graphic.DrawImage(Resources.darkGreyL, 0, Resources.darkGreyOL.Height, Resources.darkGreyL.Width, ClientRectangle.Height - Resources.darkGreyOL.Height - Resources.darkGreyUL.Height + 1); //L
                    graphic.DrawImage(Resources.darkGreyR, ClientRectangle.Width - Resources.darkGreyR.Width - 2, Resources.darkGreyOR.Height, Resources.darkGreyR.Width, ClientRectangle.Height - Resources.darkGreyOR.Height - Resources.darkGreyUR.Height + 1); //R
                    graphic.DrawImage(Resources.darkGreyM, Resources.darkGreyL.Width, Resources.darkGreyO.Height, ClientRectangle.Width - Resources.darkGreyOL.Width - Resources.darkGreyOR.Width, ClientRectangle.Height - Resources.darkGreyOR.Height - Resources.darkGreyUR.Height + 1); //M
                    break;
                case UIColorStyle.White:
                    topBorderWidth = Resources.whiteO.Height;
                    bottomBorderWidth = Resources.whiteU.Height;
                    leftBorderWidth = Resources.whiteL.Width;
                    rightBorderWidth = Resources.whiteR.Width;
                    graphic.DrawImage(Resources.whiteOL, 0, 0); //OL
                    graphic.DrawImage(Resources.whiteOR, ClientRectangle.Width - Resources.whiteOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.whiteUL, 0, ClientRectangle.Height - Resources.whiteUL.Height); //UL
                    graphic.DrawImage(Resources.whiteUR, ClientRectangle.Width - Resources.whiteOR.Width - 2, ClientRectangle.Height - Resources.whiteUL.Height); //UR
                    graphic.DrawImage(Resources.whiteO, Resources.whiteOL.Width, 0, ClientRectangle.Width - Resources.whiteOL.Width - Resources.whiteOR.Width - 2, Resources.whiteO.Height); //O
                    graphic.DrawImage(Resources.whiteU, Resources.whiteUL.Width, ClientRectangle.Height - Resources.whiteU.Height, ClientRectangle.Width - Resources.whiteUL.Width - Resources.whiteUR.Width - 2, Resources.whiteU.Height); //U
                    graphic.DrawImage(Resources.whiteL, 0, Resources.whiteOL.Height, Resources.whiteL.Width, ClientRectangle.Height - Resources.whiteOL.Height - Resources.whiteUL.Height + 1); //L
                    graphic.DrawImage(Resources.whiteR, ClientRectangle.Width - Resources.whiteR.Width - 2, Resources.whiteOR.Height, Resources.whiteR.Width, ClientRectangle.Height - Resources.whiteOR.Height - Resources.whiteUR.Height + 1); //R
                    graphic.DrawImage(Resources.whiteM, Resources.whiteL.Width, Resources.whiteO.Height, ClientRectangle.Width - Resources.whiteOL.Width - Resources.whiteOR.Width, ClientRectangle.Height - Resources.whiteOR.Height - Resources.whiteUR.Height + 1); //M
                    break;
                case UIColorStyle.Red:
                    topBorderWidth = Resources.redO.Height;
                    bottomBorderWidth = Resources.redU.Height;
                    leftBorderWidth = Resources.redL.Width;
                    rightBorderWidth = Resources.redR.Width;
                    graphic.DrawImage(Resources.redOL, 0, 0); //OL
                    graphic.DrawImage(Resources.redOR, ClientRectangle.Width - Resources.redOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.redUL, 0, ClientRectangle.Height - Resources.redUL.Height); //UL
                    graphic.DrawImage(Resources.redUR, ClientRectangle.Width - Resources.redOR.Width - 2, ClientRectangle.Height - Resources.redUL.Height); //UR
                    graphic.DrawImage(Resources.redO, Resources.redOL.Width, 0, ClientRectangle.Width - Resources.redOL.Width - Resources.redOR.Width - 2, Resources.redO.Height); //O
                    graphic.DrawImage(Resources.redU, Resources.redUL.Width, ClientRectangle.Height - Resources.redU.Height, ClientRectangle.Width - Resources.redUL.Width - Resources.redUR.Width - 2, Resources.redU.Height); //U
                    graphic.DrawImage(Resources.redL, 0, Resources.redOL.Height, Resources.redL.Width, ClientRectangle.Height - Resources.redOL.Height - Resources.redUL.Height + 1); //L
                    graphic.DrawImage(Resources.redR, ClientRectangle.Width - Resources.redR.Width - 2, Resources.redOR.Height, Resources.redR.Width, ClientRectangle.Height - Resources.redOR.Height - Resources.redUR.Height + 1); //R
                    graphic.DrawImage(Resources.redM, Resources.redL.Width, Resources.redO.Height, ClientRectangle.Width - Resources.redOL.Width - Resources.redOR.Width, ClientRectangle.Height - Resources.redOR.Height - Resources.redUR.Height + 1); //M
                    break;
                case UIColorStyle.Inset:
                    topBorderWidth = Resources.insetO.Height;
                    bottomBorderWidth = Resources.insetU.Height;
                    leftBorderWidth = Resources.insetL.Width;
                    rightBorderWidth = Resources.insetR.Width;
                    graphic.DrawImage(Resources.insetOL, 0, 0); //OL
                    graphic.DrawImage(Resources.insetOR, ClientRectangle.Width - Resources.insetOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.insetUL, 0, ClientRectangle.Height - Resources.insetUL.Height); //UL
                    graphic.DrawImage(Resources.insetUR, ClientRectangle.Width - Resources.insetOR.Width - 2, ClientRectangle.Height - Resources.insetUL.Height); //UR
                    graphic.DrawImage(Resources.insetO, Resources.insetOL.Width, 0, ClientRectangle.Width - Resources.insetOL.Width - Resources.insetOR.Width - 2, Resources.insetO.Height); //O
                    graphic.DrawImage(Resources.insetU, Resources.insetUL.Width, ClientRectangle.Height - Resources.insetU.Height, ClientRectangle.Width - Resources.insetUL.Width - Resources.insetUR.Width - 2, Resources.insetU.Height); //U
                    graphic.DrawImage(Resources.insetL, 0, Resources.insetOL.Height, Resources.insetL.Width, ClientRectangle.Height - Resources.insetOL.Height - Resources.insetUL.Height + 1); //L
                    graphic.DrawImage(Resources.insetR, ClientRectangle.Width - Resources.insetR.Width - 2, Resources.insetOR.Height, Resources.insetR.Width, ClientRectangle.Height - Resources.insetOR.Height - Resources.insetUR.Height + 1); //R
                    graphic.DrawImage(Resources.insetM, Resources.insetL.Width, Resources.insetO.Height, ClientRectangle.Width - Resources.insetOL.Width - Resources.insetOR.Width, ClientRectangle.Height - Resources.insetOR.Height - Resources.insetUR.Height + 1); //M
                    break;
                case UIColorStyle.GreenInset:
                    topBorderWidth = Resources.greenInsetO.Height;
                    bottomBorderWidth = Resources.greenInsetU.Height;
                    leftBorderWidth = Resources.greenInsetL.Width;
                    rightBorderWidth = Resources.greenInsetR.Width;
                    graphic.DrawImage(Resources.greenInsetOL, 0, 0); //OL
                    graphic.DrawImage(Resources.greenInsetOR, ClientRectangle.Width - Resources.greenInsetOR.Width - 2, 0); //OR
                    graphic.DrawImage(Resources.greenInsetUL, 0, ClientRectangle.Height - Resources.greenInsetUL.Height); //UL
                    graphic.DrawImage(Resources.greenInsetUR, ClientRectangle.Width - Resources.greenInsetOR.Width - 2, ClientRectangle.Height - Resources.greenInsetUL.Height); //UR
                    graphic.DrawImage(Resources.greenInsetO, Resources.greenInsetOL.Width, 0, ClientRectangle.Width - Resources.greenInsetOL.Width - Resources.greenInsetOR.Width - 2, Resources.greenInsetO.Height); //O
                    graphic.DrawImage(Resources.greenInsetU, Resources.greenInsetUL.Width, ClientRectangle.Height - Resources.greenInsetU.Height, ClientRectangle.Width - Resources.greenInsetUL.Width - Resources.greenInsetUR.Width - 2, Resources.greenInsetU.Height); //U
                    graphic.DrawImage(Resources.greenInsetL, 0, Resources.greenInsetOL.Height, Resources.greenInsetL.Width, ClientRectangle.Height - Resources.greenInsetOL.Height - Resources.greenInsetUL.Height + 1); //L
                    graphic.DrawImage(Resources.greenInsetR, ClientRectangle.Width - Resources.greenInsetR.Width - 2, Resources.greenInsetOR.Height, Resources.greenInsetR.Width, ClientRectangle.Height - Resources.greenInsetOR.Height - Resources.greenInsetUR.Height + 1); //R
                    graphic.DrawImage(Resources.greenInsetM, Resources.greenInsetL.Width, Resources.greenInsetO.Height, ClientRectangle.Width - Resources.greenInsetOL.Width - Resources.greenInsetOR.Width, ClientRectangle.Height - Resources.greenInsetOR.Height - Resources.greenInsetUR.Height + 1); //M
                    break;
            }
            using (var textBrush = new SolidBrush(ForeColor))
            {
                SizeF textSize = graphic.MeasureString(Text, Font);
                // The top border is the default offset, so the Top alignments keep it. Middle
                // alignments centre on the full height and ignore the borders.
                float r1 = topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        r1 = (Height - textSize.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        r1 = Height - textSize.Height - bottomBorderWidth;
                        break;
                }

                // The left side starts one pixel inside the left border. Under right-to-left
                // layout the Left and Right alignments swap sides.
                float r2 = leftBorderWidth - 1;
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        r2 = RightToLeft == RightToLeft.Yes ? (Width - textSize.Width) - rightBorderWidth : leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centre alignments centre on the full width, ignoring the unequal 2-pixel
                        // shift of the right-hand frame pieces.
                        r2 = (Width - textSize.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        r2 = RightToLeft == RightToLeft.Yes ? leftBorderWidth - 1 : (Width - textSize.Width) - rightBorderWidth;
                        break;
                }
                graphic.DrawString(Text, Font, textBrush, r2, r1);
            }
        }

        /// <summary>
        /// Sets the amount from a decimal value and rounds it to the current number of decimals.
        /// Math.Round rounds halves to even, so 1.2345 with 3 decimals scales to 1234.5 and is
        /// stored as 1234. The result is not trimmed to FieldLength, and OnValueChanged is raised.
        /// </summary>
        public void SetValue(double value)
        {
            this.Value = (int)Math.Round(value * Math.Pow(10, Decimals));
            this.Text = string.Format("{0:N" + Decimals.ToString() + "} {1}", Value / (Math.Pow(10, Decimals)), VolumeUnit);
            this.ValueChanged(this, Value / (Math.Pow(10, Decimals)));
        }

        /// <summary>
        /// Carries the amount as a double in display units, i.e. already divided by 10^Decimals.
        /// </summary>
        public delegate void ValueChangedEventHandler(object sender, double Value);
    }
}
