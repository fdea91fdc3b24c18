/*
 * Holds the state and the control fields of a Windows Forms main window that implements
 * ProgressHandlingFormInterface and is declared as a partial class. The instance fields hold the
 * cart, the time of the last activity with a UI-thread timer, the key-press handler in use, a sync
 * timer and the culture string. A static volatile flag records whether a sync is running, and it
 * is shared by every instance and every thread. Two user32 imports and a restore constant let code
 * bring a minimized window back and raise it to the front. Most of the remaining fields reference
 * controls, grouped by a name prefix per screen; none of them is assigned here, so each stays null
 * until set.
 */
namespace BRANELOR.Kasse.Forms {
    using System;
    using System.Windows.Forms;
    using Valnezo.Controls;
    using Valnezo.Forms;
    using Valnezo;
    using BRANELOR.Kasse;
    using System.IO.Ports;
    using System.Threading;
    using QRCoder;
    using s2industries.ZUGFeRD;
    using System.Net.Mail;
    using MigraDocCore.DocumentObjectModel;
    using MigraDocCore.Rendering;
    using ProductButton = Valnezo.Controls.ProductButton2;

#pragma warning disable IDE1006

    public partial class NewMainForm : Form, ProgressHandlingFormInterface {
        /// <summary>
        /// Instance of the cart type that this form keeps. It is internal, so other classes in the
        /// same assembly can read or replace it directly. It is null until something assigns it.
        /// </summary>
        internal cart Cart;
        /// <summary>
        /// Set once when the form object is built, because field initializers run before the
        /// constructor body. Any idle time taken from it counts from construction until something
        /// writes a newer time.
        /// </summary>
        internal DateTime lastActivity = DateTime.Now;
        /// <summary>
        /// Named in full because both System.Windows.Forms and System.Threading are imported and
        /// each declares a Timer. This one raises Tick on the UI thread through the message loop,
        /// so handlers can touch controls directly. A busy UI thread delays its ticks.
        /// </summary>
        internal System.Windows.Forms.Timer lastActivityTimer;
        /// <summary>
        /// Starts null, so code that calls this handler or removes it from a KeyPress event has to
        /// allow for no handler being set. Keeping the delegate in a field lets the same instance
        /// be unsubscribed later.
        /// </summary>
        internal KeyPressEventHandler ActiveKeyPressHandler = null;
        /// <summary>
        /// Private and null until created. It is the UI-thread Timer, like lastActivityTimer, so
        /// work started from its Tick runs on the UI thread unless it is handed off.
        /// </summary>
        System.Windows.Forms.Timer syncTimer = null;
        /// <summary>
        /// Culture held as a name string rather than a CultureInfo. It is null until assigned, and
        /// new CultureInfo(null) throws ArgumentNullException.
        /// </summary>
        internal string currentCulture;
        #region windows stuff
        //Used to show minimized application when it is already running.
        //Referst user to already opened windows.
        private const int WM_SETFOCUS = 0x0007;
        /// <summary>
        /// Value 9 is the ShowWindow command that restores a minimized or maximized window to its
        /// normal size and position. It is public, so other classes can pass it to ShowWindowAsync.
        /// </summary>
        public const int SW_RESTORE = 0x0009;
        /// <summary>
        /// Posts the show-state change to the thread that owns the window and returns without
        /// waiting, so a busy target thread does not block the caller. HandleRef keeps the wrapping
        /// object alive until the native call returns. A true result only means the request was
        /// queued.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(System.Runtime.InteropServices.HandleRef hWnd, int nCmdShow);
        /// <summary>
        /// Windows can refuse a foreground change depending on which process holds the foreground;
        /// the call then returns false and the taskbar entry may flash instead. Restoring with
        /// ShowWindowAsync first and calling this afterwards raises a window that was minimized.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr WindowHandle);

        #endregion

