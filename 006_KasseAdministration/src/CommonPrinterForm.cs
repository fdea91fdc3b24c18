/*
 * Shows the shared print settings in the static Print configuration on a form, lets the user edit
 * them and pick a logo image, and stores the result both in Print and in this terminal's row of
 * the remote MySQL database. When the form is first shown, its Shown handler copies Print into the
 * controls and wires up the buttons. SaveSettings writes the control values back into Print before
 * it calls SaveToDatabase, because SaveToDatabase reads only Print, Terminal and Sync and never
 * the controls. The form also keeps Program.MainForm's references to it up to date as it
 * activates, deactivates and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valnezo;
using static Valnezo.Configuration;
using MySqlConnector;
using Valnezo.RemoteDatabase;

namespace KasseAdministration {

    /// <summary>
    /// Form for setting some common print configuration options
    /// </summary>
    public class CommonPrinterForm : Form {

        /// <summary>
        /// Picks one of three UPDATE statements from Sync.syncDrucker and Sync.syncTexts. With both
        /// flags set, every column is written. With only syncDrucker, only the delay and HTML flag
        /// are written. With only syncTexts, only the logo, name and notice columns are written.
        /// With neither flag, no command runs and the result is false. Any exception, from MySQL or
        /// from base64 decoding, propagates to the caller.
        /// </summary>
        public static bool SaveToDatabase() {

            bool ok = false;

            // The using block disposes the connection on every path, including when a command
            // throws.
            using (MySqlConnection mySql = Manager.NewConnection) {

                if (Sync.syncDrucker && Sync.syncTexts) {
                    // The leading "#" starts a MySQL line comment, so the server ignores that
                    // first line and executes the UPDATE from the next line on.
                    using (MySqlCommand command = new MySqlCommand(@"#
                        UPDATE 
                            terminal 
                        SET 
                            logo = @logo, 
                            print_common_print_name = @print_common_print_name, 
                            print_delay = @print_delay, 
                            print_fulldate = @print_fulldate, 
                            print_payment_notice = @print_payment_notice, 
                            print_delivery_timetable = @print_delivery_timetable, 
                            print_sender_field = @print_sender_field, 
                            print_certification_notice = @print_certification_notice, 
                            print_use_printhtml = @print_use_printhtml, 
                            certification_notice = @certification_notice, 
                            tstamp = NOW() 
                        WHERE 
                            id = @id", mySql)) {

                        // Binding the terminal id to the WHERE clause limits the update to this
                        // terminal's row.
                        command.Parameters.AddWithValue("@id", Terminal.terminalId);

                        command.Parameters.AddWithValue("@print_common_print_name", Print.Common.PrintName);
                        command.Parameters.AddWithValue("@print_delay", Print.PrintDelay);
                        command.Parameters.AddWithValue("@print_fulldate", Print.PrintFullDate);
                        command.Parameters.AddWithValue("@print_payment_notice", Print.PrintPaymentNotice);
                        command.Parameters.AddWithValue("@print_delivery_timetable", Print.PrintDeliveryTimeTable);
                        command.Parameters.AddWithValue("@print_sender_field", Print.PrintSenderField);
                        command.Parameters.AddWithValue("@print_certification_notice", Print.PrintCertificationNotice);
                        command.Parameters.AddWithValue("@print_use_printhtml", Print.UsePrintHtml);
                        command.Parameters.AddWithValue("@certification_notice", Print.CertificationNotice);

                        // Print.Common.Logo holds base64 text and is stored as raw bytes. Blank or
                        // whitespace text becomes an empty byte array, not NULL. Text that is not
                        // valid base64 makes Convert.FromBase64String throw a FormatException
                        // before anything is sent.
                        command.Parameters.AddWithValue("@logo", !string.IsNullOrWhiteSpace(Print.Common.Logo) ? Convert.FromBase64String(Print.Common.Logo) : new byte[] { });
                        command.Prepare();
                        command.ExecuteNonQuery();

                        // ok becomes true once ExecuteNonQuery returns, whatever row count it
                        // reports.
                        ok = true;
                    }

                } else if (Sync.syncDrucker) {
                    // In printer-only sync, the logo and all text-related columns in the row stay
                    // as they are.
                    using (MySqlCommand command = new MySqlCommand(@"#
                        UPDATE 
                            terminal 
                        SET 
                            print_delay = @print_delay,  
                            print_use_printhtml = @print_use_printhtml, 
                            tstamp = NOW() 
                        WHERE 
                            id = @id", mySql)) {

                        command.Parameters.AddWithValue("@id", Terminal.terminalId);

                        command.Parameters.AddWithValue("@print_delay", Print.PrintDelay);
                        command.Parameters.AddWithValue("@print_use_printhtml", Print.UsePrintHtml);

                        command.Prepare();
                        command.ExecuteNonQuery();

                        ok = true;
                    }

                } else if (Sync.syncTexts) {
                    // In text-only sync, print_delay and print_use_printhtml in the row stay as
                    // they are.
                    using (MySqlCommand command = new MySqlCommand(@"#
                        UPDATE 
                            terminal 
                        SET 
                            logo = @logo, 
                            print_common_print_name = @print_common_print_name, 
                            print_fulldate = @print_fulldate, 
                            print_payment_notice = @print_payment_notice, 
                            print_delivery_timetable = @print_delivery_timetable, 
                            print_sender_field = @print_sender_field, 
                            print_certification_notice = @print_certification_notice, 
                            certification_notice = @certification_notice, 
                            tstamp = NOW() 
                        WHERE 
                            id = @id", mySql)) {

                        command.Parameters.AddWithValue("@id", Terminal.terminalId);

                        command.Parameters.AddWithValue("@print_common_print_name", Print.Common.PrintName);
                        command.Parameters.AddWithValue("@print_fulldate", Print.PrintFullDate);
                        command.Parameters.AddWithValue("@print_payment_notice", Print.PrintPaymentNotice);
                        command.Parameters.AddWithValue("@print_delivery_timetable", Print.PrintDeliveryTimeTable);
                        command.Parameters.AddWithValue("@print_sender_field", Print.PrintSenderField);
                        command.Parameters.AddWithValue("@print_certification_notice", Print.PrintCertificationNotice);
                        command.Parameters.AddWithValue("@certification_notice", Print.CertificationNotice);

                        command.Parameters.AddWithValue("@logo", !string.IsNullOrWhiteSpace(Print.Common.Logo) ? Convert.FromBase64String(Print.Common.Logo) : new byte[] { });
                        command.Prepare();
                        command.ExecuteNonQuery();

                        ok = true;
                    }
                }

                // This call is reached only when no command threw; an exception leaves the method
                // before it.
                Manager.Release(mySql);
            }

            return ok;
        }

        /// <summary>
        /// All control initialisation happens in the Shown handler, so the controls reflect Print
        /// as it is when the form first appears, not when it is constructed.
        /// </summary>
        public CommonPrinterForm() {
            InitializeComponent();

            // Clears the reference Program.MainForm keeps to this form's instance.
            FormClosed += (o, e) => {
                Program.MainForm.CurrentCommonPrinterForm = null;
            };

            Shown += (o, e) => {

                // Assigning SelectedIndex outside -1 up to the item count (two designer items, so
                // 0 or 1) throws ArgumentOutOfRangeException.
                this.comboBox1.Enabled = Program.MainForm.SupportFunctionsEnabled;
                this.comboBox1.SelectedIndex = Print.Layout;

                // PrintName 0, 1 and 2 map to rbName1, rbName2 and rbName3. Any other value, such
                // as 5, unchecks all three, including the designer default rbName1, and
                // SaveSettings then writes 0 back.
                this.rbName1.Checked = Print.Common.PrintName == 0;
                this.rbName2.Checked = Print.Common.PrintName == 1;
                this.rbName3.Checked = Print.Common.PrintName == 2;

                // NumericUpDown rejects values outside its range, here 0 to the designer maximum
                // of 2000, with ArgumentOutOfRangeException.
                this.numericUpDown1.Value = Print.PrintDelay;

                this.checkBox1.Checked = Print.PrintFullDate;
                this.checkBox2.Checked = Print.PrintPaymentNotice;
                this.checkBox3.Checked = Print.PrintDeliveryTimeTable;
                this.checkBox5.Checked = Print.PrintSenderField;
                // The chained assignment gives both the checkbox and the notice text box's Enabled
                // state the same flag.
                this.checkBox4.Checked = this.textBox1.Enabled = Print.PrintCertificationNotice;
                this.checkBox6.Checked = Print.UsePrintHtml;

                this.textBox1.Text = Print.CertificationNotice;

                // A CheckBox toggles Checked before raising Click, so the handler reads the new
                // state.
                this.checkBox4.Click += (o2, e2) => {
                    this.textBox1.Enabled = this.checkBox4.Checked;
                };

                // A logo that cannot be turned into an image leaves the picture box empty without
                // a message. A later save then sets Logo to "" and drops the stored logo.
                if (!string.IsNullOrWhiteSpace(Print.Common.Logo)) {
                    try {
                        this.picOffline.Image = Global.FromBase64String(Print.Common.Logo);
                    }
                    catch { }
                }

                this.btnSave.Click += new EventHandler(SaveSettings);

                // Clearing the picture means the next save stores an empty Logo and an empty byte
                // array in the database.
                this.btnOfflineDeleteImage.Click += (object sender, EventArgs args) => {
                    this.picOffline.Image = null;
                    this.txtOfflineFilename.Text = string.Empty;
                };

                this.btnOfflineCHooseFile.Click += (object sender, EventArgs args) => {

                    using (OpenFileDialog openFileDialog1 = new OpenFileDialog()) {
                        openFileDialog1.CheckFileExists = true;
                        openFileDialog1.Filter = _strings.FilenameImage;

                        // Reopens the dialog at the previously chosen file, if one was picked in
                        // this session.
                        if (!string.IsNullOrWhiteSpace(this.txtOfflineFilename.Text)) {
                            openFileDialog1.FileName = this.txtOfflineFilename.Text;
                        }

                        if (openFileDialog1.ShowDialog(this) == DialogResult.OK) {

                            // If the file cannot be loaded as an image, the previous picture and
                            // file name are kept and only a warning is shown.
                            try {
                                Image image = Image.FromFile(openFileDialog1.FileName);
                                this.picOffline.Image = image;
                                this.txtOfflineFilename.Text = openFileDialog1.FileName;
                            }
                            catch {
                                MessageBox.Show(this, _strings.PrinterForm_ImageError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                };
            };

            Activated += (o, e) => { Program.MainForm.ActiveForm = this; };
            // Clears ActiveForm only while it still points at this form, so a reference already
            // set by another form is left alone.
            Deactivate += (o, e) => { if (Program.MainForm.ActiveForm == this) Program.MainForm.ActiveForm = null; };

            // Whether saving is allowed depends solely on the current user group's permission
            // flag.
            this.btnSave.Enabled = Program.CurrentUserGroup.DruckeinstellungenSchreiben;
        }

        /// <summary>
        /// Copies every control into Print first, so SaveToDatabase sees the edited values. Only
        /// then does it persist to the database when either sync flag is set.
        /// </summary>
        private void SaveSettings(object sender, EventArgs e) {

            if (this.rbName2.Checked) {
                Print.Common.PrintName = 1;
            } else if (this.rbName3.Checked) {
                Print.Common.PrintName = 2;
            } else {
                // Also the fallback when no radio button is checked.
                Print.Common.PrintName = 0;
            }

            Print.PrintDelay = (int)this.numericUpDown1.Value;

            if (this.picOffline.Image != null) {
                // Global.ToBase64 produces the text form that SaveToDatabase later decodes back
                // into bytes.
                Print.Common.Logo = Global.ToBase64(this.picOffline.Image);
            } else {
                Print.Common.Logo = "";
            }

            Print.PrintFullDate = this.checkBox1.Checked;
            Print.PrintPaymentNotice = this.checkBox2.Checked;
            Print.PrintDeliveryTimeTable = this.checkBox3.Checked;
            Print.PrintCertificationNotice = this.checkBox4.Checked;
            Print.PrintSenderField = this.checkBox5.Checked;
            Print.CertificationNotice = this.textBox1.Text;
            Print.UsePrintHtml = this.checkBox6.Checked;

            // Layout is kept in Print but is not among the columns any UPDATE in SaveToDatabase
            // writes.
            Print.Layout = this.comboBox1.SelectedIndex;

            // Each failed attempt shows a Retry/Cancel box. Retry calls SaveToDatabase again, and
            // Cancel stops the loop. Because at least one sync flag is set here, a run without an
            // exception sets ok to true and ends the loop.
            if (Sync.syncDrucker || Sync.syncTexts) {
                bool cancel = false;
                bool ok = false;
                do {
                    try {
                        ok = SaveToDatabase();
                    }
                    catch {
                        cancel = MessageBox.Show(this, _strings.NummernkreiseForm_SaveError, _strings.GenericDialogTitle_Error, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
                    }
                } while (!ok && !cancel);

                // On cancel the form stays open, but Print already holds the edited values in
                // memory.
                if (cancel) return;
            }

            // Reached after a successful database save, or directly when neither sync flag is set.
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the designer defaults: rbName1 checked, a delay of 500 with a maximum of 2000, and
        /// two layout entries in the combo box.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonPrinterForm));
            this.btnSave = new Button();
            this.label5 = new Label();
            this.txtOfflineFilename = new TextBox();
            this.btnOfflineCHooseFile = new Button();
            this.picOffline = new PictureBox();
            this.btnOfflineDeleteImage = new Button();
            this.rbName1 = new RadioButton();
            this.rbName2 = new RadioButton();
            this.rbName3 = new RadioButton();
            this.label1 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.label2 = new Label();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.checkBox3 = new CheckBox();
            this.checkBox4 = new CheckBox();
            this.textBox1 = new TextBox();
            this.checkBox5 = new CheckBox();
            this.checkBox6 = new CheckBox();
            this.label3 = new Label();
            this.comboBox1 = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picOffline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtOfflineFilename
            // 
            resources.ApplyResources(this.txtOfflineFilename, "txtOfflineFilename");
            this.txtOfflineFilename.Name = "txtOfflineFilename";
            this.txtOfflineFilename.ReadOnly = true;
            // 
            // btnOfflineCHooseFile
            // 
            resources.ApplyResources(this.btnOfflineCHooseFile, "btnOfflineCHooseFile");
            this.btnOfflineCHooseFile.Name = "btnOfflineCHooseFile";
            this.btnOfflineCHooseFile.UseVisualStyleBackColor = true;
            // 
            // picOffline
            // 
            this.picOffline.BackColor = Color.White;
            resources.ApplyResources(this.picOffline, "picOffline");
            this.picOffline.Name = "picOffline";
            this.picOffline.TabStop = false;
            // 
            // btnOfflineDeleteImage
            // 
            resources.ApplyResources(this.btnOfflineDeleteImage, "btnOfflineDeleteImage");
            this.btnOfflineDeleteImage.Name = "btnOfflineDeleteImage";
            this.btnOfflineDeleteImage.UseVisualStyleBackColor = true;
            // 
            // rbName1
            // 
            resources.ApplyResources(this.rbName1, "rbName1");
            this.rbName1.Checked = true;
            this.rbName1.Name = "rbName1";
            this.rbName1.TabStop = true;
            this.rbName1.UseVisualStyleBackColor = true;
            // 
            // rbName2
            // 
            resources.ApplyResources(this.rbName2, "rbName2");
            this.rbName2.Name = "rbName2";
            this.rbName2.UseVisualStyleBackColor = true;
            // 
            // rbName3
            // 
            resources.ApplyResources(this.rbName3, "rbName3");
            this.rbName3.Name = "rbName3";
            this.rbName3.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            resources.ApplyResources(this.checkBox4, "checkBox4");
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // checkBox5
            // 
            resources.ApplyResources(this.checkBox5, "checkBox5");
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            resources.ApplyResources(this.checkBox6, "checkBox6");
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
                resources.GetString("comboBox1.Items"),
                resources.GetString("comboBox1.Items1")});
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            // 
            // CommonPrinterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBox6);
            this.Controls.Add(this.checkBox5);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbName3);
            this.Controls.Add(this.rbName2);
            this.Controls.Add(this.rbName1);
            this.Controls.Add(this.btnOfflineDeleteImage);
            this.Controls.Add(this.txtOfflineFilename);
            this.Controls.Add(this.btnOfflineCHooseFile);
            this.Controls.Add(this.picOffline);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnSave);
            this.Name = "CommonPrinterForm";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.picOffline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private Button btnSave;
        private Label label5;
        /// <summary>
        /// Read-only; it only displays the chosen path and seeds the file dialog. It is not saved.
        /// </summary>
        private TextBox txtOfflineFilename;
        private Button btnOfflineCHooseFile;
        /// <summary>
        /// Its Image is the single source of the logo that SaveSettings encodes.
        /// </summary>
        private PictureBox picOffline;
        private Button btnOfflineDeleteImage;
        private RadioButton rbName1;
        private RadioButton rbName2;
        private RadioButton rbName3;
        private Label label1;
        /// <summary>
        /// Edits Print.PrintDelay; the value is cast to int on save.
        /// </summary>
        private NumericUpDown numericUpDown1;
        private Label label2;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox3;
        private CheckBox checkBox4;
        /// <summary>
        /// Enabled only while checkBox4 is checked, yet its text is saved into CertificationNotice
        /// either way.
        /// </summary>
        private TextBox textBox1;
        private CheckBox checkBox5;
        private CheckBox checkBox6;
        private Label label3;
        /// <summary>
        /// Its SelectedIndex is stored as Print.Layout.
        /// </summary>
        private ComboBox comboBox1;
    }
}
