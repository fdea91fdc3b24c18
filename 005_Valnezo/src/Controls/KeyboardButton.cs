/*
 * Acts as one key of an on-screen keyboard. The key holds five code points: base, shift, caps,
 * alternate and alternate-shifted. Each is set in the designer as a hex string, and two flags
 * decide how caps behaves. Callers switch modifiers with Shift/Unshift, Alternate/UnAlternate and
 * Cap/UnCap. These methods record the state in three shared flags and write the matching character
 * into the inherited caption. UnicodeValue works out the code point for the same flags without
 * reading the caption. OnPaint draws the face for ColorStyle, either as stacked rounded rectangles
 * or as bitmap skins whose edge sizes become the margins for the image and text. With no modifier
 * active, the face shows a small legend of every nonzero value instead of the caption.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Valnezo.Controls
{
  /// <summary>
  /// Click, focus and keyboard handling come from Button unchanged; this class takes over the
  /// caption and draws the whole face itself.
  /// </summary>
  public class KeyboardButton : System.Windows.Forms.Button
  {
    /// <summary>
    /// Inner margins in pixels, used to place the image, the modifier caption and the legend. They
    /// start at 13. A paint in a bitmap style overwrites them with that skin's edge sizes, and they
    /// keep those values on later paints, including paints in a drawn style.
    /// </summary>
    private  int leftBorderWidth = 13;
    private int topBorderWidth = 13;
    private int bottomBorderWidth = 13;
    private int rightBorderWidth = 13;

    /// <summary>
    /// The initial value matches the DefaultValue attribute, so the designer writes nothing for a
    /// key left in LightGrey.
    /// </summary>
    private UIColorStyle colorStyle = UIColorStyle.LightGrey;
    [Browsable(true), DefaultValue(UIColorStyle.LightGrey), Description("The color sheme")]
    public UIColorStyle ColorStyle
    {
      get
      {
        return this.colorStyle;
      }
      set
      {
        this.colorStyle = value;
        // Invalidate queues a repaint, so a style change shows without waiting for some other
        // redraw.
        this.Invalidate();
      }
    }
    /// <summary>
    /// Every code point is stored as a number but exposed to the designer as a hex string, which
    /// keeps the values readable and localizable in resource files.
    /// </summary>
    private uint unicodeBaseValue = 0;
    [Browsable(true), DefaultValue(0), Description("Unicode base value"), Localizable(true)]
    public string UnicodeBaseValue
    {
      get
      {
        // Formats the value as uppercase hex padded to at least four digits. For example, 0x41
        // gives "41" and then "0041". A value such as 0x1F600 comes out as "1F600", unpadded and
        // unchanged.
        return this.unicodeBaseValue.ToString("X").PadLeft(4, '0');
      }
      set
      {
        // Convert parses the string as base 16, and text with non-hex characters throws before the
        // field is changed.
        this.unicodeBaseValue = Convert.ToUInt32(value, 16);
        // Only the base setter also refreshes the caption. It writes through base.Text because the
        // Text override below drops assignments. ConvertFromUtf32 throws for surrogate code points
        // or values above 0x10FFFF.
        base.Text = Char.ConvertFromUtf32((int)this.unicodeBaseValue);
      }
    }

    private uint unicodeShiftValue = 0;
    [Browsable(true), DefaultValue(0), Description("Unicode shift value"), Localizable(true)]
    public string UnicodeShiftValue
    {
      get
      {
        return this.unicodeShiftValue.ToString("X").PadLeft(4, '0');
      }
      set
      {
        // Only stores the value; the caption shows it once Shift, Cap or UnAlternate picks it.
        this.unicodeShiftValue = Convert.ToUInt32(value, 16);
      }
    }

    private uint unicodeCapsValue = 0;
    [Browsable(true), DefaultValue(0), Description("Unicode caps value"), Localizable(true)]
    public string UnicodeCapsValue
    {
      get
      {
        return this.unicodeCapsValue.ToString("X").PadLeft(4, '0');
      }
      set
      {
        this.unicodeCapsValue = Convert.ToUInt32(value, 16);
      }
    }

    /// <summary>
    /// When true, caps lock selects the dedicated caps value. When false, caps acts as an inverted
    /// shift and reuses the shift value, as traced in Shift and UnicodeValue.
    /// </summary>
    private bool unicodeHasCapsValues = false;
    [Browsable(true), DefaultValue(false), Description("Keyboard has Unicode caps values"), Localizable(true)]
    public bool UnicodeHasCapsValues
    {
      get
      {
        return this.unicodeHasCapsValues;
      }
      set
      {
        this.unicodeHasCapsValues = value;
      }
    }

    /// <summary>
    /// When false, Cap and UnCap return before touching the capped flag, so caps lock never changes
    /// what this key shows or reports.
    /// </summary>
    private bool unicodeCanCap = true;
    [Browsable(true), DefaultValue(true), Description("Keyboard reacts to cap"), Localizable(true)]
    public bool UnicodeCanCap
    {
      get
      {
        return this.unicodeCanCap;
      }
      set
      {
        this.unicodeCanCap = value;
      }
    }

    private uint unicodeAlternateValue = 0;
    [Browsable(true), DefaultValue(0), Description("Unicode alternate value"), Localizable(true)]
    public string UnicodeAlternateValue
    {
      get
      {
        return this.unicodeAlternateValue.ToString("X").PadLeft(4, '0');
      }
      set
      {
        this.unicodeAlternateValue = Convert.ToUInt32(value, 16);
      }
    }

    private uint unicodeAlternateShiftedValue = 0;
    [Browsable(true), DefaultValue(0), Description("Unicode alternate shifted value"), Localizable(true)]
    public string UnicodeAlternateShiftedValue
    {
      get
      {
        return this.unicodeAlternateShiftedValue.ToString("X").PadLeft(4, '0');
      }
      set
      {
        this.unicodeAlternateShiftedValue = Convert.ToUInt32(value, 16);
      }
    }

    /// <summary>
    /// Hidden from the property grid, data binding and designer serialization, so no Text value is
    /// stored for the key. The empty setter discards any assignment, whether from the designer or
    /// from code. The caption changes only where this class writes base.Text.
    /// </summary>
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),EditorBrowsableAttribute(EditorBrowsableState.Never),BindableAttribute(false),BrowsableAttribute(false)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        
      }
    }

    /// <summary>
    /// Zero means the current state has no character, and it clears the caption; OnPaint then draws
    /// the key in DarkGrey. Any other value becomes one char, or a surrogate pair for code points
    /// above 0xFFFF.
    /// </summary>
    private void SetValue(uint value)
    {
      if (value == 0)
      {
        base.Text = "";
      }
      else
      {

       base.Text = Char.ConvertFromUtf32((int)value);
      }
    }
    /// <summary>
    /// Modifier state read by every modifier method, by UnicodeValue and by OnPaint. It is changed
    /// only by the six public modifier methods.
    /// </summary>
    private bool shifted = false;
    private bool alternated = false;
    private bool capped = false;


    /// <summary>
    /// Branch order gives alternate precedence over caps. With caps on and no caps values, shift
    /// cancels caps and the base value is shown, as on a physical keyboard. For example, with base
    /// a and shift A, Shift while capped shows a. With caps values present, the shift value is
    /// shown even while capped.
    /// </summary>
    public void Shift()
    {
      shifted = true;
      if (alternated)
      {
        SetValue(unicodeAlternateShiftedValue);
      }
      else if (capped && unicodeHasCapsValues)
      {
        SetValue(unicodeShiftValue);
      }
      else if (capped)
      {
        SetValue(unicodeBaseValue);
      }
      else
      {
        SetValue(unicodeShiftValue);
      }
    }

    /// <summary>
    /// Mirrors Shift for the unshifted state. While capped, the key falls back to the caps value if
    /// it has one, or else to the shift value, because caps alone acts as shift.
    /// </summary>
    public void Unshift()
    {
      shifted = false;
      if (alternated)
      {
        SetValue(unicodeAlternateValue);
      }
      else if (capped && unicodeHasCapsValues)
      {
        SetValue(unicodeCapsValue);
      }
      else if (capped)
      {
        SetValue(unicodeShiftValue);
      }
      else
      {
        SetValue(unicodeBaseValue);
      }
    }

    /// <summary>
    /// Caps plays no part in the alternate layer; only the shift flag chooses between the alternate
    /// and alternate-shifted values.
    /// </summary>
    public void Alternate()
    {
      alternated = true;
      if (shifted)
      {
        SetValue(unicodeAlternateShiftedValue);
      }
      else
      {
        SetValue(unicodeAlternateValue);
      }
    }

    /// <summary>
    /// Returns to the non-alternate layer. When shifted, it shows the shift value without checking
    /// caps. Otherwise it uses the same caps choices as Unshift.
    /// </summary>
    public void UnAlternate()
    {
      alternated = false;
      if (shifted)
      {
        SetValue(unicodeShiftValue);
      }
      else if (capped && unicodeHasCapsValues)
      {
        SetValue(unicodeCapsValue);
      }
      else if (capped)
      {
        SetValue(unicodeShiftValue);
      }
      else
      {
        SetValue(unicodeBaseValue);
      }
    }

    /// <summary>
    /// Alternate states win first, so caps has no visible effect while alternate is on. When
    /// shifted without caps values, caps cancels shift and the base value is shown. When unshifted,
    /// the dedicated caps value is used if present, or else the shift value.
    /// </summary>
    public void Cap()
    {
      if (!unicodeCanCap)
      {
        return;
      }
      capped = true;
      if (shifted && alternated)
      {
        SetValue(unicodeAlternateShiftedValue);
      }
      else if (alternated)
      {
        SetValue(unicodeAlternateValue);
      }
      else if (shifted && !unicodeHasCapsValues)
      {
        SetValue(unicodeBaseValue);
      }
      else if (shifted)
      {
        SetValue(unicodeShiftValue);
      }
      else if (unicodeHasCapsValues)
      {
        SetValue(unicodeCapsValue);
      }
      else
      {
        SetValue(unicodeShiftValue);
      }
    }

    /// <summary>
    /// Clearing caps leaves the alternate choices as they were. It restores the plain shift or base
    /// value according to the shift flag alone.
    /// </summary>
    public void UnCap()
    {
      if (!unicodeCanCap)
      {
        return;
      }
      capped = false;
      if (shifted && alternated)
      {
        SetValue(unicodeAlternateShiftedValue);
      }
      else if (alternated)
      {
        SetValue(unicodeAlternateValue);
      }
      else if (shifted)
      {
        SetValue(unicodeShiftValue);
      }
      else
      {
        SetValue(unicodeBaseValue);
      }
    }

    /// <summary>
    /// Derived from the three flags and the caps setting, not from the caption, so callers get the
    /// code point even when the caption shows something else.
    /// </summary>
    public int UnicodeValue
    {
      get
      {
        // With dedicated caps values, shift outranks caps. Shifted gives the shift value whether
        // or not caps is on, and caps alone gives the caps value.
        if (unicodeHasCapsValues)
        {
          if (shifted && alternated)
          {
              return ((int)unicodeAlternateShiftedValue);
          }
          else if (alternated)
          {
              return ((int)unicodeAlternateValue);
          }
          else if (shifted)
          {
              return ((int)unicodeShiftValue);
          }
          else if (capped)
          {

              return ((int)unicodeCapsValue);
          }
          else return ((int)unicodeBaseValue);

        }
        else
        {
          // Without caps values, shift and caps act as an exclusive-or. Exactly one of them gives
          // the shift value, and both or neither give the base value. For example, shifted and
          // capped returns the base value.
          if (shifted && alternated)
          {
              return ((int)unicodeAlternateShiftedValue);
          }
          else if (alternated)
          {
              return ((int)unicodeAlternateValue);
          }
          else if (shifted && !capped || !shifted && capped)
          {
              return ((int)unicodeShiftValue);
          }
          else return ((int)unicodeBaseValue);
          
        }
      }
    }

    /// <summary>
    /// 0x0300 to 0x036F is the Unicode Combining Diacritical Marks block. The test reads
    /// UnicodeValue twice, and each read evaluates the flags again.
    /// </summary>
    public bool IsCombiningValue
    {
      get
      {
          return (this.UnicodeValue >= 0x0300 && this.UnicodeValue <= 0x036f);
      }
    }
        
    public KeyboardButton()
    {

    }
    
    /// <summary>
    /// base.OnPaint is not called, so none of the standard button drawing appears. Layers are drawn
    /// in order (background, styled face, image, text), and each later layer covers the earlier
    /// ones.
    /// </summary>
    protected override void OnPaint(PaintEventArgs pevent)
    {
      // Create graphics object for alteration
      Color _BackColor = this.BackColor;
      Graphics _Graphics = pevent.Graphics;
      // Pixel units make every offset and size below a device pixel. High-quality pixel offset
      // aligns the fills to pixel centres.
      _Graphics.PageUnit = GraphicsUnit.Pixel;
      _Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
      // Redraw background
      _Graphics.FillRectangle(new SolidBrush(_BackColor), 
        this.ClientRectangle);      
      

      // Draw custom border
      UIColorStyle localColorStyle = colorStyle;
      
      // An empty caption, meaning the current state maps to zero, overrides ColorStyle with
      // DarkGrey so keys without a character look disabled.
      if (this.Text == "") localColorStyle = UIColorStyle.DarkGrey;

      // Nearest-neighbour interpolation keeps the stretched edge and middle bitmaps of the skin
      // styles crisp instead of blurred.
      _Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

      switch (localColorStyle)
      {
        case UIColorStyle.LightGrey:
          using ( Control c = new Control())
          {
          // Seven passes, with _Act running from 0 to 6. Each pass is inset one pixel per side
          // with a corner radius of 9 minus _Act. Passes 0 to 5 draw translucent black at alpha
          // 60/(6 − _Act), which is 10, 12, 15, 20, 30 and 60, so the shadow darkens toward the
          // face. Pass 6 fills the face in the key colour.
          int _Relief = 6;
          Color _BorderColor = Color.FromArgb(60, 0, 0, 0);

          for (int _Act = 0; _Act <= _Relief; _Act ++)
          {
            using(Brush _Brush = new SolidBrush(_Act == _Relief ? 
              Color.FromArgb(237, 239, 242) : 
              Color.FromArgb(_BorderColor.A / (_Relief - _Act),
              _BorderColor.R, 
              _BorderColor.G, 
              _BorderColor.B)))
            {
            // Shrinks by two pixels per pass, one on each side. For example, a 60-pixel-wide
            // client gives a 48-pixel face starting at x = 6.
            int _Width = (this.ClientRectangle.Width - 2 * _Act);
            int _Height = (this.ClientRectangle.Height - 2 * _Act);
            int _Top = _Act;
            int _Left = _Act;
            int _Round = 9 - _Act;

            using(GraphicsPath _Path = new GraphicsPath())
            {
              // Traces the outline clockwise. It starts with the top edge, takes the top-right arc
              // from 270 degrees, then the right edge and the remaining corners and edges in turn.
              // CloseFigure closes the last gap, and FillPath paints the interior.
              _Path.AddLine(_Left + _Round, _Top, _Left + _Width - (_Round * 2), _Top);
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top, _Round * 2, _Round * 2, 270, 90);
              _Path.AddLine(_Left + _Width, _Top + _Round, _Left + _Width, _Top + _Height - (_Round * 2));
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 0, 90);
              _Path.AddLine(_Left + _Width - (_Round * 2), _Top + _Height, _Left + _Round, _Top + _Height);
              _Path.AddArc(_Left, _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 90, 90);
              _Path.AddLine(_Left, _Top + _Height - (_Round * 2), _Left, _Top + _Round);
              _Path.AddArc(_Left, _Top, _Round * 2, _Round * 2, 180, 90);
              _Path.CloseFigure();
              _Graphics.FillPath(_Brush, _Path);
            }
            }
          }
          }
          break;
        // Same layered drawing as LightGrey with a darker face colour; this is also the branch
        // used for keys with an empty caption.
        case UIColorStyle.DarkGrey:
          using ( Control c = new Control())
          {
          int _Relief = 6;
          Color _BorderColor = Color.FromArgb(60, 0, 0, 0);

          for (int _Act = 0; _Act <= _Relief; _Act ++)
          {
            using(Brush _Brush = new SolidBrush(_Act == _Relief ? 
              Color.FromArgb(126, 132, 140) : 
              Color.FromArgb(_BorderColor.A / (_Relief - _Act),
              _BorderColor.R, 
              _BorderColor.G, 
              _BorderColor.B)))
            {
            int _Width = (this.ClientRectangle.Width - 2 * _Act);
            int _Height = (this.ClientRectangle.Height - 2 * _Act);
            int _Top = _Act;
            int _Left = _Act;
            int _Round = 9 - _Act;

            using(GraphicsPath _Path = new GraphicsPath())
            {
              _Path.AddLine(_Left + _Round, _Top, _Left + _Width - (_Round * 2), _Top);
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top, _Round * 2, _Round * 2, 270, 90);
              _Path.AddLine(_Left + _Width, _Top + _Round, _Left + _Width, _Top + _Height - (_Round * 2));
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 0, 90);
              _Path.AddLine(_Left + _Width - (_Round * 2), _Top + _Height, _Left + _Round, _Top + _Height);
              _Path.AddArc(_Left, _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 90, 90);
              _Path.AddLine(_Left, _Top + _Height - (_Round * 2), _Left, _Top + _Round);
              _Path.AddArc(_Left, _Top, _Round * 2, _Round * 2, 180, 90);
              _Path.CloseFigure();
              _Graphics.FillPath(_Brush, _Path);
            }
            }
          }
          }
          break;
        // Draws a nine-piece skin from resource bitmaps. Corners are drawn at natural size. The
        // top and bottom strips stretch horizontally between the corners, the side strips stretch
        // vertically, and the middle stretches both ways. The right-hand pieces sit two pixels in
        // from the client's right edge.
        case UIColorStyle.White:
          using (Bitmap whiteO = Valnezo.Properties.Resources.whiteO, whiteU = Valnezo.Properties.Resources.whiteU, whiteL = Valnezo.Properties.Resources.whiteL, whiteR = Valnezo.Properties.Resources.whiteR,
            whiteOL = Valnezo.Properties.Resources.whiteOL, whiteOR = Valnezo.Properties.Resources.whiteOR, whiteUL = Valnezo.Properties.Resources.whiteUL, whiteUR = Valnezo.Properties.Resources.whiteUR,
            whiteM = Valnezo.Properties.Resources.whiteM)
          {
            // Setting the margins before the image and text are drawn lines those layers up inside
            // this skin's border.
            topBorderWidth  = whiteO.Height;
            bottomBorderWidth  = whiteU.Height;
            leftBorderWidth  = whiteL.Width;
            rightBorderWidth  = whiteR.Width;

            _Graphics.DrawImage(whiteOL, 0, 0);
            _Graphics.DrawImage(whiteOR,
              ClientRectangle.Width - whiteOR.Width - 2 , 0);
            _Graphics.DrawImage(whiteUL,
              0, ClientRectangle.Height - whiteUL.Height);
            _Graphics.DrawImage(whiteUR,
              ClientRectangle.Width - whiteOR.Width - 2, ClientRectangle.Height - whiteUL.Height);

            // Top strip width example: a 60-pixel client with 13-pixel corners gives 60 − 13 − 13
            // − 2 = 32 pixels, starting at x = 13.
            _Graphics.DrawImage(whiteO,
              whiteOL.Width, 0,
              ClientRectangle.Width - whiteOL.Width - whiteOR.Width - 2,
              whiteO.Height);

            _Graphics.DrawImage(whiteU,
              whiteUL.Width, ClientRectangle.Height - whiteU.Height,
              ClientRectangle.Width - whiteUL.Width - whiteUR.Width - 2,
              whiteU.Height);

            // Side strip height example: a 60-pixel client with 13-pixel corners gives 60 − 13 −
            // 13 + 1 = 35 pixels, starting at y = 13.
            _Graphics.DrawImage(whiteL,
              0, whiteOL.Height,
              whiteL.Width, ClientRectangle.Height - whiteOL.Height -
              whiteUL.Height + 1);

            _Graphics.DrawImage(whiteR,
              ClientRectangle.Width - whiteR.Width - 2, whiteOR.Height,
              whiteR.Width, ClientRectangle.Height - whiteOR.Height -
              whiteUR.Height + 1);

            // Middle piece example for a 60 by 60 client with 13-pixel pieces: 34 pixels wide from
            // x = 13 and 35 pixels high from y = 13.
            _Graphics.DrawImage(whiteM,
              whiteL.Width, whiteO.Height,
              ClientRectangle.Width - whiteOL.Width - whiteOR.Width,
              ClientRectangle.Height - whiteOR.Height - whiteUR.Height +
              1);
          
          }
          break;
        // Drawn rounded-rectangle face, identical to LightGrey apart from the red face colour.
        case UIColorStyle.Red:
          using ( Control c = new Control())
          {
          int _Relief = 6;
          Color _BorderColor = Color.FromArgb(60, 0, 0, 0);

          for (int _Act = 0; _Act <= _Relief; _Act ++)
          {
            using(Brush _Brush = new SolidBrush(_Act == _Relief ? 
              Color.FromArgb(255, 82, 82) : 
              Color.FromArgb(_BorderColor.A / (_Relief - _Act),
              _BorderColor.R, 
              _BorderColor.G, 
              _BorderColor.B)))
            {
            int _Width = (this.ClientRectangle.Width - 2 * _Act);
            int _Height = (this.ClientRectangle.Height - 2 * _Act);
            int _Top = _Act;
            int _Left = _Act;
            int _Round = 9 - _Act;

            using(GraphicsPath _Path = new GraphicsPath())
            {
              _Path.AddLine(_Left + _Round, _Top, _Left + _Width - (_Round * 2), _Top);
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top, _Round * 2, _Round * 2, 270, 90);
              _Path.AddLine(_Left + _Width, _Top + _Round, _Left + _Width, _Top + _Height - (_Round * 2));
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 0, 90);
              _Path.AddLine(_Left + _Width - (_Round * 2), _Top + _Height, _Left + _Round, _Top + _Height);
              _Path.AddArc(_Left, _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 90, 90);
              _Path.AddLine(_Left, _Top + _Height - (_Round * 2), _Left, _Top + _Round);
              _Path.AddArc(_Left, _Top, _Round * 2, _Round * 2, 180, 90);
              _Path.CloseFigure();
              _Graphics.FillPath(_Brush, _Path);
            }
            }
          }
          }
          break;
        // Nine-piece skin with the same layout rules as White, using the inset bitmaps.
        case UIColorStyle.Inset:
          using (Bitmap insetO = Valnezo.Properties.Resources.insetO, insetU = Valnezo.Properties.Resources.insetU, insetL = Valnezo.Properties.Resources.insetL, insetR = Valnezo.Properties.Resources.insetR,
            insetOL = Valnezo.Properties.Resources.insetOL, insetOR = Valnezo.Properties.Resources.insetOR, insetUL = Valnezo.Properties.Resources.insetUL, insetUR = Valnezo.Properties.Resources.insetUR,
            insetM = Valnezo.Properties.Resources.insetM)
          {
            // As in White, the inset edge sizes become the margins for image and text placement.
            topBorderWidth  = insetO.Height;
            bottomBorderWidth  = insetU.Height;
            leftBorderWidth  = insetL.Width;
            rightBorderWidth  = insetR.Width;

            _Graphics.DrawImage(insetOL, 0, 0);
            _Graphics.DrawImage(insetOR,
              ClientRectangle.Width - insetOR.Width - 2 , 0);
            _Graphics.DrawImage(insetUL,
              0, ClientRectangle.Height - insetUL.Height);
            _Graphics.DrawImage(insetUR,
              ClientRectangle.Width - insetOR.Width - 2, ClientRectangle.Height - insetUL.Height);

            _Graphics.DrawImage(insetO,
              insetOL.Width, 0,
              ClientRectangle.Width - insetOL.Width - insetOR.Width - 2,
              insetO.Height);

            _Graphics.DrawImage(insetU,
              insetUL.Width, ClientRectangle.Height - insetU.Height,
              ClientRectangle.Width - insetUL.Width - insetUR.Width - 2,
              insetU.Height);

            _Graphics.DrawImage(insetL,
              0, insetOL.Height,
              insetL.Width, ClientRectangle.Height - insetOL.Height -
              insetUL.Height + 1);

            _Graphics.DrawImage(insetR,
              ClientRectangle.Width - insetR.Width - 2, insetOR.Height,
              insetR.Width, ClientRectangle.Height - insetOR.Height -
              insetUR.Height + 1);

            _Graphics.DrawImage(insetM,
              insetL.Width, insetO.Height,
              ClientRectangle.Width - insetOL.Width - insetOR.Width,
              ClientRectangle.Height - insetOR.Height - insetUR.Height +
              1);        
          
          }
          break;
        // Nine-piece skin with the same layout as White, using the green inset bitmaps.
        case UIColorStyle.GreenInset:
          using (Bitmap greenInsetO = Valnezo.Properties.Resources.greenInsetO, greenInsetU = Valnezo.Properties.Resources.greenInsetU, greenInsetL = Valnezo.Properties.Resources.greenInsetL, greenInsetR = Valnezo.Properties.Resources.greenInsetR,
            greenInsetOL = Valnezo.Properties.Resources.greenInsetOL, greenInsetOR = Valnezo.Properties.Resources.greenInsetOR, greenInsetUL = Valnezo.Properties.Resources.greenInsetUL, greenInsetUR = Valnezo.Properties.Resources.greenInsetUR,
            greenInsetM = Valnezo.Properties.Resources.greenInsetM)
          {
            topBorderWidth  = greenInsetO.Height;
            bottomBorderWidth  = greenInsetU.Height;
            leftBorderWidth  = greenInsetL.Width;
            rightBorderWidth  = greenInsetR.Width;

            _Graphics.DrawImage(greenInsetOL, 0, 0);
            _Graphics.DrawImage(greenInsetOR,
              ClientRectangle.Width - greenInsetOR.Width - 2 , 0);
            _Graphics.DrawImage(greenInsetUL,
              0, ClientRectangle.Height - greenInsetUL.Height);
            _Graphics.DrawImage(greenInsetUR,
              ClientRectangle.Width - greenInsetOR.Width - 2, ClientRectangle.Height - greenInsetUL.Height);

            _Graphics.DrawImage(greenInsetO,
              greenInsetOL.Width, 0,
              ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width - 2,
              greenInsetO.Height);

            _Graphics.DrawImage(greenInsetU,
              greenInsetUL.Width, ClientRectangle.Height - greenInsetU.Height,
              ClientRectangle.Width - greenInsetUL.Width - greenInsetUR.Width - 2,
              greenInsetU.Height);

            _Graphics.DrawImage(greenInsetL,
              0, greenInsetOL.Height,
              greenInsetL.Width, ClientRectangle.Height - greenInsetOL.Height -
              greenInsetUL.Height + 1);

            _Graphics.DrawImage(greenInsetR,
              ClientRectangle.Width - greenInsetR.Width - 2, greenInsetOR.Height,
              greenInsetR.Width, ClientRectangle.Height - greenInsetOR.Height -
              greenInsetUR.Height + 1);

            _Graphics.DrawImage(greenInsetM,
              greenInsetL.Width, greenInsetO.Height,
              ClientRectangle.Width - greenInsetOL.Width - greenInsetOR.Width,
              ClientRectangle.Height - greenInsetOR.Height - greenInsetUR.Height +
              1);        
          
          }
          break;
        // Drawn rounded-rectangle face with a blue face colour.
        case UIColorStyle.Blue:
          using ( Control c = new Control())
          {
          int _Relief = 6;
          Color _BorderColor = Color.FromArgb(60, 0, 0, 0);

          for (int _Act = 0; _Act <= _Relief; _Act ++)
          {
            using(Brush _Brush = new SolidBrush(_Act == _Relief ? 
              Color.FromArgb(45, 104, 175) : 
              Color.FromArgb(_BorderColor.A / (_Relief - _Act),
              _BorderColor.R, 
              _BorderColor.G, 
              _BorderColor.B)))
            {
            int _Width = (this.ClientRectangle.Width - 2 * _Act);
            int _Height = (this.ClientRectangle.Height - 2 * _Act);
            int _Top = _Act;
            int _Left = _Act;
            int _Round = 9 - _Act;

            using(GraphicsPath _Path = new GraphicsPath())
            {
              _Path.AddLine(_Left + _Round, _Top, _Left + _Width - (_Round * 2), _Top);
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top, _Round * 2, _Round * 2, 270, 90);
              _Path.AddLine(_Left + _Width, _Top + _Round, _Left + _Width, _Top + _Height - (_Round * 2));
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 0, 90);
              _Path.AddLine(_Left + _Width - (_Round * 2), _Top + _Height, _Left + _Round, _Top + _Height);
              _Path.AddArc(_Left, _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 90, 90);
              _Path.AddLine(_Left, _Top + _Height - (_Round * 2), _Left, _Top + _Round);
              _Path.AddArc(_Left, _Top, _Round * 2, _Round * 2, 180, 90);
              _Path.CloseFigure();
              _Graphics.FillPath(_Brush, _Path);
            }
            }
          }
          }
          break;
        // Drawn rounded-rectangle face with a green face colour.
        case UIColorStyle.Green:
          using ( Control c = new Control())
          {
          int _Relief = 6;
          Color _BorderColor = Color.FromArgb(60, 0, 0, 0);

          for (int _Act = 0; _Act <= _Relief; _Act ++)
          {
            using(Brush _Brush = new SolidBrush(_Act == _Relief ? 
              Color.FromArgb(0, 146, 69) : 
              Color.FromArgb(_BorderColor.A / (_Relief - _Act),
              _BorderColor.R, 
              _BorderColor.G, 
              _BorderColor.B)))
            {
            int _Width = (this.ClientRectangle.Width - 2 * _Act);
            int _Height = (this.ClientRectangle.Height - 2 * _Act);
            int _Top = _Act;
            int _Left = _Act;
            int _Round = 9 - _Act;

            using(GraphicsPath _Path = new GraphicsPath())
            {
              _Path.AddLine(_Left + _Round, _Top, _Left + _Width - (_Round * 2), _Top);
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top, _Round * 2, _Round * 2, 270, 90);
              _Path.AddLine(_Left + _Width, _Top + _Round, _Left + _Width, _Top + _Height - (_Round * 2));
              _Path.AddArc(_Left + _Width - (_Round * 2), _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 0, 90);
              _Path.AddLine(_Left + _Width - (_Round * 2), _Top + _Height, _Left + _Round, _Top + _Height);
              _Path.AddArc(_Left, _Top + _Height - (_Round * 2), _Round * 2, _Round * 2, 90, 90);
              _Path.AddLine(_Left, _Top + _Height - (_Round * 2), _Left, _Top + _Round);
              _Path.AddArc(_Left, _Top, _Round * 2, _Round * 2, 180, 90);
              _Path.CloseFigure();
              _Graphics.FillPath(_Brush, _Path);
            }
            }
          }
          }
          break;
      }
      
      // Draw image
      if (this.Image != null)
      {
        // Centred alignments use the full client size and ignore the margins; edge alignments are
        // inset by the border fields. For example, a 60-pixel client with a 16-pixel image gives x
        // = 22 when centred and x = 60 − 16 − 13 = 31 when right-aligned with 13-pixel borders.
        int _XImage = 0;
        int _YImage = 0;

        switch (this.ImageAlign)
        {
          case ContentAlignment.BottomCenter:
            _XImage = (this.ClientRectangle.Width - this.Image.Width) / 2;
            _YImage = (this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height);
            break;
          case ContentAlignment.BottomLeft:
            _XImage = (leftBorderWidth);
            _YImage = (this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height);
            break;          
          case ContentAlignment.BottomRight:
            _XImage = (this.ClientRectangle.Width - this.Image.Width - rightBorderWidth);
            _YImage = (this.ClientRectangle.Height - bottomBorderWidth - this.Image.Height);
            break;
          case ContentAlignment.MiddleCenter:
            _XImage = (this.ClientRectangle.Width - this.Image.Width) / 2;
            _YImage = (this.ClientRectangle.Height - this.Image.Height) / 2;
            break;
          case ContentAlignment.MiddleLeft:
            _XImage = (leftBorderWidth);
            _YImage = (this.ClientRectangle.Height - this.Image.Height) / 2;
            break;
          case ContentAlignment.MiddleRight:
            _XImage = (this.ClientRectangle.Width - this.Image.Width - rightBorderWidth);
            _YImage = (this.ClientRectangle.Height - this.Image.Height) / 2;
            break;
          case ContentAlignment.TopCenter:
            _XImage = (this.ClientRectangle.Width - this.Image.Width) / 2;
            _YImage = (topBorderWidth);
            break;          
          case ContentAlignment.TopLeft:
            _XImage = (leftBorderWidth);
            _YImage = (topBorderWidth);
            break;
          case ContentAlignment.TopRight:
            _XImage = (this.ClientRectangle.Width - this.Image.Width - rightBorderWidth);
            _YImage = (topBorderWidth);
            break;
        }
        // The image is drawn after the face so it sits on top of the styled background.
        _Graphics.DrawImage(this.Image, _XImage, _YImage);
      }

      // Draw text
      if (shifted | alternated |capped)
      {
      using (SolidBrush _Brush = new SolidBrush(this.ForeColor))
       {   
        
        
            // The measured size drives both alignment calculations below.
            SizeF _Size = _Graphics.MeasureString(this.Text, this.Font);

            // The starting value covers the Top alignments. Bottom and middle placement use the
            // control's Height. For example, Height 60 with text 20 pixels high gives y = 20 when
            // middle-aligned.
            float _TextY = (float)topBorderWidth;
            switch (this.TextAlign)
            {
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    _TextY = (float)this.Height - _Size.Height - bottomBorderWidth;
                    break;
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                    _TextY = (float)(this.Height - _Size.Height) / 2;
                    break;
            }


            // The starting value covers the centred and left cases. Left and right alignments swap
            // when RightToLeft is Yes, so text mirrors for right-to-left layouts.
            float _TextX = (float)leftBorderWidth - 1;
            switch (this.TextAlign)
            {
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    _TextX = (float)(this.Width - _Size.Width) / 2;
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    if (this.RightToLeft == RightToLeft.Yes)
                    {
                        _TextX = (float)this.Width - _Size.Width - rightBorderWidth;
                    }
                    else
                    {
                        _TextX = (float)(leftBorderWidth) - 1;
                    }
                    break;

                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    if (this.RightToLeft == RightToLeft.Yes)
                    {
                        _TextX = (float)leftBorderWidth - 1;
                    }
                    else
                    {
                        _TextX = (float)this.Width - _Size.Width - rightBorderWidth;
                    }
                    break;
            }

           
            // The caption drawn here is whatever the last modifier method wrote through SetValue.
            _Graphics.DrawString(this.Text, this.Font, _Brush, _TextX, _TextY);
        
    }
    }
    else
    {
        // The legend uses two brushes. The base value is drawn at full ForeColor, and every other
        // value at alpha 128, so the unmodified character stands out.
        using (SolidBrush _Brush1 = new SolidBrush(Color.FromArgb(128,this.ForeColor)))
            using (SolidBrush _Brush = new SolidBrush(this.ForeColor))
            {
                // The legend font is three quarters of the control's font and always Regular; a
                // 12-point font gives 9 points.
                Font _SmallerFont = new Font(this.Font.FontFamily, this.Font.Size * .75f, FontStyle.Regular);
                

                // Each slot is drawn only when its value is nonzero, so an unset value leaves its
                // position empty.
                if (unicodeShiftValue != 0)
                {
                  string val = Char.ConvertFromUtf32((int)unicodeShiftValue);
                  SizeF _Size = _Graphics.MeasureString(val, _SmallerFont);
                  
                  
                  // The shift value goes in the top-left corner, at the margins.
                  _Graphics.DrawString(val, _SmallerFont, _Brush1, (float)leftBorderWidth, (float)topBorderWidth);
                }
                if (unicodeAlternateShiftedValue != 0)
                {
                  string val = Char.ConvertFromUtf32((int)unicodeAlternateShiftedValue);
                  SizeF _Size = _Graphics.MeasureString(val,_SmallerFont);
                                   
                  // The alternate-shifted value goes in the top-right corner, right-aligned by
                  // subtracting its measured width from the inner right edge.
                  _Graphics.DrawString(val, _SmallerFont, _Brush1, (float)this.Width - (float)rightBorderWidth - _Size.Width,(float)topBorderWidth);
                }

                if (unicodeBaseValue != 0)
                {
                  string val = Char.ConvertFromUtf32((int)unicodeBaseValue);
                  SizeF _Size = _Graphics.MeasureString(val,_SmallerFont);
                  
                  
                  // The base value goes bottom-left and is the only entry drawn at full opacity.
                  _Graphics.DrawString(val, _SmallerFont, _Brush, (float)leftBorderWidth, (float)this.Height - (float)bottomBorderWidth - _Size.Height);
                }
                if (unicodeCapsValue != 0)
                {
                  string val = Char.ConvertFromUtf32((int)unicodeCapsValue);
                  SizeF _Size = _Graphics.MeasureString(val,_SmallerFont);
                  
                  // The caps value is centred at the bottom. this.Width / 2 is integer division
                  // before the float subtraction, so a width of 61 centres on 30.
                  _Graphics.DrawString(val, _SmallerFont, _Brush1, this.Width / 2 - _Size.Width / 2, (float)this.Height - (float)bottomBorderWidth - _Size.Height);
                }
                if (unicodeAlternateValue != 0)
                {
                  string val = Char.ConvertFromUtf32((int)unicodeAlternateValue);
                  SizeF _Size = _Graphics.MeasureString(val,_SmallerFont);
                  
                  
                  // The alternate value goes in the bottom-right corner, inset by the right and
                  // bottom margins and its measured size.
                  _Graphics.DrawString(val, _SmallerFont, _Brush1, (float)this.Width - (float)rightBorderWidth - _Size.Width, (float)this.Height - (float)bottomBorderWidth - _Size.Height);
                }


            }
    }
        
       
    }


  }

}
