/*
 * Edits one fee record in a WinForms dialog: it creates a new fee when no Gebühren is passed and
 * updates the given one otherwise. The constructor fills the controls from the record or with
 * defaults. It wires handlers that enable or disable dependent controls, and it registers the form
 * in a static dictionary so that only one window per fee id stays open; a new fee uses Guid.Empty
 * as its id. On save, Speichern validates the inputs, maps the combo boxes and check boxes onto
 * the record's flags, writes through Gebühren.Create or Save, refreshes the open fee list and
 * closes.
 */
using s2industries.ZUGFeRD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
  public class GebührenDetailForm : Form
  {
    /// <summary>
    /// The record being edited; null means the dialog is in create mode, which Speichern checks to
    /// choose between Create and Save.
    /// </summary>
    protected Gebühren Gebühr;

    /// <summary>
    /// Open detail windows keyed by fee id; a new fee is keyed by Guid.Empty, so at most one create
    /// dialog is registered at a time.
    /// </summary>
    protected static Dictionary<Guid?, GebührenDetailForm> gebührenFenster = new Dictionary<Guid?, GebührenDetailForm>();

    private Button btnSave;
    private Button btnCancel;
    private TextBox txtTstamp;
    private Label lblTstamp;
    private TextBox txtName;
    private Label lblName;
    private TextBox txtPercentage;
    private Label lblNummer;
    private TextBox txtFixedprice;
    private Label label2;
    private CheckBox chkSaturday;
    private CheckBox chkSunday;
    private CheckBox chkHolidayAll;
    private Label label1;
    private ComboBox cmbOptional;
    private ComboBox cmbTage;
    private ComboBox cmbFeiertage;
    private System.ComponentModel.IContainer components = null;

    public GebührenDetailForm(Gebühren Gebühr = null)
    {
      InitializeComponent();
      // Runs before either branch below assigns cmbQuantityCode.SelectedValue, which needs the
      // combo to be bound first.
      Program.BindEnumToCombobox(cmbQuantityCode, QuantityCodes.EA);

      this.Gebühr = Gebühr;
      if (Gebühr == null)
      {
        this.Text = _strings.GebührenDetailForm_CreateTitle;

        txtPercentage.Text = 0m.ToString( "N2" );
        txtFixedprice.Text = 0m.ToString( "N2" );
        txtName.Text = "";
        cmbOptional.SelectedIndex = 0;
        cmbTage.SelectedIndex = 0;
        chkSaturday.Checked = false;
        chkSaturday.Enabled = false;
        chkSunday.Checked = false;
        chkSunday.Enabled = false;
        chkHolidayAll.Checked = false;
        chkHolidayAll.Enabled = false;
        cmbFeiertage.SelectedIndex = 0;
        cmbFeiertage.Enabled = false;
        cmbProduktBasiert.SelectedIndex = 0;
        // While cmbProduktBasiert is at index 0, the percentage box is disabled and reset to 0.
        txtPercentage.Enabled = cmbProduktBasiert.SelectedIndex == 0;
        if( cmbProduktBasiert.SelectedIndex == 0 )
          txtPercentage.Text = 0m.ToString("N2");

        // Create mode starts in percentage mode, so the fixed price, quantity code and quantity
        // inputs stay disabled until rbFestpreis is chosen.
        this.rbProzent.Checked = true;
        this.txtFixedprice.Enabled = this.chkMengenabhaengig.Enabled = false;
        cmbQuantityCode.SelectedValue = QuantityCodes.QA;
        cmbQuantityCode.Enabled = false;
        txtMenge.Enabled = false;
        txtMenge.Text = decimal.One.ToString();
        txtTstamp.Text = _strings.GenericTimestamp_Never;

        // Registration is deferred to Shown: if a window for the same key already exists, that one
        // is brought forward and restored from minimized, and this new instance closes itself.
        Shown += ( o, e ) =>
        {
          var id = Guid.Empty;
          if( gebührenFenster.ContainsKey( id ) )
          {
            gebührenFenster[ id ].BringToFront();
            if( gebührenFenster[ id ].WindowState == FormWindowState.Minimized )
              gebührenFenster[ id ].WindowState = FormWindowState.Normal;

            Close();
          }
          else
          {
            gebührenFenster.Add( id, this );

            // The entry is removed only when this registered instance closes, so the key becomes
            // free again for a later dialog.
            FormClosed += ( o2, e2 ) =>
            {
              gebührenFenster.Remove( id );
            };
          }

          txtPercentage.Focus();
        };
      }
      else
      {
        this.Text = string.Format( _strings.GebührenDetailForm_ExistingTitle, this.Gebühr.Name );

        txtPercentage.Text = Gebühr.Percentage.ToString();
        txtName.Text = Gebühr.Name;
        // Index 0 means optional, so true maps to 0 and false to 1; Speichern reads it back the
        // same way.
        cmbOptional.SelectedIndex = Gebühr.Optional ? 0 : 1;
        // Index 1 of cmbTage means "only on selected days"; it is chosen whenever any day or
        // holiday flag is set on the record.
        cmbTage.SelectedIndex = Gebühr.Saturday || Gebühr.Sunday || Gebühr.HolidayAll || Gebühr.HolidayTyp1 || Gebühr.HolidayTyp2 ? 1 : 0;
        chkSaturday.Checked = Gebühr.Saturday;
        chkSunday.Checked = Gebühr.Sunday;
        // The single holiday check box stands for all three holiday flags; which one is set is
        // carried by cmbFeiertage instead.
        chkHolidayAll.Checked = Gebühr.HolidayAll || Gebühr.HolidayTyp1 || Gebühr.HolidayTyp2;
        cmbFeiertage.SelectedIndex = 0;
        // Index 0 is HolidayAll, 1 is HolidayTyp1 and 2 is HolidayTyp2; if both type flags were
        // set, the later assignment wins and index 2 is shown.
        if( Gebühr.HolidayTyp1 )
          cmbFeiertage.SelectedIndex = 1;
        if( Gebühr.HolidayTyp2 )
          cmbFeiertage.SelectedIndex = 2;
        // As with cmbOptional, true maps to index 0.
        cmbProduktBasiert.SelectedIndex = Gebühr.ProduktBasiert ? 0 : 1;
        txtPercentage.Enabled = cmbProduktBasiert.SelectedIndex == 0;
        if( cmbProduktBasiert.SelectedIndex == 0 )
          txtPercentage.Text = 0m.ToString("N2");
        chkAllProducts.Checked = Gebühr.AllProducts && Gebühr.ProduktBasiert;
        chkAllProducts.Enabled = Gebühr.ProduktBasiert;
        chkMengenabhaengig.Enabled = Gebühr.ProduktBasiert;
        if( Gebühr.ProduktBasiert )
          chkMengenabhaengig.Checked = Gebühr.Mengenabhaengig;
        // The cast gives access to the Timestamp of the base DatabaseTable type.
        txtTstamp.Text = ((DatabaseTable)Gebühr).Timestamp.ToString();

        txtMenge.Text = Gebühr.Zugferd_quantity_value.ToString();

        Shown += ( o, e ) =>
        {
          if( gebührenFenster.ContainsKey( this.Gebühr.Id ) )
          {
            gebührenFenster[ this.Gebühr.Id ].BringToFront();
            if( gebührenFenster[ this.Gebühr.Id ].WindowState == FormWindowState.Minimized )
              gebührenFenster[ this.Gebühr.Id ].WindowState = FormWindowState.Normal;

            Close();
          }
          else
          {
            gebührenFenster.Add( this.Gebühr.Id, this );

            FormClosed += ( o2, e2 ) =>
            {
              gebührenFenster.Remove( this.Gebühr.Id );
            };
          }

          txtPercentage.Focus();
        };

        // The price mode is inferred from the stored values: a fee with FixedPrice 0 opens in
        // percentage mode. This block runs after the product-based settings above, so it overrides
        // their Enabled and Text values for txtPercentage.
        if( Gebühr.FixedPrice > 0 )
        {
          this.rbProzent.Checked = this.txtPercentage.Enabled = false;
          this.rbFestpreis.Checked = this.txtFixedprice.Enabled = true;
          txtFixedprice.Text = Gebühr.FixedPrice.ToString();
          txtPercentage.Text = 0.ToString();
          cmbQuantityCode.SelectedValue = Gebühr.Zugferd_quantity_code;
        }
        else
        {
          this.rbProzent.Checked = this.txtPercentage.Enabled = true;
          this.rbFestpreis.Checked = this.txtFixedprice.Enabled = false;
          txtFixedprice.Text = 0.ToString();
          txtPercentage.Text = Gebühr.Percentage.ToString();
          cmbQuantityCode.SelectedValue = QuantityCodes.QA;
          cmbQuantityCode.Enabled = false;
          txtMenge.Enabled = false;
        }
      }

      // Both radio buttons share one handler, so a switch raises it once for the button turning
      // off and once for the one turning on; togglePriceType reads the current state and gives the
      // same result both times.
      rbFestpreis.CheckedChanged += this.togglePriceType;
      rbProzent.CheckedChanged += this.togglePriceType;

      // Only digits and a single comma get through; control characters such as Backspace are
      // passed on before the check. Speichern still parses the text, since an empty box fails
      // TryParse.
      txtPercentage.KeyPress += ( sender, args ) =>
      {
        if( args.KeyChar < 0x20 ) //Control characters, Tab, Backspace, arrow keys etc
          return;

        switch( args.KeyChar )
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
          case ',':
            if( this.txtPercentage.Text.Contains( "," ) )
            {
              args.Handled = true;
              break;
            }

            break;
          default:
            args.Handled = true;
            break;
        }
      };
      txtFixedprice.KeyPress += ( sender, args ) =>
      {
        if( args.KeyChar < 0x20 ) //Control characters, Tab, Backspace, arrow keys etc
          return;

        switch( args.KeyChar )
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
          case ',':
            if( this.txtFixedprice.Text.Contains( "," ) )
            {
              args.Handled = true;
              break;
            }

            break;
          default:
            args.Handled = true;
            break;
        }
      };
      txtMenge.KeyPress += ( sender, args ) =>
      {
        if( args.KeyChar < 0x20 ) //Control characters, Tab, Backspace, arrow keys etc
          return;

        switch( args.KeyChar )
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
          case ',':
            if( this.txtMenge.Text.Contains( "," ) )
            {
              args.Handled = true;
              break;
            }

            break;
          default:
            args.Handled = true;
            break;
        }
      };
      // Keeps the product-only options enabled only while index 0 is selected, and repeats the
      // reset of the percentage box done at load time.
      cmbProduktBasiert.SelectedIndexChanged += ( o, e ) =>
      {
        chkAllProducts.Enabled = cmbProduktBasiert.SelectedIndex == 0;
        chkMengenabhaengig.Enabled = cmbProduktBasiert.SelectedIndex == 0;
        txtPercentage.Enabled = cmbProduktBasiert.SelectedIndex == 0;
        if( cmbProduktBasiert.SelectedIndex == 0 )
          txtPercentage.Text = 0m.ToString("N2");
      };
      // The day check boxes are usable only in "selected days" mode. The holiday type combo also
      // needs the holiday box checked, so both handlers compute it from the same two conditions.
      cmbTage.SelectedIndexChanged += ( o, e ) =>
      {
        chkSaturday.Enabled = cmbTage.SelectedIndex == 1;
        chkSunday.Enabled = cmbTage.SelectedIndex == 1;
        chkHolidayAll.Enabled = cmbTage.SelectedIndex == 1;
        cmbFeiertage.Enabled = cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked;
      };
      chkHolidayAll.CheckedChanged += ( o, e ) =>
      {
        cmbFeiertage.Enabled = cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked;
      };

      btnCancel.Click += ( sender, args ) =>
      {
        this.Close();
        return;
      };

      btnSave.Click += Speichern;

      // Tracks which detail form is active in the main window; Deactivate clears the entry only if
      // another form has not taken it over already.
      Activated += ( o, e ) =>
      {
        Program.MainForm.ActiveForm = this;
      };

      Deactivate += ( o, e ) =>
      {
        if( Program.MainForm.ActiveForm == this )
          Program.MainForm.ActiveForm = null;
      };

      // Users whose group lacks write permission can open and view fees but cannot save.
      btnSave.Enabled = Program.CurrentUserGroup.GebührenSchreiben;
    }

    /// <summary>
    /// Applies the price mode from rbProzent. Percentage mode disables the fixed price input and
    /// locks the quantity code to QA; fixed price mode enables the fixed price, quantity code and
    /// quantity inputs.
    /// </summary>
    private void togglePriceType( object sender, EventArgs e )
    {
      if( rbProzent.Checked )
      {
        this.rbProzent.Checked = this.txtPercentage.Enabled = true;
        this.rbFestpreis.Checked = this.txtFixedprice.Enabled = false;
        cmbQuantityCode.SelectedValue = QuantityCodes.QA;
        cmbQuantityCode.Enabled = false;
      }
      else
      {
        this.rbProzent.Checked = this.txtPercentage.Enabled = false;
        this.rbFestpreis.Checked = this.txtFixedprice.Enabled = true;
        cmbQuantityCode.Enabled = this.txtMenge.Enabled = true;
      }
    }

    /// <summary>
    /// Validates in a fixed order (day filter, percentage, fixed price, quantity) and stops at the
    /// first failure with a warning, leaving the dialog open and nothing written.
    /// </summary>
    private void Speichern( object sender, EventArgs e )
    {
      // "Selected days" mode with no day chosen would store no day flags at all, so it is
      // rejected.
      if( cmbTage.SelectedIndex == 1 && !chkSaturday.Checked && !chkSunday.Checked && !chkHolidayAll.Checked )
      {
        MessageBox.Show( this, _strings.GebührenDetailForm_MissingDayFilter, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      decimal percentage;
      if( !decimal.TryParse( txtPercentage.Text, out percentage ) )
      {
        MessageBox.Show( this, _strings.GebührenDetailForm_PercentError, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      decimal fixedPrice;
      if( !decimal.TryParse( txtFixedprice.Text, out fixedPrice ) )
      {
        MessageBox.Show( this, _strings.GebührenDetailForm_FixedError, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      decimal zugferd_quantity_value;
      if( !decimal.TryParse( txtMenge.Text, out zugferd_quantity_value ) )
      {
        MessageBox.Show( this, _strings.GebührenDetailForm_ZugferdMengeError, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      // Only the active price field is stored; the other is forced to 0. Day flags are stored only
      // when cmbTage is at index 1. Example: cmbTage 1, holiday checked and cmbFeiertage 2 give
      // HolidayTyp2 true while HolidayAll and HolidayTyp1 stay false.
      if( Gebühr == null )
        Gebühren.Create( txtName.Text, rbProzent.Checked ? percentage : 0m, rbFestpreis.Checked ? fixedPrice : 0m, cmbOptional.SelectedIndex == 0,
          chkMengenabhaengig.Checked && cmbProduktBasiert.SelectedIndex == 0,
          cmbTage.SelectedIndex == 1 && chkSaturday.Checked,
          cmbTage.SelectedIndex == 1 && chkSunday.Checked,
          cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 0,
          cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 1,
          cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 2,
          cmbProduktBasiert.SelectedIndex == 0,
          cmbProduktBasiert.SelectedIndex == 0 && chkAllProducts.Checked,
          rbProzent.Checked ? QuantityCodes.QA : (QuantityCodes)cmbQuantityCode.SelectedValue,
          rbFestpreis.Checked ? zugferd_quantity_value : 1,
          false,
          true,
          false
       );
      else
      {
        // Zeroing the unused price keeps the FixedPrice > 0 check used at load time consistent
        // with the mode saved here.
        if( rbProzent.Checked )
        {
          Gebühr.Percentage = percentage;
          Gebühr.FixedPrice = 0;
        }
        else
        {
          Gebühr.Percentage = 0;
          Gebühr.FixedPrice = fixedPrice;
        }
        Gebühr.Name = txtName.Text;
        Gebühr.Optional = cmbOptional.SelectedIndex == 0;
        Gebühr.Mengenabhaengig = chkMengenabhaengig.Checked && cmbProduktBasiert.SelectedIndex == 0;
        Gebühr.Saturday = cmbTage.SelectedIndex == 1 && chkSaturday.Checked;
        Gebühr.Sunday = cmbTage.SelectedIndex == 1 && chkSunday.Checked;
        Gebühr.HolidayAll = cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 0;
        Gebühr.HolidayTyp1 = cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 1;
        Gebühr.HolidayTyp2 = cmbTage.SelectedIndex == 1 && chkHolidayAll.Checked && cmbFeiertage.SelectedIndex == 2;
        Gebühr.ProduktBasiert = cmbProduktBasiert.SelectedIndex == 0;
        Gebühr.AllProducts = cmbProduktBasiert.SelectedIndex == 0 && chkAllProducts.Checked;
        // Percentage fees always get quantity code QA and quantity 1; fixed price fees take both
        // from the quantity inputs. Both branches set the same handling flags.
        if ( rbProzent.Checked )
        {
          Gebühr.Zugferd_quantity_code = QuantityCodes.QA;
          Gebühr.Zugferd_quantity_value = 1;
          Gebühr.Zugferd_handle_as_charge = false;
          Gebühr.Zugferd_handle_as_line_item = true;
          Gebühr.Zugferd_handle_as_shipping_fee = false;
        }
        else
        {
          Gebühr.Zugferd_quantity_code =(QuantityCodes)cmbQuantityCode.SelectedValue;
          Gebühr.Zugferd_quantity_value = zugferd_quantity_value;
          Gebühr.Zugferd_handle_as_charge = false;
          Gebühr.Zugferd_handle_as_line_item = true;
          Gebühr.Zugferd_handle_as_shipping_fee = false;

        }
        Gebühr.Save();
      }

      // Refreshes the fee list, if one is open, so it shows the created or changed record.
      if( Program.MainForm.CurrentGebührenForm != null )
        Program.MainForm.CurrentGebührenForm.LoadGebühren();

      this.Close();
      return;
    }

    /// <summary>
    /// Disposes the designer container along with the form.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
        components.Dispose();
      base.Dispose( disposing );
    }

    /// <summary>
    /// Builds the controls and puts them on four tab pages (general data, price, day filter and
    /// quantity data), with texts, items and layout taken from the form's resources. Layout is
    /// suspended while the controls are added.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof( GebührenDetailForm ));
      this.btnSave = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.txtTstamp = new System.Windows.Forms.TextBox();
      this.lblTstamp = new System.Windows.Forms.Label();
      this.txtName = new System.Windows.Forms.TextBox();
      this.lblName = new System.Windows.Forms.Label();
      this.txtPercentage = new System.Windows.Forms.TextBox();
      this.lblNummer = new System.Windows.Forms.Label();
      this.txtFixedprice = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.chkSaturday = new System.Windows.Forms.CheckBox();
      this.chkSunday = new System.Windows.Forms.CheckBox();
      this.chkHolidayAll = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbOptional = new System.Windows.Forms.ComboBox();
      this.cmbTage = new System.Windows.Forms.ComboBox();
      this.cmbFeiertage = new System.Windows.Forms.ComboBox();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.label4 = new System.Windows.Forms.Label();
      this.rbFestpreis = new System.Windows.Forms.RadioButton();
      this.rbProzent = new System.Windows.Forms.RadioButton();
      this.chkMengenabhaengig = new System.Windows.Forms.CheckBox();
      this.chkAllProducts = new System.Windows.Forms.CheckBox();
      this.cmbProduktBasiert = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tabPage4 = new System.Windows.Forms.TabPage();
      this.tabPage5 = new System.Windows.Forms.TabPage();
      this.label9 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.txtMenge = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.cmbQuantityCode = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.button1 = new System.Windows.Forms.Button();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.tabPage4.SuspendLayout();
      this.tabPage5.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnSave
      // 
      resources.ApplyResources( this.btnSave, "btnSave" );
      this.btnSave.Name = "btnSave";
      this.btnSave.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      resources.ApplyResources( this.btnCancel, "btnCancel" );
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // txtTstamp
      // 
      resources.ApplyResources( this.txtTstamp, "txtTstamp" );
      this.txtTstamp.Name = "txtTstamp";
      this.txtTstamp.ReadOnly = true;
      // 
      // lblTstamp
      // 
      resources.ApplyResources( this.lblTstamp, "lblTstamp" );
      this.lblTstamp.Name = "lblTstamp";
      // 
      // txtName
      // 
      resources.ApplyResources( this.txtName, "txtName" );
      this.txtName.Name = "txtName";
      // 
      // lblName
      // 
      resources.ApplyResources( this.lblName, "lblName" );
      this.lblName.Name = "lblName";
      // 
      // txtPercentage
      // 
      resources.ApplyResources( this.txtPercentage, "txtPercentage" );
      this.txtPercentage.Name = "txtPercentage";
      // 
      // lblNummer
      // 
      resources.ApplyResources( this.lblNummer, "lblNummer" );
      this.lblNummer.Name = "lblNummer";
      // 
      // txtFixedprice
      // 
      resources.ApplyResources( this.txtFixedprice, "txtFixedprice" );
      this.txtFixedprice.Name = "txtFixedprice";
      // 
      // label2
      // 
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      // 
      // chkSaturday
      // 
      resources.ApplyResources( this.chkSaturday, "chkSaturday" );
      this.chkSaturday.Name = "chkSaturday";
      this.chkSaturday.UseVisualStyleBackColor = true;
      // 
      // chkSunday
      // 
      resources.ApplyResources( this.chkSunday, "chkSunday" );
      this.chkSunday.Name = "chkSunday";
      this.chkSunday.UseVisualStyleBackColor = true;
      // 
      // chkHolidayAll
      // 
      resources.ApplyResources( this.chkHolidayAll, "chkHolidayAll" );
      this.chkHolidayAll.Name = "chkHolidayAll";
      this.chkHolidayAll.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // cmbOptional
      // 
      resources.ApplyResources( this.cmbOptional, "cmbOptional" );
      this.cmbOptional.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbOptional.FormattingEnabled = true;
      this.cmbOptional.Items.AddRange( new object[] {
            resources.GetString("cmbOptional.Items"),
            resources.GetString("cmbOptional.Items1")} );
      this.cmbOptional.Name = "cmbOptional";
      // 
      // cmbTage
      // 
      resources.ApplyResources( this.cmbTage, "cmbTage" );
      this.cmbTage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbTage.FormattingEnabled = true;
      this.cmbTage.Items.AddRange( new object[] {
            resources.GetString("cmbTage.Items"),
            resources.GetString("cmbTage.Items1")} );
      this.cmbTage.Name = "cmbTage";
      // 
      // cmbFeiertage
      // 
      resources.ApplyResources( this.cmbFeiertage, "cmbFeiertage" );
      this.cmbFeiertage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbFeiertage.FormattingEnabled = true;
      this.cmbFeiertage.Items.AddRange( new object[] {
            resources.GetString("cmbFeiertage.Items"),
            resources.GetString("cmbFeiertage.Items1"),
            resources.GetString("cmbFeiertage.Items2")} );
      this.cmbFeiertage.Name = "cmbFeiertage";
      // 
      // tabControl1
      // 
      resources.ApplyResources( this.tabControl1, "tabControl1" );
      this.tabControl1.Controls.Add( this.tabPage1 );
      this.tabControl1.Controls.Add( this.tabPage2 );
      this.tabControl1.Controls.Add( this.tabPage4 );
      this.tabControl1.Controls.Add( this.tabPage5 );
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      // 
      // tabPage1
      // 
      resources.ApplyResources( this.tabPage1, "tabPage1" );
      this.tabPage1.Controls.Add( this.txtTstamp );
      this.tabPage1.Controls.Add( this.lblName );
      this.tabPage1.Controls.Add( this.txtName );
      this.tabPage1.Controls.Add( this.lblTstamp );
      this.tabPage1.Controls.Add( this.label1 );
      this.tabPage1.Controls.Add( this.cmbOptional );
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // tabPage2
      // 
      resources.ApplyResources( this.tabPage2, "tabPage2" );
      this.tabPage2.Controls.Add( this.label4 );
      this.tabPage2.Controls.Add( this.rbFestpreis );
      this.tabPage2.Controls.Add( this.rbProzent );
      this.tabPage2.Controls.Add( this.chkMengenabhaengig );
      this.tabPage2.Controls.Add( this.chkAllProducts );
      this.tabPage2.Controls.Add( this.cmbProduktBasiert );
      this.tabPage2.Controls.Add( this.label3 );
      this.tabPage2.Controls.Add( this.txtFixedprice );
      this.tabPage2.Controls.Add( this.txtPercentage );
      this.tabPage2.Controls.Add( this.label2 );
      this.tabPage2.Controls.Add( this.lblNummer );
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // label4
      // 
      resources.ApplyResources( this.label4, "label4" );
      this.label4.Name = "label4";
      // 
      // rbFestpreis
      // 
      resources.ApplyResources( this.rbFestpreis, "rbFestpreis" );
      this.rbFestpreis.Name = "rbFestpreis";
      this.rbFestpreis.TabStop = true;
      this.rbFestpreis.UseVisualStyleBackColor = true;
      // 
      // rbProzent
      // 
      resources.ApplyResources( this.rbProzent, "rbProzent" );
      this.rbProzent.Name = "rbProzent";
      this.rbProzent.TabStop = true;
      this.rbProzent.UseVisualStyleBackColor = true;
      // 
      // chkMengenabhaengig
      // 
      resources.ApplyResources( this.chkMengenabhaengig, "chkMengenabhaengig" );
      this.chkMengenabhaengig.Name = "chkMengenabhaengig";
      this.chkMengenabhaengig.UseVisualStyleBackColor = true;
      // 
      // chkAllProducts
      // 
      resources.ApplyResources( this.chkAllProducts, "chkAllProducts" );
      this.chkAllProducts.Name = "chkAllProducts";
      this.chkAllProducts.UseVisualStyleBackColor = true;
      // 
      // cmbProduktBasiert
      // 
      resources.ApplyResources( this.cmbProduktBasiert, "cmbProduktBasiert" );
      this.cmbProduktBasiert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbProduktBasiert.FormattingEnabled = true;
      this.cmbProduktBasiert.Items.AddRange( new object[] {
            resources.GetString("cmbProduktBasiert.Items"),
            resources.GetString("cmbProduktBasiert.Items1")} );
      this.cmbProduktBasiert.Name = "cmbProduktBasiert";
      // 
      // label3
      // 
      resources.ApplyResources( this.label3, "label3" );
      this.label3.Name = "label3";
      // 
      // tabPage4
      // 
      resources.ApplyResources( this.tabPage4, "tabPage4" );
      this.tabPage4.Controls.Add( this.cmbTage );
      this.tabPage4.Controls.Add( this.cmbFeiertage );
      this.tabPage4.Controls.Add( this.chkSaturday );
      this.tabPage4.Controls.Add( this.chkSunday );
      this.tabPage4.Controls.Add( this.chkHolidayAll );
      this.tabPage4.Name = "tabPage4";
      this.tabPage4.UseVisualStyleBackColor = true;
      // 
      // tabPage5
      // 
      resources.ApplyResources( this.tabPage5, "tabPage5" );
      this.tabPage5.Controls.Add( this.label9 );
      this.tabPage5.Controls.Add( this.label8 );
      this.tabPage5.Controls.Add( this.txtMenge );
      this.tabPage5.Controls.Add( this.label7 );
      this.tabPage5.Controls.Add( this.cmbQuantityCode );
      this.tabPage5.Controls.Add( this.label5 );
      this.tabPage5.Name = "tabPage5";
      this.tabPage5.UseVisualStyleBackColor = true;
      // 
      // label9
      // 
      resources.ApplyResources( this.label9, "label9" );
      this.label9.Name = "label9";
      // 
      // label8
      // 
      resources.ApplyResources( this.label8, "label8" );
      this.label8.Name = "label8";
      // 
      // txtMenge
      // 
      resources.ApplyResources( this.txtMenge, "txtMenge" );
      this.txtMenge.Name = "txtMenge";
      // 
      // label7
      // 
      resources.ApplyResources( this.label7, "label7" );
      this.label7.Name = "label7";
      // 
      // cmbQuantityCode
      // 
      resources.ApplyResources( this.cmbQuantityCode, "cmbQuantityCode" );
      this.cmbQuantityCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbQuantityCode.FormattingEnabled = true;
      this.cmbQuantityCode.Name = "cmbQuantityCode";
      // 
      // label5
      // 
      resources.ApplyResources( this.label5, "label5" );
      this.label5.Name = "label5";
      // 
      // button1
      // 
      resources.ApplyResources( this.button1, "button1" );
      this.button1.Name = "button1";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new System.EventHandler( this.button1_Click );
      // 
      // GebührenDetailForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.button1 );
      this.Controls.Add( this.tabControl1 );
      this.Controls.Add( this.btnSave );
      this.Controls.Add( this.btnCancel );
      this.Name = "GebührenDetailForm";
      this.tabControl1.ResumeLayout( false );
      this.tabPage1.ResumeLayout( false );
      this.tabPage1.PerformLayout();
      this.tabPage2.ResumeLayout( false );
      this.tabPage2.PerformLayout();
      this.tabPage4.ResumeLayout( false );
      this.tabPage4.PerformLayout();
      this.tabPage5.ResumeLayout( false );
      this.tabPage5.PerformLayout();
      this.ResumeLayout( false );

    }

    /// <summary>
    /// Controls on the price, day filter and quantity tabs, plus the help button; they are created
    /// in InitializeComponent.
    /// </summary>
    private TabControl tabControl1;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private TabPage tabPage4;
    private Label label4;
    private RadioButton rbFestpreis;
    private RadioButton rbProzent;
    private CheckBox chkMengenabhaengig;
    private CheckBox chkAllProducts;
    private ComboBox cmbProduktBasiert;
    private Label label3;
    private TabPage tabPage5;
    private Label label9;
    private Label label8;
    private TextBox txtMenge;
    private Label label7;
    private ComboBox cmbQuantityCode;
    private Label label5;
    private Button button1;

    /// <summary>
    /// Opens the help page for editing fees through the main window.
    /// </summary>
    private void button1_Click( object sender, EventArgs e )
    {
      Program.MainForm.OpenHelpForm( "Kassensoftware/Administrationsbereich/Stammdaten/Gebuehren/Gebuehr-bearbeiten.html" );
    }
  }
}
