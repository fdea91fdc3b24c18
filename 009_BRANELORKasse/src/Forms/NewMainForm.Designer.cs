namespace BRANELOR.Kasse.Forms
{
    partial class NewMainForm
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.TabControl = new BRANELOR.Kasse.Forms.ScreenTabControl();
            this.StatusStrip = new System.Windows.Forms.StatusStrip();
            this.AdministrationÖffnen = new System.Windows.Forms.ToolStripSplitButton();
            this.AnmeldungStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.SyncProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.syncResultIcon = new System.Windows.Forms.ToolStripDropDownButton();
            this.syncResult = new System.Windows.Forms.ToolStripStatusLabel();
            this.machineWarningErrorIcon = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.VersionLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ShutdownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.AnmeldungTab = new System.Windows.Forms.TabPage();
            this.AnmeldungLogo = new System.Windows.Forms.PictureBox();
            this.AnmeldungFehlerLabel = new System.Windows.Forms.Label();
            this.AnmeldungHintergrund = new System.Windows.Forms.Panel();
            this.AnmeldungNutzerFeld = new Valnezo.Controls.PinField();
            this.AnmeldungPinFeld = new Valnezo.Controls.PinField();
            this.AnmeldungButton1 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton2 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton3 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton4 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton5 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton6 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton7 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton8 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton9 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton0 = new Valnezo.Controls.CustomButton();
            this.AnmeldungFooter = new System.Windows.Forms.PictureBox();
            this.StartTab = new System.Windows.Forms.TabPage();
            this.StartLogo = new System.Windows.Forms.PictureBox();
            this.GermanLanguageButton = new System.Windows.Forms.PictureBox();
            this.EnglishLanguageButton = new System.Windows.Forms.PictureBox();
            this.CeskeLanguageButton = new System.Windows.Forms.PictureBox();
            this.StartHintegrundPanel = new System.Windows.Forms.Panel();
            this.StartKundenkontoButton = new System.Windows.Forms.PictureBox();
            this.StartGastkaufButton = new System.Windows.Forms.PictureBox();
            this.StartKundenverwaltuingButton = new System.Windows.Forms.PictureBox();
            this.StartAdminButton = new System.Windows.Forms.PictureBox();
            this.StartAbmeldungButton = new System.Windows.Forms.PictureBox();
            this.StartAusschaltenButton = new System.Windows.Forms.PictureBox();
            this.StartFooter = new System.Windows.Forms.PictureBox();
            this.KundenwahlTab = new System.Windows.Forms.TabPage();
            this.KundewahlLogo = new System.Windows.Forms.PictureBox();
            this.KundensucheTitel = new System.Windows.Forms.Label();
            this.KundenwahlAbbruch = new System.Windows.Forms.PictureBox();
            this.KundenwahlHintergrundPanel = new System.Windows.Forms.Panel();
            this.KundenwahlKundennummerLabel = new System.Windows.Forms.Label();
            this.KundenwahlKundennummerTextBox = new Valnezo.Controls.CustomerNumberField();
            this.KundenwahlKundennameLabel = new System.Windows.Forms.Label();
            this.KundenwahlPinLabel = new System.Windows.Forms.Label();
            this.KundenwahlPinTextBox = new Valnezo.Controls.PinField();
            this.KundenwahlErrorLabel = new System.Windows.Forms.Label();
            this.KundenwahlFehler = new System.Windows.Forms.Label();
            this.KundenwahlKundeSuchenButton = new Valnezo.Controls.CustomButton();
            this.KundenwahlAndererKundeButton = new Valnezo.Controls.CustomButton();
            this.KundenwahlBestätigenButton = new Valnezo.Controls.CustomButton();
            this.Kundenwahl7Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl8Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl9Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl4Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl5Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl6Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl1Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl2Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl3Button = new Valnezo.Controls.CustomButton();
            this.Kundenwahl0Button = new Valnezo.Controls.CustomButton();
            this.KundenwahlClrButton = new Valnezo.Controls.CustomButton();
            this.KundenwahlFooter = new System.Windows.Forms.PictureBox();
            this.KundensucheTab = new System.Windows.Forms.TabPage();
            this.KundensucheLogo = new System.Windows.Forms.PictureBox();
            this.KundensucheHeadline = new System.Windows.Forms.Label();
            this.KundensucheAbbruch = new System.Windows.Forms.PictureBox();
            this.KundensucheHintergrund = new System.Windows.Forms.Panel();
            this.KundensucheNameText = new Valnezo.Controls.MengeField();
            this.KundensuchePrev = new Valnezo.Controls.CustomButton();
            this.KundensucheResult1 = new Valnezo.Controls.CustomButton();
            this.KundensucheResult2 = new Valnezo.Controls.CustomButton();
            this.KundensucheResult3 = new Valnezo.Controls.CustomButton();
            this.KundensucheResult4 = new Valnezo.Controls.CustomButton();
            this.KundensucheResult5 = new Valnezo.Controls.CustomButton();
            this.KundensucheResult6 = new Valnezo.Controls.CustomButton();
            this.KundensucheNext = new Valnezo.Controls.CustomButton();
            this.KundensucheKeyboard = new Valnezo.Controls.Keyboard();
            this.KundensucheFooter = new System.Windows.Forms.PictureBox();
            this.ProduktauswahlTab = new System.Windows.Forms.TabPage();
            this.ProduktauswahlLogo = new System.Windows.Forms.PictureBox();
            this.ProduktauswahlAbbruch = new System.Windows.Forms.PictureBox();
            this.ProduktauswahlPanel = new System.Windows.Forms.Panel();
            this.ProduktwahlHintergrund = new System.Windows.Forms.Panel();
            this.ProduktwahlTitel = new System.Windows.Forms.Label();
            this.ProduktauswahlText = new Valnezo.Controls.CustomerNumberField();
            this.ProduktauswahlResult = new System.Windows.Forms.TextBox();
            this.ProduktauswahlNumpad7 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad8 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad9 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpadClr = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad4 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad5 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad6 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpadTimes = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad1 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad2 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad3 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpadPercent = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpad0 = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpadKomma = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlEmpty = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlNumpadPrice = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlSearch = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlEnter = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlWarenkorbPanel = new System.Windows.Forms.Panel();
            this.ProduktauswahlWarenkorb = new System.Windows.Forms.WebBrowser();
            this.ProduktauswahlZwischensumme = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlStorno = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlShowCart = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlKasse = new Valnezo.Controls.CustomButton();
            this.ProduktauswahlFooter = new System.Windows.Forms.PictureBox();
            this.ProduktsucheTab = new System.Windows.Forms.TabPage();
            this.ProduktsucheLogo = new System.Windows.Forms.PictureBox();
            this.ProduktsucheLabel = new System.Windows.Forms.Label();
            this.ProduktsucheAbbruch = new System.Windows.Forms.PictureBox();
            this.ProduktsucheGruppePrev = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe1 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe2 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe3 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe4 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe5 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe6 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe7 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe8 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe9 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppe10 = new Valnezo.Controls.CustomButton();
            this.ProduktsucheGruppeNext = new Valnezo.Controls.CustomButton();
            this.ProduktsucheMiddlePanel = new System.Windows.Forms.Panel();
            this.ProduktsucheProduktPrev = new Valnezo.Controls.CustomButton();
            this.ProduktsucheProdukt1 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProdukt2 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProdukt3 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProdukt4 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProdukt5 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProdukt6 = new Valnezo.Controls.ProductButton2();
            this.ProduktsucheProduktNext = new Valnezo.Controls.CustomButton();
            this.ProduktsucheText = new Valnezo.Controls.MengeField();
            this.ProduktsucheKeyboard = new Valnezo.Controls.Keyboard();
            this.ProduktsucheWarenkorbPanel = new System.Windows.Forms.Panel();
            this.ProduktsucheBon = new System.Windows.Forms.WebBrowser();
            this.ProduktsucheZwischensumme = new Valnezo.Controls.CustomButton();
            this.ProduktsucheStorno = new Valnezo.Controls.CustomButton();
            this.ProduktsucheShowCart = new Valnezo.Controls.CustomButton();
            this.ProduktsucheKasse = new Valnezo.Controls.CustomButton();
            this.ProduktsucheFooter = new System.Windows.Forms.PictureBox();
            this.BetonmengenwahlTab = new System.Windows.Forms.TabPage();
            this.BetonmengenwahlLogo = new System.Windows.Forms.PictureBox();
            this.BetonmengenwahlAbbruch = new System.Windows.Forms.PictureBox();
            this.BetonmengenwahlBackground = new System.Windows.Forms.Panel();
            this.BetonmengenwahlHeadline = new System.Windows.Forms.Label();
            this.BetonmengenwahlText = new Valnezo.Controls.MengeField();
            this.BetonmengenwahlWeightLabel = new System.Windows.Forms.Label();
            this.BetonmengenwahlMengeWarning = new System.Windows.Forms.Label();
            this.BetonmengenwahlNumPad7 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad8 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad9 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad4 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad5 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad6 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad1 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad2 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad3 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad0 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlNumPad00 = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlWasserXS = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlWasserS = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlWasserM = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlWasserL = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlWasserXL = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlEinePortion = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlPortionswahl = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlVariabel = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlPortionenLabel = new System.Windows.Forms.Label();
            this.BetonmengenwahlLess = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlPortionen = new System.Windows.Forms.Label();
            this.BetonmengenwahlMore = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlPortionenLabelGröße = new System.Windows.Forms.Label();
            this.BetonmengenwahlPortionenBestätigen = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlVerzögererLabel = new System.Windows.Forms.Label();
            this.BetonmengenwahlVerzögererJa = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlVerzögererNein = new Valnezo.Controls.CustomButton();
            this.BetonmengenwahlFooter = new System.Windows.Forms.PictureBox();
            this.MengenwahlTab = new System.Windows.Forms.TabPage();
            this.MengenwahlLogo = new System.Windows.Forms.PictureBox();
            this.MengenwahlAbbruch = new System.Windows.Forms.PictureBox();
            this.MengenwahlHintergrund = new System.Windows.Forms.Panel();
            this.MengenwahlTitel = new System.Windows.Forms.Label();
            this.MengenwahlText = new Valnezo.Controls.MengeField();
            this.MengenwahlEinheit = new System.Windows.Forms.Label();
            this.MengenwahlNum7 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum8 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum9 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum4 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum5 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum6 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum1 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum2 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum3 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum0 = new Valnezo.Controls.CustomButton();
            this.MengenwahlNum00 = new Valnezo.Controls.CustomButton();
            this.MengenwahlWeiter = new Valnezo.Controls.CustomButton();
            this.MengenwahlFooter = new System.Windows.Forms.PictureBox();
            this.UnterschriftTab = new System.Windows.Forms.TabPage();
            this.UnterschriftLogo = new System.Windows.Forms.PictureBox();
            this.UnterschriftHeadlineLabel = new System.Windows.Forms.Label();
            this.UnterschriftErrorLabel = new System.Windows.Forms.Label();
            this.UnterschriftFooter = new System.Windows.Forms.PictureBox();
            this.BezahlungTab = new System.Windows.Forms.TabPage();
            this.BezahlungLogo = new System.Windows.Forms.PictureBox();
            this.BezahlungAbbruch = new System.Windows.Forms.PictureBox();
            this.BezahlungPanel = new System.Windows.Forms.Panel();
            this.BezahlungReferenzLabel = new System.Windows.Forms.Label();
            this.BezahlungReferenz = new Valnezo.Controls.MengeField();
            this.BezahlungPrev = new Valnezo.Controls.CustomButton();
            this.BezahlungReferenz1 = new Valnezo.Controls.CustomButton();
            this.BezahlungReferenz2 = new Valnezo.Controls.CustomButton();
            this.BezahlungReferenz3 = new Valnezo.Controls.CustomButton();
            this.BezahlungReferenz4 = new Valnezo.Controls.CustomButton();
            this.BezahlungReferenz5 = new Valnezo.Controls.CustomButton();
            this.BezahlungNext = new Valnezo.Controls.CustomButton();
            this.BezahlungKeyboard = new Valnezo.Controls.Keyboard();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.BezahlungBar = new Valnezo.Controls.CustomButton();
            this.BezahlungKarte = new Valnezo.Controls.CustomButton();
            this.BezahlungRechnung = new Valnezo.Controls.CustomButton();
            this.BezahlungBon = new System.Windows.Forms.WebBrowser();
            this.BezahlungShowCart = new Valnezo.Controls.CustomButton();
            this.BezahlungFooter = new System.Windows.Forms.PictureBox();
            this.KassenbonTab = new System.Windows.Forms.TabPage();
            this.KassenbonLogo = new System.Windows.Forms.PictureBox();
            this.KassenbonPrint = new Valnezo.Controls.CustomButton();
            this.KassenbonPrintCopy = new Valnezo.Controls.CustomButton();
            this.KassenbonSkipPrint = new Valnezo.Controls.CustomButton();
            this.KassenbonEmail = new Valnezo.Controls.CustomButton();
            this.KassenbonDruckerEinstellungen = new Valnezo.Controls.CustomButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.KassenbonPrev = new Valnezo.Controls.CustomButton();
            this.KassenbonNext = new Valnezo.Controls.CustomButton();
            this.KassenbonFooter = new System.Windows.Forms.PictureBox();
            this.LieferscheinTab = new System.Windows.Forms.TabPage();
            this.LieferscheinLogo = new System.Windows.Forms.PictureBox();
            this.LieferscheinPrint = new Valnezo.Controls.CustomButton();
            this.LieferscheinPrintCopy = new Valnezo.Controls.CustomButton();
            this.LieferscheinSkip = new Valnezo.Controls.CustomButton();
            this.LieferscheinEmail = new Valnezo.Controls.CustomButton();
            this.LieferscheinDruckerEinstellungen = new Valnezo.Controls.CustomButton();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.LieferscheinFooter = new System.Windows.Forms.PictureBox();
            this.KartenzahlungTab = new System.Windows.Forms.TabPage();
            this.KartenzahlungLogo = new System.Windows.Forms.PictureBox();
            this.KartenzahlungZurück = new System.Windows.Forms.PictureBox();
            this.KartenzahlungHintergrund = new System.Windows.Forms.Panel();
            this.KartenzahlungHinweis = new Valnezo.Controls.CustomButton();
            this.IntermediateStatus = new System.Windows.Forms.Label();
            this.KartenzahlungRetry = new Valnezo.Controls.CustomButton();
            this.KartenzahlungAbort = new Valnezo.Controls.CustomButton();
            this.KartenzahlungFooter = new System.Windows.Forms.PictureBox();
            this.LadungswarnungHinweis = new System.Windows.Forms.TabPage();
            this.LadungswarnungLogo = new System.Windows.Forms.PictureBox();
            this.LadungswarnungHintergrundPanel = new System.Windows.Forms.Panel();
            this.LadungswarnungBild = new System.Windows.Forms.PictureBox();
            this.LadungswarnungLabel = new System.Windows.Forms.Label();
            this.LadungswarnungAbbruch = new Valnezo.Controls.CustomButton();
            this.LadungswarnungWeiter = new Valnezo.Controls.CustomButton();
            this.LadungswarnungFooter = new System.Windows.Forms.PictureBox();
            this.KundenadresseTab = new System.Windows.Forms.TabPage();
            this.KundenadresseLogo = new System.Windows.Forms.PictureBox();
            this.KundenadresseAbbruch = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.KundenadresseHeadline = new System.Windows.Forms.Label();
            this.KundenadresseValue = new Valnezo.Controls.MengeField();
            this.KundenadresseKeyboard = new Valnezo.Controls.Keyboard();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.KundenadresseWeiter = new Valnezo.Controls.CustomButton();
            this.KundenadresseFooter = new System.Windows.Forms.PictureBox();
            this.GebührenTab = new System.Windows.Forms.TabPage();
            this.GebührenLogo = new System.Windows.Forms.PictureBox();
            this.GebührenAbbruch = new System.Windows.Forms.PictureBox();
            this.GebührenPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.GebührenPrev = new Valnezo.Controls.CustomButton();
            this.GebührenNext = new Valnezo.Controls.CustomButton();
            this.GebührenContinue = new Valnezo.Controls.CustomButton();
            this.GebührenFooter = new System.Windows.Forms.PictureBox();
            this.Gebühren2Tab = new System.Windows.Forms.TabPage();
            this.Gebühren2Logo = new System.Windows.Forms.PictureBox();
            this.Gebühren2Panel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.Gebühren2Prev = new Valnezo.Controls.CustomButton();
            this.Gebühren2Next = new Valnezo.Controls.CustomButton();
            this.Gebühren2Weiter = new Valnezo.Controls.CustomButton();
            this.Gebühren2Footer = new System.Windows.Forms.PictureBox();
            this.BetonGebührenTab = new System.Windows.Forms.TabPage();
            this.BetonGebührenLogo = new System.Windows.Forms.PictureBox();
            this.BetonGebührenPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.BetonGebührenPrev = new Valnezo.Controls.CustomButton();
            this.BetonGebührenNext = new Valnezo.Controls.CustomButton();
            this.BetonGebührenContinue = new Valnezo.Controls.CustomButton();
            this.BetonGebührenFooter = new System.Windows.Forms.PictureBox();
            this.KennzeichenTab = new System.Windows.Forms.TabPage();
            this.KennzeichenLogo = new System.Windows.Forms.PictureBox();
            this.KennzeichenAbbruch = new System.Windows.Forms.PictureBox();
            this.KennzeichenPanel = new System.Windows.Forms.Panel();
            this.KennzeichenLabel = new System.Windows.Forms.Label();
            this.KennzeichenValue = new Valnezo.Controls.MengeField();
            this.KennzeichenKennzeichen1 = new Valnezo.Controls.CustomButton();
            this.KennzeichenKennzeichen2 = new Valnezo.Controls.CustomButton();
            this.KennzeichenKennzeichen3 = new Valnezo.Controls.CustomButton();
            this.KennzeichenKennzeichen4 = new Valnezo.Controls.CustomButton();
            this.KennzeichenKennzeichen5 = new Valnezo.Controls.CustomButton();
            this.KennzeichenKeyboard = new Valnezo.Controls.Keyboard();
            this.KennzeichenContinue = new Valnezo.Controls.CustomButton();
            this.KennzeichenFooter = new System.Windows.Forms.PictureBox();
            this.WarenkorbTab = new System.Windows.Forms.TabPage();
            this.WarenkorbLogo = new System.Windows.Forms.PictureBox();
            this.WarenkorbHintergrund = new System.Windows.Forms.Panel();
            this.WarenkorbÜberschrift = new System.Windows.Forms.Label();
            this.WarenkorbBrowser = new System.Windows.Forms.WebBrowser();
            this.WarenkorbReturn = new Valnezo.Controls.CustomButton();
            this.WarenkorbFooter = new System.Windows.Forms.PictureBox();
            this.OfficeTab = new System.Windows.Forms.TabPage();
            this.OfficeLogo = new System.Windows.Forms.PictureBox();
            this.OfficeLogo2 = new System.Windows.Forms.PictureBox();
            this.OfficeProduktListeUeberschrift = new System.Windows.Forms.Label();
            this.OfficeProduktListe = new System.Windows.Forms.FlowLayoutPanel();
            this.OfficeMengeLabel = new System.Windows.Forms.Label();
            this.OfficeMenge = new System.Windows.Forms.NumericUpDown();
            this.OfficeMengeUnit = new System.Windows.Forms.Label();
            this.OfficeWassergehaltLabel = new System.Windows.Forms.Label();
            this.OfficeWassergehaltMinus15 = new System.Windows.Forms.RadioButton();
            this.OfficeWassergehaltMinus10 = new System.Windows.Forms.RadioButton();
            this.OfficeWassergehalt0 = new System.Windows.Forms.RadioButton();
            this.OfficeWassergehalt10 = new System.Windows.Forms.RadioButton();
            this.OfficeWassergehalt15 = new System.Windows.Forms.RadioButton();
            this.OfficePortionenGroup = new System.Windows.Forms.GroupBox();
            this.OfficePortionenArtAtOnce = new System.Windows.Forms.RadioButton();
            this.OfficePortionenArtVariabel = new System.Windows.Forms.RadioButton();
            this.OfficePortionenArtManually = new System.Windows.Forms.RadioButton();
            this.OfficePortionszahlLabel = new System.Windows.Forms.Label();
            this.OfficePortionszahl = new System.Windows.Forms.NumericUpDown();
            this.OfficePortionsVolumenLabel = new System.Windows.Forms.Label();
            this.OfficePortionsVolumen = new System.Windows.Forms.NumericUpDown();
            this.OfficePortionsVolumenUnit = new System.Windows.Forms.Label();
            this.OfficePortionsGewichtLabel = new System.Windows.Forms.Label();
            this.OfficePortionsGewicht = new System.Windows.Forms.NumericUpDown();
            this.OfficePortionsGewichtUnit = new System.Windows.Forms.Label();
            this.OfficeAddAddtitiv = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.OfficeAddtitivListeLabel = new System.Windows.Forms.Label();
            this.OfficeAddtitivListe = new System.Windows.Forms.FlowLayoutPanel();
            this.OfficeKennzeichenLabel = new System.Windows.Forms.Label();
            this.OfficeKennzeichen = new System.Windows.Forms.TextBox();
            this.OfficeReferenzLabel = new System.Windows.Forms.Label();
            this.OfficeReferenz = new System.Windows.Forms.TextBox();
            this.OfficeCreateButton = new System.Windows.Forms.Button();
            this.OfficePrintButton = new System.Windows.Forms.Button();
            this.OfficeAdminButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.TabControl.SuspendLayout();
            this.StatusStrip.SuspendLayout();
            this.AnmeldungTab.SuspendLayout();
            this.AnmeldungHintergrund.SuspendLayout();
            this.StartTab.SuspendLayout();
            this.StartHintegrundPanel.SuspendLayout();
            this.KundenwahlTab.SuspendLayout();
            this.KundenwahlHintergrundPanel.SuspendLayout();
            this.KundensucheTab.SuspendLayout();
            this.KundensucheHintergrund.SuspendLayout();
            this.ProduktauswahlTab.SuspendLayout();
            this.ProduktauswahlPanel.SuspendLayout();
            this.ProduktwahlHintergrund.SuspendLayout();
            this.ProduktauswahlWarenkorbPanel.SuspendLayout();
            this.ProduktsucheTab.SuspendLayout();
            this.ProduktsucheMiddlePanel.SuspendLayout();
            this.ProduktsucheWarenkorbPanel.SuspendLayout();
            this.BetonmengenwahlTab.SuspendLayout();
            this.BetonmengenwahlBackground.SuspendLayout();
            this.MengenwahlTab.SuspendLayout();
            this.MengenwahlHintergrund.SuspendLayout();
            this.UnterschriftTab.SuspendLayout();
            this.BezahlungTab.SuspendLayout();
            this.BezahlungPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.KassenbonTab.SuspendLayout();
            this.LieferscheinTab.SuspendLayout();
            this.KartenzahlungTab.SuspendLayout();
            this.KartenzahlungHintergrund.SuspendLayout();
            this.LadungswarnungHinweis.SuspendLayout();
            this.LadungswarnungHintergrundPanel.SuspendLayout();
            this.KundenadresseTab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.GebührenTab.SuspendLayout();
            this.GebührenPanel.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.Gebühren2Tab.SuspendLayout();
            this.Gebühren2Panel.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.BetonGebührenTab.SuspendLayout();
            this.BetonGebührenPanel.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.KennzeichenTab.SuspendLayout();
            this.KennzeichenPanel.SuspendLayout();
            this.WarenkorbTab.SuspendLayout();
            this.WarenkorbHintergrund.SuspendLayout();
            this.OfficeTab.SuspendLayout();
            this.OfficeProduktListe.SuspendLayout();
            this.OfficePortionenGroup.SuspendLayout();
            this.OfficeAddtitivListe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AnmeldungLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnmeldungFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GermanLanguageButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnglishLanguageButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CeskeLanguageButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartKundenkontoButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartGastkaufButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartKundenverwaltuingButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAdminButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAbmeldungButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAusschaltenButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundewahlLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenwahlAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenwahlFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnterschriftLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnterschriftFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KassenbonLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KassenbonFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LieferscheinLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LieferscheinFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungZurück)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungBild)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gebühren2Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gebühren2Footer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonGebührenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonGebührenFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenAbbruch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarenkorbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarenkorbFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeLogo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeMenge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionszahl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionsVolumen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionsGewicht)).BeginInit();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControl.Controls.Add(this.AnmeldungTab);
            this.TabControl.Controls.Add(this.StartTab);
            this.TabControl.Controls.Add(this.KundenwahlTab);
            this.TabControl.Controls.Add(this.KundensucheTab);
            this.TabControl.Controls.Add(this.ProduktauswahlTab);
            this.TabControl.Controls.Add(this.ProduktsucheTab);
            this.TabControl.Controls.Add(this.BetonmengenwahlTab);
            this.TabControl.Controls.Add(this.MengenwahlTab);
            this.TabControl.Controls.Add(this.UnterschriftTab);
            this.TabControl.Controls.Add(this.BezahlungTab);
            this.TabControl.Controls.Add(this.KassenbonTab);
            this.TabControl.Controls.Add(this.LieferscheinTab);
            this.TabControl.Controls.Add(this.KartenzahlungTab);
            this.TabControl.Controls.Add(this.LadungswarnungHinweis);
            this.TabControl.Controls.Add(this.KundenadresseTab);
            this.TabControl.Controls.Add(this.GebührenTab);
            this.TabControl.Controls.Add(this.Gebühren2Tab);
            this.TabControl.Controls.Add(this.BetonGebührenTab);
            this.TabControl.Controls.Add(this.KennzeichenTab);
            this.TabControl.Controls.Add(this.WarenkorbTab);
            this.TabControl.Controls.Add(this.OfficeTab);
            this.TabControl.Location = new System.Drawing.Point(0, -25);
            this.TabControl.Name = "TabControl";
            this.TabControl.Size = new System.Drawing.Size(1280, 1027);
            this.TabControl.TabIndex = 0;
            // 
            // StatusStrip
            // 
            this.StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AdministrationÖffnen,
            this.AnmeldungStatusLabel,
            this.StatusLabel,
            this.SyncProgress,
            this.syncResultIcon,
            this.syncResult,
            this.machineWarningErrorIcon,
            this.toolStripDropDownButton1,
            this.VersionLabel,
            this.ShutdownButton});
            this.StatusStrip.Location = new System.Drawing.Point(0, 1002);
            this.StatusStrip.Name = "StatusStrip";
            this.StatusStrip.Size = new System.Drawing.Size(1280, 22);
            this.StatusStrip.TabIndex = 1;
            // 
            // AdministrationÖffnen
            // 
            this.AdministrationÖffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AdministrationÖffnen.Name = "AdministrationÖffnen";
            this.AdministrationÖffnen.Text = "Administration";
            this.AdministrationÖffnen.ButtonClick += new System.EventHandler(this.OpenAdminForm);
            // 
            // AnmeldungStatusLabel
            // 
            this.AnmeldungStatusLabel.Name = "AnmeldungStatusLabel";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Spring = true;
            this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SyncProgress
            // 
            this.SyncProgress.Name = "SyncProgress";
            this.SyncProgress.Size = new System.Drawing.Size(100, 16);
            // 
            // syncResultIcon
            // 
            this.syncResultIcon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.syncResultIcon.Image = global::BRANELOR.Kasse.Properties.Resources.preferences;
            this.syncResultIcon.Name = "syncResultIcon";
            this.syncResultIcon.Text = "Synchronisation";
            // 
            // syncResult
            // 
            this.syncResult.Name = "syncResult";
            this.syncResult.Click += new System.EventHandler(this.syncResult_Click);
            // 
            // machineWarningErrorIcon
            // 
            this.machineWarningErrorIcon.Image = global::BRANELOR.Kasse.Properties.Resources.Warning;
            this.machineWarningErrorIcon.Name = "machineWarningErrorIcon";
            this.machineWarningErrorIcon.Text = "Maschinenwarnung";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Text = "Browser-Test";
            this.toolStripDropDownButton1.Click += new System.EventHandler(this.toolStripDropDownButton1_Click);
            // 
            // VersionLabel
            // 
            this.VersionLabel.Name = "VersionLabel";
            // 
            // ShutdownButton
            // 
            this.ShutdownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ShutdownButton.Name = "ShutdownButton";
            this.ShutdownButton.Text = "Herunterfahren";
            // 
            // AnmeldungTab
            // 
            this.AnmeldungTab.BackColor = System.Drawing.Color.White;
            this.AnmeldungTab.Controls.Add(this.AnmeldungLogo);
            this.AnmeldungTab.Controls.Add(this.AnmeldungFehlerLabel);
            this.AnmeldungTab.Controls.Add(this.AnmeldungHintergrund);
            this.AnmeldungTab.Controls.Add(this.AnmeldungFooter);
            this.AnmeldungTab.Location = new System.Drawing.Point(4, 22);
            this.AnmeldungTab.Name = "AnmeldungTab";
            this.AnmeldungTab.Size = new System.Drawing.Size(1272, 1001);
            this.AnmeldungTab.TabIndex = 0;
            this.AnmeldungTab.Text = "Anmeldung";
            this.AnmeldungTab.UseVisualStyleBackColor = false;
            // 
            // AnmeldungLogo
            // 
            this.AnmeldungLogo.Location = new System.Drawing.Point(10, 10);
            this.AnmeldungLogo.Name = "AnmeldungLogo";
            this.AnmeldungLogo.Size = new System.Drawing.Size(300, 90);
            this.AnmeldungLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.AnmeldungLogo.TabIndex = 0;
            this.AnmeldungLogo.TabStop = false;
            // 
            // AnmeldungFehlerLabel
            // 
            this.AnmeldungFehlerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungFehlerLabel.Location = new System.Drawing.Point(236, 110);
            this.AnmeldungFehlerLabel.Name = "AnmeldungFehlerLabel";
            this.AnmeldungFehlerLabel.Size = new System.Drawing.Size(800, 40);
            this.AnmeldungFehlerLabel.TabIndex = 1;
            this.AnmeldungFehlerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.AnmeldungFehlerLabel.Visible = false;
            // 
            // AnmeldungHintergrund
            // 
            this.AnmeldungHintergrund.BackgroundImage = global::BRANELOR.Kasse.Properties.Resources.AnmeldungHintergrund;
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungNutzerFeld);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungPinFeld);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton1);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton2);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton3);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton4);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton5);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton6);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton7);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton8);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton9);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton0);
            this.AnmeldungHintergrund.Location = new System.Drawing.Point(386, 160);
            this.AnmeldungHintergrund.Name = "AnmeldungHintergrund";
            this.AnmeldungHintergrund.Size = new System.Drawing.Size(500, 640);
            this.AnmeldungHintergrund.TabIndex = 2;
            // 
            // AnmeldungNutzerFeld
            // 
            this.AnmeldungNutzerFeld.BackColor = System.Drawing.Color.White;
            this.AnmeldungNutzerFeld.FieldLength = ((ushort)(4));
            this.AnmeldungNutzerFeld.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungNutzerFeld.Location = new System.Drawing.Point(25, 20);
            this.AnmeldungNutzerFeld.Mode = Valnezo.Controls.PinFieldMode.UserID;
            this.AnmeldungNutzerFeld.Name = "AnmeldungNutzerFeld";
            this.AnmeldungNutzerFeld.Size = new System.Drawing.Size(450, 70);
            this.AnmeldungNutzerFeld.TabIndex = 0;
            // 
            // AnmeldungPinFeld
            // 
            this.AnmeldungPinFeld.BackColor = System.Drawing.Color.White;
            this.AnmeldungPinFeld.FieldLength = ((ushort)(4));
            this.AnmeldungPinFeld.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungPinFeld.Location = new System.Drawing.Point(25, 100);
            this.AnmeldungPinFeld.Mode = Valnezo.Controls.PinFieldMode.PinCode;
            this.AnmeldungPinFeld.Name = "AnmeldungPinFeld";
            this.AnmeldungPinFeld.Size = new System.Drawing.Size(450, 70);
            this.AnmeldungPinFeld.TabIndex = 1;
            // 
            // AnmeldungButton1
            // 
            this.AnmeldungButton1.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton1.Location = new System.Drawing.Point(25, 190);
            this.AnmeldungButton1.Name = "AnmeldungButton1";
            this.AnmeldungButton1.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton1.TabIndex = 2;
            this.AnmeldungButton1.Text = "1";
            this.AnmeldungButton1.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton2
            // 
            this.AnmeldungButton2.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton2.Location = new System.Drawing.Point(180, 190);
            this.AnmeldungButton2.Name = "AnmeldungButton2";
            this.AnmeldungButton2.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton2.TabIndex = 3;
            this.AnmeldungButton2.Text = "2";
            this.AnmeldungButton2.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton3
            // 
            this.AnmeldungButton3.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton3.Location = new System.Drawing.Point(335, 190);
            this.AnmeldungButton3.Name = "AnmeldungButton3";
            this.AnmeldungButton3.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton3.TabIndex = 4;
            this.AnmeldungButton3.Text = "3";
            this.AnmeldungButton3.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton4
            // 
            this.AnmeldungButton4.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton4.Location = new System.Drawing.Point(25, 305);
            this.AnmeldungButton4.Name = "AnmeldungButton4";
            this.AnmeldungButton4.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton4.TabIndex = 5;
            this.AnmeldungButton4.Text = "4";
            this.AnmeldungButton4.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton5
            // 
            this.AnmeldungButton5.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton5.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton5.Location = new System.Drawing.Point(180, 305);
            this.AnmeldungButton5.Name = "AnmeldungButton5";
            this.AnmeldungButton5.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton5.TabIndex = 6;
            this.AnmeldungButton5.Text = "5";
            this.AnmeldungButton5.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton6
            // 
            this.AnmeldungButton6.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton6.Location = new System.Drawing.Point(335, 305);
            this.AnmeldungButton6.Name = "AnmeldungButton6";
            this.AnmeldungButton6.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton6.TabIndex = 7;
            this.AnmeldungButton6.Text = "6";
            this.AnmeldungButton6.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton7
            // 
            this.AnmeldungButton7.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton7.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton7.Location = new System.Drawing.Point(25, 420);
            this.AnmeldungButton7.Name = "AnmeldungButton7";
            this.AnmeldungButton7.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton7.TabIndex = 8;
            this.AnmeldungButton7.Text = "7";
            this.AnmeldungButton7.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton8
            // 
            this.AnmeldungButton8.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton8.Location = new System.Drawing.Point(180, 420);
            this.AnmeldungButton8.Name = "AnmeldungButton8";
            this.AnmeldungButton8.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton8.TabIndex = 9;
            this.AnmeldungButton8.Text = "8";
            this.AnmeldungButton8.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton9
            // 
            this.AnmeldungButton9.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton9.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton9.Location = new System.Drawing.Point(335, 420);
            this.AnmeldungButton9.Name = "AnmeldungButton9";
            this.AnmeldungButton9.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton9.TabIndex = 10;
            this.AnmeldungButton9.Text = "9";
            this.AnmeldungButton9.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton0
            // 
            this.AnmeldungButton0.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton0.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnmeldungButton0.Location = new System.Drawing.Point(180, 535);
            this.AnmeldungButton0.Name = "AnmeldungButton0";
            this.AnmeldungButton0.Size = new System.Drawing.Size(140, 100);
            this.AnmeldungButton0.TabIndex = 11;
            this.AnmeldungButton0.Text = "0";
            this.AnmeldungButton0.UseVisualStyleBackColor = false;
            // 
            // AnmeldungFooter
            // 
            this.AnmeldungFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.AnmeldungFooter.Location = new System.Drawing.Point(0, 951);
            this.AnmeldungFooter.Name = "AnmeldungFooter";
            this.AnmeldungFooter.Size = new System.Drawing.Size(1272, 50);
            this.AnmeldungFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.AnmeldungFooter.TabIndex = 3;
            this.AnmeldungFooter.TabStop = false;
            // 
            // StartTab
            // 
            this.StartTab.BackColor = System.Drawing.Color.White;
            this.StartTab.Controls.Add(this.StartLogo);
            this.StartTab.Controls.Add(this.GermanLanguageButton);
            this.StartTab.Controls.Add(this.EnglishLanguageButton);
            this.StartTab.Controls.Add(this.CeskeLanguageButton);
            this.StartTab.Controls.Add(this.StartHintegrundPanel);
            this.StartTab.Controls.Add(this.StartFooter);
            this.StartTab.Location = new System.Drawing.Point(4, 22);
            this.StartTab.Name = "StartTab";
            this.StartTab.Size = new System.Drawing.Size(1272, 1001);
            this.StartTab.TabIndex = 1;
            this.StartTab.Text = "Start";
            this.StartTab.UseVisualStyleBackColor = false;
            // 
            // StartLogo
            // 
            this.StartLogo.Location = new System.Drawing.Point(10, 10);
            this.StartLogo.Name = "StartLogo";
            this.StartLogo.Size = new System.Drawing.Size(300, 90);
            this.StartLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartLogo.TabIndex = 0;
            this.StartLogo.TabStop = false;
            // 
            // GermanLanguageButton
            // 
            this.GermanLanguageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.GermanLanguageButton.Image = global::BRANELOR.Kasse.Properties.Resources.LanguageGerman;
            this.GermanLanguageButton.Location = new System.Drawing.Point(1020, 20);
            this.GermanLanguageButton.Name = "GermanLanguageButton";
            this.GermanLanguageButton.Size = new System.Drawing.Size(70, 47);
            this.GermanLanguageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.GermanLanguageButton.TabIndex = 1;
            this.GermanLanguageButton.TabStop = false;
            // 
            // EnglishLanguageButton
            // 
            this.EnglishLanguageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.EnglishLanguageButton.Image = global::BRANELOR.Kasse.Properties.Resources.LanguageEnglish;
            this.EnglishLanguageButton.Location = new System.Drawing.Point(1100, 20);
            this.EnglishLanguageButton.Name = "EnglishLanguageButton";
            this.EnglishLanguageButton.Size = new System.Drawing.Size(70, 47);
            this.EnglishLanguageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.EnglishLanguageButton.TabIndex = 2;
            this.EnglishLanguageButton.TabStop = false;
            // 
            // CeskeLanguageButton
            // 
            this.CeskeLanguageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CeskeLanguageButton.Image = global::BRANELOR.Kasse.Properties.Resources.LanguageCzech;
            this.CeskeLanguageButton.Location = new System.Drawing.Point(1180, 20);
            this.CeskeLanguageButton.Name = "CeskeLanguageButton";
            this.CeskeLanguageButton.Size = new System.Drawing.Size(70, 47);
            this.CeskeLanguageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.CeskeLanguageButton.TabIndex = 3;
            this.CeskeLanguageButton.TabStop = false;
            // 
            // StartHintegrundPanel
            // 
            this.StartHintegrundPanel.Controls.Add(this.StartKundenkontoButton);
            this.StartHintegrundPanel.Controls.Add(this.StartGastkaufButton);
            this.StartHintegrundPanel.Controls.Add(this.StartKundenverwaltuingButton);
            this.StartHintegrundPanel.Controls.Add(this.StartAdminButton);
            this.StartHintegrundPanel.Controls.Add(this.StartAbmeldungButton);
            this.StartHintegrundPanel.Controls.Add(this.StartAusschaltenButton);
            this.StartHintegrundPanel.Location = new System.Drawing.Point(136, 150);
            this.StartHintegrundPanel.Name = "StartHintegrundPanel";
            this.StartHintegrundPanel.Size = new System.Drawing.Size(1000, 510);
            this.StartHintegrundPanel.TabIndex = 4;
            // 
            // StartKundenkontoButton
            // 
            this.StartKundenkontoButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartKundenkontoButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartKundenkonto;
            this.StartKundenkontoButton.Location = new System.Drawing.Point(0, 0);
            this.StartKundenkontoButton.Name = "StartKundenkontoButton";
            this.StartKundenkontoButton.Size = new System.Drawing.Size(490, 300);
            this.StartKundenkontoButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartKundenkontoButton.TabIndex = 0;
            this.StartKundenkontoButton.TabStop = false;
            // 
            // StartGastkaufButton
            // 
            this.StartGastkaufButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartGastkaufButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartGastkauf;
            this.StartGastkaufButton.Location = new System.Drawing.Point(510, 0);
            this.StartGastkaufButton.Name = "StartGastkaufButton";
            this.StartGastkaufButton.Size = new System.Drawing.Size(490, 300);
            this.StartGastkaufButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartGastkaufButton.TabIndex = 1;
            this.StartGastkaufButton.TabStop = false;
            // 
            // StartKundenverwaltuingButton
            // 
            this.StartKundenverwaltuingButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartKundenverwaltuingButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartKundenverwaltung;
            this.StartKundenverwaltuingButton.Location = new System.Drawing.Point(0, 330);
            this.StartKundenverwaltuingButton.Name = "StartKundenverwaltuingButton";
            this.StartKundenverwaltuingButton.Size = new System.Drawing.Size(235, 180);
            this.StartKundenverwaltuingButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartKundenverwaltuingButton.TabIndex = 2;
            this.StartKundenverwaltuingButton.TabStop = false;
            // 
            // StartAdminButton
            // 
            this.StartAdminButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartAdminButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartAdministration;
            this.StartAdminButton.Location = new System.Drawing.Point(255, 330);
            this.StartAdminButton.Name = "StartAdminButton";
            this.StartAdminButton.Size = new System.Drawing.Size(235, 180);
            this.StartAdminButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartAdminButton.TabIndex = 3;
            this.StartAdminButton.TabStop = false;
            // 
            // StartAbmeldungButton
            // 
            this.StartAbmeldungButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartAbmeldungButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartAbmeldung;
            this.StartAbmeldungButton.Location = new System.Drawing.Point(510, 330);
            this.StartAbmeldungButton.Name = "StartAbmeldungButton";
            this.StartAbmeldungButton.Size = new System.Drawing.Size(235, 180);
            this.StartAbmeldungButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartAbmeldungButton.TabIndex = 4;
            this.StartAbmeldungButton.TabStop = false;
            // 
            // StartAusschaltenButton
            // 
            this.StartAusschaltenButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartAusschaltenButton.Image = global::BRANELOR.Kasse.Properties.Resources.StartAusschalten;
            this.StartAusschaltenButton.Location = new System.Drawing.Point(765, 330);
            this.StartAusschaltenButton.Name = "StartAusschaltenButton";
            this.StartAusschaltenButton.Size = new System.Drawing.Size(235, 180);
            this.StartAusschaltenButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StartAusschaltenButton.TabIndex = 5;
            this.StartAusschaltenButton.TabStop = false;
            // 
            // StartFooter
            // 
            this.StartFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.StartFooter.Location = new System.Drawing.Point(0, 951);
            this.StartFooter.Name = "StartFooter";
            this.StartFooter.Size = new System.Drawing.Size(1272, 50);
            this.StartFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.StartFooter.TabIndex = 5;
            this.StartFooter.TabStop = false;
            // 
            // KundenwahlTab
            // 
            this.KundenwahlTab.BackColor = System.Drawing.Color.White;
            this.KundenwahlTab.Controls.Add(this.KundewahlLogo);
            this.KundenwahlTab.Controls.Add(this.KundensucheTitel);
            this.KundenwahlTab.Controls.Add(this.KundenwahlAbbruch);
            this.KundenwahlTab.Controls.Add(this.KundenwahlHintergrundPanel);
            this.KundenwahlTab.Controls.Add(this.KundenwahlFooter);
            this.KundenwahlTab.Location = new System.Drawing.Point(4, 22);
            this.KundenwahlTab.Name = "KundenwahlTab";
            this.KundenwahlTab.Size = new System.Drawing.Size(1272, 1001);
            this.KundenwahlTab.TabIndex = 2;
            this.KundenwahlTab.Text = "Kundenwahl";
            this.KundenwahlTab.UseVisualStyleBackColor = false;
            // 
            // KundewahlLogo
            // 
            this.KundewahlLogo.Location = new System.Drawing.Point(10, 10);
            this.KundewahlLogo.Name = "KundewahlLogo";
            this.KundewahlLogo.Size = new System.Drawing.Size(300, 90);
            this.KundewahlLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundewahlLogo.TabIndex = 0;
            this.KundewahlLogo.TabStop = false;
            // 
            // KundensucheTitel
            // 
            this.KundensucheTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheTitel.Location = new System.Drawing.Point(320, 30);
            this.KundensucheTitel.Name = "KundensucheTitel";
            this.KundensucheTitel.Size = new System.Drawing.Size(840, 50);
            this.KundensucheTitel.TabIndex = 1;
            this.KundensucheTitel.Text = "Kundennummer eingeben";
            this.KundensucheTitel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // KundenwahlAbbruch
            // 
            this.KundenwahlAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.KundenwahlAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.KundenwahlAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.KundenwahlAbbruch.Name = "KundenwahlAbbruch";
            this.KundenwahlAbbruch.Size = new System.Drawing.Size(90, 90);
            this.KundenwahlAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundenwahlAbbruch.TabIndex = 2;
            this.KundenwahlAbbruch.TabStop = false;
            // 
            // KundenwahlHintergrundPanel
            // 
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlKundennummerLabel);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlKundennummerTextBox);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlKundennameLabel);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlPinLabel);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlPinTextBox);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlErrorLabel);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlFehler);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlKundeSuchenButton);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlAndererKundeButton);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlBestätigenButton);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl7Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl8Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl9Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl4Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl5Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl6Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl1Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl2Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl3Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.Kundenwahl0Button);
            this.KundenwahlHintergrundPanel.Controls.Add(this.KundenwahlClrButton);
            this.KundenwahlHintergrundPanel.Location = new System.Drawing.Point(70, 110);
            this.KundenwahlHintergrundPanel.Name = "KundenwahlHintergrundPanel";
            this.KundenwahlHintergrundPanel.Size = new System.Drawing.Size(1130, 640);
            this.KundenwahlHintergrundPanel.TabIndex = 3;
            // 
            // KundenwahlKundennummerLabel
            // 
            this.KundenwahlKundennummerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlKundennummerLabel.Location = new System.Drawing.Point(0, 0);
            this.KundenwahlKundennummerLabel.Name = "KundenwahlKundennummerLabel";
            this.KundenwahlKundennummerLabel.Size = new System.Drawing.Size(600, 40);
            this.KundenwahlKundennummerLabel.TabIndex = 0;
            this.KundenwahlKundennummerLabel.Text = "Kundennummer";
            this.KundenwahlKundennummerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KundenwahlKundennummerTextBox
            // 
            this.KundenwahlKundennummerTextBox.BackColor = System.Drawing.Color.White;
            this.KundenwahlKundennummerTextBox.FieldLength = ((ushort)(10));
            this.KundenwahlKundennummerTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlKundennummerTextBox.Location = new System.Drawing.Point(0, 45);
            this.KundenwahlKundennummerTextBox.Name = "KundenwahlKundennummerTextBox";
            this.KundenwahlKundennummerTextBox.Size = new System.Drawing.Size(600, 80);
            this.KundenwahlKundennummerTextBox.TabIndex = 1;
            // 
            // KundenwahlKundennameLabel
            // 
            this.KundenwahlKundennameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlKundennameLabel.Location = new System.Drawing.Point(0, 135);
            this.KundenwahlKundennameLabel.Name = "KundenwahlKundennameLabel";
            this.KundenwahlKundennameLabel.Size = new System.Drawing.Size(600, 40);
            this.KundenwahlKundennameLabel.TabIndex = 2;
            this.KundenwahlKundennameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KundenwahlPinLabel
            // 
            this.KundenwahlPinLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlPinLabel.Location = new System.Drawing.Point(0, 185);
            this.KundenwahlPinLabel.Name = "KundenwahlPinLabel";
            this.KundenwahlPinLabel.Size = new System.Drawing.Size(600, 40);
            this.KundenwahlPinLabel.TabIndex = 3;
            this.KundenwahlPinLabel.Text = "Service-PIN";
            this.KundenwahlPinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KundenwahlPinTextBox
            // 
            this.KundenwahlPinTextBox.BackColor = System.Drawing.Color.White;
            this.KundenwahlPinTextBox.FieldLength = ((ushort)(4));
            this.KundenwahlPinTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlPinTextBox.Location = new System.Drawing.Point(0, 230);
            this.KundenwahlPinTextBox.Mode = Valnezo.Controls.PinFieldMode.PinCode;
            this.KundenwahlPinTextBox.Name = "KundenwahlPinTextBox";
            this.KundenwahlPinTextBox.Size = new System.Drawing.Size(600, 80);
            this.KundenwahlPinTextBox.TabIndex = 4;
            // 
            // KundenwahlErrorLabel
            // 
            this.KundenwahlErrorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.KundenwahlErrorLabel.Location = new System.Drawing.Point(0, 320);
            this.KundenwahlErrorLabel.Name = "KundenwahlErrorLabel";
            this.KundenwahlErrorLabel.Size = new System.Drawing.Size(600, 40);
            this.KundenwahlErrorLabel.TabIndex = 5;
            this.KundenwahlErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KundenwahlFehler
            // 
            this.KundenwahlFehler.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlFehler.ForeColor = System.Drawing.Color.Red;
            this.KundenwahlFehler.Location = new System.Drawing.Point(0, 365);
            this.KundenwahlFehler.Name = "KundenwahlFehler";
            this.KundenwahlFehler.Size = new System.Drawing.Size(600, 40);
            this.KundenwahlFehler.TabIndex = 6;
            this.KundenwahlFehler.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KundenwahlKundeSuchenButton
            // 
            this.KundenwahlKundeSuchenButton.BackColor = System.Drawing.Color.White;
            this.KundenwahlKundeSuchenButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlKundeSuchenButton.Location = new System.Drawing.Point(0, 420);
            this.KundenwahlKundeSuchenButton.Name = "KundenwahlKundeSuchenButton";
            this.KundenwahlKundeSuchenButton.Size = new System.Drawing.Size(290, 90);
            this.KundenwahlKundeSuchenButton.TabIndex = 7;
            this.KundenwahlKundeSuchenButton.Text = "Kunde suchen";
            this.KundenwahlKundeSuchenButton.UseVisualStyleBackColor = false;
            // 
            // KundenwahlAndererKundeButton
            // 
            this.KundenwahlAndererKundeButton.BackColor = System.Drawing.Color.White;
            this.KundenwahlAndererKundeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlAndererKundeButton.Location = new System.Drawing.Point(310, 420);
            this.KundenwahlAndererKundeButton.Name = "KundenwahlAndererKundeButton";
            this.KundenwahlAndererKundeButton.Size = new System.Drawing.Size(290, 90);
            this.KundenwahlAndererKundeButton.TabIndex = 8;
            this.KundenwahlAndererKundeButton.Text = "Anderer Kunde";
            this.KundenwahlAndererKundeButton.UseVisualStyleBackColor = false;
            // 
            // KundenwahlBestätigenButton
            // 
            this.KundenwahlBestätigenButton.BackColor = System.Drawing.Color.White;
            this.KundenwahlBestätigenButton.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.KundenwahlBestätigenButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlBestätigenButton.ForeColor = System.Drawing.Color.White;
            this.KundenwahlBestätigenButton.Location = new System.Drawing.Point(0, 520);
            this.KundenwahlBestätigenButton.Name = "KundenwahlBestätigenButton";
            this.KundenwahlBestätigenButton.Size = new System.Drawing.Size(600, 100);
            this.KundenwahlBestätigenButton.TabIndex = 9;
            this.KundenwahlBestätigenButton.Text = "Weiter";
            this.KundenwahlBestätigenButton.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl7Button
            // 
            this.Kundenwahl7Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl7Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl7Button.Location = new System.Drawing.Point(680, 45);
            this.Kundenwahl7Button.Name = "Kundenwahl7Button";
            this.Kundenwahl7Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl7Button.TabIndex = 10;
            this.Kundenwahl7Button.Text = "7";
            this.Kundenwahl7Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl8Button
            // 
            this.Kundenwahl8Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl8Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl8Button.Location = new System.Drawing.Point(830, 45);
            this.Kundenwahl8Button.Name = "Kundenwahl8Button";
            this.Kundenwahl8Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl8Button.TabIndex = 11;
            this.Kundenwahl8Button.Text = "8";
            this.Kundenwahl8Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl9Button
            // 
            this.Kundenwahl9Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl9Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl9Button.Location = new System.Drawing.Point(980, 45);
            this.Kundenwahl9Button.Name = "Kundenwahl9Button";
            this.Kundenwahl9Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl9Button.TabIndex = 12;
            this.Kundenwahl9Button.Text = "9";
            this.Kundenwahl9Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl4Button
            // 
            this.Kundenwahl4Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl4Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl4Button.Location = new System.Drawing.Point(680, 165);
            this.Kundenwahl4Button.Name = "Kundenwahl4Button";
            this.Kundenwahl4Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl4Button.TabIndex = 13;
            this.Kundenwahl4Button.Text = "4";
            this.Kundenwahl4Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl5Button
            // 
            this.Kundenwahl5Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl5Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl5Button.Location = new System.Drawing.Point(830, 165);
            this.Kundenwahl5Button.Name = "Kundenwahl5Button";
            this.Kundenwahl5Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl5Button.TabIndex = 14;
            this.Kundenwahl5Button.Text = "5";
            this.Kundenwahl5Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl6Button
            // 
            this.Kundenwahl6Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl6Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl6Button.Location = new System.Drawing.Point(980, 165);
            this.Kundenwahl6Button.Name = "Kundenwahl6Button";
            this.Kundenwahl6Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl6Button.TabIndex = 15;
            this.Kundenwahl6Button.Text = "6";
            this.Kundenwahl6Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl1Button
            // 
            this.Kundenwahl1Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl1Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl1Button.Location = new System.Drawing.Point(680, 285);
            this.Kundenwahl1Button.Name = "Kundenwahl1Button";
            this.Kundenwahl1Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl1Button.TabIndex = 16;
            this.Kundenwahl1Button.Text = "1";
            this.Kundenwahl1Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl2Button
            // 
            this.Kundenwahl2Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl2Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl2Button.Location = new System.Drawing.Point(830, 285);
            this.Kundenwahl2Button.Name = "Kundenwahl2Button";
            this.Kundenwahl2Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl2Button.TabIndex = 17;
            this.Kundenwahl2Button.Text = "2";
            this.Kundenwahl2Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl3Button
            // 
            this.Kundenwahl3Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl3Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl3Button.Location = new System.Drawing.Point(980, 285);
            this.Kundenwahl3Button.Name = "Kundenwahl3Button";
            this.Kundenwahl3Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl3Button.TabIndex = 18;
            this.Kundenwahl3Button.Text = "3";
            this.Kundenwahl3Button.UseVisualStyleBackColor = false;
            // 
            // Kundenwahl0Button
            // 
            this.Kundenwahl0Button.BackColor = System.Drawing.Color.White;
            this.Kundenwahl0Button.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Kundenwahl0Button.Location = new System.Drawing.Point(680, 405);
            this.Kundenwahl0Button.Name = "Kundenwahl0Button";
            this.Kundenwahl0Button.Size = new System.Drawing.Size(140, 110);
            this.Kundenwahl0Button.TabIndex = 19;
            this.Kundenwahl0Button.Text = "0";
            this.Kundenwahl0Button.UseVisualStyleBackColor = false;
            // 
            // KundenwahlClrButton
            // 
            this.KundenwahlClrButton.BackColor = System.Drawing.Color.White;
            this.KundenwahlClrButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenwahlClrButton.Location = new System.Drawing.Point(830, 405);
            this.KundenwahlClrButton.Name = "KundenwahlClrButton";
            this.KundenwahlClrButton.Size = new System.Drawing.Size(290, 110);
            this.KundenwahlClrButton.TabIndex = 20;
            this.KundenwahlClrButton.Text = "C";
            this.KundenwahlClrButton.UseVisualStyleBackColor = false;
            // 
            // KundenwahlFooter
            // 
            this.KundenwahlFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KundenwahlFooter.Location = new System.Drawing.Point(0, 951);
            this.KundenwahlFooter.Name = "KundenwahlFooter";
            this.KundenwahlFooter.Size = new System.Drawing.Size(1272, 50);
            this.KundenwahlFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KundenwahlFooter.TabIndex = 4;
            this.KundenwahlFooter.TabStop = false;
            // 
            // KundensucheTab
            // 
            this.KundensucheTab.BackColor = System.Drawing.Color.White;
            this.KundensucheTab.Controls.Add(this.KundensucheLogo);
            this.KundensucheTab.Controls.Add(this.KundensucheHeadline);
            this.KundensucheTab.Controls.Add(this.KundensucheAbbruch);
            this.KundensucheTab.Controls.Add(this.KundensucheHintergrund);
            this.KundensucheTab.Controls.Add(this.KundensucheFooter);
            this.KundensucheTab.Location = new System.Drawing.Point(4, 22);
            this.KundensucheTab.Name = "KundensucheTab";
            this.KundensucheTab.Size = new System.Drawing.Size(1272, 1001);
            this.KundensucheTab.TabIndex = 3;
            this.KundensucheTab.Text = "Kundensuche";
            this.KundensucheTab.UseVisualStyleBackColor = false;
            // 
            // KundensucheLogo
            // 
            this.KundensucheLogo.Location = new System.Drawing.Point(10, 10);
            this.KundensucheLogo.Name = "KundensucheLogo";
            this.KundensucheLogo.Size = new System.Drawing.Size(300, 90);
            this.KundensucheLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundensucheLogo.TabIndex = 0;
            this.KundensucheLogo.TabStop = false;
            // 
            // KundensucheHeadline
            // 
            this.KundensucheHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheHeadline.Location = new System.Drawing.Point(320, 30);
            this.KundensucheHeadline.Name = "KundensucheHeadline";
            this.KundensucheHeadline.Size = new System.Drawing.Size(840, 50);
            this.KundensucheHeadline.TabIndex = 1;
            this.KundensucheHeadline.Text = "Kundensuche";
            this.KundensucheHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // KundensucheAbbruch
            // 
            this.KundensucheAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.KundensucheAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.KundensucheAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.KundensucheAbbruch.Name = "KundensucheAbbruch";
            this.KundensucheAbbruch.Size = new System.Drawing.Size(90, 90);
            this.KundensucheAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundensucheAbbruch.TabIndex = 2;
            this.KundensucheAbbruch.TabStop = false;
            // 
            // KundensucheHintergrund
            // 
            this.KundensucheHintergrund.Controls.Add(this.KundensucheNameText);
            this.KundensucheHintergrund.Controls.Add(this.KundensuchePrev);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult1);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult2);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult3);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult4);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult5);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheResult6);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheNext);
            this.KundensucheHintergrund.Controls.Add(this.KundensucheKeyboard);
            this.KundensucheHintergrund.Location = new System.Drawing.Point(20, 110);
            this.KundensucheHintergrund.Name = "KundensucheHintergrund";
            this.KundensucheHintergrund.Size = new System.Drawing.Size(1230, 660);
            this.KundensucheHintergrund.TabIndex = 3;
            // 
            // KundensucheNameText
            // 
            this.KundensucheNameText.BackColor = System.Drawing.Color.White;
            this.KundensucheNameText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheNameText.Location = new System.Drawing.Point(0, 0);
            this.KundensucheNameText.Name = "KundensucheNameText";
            this.KundensucheNameText.Size = new System.Drawing.Size(1230, 60);
            this.KundensucheNameText.TabIndex = 0;
            // 
            // KundensuchePrev
            // 
            this.KundensuchePrev.BackColor = System.Drawing.Color.White;
            this.KundensuchePrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensuchePrev.Location = new System.Drawing.Point(0, 70);
            this.KundensuchePrev.Name = "KundensuchePrev";
            this.KundensuchePrev.Size = new System.Drawing.Size(50, 230);
            this.KundensuchePrev.TabIndex = 1;
            this.KundensuchePrev.Text = "<";
            this.KundensuchePrev.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult1
            // 
            this.KundensucheResult1.BackColor = System.Drawing.Color.White;
            this.KundensucheResult1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult1.Location = new System.Drawing.Point(60, 70);
            this.KundensucheResult1.Name = "KundensucheResult1";
            this.KundensucheResult1.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult1.TabIndex = 2;
            this.KundensucheResult1.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult2
            // 
            this.KundensucheResult2.BackColor = System.Drawing.Color.White;
            this.KundensucheResult2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult2.Location = new System.Drawing.Point(620, 70);
            this.KundensucheResult2.Name = "KundensucheResult2";
            this.KundensucheResult2.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult2.TabIndex = 3;
            this.KundensucheResult2.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult3
            // 
            this.KundensucheResult3.BackColor = System.Drawing.Color.White;
            this.KundensucheResult3.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult3.Location = new System.Drawing.Point(60, 150);
            this.KundensucheResult3.Name = "KundensucheResult3";
            this.KundensucheResult3.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult3.TabIndex = 4;
            this.KundensucheResult3.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult4
            // 
            this.KundensucheResult4.BackColor = System.Drawing.Color.White;
            this.KundensucheResult4.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult4.Location = new System.Drawing.Point(620, 150);
            this.KundensucheResult4.Name = "KundensucheResult4";
            this.KundensucheResult4.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult4.TabIndex = 5;
            this.KundensucheResult4.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult5
            // 
            this.KundensucheResult5.BackColor = System.Drawing.Color.White;
            this.KundensucheResult5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult5.Location = new System.Drawing.Point(60, 230);
            this.KundensucheResult5.Name = "KundensucheResult5";
            this.KundensucheResult5.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult5.TabIndex = 6;
            this.KundensucheResult5.UseVisualStyleBackColor = false;
            // 
            // KundensucheResult6
            // 
            this.KundensucheResult6.BackColor = System.Drawing.Color.White;
            this.KundensucheResult6.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheResult6.Location = new System.Drawing.Point(620, 230);
            this.KundensucheResult6.Name = "KundensucheResult6";
            this.KundensucheResult6.Size = new System.Drawing.Size(550, 70);
            this.KundensucheResult6.TabIndex = 7;
            this.KundensucheResult6.UseVisualStyleBackColor = false;
            // 
            // KundensucheNext
            // 
            this.KundensucheNext.BackColor = System.Drawing.Color.White;
            this.KundensucheNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundensucheNext.Location = new System.Drawing.Point(1180, 70);
            this.KundensucheNext.Name = "KundensucheNext";
            this.KundensucheNext.Size = new System.Drawing.Size(50, 230);
            this.KundensucheNext.TabIndex = 8;
            this.KundensucheNext.Text = ">";
            this.KundensucheNext.UseVisualStyleBackColor = false;
            // 
            // KundensucheKeyboard
            // 
            this.KundensucheKeyboard.Location = new System.Drawing.Point(0, 320);
            this.KundensucheKeyboard.Name = "KundensucheKeyboard";
            this.KundensucheKeyboard.Size = new System.Drawing.Size(1230, 330);
            this.KundensucheKeyboard.TabIndex = 9;
            // 
            // KundensucheFooter
            // 
            this.KundensucheFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KundensucheFooter.Location = new System.Drawing.Point(0, 951);
            this.KundensucheFooter.Name = "KundensucheFooter";
            this.KundensucheFooter.Size = new System.Drawing.Size(1272, 50);
            this.KundensucheFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KundensucheFooter.TabIndex = 4;
            this.KundensucheFooter.TabStop = false;
            // 
            // ProduktauswahlTab
            // 
            this.ProduktauswahlTab.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlTab.Controls.Add(this.ProduktauswahlLogo);
            this.ProduktauswahlTab.Controls.Add(this.ProduktauswahlAbbruch);
            this.ProduktauswahlTab.Controls.Add(this.ProduktauswahlPanel);
            this.ProduktauswahlTab.Controls.Add(this.ProduktauswahlFooter);
            this.ProduktauswahlTab.Location = new System.Drawing.Point(4, 22);
            this.ProduktauswahlTab.Name = "ProduktauswahlTab";
            this.ProduktauswahlTab.Size = new System.Drawing.Size(1272, 1001);
            this.ProduktauswahlTab.TabIndex = 4;
            this.ProduktauswahlTab.Text = "Produktauswahl";
            this.ProduktauswahlTab.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlLogo
            // 
            this.ProduktauswahlLogo.Location = new System.Drawing.Point(10, 10);
            this.ProduktauswahlLogo.Name = "ProduktauswahlLogo";
            this.ProduktauswahlLogo.Size = new System.Drawing.Size(300, 90);
            this.ProduktauswahlLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ProduktauswahlLogo.TabIndex = 0;
            this.ProduktauswahlLogo.TabStop = false;
            // 
            // ProduktauswahlAbbruch
            // 
            this.ProduktauswahlAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ProduktauswahlAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.ProduktauswahlAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.ProduktauswahlAbbruch.Name = "ProduktauswahlAbbruch";
            this.ProduktauswahlAbbruch.Size = new System.Drawing.Size(90, 90);
            this.ProduktauswahlAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ProduktauswahlAbbruch.TabIndex = 1;
            this.ProduktauswahlAbbruch.TabStop = false;
            // 
            // ProduktauswahlPanel
            // 
            this.ProduktauswahlPanel.Controls.Add(this.ProduktwahlHintergrund);
            this.ProduktauswahlPanel.Controls.Add(this.ProduktauswahlWarenkorbPanel);
            this.ProduktauswahlPanel.Location = new System.Drawing.Point(0, 105);
            this.ProduktauswahlPanel.Name = "ProduktauswahlPanel";
            this.ProduktauswahlPanel.Size = new System.Drawing.Size(1272, 785);
            this.ProduktauswahlPanel.TabIndex = 2;
            // 
            // ProduktwahlHintergrund
            // 
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktwahlTitel);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlText);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlResult);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad7);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad8);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad9);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpadClr);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad4);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad5);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad6);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpadTimes);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad1);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad2);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad3);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpadPercent);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpad0);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpadKomma);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlEmpty);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlNumpadPrice);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlSearch);
            this.ProduktwahlHintergrund.Controls.Add(this.ProduktauswahlEnter);
            this.ProduktwahlHintergrund.Location = new System.Drawing.Point(10, 0);
            this.ProduktwahlHintergrund.Name = "ProduktwahlHintergrund";
            this.ProduktwahlHintergrund.Size = new System.Drawing.Size(600, 780);
            this.ProduktwahlHintergrund.TabIndex = 0;
            // 
            // ProduktwahlTitel
            // 
            this.ProduktwahlTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktwahlTitel.Location = new System.Drawing.Point(0, 0);
            this.ProduktwahlTitel.Name = "ProduktwahlTitel";
            this.ProduktwahlTitel.Size = new System.Drawing.Size(600, 40);
            this.ProduktwahlTitel.TabIndex = 0;
            this.ProduktwahlTitel.Text = "Produktauswahl";
            this.ProduktwahlTitel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProduktauswahlText
            // 
            this.ProduktauswahlText.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlText.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlText.Location = new System.Drawing.Point(0, 45);
            this.ProduktauswahlText.Name = "ProduktauswahlText";
            this.ProduktauswahlText.Size = new System.Drawing.Size(600, 70);
            this.ProduktauswahlText.TabIndex = 1;
            // 
            // ProduktauswahlResult
            // 
            this.ProduktauswahlResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlResult.Location = new System.Drawing.Point(0, 120);
            this.ProduktauswahlResult.Multiline = true;
            this.ProduktauswahlResult.Name = "ProduktauswahlResult";
            this.ProduktauswahlResult.ReadOnly = true;
            this.ProduktauswahlResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ProduktauswahlResult.Size = new System.Drawing.Size(600, 130);
            this.ProduktauswahlResult.TabIndex = 2;
            this.ProduktauswahlResult.TabStop = false;
            // 
            // ProduktauswahlNumpad7
            // 
            this.ProduktauswahlNumpad7.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad7.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad7.Location = new System.Drawing.Point(0, 260);
            this.ProduktauswahlNumpad7.Name = "ProduktauswahlNumpad7";
            this.ProduktauswahlNumpad7.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad7.TabIndex = 3;
            this.ProduktauswahlNumpad7.Text = "7";
            this.ProduktauswahlNumpad7.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad8
            // 
            this.ProduktauswahlNumpad8.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad8.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad8.Location = new System.Drawing.Point(150, 260);
            this.ProduktauswahlNumpad8.Name = "ProduktauswahlNumpad8";
            this.ProduktauswahlNumpad8.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad8.TabIndex = 4;
            this.ProduktauswahlNumpad8.Text = "8";
            this.ProduktauswahlNumpad8.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad9
            // 
            this.ProduktauswahlNumpad9.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad9.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad9.Location = new System.Drawing.Point(300, 260);
            this.ProduktauswahlNumpad9.Name = "ProduktauswahlNumpad9";
            this.ProduktauswahlNumpad9.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad9.TabIndex = 5;
            this.ProduktauswahlNumpad9.Text = "9";
            this.ProduktauswahlNumpad9.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpadClr
            // 
            this.ProduktauswahlNumpadClr.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpadClr.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpadClr.Location = new System.Drawing.Point(450, 260);
            this.ProduktauswahlNumpadClr.Name = "ProduktauswahlNumpadClr";
            this.ProduktauswahlNumpadClr.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpadClr.TabIndex = 6;
            this.ProduktauswahlNumpadClr.Text = "C";
            this.ProduktauswahlNumpadClr.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad4
            // 
            this.ProduktauswahlNumpad4.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad4.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad4.Location = new System.Drawing.Point(0, 365);
            this.ProduktauswahlNumpad4.Name = "ProduktauswahlNumpad4";
            this.ProduktauswahlNumpad4.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad4.TabIndex = 7;
            this.ProduktauswahlNumpad4.Text = "4";
            this.ProduktauswahlNumpad4.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad5
            // 
            this.ProduktauswahlNumpad5.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad5.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad5.Location = new System.Drawing.Point(150, 365);
            this.ProduktauswahlNumpad5.Name = "ProduktauswahlNumpad5";
            this.ProduktauswahlNumpad5.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad5.TabIndex = 8;
            this.ProduktauswahlNumpad5.Text = "5";
            this.ProduktauswahlNumpad5.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad6
            // 
            this.ProduktauswahlNumpad6.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad6.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad6.Location = new System.Drawing.Point(300, 365);
            this.ProduktauswahlNumpad6.Name = "ProduktauswahlNumpad6";
            this.ProduktauswahlNumpad6.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad6.TabIndex = 9;
            this.ProduktauswahlNumpad6.Text = "6";
            this.ProduktauswahlNumpad6.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpadTimes
            // 
            this.ProduktauswahlNumpadTimes.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpadTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpadTimes.Location = new System.Drawing.Point(450, 365);
            this.ProduktauswahlNumpadTimes.Name = "ProduktauswahlNumpadTimes";
            this.ProduktauswahlNumpadTimes.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpadTimes.TabIndex = 10;
            this.ProduktauswahlNumpadTimes.Text = "×";
            this.ProduktauswahlNumpadTimes.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad1
            // 
            this.ProduktauswahlNumpad1.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad1.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad1.Location = new System.Drawing.Point(0, 470);
            this.ProduktauswahlNumpad1.Name = "ProduktauswahlNumpad1";
            this.ProduktauswahlNumpad1.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad1.TabIndex = 11;
            this.ProduktauswahlNumpad1.Text = "1";
            this.ProduktauswahlNumpad1.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad2
            // 
            this.ProduktauswahlNumpad2.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad2.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad2.Location = new System.Drawing.Point(150, 470);
            this.ProduktauswahlNumpad2.Name = "ProduktauswahlNumpad2";
            this.ProduktauswahlNumpad2.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad2.TabIndex = 12;
            this.ProduktauswahlNumpad2.Text = "2";
            this.ProduktauswahlNumpad2.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad3
            // 
            this.ProduktauswahlNumpad3.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad3.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad3.Location = new System.Drawing.Point(300, 470);
            this.ProduktauswahlNumpad3.Name = "ProduktauswahlNumpad3";
            this.ProduktauswahlNumpad3.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad3.TabIndex = 13;
            this.ProduktauswahlNumpad3.Text = "3";
            this.ProduktauswahlNumpad3.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpadPercent
            // 
            this.ProduktauswahlNumpadPercent.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpadPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpadPercent.Location = new System.Drawing.Point(450, 470);
            this.ProduktauswahlNumpadPercent.Name = "ProduktauswahlNumpadPercent";
            this.ProduktauswahlNumpadPercent.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpadPercent.TabIndex = 14;
            this.ProduktauswahlNumpadPercent.Text = "%";
            this.ProduktauswahlNumpadPercent.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpad0
            // 
            this.ProduktauswahlNumpad0.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpad0.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpad0.Location = new System.Drawing.Point(0, 575);
            this.ProduktauswahlNumpad0.Name = "ProduktauswahlNumpad0";
            this.ProduktauswahlNumpad0.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpad0.TabIndex = 15;
            this.ProduktauswahlNumpad0.Text = "0";
            this.ProduktauswahlNumpad0.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpadKomma
            // 
            this.ProduktauswahlNumpadKomma.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpadKomma.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpadKomma.Location = new System.Drawing.Point(150, 575);
            this.ProduktauswahlNumpadKomma.Name = "ProduktauswahlNumpadKomma";
            this.ProduktauswahlNumpadKomma.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpadKomma.TabIndex = 16;
            this.ProduktauswahlNumpadKomma.Text = ",";
            this.ProduktauswahlNumpadKomma.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlEmpty
            // 
            this.ProduktauswahlEmpty.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlEmpty.Enabled = false;
            this.ProduktauswahlEmpty.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlEmpty.Location = new System.Drawing.Point(300, 575);
            this.ProduktauswahlEmpty.Name = "ProduktauswahlEmpty";
            this.ProduktauswahlEmpty.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlEmpty.TabIndex = 17;
            this.ProduktauswahlEmpty.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlNumpadPrice
            // 
            this.ProduktauswahlNumpadPrice.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlNumpadPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlNumpadPrice.Location = new System.Drawing.Point(450, 575);
            this.ProduktauswahlNumpadPrice.Name = "ProduktauswahlNumpadPrice";
            this.ProduktauswahlNumpadPrice.Size = new System.Drawing.Size(140, 95);
            this.ProduktauswahlNumpadPrice.TabIndex = 18;
            this.ProduktauswahlNumpadPrice.Text = "P";
            this.ProduktauswahlNumpadPrice.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlSearch
            // 
            this.ProduktauswahlSearch.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlSearch.Location = new System.Drawing.Point(0, 680);
            this.ProduktauswahlSearch.Name = "ProduktauswahlSearch";
            this.ProduktauswahlSearch.Size = new System.Drawing.Size(290, 95);
            this.ProduktauswahlSearch.TabIndex = 19;
            this.ProduktauswahlSearch.Text = "Suche";
            this.ProduktauswahlSearch.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlEnter
            // 
            this.ProduktauswahlEnter.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlEnter.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.ProduktauswahlEnter.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlEnter.ForeColor = System.Drawing.Color.White;
            this.ProduktauswahlEnter.Location = new System.Drawing.Point(300, 680);
            this.ProduktauswahlEnter.Name = "ProduktauswahlEnter";
            this.ProduktauswahlEnter.Size = new System.Drawing.Size(290, 95);
            this.ProduktauswahlEnter.TabIndex = 20;
            this.ProduktauswahlEnter.Text = "Eingabe";
            this.ProduktauswahlEnter.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlWarenkorbPanel
            // 
            this.ProduktauswahlWarenkorbPanel.Controls.Add(this.ProduktauswahlWarenkorb);
            this.ProduktauswahlWarenkorbPanel.Controls.Add(this.ProduktauswahlZwischensumme);
            this.ProduktauswahlWarenkorbPanel.Controls.Add(this.ProduktauswahlStorno);
            this.ProduktauswahlWarenkorbPanel.Controls.Add(this.ProduktauswahlShowCart);
            this.ProduktauswahlWarenkorbPanel.Controls.Add(this.ProduktauswahlKasse);
            this.ProduktauswahlWarenkorbPanel.Location = new System.Drawing.Point(630, 0);
            this.ProduktauswahlWarenkorbPanel.Name = "ProduktauswahlWarenkorbPanel";
            this.ProduktauswahlWarenkorbPanel.Size = new System.Drawing.Size(630, 780);
            this.ProduktauswahlWarenkorbPanel.TabIndex = 1;
            // 
            // ProduktauswahlWarenkorb
            // 
            this.ProduktauswahlWarenkorb.Location = new System.Drawing.Point(0, 0);
            this.ProduktauswahlWarenkorb.Name = "ProduktauswahlWarenkorb";
            this.ProduktauswahlWarenkorb.Size = new System.Drawing.Size(630, 560);
            this.ProduktauswahlWarenkorb.TabIndex = 0;
            // 
            // ProduktauswahlZwischensumme
            // 
            this.ProduktauswahlZwischensumme.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlZwischensumme.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlZwischensumme.Location = new System.Drawing.Point(0, 570);
            this.ProduktauswahlZwischensumme.Name = "ProduktauswahlZwischensumme";
            this.ProduktauswahlZwischensumme.Size = new System.Drawing.Size(310, 95);
            this.ProduktauswahlZwischensumme.TabIndex = 1;
            this.ProduktauswahlZwischensumme.Text = "Zwischensumme";
            this.ProduktauswahlZwischensumme.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlStorno
            // 
            this.ProduktauswahlStorno.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlStorno.ColorStyle = Valnezo.Controls.UIColorStyle.Red;
            this.ProduktauswahlStorno.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlStorno.ForeColor = System.Drawing.Color.White;
            this.ProduktauswahlStorno.Location = new System.Drawing.Point(320, 570);
            this.ProduktauswahlStorno.Name = "ProduktauswahlStorno";
            this.ProduktauswahlStorno.Size = new System.Drawing.Size(310, 95);
            this.ProduktauswahlStorno.TabIndex = 2;
            this.ProduktauswahlStorno.Text = "Storno";
            this.ProduktauswahlStorno.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlShowCart
            // 
            this.ProduktauswahlShowCart.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlShowCart.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlShowCart.Location = new System.Drawing.Point(0, 675);
            this.ProduktauswahlShowCart.Name = "ProduktauswahlShowCart";
            this.ProduktauswahlShowCart.Size = new System.Drawing.Size(310, 95);
            this.ProduktauswahlShowCart.TabIndex = 3;
            this.ProduktauswahlShowCart.Text = "Warenkorb";
            this.ProduktauswahlShowCart.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlKasse
            // 
            this.ProduktauswahlKasse.BackColor = System.Drawing.Color.White;
            this.ProduktauswahlKasse.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.ProduktauswahlKasse.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktauswahlKasse.ForeColor = System.Drawing.Color.White;
            this.ProduktauswahlKasse.Location = new System.Drawing.Point(320, 675);
            this.ProduktauswahlKasse.Name = "ProduktauswahlKasse";
            this.ProduktauswahlKasse.Size = new System.Drawing.Size(310, 95);
            this.ProduktauswahlKasse.TabIndex = 4;
            this.ProduktauswahlKasse.Text = "Kasse";
            this.ProduktauswahlKasse.UseVisualStyleBackColor = false;
            // 
            // ProduktauswahlFooter
            // 
            this.ProduktauswahlFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.ProduktauswahlFooter.Location = new System.Drawing.Point(0, 951);
            this.ProduktauswahlFooter.Name = "ProduktauswahlFooter";
            this.ProduktauswahlFooter.Size = new System.Drawing.Size(1272, 50);
            this.ProduktauswahlFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ProduktauswahlFooter.TabIndex = 3;
            this.ProduktauswahlFooter.TabStop = false;
            // 
            // ProduktsucheTab
            // 
            this.ProduktsucheTab.BackColor = System.Drawing.Color.White;
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheLogo);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheLabel);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheAbbruch);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppePrev);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe1);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe2);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe3);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe4);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe5);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe6);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe7);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe8);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe9);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppe10);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheGruppeNext);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheMiddlePanel);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheText);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheKeyboard);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheWarenkorbPanel);
            this.ProduktsucheTab.Controls.Add(this.ProduktsucheFooter);
            this.ProduktsucheTab.Location = new System.Drawing.Point(4, 22);
            this.ProduktsucheTab.Name = "ProduktsucheTab";
            this.ProduktsucheTab.Size = new System.Drawing.Size(1272, 1001);
            this.ProduktsucheTab.TabIndex = 5;
            this.ProduktsucheTab.Text = "Produktsuche";
            this.ProduktsucheTab.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheLogo
            // 
            this.ProduktsucheLogo.Location = new System.Drawing.Point(10, 10);
            this.ProduktsucheLogo.Name = "ProduktsucheLogo";
            this.ProduktsucheLogo.Size = new System.Drawing.Size(300, 90);
            this.ProduktsucheLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ProduktsucheLogo.TabIndex = 0;
            this.ProduktsucheLogo.TabStop = false;
            // 
            // ProduktsucheLabel
            // 
            this.ProduktsucheLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheLabel.Location = new System.Drawing.Point(320, 30);
            this.ProduktsucheLabel.Name = "ProduktsucheLabel";
            this.ProduktsucheLabel.Size = new System.Drawing.Size(840, 50);
            this.ProduktsucheLabel.TabIndex = 1;
            this.ProduktsucheLabel.Text = "Produktsuche";
            this.ProduktsucheLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProduktsucheAbbruch
            // 
            this.ProduktsucheAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ProduktsucheAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.ProduktsucheAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.ProduktsucheAbbruch.Name = "ProduktsucheAbbruch";
            this.ProduktsucheAbbruch.Size = new System.Drawing.Size(90, 90);
            this.ProduktsucheAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ProduktsucheAbbruch.TabIndex = 2;
            this.ProduktsucheAbbruch.TabStop = false;
            // 
            // ProduktsucheGruppePrev
            // 
            this.ProduktsucheGruppePrev.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppePrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppePrev.Location = new System.Drawing.Point(5, 105);
            this.ProduktsucheGruppePrev.Name = "ProduktsucheGruppePrev";
            this.ProduktsucheGruppePrev.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppePrev.TabIndex = 3;
            this.ProduktsucheGruppePrev.Text = "▲";
            this.ProduktsucheGruppePrev.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe1
            // 
            this.ProduktsucheGruppe1.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe1.Location = new System.Drawing.Point(5, 148);
            this.ProduktsucheGruppe1.Name = "ProduktsucheGruppe1";
            this.ProduktsucheGruppe1.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe1.TabIndex = 4;
            this.ProduktsucheGruppe1.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe2
            // 
            this.ProduktsucheGruppe2.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe2.Location = new System.Drawing.Point(5, 191);
            this.ProduktsucheGruppe2.Name = "ProduktsucheGruppe2";
            this.ProduktsucheGruppe2.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe2.TabIndex = 5;
            this.ProduktsucheGruppe2.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe3
            // 
            this.ProduktsucheGruppe3.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe3.Location = new System.Drawing.Point(5, 234);
            this.ProduktsucheGruppe3.Name = "ProduktsucheGruppe3";
            this.ProduktsucheGruppe3.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe3.TabIndex = 6;
            this.ProduktsucheGruppe3.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe4
            // 
            this.ProduktsucheGruppe4.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe4.Location = new System.Drawing.Point(5, 277);
            this.ProduktsucheGruppe4.Name = "ProduktsucheGruppe4";
            this.ProduktsucheGruppe4.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe4.TabIndex = 7;
            this.ProduktsucheGruppe4.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe5
            // 
            this.ProduktsucheGruppe5.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe5.Location = new System.Drawing.Point(5, 320);
            this.ProduktsucheGruppe5.Name = "ProduktsucheGruppe5";
            this.ProduktsucheGruppe5.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe5.TabIndex = 8;
            this.ProduktsucheGruppe5.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe6
            // 
            this.ProduktsucheGruppe6.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe6.Location = new System.Drawing.Point(5, 363);
            this.ProduktsucheGruppe6.Name = "ProduktsucheGruppe6";
            this.ProduktsucheGruppe6.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe6.TabIndex = 9;
            this.ProduktsucheGruppe6.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe7
            // 
            this.ProduktsucheGruppe7.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe7.Location = new System.Drawing.Point(5, 406);
            this.ProduktsucheGruppe7.Name = "ProduktsucheGruppe7";
            this.ProduktsucheGruppe7.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe7.TabIndex = 10;
            this.ProduktsucheGruppe7.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe8
            // 
            this.ProduktsucheGruppe8.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe8.Location = new System.Drawing.Point(5, 449);
            this.ProduktsucheGruppe8.Name = "ProduktsucheGruppe8";
            this.ProduktsucheGruppe8.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe8.TabIndex = 11;
            this.ProduktsucheGruppe8.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe9
            // 
            this.ProduktsucheGruppe9.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe9.Location = new System.Drawing.Point(5, 492);
            this.ProduktsucheGruppe9.Name = "ProduktsucheGruppe9";
            this.ProduktsucheGruppe9.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe9.TabIndex = 12;
            this.ProduktsucheGruppe9.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppe10
            // 
            this.ProduktsucheGruppe10.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppe10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppe10.Location = new System.Drawing.Point(5, 535);
            this.ProduktsucheGruppe10.Name = "ProduktsucheGruppe10";
            this.ProduktsucheGruppe10.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppe10.TabIndex = 13;
            this.ProduktsucheGruppe10.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheGruppeNext
            // 
            this.ProduktsucheGruppeNext.BackColor = System.Drawing.Color.White;
            this.ProduktsucheGruppeNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheGruppeNext.Location = new System.Drawing.Point(5, 578);
            this.ProduktsucheGruppeNext.Name = "ProduktsucheGruppeNext";
            this.ProduktsucheGruppeNext.Size = new System.Drawing.Size(180, 40);
            this.ProduktsucheGruppeNext.TabIndex = 14;
            this.ProduktsucheGruppeNext.Text = "▼";
            this.ProduktsucheGruppeNext.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheMiddlePanel
            // 
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProduktPrev);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt1);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt2);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt3);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt4);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt5);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProdukt6);
            this.ProduktsucheMiddlePanel.Controls.Add(this.ProduktsucheProduktNext);
            this.ProduktsucheMiddlePanel.Location = new System.Drawing.Point(190, 105);
            this.ProduktsucheMiddlePanel.Name = "ProduktsucheMiddlePanel";
            this.ProduktsucheMiddlePanel.Size = new System.Drawing.Size(1077, 515);
            this.ProduktsucheMiddlePanel.TabIndex = 15;
            // 
            // ProduktsucheProduktPrev
            // 
            this.ProduktsucheProduktPrev.BackColor = System.Drawing.Color.White;
            this.ProduktsucheProduktPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheProduktPrev.Location = new System.Drawing.Point(0, 0);
            this.ProduktsucheProduktPrev.Name = "ProduktsucheProduktPrev";
            this.ProduktsucheProduktPrev.Size = new System.Drawing.Size(45, 512);
            this.ProduktsucheProduktPrev.TabIndex = 0;
            this.ProduktsucheProduktPrev.Text = "<";
            this.ProduktsucheProduktPrev.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheProdukt1
            // 
            this.ProduktsucheProdukt1.Location = new System.Drawing.Point(50, 0);
            this.ProduktsucheProdukt1.Name = "ProduktsucheProdukt1";
            this.ProduktsucheProdukt1.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt1.TabIndex = 1;
            // 
            // ProduktsucheProdukt2
            // 
            this.ProduktsucheProdukt2.Location = new System.Drawing.Point(376, 0);
            this.ProduktsucheProdukt2.Name = "ProduktsucheProdukt2";
            this.ProduktsucheProdukt2.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt2.TabIndex = 2;
            // 
            // ProduktsucheProdukt3
            // 
            this.ProduktsucheProdukt3.Location = new System.Drawing.Point(702, 0);
            this.ProduktsucheProdukt3.Name = "ProduktsucheProdukt3";
            this.ProduktsucheProdukt3.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt3.TabIndex = 3;
            // 
            // ProduktsucheProdukt4
            // 
            this.ProduktsucheProdukt4.Location = new System.Drawing.Point(50, 261);
            this.ProduktsucheProdukt4.Name = "ProduktsucheProdukt4";
            this.ProduktsucheProdukt4.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt4.TabIndex = 4;
            // 
            // ProduktsucheProdukt5
            // 
            this.ProduktsucheProdukt5.Location = new System.Drawing.Point(376, 261);
            this.ProduktsucheProdukt5.Name = "ProduktsucheProdukt5";
            this.ProduktsucheProdukt5.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt5.TabIndex = 5;
            // 
            // ProduktsucheProdukt6
            // 
            this.ProduktsucheProdukt6.Location = new System.Drawing.Point(702, 261);
            this.ProduktsucheProdukt6.Name = "ProduktsucheProdukt6";
            this.ProduktsucheProdukt6.Size = new System.Drawing.Size(321, 251);
            this.ProduktsucheProdukt6.TabIndex = 6;
            // 
            // ProduktsucheProduktNext
            // 
            this.ProduktsucheProduktNext.BackColor = System.Drawing.Color.White;
            this.ProduktsucheProduktNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheProduktNext.Location = new System.Drawing.Point(1028, 0);
            this.ProduktsucheProduktNext.Name = "ProduktsucheProduktNext";
            this.ProduktsucheProduktNext.Size = new System.Drawing.Size(45, 512);
            this.ProduktsucheProduktNext.TabIndex = 7;
            this.ProduktsucheProduktNext.Text = ">";
            this.ProduktsucheProduktNext.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheText
            // 
            this.ProduktsucheText.BackColor = System.Drawing.Color.White;
            this.ProduktsucheText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheText.Location = new System.Drawing.Point(5, 628);
            this.ProduktsucheText.Name = "ProduktsucheText";
            this.ProduktsucheText.Size = new System.Drawing.Size(880, 50);
            this.ProduktsucheText.TabIndex = 16;
            // 
            // ProduktsucheKeyboard
            // 
            this.ProduktsucheKeyboard.Location = new System.Drawing.Point(5, 683);
            this.ProduktsucheKeyboard.Name = "ProduktsucheKeyboard";
            this.ProduktsucheKeyboard.Size = new System.Drawing.Size(880, 255);
            this.ProduktsucheKeyboard.TabIndex = 17;
            // 
            // ProduktsucheWarenkorbPanel
            // 
            this.ProduktsucheWarenkorbPanel.Controls.Add(this.ProduktsucheBon);
            this.ProduktsucheWarenkorbPanel.Controls.Add(this.ProduktsucheZwischensumme);
            this.ProduktsucheWarenkorbPanel.Controls.Add(this.ProduktsucheStorno);
            this.ProduktsucheWarenkorbPanel.Controls.Add(this.ProduktsucheShowCart);
            this.ProduktsucheWarenkorbPanel.Controls.Add(this.ProduktsucheKasse);
            this.ProduktsucheWarenkorbPanel.Location = new System.Drawing.Point(890, 628);
            this.ProduktsucheWarenkorbPanel.Name = "ProduktsucheWarenkorbPanel";
            this.ProduktsucheWarenkorbPanel.Size = new System.Drawing.Size(377, 310);
            this.ProduktsucheWarenkorbPanel.TabIndex = 18;
            // 
            // ProduktsucheBon
            // 
            this.ProduktsucheBon.Location = new System.Drawing.Point(0, 0);
            this.ProduktsucheBon.Name = "ProduktsucheBon";
            this.ProduktsucheBon.Size = new System.Drawing.Size(377, 190);
            this.ProduktsucheBon.TabIndex = 0;
            // 
            // ProduktsucheZwischensumme
            // 
            this.ProduktsucheZwischensumme.BackColor = System.Drawing.Color.White;
            this.ProduktsucheZwischensumme.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheZwischensumme.Location = new System.Drawing.Point(0, 195);
            this.ProduktsucheZwischensumme.Name = "ProduktsucheZwischensumme";
            this.ProduktsucheZwischensumme.Size = new System.Drawing.Size(185, 55);
            this.ProduktsucheZwischensumme.TabIndex = 1;
            this.ProduktsucheZwischensumme.Text = "Zwischensumme";
            this.ProduktsucheZwischensumme.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheStorno
            // 
            this.ProduktsucheStorno.BackColor = System.Drawing.Color.White;
            this.ProduktsucheStorno.ColorStyle = Valnezo.Controls.UIColorStyle.Red;
            this.ProduktsucheStorno.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheStorno.ForeColor = System.Drawing.Color.White;
            this.ProduktsucheStorno.Location = new System.Drawing.Point(192, 195);
            this.ProduktsucheStorno.Name = "ProduktsucheStorno";
            this.ProduktsucheStorno.Size = new System.Drawing.Size(185, 55);
            this.ProduktsucheStorno.TabIndex = 2;
            this.ProduktsucheStorno.Text = "Storno";
            this.ProduktsucheStorno.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheShowCart
            // 
            this.ProduktsucheShowCart.BackColor = System.Drawing.Color.White;
            this.ProduktsucheShowCart.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheShowCart.Location = new System.Drawing.Point(0, 255);
            this.ProduktsucheShowCart.Name = "ProduktsucheShowCart";
            this.ProduktsucheShowCart.Size = new System.Drawing.Size(185, 55);
            this.ProduktsucheShowCart.TabIndex = 3;
            this.ProduktsucheShowCart.Text = "Warenkorb";
            this.ProduktsucheShowCart.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheKasse
            // 
            this.ProduktsucheKasse.BackColor = System.Drawing.Color.White;
            this.ProduktsucheKasse.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.ProduktsucheKasse.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProduktsucheKasse.ForeColor = System.Drawing.Color.White;
            this.ProduktsucheKasse.Location = new System.Drawing.Point(192, 255);
            this.ProduktsucheKasse.Name = "ProduktsucheKasse";
            this.ProduktsucheKasse.Size = new System.Drawing.Size(185, 55);
            this.ProduktsucheKasse.TabIndex = 4;
            this.ProduktsucheKasse.Text = "Kasse";
            this.ProduktsucheKasse.UseVisualStyleBackColor = false;
            // 
            // ProduktsucheFooter
            // 
            this.ProduktsucheFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.ProduktsucheFooter.Location = new System.Drawing.Point(0, 951);
            this.ProduktsucheFooter.Name = "ProduktsucheFooter";
            this.ProduktsucheFooter.Size = new System.Drawing.Size(1272, 50);
            this.ProduktsucheFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ProduktsucheFooter.TabIndex = 19;
            this.ProduktsucheFooter.TabStop = false;
            // 
            // BetonmengenwahlTab
            // 
            this.BetonmengenwahlTab.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlTab.Controls.Add(this.BetonmengenwahlLogo);
            this.BetonmengenwahlTab.Controls.Add(this.BetonmengenwahlAbbruch);
            this.BetonmengenwahlTab.Controls.Add(this.BetonmengenwahlBackground);
            this.BetonmengenwahlTab.Controls.Add(this.BetonmengenwahlFooter);
            this.BetonmengenwahlTab.Location = new System.Drawing.Point(4, 22);
            this.BetonmengenwahlTab.Name = "BetonmengenwahlTab";
            this.BetonmengenwahlTab.Size = new System.Drawing.Size(1272, 1001);
            this.BetonmengenwahlTab.TabIndex = 6;
            this.BetonmengenwahlTab.Text = "Betonmengenwahl";
            this.BetonmengenwahlTab.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlLogo
            // 
            this.BetonmengenwahlLogo.Location = new System.Drawing.Point(10, 10);
            this.BetonmengenwahlLogo.Name = "BetonmengenwahlLogo";
            this.BetonmengenwahlLogo.Size = new System.Drawing.Size(300, 90);
            this.BetonmengenwahlLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BetonmengenwahlLogo.TabIndex = 0;
            this.BetonmengenwahlLogo.TabStop = false;
            // 
            // BetonmengenwahlAbbruch
            // 
            this.BetonmengenwahlAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BetonmengenwahlAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.BetonmengenwahlAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.BetonmengenwahlAbbruch.Name = "BetonmengenwahlAbbruch";
            this.BetonmengenwahlAbbruch.Size = new System.Drawing.Size(90, 90);
            this.BetonmengenwahlAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BetonmengenwahlAbbruch.TabIndex = 1;
            this.BetonmengenwahlAbbruch.TabStop = false;
            // 
            // BetonmengenwahlBackground
            // 
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlHeadline);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlText);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWeightLabel);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlMengeWarning);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad7);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad8);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad9);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad4);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad5);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad6);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad1);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad2);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad3);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad0);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlNumPad00);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWasserXS);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWasserS);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWasserM);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWasserL);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlWasserXL);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlEinePortion);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlPortionswahl);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlVariabel);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlPortionenLabel);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlLess);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlPortionen);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlMore);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlPortionenLabelGröße);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlPortionenBestätigen);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlVerzögererLabel);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlVerzögererJa);
            this.BetonmengenwahlBackground.Controls.Add(this.BetonmengenwahlVerzögererNein);
            this.BetonmengenwahlBackground.Location = new System.Drawing.Point(20, 105);
            this.BetonmengenwahlBackground.Name = "BetonmengenwahlBackground";
            this.BetonmengenwahlBackground.Size = new System.Drawing.Size(1230, 835);
            this.BetonmengenwahlBackground.TabIndex = 2;
            // 
            // BetonmengenwahlHeadline
            // 
            this.BetonmengenwahlHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlHeadline.Location = new System.Drawing.Point(0, 0);
            this.BetonmengenwahlHeadline.Name = "BetonmengenwahlHeadline";
            this.BetonmengenwahlHeadline.Size = new System.Drawing.Size(1230, 45);
            this.BetonmengenwahlHeadline.TabIndex = 0;
            this.BetonmengenwahlHeadline.Text = "Betonmenge wählen";
            this.BetonmengenwahlHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BetonmengenwahlText
            // 
            this.BetonmengenwahlText.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlText.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlText.Location = new System.Drawing.Point(0, 50);
            this.BetonmengenwahlText.Name = "BetonmengenwahlText";
            this.BetonmengenwahlText.Size = new System.Drawing.Size(580, 80);
            this.BetonmengenwahlText.TabIndex = 1;
            // 
            // BetonmengenwahlWeightLabel
            // 
            this.BetonmengenwahlWeightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWeightLabel.Location = new System.Drawing.Point(0, 135);
            this.BetonmengenwahlWeightLabel.Name = "BetonmengenwahlWeightLabel";
            this.BetonmengenwahlWeightLabel.Size = new System.Drawing.Size(580, 40);
            this.BetonmengenwahlWeightLabel.TabIndex = 2;
            this.BetonmengenwahlWeightLabel.Text = "≈ 0 kg";
            this.BetonmengenwahlWeightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BetonmengenwahlMengeWarning
            // 
            this.BetonmengenwahlMengeWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlMengeWarning.ForeColor = System.Drawing.Color.Red;
            this.BetonmengenwahlMengeWarning.Location = new System.Drawing.Point(0, 180);
            this.BetonmengenwahlMengeWarning.Name = "BetonmengenwahlMengeWarning";
            this.BetonmengenwahlMengeWarning.Size = new System.Drawing.Size(580, 40);
            this.BetonmengenwahlMengeWarning.TabIndex = 3;
            this.BetonmengenwahlMengeWarning.Text = "Die Menge wurde auf den erlaubten Bereich gesetzt.";
            this.BetonmengenwahlMengeWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BetonmengenwahlNumPad7
            // 
            this.BetonmengenwahlNumPad7.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad7.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad7.Location = new System.Drawing.Point(0, 230);
            this.BetonmengenwahlNumPad7.Name = "BetonmengenwahlNumPad7";
            this.BetonmengenwahlNumPad7.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad7.TabIndex = 4;
            this.BetonmengenwahlNumPad7.Text = "7";
            this.BetonmengenwahlNumPad7.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad8
            // 
            this.BetonmengenwahlNumPad8.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad8.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad8.Location = new System.Drawing.Point(196, 230);
            this.BetonmengenwahlNumPad8.Name = "BetonmengenwahlNumPad8";
            this.BetonmengenwahlNumPad8.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad8.TabIndex = 5;
            this.BetonmengenwahlNumPad8.Text = "8";
            this.BetonmengenwahlNumPad8.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad9
            // 
            this.BetonmengenwahlNumPad9.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad9.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad9.Location = new System.Drawing.Point(392, 230);
            this.BetonmengenwahlNumPad9.Name = "BetonmengenwahlNumPad9";
            this.BetonmengenwahlNumPad9.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad9.TabIndex = 6;
            this.BetonmengenwahlNumPad9.Text = "9";
            this.BetonmengenwahlNumPad9.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad4
            // 
            this.BetonmengenwahlNumPad4.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad4.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad4.Location = new System.Drawing.Point(0, 330);
            this.BetonmengenwahlNumPad4.Name = "BetonmengenwahlNumPad4";
            this.BetonmengenwahlNumPad4.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad4.TabIndex = 7;
            this.BetonmengenwahlNumPad4.Text = "4";
            this.BetonmengenwahlNumPad4.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad5
            // 
            this.BetonmengenwahlNumPad5.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad5.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad5.Location = new System.Drawing.Point(196, 330);
            this.BetonmengenwahlNumPad5.Name = "BetonmengenwahlNumPad5";
            this.BetonmengenwahlNumPad5.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad5.TabIndex = 8;
            this.BetonmengenwahlNumPad5.Text = "5";
            this.BetonmengenwahlNumPad5.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad6
            // 
            this.BetonmengenwahlNumPad6.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad6.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad6.Location = new System.Drawing.Point(392, 330);
            this.BetonmengenwahlNumPad6.Name = "BetonmengenwahlNumPad6";
            this.BetonmengenwahlNumPad6.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad6.TabIndex = 9;
            this.BetonmengenwahlNumPad6.Text = "6";
            this.BetonmengenwahlNumPad6.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad1
            // 
            this.BetonmengenwahlNumPad1.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad1.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad1.Location = new System.Drawing.Point(0, 430);
            this.BetonmengenwahlNumPad1.Name = "BetonmengenwahlNumPad1";
            this.BetonmengenwahlNumPad1.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad1.TabIndex = 10;
            this.BetonmengenwahlNumPad1.Text = "1";
            this.BetonmengenwahlNumPad1.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad2
            // 
            this.BetonmengenwahlNumPad2.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad2.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad2.Location = new System.Drawing.Point(196, 430);
            this.BetonmengenwahlNumPad2.Name = "BetonmengenwahlNumPad2";
            this.BetonmengenwahlNumPad2.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad2.TabIndex = 11;
            this.BetonmengenwahlNumPad2.Text = "2";
            this.BetonmengenwahlNumPad2.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad3
            // 
            this.BetonmengenwahlNumPad3.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad3.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad3.Location = new System.Drawing.Point(392, 430);
            this.BetonmengenwahlNumPad3.Name = "BetonmengenwahlNumPad3";
            this.BetonmengenwahlNumPad3.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad3.TabIndex = 12;
            this.BetonmengenwahlNumPad3.Text = "3";
            this.BetonmengenwahlNumPad3.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad0
            // 
            this.BetonmengenwahlNumPad0.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad0.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad0.Location = new System.Drawing.Point(0, 530);
            this.BetonmengenwahlNumPad0.Name = "BetonmengenwahlNumPad0";
            this.BetonmengenwahlNumPad0.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad0.TabIndex = 13;
            this.BetonmengenwahlNumPad0.Text = "0";
            this.BetonmengenwahlNumPad0.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlNumPad00
            // 
            this.BetonmengenwahlNumPad00.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlNumPad00.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlNumPad00.Location = new System.Drawing.Point(196, 530);
            this.BetonmengenwahlNumPad00.Name = "BetonmengenwahlNumPad00";
            this.BetonmengenwahlNumPad00.Size = new System.Drawing.Size(186, 90);
            this.BetonmengenwahlNumPad00.TabIndex = 14;
            this.BetonmengenwahlNumPad00.Text = "00";
            this.BetonmengenwahlNumPad00.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlWasserXS
            // 
            this.BetonmengenwahlWasserXS.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlWasserXS.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWasserXS.Location = new System.Drawing.Point(620, 50);
            this.BetonmengenwahlWasserXS.Name = "BetonmengenwahlWasserXS";
            this.BetonmengenwahlWasserXS.Size = new System.Drawing.Size(114, 80);
            this.BetonmengenwahlWasserXS.TabIndex = 15;
            this.BetonmengenwahlWasserXS.Text = "-15 %";
            this.BetonmengenwahlWasserXS.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlWasserS
            // 
            this.BetonmengenwahlWasserS.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlWasserS.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWasserS.Location = new System.Drawing.Point(742, 50);
            this.BetonmengenwahlWasserS.Name = "BetonmengenwahlWasserS";
            this.BetonmengenwahlWasserS.Size = new System.Drawing.Size(114, 80);
            this.BetonmengenwahlWasserS.TabIndex = 16;
            this.BetonmengenwahlWasserS.Text = "-10 %";
            this.BetonmengenwahlWasserS.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlWasserM
            // 
            this.BetonmengenwahlWasserM.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlWasserM.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWasserM.Location = new System.Drawing.Point(864, 50);
            this.BetonmengenwahlWasserM.Name = "BetonmengenwahlWasserM";
            this.BetonmengenwahlWasserM.Size = new System.Drawing.Size(114, 80);
            this.BetonmengenwahlWasserM.TabIndex = 17;
            this.BetonmengenwahlWasserM.Text = "±0 %";
            this.BetonmengenwahlWasserM.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlWasserL
            // 
            this.BetonmengenwahlWasserL.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlWasserL.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWasserL.Location = new System.Drawing.Point(986, 50);
            this.BetonmengenwahlWasserL.Name = "BetonmengenwahlWasserL";
            this.BetonmengenwahlWasserL.Size = new System.Drawing.Size(114, 80);
            this.BetonmengenwahlWasserL.TabIndex = 18;
            this.BetonmengenwahlWasserL.Text = "+10 %";
            this.BetonmengenwahlWasserL.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlWasserXL
            // 
            this.BetonmengenwahlWasserXL.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlWasserXL.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlWasserXL.Location = new System.Drawing.Point(1108, 50);
            this.BetonmengenwahlWasserXL.Name = "BetonmengenwahlWasserXL";
            this.BetonmengenwahlWasserXL.Size = new System.Drawing.Size(114, 80);
            this.BetonmengenwahlWasserXL.TabIndex = 19;
            this.BetonmengenwahlWasserXL.Text = "+15 %";
            this.BetonmengenwahlWasserXL.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlEinePortion
            // 
            this.BetonmengenwahlEinePortion.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlEinePortion.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlEinePortion.Location = new System.Drawing.Point(620, 150);
            this.BetonmengenwahlEinePortion.Name = "BetonmengenwahlEinePortion";
            this.BetonmengenwahlEinePortion.Size = new System.Drawing.Size(600, 80);
            this.BetonmengenwahlEinePortion.TabIndex = 20;
            this.BetonmengenwahlEinePortion.Text = "Kontinuierliche Mischung";
            this.BetonmengenwahlEinePortion.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlPortionswahl
            // 
            this.BetonmengenwahlPortionswahl.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlPortionswahl.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlPortionswahl.Location = new System.Drawing.Point(620, 240);
            this.BetonmengenwahlPortionswahl.Name = "BetonmengenwahlPortionswahl";
            this.BetonmengenwahlPortionswahl.Size = new System.Drawing.Size(600, 80);
            this.BetonmengenwahlPortionswahl.TabIndex = 21;
            this.BetonmengenwahlPortionswahl.Text = "Portionen wählen";
            this.BetonmengenwahlPortionswahl.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlVariabel
            // 
            this.BetonmengenwahlVariabel.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlVariabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlVariabel.Location = new System.Drawing.Point(620, 330);
            this.BetonmengenwahlVariabel.Name = "BetonmengenwahlVariabel";
            this.BetonmengenwahlVariabel.Size = new System.Drawing.Size(600, 80);
            this.BetonmengenwahlVariabel.TabIndex = 22;
            this.BetonmengenwahlVariabel.Text = "Variable Menge";
            this.BetonmengenwahlVariabel.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlPortionenLabel
            // 
            this.BetonmengenwahlPortionenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlPortionenLabel.Location = new System.Drawing.Point(620, 430);
            this.BetonmengenwahlPortionenLabel.Name = "BetonmengenwahlPortionenLabel";
            this.BetonmengenwahlPortionenLabel.Size = new System.Drawing.Size(600, 40);
            this.BetonmengenwahlPortionenLabel.TabIndex = 23;
            this.BetonmengenwahlPortionenLabel.Text = "Anzahl Portionen";
            this.BetonmengenwahlPortionenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BetonmengenwahlLess
            // 
            this.BetonmengenwahlLess.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlLess.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlLess.Location = new System.Drawing.Point(620, 475);
            this.BetonmengenwahlLess.Name = "BetonmengenwahlLess";
            this.BetonmengenwahlLess.Size = new System.Drawing.Size(100, 80);
            this.BetonmengenwahlLess.TabIndex = 24;
            this.BetonmengenwahlLess.Text = "-";
            this.BetonmengenwahlLess.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlPortionen
            // 
            this.BetonmengenwahlPortionen.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlPortionen.Location = new System.Drawing.Point(730, 475);
            this.BetonmengenwahlPortionen.Name = "BetonmengenwahlPortionen";
            this.BetonmengenwahlPortionen.Size = new System.Drawing.Size(380, 80);
            this.BetonmengenwahlPortionen.TabIndex = 25;
            this.BetonmengenwahlPortionen.Text = "1";
            this.BetonmengenwahlPortionen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BetonmengenwahlMore
            // 
            this.BetonmengenwahlMore.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlMore.Location = new System.Drawing.Point(1120, 475);
            this.BetonmengenwahlMore.Name = "BetonmengenwahlMore";
            this.BetonmengenwahlMore.Size = new System.Drawing.Size(100, 80);
            this.BetonmengenwahlMore.TabIndex = 26;
            this.BetonmengenwahlMore.Text = "+";
            this.BetonmengenwahlMore.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlPortionenLabelGröße
            // 
            this.BetonmengenwahlPortionenLabelGröße.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlPortionenLabelGröße.Location = new System.Drawing.Point(620, 565);
            this.BetonmengenwahlPortionenLabelGröße.Name = "BetonmengenwahlPortionenLabelGröße";
            this.BetonmengenwahlPortionenLabelGröße.Size = new System.Drawing.Size(600, 40);
            this.BetonmengenwahlPortionenLabelGröße.TabIndex = 27;
            this.BetonmengenwahlPortionenLabelGröße.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BetonmengenwahlPortionenBestätigen
            // 
            this.BetonmengenwahlPortionenBestätigen.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlPortionenBestätigen.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.BetonmengenwahlPortionenBestätigen.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlPortionenBestätigen.ForeColor = System.Drawing.Color.White;
            this.BetonmengenwahlPortionenBestätigen.Location = new System.Drawing.Point(620, 615);
            this.BetonmengenwahlPortionenBestätigen.Name = "BetonmengenwahlPortionenBestätigen";
            this.BetonmengenwahlPortionenBestätigen.Size = new System.Drawing.Size(600, 80);
            this.BetonmengenwahlPortionenBestätigen.TabIndex = 28;
            this.BetonmengenwahlPortionenBestätigen.Text = "Bestätigen";
            this.BetonmengenwahlPortionenBestätigen.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlVerzögererLabel
            // 
            this.BetonmengenwahlVerzögererLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlVerzögererLabel.Location = new System.Drawing.Point(620, 705);
            this.BetonmengenwahlVerzögererLabel.Name = "BetonmengenwahlVerzögererLabel";
            this.BetonmengenwahlVerzögererLabel.Size = new System.Drawing.Size(600, 40);
            this.BetonmengenwahlVerzögererLabel.TabIndex = 29;
            this.BetonmengenwahlVerzögererLabel.Text = "Verzögerer hinzufügen?";
            this.BetonmengenwahlVerzögererLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BetonmengenwahlVerzögererJa
            // 
            this.BetonmengenwahlVerzögererJa.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlVerzögererJa.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.BetonmengenwahlVerzögererJa.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlVerzögererJa.ForeColor = System.Drawing.Color.White;
            this.BetonmengenwahlVerzögererJa.Location = new System.Drawing.Point(620, 750);
            this.BetonmengenwahlVerzögererJa.Name = "BetonmengenwahlVerzögererJa";
            this.BetonmengenwahlVerzögererJa.Size = new System.Drawing.Size(295, 80);
            this.BetonmengenwahlVerzögererJa.TabIndex = 30;
            this.BetonmengenwahlVerzögererJa.Text = "Ja";
            this.BetonmengenwahlVerzögererJa.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlVerzögererNein
            // 
            this.BetonmengenwahlVerzögererNein.BackColor = System.Drawing.Color.White;
            this.BetonmengenwahlVerzögererNein.ColorStyle = Valnezo.Controls.UIColorStyle.Red;
            this.BetonmengenwahlVerzögererNein.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonmengenwahlVerzögererNein.ForeColor = System.Drawing.Color.White;
            this.BetonmengenwahlVerzögererNein.Location = new System.Drawing.Point(925, 750);
            this.BetonmengenwahlVerzögererNein.Name = "BetonmengenwahlVerzögererNein";
            this.BetonmengenwahlVerzögererNein.Size = new System.Drawing.Size(295, 80);
            this.BetonmengenwahlVerzögererNein.TabIndex = 31;
            this.BetonmengenwahlVerzögererNein.Text = "Nein";
            this.BetonmengenwahlVerzögererNein.UseVisualStyleBackColor = false;
            // 
            // BetonmengenwahlFooter
            // 
            this.BetonmengenwahlFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.BetonmengenwahlFooter.Location = new System.Drawing.Point(0, 951);
            this.BetonmengenwahlFooter.Name = "BetonmengenwahlFooter";
            this.BetonmengenwahlFooter.Size = new System.Drawing.Size(1272, 50);
            this.BetonmengenwahlFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.BetonmengenwahlFooter.TabIndex = 3;
            this.BetonmengenwahlFooter.TabStop = false;
            // 
            // MengenwahlTab
            // 
            this.MengenwahlTab.BackColor = System.Drawing.Color.White;
            this.MengenwahlTab.Controls.Add(this.MengenwahlLogo);
            this.MengenwahlTab.Controls.Add(this.MengenwahlAbbruch);
            this.MengenwahlTab.Controls.Add(this.MengenwahlHintergrund);
            this.MengenwahlTab.Controls.Add(this.MengenwahlFooter);
            this.MengenwahlTab.Location = new System.Drawing.Point(4, 22);
            this.MengenwahlTab.Name = "MengenwahlTab";
            this.MengenwahlTab.Size = new System.Drawing.Size(1272, 1001);
            this.MengenwahlTab.TabIndex = 7;
            this.MengenwahlTab.Text = "Mengenwahl";
            this.MengenwahlTab.UseVisualStyleBackColor = false;
            // 
            // MengenwahlLogo
            // 
            this.MengenwahlLogo.Location = new System.Drawing.Point(10, 10);
            this.MengenwahlLogo.Name = "MengenwahlLogo";
            this.MengenwahlLogo.Size = new System.Drawing.Size(300, 90);
            this.MengenwahlLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.MengenwahlLogo.TabIndex = 0;
            this.MengenwahlLogo.TabStop = false;
            // 
            // MengenwahlAbbruch
            // 
            this.MengenwahlAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MengenwahlAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.MengenwahlAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.MengenwahlAbbruch.Name = "MengenwahlAbbruch";
            this.MengenwahlAbbruch.Size = new System.Drawing.Size(90, 90);
            this.MengenwahlAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.MengenwahlAbbruch.TabIndex = 1;
            this.MengenwahlAbbruch.TabStop = false;
            // 
            // MengenwahlHintergrund
            // 
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlTitel);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlText);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlEinheit);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum7);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum8);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum9);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum4);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum5);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum6);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum1);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum2);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum3);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum0);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlNum00);
            this.MengenwahlHintergrund.Controls.Add(this.MengenwahlWeiter);
            this.MengenwahlHintergrund.Location = new System.Drawing.Point(336, 110);
            this.MengenwahlHintergrund.Name = "MengenwahlHintergrund";
            this.MengenwahlHintergrund.Size = new System.Drawing.Size(600, 700);
            this.MengenwahlHintergrund.TabIndex = 2;
            // 
            // MengenwahlTitel
            // 
            this.MengenwahlTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlTitel.Location = new System.Drawing.Point(0, 0);
            this.MengenwahlTitel.Name = "MengenwahlTitel";
            this.MengenwahlTitel.Size = new System.Drawing.Size(600, 45);
            this.MengenwahlTitel.TabIndex = 0;
            this.MengenwahlTitel.Text = "Menge eingeben";
            this.MengenwahlTitel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MengenwahlText
            // 
            this.MengenwahlText.BackColor = System.Drawing.Color.White;
            this.MengenwahlText.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlText.Location = new System.Drawing.Point(0, 50);
            this.MengenwahlText.Name = "MengenwahlText";
            this.MengenwahlText.Size = new System.Drawing.Size(440, 80);
            this.MengenwahlText.TabIndex = 1;
            // The unit stands beside it (MengenwahlEinheit) and "Weiter" parses the text as a number.
            this.MengenwahlText.VolumeUnit = "";
            // 
            // MengenwahlEinheit
            // 
            this.MengenwahlEinheit.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlEinheit.Location = new System.Drawing.Point(450, 50);
            this.MengenwahlEinheit.Name = "MengenwahlEinheit";
            this.MengenwahlEinheit.Size = new System.Drawing.Size(150, 80);
            this.MengenwahlEinheit.TabIndex = 2;
            this.MengenwahlEinheit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MengenwahlNum7
            // 
            this.MengenwahlNum7.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum7.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum7.Location = new System.Drawing.Point(0, 145);
            this.MengenwahlNum7.Name = "MengenwahlNum7";
            this.MengenwahlNum7.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum7.TabIndex = 3;
            this.MengenwahlNum7.Text = "7";
            this.MengenwahlNum7.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum8
            // 
            this.MengenwahlNum8.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum8.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum8.Location = new System.Drawing.Point(205, 145);
            this.MengenwahlNum8.Name = "MengenwahlNum8";
            this.MengenwahlNum8.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum8.TabIndex = 4;
            this.MengenwahlNum8.Text = "8";
            this.MengenwahlNum8.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum9
            // 
            this.MengenwahlNum9.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum9.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum9.Location = new System.Drawing.Point(410, 145);
            this.MengenwahlNum9.Name = "MengenwahlNum9";
            this.MengenwahlNum9.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum9.TabIndex = 5;
            this.MengenwahlNum9.Text = "9";
            this.MengenwahlNum9.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum4
            // 
            this.MengenwahlNum4.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum4.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum4.Location = new System.Drawing.Point(0, 260);
            this.MengenwahlNum4.Name = "MengenwahlNum4";
            this.MengenwahlNum4.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum4.TabIndex = 6;
            this.MengenwahlNum4.Text = "4";
            this.MengenwahlNum4.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum5
            // 
            this.MengenwahlNum5.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum5.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum5.Location = new System.Drawing.Point(205, 260);
            this.MengenwahlNum5.Name = "MengenwahlNum5";
            this.MengenwahlNum5.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum5.TabIndex = 7;
            this.MengenwahlNum5.Text = "5";
            this.MengenwahlNum5.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum6
            // 
            this.MengenwahlNum6.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum6.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum6.Location = new System.Drawing.Point(410, 260);
            this.MengenwahlNum6.Name = "MengenwahlNum6";
            this.MengenwahlNum6.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum6.TabIndex = 8;
            this.MengenwahlNum6.Text = "6";
            this.MengenwahlNum6.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum1
            // 
            this.MengenwahlNum1.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum1.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum1.Location = new System.Drawing.Point(0, 375);
            this.MengenwahlNum1.Name = "MengenwahlNum1";
            this.MengenwahlNum1.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum1.TabIndex = 9;
            this.MengenwahlNum1.Text = "1";
            this.MengenwahlNum1.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum2
            // 
            this.MengenwahlNum2.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum2.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum2.Location = new System.Drawing.Point(205, 375);
            this.MengenwahlNum2.Name = "MengenwahlNum2";
            this.MengenwahlNum2.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum2.TabIndex = 10;
            this.MengenwahlNum2.Text = "2";
            this.MengenwahlNum2.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum3
            // 
            this.MengenwahlNum3.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum3.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum3.Location = new System.Drawing.Point(410, 375);
            this.MengenwahlNum3.Name = "MengenwahlNum3";
            this.MengenwahlNum3.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum3.TabIndex = 11;
            this.MengenwahlNum3.Text = "3";
            this.MengenwahlNum3.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum0
            // 
            this.MengenwahlNum0.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum0.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum0.Location = new System.Drawing.Point(0, 490);
            this.MengenwahlNum0.Name = "MengenwahlNum0";
            this.MengenwahlNum0.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum0.TabIndex = 12;
            this.MengenwahlNum0.Text = "0";
            this.MengenwahlNum0.UseVisualStyleBackColor = false;
            // 
            // MengenwahlNum00
            // 
            this.MengenwahlNum00.BackColor = System.Drawing.Color.White;
            this.MengenwahlNum00.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlNum00.Location = new System.Drawing.Point(205, 490);
            this.MengenwahlNum00.Name = "MengenwahlNum00";
            this.MengenwahlNum00.Size = new System.Drawing.Size(190, 100);
            this.MengenwahlNum00.TabIndex = 13;
            this.MengenwahlNum00.Text = "00";
            this.MengenwahlNum00.UseVisualStyleBackColor = false;
            // 
            // MengenwahlWeiter
            // 
            this.MengenwahlWeiter.BackColor = System.Drawing.Color.White;
            this.MengenwahlWeiter.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.MengenwahlWeiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MengenwahlWeiter.ForeColor = System.Drawing.Color.White;
            this.MengenwahlWeiter.Location = new System.Drawing.Point(0, 590);
            this.MengenwahlWeiter.Name = "MengenwahlWeiter";
            this.MengenwahlWeiter.Size = new System.Drawing.Size(600, 100);
            this.MengenwahlWeiter.TabIndex = 14;
            this.MengenwahlWeiter.Text = "Weiter";
            this.MengenwahlWeiter.UseVisualStyleBackColor = false;
            // 
            // MengenwahlFooter
            // 
            this.MengenwahlFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.MengenwahlFooter.Location = new System.Drawing.Point(0, 951);
            this.MengenwahlFooter.Name = "MengenwahlFooter";
            this.MengenwahlFooter.Size = new System.Drawing.Size(1272, 50);
            this.MengenwahlFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.MengenwahlFooter.TabIndex = 3;
            this.MengenwahlFooter.TabStop = false;
            // 
            // UnterschriftTab
            // 
            this.UnterschriftTab.BackColor = System.Drawing.Color.White;
            this.UnterschriftTab.Controls.Add(this.UnterschriftLogo);
            this.UnterschriftTab.Controls.Add(this.UnterschriftHeadlineLabel);
            this.UnterschriftTab.Controls.Add(this.UnterschriftErrorLabel);
            this.UnterschriftTab.Controls.Add(this.UnterschriftFooter);
            this.UnterschriftTab.Location = new System.Drawing.Point(4, 22);
            this.UnterschriftTab.Name = "UnterschriftTab";
            this.UnterschriftTab.Size = new System.Drawing.Size(1272, 1001);
            this.UnterschriftTab.TabIndex = 8;
            this.UnterschriftTab.Text = "Unterschrift";
            this.UnterschriftTab.UseVisualStyleBackColor = false;
            // 
            // UnterschriftLogo
            // 
            this.UnterschriftLogo.Location = new System.Drawing.Point(10, 10);
            this.UnterschriftLogo.Name = "UnterschriftLogo";
            this.UnterschriftLogo.Size = new System.Drawing.Size(300, 90);
            this.UnterschriftLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.UnterschriftLogo.TabIndex = 0;
            this.UnterschriftLogo.TabStop = false;
            // 
            // UnterschriftHeadlineLabel
            // 
            this.UnterschriftHeadlineLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnterschriftHeadlineLabel.Location = new System.Drawing.Point(320, 30);
            this.UnterschriftHeadlineLabel.Name = "UnterschriftHeadlineLabel";
            this.UnterschriftHeadlineLabel.Size = new System.Drawing.Size(840, 50);
            this.UnterschriftHeadlineLabel.TabIndex = 1;
            this.UnterschriftHeadlineLabel.Text = "Unterschrift";
            this.UnterschriftHeadlineLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UnterschriftErrorLabel
            // 
            this.UnterschriftErrorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnterschriftErrorLabel.Location = new System.Drawing.Point(136, 400);
            this.UnterschriftErrorLabel.Name = "UnterschriftErrorLabel";
            this.UnterschriftErrorLabel.Size = new System.Drawing.Size(1000, 60);
            this.UnterschriftErrorLabel.TabIndex = 2;
            this.UnterschriftErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UnterschriftFooter
            // 
            this.UnterschriftFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.UnterschriftFooter.Location = new System.Drawing.Point(0, 951);
            this.UnterschriftFooter.Name = "UnterschriftFooter";
            this.UnterschriftFooter.Size = new System.Drawing.Size(1272, 50);
            this.UnterschriftFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.UnterschriftFooter.TabIndex = 3;
            this.UnterschriftFooter.TabStop = false;
            // 
            // BezahlungTab
            // 
            this.BezahlungTab.BackColor = System.Drawing.Color.White;
            this.BezahlungTab.Controls.Add(this.BezahlungLogo);
            this.BezahlungTab.Controls.Add(this.BezahlungAbbruch);
            this.BezahlungTab.Controls.Add(this.BezahlungPanel);
            this.BezahlungTab.Controls.Add(this.BezahlungFooter);
            this.BezahlungTab.Location = new System.Drawing.Point(4, 22);
            this.BezahlungTab.Name = "BezahlungTab";
            this.BezahlungTab.Size = new System.Drawing.Size(1272, 1001);
            this.BezahlungTab.TabIndex = 9;
            this.BezahlungTab.Text = "Bezahlung";
            this.BezahlungTab.UseVisualStyleBackColor = false;
            // 
            // BezahlungLogo
            // 
            this.BezahlungLogo.Location = new System.Drawing.Point(10, 10);
            this.BezahlungLogo.Name = "BezahlungLogo";
            this.BezahlungLogo.Size = new System.Drawing.Size(300, 90);
            this.BezahlungLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BezahlungLogo.TabIndex = 0;
            this.BezahlungLogo.TabStop = false;
            // 
            // BezahlungAbbruch
            // 
            this.BezahlungAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BezahlungAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.BezahlungAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.BezahlungAbbruch.Name = "BezahlungAbbruch";
            this.BezahlungAbbruch.Size = new System.Drawing.Size(90, 90);
            this.BezahlungAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BezahlungAbbruch.TabIndex = 1;
            this.BezahlungAbbruch.TabStop = false;
            // 
            // BezahlungPanel
            // 
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenzLabel);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz);
            this.BezahlungPanel.Controls.Add(this.BezahlungPrev);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz1);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz2);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz3);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz4);
            this.BezahlungPanel.Controls.Add(this.BezahlungReferenz5);
            this.BezahlungPanel.Controls.Add(this.BezahlungNext);
            this.BezahlungPanel.Controls.Add(this.BezahlungKeyboard);
            this.BezahlungPanel.Controls.Add(this.flowLayoutPanel1);
            this.BezahlungPanel.Controls.Add(this.BezahlungBon);
            this.BezahlungPanel.Controls.Add(this.BezahlungShowCart);
            this.BezahlungPanel.Location = new System.Drawing.Point(10, 105);
            this.BezahlungPanel.Name = "BezahlungPanel";
            this.BezahlungPanel.Size = new System.Drawing.Size(1255, 835);
            this.BezahlungPanel.TabIndex = 2;
            // 
            // BezahlungReferenzLabel
            // 
            this.BezahlungReferenzLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenzLabel.Location = new System.Drawing.Point(0, 0);
            this.BezahlungReferenzLabel.Name = "BezahlungReferenzLabel";
            this.BezahlungReferenzLabel.Size = new System.Drawing.Size(800, 40);
            this.BezahlungReferenzLabel.TabIndex = 0;
            this.BezahlungReferenzLabel.Text = "Referenz (optional)";
            this.BezahlungReferenzLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BezahlungReferenz
            // 
            this.BezahlungReferenz.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz.Location = new System.Drawing.Point(0, 45);
            this.BezahlungReferenz.Name = "BezahlungReferenz";
            this.BezahlungReferenz.Size = new System.Drawing.Size(800, 60);
            this.BezahlungReferenz.TabIndex = 1;
            // 
            // BezahlungPrev
            // 
            this.BezahlungPrev.BackColor = System.Drawing.Color.White;
            this.BezahlungPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungPrev.Location = new System.Drawing.Point(0, 115);
            this.BezahlungPrev.Name = "BezahlungPrev";
            this.BezahlungPrev.Size = new System.Drawing.Size(60, 70);
            this.BezahlungPrev.TabIndex = 2;
            this.BezahlungPrev.Text = "<";
            this.BezahlungPrev.UseVisualStyleBackColor = false;
            // 
            // BezahlungReferenz1
            // 
            this.BezahlungReferenz1.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz1.Location = new System.Drawing.Point(70, 115);
            this.BezahlungReferenz1.Name = "BezahlungReferenz1";
            this.BezahlungReferenz1.Size = new System.Drawing.Size(126, 70);
            this.BezahlungReferenz1.TabIndex = 3;
            this.BezahlungReferenz1.UseVisualStyleBackColor = false;
            // 
            // BezahlungReferenz2
            // 
            this.BezahlungReferenz2.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz2.Location = new System.Drawing.Point(202, 115);
            this.BezahlungReferenz2.Name = "BezahlungReferenz2";
            this.BezahlungReferenz2.Size = new System.Drawing.Size(126, 70);
            this.BezahlungReferenz2.TabIndex = 4;
            this.BezahlungReferenz2.UseVisualStyleBackColor = false;
            // 
            // BezahlungReferenz3
            // 
            this.BezahlungReferenz3.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz3.Location = new System.Drawing.Point(334, 115);
            this.BezahlungReferenz3.Name = "BezahlungReferenz3";
            this.BezahlungReferenz3.Size = new System.Drawing.Size(126, 70);
            this.BezahlungReferenz3.TabIndex = 5;
            this.BezahlungReferenz3.UseVisualStyleBackColor = false;
            // 
            // BezahlungReferenz4
            // 
            this.BezahlungReferenz4.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz4.Location = new System.Drawing.Point(466, 115);
            this.BezahlungReferenz4.Name = "BezahlungReferenz4";
            this.BezahlungReferenz4.Size = new System.Drawing.Size(126, 70);
            this.BezahlungReferenz4.TabIndex = 6;
            this.BezahlungReferenz4.UseVisualStyleBackColor = false;
            // 
            // BezahlungReferenz5
            // 
            this.BezahlungReferenz5.BackColor = System.Drawing.Color.White;
            this.BezahlungReferenz5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungReferenz5.Location = new System.Drawing.Point(598, 115);
            this.BezahlungReferenz5.Name = "BezahlungReferenz5";
            this.BezahlungReferenz5.Size = new System.Drawing.Size(126, 70);
            this.BezahlungReferenz5.TabIndex = 7;
            this.BezahlungReferenz5.UseVisualStyleBackColor = false;
            // 
            // BezahlungNext
            // 
            this.BezahlungNext.BackColor = System.Drawing.Color.White;
            this.BezahlungNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungNext.Location = new System.Drawing.Point(740, 115);
            this.BezahlungNext.Name = "BezahlungNext";
            this.BezahlungNext.Size = new System.Drawing.Size(60, 70);
            this.BezahlungNext.TabIndex = 8;
            this.BezahlungNext.Text = ">";
            this.BezahlungNext.UseVisualStyleBackColor = false;
            // 
            // BezahlungKeyboard
            // 
            this.BezahlungKeyboard.Location = new System.Drawing.Point(0, 195);
            this.BezahlungKeyboard.Name = "BezahlungKeyboard";
            this.BezahlungKeyboard.Size = new System.Drawing.Size(800, 300);
            this.BezahlungKeyboard.TabIndex = 9;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.BezahlungBar);
            this.flowLayoutPanel1.Controls.Add(this.BezahlungKarte);
            this.flowLayoutPanel1.Controls.Add(this.BezahlungRechnung);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 510);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(800, 160);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // BezahlungBar
            // 
            this.BezahlungBar.BackColor = System.Drawing.Color.White;
            this.BezahlungBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungBar.Name = "BezahlungBar";
            this.BezahlungBar.Size = new System.Drawing.Size(250, 70);
            this.BezahlungBar.TabIndex = 0;
            this.BezahlungBar.Text = "Bar";
            this.BezahlungBar.UseVisualStyleBackColor = false;
            // 
            // BezahlungKarte
            // 
            this.BezahlungKarte.BackColor = System.Drawing.Color.White;
            this.BezahlungKarte.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungKarte.Name = "BezahlungKarte";
            this.BezahlungKarte.Size = new System.Drawing.Size(250, 70);
            this.BezahlungKarte.TabIndex = 1;
            this.BezahlungKarte.Text = "Karte";
            this.BezahlungKarte.UseVisualStyleBackColor = false;
            // 
            // BezahlungRechnung
            // 
            this.BezahlungRechnung.BackColor = System.Drawing.Color.White;
            this.BezahlungRechnung.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungRechnung.Name = "BezahlungRechnung";
            this.BezahlungRechnung.Size = new System.Drawing.Size(250, 70);
            this.BezahlungRechnung.TabIndex = 2;
            this.BezahlungRechnung.Text = "Rechnung";
            this.BezahlungRechnung.UseVisualStyleBackColor = false;
            // 
            // BezahlungBon
            // 
            this.BezahlungBon.Location = new System.Drawing.Point(820, 0);
            this.BezahlungBon.Name = "BezahlungBon";
            this.BezahlungBon.Size = new System.Drawing.Size(435, 600);
            this.BezahlungBon.TabIndex = 11;
            // 
            // BezahlungShowCart
            // 
            this.BezahlungShowCart.BackColor = System.Drawing.Color.White;
            this.BezahlungShowCart.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BezahlungShowCart.Location = new System.Drawing.Point(820, 610);
            this.BezahlungShowCart.Name = "BezahlungShowCart";
            this.BezahlungShowCart.Size = new System.Drawing.Size(435, 70);
            this.BezahlungShowCart.TabIndex = 12;
            this.BezahlungShowCart.Text = "Warenkorb anzeigen";
            this.BezahlungShowCart.UseVisualStyleBackColor = false;
            // 
            // BezahlungFooter
            // 
            this.BezahlungFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.BezahlungFooter.Location = new System.Drawing.Point(0, 951);
            this.BezahlungFooter.Name = "BezahlungFooter";
            this.BezahlungFooter.Size = new System.Drawing.Size(1272, 50);
            this.BezahlungFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.BezahlungFooter.TabIndex = 3;
            this.BezahlungFooter.TabStop = false;
            // 
            // KassenbonTab
            // 
            this.KassenbonTab.BackColor = System.Drawing.Color.White;
            this.KassenbonTab.Controls.Add(this.KassenbonLogo);
            this.KassenbonTab.Controls.Add(this.KassenbonPrint);
            this.KassenbonTab.Controls.Add(this.KassenbonPrintCopy);
            this.KassenbonTab.Controls.Add(this.KassenbonSkipPrint);
            this.KassenbonTab.Controls.Add(this.KassenbonEmail);
            this.KassenbonTab.Controls.Add(this.KassenbonDruckerEinstellungen);
            this.KassenbonTab.Controls.Add(this.pictureBox1);
            this.KassenbonTab.Controls.Add(this.KassenbonPrev);
            this.KassenbonTab.Controls.Add(this.KassenbonNext);
            this.KassenbonTab.Controls.Add(this.KassenbonFooter);
            this.KassenbonTab.Location = new System.Drawing.Point(4, 22);
            this.KassenbonTab.Name = "KassenbonTab";
            this.KassenbonTab.Size = new System.Drawing.Size(1272, 1001);
            this.KassenbonTab.TabIndex = 10;
            this.KassenbonTab.Text = "Abholbelege";
            this.KassenbonTab.UseVisualStyleBackColor = false;
            // 
            // KassenbonLogo
            // 
            this.KassenbonLogo.Location = new System.Drawing.Point(5, 5);
            this.KassenbonLogo.Name = "KassenbonLogo";
            this.KassenbonLogo.Size = new System.Drawing.Size(120, 80);
            this.KassenbonLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KassenbonLogo.TabIndex = 0;
            this.KassenbonLogo.TabStop = false;
            // 
            // KassenbonPrint
            // 
            this.KassenbonPrint.BackColor = System.Drawing.Color.White;
            this.KassenbonPrint.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.KassenbonPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonPrint.ForeColor = System.Drawing.Color.White;
            this.KassenbonPrint.Location = new System.Drawing.Point(1145, 30);
            this.KassenbonPrint.Name = "KassenbonPrint";
            this.KassenbonPrint.Size = new System.Drawing.Size(122, 80);
            this.KassenbonPrint.TabIndex = 1;
            this.KassenbonPrint.Text = "Drucken";
            this.KassenbonPrint.UseVisualStyleBackColor = false;
            // 
            // KassenbonPrintCopy
            // 
            this.KassenbonPrintCopy.BackColor = System.Drawing.Color.White;
            this.KassenbonPrintCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonPrintCopy.Location = new System.Drawing.Point(1145, 120);
            this.KassenbonPrintCopy.Name = "KassenbonPrintCopy";
            this.KassenbonPrintCopy.Size = new System.Drawing.Size(122, 80);
            this.KassenbonPrintCopy.TabIndex = 2;
            this.KassenbonPrintCopy.Text = "Kopie drucken";
            this.KassenbonPrintCopy.UseVisualStyleBackColor = false;
            // 
            // KassenbonSkipPrint
            // 
            this.KassenbonSkipPrint.BackColor = System.Drawing.Color.White;
            this.KassenbonSkipPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonSkipPrint.Location = new System.Drawing.Point(1145, 210);
            this.KassenbonSkipPrint.Name = "KassenbonSkipPrint";
            this.KassenbonSkipPrint.Size = new System.Drawing.Size(122, 80);
            this.KassenbonSkipPrint.TabIndex = 3;
            this.KassenbonSkipPrint.Text = "Überspringen";
            this.KassenbonSkipPrint.UseVisualStyleBackColor = false;
            // 
            // KassenbonEmail
            // 
            this.KassenbonEmail.BackColor = System.Drawing.Color.White;
            this.KassenbonEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonEmail.Location = new System.Drawing.Point(1145, 300);
            this.KassenbonEmail.Name = "KassenbonEmail";
            this.KassenbonEmail.Size = new System.Drawing.Size(122, 80);
            this.KassenbonEmail.TabIndex = 4;
            this.KassenbonEmail.Text = "E-Mail";
            this.KassenbonEmail.UseVisualStyleBackColor = false;
            // 
            // KassenbonDruckerEinstellungen
            // 
            this.KassenbonDruckerEinstellungen.BackColor = System.Drawing.Color.White;
            this.KassenbonDruckerEinstellungen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonDruckerEinstellungen.Location = new System.Drawing.Point(1145, 390);
            this.KassenbonDruckerEinstellungen.Name = "KassenbonDruckerEinstellungen";
            this.KassenbonDruckerEinstellungen.Size = new System.Drawing.Size(122, 80);
            this.KassenbonDruckerEinstellungen.TabIndex = 5;
            this.KassenbonDruckerEinstellungen.Text = "Drucker";
            this.KassenbonDruckerEinstellungen.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BRANELOR.Kasse.Properties.Resources.Drucken;
            this.pictureBox1.Location = new System.Drawing.Point(1145, 480);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(122, 122);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // KassenbonPrev
            // 
            this.KassenbonPrev.BackColor = System.Drawing.Color.White;
            this.KassenbonPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonPrev.Location = new System.Drawing.Point(131, 823);
            this.KassenbonPrev.Name = "KassenbonPrev";
            this.KassenbonPrev.Size = new System.Drawing.Size(150, 60);
            this.KassenbonPrev.TabIndex = 7;
            this.KassenbonPrev.Text = "<";
            this.KassenbonPrev.UseVisualStyleBackColor = false;
            // 
            // KassenbonNext
            // 
            this.KassenbonNext.BackColor = System.Drawing.Color.White;
            this.KassenbonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KassenbonNext.Location = new System.Drawing.Point(991, 823);
            this.KassenbonNext.Name = "KassenbonNext";
            this.KassenbonNext.Size = new System.Drawing.Size(150, 60);
            this.KassenbonNext.TabIndex = 8;
            this.KassenbonNext.Text = ">";
            this.KassenbonNext.UseVisualStyleBackColor = false;
            // 
            // KassenbonFooter
            // 
            this.KassenbonFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KassenbonFooter.Location = new System.Drawing.Point(0, 951);
            this.KassenbonFooter.Name = "KassenbonFooter";
            this.KassenbonFooter.Size = new System.Drawing.Size(1272, 50);
            this.KassenbonFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KassenbonFooter.TabIndex = 9;
            this.KassenbonFooter.TabStop = false;
            // 
            // LieferscheinTab
            // 
            this.LieferscheinTab.BackColor = System.Drawing.Color.White;
            this.LieferscheinTab.Controls.Add(this.LieferscheinLogo);
            this.LieferscheinTab.Controls.Add(this.LieferscheinPrint);
            this.LieferscheinTab.Controls.Add(this.LieferscheinPrintCopy);
            this.LieferscheinTab.Controls.Add(this.LieferscheinSkip);
            this.LieferscheinTab.Controls.Add(this.LieferscheinEmail);
            this.LieferscheinTab.Controls.Add(this.LieferscheinDruckerEinstellungen);
            this.LieferscheinTab.Controls.Add(this.pictureBox2);
            this.LieferscheinTab.Controls.Add(this.LieferscheinFooter);
            this.LieferscheinTab.Location = new System.Drawing.Point(4, 22);
            this.LieferscheinTab.Name = "LieferscheinTab";
            this.LieferscheinTab.Size = new System.Drawing.Size(1272, 1001);
            this.LieferscheinTab.TabIndex = 11;
            this.LieferscheinTab.Text = "Lieferschein";
            this.LieferscheinTab.UseVisualStyleBackColor = false;
            // 
            // LieferscheinLogo
            // 
            this.LieferscheinLogo.Location = new System.Drawing.Point(5, 5);
            this.LieferscheinLogo.Name = "LieferscheinLogo";
            this.LieferscheinLogo.Size = new System.Drawing.Size(120, 80);
            this.LieferscheinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LieferscheinLogo.TabIndex = 0;
            this.LieferscheinLogo.TabStop = false;
            // 
            // LieferscheinPrint
            // 
            this.LieferscheinPrint.BackColor = System.Drawing.Color.White;
            this.LieferscheinPrint.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.LieferscheinPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LieferscheinPrint.ForeColor = System.Drawing.Color.White;
            this.LieferscheinPrint.Location = new System.Drawing.Point(1145, 30);
            this.LieferscheinPrint.Name = "LieferscheinPrint";
            this.LieferscheinPrint.Size = new System.Drawing.Size(122, 80);
            this.LieferscheinPrint.TabIndex = 1;
            this.LieferscheinPrint.Text = "Drucken";
            this.LieferscheinPrint.UseVisualStyleBackColor = false;
            // 
            // LieferscheinPrintCopy
            // 
            this.LieferscheinPrintCopy.BackColor = System.Drawing.Color.White;
            this.LieferscheinPrintCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LieferscheinPrintCopy.Location = new System.Drawing.Point(1145, 120);
            this.LieferscheinPrintCopy.Name = "LieferscheinPrintCopy";
            this.LieferscheinPrintCopy.Size = new System.Drawing.Size(122, 80);
            this.LieferscheinPrintCopy.TabIndex = 2;
            this.LieferscheinPrintCopy.Text = "Kopie drucken";
            this.LieferscheinPrintCopy.UseVisualStyleBackColor = false;
            // 
            // LieferscheinSkip
            // 
            this.LieferscheinSkip.BackColor = System.Drawing.Color.White;
            this.LieferscheinSkip.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LieferscheinSkip.Location = new System.Drawing.Point(1145, 210);
            this.LieferscheinSkip.Name = "LieferscheinSkip";
            this.LieferscheinSkip.Size = new System.Drawing.Size(122, 80);
            this.LieferscheinSkip.TabIndex = 3;
            this.LieferscheinSkip.Text = "Überspringen";
            this.LieferscheinSkip.UseVisualStyleBackColor = false;
            // 
            // LieferscheinEmail
            // 
            this.LieferscheinEmail.BackColor = System.Drawing.Color.White;
            this.LieferscheinEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LieferscheinEmail.Location = new System.Drawing.Point(1145, 300);
            this.LieferscheinEmail.Name = "LieferscheinEmail";
            this.LieferscheinEmail.Size = new System.Drawing.Size(122, 80);
            this.LieferscheinEmail.TabIndex = 4;
            this.LieferscheinEmail.Text = "E-Mail";
            this.LieferscheinEmail.UseVisualStyleBackColor = false;
            // 
            // LieferscheinDruckerEinstellungen
            // 
            this.LieferscheinDruckerEinstellungen.BackColor = System.Drawing.Color.White;
            this.LieferscheinDruckerEinstellungen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LieferscheinDruckerEinstellungen.Location = new System.Drawing.Point(1145, 390);
            this.LieferscheinDruckerEinstellungen.Name = "LieferscheinDruckerEinstellungen";
            this.LieferscheinDruckerEinstellungen.Size = new System.Drawing.Size(122, 80);
            this.LieferscheinDruckerEinstellungen.TabIndex = 5;
            this.LieferscheinDruckerEinstellungen.Text = "Drucker";
            this.LieferscheinDruckerEinstellungen.UseVisualStyleBackColor = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::BRANELOR.Kasse.Properties.Resources.Drucken;
            this.pictureBox2.Location = new System.Drawing.Point(1145, 480);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(122, 122);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // LieferscheinFooter
            // 
            this.LieferscheinFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.LieferscheinFooter.Location = new System.Drawing.Point(0, 951);
            this.LieferscheinFooter.Name = "LieferscheinFooter";
            this.LieferscheinFooter.Size = new System.Drawing.Size(1272, 50);
            this.LieferscheinFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LieferscheinFooter.TabIndex = 7;
            this.LieferscheinFooter.TabStop = false;
            // 
            // KartenzahlungTab
            // 
            this.KartenzahlungTab.BackColor = System.Drawing.Color.White;
            this.KartenzahlungTab.Controls.Add(this.KartenzahlungLogo);
            this.KartenzahlungTab.Controls.Add(this.KartenzahlungZurück);
            this.KartenzahlungTab.Controls.Add(this.KartenzahlungHintergrund);
            this.KartenzahlungTab.Controls.Add(this.KartenzahlungFooter);
            this.KartenzahlungTab.Location = new System.Drawing.Point(4, 22);
            this.KartenzahlungTab.Name = "KartenzahlungTab";
            this.KartenzahlungTab.Size = new System.Drawing.Size(1272, 1001);
            this.KartenzahlungTab.TabIndex = 12;
            this.KartenzahlungTab.Text = "Kartenzahlung";
            this.KartenzahlungTab.UseVisualStyleBackColor = false;
            // 
            // KartenzahlungLogo
            // 
            this.KartenzahlungLogo.Location = new System.Drawing.Point(10, 10);
            this.KartenzahlungLogo.Name = "KartenzahlungLogo";
            this.KartenzahlungLogo.Size = new System.Drawing.Size(300, 90);
            this.KartenzahlungLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KartenzahlungLogo.TabIndex = 0;
            this.KartenzahlungLogo.TabStop = false;
            // 
            // KartenzahlungZurück
            // 
            this.KartenzahlungZurück.Image = global::BRANELOR.Kasse.Properties.Resources.Zurueck;
            this.KartenzahlungZurück.Location = new System.Drawing.Point(1170, 10);
            this.KartenzahlungZurück.Name = "KartenzahlungZurück";
            this.KartenzahlungZurück.Size = new System.Drawing.Size(90, 90);
            this.KartenzahlungZurück.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KartenzahlungZurück.TabIndex = 1;
            this.KartenzahlungZurück.TabStop = false;
            // 
            // KartenzahlungHintergrund
            // 
            this.KartenzahlungHintergrund.Controls.Add(this.KartenzahlungHinweis);
            this.KartenzahlungHintergrund.Controls.Add(this.IntermediateStatus);
            this.KartenzahlungHintergrund.Controls.Add(this.KartenzahlungRetry);
            this.KartenzahlungHintergrund.Controls.Add(this.KartenzahlungAbort);
            this.KartenzahlungHintergrund.Location = new System.Drawing.Point(236, 150);
            this.KartenzahlungHintergrund.Name = "KartenzahlungHintergrund";
            this.KartenzahlungHintergrund.Size = new System.Drawing.Size(800, 400);
            this.KartenzahlungHintergrund.TabIndex = 2;
            // 
            // KartenzahlungHinweis
            // 
            this.KartenzahlungHinweis.BackColor = System.Drawing.Color.White;
            this.KartenzahlungHinweis.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KartenzahlungHinweis.Location = new System.Drawing.Point(0, 0);
            this.KartenzahlungHinweis.Name = "KartenzahlungHinweis";
            this.KartenzahlungHinweis.Size = new System.Drawing.Size(800, 200);
            this.KartenzahlungHinweis.TabIndex = 0;
            this.KartenzahlungHinweis.TabStop = false;
            this.KartenzahlungHinweis.UseVisualStyleBackColor = false;
            // 
            // IntermediateStatus
            // 
            this.IntermediateStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IntermediateStatus.Location = new System.Drawing.Point(0, 210);
            this.IntermediateStatus.Name = "IntermediateStatus";
            this.IntermediateStatus.Size = new System.Drawing.Size(800, 80);
            this.IntermediateStatus.TabIndex = 1;
            this.IntermediateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // KartenzahlungRetry
            // 
            this.KartenzahlungRetry.BackColor = System.Drawing.Color.White;
            this.KartenzahlungRetry.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.KartenzahlungRetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KartenzahlungRetry.ForeColor = System.Drawing.Color.White;
            this.KartenzahlungRetry.Location = new System.Drawing.Point(0, 300);
            this.KartenzahlungRetry.Name = "KartenzahlungRetry";
            this.KartenzahlungRetry.Size = new System.Drawing.Size(390, 100);
            this.KartenzahlungRetry.TabIndex = 2;
            this.KartenzahlungRetry.Text = "Wiederholen";
            this.KartenzahlungRetry.UseVisualStyleBackColor = false;
            // 
            // KartenzahlungAbort
            // 
            this.KartenzahlungAbort.BackColor = System.Drawing.Color.White;
            this.KartenzahlungAbort.ColorStyle = Valnezo.Controls.UIColorStyle.Red;
            this.KartenzahlungAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KartenzahlungAbort.ForeColor = System.Drawing.Color.White;
            this.KartenzahlungAbort.Location = new System.Drawing.Point(410, 300);
            this.KartenzahlungAbort.Name = "KartenzahlungAbort";
            this.KartenzahlungAbort.Size = new System.Drawing.Size(390, 100);
            this.KartenzahlungAbort.TabIndex = 3;
            this.KartenzahlungAbort.Text = "Abbrechen";
            this.KartenzahlungAbort.UseVisualStyleBackColor = false;
            // 
            // KartenzahlungFooter
            // 
            this.KartenzahlungFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KartenzahlungFooter.Location = new System.Drawing.Point(0, 951);
            this.KartenzahlungFooter.Name = "KartenzahlungFooter";
            this.KartenzahlungFooter.Size = new System.Drawing.Size(1272, 50);
            this.KartenzahlungFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KartenzahlungFooter.TabIndex = 3;
            this.KartenzahlungFooter.TabStop = false;
            // 
            // LadungswarnungHinweis
            // 
            this.LadungswarnungHinweis.BackColor = System.Drawing.Color.White;
            this.LadungswarnungHinweis.Controls.Add(this.LadungswarnungLogo);
            this.LadungswarnungHinweis.Controls.Add(this.LadungswarnungHintergrundPanel);
            this.LadungswarnungHinweis.Controls.Add(this.LadungswarnungFooter);
            this.LadungswarnungHinweis.Location = new System.Drawing.Point(4, 22);
            this.LadungswarnungHinweis.Name = "LadungswarnungHinweis";
            this.LadungswarnungHinweis.Size = new System.Drawing.Size(1272, 1001);
            this.LadungswarnungHinweis.TabIndex = 13;
            this.LadungswarnungHinweis.Text = "Ladungswarnung";
            this.LadungswarnungHinweis.UseVisualStyleBackColor = false;
            // 
            // LadungswarnungLogo
            // 
            this.LadungswarnungLogo.Location = new System.Drawing.Point(10, 10);
            this.LadungswarnungLogo.Name = "LadungswarnungLogo";
            this.LadungswarnungLogo.Size = new System.Drawing.Size(300, 90);
            this.LadungswarnungLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LadungswarnungLogo.TabIndex = 0;
            this.LadungswarnungLogo.TabStop = false;
            // 
            // LadungswarnungHintergrundPanel
            // 
            this.LadungswarnungHintergrundPanel.Controls.Add(this.LadungswarnungBild);
            this.LadungswarnungHintergrundPanel.Controls.Add(this.LadungswarnungLabel);
            this.LadungswarnungHintergrundPanel.Controls.Add(this.LadungswarnungAbbruch);
            this.LadungswarnungHintergrundPanel.Controls.Add(this.LadungswarnungWeiter);
            this.LadungswarnungHintergrundPanel.Location = new System.Drawing.Point(136, 110);
            this.LadungswarnungHintergrundPanel.Name = "LadungswarnungHintergrundPanel";
            this.LadungswarnungHintergrundPanel.Size = new System.Drawing.Size(1000, 640);
            this.LadungswarnungHintergrundPanel.TabIndex = 1;
            // 
            // LadungswarnungBild
            // 
            this.LadungswarnungBild.Image = global::BRANELOR.Kasse.Properties.Resources.Warning;
            this.LadungswarnungBild.Location = new System.Drawing.Point(400, 0);
            this.LadungswarnungBild.Name = "LadungswarnungBild";
            this.LadungswarnungBild.Size = new System.Drawing.Size(200, 200);
            this.LadungswarnungBild.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LadungswarnungBild.TabIndex = 0;
            this.LadungswarnungBild.TabStop = false;
            // 
            // LadungswarnungLabel
            // 
            this.LadungswarnungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LadungswarnungLabel.Location = new System.Drawing.Point(0, 210);
            this.LadungswarnungLabel.Name = "LadungswarnungLabel";
            this.LadungswarnungLabel.Size = new System.Drawing.Size(1000, 300);
            this.LadungswarnungLabel.TabIndex = 1;
            this.LadungswarnungLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LadungswarnungAbbruch
            // 
            this.LadungswarnungAbbruch.BackColor = System.Drawing.Color.White;
            this.LadungswarnungAbbruch.ColorStyle = Valnezo.Controls.UIColorStyle.Red;
            this.LadungswarnungAbbruch.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LadungswarnungAbbruch.ForeColor = System.Drawing.Color.White;
            this.LadungswarnungAbbruch.Location = new System.Drawing.Point(0, 540);
            this.LadungswarnungAbbruch.Name = "LadungswarnungAbbruch";
            this.LadungswarnungAbbruch.Size = new System.Drawing.Size(490, 100);
            this.LadungswarnungAbbruch.TabIndex = 2;
            this.LadungswarnungAbbruch.Text = "Abbrechen";
            this.LadungswarnungAbbruch.UseVisualStyleBackColor = false;
            // 
            // LadungswarnungWeiter
            // 
            this.LadungswarnungWeiter.BackColor = System.Drawing.Color.White;
            this.LadungswarnungWeiter.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.LadungswarnungWeiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LadungswarnungWeiter.ForeColor = System.Drawing.Color.White;
            this.LadungswarnungWeiter.Location = new System.Drawing.Point(510, 540);
            this.LadungswarnungWeiter.Name = "LadungswarnungWeiter";
            this.LadungswarnungWeiter.Size = new System.Drawing.Size(490, 100);
            this.LadungswarnungWeiter.TabIndex = 3;
            this.LadungswarnungWeiter.Text = "Weiter";
            this.LadungswarnungWeiter.UseVisualStyleBackColor = false;
            // 
            // LadungswarnungFooter
            // 
            this.LadungswarnungFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.LadungswarnungFooter.Location = new System.Drawing.Point(0, 951);
            this.LadungswarnungFooter.Name = "LadungswarnungFooter";
            this.LadungswarnungFooter.Size = new System.Drawing.Size(1272, 50);
            this.LadungswarnungFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LadungswarnungFooter.TabIndex = 2;
            this.LadungswarnungFooter.TabStop = false;
            // 
            // KundenadresseTab
            // 
            this.KundenadresseTab.BackColor = System.Drawing.Color.White;
            this.KundenadresseTab.Controls.Add(this.KundenadresseLogo);
            this.KundenadresseTab.Controls.Add(this.KundenadresseAbbruch);
            this.KundenadresseTab.Controls.Add(this.panel1);
            this.KundenadresseTab.Controls.Add(this.KundenadresseFooter);
            this.KundenadresseTab.Location = new System.Drawing.Point(4, 22);
            this.KundenadresseTab.Name = "KundenadresseTab";
            this.KundenadresseTab.Size = new System.Drawing.Size(1272, 1001);
            this.KundenadresseTab.TabIndex = 14;
            this.KundenadresseTab.Text = "Kundenadresse";
            this.KundenadresseTab.UseVisualStyleBackColor = false;
            // 
            // KundenadresseLogo
            // 
            this.KundenadresseLogo.Location = new System.Drawing.Point(10, 10);
            this.KundenadresseLogo.Name = "KundenadresseLogo";
            this.KundenadresseLogo.Size = new System.Drawing.Size(300, 90);
            this.KundenadresseLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundenadresseLogo.TabIndex = 0;
            this.KundenadresseLogo.TabStop = false;
            // 
            // KundenadresseAbbruch
            // 
            this.KundenadresseAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.KundenadresseAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.KundenadresseAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.KundenadresseAbbruch.Name = "KundenadresseAbbruch";
            this.KundenadresseAbbruch.Size = new System.Drawing.Size(90, 90);
            this.KundenadresseAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KundenadresseAbbruch.TabIndex = 1;
            this.KundenadresseAbbruch.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.KundenadresseHeadline);
            this.panel1.Controls.Add(this.KundenadresseValue);
            this.panel1.Controls.Add(this.KundenadresseKeyboard);
            this.panel1.Controls.Add(this.flowLayoutPanel2);
            this.panel1.Location = new System.Drawing.Point(20, 105);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1230, 800);
            this.panel1.TabIndex = 2;
            // 
            // KundenadresseHeadline
            // 
            this.KundenadresseHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenadresseHeadline.Location = new System.Drawing.Point(0, 0);
            this.KundenadresseHeadline.Name = "KundenadresseHeadline";
            this.KundenadresseHeadline.Size = new System.Drawing.Size(1230, 45);
            this.KundenadresseHeadline.TabIndex = 0;
            this.KundenadresseHeadline.Text = "Ihre Adresse";
            this.KundenadresseHeadline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // KundenadresseValue
            // 
            this.KundenadresseValue.BackColor = System.Drawing.Color.White;
            this.KundenadresseValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenadresseValue.Location = new System.Drawing.Point(0, 50);
            this.KundenadresseValue.Name = "KundenadresseValue";
            this.KundenadresseValue.Size = new System.Drawing.Size(1230, 180);
            this.KundenadresseValue.TabIndex = 1;
            // 
            // KundenadresseKeyboard
            // 
            this.KundenadresseKeyboard.Location = new System.Drawing.Point(0, 240);
            this.KundenadresseKeyboard.Name = "KundenadresseKeyboard";
            this.KundenadresseKeyboard.Size = new System.Drawing.Size(1230, 330);
            this.KundenadresseKeyboard.TabIndex = 2;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.KundenadresseWeiter);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 580);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(1230, 110);
            this.flowLayoutPanel2.TabIndex = 3;
            // 
            // KundenadresseWeiter
            // 
            this.KundenadresseWeiter.BackColor = System.Drawing.Color.White;
            this.KundenadresseWeiter.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.KundenadresseWeiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundenadresseWeiter.ForeColor = System.Drawing.Color.White;
            this.KundenadresseWeiter.Name = "KundenadresseWeiter";
            this.KundenadresseWeiter.Size = new System.Drawing.Size(400, 100);
            this.KundenadresseWeiter.TabIndex = 0;
            this.KundenadresseWeiter.Text = "Weiter";
            this.KundenadresseWeiter.UseVisualStyleBackColor = false;
            // 
            // KundenadresseFooter
            // 
            this.KundenadresseFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KundenadresseFooter.Location = new System.Drawing.Point(0, 951);
            this.KundenadresseFooter.Name = "KundenadresseFooter";
            this.KundenadresseFooter.Size = new System.Drawing.Size(1272, 50);
            this.KundenadresseFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KundenadresseFooter.TabIndex = 3;
            this.KundenadresseFooter.TabStop = false;
            // 
            // GebührenTab
            // 
            this.GebührenTab.BackColor = System.Drawing.Color.White;
            this.GebührenTab.Controls.Add(this.GebührenLogo);
            this.GebührenTab.Controls.Add(this.GebührenAbbruch);
            this.GebührenTab.Controls.Add(this.GebührenPanel);
            this.GebührenTab.Controls.Add(this.GebührenFooter);
            this.GebührenTab.Location = new System.Drawing.Point(4, 22);
            this.GebührenTab.Name = "GebührenTab";
            this.GebührenTab.Size = new System.Drawing.Size(1272, 1001);
            this.GebührenTab.TabIndex = 15;
            this.GebührenTab.Text = "Gebühren";
            this.GebührenTab.UseVisualStyleBackColor = false;
            // 
            // GebührenLogo
            // 
            this.GebührenLogo.Location = new System.Drawing.Point(10, 10);
            this.GebührenLogo.Name = "GebührenLogo";
            this.GebührenLogo.Size = new System.Drawing.Size(300, 90);
            this.GebührenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.GebührenLogo.TabIndex = 0;
            this.GebührenLogo.TabStop = false;
            // 
            // GebührenAbbruch
            // 
            this.GebührenAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.GebührenAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.GebührenAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.GebührenAbbruch.Name = "GebührenAbbruch";
            this.GebührenAbbruch.Size = new System.Drawing.Size(90, 90);
            this.GebührenAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.GebührenAbbruch.TabIndex = 1;
            this.GebührenAbbruch.TabStop = false;
            // 
            // GebührenPanel
            // 
            this.GebührenPanel.Controls.Add(this.flowLayoutPanel4);
            this.GebührenPanel.Controls.Add(this.flowLayoutPanel3);
            this.GebührenPanel.Location = new System.Drawing.Point(20, 105);
            this.GebührenPanel.Name = "GebührenPanel";
            this.GebührenPanel.Size = new System.Drawing.Size(1230, 835);
            this.GebührenPanel.TabIndex = 2;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoScroll = true;
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(1110, 725);
            this.flowLayoutPanel4.TabIndex = 0;
            this.flowLayoutPanel4.WrapContents = false;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.GebührenPrev);
            this.flowLayoutPanel3.Controls.Add(this.GebührenNext);
            this.flowLayoutPanel3.Controls.Add(this.GebührenContinue);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 730);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(1230, 100);
            this.flowLayoutPanel3.TabIndex = 1;
            // 
            // GebührenPrev
            // 
            this.GebührenPrev.BackColor = System.Drawing.Color.White;
            this.GebührenPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GebührenPrev.Name = "GebührenPrev";
            this.GebührenPrev.Size = new System.Drawing.Size(200, 90);
            this.GebührenPrev.TabIndex = 0;
            this.GebührenPrev.Text = "<";
            this.GebührenPrev.UseVisualStyleBackColor = false;
            // 
            // GebührenNext
            // 
            this.GebührenNext.BackColor = System.Drawing.Color.White;
            this.GebührenNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GebührenNext.Name = "GebührenNext";
            this.GebührenNext.Size = new System.Drawing.Size(200, 90);
            this.GebührenNext.TabIndex = 1;
            this.GebührenNext.Text = ">";
            this.GebührenNext.UseVisualStyleBackColor = false;
            // 
            // GebührenContinue
            // 
            this.GebührenContinue.BackColor = System.Drawing.Color.White;
            this.GebührenContinue.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.GebührenContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GebührenContinue.ForeColor = System.Drawing.Color.White;
            this.GebührenContinue.Name = "GebührenContinue";
            this.GebührenContinue.Size = new System.Drawing.Size(400, 90);
            this.GebührenContinue.TabIndex = 2;
            this.GebührenContinue.Text = "Weiter";
            this.GebührenContinue.UseVisualStyleBackColor = false;
            // 
            // GebührenFooter
            // 
            this.GebührenFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.GebührenFooter.Location = new System.Drawing.Point(0, 951);
            this.GebührenFooter.Name = "GebührenFooter";
            this.GebührenFooter.Size = new System.Drawing.Size(1272, 50);
            this.GebührenFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.GebührenFooter.TabIndex = 3;
            this.GebührenFooter.TabStop = false;
            // 
            // Gebühren2Tab
            // 
            this.Gebühren2Tab.BackColor = System.Drawing.Color.White;
            this.Gebühren2Tab.Controls.Add(this.Gebühren2Logo);
            this.Gebühren2Tab.Controls.Add(this.Gebühren2Panel);
            this.Gebühren2Tab.Controls.Add(this.Gebühren2Footer);
            this.Gebühren2Tab.Location = new System.Drawing.Point(4, 22);
            this.Gebühren2Tab.Name = "Gebühren2Tab";
            this.Gebühren2Tab.Size = new System.Drawing.Size(1272, 1001);
            this.Gebühren2Tab.TabIndex = 16;
            this.Gebühren2Tab.Text = "Produkt-Gebühren";
            this.Gebühren2Tab.UseVisualStyleBackColor = false;
            // 
            // Gebühren2Logo
            // 
            this.Gebühren2Logo.Location = new System.Drawing.Point(10, 10);
            this.Gebühren2Logo.Name = "Gebühren2Logo";
            this.Gebühren2Logo.Size = new System.Drawing.Size(300, 90);
            this.Gebühren2Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Gebühren2Logo.TabIndex = 0;
            this.Gebühren2Logo.TabStop = false;
            // 
            // Gebühren2Panel
            // 
            this.Gebühren2Panel.Controls.Add(this.flowLayoutPanel5);
            this.Gebühren2Panel.Controls.Add(this.flowLayoutPanel6);
            this.Gebühren2Panel.Location = new System.Drawing.Point(20, 105);
            this.Gebühren2Panel.Name = "Gebühren2Panel";
            this.Gebühren2Panel.Size = new System.Drawing.Size(1230, 835);
            this.Gebühren2Panel.TabIndex = 1;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoScroll = true;
            this.flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(1110, 725);
            this.flowLayoutPanel5.TabIndex = 0;
            this.flowLayoutPanel5.WrapContents = false;
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.Gebühren2Prev);
            this.flowLayoutPanel6.Controls.Add(this.Gebühren2Next);
            this.flowLayoutPanel6.Controls.Add(this.Gebühren2Weiter);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(0, 730);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(1230, 100);
            this.flowLayoutPanel6.TabIndex = 1;
            // 
            // Gebühren2Prev
            // 
            this.Gebühren2Prev.BackColor = System.Drawing.Color.White;
            this.Gebühren2Prev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Gebühren2Prev.Name = "Gebühren2Prev";
            this.Gebühren2Prev.Size = new System.Drawing.Size(200, 90);
            this.Gebühren2Prev.TabIndex = 0;
            this.Gebühren2Prev.Text = "<";
            this.Gebühren2Prev.UseVisualStyleBackColor = false;
            // 
            // Gebühren2Next
            // 
            this.Gebühren2Next.BackColor = System.Drawing.Color.White;
            this.Gebühren2Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Gebühren2Next.Name = "Gebühren2Next";
            this.Gebühren2Next.Size = new System.Drawing.Size(200, 90);
            this.Gebühren2Next.TabIndex = 1;
            this.Gebühren2Next.Text = ">";
            this.Gebühren2Next.UseVisualStyleBackColor = false;
            // 
            // Gebühren2Weiter
            // 
            this.Gebühren2Weiter.BackColor = System.Drawing.Color.White;
            this.Gebühren2Weiter.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.Gebühren2Weiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Gebühren2Weiter.ForeColor = System.Drawing.Color.White;
            this.Gebühren2Weiter.Name = "Gebühren2Weiter";
            this.Gebühren2Weiter.Size = new System.Drawing.Size(400, 90);
            this.Gebühren2Weiter.TabIndex = 2;
            this.Gebühren2Weiter.Text = "Weiter";
            this.Gebühren2Weiter.UseVisualStyleBackColor = false;
            // 
            // Gebühren2Footer
            // 
            this.Gebühren2Footer.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.Gebühren2Footer.Location = new System.Drawing.Point(0, 951);
            this.Gebühren2Footer.Name = "Gebühren2Footer";
            this.Gebühren2Footer.Size = new System.Drawing.Size(1272, 50);
            this.Gebühren2Footer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Gebühren2Footer.TabIndex = 2;
            this.Gebühren2Footer.TabStop = false;
            // 
            // BetonGebührenTab
            // 
            this.BetonGebührenTab.BackColor = System.Drawing.Color.White;
            this.BetonGebührenTab.Controls.Add(this.BetonGebührenLogo);
            this.BetonGebührenTab.Controls.Add(this.BetonGebührenPanel);
            this.BetonGebührenTab.Controls.Add(this.BetonGebührenFooter);
            this.BetonGebührenTab.Location = new System.Drawing.Point(4, 22);
            this.BetonGebührenTab.Name = "BetonGebührenTab";
            this.BetonGebührenTab.Size = new System.Drawing.Size(1272, 1001);
            this.BetonGebührenTab.TabIndex = 17;
            this.BetonGebührenTab.Text = "Beton-Gebühren";
            this.BetonGebührenTab.UseVisualStyleBackColor = false;
            // 
            // BetonGebührenLogo
            // 
            this.BetonGebührenLogo.Location = new System.Drawing.Point(10, 10);
            this.BetonGebührenLogo.Name = "BetonGebührenLogo";
            this.BetonGebührenLogo.Size = new System.Drawing.Size(300, 90);
            this.BetonGebührenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BetonGebührenLogo.TabIndex = 0;
            this.BetonGebührenLogo.TabStop = false;
            // 
            // BetonGebührenPanel
            // 
            this.BetonGebührenPanel.Controls.Add(this.flowLayoutPanel7);
            this.BetonGebührenPanel.Controls.Add(this.flowLayoutPanel8);
            this.BetonGebührenPanel.Location = new System.Drawing.Point(20, 105);
            this.BetonGebührenPanel.Name = "BetonGebührenPanel";
            this.BetonGebührenPanel.Size = new System.Drawing.Size(1230, 835);
            this.BetonGebührenPanel.TabIndex = 1;
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.AutoScroll = true;
            this.flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel7.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(1110, 725);
            this.flowLayoutPanel7.TabIndex = 0;
            this.flowLayoutPanel7.WrapContents = false;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.BetonGebührenPrev);
            this.flowLayoutPanel8.Controls.Add(this.BetonGebührenNext);
            this.flowLayoutPanel8.Controls.Add(this.BetonGebührenContinue);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(0, 730);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(1230, 100);
            this.flowLayoutPanel8.TabIndex = 1;
            // 
            // BetonGebührenPrev
            // 
            this.BetonGebührenPrev.BackColor = System.Drawing.Color.White;
            this.BetonGebührenPrev.Enabled = false;
            this.BetonGebührenPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonGebührenPrev.Name = "BetonGebührenPrev";
            this.BetonGebührenPrev.Size = new System.Drawing.Size(200, 90);
            this.BetonGebührenPrev.TabIndex = 0;
            this.BetonGebührenPrev.Text = "<";
            this.BetonGebührenPrev.UseVisualStyleBackColor = false;
            // 
            // BetonGebührenNext
            // 
            this.BetonGebührenNext.BackColor = System.Drawing.Color.White;
            this.BetonGebührenNext.Enabled = false;
            this.BetonGebührenNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonGebührenNext.Name = "BetonGebührenNext";
            this.BetonGebührenNext.Size = new System.Drawing.Size(200, 90);
            this.BetonGebührenNext.TabIndex = 1;
            this.BetonGebührenNext.Text = ">";
            this.BetonGebührenNext.UseVisualStyleBackColor = false;
            // 
            // BetonGebührenContinue
            // 
            this.BetonGebührenContinue.BackColor = System.Drawing.Color.White;
            this.BetonGebührenContinue.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.BetonGebührenContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BetonGebührenContinue.ForeColor = System.Drawing.Color.White;
            this.BetonGebührenContinue.Name = "BetonGebührenContinue";
            this.BetonGebührenContinue.Size = new System.Drawing.Size(400, 90);
            this.BetonGebührenContinue.TabIndex = 2;
            this.BetonGebührenContinue.Text = "Weiter";
            this.BetonGebührenContinue.UseVisualStyleBackColor = false;
            // 
            // BetonGebührenFooter
            // 
            this.BetonGebührenFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.BetonGebührenFooter.Location = new System.Drawing.Point(0, 951);
            this.BetonGebührenFooter.Name = "BetonGebührenFooter";
            this.BetonGebührenFooter.Size = new System.Drawing.Size(1272, 50);
            this.BetonGebührenFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.BetonGebührenFooter.TabIndex = 2;
            this.BetonGebührenFooter.TabStop = false;
            // 
            // KennzeichenTab
            // 
            this.KennzeichenTab.BackColor = System.Drawing.Color.White;
            this.KennzeichenTab.Controls.Add(this.KennzeichenLogo);
            this.KennzeichenTab.Controls.Add(this.KennzeichenAbbruch);
            this.KennzeichenTab.Controls.Add(this.KennzeichenPanel);
            this.KennzeichenTab.Controls.Add(this.KennzeichenFooter);
            this.KennzeichenTab.Location = new System.Drawing.Point(4, 22);
            this.KennzeichenTab.Name = "KennzeichenTab";
            this.KennzeichenTab.Size = new System.Drawing.Size(1272, 1001);
            this.KennzeichenTab.TabIndex = 18;
            this.KennzeichenTab.Text = "Kennzeichen";
            this.KennzeichenTab.UseVisualStyleBackColor = false;
            // 
            // KennzeichenLogo
            // 
            this.KennzeichenLogo.Location = new System.Drawing.Point(10, 10);
            this.KennzeichenLogo.Name = "KennzeichenLogo";
            this.KennzeichenLogo.Size = new System.Drawing.Size(300, 90);
            this.KennzeichenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KennzeichenLogo.TabIndex = 0;
            this.KennzeichenLogo.TabStop = false;
            // 
            // KennzeichenAbbruch
            // 
            this.KennzeichenAbbruch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.KennzeichenAbbruch.Image = global::BRANELOR.Kasse.Properties.Resources.Abbrechen;
            this.KennzeichenAbbruch.Location = new System.Drawing.Point(1170, 10);
            this.KennzeichenAbbruch.Name = "KennzeichenAbbruch";
            this.KennzeichenAbbruch.Size = new System.Drawing.Size(90, 90);
            this.KennzeichenAbbruch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.KennzeichenAbbruch.TabIndex = 1;
            this.KennzeichenAbbruch.TabStop = false;
            // 
            // KennzeichenPanel
            // 
            this.KennzeichenPanel.Controls.Add(this.KennzeichenLabel);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenValue);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKennzeichen1);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKennzeichen2);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKennzeichen3);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKennzeichen4);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKennzeichen5);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenKeyboard);
            this.KennzeichenPanel.Controls.Add(this.KennzeichenContinue);
            this.KennzeichenPanel.Location = new System.Drawing.Point(20, 105);
            this.KennzeichenPanel.Name = "KennzeichenPanel";
            this.KennzeichenPanel.Size = new System.Drawing.Size(1230, 670);
            this.KennzeichenPanel.TabIndex = 2;
            // 
            // KennzeichenLabel
            // 
            this.KennzeichenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenLabel.Location = new System.Drawing.Point(0, 0);
            this.KennzeichenLabel.Name = "KennzeichenLabel";
            this.KennzeichenLabel.Size = new System.Drawing.Size(1230, 45);
            this.KennzeichenLabel.TabIndex = 0;
            this.KennzeichenLabel.Text = "Kennzeichen";
            this.KennzeichenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // KennzeichenValue
            // 
            this.KennzeichenValue.BackColor = System.Drawing.Color.White;
            this.KennzeichenValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenValue.Location = new System.Drawing.Point(0, 50);
            this.KennzeichenValue.Name = "KennzeichenValue";
            this.KennzeichenValue.Size = new System.Drawing.Size(1230, 70);
            this.KennzeichenValue.TabIndex = 1;
            // 
            // KennzeichenKennzeichen1
            // 
            this.KennzeichenKennzeichen1.BackColor = System.Drawing.Color.White;
            this.KennzeichenKennzeichen1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenKennzeichen1.Location = new System.Drawing.Point(0, 130);
            this.KennzeichenKennzeichen1.Name = "KennzeichenKennzeichen1";
            this.KennzeichenKennzeichen1.Size = new System.Drawing.Size(238, 70);
            this.KennzeichenKennzeichen1.TabIndex = 2;
            this.KennzeichenKennzeichen1.UseVisualStyleBackColor = false;
            // 
            // KennzeichenKennzeichen2
            // 
            this.KennzeichenKennzeichen2.BackColor = System.Drawing.Color.White;
            this.KennzeichenKennzeichen2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenKennzeichen2.Location = new System.Drawing.Point(248, 130);
            this.KennzeichenKennzeichen2.Name = "KennzeichenKennzeichen2";
            this.KennzeichenKennzeichen2.Size = new System.Drawing.Size(238, 70);
            this.KennzeichenKennzeichen2.TabIndex = 3;
            this.KennzeichenKennzeichen2.UseVisualStyleBackColor = false;
            // 
            // KennzeichenKennzeichen3
            // 
            this.KennzeichenKennzeichen3.BackColor = System.Drawing.Color.White;
            this.KennzeichenKennzeichen3.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenKennzeichen3.Location = new System.Drawing.Point(496, 130);
            this.KennzeichenKennzeichen3.Name = "KennzeichenKennzeichen3";
            this.KennzeichenKennzeichen3.Size = new System.Drawing.Size(238, 70);
            this.KennzeichenKennzeichen3.TabIndex = 4;
            this.KennzeichenKennzeichen3.UseVisualStyleBackColor = false;
            // 
            // KennzeichenKennzeichen4
            // 
            this.KennzeichenKennzeichen4.BackColor = System.Drawing.Color.White;
            this.KennzeichenKennzeichen4.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenKennzeichen4.Location = new System.Drawing.Point(744, 130);
            this.KennzeichenKennzeichen4.Name = "KennzeichenKennzeichen4";
            this.KennzeichenKennzeichen4.Size = new System.Drawing.Size(238, 70);
            this.KennzeichenKennzeichen4.TabIndex = 5;
            this.KennzeichenKennzeichen4.UseVisualStyleBackColor = false;
            // 
            // KennzeichenKennzeichen5
            // 
            this.KennzeichenKennzeichen5.BackColor = System.Drawing.Color.White;
            this.KennzeichenKennzeichen5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenKennzeichen5.Location = new System.Drawing.Point(992, 130);
            this.KennzeichenKennzeichen5.Name = "KennzeichenKennzeichen5";
            this.KennzeichenKennzeichen5.Size = new System.Drawing.Size(238, 70);
            this.KennzeichenKennzeichen5.TabIndex = 6;
            this.KennzeichenKennzeichen5.UseVisualStyleBackColor = false;
            // 
            // KennzeichenKeyboard
            // 
            this.KennzeichenKeyboard.Location = new System.Drawing.Point(0, 215);
            this.KennzeichenKeyboard.Name = "KennzeichenKeyboard";
            this.KennzeichenKeyboard.Size = new System.Drawing.Size(1230, 330);
            this.KennzeichenKeyboard.TabIndex = 7;
            // 
            // KennzeichenContinue
            // 
            this.KennzeichenContinue.BackColor = System.Drawing.Color.White;
            this.KennzeichenContinue.ColorStyle = Valnezo.Controls.UIColorStyle.Green;
            this.KennzeichenContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KennzeichenContinue.ForeColor = System.Drawing.Color.White;
            this.KennzeichenContinue.Location = new System.Drawing.Point(415, 560);
            this.KennzeichenContinue.Name = "KennzeichenContinue";
            this.KennzeichenContinue.Size = new System.Drawing.Size(400, 100);
            this.KennzeichenContinue.TabIndex = 8;
            this.KennzeichenContinue.Text = "Weiter";
            this.KennzeichenContinue.UseVisualStyleBackColor = false;
            // 
            // KennzeichenFooter
            // 
            this.KennzeichenFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.KennzeichenFooter.Location = new System.Drawing.Point(0, 951);
            this.KennzeichenFooter.Name = "KennzeichenFooter";
            this.KennzeichenFooter.Size = new System.Drawing.Size(1272, 50);
            this.KennzeichenFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.KennzeichenFooter.TabIndex = 3;
            this.KennzeichenFooter.TabStop = false;
            // 
            // WarenkorbTab
            // 
            this.WarenkorbTab.BackColor = System.Drawing.Color.White;
            this.WarenkorbTab.Controls.Add(this.WarenkorbLogo);
            this.WarenkorbTab.Controls.Add(this.WarenkorbHintergrund);
            this.WarenkorbTab.Controls.Add(this.WarenkorbFooter);
            this.WarenkorbTab.Location = new System.Drawing.Point(4, 22);
            this.WarenkorbTab.Name = "WarenkorbTab";
            this.WarenkorbTab.Size = new System.Drawing.Size(1272, 1001);
            this.WarenkorbTab.TabIndex = 19;
            this.WarenkorbTab.Text = "Warenkorb";
            this.WarenkorbTab.UseVisualStyleBackColor = false;
            // 
            // WarenkorbLogo
            // 
            this.WarenkorbLogo.Location = new System.Drawing.Point(10, 10);
            this.WarenkorbLogo.Name = "WarenkorbLogo";
            this.WarenkorbLogo.Size = new System.Drawing.Size(300, 90);
            this.WarenkorbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.WarenkorbLogo.TabIndex = 0;
            this.WarenkorbLogo.TabStop = false;
            // 
            // WarenkorbHintergrund
            // 
            this.WarenkorbHintergrund.Controls.Add(this.WarenkorbÜberschrift);
            this.WarenkorbHintergrund.Controls.Add(this.WarenkorbBrowser);
            this.WarenkorbHintergrund.Controls.Add(this.WarenkorbReturn);
            this.WarenkorbHintergrund.Location = new System.Drawing.Point(136, 105);
            this.WarenkorbHintergrund.Name = "WarenkorbHintergrund";
            this.WarenkorbHintergrund.Size = new System.Drawing.Size(1000, 830);
            this.WarenkorbHintergrund.TabIndex = 1;
            // 
            // WarenkorbÜberschrift
            // 
            this.WarenkorbÜberschrift.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WarenkorbÜberschrift.Location = new System.Drawing.Point(0, 0);
            this.WarenkorbÜberschrift.Name = "WarenkorbÜberschrift";
            this.WarenkorbÜberschrift.Size = new System.Drawing.Size(1000, 45);
            this.WarenkorbÜberschrift.TabIndex = 0;
            this.WarenkorbÜberschrift.Text = "Warenkorb";
            this.WarenkorbÜberschrift.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WarenkorbBrowser
            // 
            this.WarenkorbBrowser.Location = new System.Drawing.Point(0, 50);
            this.WarenkorbBrowser.Name = "WarenkorbBrowser";
            this.WarenkorbBrowser.Size = new System.Drawing.Size(1000, 660);
            this.WarenkorbBrowser.TabIndex = 1;
            // 
            // WarenkorbReturn
            // 
            this.WarenkorbReturn.BackColor = System.Drawing.Color.White;
            this.WarenkorbReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WarenkorbReturn.Location = new System.Drawing.Point(300, 720);
            this.WarenkorbReturn.Name = "WarenkorbReturn";
            this.WarenkorbReturn.Size = new System.Drawing.Size(400, 100);
            this.WarenkorbReturn.TabIndex = 2;
            this.WarenkorbReturn.Text = "Zurück";
            this.WarenkorbReturn.UseVisualStyleBackColor = false;
            // 
            // WarenkorbFooter
            // 
            this.WarenkorbFooter.Image = global::BRANELOR.Kasse.Properties.Resources.Footer;
            this.WarenkorbFooter.Location = new System.Drawing.Point(0, 951);
            this.WarenkorbFooter.Name = "WarenkorbFooter";
            this.WarenkorbFooter.Size = new System.Drawing.Size(1272, 50);
            this.WarenkorbFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.WarenkorbFooter.TabIndex = 2;
            this.WarenkorbFooter.TabStop = false;
            // 
            // OfficeTab
            // 
            this.OfficeTab.BackColor = System.Drawing.Color.White;
            this.OfficeTab.Controls.Add(this.OfficeLogo);
            this.OfficeTab.Controls.Add(this.OfficeLogo2);
            this.OfficeTab.Controls.Add(this.OfficeProduktListeUeberschrift);
            this.OfficeTab.Controls.Add(this.OfficeProduktListe);
            this.OfficeTab.Controls.Add(this.OfficeMengeLabel);
            this.OfficeTab.Controls.Add(this.OfficeMenge);
            this.OfficeTab.Controls.Add(this.OfficeMengeUnit);
            this.OfficeTab.Controls.Add(this.OfficeWassergehaltLabel);
            this.OfficeTab.Controls.Add(this.OfficeWassergehaltMinus15);
            this.OfficeTab.Controls.Add(this.OfficeWassergehaltMinus10);
            this.OfficeTab.Controls.Add(this.OfficeWassergehalt0);
            this.OfficeTab.Controls.Add(this.OfficeWassergehalt10);
            this.OfficeTab.Controls.Add(this.OfficeWassergehalt15);
            this.OfficeTab.Controls.Add(this.OfficePortionenGroup);
            this.OfficeTab.Controls.Add(this.OfficePortionszahlLabel);
            this.OfficeTab.Controls.Add(this.OfficePortionszahl);
            this.OfficeTab.Controls.Add(this.OfficePortionsVolumenLabel);
            this.OfficeTab.Controls.Add(this.OfficePortionsVolumen);
            this.OfficeTab.Controls.Add(this.OfficePortionsVolumenUnit);
            this.OfficeTab.Controls.Add(this.OfficePortionsGewichtLabel);
            this.OfficeTab.Controls.Add(this.OfficePortionsGewicht);
            this.OfficeTab.Controls.Add(this.OfficePortionsGewichtUnit);
            this.OfficeTab.Controls.Add(this.OfficeAddAddtitiv);
            this.OfficeTab.Controls.Add(this.checkBox2);
            this.OfficeTab.Controls.Add(this.OfficeAddtitivListeLabel);
            this.OfficeTab.Controls.Add(this.OfficeAddtitivListe);
            this.OfficeTab.Controls.Add(this.OfficeKennzeichenLabel);
            this.OfficeTab.Controls.Add(this.OfficeKennzeichen);
            this.OfficeTab.Controls.Add(this.OfficeReferenzLabel);
            this.OfficeTab.Controls.Add(this.OfficeReferenz);
            this.OfficeTab.Controls.Add(this.OfficeCreateButton);
            this.OfficeTab.Controls.Add(this.OfficePrintButton);
            this.OfficeTab.Controls.Add(this.OfficeAdminButton);
            this.OfficeTab.Controls.Add(this.button1);
            this.OfficeTab.Controls.Add(this.button2);
            this.OfficeTab.Location = new System.Drawing.Point(4, 22);
            this.OfficeTab.Name = "OfficeTab";
            this.OfficeTab.Size = new System.Drawing.Size(1272, 1001);
            this.OfficeTab.TabIndex = 20;
            this.OfficeTab.Text = "Büro";
            this.OfficeTab.UseVisualStyleBackColor = false;
            // 
            // OfficeLogo
            // 
            this.OfficeLogo.Location = new System.Drawing.Point(10, 10);
            this.OfficeLogo.Name = "OfficeLogo";
            this.OfficeLogo.Size = new System.Drawing.Size(200, 60);
            this.OfficeLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.OfficeLogo.TabIndex = 0;
            this.OfficeLogo.TabStop = false;
            // 
            // OfficeLogo2
            // 
            this.OfficeLogo2.Image = global::BRANELOR.Kasse.Properties.Resources.quasi_mix;
            this.OfficeLogo2.Location = new System.Drawing.Point(680, 10);
            this.OfficeLogo2.Name = "OfficeLogo2";
            this.OfficeLogo2.Size = new System.Drawing.Size(200, 60);
            this.OfficeLogo2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.OfficeLogo2.TabIndex = 1;
            this.OfficeLogo2.TabStop = false;
            // 
            // OfficeProduktListeUeberschrift
            // 
            this.OfficeProduktListeUeberschrift.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeProduktListeUeberschrift.Location = new System.Drawing.Point(10, 78);
            this.OfficeProduktListeUeberschrift.Name = "OfficeProduktListeUeberschrift";
            this.OfficeProduktListeUeberschrift.Size = new System.Drawing.Size(230, 20);
            this.OfficeProduktListeUeberschrift.TabIndex = 2;
            this.OfficeProduktListeUeberschrift.Text = "Produkt";
            this.OfficeProduktListeUeberschrift.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeProduktListe
            // 
            this.OfficeProduktListe.AutoScroll = true;
            this.OfficeProduktListe.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.OfficeProduktListe.Location = new System.Drawing.Point(10, 100);
            this.OfficeProduktListe.Name = "OfficeProduktListe";
            this.OfficeProduktListe.Size = new System.Drawing.Size(235, 500);
            this.OfficeProduktListe.TabIndex = 3;
            this.OfficeProduktListe.WrapContents = false;
            // 
            // OfficeMengeLabel
            // 
            this.OfficeMengeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeMengeLabel.Location = new System.Drawing.Point(260, 82);
            this.OfficeMengeLabel.Name = "OfficeMengeLabel";
            this.OfficeMengeLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficeMengeLabel.TabIndex = 4;
            this.OfficeMengeLabel.Text = "Menge";
            this.OfficeMengeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeMenge
            // 
            this.OfficeMenge.DecimalPlaces = 2;
            this.OfficeMenge.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeMenge.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.OfficeMenge.Location = new System.Drawing.Point(420, 82);
            this.OfficeMenge.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.OfficeMenge.Name = "OfficeMenge";
            this.OfficeMenge.Size = new System.Drawing.Size(100, 24);
            this.OfficeMenge.TabIndex = 5;
            // 
            // OfficeMengeUnit
            // 
            this.OfficeMengeUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeMengeUnit.Location = new System.Drawing.Point(525, 82);
            this.OfficeMengeUnit.Name = "OfficeMengeUnit";
            this.OfficeMengeUnit.Size = new System.Drawing.Size(60, 24);
            this.OfficeMengeUnit.TabIndex = 6;
            this.OfficeMengeUnit.Text = "m³";
            this.OfficeMengeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeWassergehaltLabel
            // 
            this.OfficeWassergehaltLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehaltLabel.Location = new System.Drawing.Point(260, 114);
            this.OfficeWassergehaltLabel.Name = "OfficeWassergehaltLabel";
            this.OfficeWassergehaltLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficeWassergehaltLabel.TabIndex = 7;
            this.OfficeWassergehaltLabel.Text = "Wassergehalt";
            this.OfficeWassergehaltLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeWassergehaltMinus15
            // 
            this.OfficeWassergehaltMinus15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehaltMinus15.Location = new System.Drawing.Point(420, 114);
            this.OfficeWassergehaltMinus15.Name = "OfficeWassergehaltMinus15";
            this.OfficeWassergehaltMinus15.Size = new System.Drawing.Size(72, 24);
            this.OfficeWassergehaltMinus15.TabIndex = 8;
            this.OfficeWassergehaltMinus15.Text = "-15 %";
            this.OfficeWassergehaltMinus15.UseVisualStyleBackColor = true;
            // 
            // OfficeWassergehaltMinus10
            // 
            this.OfficeWassergehaltMinus10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehaltMinus10.Location = new System.Drawing.Point(495, 114);
            this.OfficeWassergehaltMinus10.Name = "OfficeWassergehaltMinus10";
            this.OfficeWassergehaltMinus10.Size = new System.Drawing.Size(72, 24);
            this.OfficeWassergehaltMinus10.TabIndex = 9;
            this.OfficeWassergehaltMinus10.Text = "-10 %";
            this.OfficeWassergehaltMinus10.UseVisualStyleBackColor = true;
            // 
            // OfficeWassergehalt0
            // 
            this.OfficeWassergehalt0.Checked = true;
            this.OfficeWassergehalt0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehalt0.Location = new System.Drawing.Point(570, 114);
            this.OfficeWassergehalt0.Name = "OfficeWassergehalt0";
            this.OfficeWassergehalt0.Size = new System.Drawing.Size(72, 24);
            this.OfficeWassergehalt0.TabIndex = 10;
            this.OfficeWassergehalt0.Text = "±0 %";
            this.OfficeWassergehalt0.UseVisualStyleBackColor = true;
            // 
            // OfficeWassergehalt10
            // 
            this.OfficeWassergehalt10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehalt10.Location = new System.Drawing.Point(645, 114);
            this.OfficeWassergehalt10.Name = "OfficeWassergehalt10";
            this.OfficeWassergehalt10.Size = new System.Drawing.Size(72, 24);
            this.OfficeWassergehalt10.TabIndex = 11;
            this.OfficeWassergehalt10.Text = "+10 %";
            this.OfficeWassergehalt10.UseVisualStyleBackColor = true;
            // 
            // OfficeWassergehalt15
            // 
            this.OfficeWassergehalt15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeWassergehalt15.Location = new System.Drawing.Point(720, 114);
            this.OfficeWassergehalt15.Name = "OfficeWassergehalt15";
            this.OfficeWassergehalt15.Size = new System.Drawing.Size(72, 24);
            this.OfficeWassergehalt15.TabIndex = 12;
            this.OfficeWassergehalt15.Text = "+15 %";
            this.OfficeWassergehalt15.UseVisualStyleBackColor = true;
            // 
            // OfficePortionenGroup
            // 
            this.OfficePortionenGroup.Controls.Add(this.OfficePortionenArtAtOnce);
            this.OfficePortionenGroup.Controls.Add(this.OfficePortionenArtVariabel);
            this.OfficePortionenGroup.Controls.Add(this.OfficePortionenArtManually);
            this.OfficePortionenGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionenGroup.Location = new System.Drawing.Point(260, 145);
            this.OfficePortionenGroup.Name = "OfficePortionenGroup";
            this.OfficePortionenGroup.Size = new System.Drawing.Size(620, 55);
            this.OfficePortionenGroup.TabIndex = 13;
            this.OfficePortionenGroup.Text = "Portionierung";
            // 
            // OfficePortionenArtAtOnce
            // 
            this.OfficePortionenArtAtOnce.Location = new System.Drawing.Point(10, 22);
            this.OfficePortionenArtAtOnce.Name = "OfficePortionenArtAtOnce";
            this.OfficePortionenArtAtOnce.Size = new System.Drawing.Size(180, 24);
            this.OfficePortionenArtAtOnce.TabIndex = 0;
            this.OfficePortionenArtAtOnce.Text = "Kontinuierlich";
            this.OfficePortionenArtAtOnce.UseVisualStyleBackColor = true;
            // 
            // OfficePortionenArtVariabel
            // 
            this.OfficePortionenArtVariabel.Location = new System.Drawing.Point(210, 22);
            this.OfficePortionenArtVariabel.Name = "OfficePortionenArtVariabel";
            this.OfficePortionenArtVariabel.Size = new System.Drawing.Size(180, 24);
            this.OfficePortionenArtVariabel.TabIndex = 1;
            this.OfficePortionenArtVariabel.Text = "Variabel";
            this.OfficePortionenArtVariabel.UseVisualStyleBackColor = true;
            // 
            // OfficePortionenArtManually
            // 
            this.OfficePortionenArtManually.Checked = true;
            this.OfficePortionenArtManually.Location = new System.Drawing.Point(410, 22);
            this.OfficePortionenArtManually.Name = "OfficePortionenArtManually";
            this.OfficePortionenArtManually.Size = new System.Drawing.Size(180, 24);
            this.OfficePortionenArtManually.TabIndex = 2;
            this.OfficePortionenArtManually.Text = "Manuell";
            this.OfficePortionenArtManually.UseVisualStyleBackColor = true;
            // 
            // OfficePortionszahlLabel
            // 
            this.OfficePortionszahlLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionszahlLabel.Location = new System.Drawing.Point(260, 212);
            this.OfficePortionszahlLabel.Name = "OfficePortionszahlLabel";
            this.OfficePortionszahlLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficePortionszahlLabel.TabIndex = 14;
            this.OfficePortionszahlLabel.Text = "Anzahl Portionen";
            this.OfficePortionszahlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficePortionszahl
            // 
            this.OfficePortionszahl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionszahl.Location = new System.Drawing.Point(420, 212);
            this.OfficePortionszahl.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.OfficePortionszahl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.OfficePortionszahl.Name = "OfficePortionszahl";
            this.OfficePortionszahl.Size = new System.Drawing.Size(100, 24);
            this.OfficePortionszahl.TabIndex = 15;
            this.OfficePortionszahl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // OfficePortionsVolumenLabel
            // 
            this.OfficePortionsVolumenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsVolumenLabel.Location = new System.Drawing.Point(260, 242);
            this.OfficePortionsVolumenLabel.Name = "OfficePortionsVolumenLabel";
            this.OfficePortionsVolumenLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficePortionsVolumenLabel.TabIndex = 16;
            this.OfficePortionsVolumenLabel.Text = "Portionsvolumen";
            this.OfficePortionsVolumenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficePortionsVolumen
            // 
            this.OfficePortionsVolumen.DecimalPlaces = 2;
            this.OfficePortionsVolumen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsVolumen.Location = new System.Drawing.Point(420, 242);
            this.OfficePortionsVolumen.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.OfficePortionsVolumen.Name = "OfficePortionsVolumen";
            this.OfficePortionsVolumen.ReadOnly = true;
            this.OfficePortionsVolumen.Size = new System.Drawing.Size(100, 24);
            this.OfficePortionsVolumen.TabIndex = 17;
            this.OfficePortionsVolumen.TabStop = false;
            // 
            // OfficePortionsVolumenUnit
            // 
            this.OfficePortionsVolumenUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsVolumenUnit.Location = new System.Drawing.Point(525, 242);
            this.OfficePortionsVolumenUnit.Name = "OfficePortionsVolumenUnit";
            this.OfficePortionsVolumenUnit.Size = new System.Drawing.Size(60, 24);
            this.OfficePortionsVolumenUnit.TabIndex = 18;
            this.OfficePortionsVolumenUnit.Text = "m³";
            this.OfficePortionsVolumenUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficePortionsGewichtLabel
            // 
            this.OfficePortionsGewichtLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsGewichtLabel.Location = new System.Drawing.Point(260, 272);
            this.OfficePortionsGewichtLabel.Name = "OfficePortionsGewichtLabel";
            this.OfficePortionsGewichtLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficePortionsGewichtLabel.TabIndex = 19;
            this.OfficePortionsGewichtLabel.Text = "Portionsgewicht";
            this.OfficePortionsGewichtLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficePortionsGewicht
            // 
            this.OfficePortionsGewicht.DecimalPlaces = 2;
            this.OfficePortionsGewicht.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsGewicht.Location = new System.Drawing.Point(420, 272);
            this.OfficePortionsGewicht.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.OfficePortionsGewicht.Name = "OfficePortionsGewicht";
            this.OfficePortionsGewicht.ReadOnly = true;
            this.OfficePortionsGewicht.Size = new System.Drawing.Size(100, 24);
            this.OfficePortionsGewicht.TabIndex = 20;
            this.OfficePortionsGewicht.TabStop = false;
            // 
            // OfficePortionsGewichtUnit
            // 
            this.OfficePortionsGewichtUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePortionsGewichtUnit.Location = new System.Drawing.Point(525, 272);
            this.OfficePortionsGewichtUnit.Name = "OfficePortionsGewichtUnit";
            this.OfficePortionsGewichtUnit.Size = new System.Drawing.Size(60, 24);
            this.OfficePortionsGewichtUnit.TabIndex = 21;
            this.OfficePortionsGewichtUnit.Text = "kg";
            this.OfficePortionsGewichtUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeAddAddtitiv
            // 
            this.OfficeAddAddtitiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeAddAddtitiv.Location = new System.Drawing.Point(260, 304);
            this.OfficeAddAddtitiv.Name = "OfficeAddAddtitiv";
            this.OfficeAddAddtitiv.Size = new System.Drawing.Size(300, 24);
            this.OfficeAddAddtitiv.TabIndex = 22;
            this.OfficeAddAddtitiv.Text = "Verzögerer hinzufügen";
            this.OfficeAddAddtitiv.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox2.Location = new System.Drawing.Point(580, 304);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(300, 24);
            this.checkBox2.TabIndex = 23;
            this.checkBox2.Text = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // OfficeAddtitivListeLabel
            // 
            this.OfficeAddtitivListeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeAddtitivListeLabel.Location = new System.Drawing.Point(260, 336);
            this.OfficeAddtitivListeLabel.Name = "OfficeAddtitivListeLabel";
            this.OfficeAddtitivListeLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficeAddtitivListeLabel.TabIndex = 24;
            this.OfficeAddtitivListeLabel.Text = "Additive";
            this.OfficeAddtitivListeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeAddtitivListe
            // 
            this.OfficeAddtitivListe.AutoScroll = true;
            this.OfficeAddtitivListe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeAddtitivListe.Location = new System.Drawing.Point(420, 336);
            this.OfficeAddtitivListe.Name = "OfficeAddtitivListe";
            this.OfficeAddtitivListe.Size = new System.Drawing.Size(460, 80);
            this.OfficeAddtitivListe.TabIndex = 25;
            // 
            // OfficeKennzeichenLabel
            // 
            this.OfficeKennzeichenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeKennzeichenLabel.Location = new System.Drawing.Point(260, 428);
            this.OfficeKennzeichenLabel.Name = "OfficeKennzeichenLabel";
            this.OfficeKennzeichenLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficeKennzeichenLabel.TabIndex = 26;
            this.OfficeKennzeichenLabel.Text = "Kennzeichen";
            this.OfficeKennzeichenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeKennzeichen
            // 
            this.OfficeKennzeichen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeKennzeichen.Location = new System.Drawing.Point(420, 428);
            this.OfficeKennzeichen.Name = "OfficeKennzeichen";
            this.OfficeKennzeichen.Size = new System.Drawing.Size(220, 24);
            this.OfficeKennzeichen.TabIndex = 27;
            // 
            // OfficeReferenzLabel
            // 
            this.OfficeReferenzLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeReferenzLabel.Location = new System.Drawing.Point(260, 458);
            this.OfficeReferenzLabel.Name = "OfficeReferenzLabel";
            this.OfficeReferenzLabel.Size = new System.Drawing.Size(150, 24);
            this.OfficeReferenzLabel.TabIndex = 28;
            this.OfficeReferenzLabel.Text = "Referenz";
            this.OfficeReferenzLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeReferenz
            // 
            this.OfficeReferenz.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeReferenz.Location = new System.Drawing.Point(420, 458);
            this.OfficeReferenz.Name = "OfficeReferenz";
            this.OfficeReferenz.Size = new System.Drawing.Size(220, 24);
            this.OfficeReferenz.TabIndex = 29;
            // 
            // OfficeCreateButton
            // 
            this.OfficeCreateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeCreateButton.Location = new System.Drawing.Point(260, 500);
            this.OfficeCreateButton.Name = "OfficeCreateButton";
            this.OfficeCreateButton.Size = new System.Drawing.Size(150, 40);
            this.OfficeCreateButton.TabIndex = 30;
            this.OfficeCreateButton.Text = "Beleg anzeigen";
            this.OfficeCreateButton.UseVisualStyleBackColor = true;
            // 
            // OfficePrintButton
            // 
            this.OfficePrintButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficePrintButton.Location = new System.Drawing.Point(420, 500);
            this.OfficePrintButton.Name = "OfficePrintButton";
            this.OfficePrintButton.Size = new System.Drawing.Size(150, 40);
            this.OfficePrintButton.TabIndex = 31;
            this.OfficePrintButton.Text = "Drucken";
            this.OfficePrintButton.UseVisualStyleBackColor = true;
            // 
            // OfficeAdminButton
            // 
            this.OfficeAdminButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OfficeAdminButton.Location = new System.Drawing.Point(580, 500);
            this.OfficeAdminButton.Name = "OfficeAdminButton";
            this.OfficeAdminButton.Size = new System.Drawing.Size(150, 40);
            this.OfficeAdminButton.TabIndex = 32;
            this.OfficeAdminButton.Text = "Administration";
            this.OfficeAdminButton.UseVisualStyleBackColor = true;
            this.OfficeAdminButton.Click += new System.EventHandler(this.OpenAdminForm);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(260, 550);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 30);
            this.button1.TabIndex = 33;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button2.Location = new System.Drawing.Point(420, 550);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(150, 30);
            this.button2.TabIndex = 34;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // NewMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 1024);
            this.Controls.Add(this.TabControl);
            this.Controls.Add(this.StatusStrip);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Quasimix";
            ((System.ComponentModel.ISupportInitialize)(this.AnmeldungLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnmeldungFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GermanLanguageButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EnglishLanguageButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CeskeLanguageButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartKundenkontoButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartGastkaufButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartKundenverwaltuingButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAdminButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAbmeldungButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartAusschaltenButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundewahlLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenwahlAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenwahlFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundensucheFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktauswahlFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProduktsucheFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonmengenwahlFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MengenwahlFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnterschriftLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnterschriftFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BezahlungFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KassenbonLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KassenbonFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LieferscheinLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LieferscheinFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungZurück)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KartenzahlungFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungBild)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LadungswarnungFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KundenadresseFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GebührenFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gebühren2Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gebühren2Footer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonGebührenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BetonGebührenFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenAbbruch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KennzeichenFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarenkorbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarenkorbFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeLogo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficeMenge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionszahl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionsVolumen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OfficePortionsGewicht)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.StatusStrip.ResumeLayout(false);
            this.StatusStrip.PerformLayout();
            this.AnmeldungTab.ResumeLayout(false);
            this.AnmeldungTab.PerformLayout();
            this.AnmeldungHintergrund.ResumeLayout(false);
            this.StartTab.ResumeLayout(false);
            this.StartTab.PerformLayout();
            this.StartHintegrundPanel.ResumeLayout(false);
            this.KundenwahlTab.ResumeLayout(false);
            this.KundenwahlTab.PerformLayout();
            this.KundenwahlHintergrundPanel.ResumeLayout(false);
            this.KundensucheTab.ResumeLayout(false);
            this.KundensucheTab.PerformLayout();
            this.KundensucheHintergrund.ResumeLayout(false);
            this.ProduktauswahlTab.ResumeLayout(false);
            this.ProduktauswahlTab.PerformLayout();
            this.ProduktauswahlPanel.ResumeLayout(false);
            this.ProduktwahlHintergrund.ResumeLayout(false);
            this.ProduktauswahlWarenkorbPanel.ResumeLayout(false);
            this.ProduktsucheTab.ResumeLayout(false);
            this.ProduktsucheTab.PerformLayout();
            this.ProduktsucheMiddlePanel.ResumeLayout(false);
            this.ProduktsucheWarenkorbPanel.ResumeLayout(false);
            this.BetonmengenwahlTab.ResumeLayout(false);
            this.BetonmengenwahlTab.PerformLayout();
            this.BetonmengenwahlBackground.ResumeLayout(false);
            this.MengenwahlTab.ResumeLayout(false);
            this.MengenwahlTab.PerformLayout();
            this.MengenwahlHintergrund.ResumeLayout(false);
            this.UnterschriftTab.ResumeLayout(false);
            this.UnterschriftTab.PerformLayout();
            this.BezahlungTab.ResumeLayout(false);
            this.BezahlungTab.PerformLayout();
            this.BezahlungPanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.KassenbonTab.ResumeLayout(false);
            this.KassenbonTab.PerformLayout();
            this.LieferscheinTab.ResumeLayout(false);
            this.LieferscheinTab.PerformLayout();
            this.KartenzahlungTab.ResumeLayout(false);
            this.KartenzahlungTab.PerformLayout();
            this.KartenzahlungHintergrund.ResumeLayout(false);
            this.LadungswarnungHinweis.ResumeLayout(false);
            this.LadungswarnungHinweis.PerformLayout();
            this.LadungswarnungHintergrundPanel.ResumeLayout(false);
            this.KundenadresseTab.ResumeLayout(false);
            this.KundenadresseTab.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.GebührenTab.ResumeLayout(false);
            this.GebührenTab.PerformLayout();
            this.GebührenPanel.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.Gebühren2Tab.ResumeLayout(false);
            this.Gebühren2Tab.PerformLayout();
            this.Gebühren2Panel.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.BetonGebührenTab.ResumeLayout(false);
            this.BetonGebührenTab.PerformLayout();
            this.BetonGebührenPanel.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.KennzeichenTab.ResumeLayout(false);
            this.KennzeichenTab.PerformLayout();
            this.KennzeichenPanel.ResumeLayout(false);
            this.WarenkorbTab.ResumeLayout(false);
            this.WarenkorbTab.PerformLayout();
            this.WarenkorbHintergrund.ResumeLayout(false);
            this.OfficeTab.ResumeLayout(false);
            this.OfficeTab.PerformLayout();
            this.OfficeProduktListe.ResumeLayout(false);
            this.OfficeProduktListe.PerformLayout();
            this.OfficePortionenGroup.ResumeLayout(false);
            this.OfficePortionenGroup.PerformLayout();
            this.OfficeAddtitivListe.ResumeLayout(false);
            this.OfficeAddtitivListe.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
