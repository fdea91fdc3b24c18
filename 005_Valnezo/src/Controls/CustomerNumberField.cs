using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valnezo.Controls
{
    /// <summary>
    /// A label that shows a fixed-length digit entry padded on the left with '-', raises
    /// OnValueChanged on every digit and OnPinFieldCompleted once the entry counts as complete.
    /// </summary>
    public class CustomerNumberField : Label, INumberField
    {
        /// <summary>
        /// Changing the style only repaints; the border widths used to place the text are re-read
        /// from the skin images on the next paint.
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
                // Shortening the field keeps the rightmost characters, e.g. Text "1234" with a new
                // length of 2 becomes "34". Assigning Text already repaints, so only the other
                // branch invalidates explicitly.
                if (this.Text.Length > value)
                {
                    this.Text = this.Text.Substring(this.Text.Length - value);
                }
                else
                {
                    this.Invalidate();
                }
            }
        }

        protected int CharsEntered = 0;
        protected string Value = "";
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
            // Reset does not raise OnValueChanged, so listeners keep the last value they were told
            // about.
            this.CharsEntered = 0;
            this.Text = string.Empty.PadLeft(this.FieldLength, '-');
            this.Value = "";
        }

        // add a number to the field
        public void AddNumber(char number)
        {
            // Only the ASCII digits '0' to '9' are accepted; any other character throws before
            // Value or Text change.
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
            // Value works as a rolling window of the last FieldLength digits. With a length of 4,
            // "1234" plus '5' becomes "2345". With a length of 0 it is always cut back to empty.
            if (this.Value.Length > this.FieldLength)
            {
                this.Value = this.Value.Substring(this.Value.Length - this.FieldLength);
            }

            // Left padding right-aligns the digits, e.g. "12" in a 4-long field is shown as
            // "--12".
            this.Text = this.Value.PadLeft(this.fieldLength, '-');

            // The change is reported before completion, so a completion handler sees listeners
            // already updated. Value holds digits only, so the trim leaves it unchanged.
            ValueChanged(this, this.Value.TrimStart(new char[] { '-' }));
            // Once the window is full, every further digit completes again with the shifted
            // number. With useLocalReference set, any non-empty entry already completes, and a
            // length of 0 completes with an empty string.
            if (this.Value.Length == this.FieldLength || (this.Value.Length > 0 && Valnezo.Configuration.Core.useLocalReference))
            {
                CustomerNumberFieldCompleted(this, this.Value.TrimStart(new char[] { '-' }));
            }
        }

        // the event that is fired when the number is complete
        public event CustomerNumberFieldCompletedEventHandler OnPinFieldCompleted;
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
            // The parent's color is painted first so that transparent parts of the skin images and
            // rounded corners blend into the parent.
            var bColor = this.Parent.BackColor;
            Graphics g = pevent.Graphics;
            g.PageUnit = GraphicsUnit.Pixel;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.FillRectangle(new SolidBrush(bColor), this.ClientRectangle);
            // Nearest-neighbor keeps the stretched edge images sharp instead of blurring them into
            // the corners.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            switch (colorStyle)
            {
                case UIColorStyle.LightGrey:
                    // The border widths come from the skin images and are later used to keep the
                    // text inside the frame. The corner images are drawn at their natural size and
                    // the edge and middle images are stretched between them.
                    topBorderWidth = Valnezo.Properties.Resources.lightGreyO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.lightGreyU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.lightGreyL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.lightGreyR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.lightGreyOL, 0, 0);
                    // Everything on the right side is placed 2 pixels in from the client edge. The
                    // same offset is subtracted from the stretched widths so the pieces meet.
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyO, Valnezo.Properties.Resources.lightGreyOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyOL.Width - Valnezo.Properties.Resources.lightGreyOR.Width - 2, Valnezo.Properties.Resources.lightGreyO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyU, Valnezo.Properties.Resources.lightGreyUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyUL.Width - Valnezo.Properties.Resources.lightGreyUR.Width - 2, Valnezo.Properties.Resources.lightGreyU.Height);
                    // The +1 makes the vertical edges one pixel taller so that they overlap the
                    // bottom corners and leave no gap.
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyL, 0, Valnezo.Properties.Resources.lightGreyOL.Height, Valnezo.Properties.Resources.lightGreyL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyOL.Height - Valnezo.Properties.Resources.lightGreyUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyR, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyR.Width - 2, Valnezo.Properties.Resources.lightGreyOR.Height, Valnezo.Properties.Resources.lightGreyR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyOR.Height - Valnezo.Properties.Resources.lightGreyUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.lightGreyM, Valnezo.Properties.Resources.lightGreyL.Width, Valnezo.Properties.Resources.lightGreyO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.lightGreyOL.Width - Valnezo.Properties.Resources.lightGreyOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.lightGreyOR.Height - Valnezo.Properties.Resources.lightGreyUR.Height + 1);
                    break;
                case UIColorStyle.DarkGrey:
                    topBorderWidth = Valnezo.Properties.Resources.darkGreyO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.darkGreyU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.darkGreyL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.darkGreyR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.darkGreyOL, 0, 0);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyO, Valnezo.Properties.Resources.darkGreyOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyOL.Width - Valnezo.Properties.Resources.darkGreyOR.Width - 2, Valnezo.Properties.Resources.darkGreyO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyU, Valnezo.Properties.Resources.darkGreyUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyUL.Width - Valnezo.Properties.Resources.darkGreyUR.Width - 2, Valnezo.Properties.Resources.darkGreyU.Height);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyL, 0, Valnezo.Properties.Resources.darkGreyOL.Height, Valnezo.Properties.Resources.darkGreyL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyOL.Height - Valnezo.Properties.Resources.darkGreyUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyR, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyR.Width - 2, Valnezo.Properties.Resources.darkGreyOR.Height, Valnezo.Properties.Resources.darkGreyR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyOR.Height - Valnezo.Properties.Resources.darkGreyUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.darkGreyM, Valnezo.Properties.Resources.darkGreyL.Width, Valnezo.Properties.Resources.darkGreyO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.darkGreyOL.Width - Valnezo.Properties.Resources.darkGreyOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.darkGreyOR.Height - Valnezo.Properties.Resources.darkGreyUR.Height + 1);
                    break;
                case UIColorStyle.White:
                    topBorderWidth = Valnezo.Properties.Resources.whiteO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.whiteU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.whiteL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.whiteR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.whiteOL, 0, 0);
                    g.DrawImage(Valnezo.Properties.Resources.whiteOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.whiteUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.whiteUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.whiteO, Valnezo.Properties.Resources.whiteOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteOL.Width - Valnezo.Properties.Resources.whiteOR.Width - 2, Valnezo.Properties.Resources.whiteO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.whiteU, Valnezo.Properties.Resources.whiteUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteUL.Width - Valnezo.Properties.Resources.whiteUR.Width - 2, Valnezo.Properties.Resources.whiteU.Height);
                    g.DrawImage(Valnezo.Properties.Resources.whiteL, 0, Valnezo.Properties.Resources.whiteOL.Height, Valnezo.Properties.Resources.whiteL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteOL.Height - Valnezo.Properties.Resources.whiteUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.whiteR, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteR.Width - 2, Valnezo.Properties.Resources.whiteOR.Height, Valnezo.Properties.Resources.whiteR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteOR.Height - Valnezo.Properties.Resources.whiteUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.whiteM, Valnezo.Properties.Resources.whiteL.Width, Valnezo.Properties.Resources.whiteO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.whiteOL.Width - Valnezo.Properties.Resources.whiteOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.whiteOR.Height - Valnezo.Properties.Resources.whiteUR.Height + 1);
                    break;
                case UIColorStyle.Red:
                    topBorderWidth = Valnezo.Properties.Resources.redO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.redU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.redL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.redR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.redOL, 0, 0);
                    g.DrawImage(Valnezo.Properties.Resources.redOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.redOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.redUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.redUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.redUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.redOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.redUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.redO, Valnezo.Properties.Resources.redOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.redOL.Width - Valnezo.Properties.Resources.redOR.Width - 2, Valnezo.Properties.Resources.redO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.redU, Valnezo.Properties.Resources.redUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.redU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.redUL.Width - Valnezo.Properties.Resources.redUR.Width - 2, Valnezo.Properties.Resources.redU.Height);
                    g.DrawImage(Valnezo.Properties.Resources.redL, 0, Valnezo.Properties.Resources.redOL.Height, Valnezo.Properties.Resources.redL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.redOL.Height - Valnezo.Properties.Resources.redUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.redR, this.ClientRectangle.Width - Valnezo.Properties.Resources.redR.Width - 2, Valnezo.Properties.Resources.redOR.Height, Valnezo.Properties.Resources.redR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.redOR.Height - Valnezo.Properties.Resources.redUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.redM, Valnezo.Properties.Resources.redL.Width, Valnezo.Properties.Resources.redO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.redOL.Width - Valnezo.Properties.Resources.redOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.redOR.Height - Valnezo.Properties.Resources.redUR.Height + 1);
                    break;
                case UIColorStyle.Inset:
                    topBorderWidth = Valnezo.Properties.Resources.insetO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.insetU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.insetL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.insetR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.insetOL, 0, 0);
                    g.DrawImage(Valnezo.Properties.Resources.insetOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.insetUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.insetUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.insetO, Valnezo.Properties.Resources.insetOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetOL.Width - Valnezo.Properties.Resources.insetOR.Width - 2, Valnezo.Properties.Resources.insetO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.insetU, Valnezo.Properties.Resources.insetUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetUL.Width - Valnezo.Properties.Resources.insetUR.Width - 2, Valnezo.Properties.Resources.insetU.Height);
                    g.DrawImage(Valnezo.Properties.Resources.insetL, 0, Valnezo.Properties.Resources.insetOL.Height, Valnezo.Properties.Resources.insetL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetOL.Height - Valnezo.Properties.Resources.insetUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.insetR, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetR.Width - 2, Valnezo.Properties.Resources.insetOR.Height, Valnezo.Properties.Resources.insetR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetOR.Height - Valnezo.Properties.Resources.insetUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.insetM, Valnezo.Properties.Resources.insetL.Width, Valnezo.Properties.Resources.insetO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.insetOL.Width - Valnezo.Properties.Resources.insetOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.insetOR.Height - Valnezo.Properties.Resources.insetUR.Height + 1);
                    break;
                case UIColorStyle.GreenInset:
                    topBorderWidth = Valnezo.Properties.Resources.greenInsetO.Height;
                    bottomBorderWidth = Valnezo.Properties.Resources.greenInsetU.Height;
                    leftBorderWidth = Valnezo.Properties.Resources.greenInsetL.Width;
                    rightBorderWidth = Valnezo.Properties.Resources.greenInsetR.Width;

                    g.DrawImage(Valnezo.Properties.Resources.greenInsetOL, 0, 0);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetOR, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetOR.Width - 2, 0);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetUL, 0, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetUR, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetOR.Width - 2, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetUL.Height);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetO, Valnezo.Properties.Resources.greenInsetOL.Width, 0, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetOL.Width - Valnezo.Properties.Resources.greenInsetOR.Width - 2, Valnezo.Properties.Resources.greenInsetO.Height);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetU, Valnezo.Properties.Resources.greenInsetUL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetU.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetUL.Width - Valnezo.Properties.Resources.greenInsetUR.Width - 2, Valnezo.Properties.Resources.greenInsetU.Height);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetL, 0, Valnezo.Properties.Resources.greenInsetOL.Height, Valnezo.Properties.Resources.greenInsetL.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetOL.Height - Valnezo.Properties.Resources.greenInsetUL.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetR, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetR.Width - 2, Valnezo.Properties.Resources.greenInsetOR.Height, Valnezo.Properties.Resources.greenInsetR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetOR.Height - Valnezo.Properties.Resources.greenInsetUR.Height + 1);
                    g.DrawImage(Valnezo.Properties.Resources.greenInsetM, Valnezo.Properties.Resources.greenInsetL.Width, Valnezo.Properties.Resources.greenInsetO.Height, this.ClientRectangle.Width - Valnezo.Properties.Resources.greenInsetOL.Width - Valnezo.Properties.Resources.greenInsetOR.Width, this.ClientRectangle.Height - Valnezo.Properties.Resources.greenInsetOR.Height - Valnezo.Properties.Resources.greenInsetUR.Height + 1);
                    break;
                case UIColorStyle.Blue:
                    // This style uses no images, so the border widths keep their previous values
                    // (12 each at start). The shape is a filled rounded rectangle inset by 6 on
                    // every side: for a width of 100, x is 6 and w is 88.
                    var Roundness = 6;
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(230, 230, 230)))
                    {
                        int w = ClientRectangle.Width - (2 * Roundness);
                        int h = ClientRectangle.Height - (2 * Roundness);
                        int y = Roundness;
                        int x = Roundness;
                        int cornerSize = 6;
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            path.AddLine(x + cornerSize, y, x + w - cornerSize * 2, y);
                            path.AddArc(x + w - (cornerSize * 2), y, cornerSize * 2, cornerSize * 2, 270, 90);
                            path.AddLine(x + w, y + cornerSize, x + w, y + h - cornerSize * 2);
                            path.AddArc(x + w - (cornerSize * 2), y + h - (cornerSize * 2), cornerSize * 2, cornerSize * 2, 0, 90);
                            path.AddLine(x + w - (cornerSize * 2), y + h, x + cornerSize, y + h);
                            path.AddArc(x, y + h - (cornerSize * 2), cornerSize * 2, cornerSize * 2, 90, 90);
                            path.AddLine(x, y + h - (cornerSize * 2), x, y + cornerSize);
                            path.AddArc(x, y, cornerSize * 2, cornerSize * 2, 180, 90);
                            path.CloseFigure();
                            g.FillPath(sb, path);
                        }
                    }
                    break;
            }

            using (SolidBrush drawBrush = new SolidBrush(this.ForeColor))
            {
                SizeF stringSize = g.MeasureString(this.Text, this.Font);
                // Top alignments place the text just below the top border. Middle alignments
                // center it on the whole control height, borders included.
                float yAxis = this.topBorderWidth;
                switch (this.TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        yAxis = (this.Height - stringSize.Height) / 2;
                        break;

                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        yAxis = this.Height - stringSize.Height - this.bottomBorderWidth;
                        break;
                }

                // Left placement starts one pixel inside the left border. RightToLeft swaps the
                // left and right placements.
                float xAxis = this.leftBorderWidth - 1;
                switch (this.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        xAxis = this.RightToLeft == RightToLeft.Yes ? this.Width - stringSize.Width - this.rightBorderWidth : this.leftBorderWidth - 1;
                        break;

                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Centering uses the whole width, e.g. a width of 100 and a text 40 wide
                        // gives x = 30.
                        xAxis = ((float)this.Width - stringSize.Width) / 2;
                        break;

                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        xAxis = this.RightToLeft == RightToLeft.Yes ? this.leftBorderWidth - 1 : this.Width - stringSize.Width - this.rightBorderWidth;
                        break;
                }

                g.DrawString(this.Text, this.Font, drawBrush, xAxis, yAxis);
            }
        }
    }
}
