/*
 * A settings dialog for collective-invoice printing that moves values between the shared
 * Valnezo.Configuration.Print.Sammelrechnung object and its controls, and optionally on to the
 * terminal row of a MySQL database. The constructor builds the controls and attaches handlers. The
 * Shown handler fills the controls from configuration, fills the printer lists, runs
 * ApplySelection once, and only then attaches most change handlers, so the initial fill mostly
 * does not trigger them. ApplySelection and the radio-button handlers keep enabled and visible
 * states in step with the checkboxes and license flags. SaveSettings copies the controls back into
 * configuration and calls the static SaveToDatabase when a sync flag is set. It closes the form
 * once that write succeeds or when no sync is needed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Net.Mail;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;

namespace KasseAdministration {
    /// <summary>
    /// Dialog for collective invoice printing. Values are read from Valnezo.Configuration when the
    /// form is shown. Only SaveSettings writes them back, except the export folder.
    /// </summary>
    public class SammelrechnungPrinterForm : Form {
        private CheckBox chkKopflogo;
        private ComboBox cmbPrinter;
        private Label lblPrinter;
        private Label lblCopies;
        private NumericUpDown numCopies;
        private ComboBox cmbCopyPrinter;
        private Label lblCopyPrinter;
        private CheckBox chkCopyPrinter;
        private CheckBox chkCopies;
        private Button btnSave;
        private Button btnRefreshPrinterList;
        private Button btnPrinter;
        private Button btnCopyPrinter;
        /// <summary>
        /// Only OpenPrinterDialog uses webBrowser1, and it uses it just to open the page setup
        /// dialog.
        /// </summary>
        private WebBrowser webBrowser1;
        private Panel panel1;
        private TextBox txtKopftext;
        private TextBox txtFusstext;
        private Label label2;
        private CheckBox chkExportDocuments;
        private Button btnExportDirectory;
        private CheckBox chkKopftext;
        private CheckBox chkFusstext;
        private CheckBox chkFusslogo;
        private Label label3;
        private Label label1;
        private Button button1;
        private GroupBox groupBox1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        /// <summary>
        /// The controls of the first custom text column sit on tabPage1. ct1w holds the width, ct1b
        /// and ct1t choose image or text, and ct1p shows the image loaded through ct1pb. ct1ph
        /// holds the image height, ct1text the text, and ct1pl1 and ct1pl2 are labels shown only
        /// together with the image.
        /// </summary>
        private TextBox ct1text;
        private Label ct1pl2;
        private NumericUpDown ct1ph;
        private Label ct1pl1;
        private Button ct1pb;
        private PictureBox ct1p;
        private Label label7;
        private RadioButton ct1t;
        private RadioButton ct1b;
        private Label label6;
        private NumericUpDown ct1w;
        private Label label4;
        private TabPage tabPage2;
        /// <summary>
        /// These are the same controls for the second custom text column, on tabPage2, which is
        /// only part of tabControl1 while two columns are chosen.
        /// </summary>
        private TextBox ct2text;
        private Label ct2pl2;
        private NumericUpDown ct2ph;
        private Label ct2pl1;
        private Button ct2pb;
        private PictureBox ct2p;
        private Label label10;
        private RadioButton ct2t;
        private RadioButton ct2b;
        private Label label11;
        private NumericUpDown ct2w;
        private Label label12;
        /// <summary>
        /// Each of these maps to CustomTextColumns 0, 1 or 2. They share groupBox1, so checking one
        /// unchecks the others.
        /// </summary>
        private RadioButton ctCount2;
        private RadioButton ctCount1;
        private RadioButton ctCount0;

        private System.ComponentModel.IContainer components = null;

        public SammelrechnungPrinterForm() {

            // Zeig's mir...
            InitializeComponent();

            // Loads an empty document into the browser before OpenPrinterDialog calls
            // ShowPageSetupDialog on it.
            webBrowser1.Navigate("about:blank");

            // Keine Leiche liegen lassen
            FormClosed += (o, e) => {
                // Clears the main form's reference so it no longer points at this closed dialog.
                Program.MainForm.CurrentSammelrechnungPrinterForm = null;
            };

            // Felder füllen
            Shown += (o, e) => {

                // Kopienanzahl aus Lizenz
                if (Valnezo.Configuration.License.features_copy_count) {
                    // A stored count of 0 means copies are off. numCopies only allows 1 to 10, so
                    // with Copies 0 the box falls back to 1. With Copies 3 the checkbox is ticked
                    // and the box shows 3.
                    chkCopies.Checked = (Valnezo.Configuration.Print.Sammelrechnung.Copies > 0);
                    numCopies.Value = (Valnezo.Configuration.Print.Sammelrechnung.Copies > 0 ? Valnezo.Configuration.Print.Sammelrechnung.Copies : 1);
                    chkCopyPrinter.Checked = Valnezo.Configuration.Print.Sammelrechnung.CopyPrinterEnabled;
                } else {
                    // Without the license the copy controls keep their designer defaults and only
                    // the label text is extended. ApplySelection then keeps chkCopies disabled,
                    // and SaveSettings forces Copies to 0.
                    chkCopies.Text += _strings.Generic_Unlicensed;
                }

                // Dokumentexport aus Lizenz
                if (Valnezo.Configuration.License.features_document_export) {
                    // If this turns the box on, ApplySelection already runs here, because
                    // InitializeComponent wires this checkbox's CheckedChanged.
                    chkExportDocuments.Checked = Valnezo.Configuration.Print.Sammelrechnung.ExportDocuments;
                }

                // Texte und Logos
                chkFusslogo.Checked = Valnezo.Configuration.Print.Sammelrechnung.PrintFusslogo;
                chkFusstext.Checked = Valnezo.Configuration.Print.Sammelrechnung.PrintFusstext;
                chkKopflogo.Checked = Valnezo.Configuration.Print.Sammelrechnung.PrintKopflogo;
                chkKopftext.Checked = Valnezo.Configuration.Print.Sammelrechnung.PrintKopftext;
                txtFusstext.Text = Valnezo.Configuration.Print.Sammelrechnung.Fusstext;
                txtKopftext.Text = Valnezo.Configuration.Print.Sammelrechnung.Kopftext;

                // Drucker
                RefreshPrinterList();

                // Auswahl übernehmen und Daten füllen
                ApplySelection();

                // Änderungen
                chkCopies.CheckedChanged += ApplySelection;
                chkCopyPrinter.CheckedChanged += ApplySelection;
                chkExportDocuments.CheckedChanged += ApplySelection;
                chkFusstext.CheckedChanged += ApplySelection;
                chkKopftext.CheckedChanged += ApplySelection;

                // Both printer buttons pass the currently selected, not yet saved, name. No
                // selection gives null and the blank first entry gives an empty string, and
                // OpenPrinterDialog ignores both.
                btnPrinter.Click += (o2, e2) => {
                    OpenPrinterDialog(cmbPrinter.SelectedItem?.ToString());
                };

                btnCopyPrinter.Click += (o2, e2) => {
                    OpenPrinterDialog(cmbCopyPrinter.SelectedItem?.ToString());
                };

                // Speichern
                btnSave.Click += SaveSettings;

                // Exportverzeichnis
                btnExportDirectory.Click += (object sender, EventArgs args) => {
                    // Cancel in the folder dialog leaves the stored folder untouched. A blank
                    // stored folder leaves the dialog at its own default start path.
                    using (FolderBrowserDialog fbd = new FolderBrowserDialog()) {
                        if (!string.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Sammelrechnung.ExportDirectory)) {
                            fbd.SelectedPath = Valnezo.Configuration.Print.Sammelrechnung.ExportDirectory;
                        }
                        if (fbd.ShowDialog(this) == DialogResult.OK) {
                            Valnezo.Configuration.Print.Sammelrechnung.ExportDirectory = fbd.SelectedPath;
                        }
                    }
                };

                // Benutzerdefinierter Text
                ctCount0.Checked = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns == 0;
                // A stored value outside 0 to 2 leaves all three buttons unchecked, and
                // SaveSettings then keeps that value.
                ctCount1.Checked = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns == 1;
                ctCount2.Checked = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns == 2;
                // Hides the tab control for zero columns and removes the second page for fewer
                // than two, matching what the ctCount handlers do later.
                tabControl1.Visible = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns > 0;
                if (Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns < 2) {
                    tabControl1.TabPages.Remove(tabPage2);
                }
                // ct1w and ct2w accept 0 to 200, while ct1ph and ct2ph keep the NumericUpDown
                // default range. A stored value outside these ranges makes the Value assignment
                // throw.
                ct1w.Value = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Width;
                ct2w.Value = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Width;
                // The chained assignment gives every control the same value. With UseImage true,
                // ct1b is checked and the picture, its button, both labels and the height box
                // become visible. ct1b and ct1t are radio buttons on the same tab page, so
                // checking one unchecks the other.
                ct1p.Visible = ct1pb.Visible = ct1pl1.Visible = ct1pl2.Visible = ct1ph.Visible = ct1b.Checked = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseImage;
                // ct1t and the text box both follow the stored text flag, so ct1text is visible
                // only when that flag is set.
                ct1t.Checked = ct1text.Visible = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseText;
                ct2p.Visible = ct2pb.Visible = ct2pl1.Visible = ct2pl2.Visible = ct2ph.Visible = ct2b.Checked = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseImage;
                ct2t.Checked = ct2text.Visible = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseText;
                ct1ph.Value = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1ImageHeight;
                ct2ph.Value = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2ImageHeight;
                ct1text.Text = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Text;
                ct2text.Text = Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Text;
                Image img = null;
                img = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Image);
                // Only a decoded image wider than one pixel is shown; otherwise ct1p keeps no
                // image. The same check is repeated for column 2 below.
                if (img != null && img.Width > 1) {
                    ct1p.Image = img;
                }
                img = null;
                img = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Image);
                if (img != null && img.Width > 1) {
                    ct2p.Image = img;
                }
                // The chosen file replaces only the preview in ct1p. Configuration changes on
                // save, where the picture is encoded with ToBase64. A file that Image.FromFile
                // cannot read is dropped by the empty catch, leaving the previous picture.
                ct1pb.Click += (object sender, EventArgs args) => {
                    using (OpenFileDialog ofd = new OpenFileDialog()) {
                        ofd.Filter = "Bilder|*.jpg;*.jpeg;*.png; *.gif;*.bmp";
                        ofd.CheckFileExists = true;
                        if (ofd.ShowDialog() == DialogResult.OK) {
                            try {
                                Image i = Image.FromFile(ofd.FileName);
                                if (i != null && i.Width > 0) {
                                    ct1p.Image = i;
                                }
                            } catch { }
                        }
                    }
                };
                // Works the same as the column 1 loader, but fills ct2p.
                ct2pb.Click += (object sender, EventArgs args) => {
                    using (OpenFileDialog ofd = new OpenFileDialog()) {
                        ofd.Filter = "Bilder|*.jpg;*.jpeg;*.png; *.gif;*.bmp";
                        ofd.CheckFileExists = true;
                        if (ofd.ShowDialog() == DialogResult.OK) {
                            try {
                                Image i = Image.FromFile(ofd.FileName);
                                if (i != null && i.Width > 0) {
                                    ct2p.Image = i;
                                }
                            } catch { }
                        }
                    }
                };
                // A radio button raises CheckedChanged both when it becomes checked and when it
                // becomes unchecked, so these handlers read the current state rather than the
                // sender. Example: switching from 2 to 1 keeps the tab control visible and removes
                // tabPage2. Switching from 0 to 2 shows the tab control and adds tabPage2 back
                // after tabPage1, which is never removed.
                ctCount0.CheckedChanged += (object sender, EventArgs args) => {
                    tabControl1.Visible = !ctCount0.Checked;
                    // The Contains checks stop tabPage2 from being removed or added twice when two
                    // handlers run for one click.
                    if (!ctCount2.Checked && tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Remove(tabPage2);
                    } else if (ctCount2.Checked && !tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Add(tabPage2);
                    }
                };
                // Identical to the ctCount0 handler.
                ctCount1.CheckedChanged += (object sender, EventArgs args) => {
                    tabControl1.Visible = !ctCount0.Checked;
                    if (!ctCount2.Checked && tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Remove(tabPage2);
                    } else if (ctCount2.Checked && !tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Add(tabPage2);
                    }
                };
                // Identical to the ctCount0 handler.
                ctCount2.CheckedChanged += (object sender, EventArgs args) => {
                    tabControl1.Visible = !ctCount0.Checked;
                    if (!ctCount2.Checked && tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Remove(tabPage2);
                    } else if (ctCount2.Checked && !tabControl1.TabPages.Contains(tabPage2)) {
                        tabControl1.TabPages.Add(tabPage2);
                    }
                };
                // Shows either the image controls or the text box of column 1, depending on which
                // radio button is checked. Both handlers do the same work because either one may
                // fire on a switch.
                ct1b.CheckedChanged += (object sender, EventArgs args) => {
                    ct1pl2.Visible = ct1ph.Visible = ct1p.Visible = ct1pb.Visible = ct1pl1.Visible = ct1b.Checked;
                    ct1text.Visible = ct1t.Checked;
                };
                ct1t.CheckedChanged += (object sender, EventArgs args) => {
                    ct1pl2.Visible = ct1ph.Visible = ct1p.Visible = ct1pb.Visible = ct1pl1.Visible = ct1b.Checked;
                    ct1text.Visible = ct1t.Checked;
                };
                // Works the same for column 2, using ct2b and ct2t.
                ct2b.CheckedChanged += (object sender, EventArgs args) => {
                    ct2pl2.Visible = ct2ph.Visible = ct2p.Visible = ct2pb.Visible = ct2pl1.Visible = ct2b.Checked;
                    ct2text.Visible = ct2t.Checked;
                };
                ct2t.CheckedChanged += (object sender, EventArgs args) => {
                    ct2pl2.Visible = ct2ph.Visible = ct2p.Visible = ct2pb.Visible = ct2pl1.Visible = ct2b.Checked;
                    ct2text.Visible = ct2t.Checked;
                };
            };

            // Fokus beim Aktivieren merken
            Activated += (o, e) => {
                // Records this dialog as the main form's active form while it has focus.
                Program.MainForm.ActiveForm = this;
            };

            // Fokus beim Deaktivieren löschen
            Deactivate += (o, e) => {
                // The check avoids clearing the reference when another form has already registered
                // itself as active.
                if (Program.MainForm.ActiveForm == this) {
                    Program.MainForm.ActiveForm = null;
                }
            };

            // Drucker neu einlesen
            btnRefreshPrinterList.Click += (o, e) => {
                // Refreshing reselects the configured printers, so an unsaved choice in either
                // list is replaced.
                RefreshPrinterList();
            };

            // Speichern-Button prüfen
            btnSave.Enabled = Program.CurrentUserGroup.DruckeinstellungenSchreiben;
        }

        /// <summary>
        /// Writes the current configuration, not the form's controls, to the terminal row whose id
        /// is this terminal's id, and sets tstamp to the server time. syncDrucker covers the copy
        /// count and syncTexts covers the text, logo and custom column fields; with both flags one
        /// statement writes all of them. Returns true once an UPDATE has run, even if no row
        /// matched, and false when neither flag is set. Database exceptions reach the caller.
        /// </summary>
        public static bool SaveToDatabase() {
            bool r = false;
            // Release is called at the end of this block. If a command throws, that call is
            // skipped and only the using disposal runs.
            using (MySqlConnector.MySqlConnection con = Valnezo.RemoteDatabase.Manager.NewConnection) {
                if (Valnezo.Configuration.Sync.syncDrucker && Valnezo.Configuration.Sync.syncTexts) {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand(@"
UPDATE 
    terminal 
SET 
    print_sammelrechnung_copy_count = @print_sammelrechnung_copy_count, 
    print_sammelrechnung_print_fusstext = @print_sammelrechnung_print_fusstext, 
    print_sammelrechnung_print_fusslogo = @print_sammelrechnung_print_fusslogo, 
    print_sammelrechnung_print_kopftext = @print_sammelrechnung_print_kopftext, 
    print_sammelrechnung_print_kopflogo = @print_sammelrechnung_print_kopflogo, 
    print_sammelrechnung_fusstext = @print_sammelrechnung_fusstext, 
    print_sammelrechnung_kopftext = @print_sammelrechnung_kopftext,
    print_sammelrechnung_customtext_columns = @print_sammelrechnung_customtext_columns,
    print_sammelrechnung_customtext_column1_width = @print_sammelrechnung_customtext_column1_width,
    print_sammelrechnung_customtext_column1_type_image = @print_sammelrechnung_customtext_column1_type_image,
    print_sammelrechnung_customtext_column1_image = @print_sammelrechnung_customtext_column1_image,
    print_sammelrechnung_customtext_column1_image_height = @print_sammelrechnung_customtext_column1_image_height,
    print_sammelrechnung_customtext_column1_type_text = @print_sammelrechnung_customtext_column1_type_text,
    print_sammelrechnung_customtext_column1_text = @print_sammelrechnung_customtext_column1_text,
    print_sammelrechnung_customtext_column2_width = @print_sammelrechnung_customtext_column2_width,
    print_sammelrechnung_customtext_column2_type_image = @print_sammelrechnung_customtext_column2_type_image,
    print_sammelrechnung_customtext_column2_image = @print_sammelrechnung_customtext_column2_image,
    print_sammelrechnung_customtext_column2_image_height = @print_sammelrechnung_customtext_column2_image_height,
    print_sammelrechnung_customtext_column2_type_text = @print_sammelrechnung_customtext_column2_type_text,
    print_sammelrechnung_customtext_column2_text = @print_sammelrechnung_customtext_column2_text,
    tstamp = NOW()
WHERE 
    id = @id", con)) {
                        cmd.Parameters.AddWithValue("@id", Valnezo.Configuration.Terminal.terminalId);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_copy_count", Valnezo.Configuration.Print.Sammelrechnung.Copies);
                        // Boolean settings are sent as the integers 1 or 0.
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusstext", Valnezo.Configuration.Print.Sammelrechnung.PrintFusstext ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusslogo", Valnezo.Configuration.Print.Sammelrechnung.PrintFusslogo ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopftext", Valnezo.Configuration.Print.Sammelrechnung.PrintKopftext ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopflogo", Valnezo.Configuration.Print.Sammelrechnung.PrintKopflogo ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_fusstext", Valnezo.Configuration.Print.Sammelrechnung.Fusstext);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_kopftext", Valnezo.Configuration.Print.Sammelrechnung.Kopftext);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_columns", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_width", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Width);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_type_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseImage ? 1 : 0);
                        // Images are sent as the Base64 strings kept in configuration.
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Image);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_image_height", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1ImageHeight);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_type_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseText ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Text);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_width", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Width);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_type_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseImage ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Image);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_image_height", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2ImageHeight);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_type_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseText ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Text);
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();
                        r = true;
                    }
                } else if (Valnezo.Configuration.Sync.syncDrucker) {
                    // Here the copy count is the only printer value written. Printer names, the
                    // copy printer switch and the export settings are not written to the database
                    // in any branch.
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand(@"
UPDATE 
    terminal 
SET 
    print_sammelrechnung_copy_count = @print_sammelrechnung_copy_count, 
    tstamp = NOW()
WHERE 
    id = @id", con)) {
                        cmd.Parameters.AddWithValue("@id", Valnezo.Configuration.Terminal.terminalId);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_copy_count", Valnezo.Configuration.Print.Sammelrechnung.Copies);
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();
                        r = true;
                    }
                } else if (Valnezo.Configuration.Sync.syncTexts) {
                    // Uses the same column list as the first branch, minus the copy count.
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand(@"
UPDATE 
    terminal 
SET 
    print_sammelrechnung_print_fusstext = @print_sammelrechnung_print_fusstext, 
    print_sammelrechnung_print_fusslogo = @print_sammelrechnung_print_fusslogo, 
    print_sammelrechnung_print_kopftext = @print_sammelrechnung_print_kopftext, 
    print_sammelrechnung_print_kopflogo = @print_sammelrechnung_print_kopflogo, 
    print_sammelrechnung_fusstext = @print_sammelrechnung_fusstext, 
    print_sammelrechnung_kopftext = @print_sammelrechnung_kopftext,
    print_sammelrechnung_customtext_columns = @print_sammelrechnung_customtext_columns,
    print_sammelrechnung_customtext_column1_width = @print_sammelrechnung_customtext_column1_width,
    print_sammelrechnung_customtext_column1_type_image = @print_sammelrechnung_customtext_column1_type_image,
    print_sammelrechnung_customtext_column1_image = @print_sammelrechnung_customtext_column1_image,
    print_sammelrechnung_customtext_column1_image_height = @print_sammelrechnung_customtext_column1_image_height,
    print_sammelrechnung_customtext_column1_type_text = @print_sammelrechnung_customtext_column1_type_text,
    print_sammelrechnung_customtext_column1_text = @print_sammelrechnung_customtext_column1_text,
    print_sammelrechnung_customtext_column2_width = @print_sammelrechnung_customtext_column2_width,
    print_sammelrechnung_customtext_column2_type_image = @print_sammelrechnung_customtext_column2_type_image,
    print_sammelrechnung_customtext_column2_image = @print_sammelrechnung_customtext_column2_image,
    print_sammelrechnung_customtext_column2_image_height = @print_sammelrechnung_customtext_column2_image_height,
    print_sammelrechnung_customtext_column2_type_text = @print_sammelrechnung_customtext_column2_type_text,
    print_sammelrechnung_customtext_column2_text = @print_sammelrechnung_customtext_column2_text,
    tstamp = NOW()
WHERE 
    id = @id", con)) {
                        cmd.Parameters.AddWithValue("@id", Valnezo.Configuration.Terminal.terminalId);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusstext", Valnezo.Configuration.Print.Sammelrechnung.PrintFusstext ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusslogo", Valnezo.Configuration.Print.Sammelrechnung.PrintFusslogo ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopftext", Valnezo.Configuration.Print.Sammelrechnung.PrintKopftext ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopflogo", Valnezo.Configuration.Print.Sammelrechnung.PrintKopflogo ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_fusstext", Valnezo.Configuration.Print.Sammelrechnung.Fusstext);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_kopftext", Valnezo.Configuration.Print.Sammelrechnung.Kopftext);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_columns", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_width", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Width);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_type_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseImage ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Image);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_image_height", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1ImageHeight);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_type_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseText ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column1_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Text);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_width", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Width);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_type_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseImage ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_image", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Image);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_image_height", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2ImageHeight);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_type_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseText ? 1 : 0);
                        cmd.Parameters.AddWithValue("@print_sammelrechnung_customtext_column2_text", Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Text);
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();
                        r = true;
                    }
                }
                Valnezo.RemoteDatabase.Manager.Release(con);
            }
            return r;
        }

        /// <summary>
        /// Pushes the configuration as it stands to the database under the current sync flags. The
        /// result is discarded and exceptions are not caught here.
        /// </summary>
        public static void Migrate() {
            SaveToDatabase();
        }

        /// <summary>
        /// Copies every control into configuration first, then syncs when a sync flag is set. It
        /// closes only after a successful write or when no sync is needed. Cancelling the retry
        /// prompt leaves the form open, but the new values are already in configuration.
        /// </summary>
        private void SaveSettings(object sender, EventArgs e) {

            // An Terminal speichern
            // Zentrale Einstellungen
            Valnezo.Configuration.Print.Sammelrechnung.Printer = cmbPrinter.SelectedItem?.ToString() ?? "";
            // 0 means no copies: an unchecked box or a missing license gives 0, otherwise the
            // numeric value is used. For example, a checked box with 3 gives 3.
            Valnezo.Configuration.Print.Sammelrechnung.Copies =
                (chkCopies.Checked && Valnezo.Configuration.License.features_copy_count ? (int)numCopies.Value : 0);
            Valnezo.Configuration.Print.Sammelrechnung.CopyPrinterEnabled = chkCopyPrinter.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.CopyPrinter = cmbCopyPrinter.SelectedItem?.ToString() ?? "";
            // Forced to false without the export license, whatever the checkbox shows.
            Valnezo.Configuration.Print.Sammelrechnung.ExportDocuments = Valnezo.Configuration.License.features_document_export && chkExportDocuments.Checked;

            // Druckspezifische Einstellungen
            Valnezo.Configuration.Print.Sammelrechnung.PrintFusslogo = chkFusslogo.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.PrintFusstext = chkFusstext.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.PrintKopflogo = chkKopflogo.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.PrintKopftext = chkKopftext.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.Fusstext = txtFusstext.Text;
            Valnezo.Configuration.Print.Sammelrechnung.Kopftext = txtKopftext.Text;
            // If none of the three buttons is checked, CustomTextColumns keeps its previous value.
            if (ctCount0.Checked) Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns = 0;
            if (ctCount1.Checked) Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns = 1;
            if (ctCount2.Checked) Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumns = 2;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseImage = ct1b.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1UseText = ct1t.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Text = ct1text.Text;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Width = ct1w.Value;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1ImageHeight = ct1ph.Value;
            // The picture is re-encoded from ct1p.Image on every save, whether or not it changed.
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn1Image = Valnezo.Global.ToBase64(ct1p.Image);
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseImage = ct2b.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2UseText = ct2t.Checked;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Text = ct2text.Text;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Width = ct2w.Value;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2ImageHeight = ct2ph.Value;
            Valnezo.Configuration.Print.Sammelrechnung.CustomTextColumn2Image = Valnezo.Global.ToBase64(ct2p.Image);

            // At least one flag is set here, so SaveToDatabase returns true whenever it does not
            // throw. The loop therefore ends on the first success or on Cancel, and Retry repeats
            // the write with the same values.
            if (Valnezo.Configuration.Sync.syncDrucker || Valnezo.Configuration.Sync.syncTexts) {
                bool cb = false;
                bool sb = false;
                while (!sb && !cb) {
                    try {
                        sb = SaveToDatabase();
                    } catch {
                        // Only a thrown exception shows the retry prompt.
                        cb = (MessageBox.Show(this, _strings.NummernkreiseForm_SaveError, _strings.GenericDialogTitle_Error, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel);
                    }
                }
                // Returning without Close keeps the dialog open after Cancel.
                if (cb) {
                    return;
                }
            }
            Close();
        }

        /// <summary>
        /// Does nothing for a null or blank name. Otherwise it makes the given printer the
        /// machine's default printer and then opens the page setup dialog of webBrowser1. The
        /// previous default is not restored here.
        /// </summary>
        private void OpenPrinterDialog(string Printer) {
            if (string.IsNullOrWhiteSpace(Printer)) return;
            Valnezo.Machine.PrinterSetter.SetDefaultPrinter(Printer);
            webBrowser1.ShowPageSetupDialog();
        }

        /// <summary>
        /// Recomputes enabled states from the license flags and checkboxes. The optional parameters
        /// let it be attached as an event handler and also be called directly. Example: licensed,
        /// chkCopies checked and chkCopyPrinter unchecked enables numCopies and chkCopyPrinter but
        /// disables the copy printer list and its button.
        /// </summary>
        public void ApplySelection(object sender = null, EventArgs e = null) {
            btnPrinter.Enabled = lblPrinter.Enabled = cmbPrinter.Enabled = true;
            chkCopies.Enabled = Valnezo.Configuration.License.features_copy_count;
            // The copy printer settings need both the license and ticked copies.
            chkCopyPrinter.Enabled = lblCopyPrinter.Enabled = numCopies.Enabled = (chkCopies.Checked && Valnezo.Configuration.License.features_copy_count);
            cmbCopyPrinter.Enabled = btnCopyPrinter.Enabled = (chkCopies.Checked && chkCopyPrinter.Checked && Valnezo.Configuration.License.features_copy_count);
            chkExportDocuments.Enabled = Valnezo.Configuration.License.features_document_export;
            btnExportDirectory.Enabled = Valnezo.Configuration.License.features_document_export && chkExportDocuments.Checked;

            chkFusslogo.Enabled = chkKopflogo.Enabled = true;
            chkFusstext.Enabled = chkKopftext.Enabled = true;
            // Each text box is editable only while its print checkbox is ticked. The logo
            // checkboxes have no linked control.
            txtKopftext.Enabled = chkKopftext.Checked;
            txtFusstext.Enabled = chkFusstext.Checked;
        }

        /// <summary>
        /// Rebuilds both lists from the installed printers, each starting with an empty entry. A
        /// configured printer is reselected only if it is still installed; otherwise nothing is
        /// selected and SaveSettings would store an empty string. Clearing the items also drops the
        /// current selection, so an unsaved choice is lost.
        /// </summary>
        public void RefreshPrinterList() {
            cmbPrinter.Items.Clear();
            cmbCopyPrinter.Items.Clear();
            cmbPrinter.Items.Add("");
            cmbCopyPrinter.Items.Add("");
            foreach (object installed in PrinterSettings.InstalledPrinters) {
                cmbPrinter.Items.Add(installed.ToString());
                cmbCopyPrinter.Items.Add(installed.ToString());
            }
            if (cmbPrinter.Items.Contains(Valnezo.Configuration.Print.Sammelrechnung.Printer)) {
                cmbPrinter.SelectedItem = Valnezo.Configuration.Print.Sammelrechnung.Printer;
            }
            if (cmbCopyPrinter.Items.Contains(Valnezo.Configuration.Print.Sammelrechnung.CopyPrinter)) {
                cmbCopyPrinter.SelectedItem = Valnezo.Configuration.Print.Sammelrechnung.CopyPrinter;
            }
        }

        /// <summary>
        /// Opens the help page for this dialog. The handler is wired in InitializeComponent.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Druck-Einstellungen/Sammelrechnungen.html");
        }

        /// <summary>
        /// Disposes the designer's component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout; texts and positions come from the form's resources. It sets
        /// the ranges the rest of the code relies on: numCopies runs from 1 to 10, ct1w and ct2w
        /// reach up to 200 and start at 80, and ct1ph and ct2ph start at 20. It also wires
        /// chkExportDocuments to ApplySelection and button1 to button1_Click. It adds tabPage2 to
        /// tabControl1, which the Shown handler may remove again.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SammelrechnungPrinterForm));
            chkKopflogo = new CheckBox();
            cmbPrinter = new ComboBox();
            lblPrinter = new Label();
            lblCopies = new Label();
            numCopies = new NumericUpDown();
            cmbCopyPrinter = new ComboBox();
            lblCopyPrinter = new Label();
            chkCopyPrinter = new CheckBox();
            chkCopies = new CheckBox();
            btnSave = new Button();
            btnRefreshPrinterList = new Button();
            btnPrinter = new Button();
            btnCopyPrinter = new Button();
            webBrowser1 = new WebBrowser();
            panel1 = new Panel();
            txtKopftext = new TextBox();
            txtFusstext = new TextBox();
            label2 = new Label();
            chkExportDocuments = new CheckBox();
            btnExportDirectory = new Button();
            chkKopftext = new CheckBox();
            chkFusstext = new CheckBox();
            chkFusslogo = new CheckBox();
            label3 = new Label();
            label1 = new Label();
            button1 = new Button();
            groupBox1 = new GroupBox();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            ct1text = new TextBox();
            ct1pl2 = new Label();
            ct1ph = new NumericUpDown();
            ct1pl1 = new Label();
            ct1pb = new Button();
            ct1p = new PictureBox();
            label7 = new Label();
            ct1t = new RadioButton();
            ct1b = new RadioButton();
            label6 = new Label();
            ct1w = new NumericUpDown();
            label4 = new Label();
            tabPage2 = new TabPage();
            ct2text = new TextBox();
            ct2pl2 = new Label();
            ct2ph = new NumericUpDown();
            ct2pl1 = new Label();
            ct2pb = new Button();
            ct2p = new PictureBox();
            label10 = new Label();
            ct2t = new RadioButton();
            ct2b = new RadioButton();
            label11 = new Label();
            ct2w = new NumericUpDown();
            label12 = new Label();
            ctCount2 = new RadioButton();
            ctCount1 = new RadioButton();
            ctCount0 = new RadioButton();
            ((System.ComponentModel.ISupportInitialize)numCopies).BeginInit();
            groupBox1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ct1ph).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ct1p).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ct1w).BeginInit();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ct2ph).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ct2p).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ct2w).BeginInit();
            SuspendLayout();
            // 
            // chkKopflogo
            // 
            resources.ApplyResources(chkKopflogo, "chkKopflogo");
            chkKopflogo.Name = "chkKopflogo";
            chkKopflogo.UseVisualStyleBackColor = true;
            // 
            // cmbPrinter
            // 
            cmbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPrinter.FormattingEnabled = true;
            resources.ApplyResources(cmbPrinter, "cmbPrinter");
            cmbPrinter.Name = "cmbPrinter";
            // 
            // lblPrinter
            // 
            resources.ApplyResources(lblPrinter, "lblPrinter");
            lblPrinter.Name = "lblPrinter";
            // 
            // lblCopies
            // 
            resources.ApplyResources(lblCopies, "lblCopies");
            lblCopies.Name = "lblCopies";
            // 
            // numCopies
            // 
            resources.ApplyResources(numCopies, "numCopies");
            numCopies.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            numCopies.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numCopies.Name = "numCopies";
            numCopies.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cmbCopyPrinter
            // 
            cmbCopyPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCopyPrinter.FormattingEnabled = true;
            resources.ApplyResources(cmbCopyPrinter, "cmbCopyPrinter");
            cmbCopyPrinter.Name = "cmbCopyPrinter";
            // 
            // lblCopyPrinter
            // 
            resources.ApplyResources(lblCopyPrinter, "lblCopyPrinter");
            lblCopyPrinter.Name = "lblCopyPrinter";
            // 
            // chkCopyPrinter
            // 
            resources.ApplyResources(chkCopyPrinter, "chkCopyPrinter");
            chkCopyPrinter.Name = "chkCopyPrinter";
            chkCopyPrinter.UseVisualStyleBackColor = true;
            // 
            // chkCopies
            // 
            resources.ApplyResources(chkCopies, "chkCopies");
            chkCopies.Name = "chkCopies";
            chkCopies.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = true;
            // 
            // btnRefreshPrinterList
            // 
            resources.ApplyResources(btnRefreshPrinterList, "btnRefreshPrinterList");
            btnRefreshPrinterList.Name = "btnRefreshPrinterList";
            btnRefreshPrinterList.UseVisualStyleBackColor = true;
            // 
            // btnPrinter
            // 
            resources.ApplyResources(btnPrinter, "btnPrinter");
            btnPrinter.Name = "btnPrinter";
            btnPrinter.UseVisualStyleBackColor = true;
            // 
            // btnCopyPrinter
            // 
            resources.ApplyResources(btnCopyPrinter, "btnCopyPrinter");
            btnCopyPrinter.Name = "btnCopyPrinter";
            btnCopyPrinter.UseVisualStyleBackColor = true;
            // 
            // webBrowser1
            // 
            resources.ApplyResources(webBrowser1, "webBrowser1");
            webBrowser1.Name = "webBrowser1";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.Black;
            panel1.Name = "panel1";
            // 
            // txtKopftext
            // 
            resources.ApplyResources(txtKopftext, "txtKopftext");
            txtKopftext.Name = "txtKopftext";
            // 
            // txtFusstext
            // 
            resources.ApplyResources(txtFusstext, "txtFusstext");
            txtFusstext.Name = "txtFusstext";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // chkExportDocuments
            // 
            resources.ApplyResources(chkExportDocuments, "chkExportDocuments");
            chkExportDocuments.Name = "chkExportDocuments";
            chkExportDocuments.UseVisualStyleBackColor = true;
            chkExportDocuments.CheckedChanged += new EventHandler(ApplySelection);
            // 
            // btnExportDirectory
            // 
            resources.ApplyResources(btnExportDirectory, "btnExportDirectory");
            btnExportDirectory.Name = "btnExportDirectory";
            btnExportDirectory.UseVisualStyleBackColor = true;
            // 
            // chkKopftext
            // 
            resources.ApplyResources(chkKopftext, "chkKopftext");
            chkKopftext.Name = "chkKopftext";
            chkKopftext.UseVisualStyleBackColor = true;
            // 
            // chkFusstext
            // 
            resources.ApplyResources(chkFusstext, "chkFusstext");
            chkFusstext.Name = "chkFusstext";
            chkFusstext.UseVisualStyleBackColor = true;
            // 
            // chkFusslogo
            // 
            resources.ApplyResources(chkFusslogo, "chkFusslogo");
            chkFusslogo.Name = "chkFusslogo";
            chkFusslogo.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tabControl1);
            groupBox1.Controls.Add(ctCount2);
            groupBox1.Controls.Add(ctCount1);
            groupBox1.Controls.Add(ctCount0);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(ct1pl2);
            tabPage1.Controls.Add(ct1ph);
            tabPage1.Controls.Add(ct1pl1);
            tabPage1.Controls.Add(ct1pb);
            tabPage1.Controls.Add(ct1p);
            tabPage1.Controls.Add(label7);
            tabPage1.Controls.Add(ct1t);
            tabPage1.Controls.Add(ct1b);
            tabPage1.Controls.Add(label6);
            tabPage1.Controls.Add(ct1w);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(ct1text);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // ct1text
            // 
            resources.ApplyResources(ct1text, "ct1text");
            ct1text.Name = "ct1text";
            // 
            // ct1pl2
            // 
            resources.ApplyResources(ct1pl2, "ct1pl2");
            ct1pl2.Name = "ct1pl2";
            // 
            // ct1ph
            // 
            resources.ApplyResources(ct1ph, "ct1ph");
            ct1ph.Name = "ct1ph";
            ct1ph.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // ct1pl1
            // 
            resources.ApplyResources(ct1pl1, "ct1pl1");
            ct1pl1.Name = "ct1pl1";
            // 
            // ct1pb
            // 
            resources.ApplyResources(ct1pb, "ct1pb");
            ct1pb.Name = "ct1pb";
            ct1pb.UseVisualStyleBackColor = true;
            // 
            // ct1p
            // 
            ct1p.BackColor = Color.White;
            resources.ApplyResources(ct1p, "ct1p");
            ct1p.Name = "ct1p";
            ct1p.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // ct1t
            // 
            resources.ApplyResources(ct1t, "ct1t");
            ct1t.Name = "ct1t";
            ct1t.TabStop = true;
            ct1t.UseVisualStyleBackColor = true;
            // 
            // ct1b
            // 
            resources.ApplyResources(ct1b, "ct1b");
            ct1b.Name = "ct1b";
            ct1b.TabStop = true;
            ct1b.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // ct1w
            // 
            resources.ApplyResources(ct1w, "ct1w");
            ct1w.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            ct1w.Name = "ct1w";
            ct1w.Value = new decimal(new int[] { 80, 0, 0, 0 });
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(ct2pl2);
            tabPage2.Controls.Add(ct2ph);
            tabPage2.Controls.Add(ct2pl1);
            tabPage2.Controls.Add(ct2pb);
            tabPage2.Controls.Add(ct2p);
            tabPage2.Controls.Add(label10);
            tabPage2.Controls.Add(ct2t);
            tabPage2.Controls.Add(ct2b);
            tabPage2.Controls.Add(label11);
            tabPage2.Controls.Add(ct2w);
            tabPage2.Controls.Add(label12);
            tabPage2.Controls.Add(ct2text);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // ct2text
            // 
            resources.ApplyResources(ct2text, "ct2text");
            ct2text.Name = "ct2text";
            // 
            // ct2pl2
            // 
            resources.ApplyResources(ct2pl2, "ct2pl2");
            ct2pl2.Name = "ct2pl2";
            // 
            // ct2ph
            // 
            resources.ApplyResources(ct2ph, "ct2ph");
            ct2ph.Name = "ct2ph";
            ct2ph.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // ct2pl1
            // 
            resources.ApplyResources(ct2pl1, "ct2pl1");
            ct2pl1.Name = "ct2pl1";
            // 
            // ct2pb
            // 
            resources.ApplyResources(ct2pb, "ct2pb");
            ct2pb.Name = "ct2pb";
            ct2pb.UseVisualStyleBackColor = true;
            // 
            // ct2p
            // 
            ct2p.BackColor = Color.White;
            resources.ApplyResources(ct2p, "ct2p");
            ct2p.Name = "ct2p";
            ct2p.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // ct2t
            // 
            resources.ApplyResources(ct2t, "ct2t");
            ct2t.Name = "ct2t";
            ct2t.TabStop = true;
            ct2t.UseVisualStyleBackColor = true;
            // 
            // ct2b
            // 
            resources.ApplyResources(ct2b, "ct2b");
            ct2b.Name = "ct2b";
            ct2b.TabStop = true;
            ct2b.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // ct2w
            // 
            resources.ApplyResources(ct2w, "ct2w");
            ct2w.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            ct2w.Name = "ct2w";
            ct2w.Value = new decimal(new int[] { 80, 0, 0, 0 });
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // ctCount2
            // 
            resources.ApplyResources(ctCount2, "ctCount2");
            ctCount2.Name = "ctCount2";
            ctCount2.TabStop = true;
            ctCount2.UseVisualStyleBackColor = true;
            // 
            // ctCount1
            // 
            resources.ApplyResources(ctCount1, "ctCount1");
            ctCount1.Name = "ctCount1";
            ctCount1.TabStop = true;
            ctCount1.UseVisualStyleBackColor = true;
            // 
            // ctCount0
            // 
            resources.ApplyResources(ctCount0, "ctCount0");
            ctCount0.Name = "ctCount0";
            ctCount0.TabStop = true;
            ctCount0.UseVisualStyleBackColor = true;
            // 
            // SammelrechnungPrinterForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Controls.Add(button1);
            Controls.Add(label3);
            Controls.Add(label1);
            Controls.Add(chkFusstext);
            Controls.Add(chkFusslogo);
            Controls.Add(chkKopftext);
            Controls.Add(btnExportDirectory);
            Controls.Add(chkExportDocuments);
            Controls.Add(label2);
            Controls.Add(txtKopftext);
            Controls.Add(txtFusstext);
            Controls.Add(panel1);
            Controls.Add(webBrowser1);
            Controls.Add(btnCopyPrinter);
            Controls.Add(btnPrinter);
            Controls.Add(btnRefreshPrinterList);
            Controls.Add(btnSave);
            Controls.Add(lblCopies);
            Controls.Add(numCopies);
            Controls.Add(cmbCopyPrinter);
            Controls.Add(lblCopyPrinter);
            Controls.Add(chkCopyPrinter);
            Controls.Add(chkCopies);
            Controls.Add(chkKopflogo);
            Controls.Add(cmbPrinter);
            Controls.Add(lblPrinter);
            Name = "SammelrechnungPrinterForm";
            ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)numCopies).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ct1ph).EndInit();
            ((System.ComponentModel.ISupportInitialize)ct1p).EndInit();
            ((System.ComponentModel.ISupportInitialize)ct1w).EndInit();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ct2ph).EndInit();
            ((System.ComponentModel.ISupportInitialize)ct2p).EndInit();
            ((System.ComponentModel.ISupportInitialize)ct2w).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
