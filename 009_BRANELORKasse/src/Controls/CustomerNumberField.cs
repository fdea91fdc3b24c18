/*
 * A Label-based entry field for a fixed-length numeric code: callers feed it one digit at a time
 * through AddNumber and clear it with Reset. The digits are kept in Value, which is cut to the
 * last FieldLength digits and shown in Text padded on the left with '-' characters. Each accepted
 * digit raises OnValueChanged, and once FieldLength digits are held it also raises
 * OnPinFieldCompleted. OnPaint draws a bordered frame from a set of bitmaps chosen by ColorStyle
 * and records that set's border sizes in four fields. It then uses those sizes to place Text by
 * TextAlign and RightToLeft.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Controls
{
    public class CustomerNumberField : Label, INumberField
    {
        /// <summary>
        /// This starts at the designer default of 4 until FieldLength is assigned. The
        /// constructor and Reset pad to this value, so with 0 they leave Text empty.
        /// </summary>
        private ushort fieldLength = 4;

        [Browsable(true)]
        [DefaultValue(UIColorStyle.LightGrey)]
        [Description("The color sheme")]
        public UIColorStyle ColorStyle
        {
            // Storing the style alone would not change the screen; Invalidate queues a repaint so
            // OnPaint reads colorStyle and draws the matching bitmap set.
            set
            {
                colorStyle = value;
                Invalidate();
            }
            get { return colorStyle; }
        }

        /// <summary>
        /// The attribute value 4 matches the initial value of fieldLength, so the designer treats
        /// an unchanged length as the default.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(4)]
        [Description("The field's length")]
        public ushort FieldLength
        {
            set
            {
                fieldLength = value;
                // Only Text is cut here, not Value, so a longer Value is trimmed only by the next
                // AddNumber; growing the length does not re-pad Text until Reset or AddNumber
                // runs.
                if(Text.Length > value)
                {
                    // Keeps the rightmost characters, e.g. Text "-123" with a new length of 2
                    // becomes "23"; assigning Text makes the Label repaint, so Invalidate is only
                    // needed in the else branch.
                    Text = Text.Substring(Text.Length - value);
                }
                else
                {
                    Invalidate();
                }
            }
            get { return fieldLength; }
        }

        /// <summary>
        /// These four fields are border sizes in pixels used to place the text. Each paint
        /// overwrites them with the edge image sizes of the current style. Until the first paint,
        /// and for a style with no case in OnPaint, the earlier values stay.
        /// </summary>
        private int leftBorderWidth = 12;
        private int topBorderWidth = 12;
        private int bottomBorderWidth = 12;
        private int rightBorderWidth = 12;
        protected int CharsEntered = 0;
        /// <summary>
        /// Holds only the digits entered since the last Reset; right after AddNumber it never has
        /// more than FieldLength characters, and Text is this string padded with '-' on the left.
        /// </summary>
        protected string Value = "";
        /// <summary>
        /// Its initial value matches the DefaultValue attribute on ColorStyle, so the designer
        /// treats LightGrey as unchanged.
        /// </summary>
        private UIColorStyle colorStyle = UIColorStyle.LightGrey;

        /// <summary>
        /// FieldLength is still 4 while the constructor runs, so the padded Text starts out as "----".
        /// Designer-set properties are applied after construction.
        /// </summary>
        public CustomerNumberField()
        {
            Text = string.Empty.PadLeft(FieldLength,'-');
            Reset();
        }

        /// <summary>
        /// Returns the field to its empty state of placeholders and no stored digits. It raises
        /// neither event, so listeners are not told that the value was cleared.
        /// </summary>
        public void Reset()
        {
            CharsEntered = 0;
            // Uses the current FieldLength, so a length set after construction takes effect here.
            Text = string.Empty.PadLeft(FieldLength,'-');
            Value = "";
        }

        public void AddNumber(char number)
        {
            // Only the characters '0' to '9' pass; any other char throws before Value or Text is
            // touched, so a rejected key leaves the field and its listeners unchanged.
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
                    throw new System.ArgumentOutOfRangeException("number", "Number has to be an numeric character");
            }
            // Appending and then cutting from the left makes the field scroll: with FieldLength 4
            // and Value "1234", entering 5 gives "12345", which is cut to "2345".
            Value += number.ToString();
            if (Value.Length > FieldLength)
            {
                Value = Value.Substring(Value.Length-FieldLength);
            }
            // With FieldLength 4 and Value "12", Text becomes "--12"; assigning Text also makes
            // the Label repaint.
            Text = Value.PadLeft(fieldLength, '-');
            // Raised for every accepted digit and before the completion check, so listeners see
            // the new value before any completion.
            ValueChanged(this, Value.TrimStart(new char[]{'-'}));
            // Because Value is capped at FieldLength, once the field is full every further digit
            // keeps the length equal and raises completion again, e.g. entering 5 after "1234"
            // reports "2345". With FieldLength 0 each digit is dropped at once and completion
            // fires with an empty string.
            if (Value.Length == FieldLength)
            {
                CustomerNumberFieldCompleted(this, Value.TrimStart(new char[]{'-'}));
            }
        }

        /// <summary>
        /// Completion handlers get the digits wrapped in PinFieldCompletedEventArgs, while
        /// OnValueChanged handlers get the plain string.
        /// </summary>
        public delegate void CustomerNumberFieldCompletedEventHandler(object sender, PinFieldCompletedEventArgs e);
        public event CustomerNumberFieldCompletedEventHandler OnPinFieldCompleted;
        /// <summary>
        /// Checks for subscribers first, so a field nobody listens to still accepts digits without
        /// failing. It passes on the sender it is given, which AddNumber sets to this control.
        /// </summary>
        protected void CustomerNumberFieldCompleted(object sender, string value)
        {
            if (OnPinFieldCompleted != null)
            {
                OnPinFieldCompleted(sender, new PinFieldCompletedEventArgs(value));
            }
        }

        public delegate void ValueChangedEventHandler(object sender, string Value);
        public event ValueChangedEventHandler OnValueChanged;
        /// <summary>
        /// Works like CustomerNumberFieldCompleted, but hands the value over as a bare string.
        /// </summary>
        protected void ValueChanged(object sender, string value)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(sender, value);
            }
        }

        /// <summary>
        /// Replaces the Label painting entirely: base.OnPaint is not called, so Text appears only
        /// through the DrawString call at the end.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Reads the parent's back colour, so the control needs a parent before it paints;
            // anything the bitmaps do not cover shows that colour.
            Color brushColor = Parent.BackColor;
            Graphics graphics = pevent.Graphics;
            // Use high quality
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Paint the background
            graphics.FillRectangle(new SolidBrush(brushColor), this.ClientRectangle);
            // Paint the images
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Each case draws its style's OL, OR, UL and UR images unscaled at the four corners.
            // The O and U images are stretched along the top and bottom, L and R down the left and
            // right sides, and M fills the inside.
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    // The border fields are set from the edge images before drawing, so the text
                    // placement below matches the frame of the style being painted.
                    topBorderWidth = Properties.Resources.lightGreyO.Height;
                    bottomBorderWidth = Properties.Resources.lightGreyU.Height;
                    leftBorderWidth = Properties.Resources.lightGreyL.Width;
                    rightBorderWidth = Properties.Resources.lightGreyR.Width;
                    graphics.DrawImage(Properties.Resources.lightGreyOL, 0, 0);
                    // The right column sits 2 pixels in from the right edge: with width 100 and a
                    // 10-pixel corner it starts at x = 88. The top edge then runs from x = 10 with
                    // width 100 - 10 - 10 - 2 = 78, ending at 88 where that corner begins.
                    graphics.DrawImage(Properties.Resources.lightGreyOR, this.ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.lightGreyUL, 0, this.ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    graphics.DrawImage(Properties.Resources.lightGreyUR, this.ClientRectangle.Width - Properties.Resources.lightGreyOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.lightGreyUL.Height);
                    graphics.DrawImage(Properties.Resources.lightGreyO, Properties.Resources.lightGreyOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width - 2, Properties.Resources.lightGreyO.Height);
                    graphics.DrawImage(Properties.Resources.lightGreyU, Properties.Resources.lightGreyUL.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyU.Height, this.ClientRectangle.Width - Properties.Resources.lightGreyUL.Width - Properties.Resources.lightGreyUR.Width - 2, Properties.Resources.lightGreyU.Height);
                    // The side pieces start below the top corner and are stretched 1 pixel taller
                    // than the gap between the corners, e.g. height 40 with 10-pixel corners gives
                    // 40 - 10 - 10 + 1 = 21 starting at y = 10.
                    graphics.DrawImage(Properties.Resources.lightGreyL, 0, Properties.Resources.lightGreyOL.Height, Properties.Resources.lightGreyL.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOL.Height - Properties.Resources.lightGreyUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.lightGreyR, this.ClientRectangle.Width - Properties.Resources.lightGreyR.Width - 2, Properties.Resources.lightGreyOR.Height, Properties.Resources.lightGreyR.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    // The centre width leaves out the 2-pixel offset: with the numbers above it
                    // starts at x = 10 and is 100 - 10 - 10 = 80 wide, reaching x = 90, so it is
                    // drawn over the first 2 pixels of the right column.
                    graphics.DrawImage(Properties.Resources.lightGreyM, Properties.Resources.lightGreyL.Width, Properties.Resources.lightGreyO.Height, this.ClientRectangle.Width - Properties.Resources.lightGreyOL.Width - Properties.Resources.lightGreyOR.Width, this.ClientRectangle.Height - Properties.Resources.lightGreyOR.Height - Properties.Resources.lightGreyUR.Height + 1);
                    break;
                // DarkGrey, White, Red, Inset and GreenInset repeat the LightGrey layout and
                // arithmetic with their own image sets, so a change to the frame geometry has to
                // be made in all six cases.
                case UIColorStyle.DarkGrey:
                    topBorderWidth = Properties.Resources.darkGreyO.Height;
                    bottomBorderWidth = Properties.Resources.darkGreyU.Height;
                    leftBorderWidth = Properties.Resources.darkGreyL.Width;
                    rightBorderWidth = Properties.Resources.darkGreyR.Width;
                    graphics.DrawImage(Properties.Resources.darkGreyOL, 0, 0);
                    graphics.DrawImage(Properties.Resources.darkGreyOR, this.ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.darkGreyUL, 0, this.ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    graphics.DrawImage(Properties.Resources.darkGreyUR, this.ClientRectangle.Width - Properties.Resources.darkGreyOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.darkGreyUL.Height);
                    graphics.DrawImage(Properties.Resources.darkGreyO, Properties.Resources.darkGreyOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width - 2, Properties.Resources.darkGreyO.Height);
                    graphics.DrawImage(Properties.Resources.darkGreyU, Properties.Resources.darkGreyUL.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyU.Height, this.ClientRectangle.Width - Properties.Resources.darkGreyUL.Width - Properties.Resources.darkGreyUR.Width - 2, Properties.Resources.darkGreyU.Height);
                    graphics.DrawImage(Properties.Resources.darkGreyL, 0, Properties.Resources.darkGreyOL.Height, Properties.Resources.darkGreyL.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOL.Height - Properties.Resources.darkGreyUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.darkGreyR, this.ClientRectangle.Width - Properties.Resources.darkGreyR.Width - 2, Properties.Resources.darkGreyOR.Height, Properties.Resources.darkGreyR.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    graphics.DrawImage(Properties.Resources.darkGreyM, Properties.Resources.darkGreyL.Width, Properties.Resources.darkGreyO.Height, this.ClientRectangle.Width - Properties.Resources.darkGreyOL.Width - Properties.Resources.darkGreyOR.Width, this.ClientRectangle.Height - Properties.Resources.darkGreyOR.Height - Properties.Resources.darkGreyUR.Height + 1);
                    break;
                case UIColorStyle.White:
                    topBorderWidth = Properties.Resources.whiteO.Height;
                    bottomBorderWidth = Properties.Resources.whiteU.Height;
                    leftBorderWidth = Properties.Resources.whiteL.Width;
                    rightBorderWidth = Properties.Resources.whiteR.Width;
                    graphics.DrawImage(Properties.Resources.whiteOL, 0, 0);
                    graphics.DrawImage(Properties.Resources.whiteOR, this.ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.whiteUL, 0, this.ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    graphics.DrawImage(Properties.Resources.whiteUR, this.ClientRectangle.Width - Properties.Resources.whiteOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.whiteUL.Height);
                    graphics.DrawImage(Properties.Resources.whiteO, Properties.Resources.whiteOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width - 2, Properties.Resources.whiteO.Height);
                    graphics.DrawImage(Properties.Resources.whiteU, Properties.Resources.whiteUL.Width, this.ClientRectangle.Height - Properties.Resources.whiteU.Height, this.ClientRectangle.Width - Properties.Resources.whiteUL.Width - Properties.Resources.whiteUR.Width - 2, Properties.Resources.whiteU.Height);
                    graphics.DrawImage(Properties.Resources.whiteL, 0, Properties.Resources.whiteOL.Height, Properties.Resources.whiteL.Width, this.ClientRectangle.Height - Properties.Resources.whiteOL.Height - Properties.Resources.whiteUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.whiteR, this.ClientRectangle.Width - Properties.Resources.whiteR.Width - 2, Properties.Resources.whiteOR.Height, Properties.Resources.whiteR.Width, this.ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    graphics.DrawImage(Properties.Resources.whiteM, Properties.Resources.whiteL.Width, Properties.Resources.whiteO.Height, this.ClientRectangle.Width - Properties.Resources.whiteOL.Width - Properties.Resources.whiteOR.Width, this.ClientRectangle.Height - Properties.Resources.whiteOR.Height - Properties.Resources.whiteUR.Height + 1);
                    break;
                case UIColorStyle.Red:
                    topBorderWidth = Properties.Resources.redO.Height;
                    bottomBorderWidth = Properties.Resources.redU.Height;
                    leftBorderWidth = Properties.Resources.redL.Width;
                    rightBorderWidth = Properties.Resources.redR.Width;
                    graphics.DrawImage(Properties.Resources.redOL, 0, 0);
                    graphics.DrawImage(Properties.Resources.redOR, this.ClientRectangle.Width - Properties.Resources.redOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.redUL, 0, this.ClientRectangle.Height - Properties.Resources.redUL.Height);
                    graphics.DrawImage(Properties.Resources.redUR, this.ClientRectangle.Width - Properties.Resources.redOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.redUL.Height);
                    graphics.DrawImage(Properties.Resources.redO, Properties.Resources.redOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width - 2, Properties.Resources.redO.Height);
                    graphics.DrawImage(Properties.Resources.redU, Properties.Resources.redUL.Width, this.ClientRectangle.Height - Properties.Resources.redU.Height, this.ClientRectangle.Width - Properties.Resources.redUL.Width - Properties.Resources.redUR.Width - 2, Properties.Resources.redU.Height);
                    graphics.DrawImage(Properties.Resources.redL, 0, Properties.Resources.redOL.Height, Properties.Resources.redL.Width, this.ClientRectangle.Height - Properties.Resources.redOL.Height - Properties.Resources.redUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.redR, this.ClientRectangle.Width - Properties.Resources.redR.Width - 2, Properties.Resources.redOR.Height, Properties.Resources.redR.Width, this.ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    graphics.DrawImage(Properties.Resources.redM, Properties.Resources.redL.Width, Properties.Resources.redO.Height, this.ClientRectangle.Width - Properties.Resources.redOL.Width - Properties.Resources.redOR.Width, this.ClientRectangle.Height - Properties.Resources.redOR.Height - Properties.Resources.redUR.Height + 1);
                    break;
                case UIColorStyle.Inset:
                    topBorderWidth = Properties.Resources.insetO.Height;
                    bottomBorderWidth = Properties.Resources.insetU.Height;
                    leftBorderWidth = Properties.Resources.insetL.Width;
                    rightBorderWidth = Properties.Resources.insetR.Width;
                    graphics.DrawImage(Properties.Resources.insetOL, 0, 0);
                    graphics.DrawImage(Properties.Resources.insetOR, this.ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.insetUL, 0, this.ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    graphics.DrawImage(Properties.Resources.insetUR, this.ClientRectangle.Width - Properties.Resources.insetOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.insetUL.Height);
                    graphics.DrawImage(Properties.Resources.insetO, Properties.Resources.insetOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width - 2, Properties.Resources.insetO.Height);
                    graphics.DrawImage(Properties.Resources.insetU, Properties.Resources.insetUL.Width, this.ClientRectangle.Height - Properties.Resources.insetU.Height, this.ClientRectangle.Width - Properties.Resources.insetUL.Width - Properties.Resources.insetUR.Width - 2, Properties.Resources.insetU.Height);
                    graphics.DrawImage(Properties.Resources.insetL, 0, Properties.Resources.insetOL.Height, Properties.Resources.insetL.Width, this.ClientRectangle.Height - Properties.Resources.insetOL.Height - Properties.Resources.insetUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.insetR, this.ClientRectangle.Width - Properties.Resources.insetR.Width - 2, Properties.Resources.insetOR.Height, Properties.Resources.insetR.Width, this.ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);
                    graphics.DrawImage(Properties.Resources.insetM, Properties.Resources.insetL.Width, Properties.Resources.insetO.Height, this.ClientRectangle.Width - Properties.Resources.insetOL.Width - Properties.Resources.insetOR.Width, this.ClientRectangle.Height - Properties.Resources.insetOR.Height - Properties.Resources.insetUR.Height + 1);
                    break;
                case UIColorStyle.GreenInset:
                    topBorderWidth = Properties.Resources.greenInsetO.Height;
                    bottomBorderWidth = Properties.Resources.greenInsetU.Height;
                    leftBorderWidth = Properties.Resources.greenInsetL.Width;
                    rightBorderWidth = Properties.Resources.greenInsetR.Width;
                    graphics.DrawImage(Properties.Resources.greenInsetOL, 0, 0);
                    graphics.DrawImage(Properties.Resources.greenInsetOR, this.ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, 0);
                    graphics.DrawImage(Properties.Resources.greenInsetUL, 0, this.ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    graphics.DrawImage(Properties.Resources.greenInsetUR, this.ClientRectangle.Width - Properties.Resources.greenInsetOR.Width - 2, this.ClientRectangle.Height - Properties.Resources.greenInsetUL.Height);
                    graphics.DrawImage(Properties.Resources.greenInsetO, Properties.Resources.greenInsetOL.Width, 0, this.ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width - 2, Properties.Resources.greenInsetO.Height);
                    graphics.DrawImage(Properties.Resources.greenInsetU, Properties.Resources.greenInsetUL.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetU.Height, this.ClientRectangle.Width - Properties.Resources.greenInsetUL.Width - Properties.Resources.greenInsetUR.Width - 2, Properties.Resources.greenInsetU.Height);
                    graphics.DrawImage(Properties.Resources.greenInsetL, 0, Properties.Resources.greenInsetOL.Height, Properties.Resources.greenInsetL.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOL.Height - Properties.Resources.greenInsetUL.Height + 1);
                    graphics.DrawImage(Properties.Resources.greenInsetR, this.ClientRectangle.Width - Properties.Resources.greenInsetR.Width - 2, Properties.Resources.greenInsetOR.Height, Properties.Resources.greenInsetR.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);
                    graphics.DrawImage(Properties.Resources.greenInsetM, Properties.Resources.greenInsetL.Width, Properties.Resources.greenInsetO.Height, this.ClientRectangle.Width - Properties.Resources.greenInsetOL.Width - Properties.Resources.greenInsetOR.Width, this.ClientRectangle.Height - Properties.Resources.greenInsetOR.Height - Properties.Resources.greenInsetUR.Height + 1);
                    break;
                // A style value with no case leaves the frame unpainted and keeps the border sizes
                // from the last painted style, or 12 if none has been painted yet.
                default:
                    break;
            }
            // Paint the text
            using (SolidBrush stringBrush = new SolidBrush(this.ForeColor))
            {
                // Measuring with the same Graphics and Font as the DrawString call below makes the
                // computed offsets match the size that is drawn.
                SizeF textSize = graphics.MeasureString(this.Text, this.Font);
                // Top alignments have no case in the switch and keep this value, placing the text
                // just below the top border.
                float textYOffset = this.topBorderWidth;
                switch (TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        // Middle alignments centre over the whole control height, ignoring the
                        // borders: height 40 and text height 16 give y = 12.
                        textYOffset = (this.Height - textSize.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignments place the text just above the bottom border: height
                        // 40, text height 16 and border 10 give y = 14.
                        textYOffset = this.Height - textSize.Height - this.bottomBorderWidth;
                        break;
                }
                // Used for any TextAlign value not matched below; the left side uses one pixel
                // less than the border width, while the right side uses the full border width.
                float textXOffset = this.leftBorderWidth - 1;
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // With RightToLeft set to Yes, left alignments move to the right side and
                        // right alignments below move to the left; Inherit and No keep the written
                        // side because only Yes is tested.
                        textXOffset = (this.RightToLeft == RightToLeft.Yes) ? (this.Width - textSize.Width - this.rightBorderWidth) : this.leftBorderWidth - 1;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centre alignments use the whole width: width 100 and text width 40 give
                        // x = 30.
                        textXOffset = (this.Width - textSize.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Right alignment ends the text at the right border: width 100, text width
                        // 40 and border 10 give x = 50.
                        textXOffset = (this.RightToLeft == RightToLeft.Yes) ? (this.leftBorderWidth - 1) : (this.Width - textSize.Width - this.rightBorderWidth);
                        break;
                    default:
                        break;
                }
                // Drawn at a single point rather than in a layout rectangle, so text wider than
                // the space between the borders is neither wrapped nor trimmed and can overlap the
                // frame.
                graphics.DrawString(this.Text, this.Font, stringBrush, textXOffset, textYOffset);
            }
        }
    }
}
