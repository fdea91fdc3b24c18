using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Valnezo.Properties;
using System.Drawing.Drawing2D;
using Valnezo;
using static Valnezo.Configuration;

namespace Valnezo.Controls
{
    /// <summary>
    /// A label that mocks an input field for the numpad. Display the entered numbers in a nice way.
    /// </summary>
    public class PinField : Label, INumberField
    {
        #region Properties

        /// <summary>
        /// Gets or sets the color sheme.
        /// </summary>
        /// <value>The color sheme.</value>
        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            get { return colorStyle; }
            set
            {
                // Changing the style only needs a repaint, because the style is read in OnPaint
                // and does not affect the entered digits.
                colorStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the field's mode.
        /// </summary>
        /// <value>The field's mode.</value>
        [Browsable(true)]
        [DefaultValue(PinFieldMode.PinCode)]
        [Description("The field's mode")]
        public PinFieldMode Mode
        {
            get 
            { 
                return mode; 
            }
            set 
            { 
                mode = value; 
                // Changing the mode clears any entered digits, because the masked and padded
                // displays use different fill characters and cannot be converted into each other.
                Reset();
            }
        }

        /// <summary>
        /// Gets or sets the field's length.
        /// </summary>
        /// <value>The field's length.</value>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The field's length")]
        public UInt16 FieldLength
        {
            get
            {
                return fieldLength;
            }
            set
            {
                fieldLength = value;
                // Shortening the length keeps the rightmost characters of the displayed Text,
                // matching the right-aligned fill. Value is left as it is here; the next AddNumber
                // trims it to the new length. Lengthening only repaints, so the padding is not
                // widened until the next Reset or AddNumber.
                if (Text.Length > value)
                {
                    Text = Text.Substring(Text.Length - value);
                }
                else
                {
                    Invalidate();
                }
            }
        }

        #endregion

        #region Member

        /// <summary>
        /// Default insets used for text placement. Each image style replaces them with the sizes of
        /// its edge images at paint time.
        /// </summary>
        int leftBorderWidth = 12;
        int topBorderWidth = 12;
        int bottomBorderWidth = 12;
        int rightBorderWidth = 12;

        /// <summary>
        /// Nothing in this class reads or updates this value except Reset.
        /// </summary>
        protected int CharsEntered = 0;
        /// <summary>
        /// Holds only the digits typed so far, at most FieldLength of them. Text holds the padded
        /// or masked form that is shown.
        /// </summary>
        protected string Value = "";

        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        private PinFieldMode mode = PinFieldMode.PinCode;
        private UInt16 fieldLength = 4;

        #endregion

        #region Constructor

        public PinField()
        {
            // Starts with an empty display of FieldLength fill characters: "----" with the default
            // length of 4 in PinCode mode.
            Text = string.Empty.PadLeft(FieldLength, Mode == PinFieldMode.PinCode ? '-' : '0');
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the field and remove all entered chars.
        /// </summary>
        public void Reset()
        {
            // Clears the entered digits and redraws the empty pattern for the current Mode and
            // FieldLength.
            CharsEntered = 0;
            Text = string.Empty.PadLeft(FieldLength, Mode == PinFieldMode.PinCode ? '-' : '0');
            Value = "";
        }

        /// <summary>
        /// Adds a Number to the field.
        /// </summary>
        /// <param name="number">Number as a char e.g. '1'</param>
        public void AddNumber(char number)
        {
            // Only the ASCII digits '0' to '9' are accepted. Any other character, including other
            // Unicode digits, throws before the field is changed.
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
            Value += number.ToString();
            // Once the field is full, each further digit drops the oldest one, so the field acts
            // as a sliding window. With FieldLength 4 and Value "1234", adding '5' gives "2345".
            if (Value.Length > FieldLength)
            {
                Value = Value.Substring((Value.Length - FieldLength));
            }

            // Digits fill from the right. With FieldLength 4 in PinCode mode, two entered digits
            // show as "--●●"; in the other mode "12" shows as "0012". Only the count of digits is
            // visible in PinCode mode, never the digits themselves.
            Text = Mode == PinFieldMode.PinCode ? string.Empty.PadLeft(Value.Length, '●').PadLeft(fieldLength, '-') : Value.PadLeft(fieldLength, '0');

            // This fires on every digit that leaves the field full, not just the first. After
            // "1234", typing '5' raises the event again with "2345", so handlers must expect
            // repeated completions until Reset is called.
            if (Value.Length == FieldLength)
            {
                PinFieldCompleted(this, Value);
            }
        }

        /// <summary>
        /// Handlers receive the unmasked digits through PinFieldCompletedEventArgs.Value, even in
        /// PinCode mode.
        /// </summary>
        public delegate void PinFieldCompletedEventHandler(object sender, PinFieldCompletedEventArgs e);
        public event PinFieldCompletedEventHandler OnPinFieldCompleted;

        /// <summary>
        /// Raises OnPinFieldCompleted with the current digits. If nothing is subscribed, this does
        /// nothing.
        /// </summary>
        protected void PinFieldCompleted(object sender, string value)
        {
            if (OnPinFieldCompleted != null)
            {
                OnPinFieldCompleted(sender, new PinFieldCompletedEventArgs(value));
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The whole client area is first cleared to the parent's background colour, so the
            // transparent parts of the corner images blend with the container rather than with the
            // label's own BackColor.
            var color = this.Parent.BackColor;

            var g = pevent.Graphics;
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.FillRectangle(new SolidBrush(color), ClientRectangle);
            // Nearest-neighbour scaling keeps the stretched edge and middle images sharp, instead
            // of blurring them into their neighbours.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // Each image style draws a nine-piece frame: four corners, four edges stretched to
            // fit, and a stretched middle. The O/U/L/R suffixes name the top, bottom, left and
            // right pieces, and OL/OR/UL/UR name the corners. The border fields are taken from the
            // edge images so that the text placement below stays inside the frame of the current
            // style.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    topBorderWidth      = Properties.Resources.lightGreyO.Height;
                    bottomBorderWidth   = Properties.Resources.lightGreyU.Height;
                    leftBorderWidth     = Properties.Resources.lightGreyL.Width;
                    rightBorderWidth    = Properties.Resources.lightGreyR.Width;


                    g.DrawImage(Properties.Resources.lightGreyOL, 0, 0);
                    // Right-hand pieces are placed 2 px in from the client edge, and the top and
                    // bottom edges are shortened by the same 2 px so that they meet the right
                    // corners. All image styles share this offset.
                    g.DrawImage(Properties.Resources.lightGreyOR, ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.lightGreyUL, 0, ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    g.DrawImage(Properties.Resources.lightGreyUR, ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    g.DrawImage(Properties.Resources.lightGreyO, Properties.Resources.lightGreyOL.Width, 0, ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width - 2, Properties.Resources.lightGreyO.Height);
                    g.DrawImage(Properties.Resources.lightGreyU, Properties.Resources.lightGreyUL.Width, ClientRectangle.Height - Properties.Resources.lightGreyU.Height, ClientRectangle.Width - Properties.Resources.lightGreyUL.Width - Properties.Resources.lightGreyUR.Width - 2, Properties.Resources.lightGreyU.Height);
                    // The side edges are stretched 1 px taller than the gap between the corners,
                    // so there is no seam where they meet.
                    g.DrawImage(Properties.Resources.lightGreyL, 0, Properties.Resources.lightGreyOL.Height, Properties.Resources.lightGreyL.Width, ClientRectangle.Height - Properties.Resources.lightGreyOL.Height - Properties.Resources.lightGreyUL.Height + 1);
                    g.DrawImage(Properties.Resources.lightGreyR, ClientRectangle.Width - Properties.Resources.lightGreyR.Width - 2, Properties.Resources.lightGreyOR.Height, Properties.Resources.lightGreyR.Width, ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    // The middle piece is not shortened by the 2 px offset, so it reaches 2 px
                    // further right than the top and bottom edges. It is drawn last so it lies
                    // over the inner side of the frame pieces.
                    g.DrawImage(Properties.Resources.lightGreyM, Properties.Resources.lightGreyL.Width, Properties.Resources.lightGreyO.Height, ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width, ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    break;
                case UIColorStyle.DarkGrey:
                    topBorderWidth = Properties.Resources.darkGreyO.Height;
                    bottomBorderWidth = Properties.Resources.darkGreyU.Height;
                    leftBorderWidth = Properties.Resources.darkGreyL.Width;
                    rightBorderWidth = Properties.Resources.darkGreyR.Width;

                    g.DrawImage(Properties.Resources.darkGreyOL, 0, 0);
                    g.DrawImage(Properties.Resources.darkGreyOR, ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.darkGreyUL, 0, ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Properties.Resources.darkGreyUR, ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Properties.Resources.darkGreyO, Properties.Resources.darkGreyOL.Width, 0, ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width - 2, Properties.Resources.darkGreyO.Height);
                    g.DrawImage(Properties.Resources.darkGreyU, Properties.Resources.darkGreyUL.Width, ClientRectangle.Height - Properties.Resources.darkGreyU.Height, ClientRectangle.Width - Properties.Resources.darkGreyUL.Width - Properties.Resources.darkGreyUR.Width - 2, Properties.Resources.darkGreyU.Height);
                    g.DrawImage(Properties.Resources.darkGreyL, 0, Properties.Resources.darkGreyOL.Height, Properties.Resources.darkGreyL.Width, ClientRectangle.Height - Properties.Resources.darkGreyOL.Height - Properties.Resources.darkGreyUL.Height + 1);
                    g.DrawImage(Properties.Resources.darkGreyR, ClientRectangle.Width - Properties.Resources.darkGreyR.Width - 2, Properties.Resources.darkGreyOR.Height, Properties.Resources.darkGreyR.Width, ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    g.DrawImage(Properties.Resources.darkGreyM, Properties.Resources.darkGreyL.Width, Properties.Resources.darkGreyO.Height, ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width, ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    break;
                case UIColorStyle.White:
                    topBorderWidth = Properties.Resources.whiteO.Height;
                    bottomBorderWidth = Properties.Resources.whiteU.Height;
                    leftBorderWidth = Properties.Resources.whiteL.Width;
                    rightBorderWidth = Properties.Resources.whiteR.Width;

                    g.DrawImage(Properties.Resources.whiteOL, 0, 0);
                    g.DrawImage(Properties.Resources.whiteOR, ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.whiteUL, 0, ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    g.DrawImage(Properties.Resources.whiteUR, ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    g.DrawImage(Properties.Resources.whiteO, Properties.Resources.whiteOL.Width, 0, ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width - 2, Properties.Resources.whiteO.Height);
                    g.DrawImage(Properties.Resources.whiteU, Properties.Resources.whiteUL.Width, ClientRectangle.Height - Properties.Resources.whiteU.Height, ClientRectangle.Width - Properties.Resources.whiteUL.Width - Properties.Resources.whiteUR.Width - 2, Properties.Resources.whiteU.Height);
                    g.DrawImage(Properties.Resources.whiteL, 0, Properties.Resources.whiteOL.Height, Properties.Resources.whiteL.Width, ClientRectangle.Height - Properties.Resources.whiteOL.Height - Properties.Resources.whiteUL.Height + 1);
                    g.DrawImage(Properties.Resources.whiteR, ClientRectangle.Width - Properties.Resources.whiteR.Width - 2, Properties.Resources.whiteOR.Height, Properties.Resources.whiteR.Width, ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    g.DrawImage(Properties.Resources.whiteM, Properties.Resources.whiteL.Width, Properties.Resources.whiteO.Height, ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width, ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    break;
                case UIColorStyle.Red:
                    topBorderWidth = Properties.Resources.redO.Height;
                    bottomBorderWidth = Properties.Resources.redU.Height;
                    leftBorderWidth = Properties.Resources.redL.Width;
                    rightBorderWidth = Properties.Resources.redR.Width;

                    g.DrawImage(Properties.Resources.redOL, 0, 0);
                    g.DrawImage(Properties.Resources.redOR, ClientRectangle.Width - Properties.Resources.redOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.redUL, 0, ClientRectangle.Height - Properties.Resources.redUL.Height);
                    g.DrawImage(Properties.Resources.redUR, ClientRectangle.Width - Properties.Resources.redOR.Width - 2, ClientRectangle.Height - Properties.Resources.redUL.Height);
                    g.DrawImage(Properties.Resources.redO, Properties.Resources.redOL.Width, 0, ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width - 2, Properties.Resources.redO.Height);
                    g.DrawImage(Properties.Resources.redU, Properties.Resources.redUL.Width, ClientRectangle.Height - Properties.Resources.redU.Height, ClientRectangle.Width - Properties.Resources.redUL.Width - Properties.Resources.redUR.Width - 2, Properties.Resources.redU.Height);
                    g.DrawImage(Properties.Resources.redL, 0, Properties.Resources.redOL.Height, Properties.Resources.redL.Width, ClientRectangle.Height - Properties.Resources.redOL.Height - Properties.Resources.redUL.Height + 1);
                    g.DrawImage(Properties.Resources.redR, ClientRectangle.Width - Properties.Resources.redR.Width - 2, Properties.Resources.redOR.Height, Properties.Resources.redR.Width, ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    g.DrawImage(Properties.Resources.redM, Properties.Resources.redL.Width, Properties.Resources.redO.Height, ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width, ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    break;
                case UIColorStyle.Inset:
                    topBorderWidth = Properties.Resources.insetO.Height;
                    bottomBorderWidth = Properties.Resources.insetU.Height;
                    leftBorderWidth = Properties.Resources.insetL.Width;
                    rightBorderWidth = Properties.Resources.insetR.Width;

                    g.DrawImage(Properties.Resources.insetOL, 0, 0);
                    g.DrawImage(Properties.Resources.insetOR, ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.insetUL, 0, ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    g.DrawImage(Properties.Resources.insetUR, ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    g.DrawImage(Properties.Resources.insetO, Properties.Resources.insetOL.Width, 0, ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width - 2, Properties.Resources.insetO.Height);
                    g.DrawImage(Properties.Resources.insetU, Properties.Resources.insetUL.Width, ClientRectangle.Height - Properties.Resources.insetU.Height, ClientRectangle.Width - Properties.Resources.insetUL.Width - Properties.Resources.insetUR.Width - 2, Properties.Resources.insetU.Height);
                    g.DrawImage(Properties.Resources.insetL, 0, Properties.Resources.insetOL.Height, Properties.Resources.insetL.Width, ClientRectangle.Height - Properties.Resources.insetOL.Height - Properties.Resources.insetUL.Height + 1);
                    g.DrawImage(Properties.Resources.insetR, ClientRectangle.Width - Properties.Resources.insetR.Width - 2, Properties.Resources.insetOR.Height, Properties.Resources.insetR.Width, ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);
                    g.DrawImage(Properties.Resources.insetM, Properties.Resources.insetL.Width, Properties.Resources.insetO.Height, ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width, ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);
                    break;
                case UIColorStyle.GreenInset:
                    topBorderWidth = Properties.Resources.greenInsetO.Height;
                    bottomBorderWidth = Properties.Resources.greenInsetU.Height;
                    leftBorderWidth = Properties.Resources.greenInsetL.Width;
                    rightBorderWidth = Properties.Resources.greenInsetR.Width;

                    g.DrawImage(Properties.Resources.greenInsetOL, 0, 0);
                    g.DrawImage(Properties.Resources.greenInsetOR, ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, 0);
                    g.DrawImage(Properties.Resources.greenInsetUL, 0, ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Properties.Resources.greenInsetUR, ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Properties.Resources.greenInsetO, Properties.Resources.greenInsetOL.Width, 0, ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width - 2, Properties.Resources.greenInsetO.Height);
                    g.DrawImage(Properties.Resources.greenInsetU, Properties.Resources.greenInsetUL.Width, ClientRectangle.Height - Properties.Resources.greenInsetU.Height, ClientRectangle.Width - Properties.Resources.greenInsetUL.Width - Properties.Resources.greenInsetUR.Width - 2, Properties.Resources.greenInsetU.Height);
                    g.DrawImage(Properties.Resources.greenInsetL, 0, Properties.Resources.greenInsetOL.Height, Properties.Resources.greenInsetL.Width, ClientRectangle.Height - Properties.Resources.greenInsetOL.Height - Properties.Resources.greenInsetUL.Height + 1);
                    g.DrawImage(Properties.Resources.greenInsetR, ClientRectangle.Width - Properties.Resources.greenInsetR.Width - 2, Properties.Resources.greenInsetOR.Height, Properties.Resources.greenInsetR.Width, ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);
                    g.DrawImage(Properties.Resources.greenInsetM, Properties.Resources.greenInsetL.Width, Properties.Resources.greenInsetO.Height, ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width, ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);
                    break;
                case UIColorStyle.Blue:

                    // The Blue style paints a rounded rectangle inset by 6 px on every side and
                    // does not set the border fields. The text position therefore uses whatever
                    // border widths the last image style left, or 12 if no image style has been
                    // painted yet.
                    var borderWidth = 6;

                    // draw inner content
                    using (var exBrush = new SolidBrush(Color.FromArgb(230, 230, 230)))
                    {
                        var width = ClientRectangle.Width - 2 * borderWidth;
                        var height = ClientRectangle.Height - 2 * borderWidth;
                        var top = borderWidth;
                        var left = borderWidth;

                        var radius = 6;

                        using (var gfxPath = new GraphicsPath())
                        {
                            // The path runs clockwise from the top-left straight edge. Each corner
                            // is a quarter arc in a 12 px box (radius 6), starting at 270, 0, 90
                            // and 180 degrees in turn. CloseFigure joins the last arc back to the
                            // first line.
                            gfxPath.AddLine(left + radius, top, left + width - (radius * 2), top);
                            gfxPath.AddArc(left + width - (radius * 2), top, radius * 2, radius * 2, 270, 90);
                            gfxPath.AddLine(left + width, top + radius, left + width, top + height - (radius * 2));
                            gfxPath.AddArc(left + width - (radius * 2), top + height - (radius * 2), radius * 2, radius * 2, 0, 90);
                            gfxPath.AddLine(left + width - (radius * 2), top + height, left + radius, top + height);
                            gfxPath.AddArc(left, top + height - (radius * 2), radius * 2, radius * 2, 90, 90);
                            gfxPath.AddLine(left, top + height - (radius * 2), left, top + radius);
                            gfxPath.AddArc(left, top, radius * 2, radius * 2, 180, 90);
                            gfxPath.CloseFigure();

                            g.FillPath(exBrush, gfxPath);
                        }
                    }
                    break;
            }

            using (var drawBrush = new SolidBrush(ForeColor))
            {
                // The text is measured with the same Graphics and Font used to draw it, so the
                // alignment offsets below match the rendered size.
                SizeF sz = g.MeasureString(Text, Font);

                // For the Top* alignments, text starts just below the top border. For the Middle*
                // alignments, it is centred on the full control height, borders included. For the
                // Bottom* alignments, it sits above the bottom border.
                float y = topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        y = (Height - sz.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        y = Height - sz.Height - bottomBorderWidth;
                        break;
                }

                // The left inset is one pixel less than the left border width. With RightToLeft
                // set to Yes, left and right alignment swap sides. Centred text ignores the
                // borders and centres on the full width.
                float x = leftBorderWidth - 1;

                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        x = RightToLeft == RightToLeft.Yes ? Width - sz.Width - rightBorderWidth : leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        x = (Width - sz.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        x = RightToLeft == RightToLeft.Yes ? leftBorderWidth - 1 : Width - sz.Width - rightBorderWidth;
                        break;
                }

                g.DrawString(Text, Font, drawBrush, x, y);
            }


        }

        #endregion
    }

    /// <summary>
    /// Carries the digits that completed the field. Value is always exactly FieldLength characters
    /// long, with no padding.
    /// </summary>
    public class PinFieldCompletedEventArgs : EventArgs
    {
        public string Value { get; private set;}
        public PinFieldCompletedEventArgs(string value)
        {
            Value = value;
        }
    }
}
