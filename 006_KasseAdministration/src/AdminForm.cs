using System;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// The administration window: an MDI container whose menu opens the administration forms the
    /// user's group may read. Each form is open at most once; its instance is held in the matching
    /// Current...Form property until it closes.
    /// </summary>
    public class AdminForm : Form
    {
        public Benutzer Benutzer { get; private set; }

        /// <summary>The child form that was activated last; the children set and clear it.</summary>
        public new Form ActiveForm { get; set; }

        /// <summary>Unlocks the settings only support may change (e.g. the plant's silo count).</summary>
        public bool SupportFunctionsEnabled { get; set; }

        public AnlagenKonfigurationForm CurrentAnlagenKonfigurationForm { get; set; }
        public BackupManagerForm CurrentBackupManagerForm { get; set; }
        public BenutzerForm CurrentBenutzerForm { get; set; }
        public BenutzergruppenForm CurrentBenutzergruppenForm { get; set; }
        public CommonPrinterForm CurrentCommonPrinterForm { get; set; }
        public ExportForm CurrentExportForm { get; set; }
        public ExtendedBetonForm CurrentExtendedBetonForm { get; set; }
        public FeiertageForm CurrentFeiertageForm { get; set; }
        public GebührenForm CurrentGebührenForm { get; set; }
        public IdCardPrinterForm CurrentIdCardPrinterForm { get; set; }
        public SammelrechnungPrinterForm CurrentSammelrechnungPrinterForm { get; set; }
        public HelpForm CurrentHelpForm { get; set; }

        private MenuStrip menuStrip;
        private ToolStripMenuItem mnuStammdaten;
        private ToolStripMenuItem mnuBenutzer;
        private ToolStripMenuItem mnuBenutzergruppen;
        private ToolStripMenuItem mnuFeiertage;
        private ToolStripMenuItem mnuGebühren;
        private ToolStripMenuItem mnuRezepturen;
        private ToolStripMenuItem mnuExtendedBeton;
        private ToolStripMenuItem mnuAnlagenKonfiguration;
        private ToolStripMenuItem mnuEinstellungen;
        private ToolStripMenuItem mnuCommonPrinter;
        private ToolStripMenuItem mnuIdCardPrinter;
        private ToolStripMenuItem mnuSammelrechnungPrinter;
        private ToolStripMenuItem mnuExport;
        private ToolStripMenuItem mnuSupport;
        private ToolStripMenuItem mnuBackups;
        private ToolStripMenuItem mnuSupportFunctions;
        private ToolStripMenuItem mnuFenster;
        private ToolStripMenuItem mnuSchließen;
        private System.ComponentModel.IContainer components = null;

        public AdminForm(Benutzer benutzer)
        {
            InitializeComponent();

            Benutzer = benutzer;
            MdiChildActivate += (o, e) => { if (ActiveMdiChild != null) FitRows(ActiveMdiChild); };
            var gruppe = benutzer?.Benutzergruppe;
            Program.MainForm = this;
            Program.CurrentUserGroup = gruppe;

            // Only a group with access to the administration may use it; anyone else is told so
            // and the window closes as soon as it is shown.
            if (gruppe == null || !gruppe.FrontendAdministration)
            {
                menuStrip.Enabled = false;
                Shown += (o, e) =>
                {
                    MessageBox.Show(this, "Dieser Benutzer hat keinen Zugang zum Adminbereich.", _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                };
                return;
            }

            Text = "Administration - " + benutzer.Name;

            mnuBenutzer.Enabled = gruppe.BenutzerLesen;
            mnuBenutzergruppen.Enabled = gruppe.BenutzergruppenLesen;
            mnuFeiertage.Enabled = gruppe.FeiertageLesen;
            mnuGebühren.Enabled = gruppe.GebührenLesen;
            mnuExtendedBeton.Enabled = gruppe.BetonsortenLesen;
            mnuAnlagenKonfiguration.Enabled = gruppe.AnlagenkonfigurationLesen;
            mnuCommonPrinter.Enabled = mnuIdCardPrinter.Enabled = mnuSammelrechnungPrinter.Enabled = gruppe.DruckeinstellungenLesen;
            mnuExport.Enabled = gruppe.ExportLesen;
            mnuBackups.Enabled = gruppe.BackupsLesen;

            mnuBenutzer.Click += (o, e) => CurrentBenutzerForm = Open(CurrentBenutzerForm, () => new BenutzerForm(), f => CurrentBenutzerForm = null);
            mnuBenutzergruppen.Click += (o, e) => CurrentBenutzergruppenForm = Open(CurrentBenutzergruppenForm, () => new BenutzergruppenForm(), f => CurrentBenutzergruppenForm = null);
            mnuFeiertage.Click += (o, e) => CurrentFeiertageForm = Open(CurrentFeiertageForm, () => new FeiertageForm(), f => CurrentFeiertageForm = null);
            mnuGebühren.Click += (o, e) => CurrentGebührenForm = Open(CurrentGebührenForm, () => new GebührenForm(), f => CurrentGebührenForm = null);
            mnuExtendedBeton.Click += (o, e) =>
            {
                // The extended recipes are a licence feature.
                if (!Valnezo.Configuration.License.featuresRezepte)
                {
                    MessageBox.Show(this, _strings.Generic_Unlicensed, _strings.GenericDialogTitle_Notice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                CurrentExtendedBetonForm = Open(CurrentExtendedBetonForm, () => new ExtendedBetonForm(), f => CurrentExtendedBetonForm = null);
            };
            mnuAnlagenKonfiguration.Click += (o, e) => CurrentAnlagenKonfigurationForm = Open(CurrentAnlagenKonfigurationForm, () => new AnlagenKonfigurationForm(), f => CurrentAnlagenKonfigurationForm = null);
            mnuCommonPrinter.Click += (o, e) => CurrentCommonPrinterForm = Open(CurrentCommonPrinterForm, () => new CommonPrinterForm(), f => CurrentCommonPrinterForm = null);
            mnuIdCardPrinter.Click += (o, e) => CurrentIdCardPrinterForm = Open(CurrentIdCardPrinterForm, () => new IdCardPrinterForm(), f => CurrentIdCardPrinterForm = null);
            mnuSammelrechnungPrinter.Click += (o, e) => CurrentSammelrechnungPrinterForm = Open(CurrentSammelrechnungPrinterForm, () => new SammelrechnungPrinterForm(), f => CurrentSammelrechnungPrinterForm = null);
            mnuExport.Click += (o, e) => CurrentExportForm = Open(CurrentExportForm, () => new ExportForm(), f => CurrentExportForm = null);
            mnuBackups.Click += (o, e) => CurrentBackupManagerForm = Open(CurrentBackupManagerForm, () => new BackupManagerForm(), f => CurrentBackupManagerForm = null);
            mnuSupportFunctions.Click += (o, e) =>
            {
                string password = AskSupportPassword();
                if (password == null) return;
                if (password == Valnezo.Global.SupportPassword)
                {
                    SupportFunctionsEnabled = true;
                    MessageBox.Show(this, _strings.AdminForm_EnableSupportFunctions_Success, _strings.GenericDialogTitle_Notice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show(this, _strings.AdminForm_EnableSupportFunctions_Failure, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            };
            mnuSchließen.Click += (o, e) => Close();
        }

        /// <summary>Asks for the support password; null when the dialog is cancelled.</summary>
        private string AskSupportPassword()
        {
            using (Form dialog = new Form { Name = "SupportPasswordForm", Text = mnuSupportFunctions.Text, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
                StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(340, 130), Font = menuStrip.Font })
            {
                Label label = new Label { Text = "Support-Passwort:", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
                TextBox password = new TextBox { Name = "txtPassword", UseSystemPasswordChar = true, Location = new System.Drawing.Point(12, 40), Width = 316 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(132, 84), Size = new System.Drawing.Size(90, 34) };
                Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(228, 84), Size = new System.Drawing.Size(100, 34) };
                dialog.Controls.AddRange(new Control[] { label, password, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                return dialog.ShowDialog(this) == DialogResult.OK ? password.Text : null;
            }
        }

        /// <summary>
        /// Brings the open instance forward, or creates one as a child of this window; the
        /// instance is forgotten again when it closes.
        /// </summary>
        private T Open<T>(T current, Func<T> create, Action<T> closed) where T : Form
        {
            if (current != null && !current.IsDisposed)
            {
                if (current.WindowState == FormWindowState.Minimized)
                    current.WindowState = FormWindowState.Normal;
                current.Activate();
                return current;
            }
            T form = create();
            form.MdiParent = this;
            form.FormClosed += (o, e) => closed(form);
            form.Show();
            return form;
        }

        private readonly System.Collections.Generic.HashSet<DataGridView> fittedGrids = new System.Collections.Generic.HashSet<DataGridView>();

        /// <summary>
        /// The lists build their rows on their own, at the default height, while their cells use a
        /// 12 pt font; Mono draws a cell's text only when the whole line fits, so each row is made
        /// as high as its font needs.
        /// </summary>
        private void FitRows(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is DataGridView grid && fittedGrids.Add(grid))
                {
                    grid.RowsAdded += (o, e) =>
                    {
                        for (int i = e.RowIndex; i < e.RowIndex + e.RowCount && i < grid.Rows.Count; i++)
                            FitRow(grid.Rows[i]);
                    };
                    foreach (DataGridViewRow row in grid.Rows)
                        FitRow(row);
                    grid.Disposed += (o, e) => fittedGrids.Remove(grid);
                }
                FitRows(control);
            }
        }

        private static void FitRow(DataGridViewRow row)
        {
            int height = 0;
            foreach (DataGridViewCell cell in row.Cells)
                height = Math.Max(height, cell.InheritedStyle.Font.Height + 8);
            if (row.Height < height)
                row.Height = height;
        }

        /// <summary>
        /// Shows the help page at the given path (relative to the help folder).
        /// </summary>
        public void OpenHelpForm(string path)
        {
            if (CurrentHelpForm != null && !CurrentHelpForm.IsDisposed)
                CurrentHelpForm.Close();
            CurrentHelpForm = Open<HelpForm>(null, () => new HelpForm(path), f => { if (CurrentHelpForm == f) CurrentHelpForm = null; });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.mnuStammdaten = new ToolStripMenuItem("Stammdaten");
            this.mnuBenutzer = new ToolStripMenuItem("Benutzer");
            this.mnuBenutzergruppen = new ToolStripMenuItem("Benutzergruppen");
            this.mnuFeiertage = new ToolStripMenuItem("Feiertage");
            this.mnuGebühren = new ToolStripMenuItem("Gebühren");
            this.mnuRezepturen = new ToolStripMenuItem("Rezepturen");
            this.mnuExtendedBeton = new ToolStripMenuItem("Betonsorten (erweitert)");
            this.mnuAnlagenKonfiguration = new ToolStripMenuItem("Anlagen-Konfiguration");
            this.mnuEinstellungen = new ToolStripMenuItem("Einstellungen");
            this.mnuCommonPrinter = new ToolStripMenuItem("Druckeinstellungen allgemein");
            this.mnuIdCardPrinter = new ToolStripMenuItem("Ausweisdrucker");
            this.mnuSammelrechnungPrinter = new ToolStripMenuItem("Sammelrechnungen");
            this.mnuExport = new ToolStripMenuItem("Automatischer Export");
            this.mnuSupport = new ToolStripMenuItem("Support");
            this.mnuBackups = new ToolStripMenuItem("Backups");
            this.mnuSupportFunctions = new ToolStripMenuItem("Support-Funktionen freischalten");
            this.mnuFenster = new ToolStripMenuItem("Fenster");
            this.mnuSchließen = new ToolStripMenuItem("Schließen");
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();

            this.mnuStammdaten.DropDownItems.AddRange(new ToolStripItem[] { mnuBenutzer, mnuBenutzergruppen, mnuFeiertage, mnuGebühren });
            this.mnuRezepturen.DropDownItems.AddRange(new ToolStripItem[] { mnuExtendedBeton, mnuAnlagenKonfiguration });
            this.mnuEinstellungen.DropDownItems.AddRange(new ToolStripItem[] { mnuCommonPrinter, mnuIdCardPrinter, mnuSammelrechnungPrinter, mnuExport });
            this.mnuSupport.DropDownItems.AddRange(new ToolStripItem[] { mnuBackups, mnuSupportFunctions });
            this.menuStrip.Items.AddRange(new ToolStripItem[] { mnuStammdaten, mnuRezepturen, mnuEinstellungen, mnuSupport, mnuFenster, mnuSchließen });
            this.menuStrip.MdiWindowListItem = this.mnuFenster;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);

            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 720);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "AdminForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Administration";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
