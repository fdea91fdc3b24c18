/*
 * Edits the automatic export settings held in Configuration.Export for three data sets
 * (Kassenbuch, Rechnungen, Kunden) and can run an export right away with the values on screen. The
 * constructor wires change handlers, copies the stored settings into the controls and then calls
 * ValidateCheckstates, which enables or disables the dependent options. Save writes the controls
 * back as small integer codes (range 0–2, format 0–1, content 0–2, interval 0 daily or 1 weekly).
 * Test turns the current controls into one ExportManager.ExportConfiguration per checked data set
 * and passes each to RunExport. The save and test buttons are available only to user groups with
 * ExportSchreiben.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Valnezo;
using Configuration = Valnezo.Configuration;

namespace KasseAdministration
{
    public class ExportForm : Form
    {
        public ExportForm()
        {
            InitializeComponent();

            #region Checkbox bzw. Radiobutton-Bezug herstellen
            // Handlers are attached before the stored values are loaded, so setting Checked below
            // already recomputes enabled states. Only one radio button per pair is subscribed:
            // switching a pair raises CheckedChanged on both buttons, so either one catches every
            // change.
            chkKassenbuch.CheckedChanged += ValidateCheckstates;
            rbKassenbuchFormat0.CheckedChanged += ValidateCheckstates;
            chkRechnungen.CheckedChanged += ValidateCheckstates;
            rbRechnungenFormat0.CheckedChanged += ValidateCheckstates;
            chkKunden.CheckedChanged += ValidateCheckstates;
            rbKundenFormat0.CheckedChanged += ValidateCheckstates;
            rbWeekly.CheckedChanged += ValidateCheckstates;
            #endregion

            #region Bisherige Werte laden

            chkKassenbuch.Checked = Configuration.Export.Kassenbuch;
            // Each stored code checks at most one button; a code outside the listed values leaves
            // every button of that group unchecked.
            rbKassenbuchZeitraum0.Checked = Configuration.Export.KassenbuchTimerange == 0;
            rbKassenbuchZeitraum1.Checked = Configuration.Export.KassenbuchTimerange == 1;
            rbKassenbuchZeitraum2.Checked = Configuration.Export.KassenbuchTimerange == 2;
            rbKassenbuchFormat0.Checked = Configuration.Export.KassenbuchFormat == 0;
            rbKassenbuchFormat1.Checked = Configuration.Export.KassenbuchFormat == 1;
            rbKassenbuchInhalt0.Checked = Configuration.Export.KassenbuchContent == 0;
            rbKassenbuchInhalt1.Checked = Configuration.Export.KassenbuchContent == 1;
            rbKassenbuchInhalt2.Checked = Configuration.Export.KassenbuchContent == 2;

            chkRechnungen.Checked = Configuration.Export.Rechnungen;
            rbRechnungenZeitraum0.Checked = Configuration.Export.RechnungenTimerange == 0;
            rbRechnungenZeitraum1.Checked = Configuration.Export.RechnungenTimerange == 1;
            rbRechnungenZeitraum2.Checked = Configuration.Export.RechnungenTimerange == 2;
            rbRechnungenFormat0.Checked = Configuration.Export.RechnungenFormat == 0;
            rbRechnungenFormat1.Checked = Configuration.Export.RechnungenFormat == 1;

            chkKunden.Checked = Configuration.Export.Kunden;
            rbKundenZeitraum0.Checked = Configuration.Export.KundenTimerange == 0;
            rbKundenZeitraum1.Checked = Configuration.Export.KundenTimerange == 1;
            rbKundenZeitraum2.Checked = Configuration.Export.KundenTimerange == 2;
            rbKundenFormat0.Checked = Configuration.Export.KundenFormat == 0;
            rbKundenFormat1.Checked = Configuration.Export.KundenFormat == 1;

            rbDaily.Checked = Configuration.Export.Interval == 0;
            rbWeekly.Checked = Configuration.Export.Interval == 1;
            // A ComboBox accepts -1 (no selection) or 0–6 for its seven weekday items; any other
            // stored value makes this assignment throw.
            cmbWeekday.SelectedIndex = Configuration.Export.Day;

            txtTarget.Text = Configuration.Export.TargetDir;

            chkCombine.Checked = chkCombine.Enabled && Configuration.Export.SameWorkbook;

            // DateTime.MinValue stands for "never exported"; any other value is shown in the
            // current culture's format.
            lblLastExport.Text = Configuration.Export.LastExport == DateTime.MinValue ? "nie" : Configuration.Export.LastExport.ToString();

            #endregion

            // The dialog starts at the folder already typed in, and the text box changes only when
            // the user confirms with OK; the using block disposes the dialog afterwards.
            btnChooseTarget.Click += (o, e) => {
                using(var fbd = new FolderBrowserDialog()) {
                    fbd.SelectedPath = txtTarget.Text;
                    if(fbd.ShowDialog() == DialogResult.OK) {
                        txtTarget.Text = fbd.SelectedPath;
                    }
                }
            };

            // Called once explicitly because the handlers fire only on changes, and loaded values
            // that match the designer defaults raise no event.
            ValidateCheckstates(null, null);

            button2.Enabled = button3.Enabled = Program.CurrentUserGroup.ExportSchreiben;
        }

        /// <summary>
        /// Each assignment copies the Enabled state of the control set just before it, so every
        /// option of a section follows that section's checkbox. For example, unchecking
        /// chkRechnungen disables both format buttons, both labels and all three range buttons.
        /// </summary>
        void ValidateCheckstates(object sender, EventArgs e)
        {
            #region Kassenbuch
            rbKassenbuchInhalt1.Enabled = rbKassenbuchInhalt2.Enabled = chkKassenbuch.Checked;
            rbKassenbuchInhalt0.Enabled = lblKassenbuchInhalt.Enabled = rbKassenbuchInhalt1.Enabled;
            lblKassenbuchFormat.Enabled = rbKassenbuchFormat1.Enabled = rbKassenbuchInhalt0.Enabled;
            rbKassenbuchZeitraum2.Enabled = rbKassenbuchFormat0.Enabled = lblKassenbuchFormat.Enabled;
            rbKassenbuchZeitraum1.Enabled = rbKassenbuchZeitraum2.Enabled;
            rbKassenbuchZeitraum0.Enabled = rbKassenbuchZeitraum1.Enabled;
            lblKassenbuchZeitraum.Enabled = rbKassenbuchZeitraum0.Enabled;
            #endregion

            #region Rechnungen
            rbRechnungenFormat1.Enabled = chkRechnungen.Checked;
            rbRechnungenFormat0.Enabled = rbRechnungenFormat1.Enabled;
            lblRechnungenFormat.Enabled = rbRechnungenFormat0.Enabled;
            rbRechnungenZeitraum2.Enabled = lblRechnungenFormat.Enabled;
            rbRechnungenZeitraum1.Enabled = rbRechnungenZeitraum2.Enabled;
            rbRechnungenZeitraum0.Enabled = rbRechnungenZeitraum1.Enabled;
            lblRechnungenZeitraum.Enabled = rbRechnungenZeitraum0.Enabled;
            #endregion

            #region Kunden
            rbKundenFormat1.Enabled = chkKunden.Checked;
            rbKundenFormat0.Enabled = rbKundenFormat1.Enabled;
            lblKundenFormat.Enabled = rbKundenFormat0.Enabled;
            rbKundenZeitraum2.Enabled = lblKundenFormat.Enabled;
            rbKundenZeitraum1.Enabled = rbKundenZeitraum2.Enabled;
            rbKundenZeitraum0.Enabled = rbKundenZeitraum1.Enabled;
            lblKundenZeitraum.Enabled = rbKundenZeitraum0.Enabled;
            #endregion

            // Combining is offered only when all three data sets are checked and each uses its
            // first format, which Test maps to ExcelFile. If one set is switched to the second
            // format (CSVFile), the option becomes unavailable.
            chkCombine.Enabled = chkKassenbuch.Checked && rbKassenbuchFormat0.Checked && chkRechnungen.Checked && rbRechnungenFormat0.Checked && chkKunden.Checked && rbKundenFormat0.Checked;
            // The weekday only matters for the weekly interval.
            cmbWeekday.Enabled = rbWeekly.Checked;
        }

        void Save()
        {
            #region Kassenbuch
            Configuration.Export.Kassenbuch = chkKassenbuch.Checked;
            // If no range button is checked, none of these branches runs and the stored range
            // keeps its previous value; the format and content groups behave the same way.
            if(rbKassenbuchZeitraum0.Checked) Configuration.Export.KassenbuchTimerange = 0;
            if(rbKassenbuchZeitraum1.Checked) Configuration.Export.KassenbuchTimerange = 1;
            if(rbKassenbuchZeitraum2.Checked) Configuration.Export.KassenbuchTimerange = 2;
            if(rbKassenbuchFormat0.Checked) Configuration.Export.KassenbuchFormat = 0;
            if(rbKassenbuchFormat1.Checked) Configuration.Export.KassenbuchFormat = 1;
            if(rbKassenbuchInhalt0.Checked) Configuration.Export.KassenbuchContent = 0;
            if(rbKassenbuchInhalt1.Checked) Configuration.Export.KassenbuchContent = 1;
            if(rbKassenbuchInhalt2.Checked) Configuration.Export.KassenbuchContent = 2;
            #endregion

            #region Rechnungen
            Configuration.Export.Rechnungen = chkRechnungen.Checked;
            if(rbRechnungenZeitraum0.Checked) Configuration.Export.RechnungenTimerange = 0;
            if(rbRechnungenZeitraum1.Checked) Configuration.Export.RechnungenTimerange = 1;
            if(rbRechnungenZeitraum2.Checked) Configuration.Export.RechnungenTimerange = 2;
            if(rbRechnungenFormat0.Checked) Configuration.Export.RechnungenFormat = 0;
            if(rbRechnungenFormat1.Checked) Configuration.Export.RechnungenFormat = 1;
            #endregion

            #region Kunden
            Configuration.Export.Kunden = chkKunden.Checked;
            if(rbKundenZeitraum0.Checked) Configuration.Export.KundenTimerange = 0;
            if(rbKundenZeitraum1.Checked) Configuration.Export.KundenTimerange = 1;
            if(rbKundenZeitraum2.Checked) Configuration.Export.KundenTimerange = 2;
            if(rbKundenFormat0.Checked) Configuration.Export.KundenFormat = 0;
            if(rbKundenFormat1.Checked) Configuration.Export.KundenFormat = 1;
            #endregion

            if(rbDaily.Checked) Configuration.Export.Interval = 0;
            if(rbWeekly.Checked) Configuration.Export.Interval = 1;
            // The weekday index is stored even for the daily interval and is -1 when nothing is
            // selected.
            Configuration.Export.Day = cmbWeekday.SelectedIndex;

            Configuration.Export.TargetDir = txtTarget.Text;

            // The chained assignment stores Checked && Enabled both in the checkbox and in the
            // configuration, so a box that is checked but disabled is saved as false.
            Configuration.Export.SameWorkbook = chkCombine.Checked = chkCombine.Checked && chkCombine.Enabled;
        }

        void Test()
        {
            var em = new ExportManager();
            if(chkCombine.Checked) {
            } else {
                #region Kassenbuch
                // Radio buttons map to enum values in order: format 0 gives ExcelFile and
                // otherwise CSVFile; range 0 gives Alphabetically, 1 gives LastExportDate and
                // anything else, including no selection, gives CompleteSet. The values come from
                // the controls, not the saved settings; only LastExport is read from the
                // configuration.
                if(chkKassenbuch.Checked)
                em.RunExport(new ExportManager.ExportConfiguration()
                {
                    TargetDir = txtTarget.Text,
                    Type = ExportManager.ExportConfigurationType.Kassenbuch,
                    Format = rbKassenbuchFormat0.Checked ? ExportManager.ExportConfigurationFormat.ExcelFile : ExportManager.ExportConfigurationFormat.CSVFile,
                    Timerange = rbKassenbuchZeitraum0.Checked ? ExportManager.ExportConfigurationTimerange.Alphabetically : (rbKassenbuchZeitraum1.Checked ? ExportManager.ExportConfigurationTimerange.LastExportDate : ExportManager.ExportConfigurationTimerange.CompleteSet),
                    KassenbuchFormat = rbKassenbuchInhalt0.Checked ? ExportManager.ExportConfigurationKassenbuchFormat.Umsatz_Tageppsumme : (rbKassenbuchInhalt1.Checked ? ExportManager.ExportConfigurationKassenbuchFormat.Einzelpositionen : ExportManager.ExportConfigurationKassenbuchFormat.Zwischensumme_Tagespostioon),
                    LastExport = Configuration.Export.LastExport
                });
                #endregion

                #region Rechnungen
                // The exports run one after another; an exception thrown by RunExport here skips
                // the Kunden export and propagates to button3_Click.
                if(chkRechnungen.Checked)
                em.RunExport(new ExportManager.ExportConfiguration()
                {
                    TargetDir = txtTarget.Text,
                    Type = ExportManager.ExportConfigurationType.Rechnungen,
                    Format = rbRechnungenFormat0.Checked ? ExportManager.ExportConfigurationFormat.ExcelFile : ExportManager.ExportConfigurationFormat.CSVFile,
                    Timerange = rbRechnungenZeitraum0.Checked ? ExportManager.ExportConfigurationTimerange.Alphabetically : (rbRechnungenZeitraum1.Checked ? ExportManager.ExportConfigurationTimerange.LastExportDate : ExportManager.ExportConfigurationTimerange.CompleteSet),
                    LastExport = Configuration.Export.LastExport
                });
                #endregion

                #region Kunden
                if(chkKunden.Checked)
                em.RunExport(new ExportManager.ExportConfiguration()
                {
                    TargetDir = txtTarget.Text,
                    Type = ExportManager.ExportConfigurationType.Kunden,
                    Format = rbKundenFormat0.Checked ? ExportManager.ExportConfigurationFormat.ExcelFile : ExportManager.ExportConfigurationFormat.CSVFile,
                    Timerange = rbKundenZeitraum0.Checked ? ExportManager.ExportConfigurationTimerange.Alphabetically : (rbKundenZeitraum1.Checked ? ExportManager.ExportConfigurationTimerange.LastExportDate : ExportManager.ExportConfigurationTimerange.CompleteSet),
                    LastExport = Configuration.Export.LastExport
                });
                #endregion
            }
        }

        /// <summary>
        /// Runs the export with the current, possibly unsaved, settings. The success message
        /// appears only if Test returns without throwing; on failure only the exception's message
        /// is shown.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            try
            {
                Test();
                MessageBox.Show("Der Export war erfolgreich.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch(Exception ex) {
                MessageBox.Show("Beim Export trat ein Fehler auf:\r\n\r\n" + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Save runs before Close so the controls are read while the form still exists; the main
        /// form's reference is then cleared.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Save();
            Close();
            Program.MainForm.CurrentExportForm = null;
        }

        /// <summary>
        /// Opens the help page for the automatic export section through the main form.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/FiBu/Automatischer-Export.html");
        }

        /// <summary>
        /// Designer container whose components are released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Radio buttons are exclusive per parent container, so the panels split each section into
        /// separate groups: the range buttons in their panel, the Kassenbuch format buttons in
        /// panel3, and the remaining buttons directly in their group box. Texts, positions and
        /// weekday items come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbKassenbuchZeitraum2 = new System.Windows.Forms.RadioButton();
            this.rbKassenbuchZeitraum0 = new System.Windows.Forms.RadioButton();
            this.rbKassenbuchZeitraum1 = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbKassenbuchFormat0 = new System.Windows.Forms.RadioButton();
            this.rbKassenbuchFormat1 = new System.Windows.Forms.RadioButton();
            this.rbKassenbuchInhalt2 = new System.Windows.Forms.RadioButton();
            this.lblKassenbuchInhalt = new System.Windows.Forms.Label();
            this.rbKassenbuchInhalt1 = new System.Windows.Forms.RadioButton();
            this.rbKassenbuchInhalt0 = new System.Windows.Forms.RadioButton();
            this.lblKassenbuchFormat = new System.Windows.Forms.Label();
            this.lblKassenbuchZeitraum = new System.Windows.Forms.Label();
            this.chkKassenbuch = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblRechnungenFormat = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.rbRechnungenZeitraum0 = new System.Windows.Forms.RadioButton();
            this.rbRechnungenZeitraum1 = new System.Windows.Forms.RadioButton();
            this.rbRechnungenZeitraum2 = new System.Windows.Forms.RadioButton();
            this.lblRechnungenZeitraum = new System.Windows.Forms.Label();
            this.chkRechnungen = new System.Windows.Forms.CheckBox();
            this.rbRechnungenFormat1 = new System.Windows.Forms.RadioButton();
            this.rbRechnungenFormat0 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.rbKundenZeitraum0 = new System.Windows.Forms.RadioButton();
            this.rbKundenZeitraum1 = new System.Windows.Forms.RadioButton();
            this.rbKundenZeitraum2 = new System.Windows.Forms.RadioButton();
            this.lblKundenFormat = new System.Windows.Forms.Label();
            this.lblKundenZeitraum = new System.Windows.Forms.Label();
            this.chkKunden = new System.Windows.Forms.CheckBox();
            this.rbKundenFormat1 = new System.Windows.Forms.RadioButton();
            this.rbKundenFormat0 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkCombine = new System.Windows.Forms.CheckBox();
            this.btnChooseTarget = new System.Windows.Forms.Button();
            this.txtTarget = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lblLastExport = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbWeekday = new System.Windows.Forms.ComboBox();
            this.rbWeekly = new System.Windows.Forms.RadioButton();
            this.rbDaily = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Controls.Add(this.rbKassenbuchInhalt2);
            this.groupBox1.Controls.Add(this.lblKassenbuchInhalt);
            this.groupBox1.Controls.Add(this.rbKassenbuchInhalt1);
            this.groupBox1.Controls.Add(this.rbKassenbuchInhalt0);
            this.groupBox1.Controls.Add(this.lblKassenbuchFormat);
            this.groupBox1.Controls.Add(this.lblKassenbuchZeitraum);
            this.groupBox1.Controls.Add(this.chkKassenbuch);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rbKassenbuchZeitraum2);
            this.panel1.Controls.Add(this.rbKassenbuchZeitraum0);
            this.panel1.Controls.Add(this.rbKassenbuchZeitraum1);
            this.panel1.Name = "panel1";
            // 
            // rbKassenbuchZeitraum2
            // 
            resources.ApplyResources(this.rbKassenbuchZeitraum2, "rbKassenbuchZeitraum2");
            this.rbKassenbuchZeitraum2.Name = "rbKassenbuchZeitraum2";
            this.rbKassenbuchZeitraum2.UseVisualStyleBackColor = true;
            // 
            // rbKassenbuchZeitraum0
            // 
            resources.ApplyResources(this.rbKassenbuchZeitraum0, "rbKassenbuchZeitraum0");
            this.rbKassenbuchZeitraum0.Name = "rbKassenbuchZeitraum0";
            this.rbKassenbuchZeitraum0.UseVisualStyleBackColor = true;
            // 
            // rbKassenbuchZeitraum1
            // 
            resources.ApplyResources(this.rbKassenbuchZeitraum1, "rbKassenbuchZeitraum1");
            this.rbKassenbuchZeitraum1.Name = "rbKassenbuchZeitraum1";
            this.rbKassenbuchZeitraum1.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.rbKassenbuchFormat0);
            this.panel3.Controls.Add(this.rbKassenbuchFormat1);
            this.panel3.Name = "panel3";
            // 
            // rbKassenbuchFormat0
            // 
            resources.ApplyResources(this.rbKassenbuchFormat0, "rbKassenbuchFormat0");
            this.rbKassenbuchFormat0.Checked = true;
            this.rbKassenbuchFormat0.Name = "rbKassenbuchFormat0";
            this.rbKassenbuchFormat0.TabStop = true;
            this.rbKassenbuchFormat0.UseVisualStyleBackColor = true;
            // 
            // rbKassenbuchFormat1
            // 
            resources.ApplyResources(this.rbKassenbuchFormat1, "rbKassenbuchFormat1");
            this.rbKassenbuchFormat1.Name = "rbKassenbuchFormat1";
            this.rbKassenbuchFormat1.UseVisualStyleBackColor = true;
            // 
            // rbKassenbuchInhalt2
            // 
            resources.ApplyResources(this.rbKassenbuchInhalt2, "rbKassenbuchInhalt2");
            this.rbKassenbuchInhalt2.Name = "rbKassenbuchInhalt2";
            this.rbKassenbuchInhalt2.UseVisualStyleBackColor = true;
            // 
            // lblKassenbuchInhalt
            // 
            resources.ApplyResources(this.lblKassenbuchInhalt, "lblKassenbuchInhalt");
            this.lblKassenbuchInhalt.Name = "lblKassenbuchInhalt";
            // 
            // rbKassenbuchInhalt1
            // 
            resources.ApplyResources(this.rbKassenbuchInhalt1, "rbKassenbuchInhalt1");
            this.rbKassenbuchInhalt1.Name = "rbKassenbuchInhalt1";
            this.rbKassenbuchInhalt1.UseVisualStyleBackColor = true;
            // 
            // rbKassenbuchInhalt0
            // 
            resources.ApplyResources(this.rbKassenbuchInhalt0, "rbKassenbuchInhalt0");
            this.rbKassenbuchInhalt0.Name = "rbKassenbuchInhalt0";
            this.rbKassenbuchInhalt0.UseVisualStyleBackColor = true;
            // 
            // lblKassenbuchFormat
            // 
            resources.ApplyResources(this.lblKassenbuchFormat, "lblKassenbuchFormat");
            this.lblKassenbuchFormat.Name = "lblKassenbuchFormat";
            // 
            // lblKassenbuchZeitraum
            // 
            resources.ApplyResources(this.lblKassenbuchZeitraum, "lblKassenbuchZeitraum");
            this.lblKassenbuchZeitraum.Name = "lblKassenbuchZeitraum";
            // 
            // chkKassenbuch
            // 
            resources.ApplyResources(this.chkKassenbuch, "chkKassenbuch");
            this.chkKassenbuch.Name = "chkKassenbuch";
            this.chkKassenbuch.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lblRechnungenFormat);
            this.groupBox2.Controls.Add(this.panel6);
            this.groupBox2.Controls.Add(this.lblRechnungenZeitraum);
            this.groupBox2.Controls.Add(this.chkRechnungen);
            this.groupBox2.Controls.Add(this.rbRechnungenFormat1);
            this.groupBox2.Controls.Add(this.rbRechnungenFormat0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblRechnungenFormat
            // 
            resources.ApplyResources(this.lblRechnungenFormat, "lblRechnungenFormat");
            this.lblRechnungenFormat.Name = "lblRechnungenFormat";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.rbRechnungenZeitraum0);
            this.panel6.Controls.Add(this.rbRechnungenZeitraum1);
            this.panel6.Controls.Add(this.rbRechnungenZeitraum2);
            this.panel6.Name = "panel6";
            // 
            // rbRechnungenZeitraum0
            // 
            resources.ApplyResources(this.rbRechnungenZeitraum0, "rbRechnungenZeitraum0");
            this.rbRechnungenZeitraum0.Name = "rbRechnungenZeitraum0";
            this.rbRechnungenZeitraum0.UseVisualStyleBackColor = true;
            // 
            // rbRechnungenZeitraum1
            // 
            resources.ApplyResources(this.rbRechnungenZeitraum1, "rbRechnungenZeitraum1");
            this.rbRechnungenZeitraum1.Name = "rbRechnungenZeitraum1";
            this.rbRechnungenZeitraum1.UseVisualStyleBackColor = true;
            // 
            // rbRechnungenZeitraum2
            // 
            resources.ApplyResources(this.rbRechnungenZeitraum2, "rbRechnungenZeitraum2");
            this.rbRechnungenZeitraum2.Name = "rbRechnungenZeitraum2";
            this.rbRechnungenZeitraum2.UseVisualStyleBackColor = true;
            // 
            // lblRechnungenZeitraum
            // 
            resources.ApplyResources(this.lblRechnungenZeitraum, "lblRechnungenZeitraum");
            this.lblRechnungenZeitraum.Name = "lblRechnungenZeitraum";
            // 
            // chkRechnungen
            // 
            resources.ApplyResources(this.chkRechnungen, "chkRechnungen");
            this.chkRechnungen.Name = "chkRechnungen";
            this.chkRechnungen.UseVisualStyleBackColor = true;
            // 
            // rbRechnungenFormat1
            // 
            resources.ApplyResources(this.rbRechnungenFormat1, "rbRechnungenFormat1");
            this.rbRechnungenFormat1.Name = "rbRechnungenFormat1";
            this.rbRechnungenFormat1.UseVisualStyleBackColor = true;
            // 
            // rbRechnungenFormat0
            // 
            resources.ApplyResources(this.rbRechnungenFormat0, "rbRechnungenFormat0");
            this.rbRechnungenFormat0.Checked = true;
            this.rbRechnungenFormat0.Name = "rbRechnungenFormat0";
            this.rbRechnungenFormat0.TabStop = true;
            this.rbRechnungenFormat0.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.panel5);
            this.groupBox3.Controls.Add(this.lblKundenFormat);
            this.groupBox3.Controls.Add(this.lblKundenZeitraum);
            this.groupBox3.Controls.Add(this.chkKunden);
            this.groupBox3.Controls.Add(this.rbKundenFormat1);
            this.groupBox3.Controls.Add(this.rbKundenFormat0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.rbKundenZeitraum0);
            this.panel5.Controls.Add(this.rbKundenZeitraum1);
            this.panel5.Controls.Add(this.rbKundenZeitraum2);
            this.panel5.Name = "panel5";
            // 
            // rbKundenZeitraum0
            // 
            resources.ApplyResources(this.rbKundenZeitraum0, "rbKundenZeitraum0");
            this.rbKundenZeitraum0.Name = "rbKundenZeitraum0";
            this.rbKundenZeitraum0.UseVisualStyleBackColor = true;
            // 
            // rbKundenZeitraum1
            // 
            resources.ApplyResources(this.rbKundenZeitraum1, "rbKundenZeitraum1");
            this.rbKundenZeitraum1.Name = "rbKundenZeitraum1";
            this.rbKundenZeitraum1.UseVisualStyleBackColor = true;
            // 
            // rbKundenZeitraum2
            // 
            resources.ApplyResources(this.rbKundenZeitraum2, "rbKundenZeitraum2");
            this.rbKundenZeitraum2.Name = "rbKundenZeitraum2";
            this.rbKundenZeitraum2.UseVisualStyleBackColor = true;
            // 
            // lblKundenFormat
            // 
            resources.ApplyResources(this.lblKundenFormat, "lblKundenFormat");
            this.lblKundenFormat.Name = "lblKundenFormat";
            // 
            // lblKundenZeitraum
            // 
            resources.ApplyResources(this.lblKundenZeitraum, "lblKundenZeitraum");
            this.lblKundenZeitraum.Name = "lblKundenZeitraum";
            // 
            // chkKunden
            // 
            resources.ApplyResources(this.chkKunden, "chkKunden");
            this.chkKunden.Name = "chkKunden";
            this.chkKunden.UseVisualStyleBackColor = true;
            // 
            // rbKundenFormat1
            // 
            resources.ApplyResources(this.rbKundenFormat1, "rbKundenFormat1");
            this.rbKundenFormat1.Name = "rbKundenFormat1";
            this.rbKundenFormat1.UseVisualStyleBackColor = true;
            // 
            // rbKundenFormat0
            // 
            resources.ApplyResources(this.rbKundenFormat0, "rbKundenFormat0");
            this.rbKundenFormat0.Checked = true;
            this.rbKundenFormat0.Name = "rbKundenFormat0";
            this.rbKundenFormat0.TabStop = true;
            this.rbKundenFormat0.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.chkCombine);
            this.groupBox4.Controls.Add(this.btnChooseTarget);
            this.groupBox4.Controls.Add(this.txtTarget);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.lblLastExport);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.cmbWeekday);
            this.groupBox4.Controls.Add(this.rbWeekly);
            this.groupBox4.Controls.Add(this.rbDaily);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // chkCombine
            // 
            resources.ApplyResources(this.chkCombine, "chkCombine");
            this.chkCombine.Name = "chkCombine";
            this.chkCombine.UseVisualStyleBackColor = true;
            // 
            // btnChooseTarget
            // 
            resources.ApplyResources(this.btnChooseTarget, "btnChooseTarget");
            this.btnChooseTarget.Name = "btnChooseTarget";
            this.btnChooseTarget.UseVisualStyleBackColor = true;
            // 
            // txtTarget
            // 
            resources.ApplyResources(this.txtTarget, "txtTarget");
            this.txtTarget.Name = "txtTarget";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // lblLastExport
            // 
            resources.ApplyResources(this.lblLastExport, "lblLastExport");
            this.lblLastExport.Name = "lblLastExport";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cmbWeekday
            // 
            resources.ApplyResources(this.cmbWeekday, "cmbWeekday");
            this.cmbWeekday.FormattingEnabled = true;
            this.cmbWeekday.Items.AddRange(new object[] {
                resources.GetString("cmbWeekday.Items"),
                resources.GetString("cmbWeekday.Items1"),
                resources.GetString("cmbWeekday.Items2"),
                resources.GetString("cmbWeekday.Items3"),
                resources.GetString("cmbWeekday.Items4"),
                resources.GetString("cmbWeekday.Items5"),
                resources.GetString("cmbWeekday.Items6")});
            this.cmbWeekday.Name = "cmbWeekday";
            // 
            // rbWeekly
            // 
            resources.ApplyResources(this.rbWeekly, "rbWeekly");
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.TabStop = true;
            this.rbWeekly.UseVisualStyleBackColor = true;
            // 
            // rbDaily
            // 
            resources.ApplyResources(this.rbDaily, "rbDaily");
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.TabStop = true;
            this.rbDaily.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ExportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ExportForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controls created by InitializeComponent; their Checked and Enabled states are the only
        /// place this form keeps settings until Save copies them into the configuration.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbKassenbuchZeitraum2;
        private System.Windows.Forms.RadioButton rbKassenbuchZeitraum1;
        private System.Windows.Forms.RadioButton rbKassenbuchZeitraum0;
        private System.Windows.Forms.CheckBox chkKassenbuch;
        private System.Windows.Forms.RadioButton rbKassenbuchFormat1;
        private System.Windows.Forms.RadioButton rbKassenbuchFormat0;
        private System.Windows.Forms.RadioButton rbKassenbuchInhalt2;
        private System.Windows.Forms.Label lblKassenbuchInhalt;
        private System.Windows.Forms.RadioButton rbKassenbuchInhalt1;
        private System.Windows.Forms.RadioButton rbKassenbuchInhalt0;
        private System.Windows.Forms.Label lblKassenbuchFormat;
        private System.Windows.Forms.Label lblKassenbuchZeitraum;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblRechnungenFormat;
        private System.Windows.Forms.Label lblRechnungenZeitraum;
        private System.Windows.Forms.RadioButton rbRechnungenZeitraum2;
        private System.Windows.Forms.RadioButton rbRechnungenZeitraum1;
        private System.Windows.Forms.RadioButton rbRechnungenZeitraum0;
        private System.Windows.Forms.CheckBox chkRechnungen;
        private System.Windows.Forms.RadioButton rbRechnungenFormat1;
        private System.Windows.Forms.RadioButton rbRechnungenFormat0;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblKundenFormat;
        private System.Windows.Forms.Label lblKundenZeitraum;
        private System.Windows.Forms.RadioButton rbKundenZeitraum2;
        private System.Windows.Forms.RadioButton rbKundenZeitraum1;
        private System.Windows.Forms.RadioButton rbKundenZeitraum0;
        private System.Windows.Forms.CheckBox chkKunden;
        private System.Windows.Forms.RadioButton rbKundenFormat1;
        private System.Windows.Forms.RadioButton rbKundenFormat0;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnChooseTarget;
        private System.Windows.Forms.TextBox txtTarget;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblLastExport;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbWeekday;
        private System.Windows.Forms.RadioButton rbWeekly;
        private System.Windows.Forms.RadioButton rbDaily;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.CheckBox chkCombine;
        /// <summary>
        /// These panels exist to form separate radio button groups; moving a button to a different
        /// container changes which buttons it excludes.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button button1;
    }
}
