/*
 * Turns a Label into a digit display for a numpad. AddNumber accepts one ASCII digit at a time and
 * keeps at most FieldLength of the newest digits in Value. It then rewrites Text as bullets padded
 * with '-' or as the digits zero-padded, depending on Mode. Whenever the kept digits fill the
 * field, OnPinFieldCompleted is raised with them, and Reset (also run when Mode changes) returns
 * to a padding-only display. OnPaint replaces the Label's drawing: it paints a ColorStyle
 * background from nine resource bitmaps or a rounded rectangle, then places Text using border
 * sizes read from those bitmaps.
 */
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
                // The style is read only in OnPaint, so storing it and requesting a repaint is
                // enough for the change to show.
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
                // Reset follows because the filler character depends on Mode, so switching mode
                // discards any entered digits. For example, with length 4 PinCode shows '----' and
                // any other mode shows '0000'.
                mode = value; 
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
                // The new length is stored first, so the next AddNumber call trims Value to it.
                fieldLength = value;
                // Only the displayed Text is shortened here, keeping its rightmost characters, so
                // Text '123456' with a new length of 4 becomes '3456'. Value is cut to the new
                // length on the next AddNumber call. When the text already fits, it stays as it is
                // and only a repaint is requested.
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
        /// These sizes position the text away from the edges. OnPaint overwrites them with the
        /// edge-bitmap sizes of the current style before drawing the text. The Blue style does not
        /// set them, so it keeps the defaults of 12 or whatever an earlier style stored.
        /// </summary>
        int leftBorderWidth = 12;
        int topBorderWidth = 12;
        int bottomBorderWidth = 12;
        int rightBorderWidth = 12;

        protected int CharsEntered = 0;
        /// <summary>
        /// Holds the entered digits, oldest first and never longer than FieldLength once AddNumber
        /// has run. It is the string handed to completion subscribers.
        /// </summary>
        protected string Value = "";

        /// <summary>
        /// These initial values match the DefaultValue attributes on the properties, so the
        /// designer treats them as unchanged.
        /// </summary>
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;
        private PinFieldMode mode = PinFieldMode.PinCode;
        private UInt16 fieldLength = 4;

        #endregion

        #region Constructor

        public PinField()
        {
            // Builds the empty display directly rather than through Reset. With the default mode
            // and length it is four '-' characters.
            Text = string.Empty.PadLeft(FieldLength, Mode == PinFieldMode.PinCode ? '-' : '0');
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the field and remove all entered chars.
        /// </summary>
        public void Reset()
        {
            // Clears the stored digits and the display together, so Text and Value agree again
            // after a Mode change.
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
            // Only the ten ASCII digits pass. Any other character, including digits from other
            // scripts, throws before Value or Text changes.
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
            // Appending past FieldLength drops the oldest digits, so input scrolls. With length 4
            // and Value '1234', adding '5' gives '2345'.
            Value += number.ToString();
            if (Value.Length > FieldLength)
            {
                Value = Value.Substring((Value.Length - FieldLength));
            }

            // PinCode shows one '●' per digit, left-padded with '-', so two digits in a length-4
            // field show '--●●'. Any other mode shows the digits left-padded with '0', so '12'
            // shows '0012'.
            Text = Mode == PinFieldMode.PinCode ? string.Empty.PadLeft(Value.Length, '●').PadLeft(fieldLength, '-') : Value.PadLeft(fieldLength, '0');

            // Once full, Value stays at FieldLength, so every later digit raises the event again
            // with the new window, for example '1234' and then '2345'. With FieldLength 0 each
            // digit is trimmed away, and the event fires with an empty string.
            if (Value.Length == FieldLength)
            {
                PinFieldCompleted(this, Value);
            }
        }

        /// <summary>
        /// Subscribers receive the completed digits through PinFieldCompletedEventArgs.Value.
        /// </summary>
        public delegate void PinFieldCompletedEventHandler(object sender, PinFieldCompletedEventArgs e);
        public event PinFieldCompletedEventHandler OnPinFieldCompleted;

        protected void PinFieldCompleted(object sender, string value)
        {
            // Raising a field-like event with no handlers attached would throw a
            // NullReferenceException, so the call is skipped when nobody subscribed.
            if (OnPinFieldCompleted != null)
            {
                OnPinFieldCompleted(sender, new PinFieldCompletedEventArgs(value));
            }
        }

        /// <summary>
        /// The base Label painting is never called, so handlers on the Paint event are not invoked.
        /// Background, border and text come only from the code below.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Reads the parent's back color, so the control must have a parent before it paints.
            // Clearing the client area to that color lets any area the style does not cover match
            // the container.
            var color = this.Parent.BackColor;

            var g = pevent.Graphics;
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.FillRectangle(new SolidBrush(color), ClientRectangle);
            // Nearest-neighbor sampling stretches the edge and middle bitmaps by repeating pixels
            // instead of blending them.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // A style without a case here gets only the parent-color fill before the text is
            // drawn.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    // Each bitmap case loads nine bitmaps, which the using block disposes when it
                    // ends. The bitmap drawn at 0,0 and three others sit unscaled in the corners,
                    // four are stretched along the edges between them, and the ninth fills the
                    // middle. Their edge sizes are copied into the border fields first, so the
                    // text placement below uses this style's sizes.
                    using (Bitmap lightGreyO = Properties.Resources.lightGreyO, lightGreyU = Properties.Resources.lightGreyU, lightGreyL = Properties.Resources.lightGreyL, lightGreyR = Properties.Resources.lightGreyR,
                        lightGreyOL = Properties.Resources.lightGreyOL, lightGreyOR = Properties.Resources.lightGreyOR, lightGreyUL = Properties.Resources.lightGreyUL, lightGreyUR = Properties.Resources.lightGreyUR,
                        lightGreyM = Properties.Resources.lightGreyM)
                    {
                        topBorderWidth      = lightGreyO.Height;
                        bottomBorderWidth   = lightGreyU.Height;
                        leftBorderWidth     = lightGreyL.Width;
                        rightBorderWidth    = lightGreyR.Width;


                        // Take a 100x40 client with 8x8 corners. The right corners start at x =
                        // 90, two pixels in from the edge. The top and bottom strips start at x =
                        // 8 with width 100 - 8 - 8 - 2 = 82, so they end at 90. The side strips
                        // start at y = 8 with height 40 - 8 - 8 + 1 = 25, reaching one pixel into
                        // the lower corners at y = 32.
                        g.DrawImage(lightGreyOL, 0, 0);
                        g.DrawImage(lightGreyOR, ClientRectangle.Width - lightGreyOR.Width - 2, 0);
                        g.DrawImage(lightGreyUL, 0, ClientRectangle.Height - lightGreyUL.Height);
                        g.DrawImage(lightGreyUR, ClientRectangle.Width - lightGreyOR.Width - 2, ClientRectangle.Height - lightGreyUL.Height);
                        g.DrawImage(lightGreyO, lightGreyOL.Width, 0, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width - 2, lightGreyO.Height);
                        g.DrawImage(lightGreyU, lightGreyUL.Width, ClientRectangle.Height - lightGreyU.Height, ClientRectangle.Width - lightGreyUL.Width - lightGreyUR.Width - 2, lightGreyU.Height);
                        g.DrawImage(lightGreyL, 0, lightGreyOL.Height, lightGreyL.Width, ClientRectangle.Height - lightGreyOL.Height - lightGreyUL.Height + 1);
                        g.DrawImage(lightGreyR, ClientRectangle.Width - lightGreyR.Width - 2, lightGreyOR.Height, lightGreyR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);
                        // The middle width does not subtract the 2-pixel inset, so with the
                        // numbers above it spans x = 8 to 92 and reaches under the right column.
                        g.DrawImage(lightGreyM, lightGreyL.Width, lightGreyO.Height, ClientRectangle.Width - lightGreyOL.Width - lightGreyOR.Width, ClientRectangle.Height - lightGreyOR.Height - lightGreyUR.Height + 1);
                    }
                    break;
                // Same nine-piece layout and arithmetic as the LightGrey case, using this style's
                // bitmaps.
                case UIColorStyle.DarkGrey:
                    using (Bitmap darkGreyO = Properties.Resources.darkGreyO, darkGreyU = Properties.Resources.darkGreyU, darkGreyL = Properties.Resources.darkGreyL, darkGreyR = Properties.Resources.darkGreyR,
                        darkGreyOL = Properties.Resources.darkGreyOL, darkGreyOR = Properties.Resources.darkGreyOR, darkGreyUL = Properties.Resources.darkGreyUL, darkGreyUR = Properties.Resources.darkGreyUR,
                        darkGreyM = Properties.Resources.darkGreyM)
                    {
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
                // Same nine-piece layout and arithmetic as the LightGrey case, using this style's
                // bitmaps.
                case UIColorStyle.White:
                    using (Bitmap whiteO = Properties.Resources.whiteO, whiteU = Properties.Resources.whiteU, whiteL = Properties.Resources.whiteL, whiteR = Properties.Resources.whiteR,
                        whiteOL = Properties.Resources.whiteOL, whiteOR = Properties.Resources.whiteOR, whiteUL = Properties.Resources.whiteUL, whiteUR = Properties.Resources.whiteUR,
                        whiteM = Properties.Resources.whiteM)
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
                // Same nine-piece layout and arithmetic as the LightGrey case, using this style's
                // bitmaps.
                case UIColorStyle.Red:
                    using (Bitmap redO = Properties.Resources.redO, redU = Properties.Resources.redU, redL = Properties.Resources.redL, redR = Properties.Resources.redR,
                        redOL = Properties.Resources.redOL, redOR = Properties.Resources.redOR, redUL = Properties.Resources.redUL, redUR = Properties.Resources.redUR,
                        redM = Properties.Resources.redM)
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
                // Same nine-piece layout and arithmetic as the LightGrey case, using this style's
                // bitmaps.
                case UIColorStyle.Inset:
                    using (Bitmap insetO = Properties.Resources.insetO, insetU = Properties.Resources.insetU, insetL = Properties.Resources.insetL, insetR = Properties.Resources.insetR,
                        insetOL = Properties.Resources.insetOL, insetOR = Properties.Resources.insetOR, insetUL = Properties.Resources.insetUL, insetUR = Properties.Resources.insetUR,
                        insetM = Properties.Resources.insetM)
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
                // Same nine-piece layout and arithmetic as the LightGrey case, using this style's
                // bitmaps.
                case UIColorStyle.GreenInset:
                    using (Bitmap greenInsetO = Properties.Resources.greenInsetO, greenInsetU = Properties.Resources.greenInsetU, greenInsetL = Properties.Resources.greenInsetL, greenInsetR = Properties.Resources.greenInsetR,
                        greenInsetOL = Properties.Resources.greenInsetOL, greenInsetOR = Properties.Resources.greenInsetOR, greenInsetUL = Properties.Resources.greenInsetUL, greenInsetUR = Properties.Resources.greenInsetUR,
                        greenInsetM = Properties.Resources.greenInsetM)
                    {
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
                // Draws no bitmaps, only a light grey rounded rectangle inset on every side, and
                // leaves the border fields unchanged.
                case UIColorStyle.Blue:

                    var borderWidth = 6;

                    // draw inner content
                    using (var exBrush = new SolidBrush(Color.FromArgb(230, 230, 230)))
                    {
                        // With a 100x40 client, the rectangle sits at 6,6 with size 88x28.
                        var width = ClientRectangle.Width - 2 * borderWidth;
                        var height = ClientRectangle.Height - 2 * borderWidth;
                        var top = borderWidth;
                        var left = borderWidth;

                        // Each corner arc is drawn inside a square whose side is 2 * radius = 12.
                        var radius = 6;

                        using (var gfxPath = new GraphicsPath())
                        {
                            // The path runs clockwise from the top edge. Where a line ends away
                            // from the next arc's start point, GraphicsPath links them with a
                            // straight segment, and CloseFigure joins the last arc back to the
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

            // The brush is disposed once the string is drawn. The string is whatever mask or
            // digits AddNumber or Reset last put into Text.
            using (var drawBrush = new SolidBrush(ForeColor))
            {
                // The measured size is used to center the string or push it to the right or
                // bottom. Top alignments keep y at topBorderWidth.
                SizeF sz = g.MeasureString(Text, Font);

                float y = topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Middle alignments center over the whole control height, not the area
                        // inside the borders. For example, Height 40 with text 16 high gives y =
                        // 12.
                        y = (Height - sz.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignments keep bottomBorderWidth free below the text. For
                        // example, Height 40, text 16 high and a border of 8 give y = 16.
                        y = Height - sz.Height - bottomBorderWidth;
                        break;
                }

                // The default x sits one pixel left of the inner edge of the left border.
                float x = leftBorderWidth - 1;

                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // With RightToLeft set, left and right alignments swap sides. The
                        // right-side x leaves rightBorderWidth free, so Width 100, text 40 wide
                        // and a border of 8 give x = 52.
                        x = RightToLeft == RightToLeft.Yes ? Width - sz.Width - rightBorderWidth : leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centered text ignores the border sizes, so Width 100 and text 40 wide
                        // give x = 30.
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
    /// Carries the digits that filled the field when OnPinFieldCompleted is raised.
    /// </summary>
    public class PinFieldCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter means the digits cannot be changed after the arguments are built.
        /// </summary>
        public string Value { get; private set;}
        public PinFieldCompletedEventArgs(string value)
        {
            Value = value;
        }
    }
}