        #region designer stuff
        /// <summary>
        /// Controls are grouped by the name prefix of their screen, for example Start, Kundenwahl
        /// or Bezahlung. The order in which the fields are declared has no effect on layout,
        /// z-order or tab order.
        /// </summary>
        private TabControl TabControl;
        private TabPage StartTab;
        private TabPage KundenwahlTab;
        /// <summary>
        /// StatusLabel, SyncProgress, AnmeldungStatusLabel, VersionLabel and the drop-down items
        /// further down are ToolStrip items, not Controls. They belong to the strip's Items
        /// collection, have no window handle and no Invoke, so other threads reach them only
        /// through the form or the strip.
        /// </summary>
        private StatusStrip StatusStrip;
        private ToolStripStatusLabel StatusLabel;
        /// <summary>
        /// The bar's Value has to stay between Minimum and Maximum (0 and 100 by default); setting
        /// a value outside that range throws ArgumentOutOfRangeException.
        /// </summary>
        private ToolStripProgressBar SyncProgress;
        private TabPage ProduktauswahlTab;
        private Panel ProduktauswahlPanel;
        private TabPage BetonmengenwahlTab;
        private TabPage ProduktsucheTab;
        /// <summary>
        /// Ten group slots plus Prev and Next, so longer lists are shown one page at a time. With
        /// 23 groups the pages hold 10, 10 and 3, and the last page fills only three of the ten
        /// slots.
        /// </summary>
        private CustomButton ProduktsucheGruppeNext;
        private CustomButton ProduktsucheGruppePrev;
        private CustomButton ProduktsucheGruppe10;
        private CustomButton ProduktsucheGruppe9;
        private CustomButton ProduktsucheGruppe8;
        private CustomButton ProduktsucheGruppe7;
        private CustomButton ProduktsucheGruppe6;
        private CustomButton ProduktsucheGruppe5;
        private CustomButton ProduktsucheGruppe4;
        private CustomButton ProduktsucheGruppe3;
        private CustomButton ProduktsucheGruppe2;
        private CustomButton ProduktsucheGruppe1;
        private Label ProduktsucheLabel;
        private TabPage AnmeldungTab;
        private Label AnmeldungFehlerLabel;
        private ToolStripStatusLabel AnmeldungStatusLabel;
        private TabPage UnterschriftTab;
        private Label UnterschriftErrorLabel;
        private Label UnterschriftHeadlineLabel;
        private TabPage BezahlungTab;
        private Panel BezahlungPanel;
        private Label BezahlungReferenzLabel;
        /// <summary>
        /// Five preset reference buttons sit beside the BezahlungReferenz entry field. They are
        /// declared from 5 down to 1, which has no bearing on where they appear.
        /// </summary>
        private CustomButton BezahlungReferenz5;
        private CustomButton BezahlungReferenz4;
        private CustomButton BezahlungReferenz3;
        private CustomButton BezahlungReferenz2;
        private CustomButton BezahlungReferenz1;
        private MengeField BezahlungReferenz;
        private TabPage KassenbonTab;
        private CustomButton KassenbonPrintCopy;
        private CustomButton KassenbonPrint;
        private CustomButton KassenbonNext;
        private CustomButton KassenbonPrev;
        private CustomButton KassenbonDruckerEinstellungen;
        private TabPage LieferscheinTab;
        private CustomButton LieferscheinDruckerEinstellungen;
        private CustomButton LieferscheinPrint;
        private CustomButton LieferscheinPrintCopy;
        private CustomButton KassenbonSkipPrint;
        private TabPage MengenwahlTab;
        /// <summary>
        /// A FlowLayoutPanel places its children one after another and wraps them. A hidden child
        /// takes no space, so the following ones move up into its place.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        private CustomButton BezahlungBar;
        private CustomButton BezahlungKarte;
        private CustomButton BezahlungRechnung;
        private TabPage KartenzahlungTab;
        private Label IntermediateStatus;
        /// <summary>
        /// A split button has a text part and an arrow part. Clicking the text raises ButtonClick,
        /// while the arrow opens DropDownItems, so the two parts react through different events.
        /// </summary>
        private ToolStripSplitButton AdministrationÖffnen;
        private CustomButton LieferscheinSkip;
        /// <summary>
        /// Every screen repeats its own Footer and Logo PictureBox under its prefix. They are
        /// separate instances, so an image set on one does not reach the others.
        /// </summary>
        private PictureBox StartFooter;
        private PictureBox KundenwahlFooter;
        private PictureBox BetonmengenwahlFooter;
        private PictureBox ProduktsucheFooter;
        private PictureBox AnmeldungFooter;
        private PictureBox UnterschriftFooter;
        private PictureBox BezahlungFooter;
        private PictureBox KassenbonFooter;
        private PictureBox LieferscheinFooter;
        private PictureBox MengenwahlFooter;
        private PictureBox KartenzahlungFooter;
        private PictureBox StartLogo;
        private PictureBox KundewahlLogo;
        private PictureBox ProduktauswahlLogo;
        private PictureBox BetonmengenwahlLogo;
        private PictureBox ProduktsucheLogo;
        private PictureBox ProduktauswahlFooter;
        private PictureBox AnmeldungLogo;
        private PictureBox UnterschriftLogo;
        private PictureBox BezahlungLogo;
        private PictureBox KassenbonLogo;
        private PictureBox LieferscheinLogo;
        private PictureBox MengenwahlLogo;
        private PictureBox KartenzahlungLogo;
        private Panel StartHintegrundPanel;
        /// <summary>
        /// The Start actions are PictureBoxes, not buttons. A PictureBox raises Click but cannot
        /// take keyboard focus, so these react to mouse or touch and never to Enter or Space.
        /// </summary>
        private PictureBox StartAusschaltenButton;
        private PictureBox StartAbmeldungButton;
        private PictureBox StartKundenverwaltuingButton;
        private PictureBox StartAdminButton;
        private PictureBox StartGastkaufButton;
        private PictureBox StartKundenkontoButton;
        private Panel BetonmengenwahlBackground;
        /// <summary>
        /// The five sizes are declared in the order XS, S, XL, L, M; that order changes nothing
        /// about their position or behavior.
        /// </summary>
        private CustomButton BetonmengenwahlWasserXS;
        private CustomButton BetonmengenwahlWasserS;
        private CustomButton BetonmengenwahlWasserXL;
        private CustomButton BetonmengenwahlWasserL;
        private CustomButton BetonmengenwahlWasserM;
        private CustomButton BetonmengenwahlPortionenBestätigen;
        private CustomButton BetonmengenwahlVariabel;
        private CustomButton BetonmengenwahlEinePortion;
        private CustomButton BetonmengenwahlPortionswahl;
        private Label BetonmengenwahlPortionenLabelGröße;
        private Label BetonmengenwahlPortionenLabel;
        private Label BetonmengenwahlPortionen;
        private CustomButton BetonmengenwahlMore;
        private CustomButton BetonmengenwahlLess;
        private Label BetonmengenwahlMengeWarning;
        private Label BetonmengenwahlHeadline;
        private Label BetonmengenwahlWeightLabel;
        private MengeField BetonmengenwahlText;
        /// <summary>
        /// Eleven keys: the digits 0 to 9 plus a 00 key. The Mengenwahl and Produktauswahl pads
        /// further down repeat the same set as separate instances.
        /// </summary>
        private CustomButton BetonmengenwahlNumPad9;
        private CustomButton BetonmengenwahlNumPad8;
        private CustomButton BetonmengenwahlNumPad7;
        private CustomButton BetonmengenwahlNumPad6;
        private CustomButton BetonmengenwahlNumPad5;
        private CustomButton BetonmengenwahlNumPad4;
        private CustomButton BetonmengenwahlNumPad3;
        private CustomButton BetonmengenwahlNumPad2;
        private CustomButton BetonmengenwahlNumPad1;
        private CustomButton BetonmengenwahlNumPad0;
        private CustomButton BetonmengenwahlNumPad00;
        private Panel KundenwahlHintergrundPanel;
        private Label KundensucheTitel;
        private PinField KundenwahlPinTextBox;
        private CustomButton KundenwahlClrButton;
        /// <summary>
        /// Unlike the other Kundenwahl controls, these three buttons are public, so code outside
        /// this assembly that holds a form reference can reach and change them.
        /// </summary>
        public CustomButton KundenwahlKundeSuchenButton;
        public CustomButton KundenwahlBestätigenButton;
        public CustomButton KundenwahlAndererKundeButton;
        private Label KundenwahlErrorLabel;
        private Label KundenwahlPinLabel;
        private Label KundenwahlKundennameLabel;
        private Label KundenwahlKundennummerLabel;
        private CustomerNumberField KundenwahlKundennummerTextBox;
        private CustomButton Kundenwahl9Button;
        private CustomButton Kundenwahl8Button;
        private CustomButton Kundenwahl7Button;
        private CustomButton Kundenwahl6Button;
        private CustomButton Kundenwahl5Button;
        private CustomButton Kundenwahl4Button;
        private CustomButton Kundenwahl3Button;
        private CustomButton Kundenwahl2Button;
        private CustomButton Kundenwahl1Button;
        private CustomButton Kundenwahl0Button;
        private TabPage KundensucheTab;
        private Panel KundensucheHintergrund;
        private CustomButton KundensucheNext;
        private CustomButton KundensuchePrev;
        /// <summary>
        /// Six result slots with Prev and Next paging; 14 matches fill pages of 6, 6 and 2.
        /// </summary>
        private CustomButton KundensucheResult6;
        private CustomButton KundensucheResult5;
        private CustomButton KundensucheResult4;
        private CustomButton KundensucheResult3;
        private CustomButton KundensucheResult2;
        private CustomButton KundensucheResult1;
        private MengeField KundensucheNameText;
        private PictureBox KundensucheLogo;
        private PictureBox KundensucheFooter;
        private Label KundenwahlFehler;
        private Panel MengenwahlHintergrund;
        private Label MengenwahlTitel;
        private CustomButton MengenwahlWeiter;
        private Label MengenwahlEinheit;
        private MengeField MengenwahlText;
        private CustomButton MengenwahlNum9;
        private CustomButton MengenwahlNum8;
        private CustomButton MengenwahlNum7;
        private CustomButton MengenwahlNum6;
        private CustomButton MengenwahlNum5;
        private CustomButton MengenwahlNum4;
        private CustomButton MengenwahlNum3;
        private CustomButton MengenwahlNum2;
        private CustomButton MengenwahlNum1;
        private CustomButton MengenwahlNum0;
        private CustomButton MengenwahlNum00;
        private Panel ProduktwahlHintergrund;
        private Label ProduktwahlTitel;
        private CustomerNumberField ProduktauswahlText;
        private CustomButton ProduktauswahlEmpty;
        private CustomButton ProduktauswahlNumpadClr;
        private CustomButton ProduktauswahlNumpadPrice;
        private CustomButton ProduktauswahlNumpadTimes;
        private CustomButton ProduktauswahlNumpadPercent;
        /// <summary>
        /// A plain TextBox, unlike the custom fields around it, so it accepts typing and clipboard
        /// paste unless ReadOnly is set.
        /// </summary>
        private TextBox ProduktauswahlResult;
        private CustomButton ProduktauswahlSearch;
        private CustomButton ProduktauswahlNumpad9;
        private CustomButton ProduktauswahlNumpad8;
        private CustomButton ProduktauswahlNumpad7;
        private CustomButton ProduktauswahlNumpad6;
        private CustomButton ProduktauswahlNumpad5;
        private CustomButton ProduktauswahlNumpad4;
        private CustomButton ProduktauswahlNumpad3;
        private CustomButton ProduktauswahlNumpad2;
        private CustomButton ProduktauswahlNumpad1;
        private CustomButton ProduktauswahlNumpad0;
        private CustomButton ProduktauswahlNumpadKomma;
        private CustomButton ProduktauswahlEnter;
        private PictureBox KundenwahlAbbruch;
        private PictureBox ProduktauswahlAbbruch;
        private PictureBox BetonmengenwahlAbbruch;
        private PictureBox KundensucheAbbruch;
        private Label KundensucheHeadline;
        private PictureBox ProduktsucheAbbruch;
        private PictureBox BezahlungAbbruch;
        private PictureBox MengenwahlAbbruch;
        private PictureBox KartenzahlungZurück;
        /// <summary>
        /// Each screen that needs one declares its own Keyboard instance, so each instance carries
        /// its own events and settings.
        /// </summary>
        private Keyboard KundensucheKeyboard;
        private Keyboard BezahlungKeyboard;
        private Panel KartenzahlungHintergrund;
        private CustomButton KartenzahlungRetry;
        private CustomButton KartenzahlungAbort;
        private CustomButton KartenzahlungHinweis;
        private Panel AnmeldungHintergrund;
        private CustomButton AnmeldungButton0;
        private CustomButton AnmeldungButton1;
        private CustomButton AnmeldungButton2;
        private CustomButton AnmeldungButton3;
        private CustomButton AnmeldungButton4;
        private CustomButton AnmeldungButton5;
        private CustomButton AnmeldungButton6;
        private CustomButton AnmeldungButton7;
        private CustomButton AnmeldungButton8;
        private CustomButton AnmeldungButton9;
        private PinField AnmeldungNutzerFeld;
        private PinField AnmeldungPinFeld;
        private Panel ProduktsucheWarenkorbPanel;
        private CustomButton ProduktsucheStorno;
        private CustomButton ProduktsucheKasse;
        private CustomButton ProduktsucheZwischensumme;
        /// <summary>
        /// WebBrowser hosts the Internet Explorer engine and renders HTML on the STA UI thread.
        /// Content set through DocumentText loads asynchronously, so Document is not ready until
        /// DocumentCompleted fires.
        /// </summary>
        private WebBrowser ProduktsucheBon;
        private Panel ProduktauswahlWarenkorbPanel;
        private WebBrowser ProduktauswahlWarenkorb;
        private CustomButton ProduktauswahlStorno;
        private CustomButton ProduktauswahlKasse;
        private CustomButton ProduktauswahlZwischensumme;
        private WebBrowser BezahlungBon;
        private Panel ProduktsucheMiddlePanel;
        private CustomButton ProduktsucheProduktNext;
        private CustomButton ProduktsucheProduktPrev;
        /// <summary>
        /// ProductButton resolves to Valnezo.Controls.ProductButton2 through the using alias, so
        /// changing the alias changes the type of all six slots. They are declared in the order 6,
        /// 3, 5, 2, 4, 1, which does not affect their place on screen.
        /// </summary>
        private ProductButton ProduktsucheProdukt6;
        private ProductButton ProduktsucheProdukt3;
        private ProductButton ProduktsucheProdukt5;
        private ProductButton ProduktsucheProdukt2;
        private ProductButton ProduktsucheProdukt4;
        private ProductButton ProduktsucheProdukt1;
        private MengeField ProduktsucheText;
        private Keyboard ProduktsucheKeyboard;
        /// <summary>
        /// A TabPage like the others, but its name has no Tab suffix.
        /// </summary>
        private TabPage LadungswarnungHinweis;
        private Panel LadungswarnungHintergrundPanel;
        private CustomButton LadungswarnungAbbruch;
        private CustomButton LadungswarnungWeiter;
        private PictureBox LadungswarnungFooter;
        private PictureBox LadungswarnungLogo;
        private Label LadungswarnungLabel;
        private PictureBox LadungswarnungBild;
        private CustomButton BetonmengenwahlVerzögererJa;
        private CustomButton BetonmengenwahlVerzögererNein;
        private Label BetonmengenwahlVerzögererLabel;
        private ToolStripStatusLabel VersionLabel;
        private PictureBox CeskeLanguageButton;
        private PictureBox GermanLanguageButton;
        private PictureBox EnglishLanguageButton;
        private ToolStripDropDownButton ShutdownButton;
        private CustomButton KassenbonEmail;
        private CustomButton LieferscheinEmail;
        private TabPage KundenadresseTab;
        private PictureBox KundenadresseAbbruch;
        private PictureBox KundenadresseFooter;
        private Panel panel1;
        private Keyboard KundenadresseKeyboard;
        private FlowLayoutPanel flowLayoutPanel2;
        private CustomButton KundenadresseWeiter;
        private Label KundenadresseHeadline;
        private MengeField KundenadresseValue;
        private PictureBox KundenadresseLogo;
        /// <summary>
        /// The three Gebühren pages each declare the same set: Prev, Next, two FlowLayoutPanels and
        /// a forward button, which is called Continue on two pages and Weiter on Gebühren2Tab.
        /// </summary>
        private TabPage GebührenTab;
        private PictureBox GebührenAbbruch;
        private PictureBox GebührenFooter;
        private Panel GebührenPanel;
        private CustomButton GebührenNext;
        private FlowLayoutPanel flowLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel3;
        private CustomButton GebührenContinue;
        private CustomButton GebührenPrev;
        private PictureBox GebührenLogo;
        private TabPage Gebühren2Tab;
        private PictureBox Gebühren2Footer;
        private Panel Gebühren2Panel;
        private CustomButton Gebühren2Next;
        private FlowLayoutPanel flowLayoutPanel5;
        private FlowLayoutPanel flowLayoutPanel6;
        private CustomButton Gebühren2Weiter;
        private CustomButton Gebühren2Prev;
        private PictureBox Gebühren2Logo;
        private TabPage BetonGebührenTab;
        private PictureBox BetonGebührenFooter;
        private Panel BetonGebührenPanel;
        private CustomButton BetonGebührenNext;
        private FlowLayoutPanel flowLayoutPanel7;
        private FlowLayoutPanel flowLayoutPanel8;
        private CustomButton BetonGebührenContinue;
        private CustomButton BetonGebührenPrev;
        private PictureBox BetonGebührenLogo;
        private TabPage KennzeichenTab;
        private PictureBox KennzeichenAbbruch;
        private PictureBox KennzeichenFooter;
        private Panel KennzeichenPanel;
        private CustomButton KennzeichenContinue;
        private Keyboard KennzeichenKeyboard;
        private Label KennzeichenLabel;
        private CustomButton KennzeichenKennzeichen5;
        private CustomButton KennzeichenKennzeichen4;
        private CustomButton KennzeichenKennzeichen3;
        private CustomButton KennzeichenKennzeichen2;
        private CustomButton KennzeichenKennzeichen1;
        private MengeField KennzeichenValue;
        private PictureBox KennzeichenLogo;
        private CustomButton BezahlungPrev;
        private CustomButton BezahlungNext;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        /// <summary>
        /// OfficeTab uses standard Windows Forms inputs (NumericUpDown, RadioButton, CheckBox,
        /// TextBox and Button) rather than the CustomButton and field controls of the other
        /// screens.
        /// </summary>
        private TabPage OfficeTab;
        private PictureBox OfficeLogo2;
        private Label OfficeProduktListeUeberschrift;
        private FlowLayoutPanel OfficeProduktListe;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private PictureBox OfficeLogo;
        /// <summary>
        /// NumericUpDown keeps Value as a decimal limited to Minimum and Maximum. Typed input is
        /// clamped to that range, but setting Value outside it in code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private NumericUpDown OfficePortionszahl;
        private Label OfficePortionszahlLabel;
        private Label OfficeMengeUnit;
        private NumericUpDown OfficeMenge;
        private Label OfficeMengeLabel;
        private Label OfficeWassergehaltLabel;
        private Label OfficePortionsGewichtUnit;
        private NumericUpDown OfficePortionsGewicht;
        private Label OfficePortionsGewichtLabel;
        private Label OfficePortionsVolumenUnit;
        private NumericUpDown OfficePortionsVolumen;
        private Label OfficePortionsVolumenLabel;
        /// <summary>
        /// Radio buttons turn each other off only among siblings of the same parent. The three
        /// OfficePortionenArt buttons form a set apart from these five only when
        /// OfficePortionenGroup is their parent.
        /// </summary>
        private RadioButton OfficeWassergehalt15;
        private RadioButton OfficeWassergehalt10;
        private RadioButton OfficeWassergehalt0;
        private RadioButton OfficeWassergehaltMinus10;
        private RadioButton OfficeWassergehaltMinus15;
        private FlowLayoutPanel OfficeAddtitivListe;
        private Label OfficeAddtitivListeLabel;
        private CheckBox OfficeAddAddtitiv;
        private CheckBox checkBox2;
        private System.Windows.Forms.Button OfficeCreateButton;
        private GroupBox OfficePortionenGroup;
        private RadioButton OfficePortionenArtManually;
        private RadioButton OfficePortionenArtVariabel;
        private RadioButton OfficePortionenArtAtOnce;
        private System.Windows.Forms.Button OfficeAdminButton;
        private System.Windows.Forms.Button OfficePrintButton;
        private Label OfficeKennzeichenLabel;
        private TextBox OfficeReferenz;
        private Label OfficeReferenzLabel;
        private TextBox OfficeKennzeichen;
        /// <summary>
        /// Both are ToolStrip items, so a worker thread that reports a sync result has to marshal
        /// the update through the form, for example with BeginInvoke.
        /// </summary>
        private ToolStripDropDownButton syncResultIcon;
        private ToolStripStatusLabel syncResult;
        private TabPage WarenkorbTab;
        private PictureBox WarenkorbFooter;
        private PictureBox WarenkorbLogo;
        private Panel WarenkorbHintergrund;
        private Label WarenkorbÜberschrift;
        /// <summary>
        /// Another WebBrowser, with the same DocumentText and DocumentCompleted timing as the ones
        /// above.
        /// </summary>
        private WebBrowser WarenkorbBrowser;
        private CustomButton ProduktauswahlShowCart;
        private CustomButton ProduktsucheShowCart;
        private CustomButton BezahlungShowCart;
        private CustomButton WarenkorbReturn;
        private ToolStripDropDownButton toolStripDropDownButton1;
        /// <summary>
        /// Public, unlike the other status strip items, so code outside the form can set its image
        /// or text. It is a ToolStrip item, so that has to happen on the UI thread.
        /// </summary>
        public ToolStripStatusLabel machineWarningErrorIcon;
        #endregion designer stuff


        /// <summary>
        /// Static, so a single flag is shared by every NewMainForm instance and by every thread.
        /// Volatile makes each read see the latest write, but it does not join a test and a set
        /// into one atomic step.
        /// </summary>
        private static volatile bool syncing;

        
    }

	
}
