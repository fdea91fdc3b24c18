/*
 * Edits the ID-card print settings held in Print.IdCard: header and footer text plus four flags
 * for printing text and logos. The Shown handler copies those values into the controls and only
 * then attaches the CheckedChanged and save handlers, so loading the values does not trigger them.
 * Saving writes the controls back to Print.IdCard. When Sync.syncDrucker is set, it also updates
 * this terminal's database row, retrying until it succeeds or the user cancels. Closing the form
 * clears the main form's reference to it.
 */
using MySqlConnector;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.RemoteDatabase;
using System;
using System.Windows.Forms;

namespace KasseAdministration
{
    public class IdCardPrinterForm : Form
    {
        private CheckBox chkKopflogo;
        private Button btnSave;
        private Panel panel1;
        private TextBox txtKopftext;
        private TextBox txtFusstext;
        private Label label2;
        private CheckBox chkKopftext;
        private CheckBox chkFusstext;
        private CheckBox chkFusslogo;
        private Label label3;
        private Label label1;
        private Button button1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reads Print.IdCard rather than the controls, so the static call works without a form
        /// instance. The flags are stored as 1/0. Any database exception reaches the caller, which
        /// is how SaveSettings detects failure.
        /// </summary>
        public static bool SaveToDatabase()
        {
            var saved = false;
            using (var connection = Manager.NewConnection)
            {
                using (var command = new MySqlCommand(@"
UPDATE 
    terminal 
SET 
    print_idcard_print_fusstext = @print_idcard_print_fusstext, 
    print_idcard_print_fusslogo = @print_idcard_print_fusslogo, 
    print_idcard_print_kopftext = @print_idcard_print_kopftext, 
    print_idcard_print_kopflogo = @print_idcard_print_kopflogo, 
    print_idcard_fusstext = @print_idcard_fusstext, 
    print_idcard_kopftext = @print_idcard_kopftext,
    tstamp = NOW()
WHERE 
    id = @id", connection))
                {

                    command.Parameters.AddWithValue("@id", Terminal.terminalId);
                    command.Parameters.AddWithValue("@print_idcard_print_fusstext", Print.IdCard.PrintFusstext ? 1 : 0);
                    command.Parameters.AddWithValue("@print_idcard_print_fusslogo", Print.IdCard.PrintFusslogo ? 1 : 0);
                    command.Parameters.AddWithValue("@print_idcard_print_kopftext", Print.IdCard.PrintKopftext ? 1 : 0);
                    command.Parameters.AddWithValue("@print_idcard_print_kopflogo", Print.IdCard.PrintKopflogo ? 1 : 0);
                    command.Parameters.AddWithValue("@print_idcard_fusstext", Print.IdCard.Fusstext);
                    command.Parameters.AddWithValue("@print_idcard_kopftext", Print.IdCard.Kopftext);

                    command.Prepare();
                    command.ExecuteNonQuery();

                    saved = true;
                }

                // If the command throws, this line is not reached; the using block still disposes
                // the connection.
                Manager.Release(connection);
            }

            return saved;
        }

        public IdCardPrinterForm()
        {
            InitializeComponent();

            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentIdCardPrinterForm = null;
            };

            Shown += (o, e) =>
            {
                chkFusslogo.Checked = Print.IdCard.PrintFusslogo;
                chkFusstext.Checked = Print.IdCard.PrintFusstext;
                chkKopflogo.Checked = Print.IdCard.PrintKopflogo;
                chkKopftext.Checked = Print.IdCard.PrintKopftext;
                txtFusstext.Text = Print.IdCard.Fusstext;
                txtKopftext.Text = Print.IdCard.Kopftext;

                ApplySelection();

                chkFusstext.CheckedChanged += ApplySelection;
                chkKopftext.CheckedChanged += ApplySelection;
                btnSave.Click += SaveSettings;
            };

            Activated += (o, e) =>
            {
                Program.MainForm.ActiveForm = this;
            };
            Deactivate += (o, e) =>
            {
                // Clears the slot only if it still points to this form, so a form that has already
                // claimed it is left alone.
                if (Program.MainForm.ActiveForm == this)
                {
                    Program.MainForm.ActiveForm = null;
                }
            };

            // Users whose group lacks write permission can view the settings but cannot save them.
            btnSave.Enabled = Program.CurrentUserGroup.DruckeinstellungenSchreiben;
        }

        /// <summary>
        /// Print.IdCard is updated before the database attempt. If the user cancels the retry
        /// prompt, the new values stay in memory and the form stays open.
        /// </summary>
        private void SaveSettings(object sender, EventArgs e)
        {
            Print.IdCard.PrintFusslogo = chkFusslogo.Checked;
            Print.IdCard.PrintFusstext = chkFusstext.Checked;
            Print.IdCard.PrintKopflogo = chkKopflogo.Checked;
            Print.IdCard.PrintKopftext = chkKopftext.Checked;
            Print.IdCard.Fusstext = txtFusstext.Text;
            Print.IdCard.Kopftext = txtKopftext.Text;

            if (Sync.syncDrucker)
            {
                var cancel = false;
                var success = false;

                // Loops until SaveToDatabase returns true or the user picks Cancel. Each failure
                // shows the prompt again.
                do
                {
                    try
                    {
                        success = SaveToDatabase();
                    }
                    catch
                    {
                        cancel = MessageBox.Show(this, _strings.NummernkreiseForm_SaveError, _strings.GenericDialogTitle_Error, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                    }
                } while (!success && !cancel);

                if (cancel)
                {
                    return;
                }
            }

            Close();
        }

        /// <summary>
        /// The optional parameters let this run both directly and as a CheckedChanged handler. A
        /// text box is editable only while its checkbox is ticked. For example, unticking
        /// chkKopftext disables txtKopftext but keeps its text, which is still saved.
        /// </summary>
        public void ApplySelection(object sender = null, EventArgs e = null)
        {
            chkFusslogo.Enabled = chkKopflogo.Enabled = chkFusstext.Enabled = chkKopftext.Enabled = true;
            txtKopftext.Enabled = chkKopftext.Checked;
            txtFusstext.Enabled = chkFusstext.Checked;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Druck-Einstellungen/ID-Karten.html");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, captions and positions come from the form's resource file. Only button1's Click
        /// is wired here; the other handlers are attached in Shown.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(IdCardPrinterForm));
            chkKopflogo = new CheckBox();
            btnSave = new Button();
            panel1 = new Panel();
            txtKopftext = new TextBox();
            txtFusstext = new TextBox();
            label2 = new Label();
            chkKopftext = new CheckBox();
            chkFusstext = new CheckBox();
            chkFusslogo = new CheckBox();
            label3 = new Label();
            label1 = new Label();
            button1 = new Button();
            SuspendLayout();

            resources.ApplyResources(chkKopflogo, "chkKopflogo");
            chkKopflogo.Name = "chkKopflogo";
            chkKopflogo.UseVisualStyleBackColor = true;

            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = true;

            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = System.Drawing.Color.Black;
            panel1.Name = "panel1";

            resources.ApplyResources(txtKopftext, "txtKopftext");
            txtKopftext.Name = "txtKopftext";

            resources.ApplyResources(txtFusstext, "txtFusstext");
            txtFusstext.Name = "txtFusstext";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(chkKopftext, "chkKopftext");
            chkKopftext.Name = "chkKopftext";
            chkKopftext.UseVisualStyleBackColor = true;

            resources.ApplyResources(chkFusstext, "chkFusstext");
            chkFusstext.Name = "chkFusstext";
            chkFusstext.UseVisualStyleBackColor = true;

            resources.ApplyResources(chkFusslogo, "chkFusslogo");
            chkFusslogo.Name = "chkFusslogo";
            chkFusslogo.UseVisualStyleBackColor = true;

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button1);
            Controls.Add(label3);
            Controls.Add(label1);
            Controls.Add(chkFusslogo);
            Controls.Add(chkFusstext);
            Controls.Add(chkKopftext);
            Controls.Add(label2);
            Controls.Add(txtKopftext);
            Controls.Add(txtFusstext);
            Controls.Add(panel1);
            Controls.Add(btnSave);
            Controls.Add(chkKopflogo);
            Name = "IdCardPrinterForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
