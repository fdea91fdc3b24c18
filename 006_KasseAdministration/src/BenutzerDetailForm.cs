/*
 * A WinForms dialog that creates a new cash-register user or edits an existing one, allowing at
 * most one open window per user. The constructor fills the controls from the given Benutzer, or
 * with defaults when it is null. It also wires four-digit input handling for the number and PIN
 * boxes. Speichern then either creates the user or writes the fields back and saves, refreshes the
 * main form's user list, and closes the dialog.
 */
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace KasseAdministration
{
    public class BenutzerDetailForm : Form
    {
        /// <summary>
        /// Combo box entry that pairs a group Id with its name; ToString supplies the text the
        /// ComboBox displays.
        /// </summary>
        public class EditUserGroupItem
        {
            public Guid? Id { get; private set; }
            public string Name { get; private set; }
            public EditUserGroupItem(Guid? id, string name)
            {
                this.Id = id;
                this.Name = name;
            }
            public override string ToString()
            {
                return this.Name;
            }
        }
        /// <summary>
        /// Shared by all instances: maps a user Id to its open dialog, with Guid.Empty as the key
        /// for the create dialog, so a second dialog for the same user closes itself and brings the
        /// first one forward.
        /// </summary>
        protected static Dictionary<Guid?, BenutzerDetailForm> benutzerFenster = new Dictionary<Guid?, BenutzerDetailForm>();
        /// <summary>
        /// Null while creating a new user; Speichern branches on this.
        /// </summary>
        protected Benutzer Benutzer;

        private Label lblGruppe;
        private ComboBox cmbGroup;
        private Button btnSave;
        private Button btnCancel;
        private TextBox txtLastLogin;
        private Label lblLastLogin;
        private TextBox txtTstamp;
        private Label lblTstamp;
        private CheckBox chkDisabled;
        private TextBox txtName;
        private Label lblName;
        private TextBox txtPIN2;
        private Label lblPINbest;
        private TextBox txtPIN1;
        private Label lblPIN;
        private TextBox txtNummer;
        private Label lblNummer;
        private Button button1;
        /// <summary>
        /// Stays false until the first key is typed in txtPIN1, so the "****" placeholder stands
        /// for "PIN unchanged".
        /// </summary>
        private bool pinChanged = false;
        private IContainer components = null;

        /// <summary>
        /// Passing null opens the dialog in create mode, and any other value opens it in edit mode
        /// for that user.
        /// </summary>
        public BenutzerDetailForm(Benutzer Benutzer = null)
        {
            InitializeComponent();
            this.Benutzer = Benutzer;

            if (Benutzer == null)
            {
                this.Text = _strings.BenutzerDetailForm_CreateTitle;
                pinChanged = false;
                txtNummer.Text = "0000";
                txtPIN1.Text = "****";
                txtPIN2.Text = "****";
                txtPIN1.UseSystemPasswordChar =
                txtPIN2.UseSystemPasswordChar = true;
                // The confirmation box stays disabled until the PIN is actually changed, so
                // untouched placeholders always match.
                lblPINbest.Enabled =
                txtPIN2.Enabled = false;
                txtName.Text = "";

                txtLastLogin.Text = _strings.GenericTimestamp_Never;
                txtTstamp.Text = _strings.GenericTimestamp_Never;

                chkDisabled.Checked = false;
                cmbGroup.Items.Clear();
                foreach (var e in Benutzergruppe.Alle())
                    cmbGroup.Items.Add(new EditUserGroupItem(e.Value.Id, e.Value.Name));
                // Selects the first group by default, which requires Benutzergruppe.Alle() to
                // return at least one group.
                cmbGroup.SelectedIndex = 0;

                // Registration happens on Shown rather than in the constructor, so a duplicate
                // dialog can be closed after it appears while the existing one is restored and
                // raised.
                this.Shown += (o, e) =>
                {
                    if (benutzerFenster.ContainsKey(Guid.Empty))
                    {
                        benutzerFenster[Guid.Empty].BringToFront();
                        if (benutzerFenster[Guid.Empty].WindowState == FormWindowState.Minimized)
                            benutzerFenster[Guid.Empty].WindowState = FormWindowState.Normal;
                        this.Close();
                    }
                    else
                    {
                        benutzerFenster.Add(Guid.Empty, this);
                        // Removing the entry on close lets the next create dialog open normally.
                        FormClosed += (o2, e2) =>
                        {
                            benutzerFenster.Remove(Guid.Empty);
                        };
                    }
                    this.txtNummer.Focus();
                };
            }
            else
            {
                this.Text = String.Format(_strings.BenutzerDetailForm_ExistingTitle, Benutzer.Id);

                pinChanged = false;
                txtNummer.Text = Benutzer.Nummer;
                txtPIN1.Text = "****";
                txtPIN2.Text = "****";
                txtPIN1.UseSystemPasswordChar =
                txtPIN2.UseSystemPasswordChar = true;
                lblPINbest.Enabled =
                txtPIN2.Enabled = false;
                txtName.Text = Benutzer.Name;

                txtLastLogin.Text = Benutzer.LastLogin.ToString();
                txtTstamp.Text = Benutzer.Timestamp.ToString();

                chkDisabled.Checked = Benutzer.Disabled;
                cmbGroup.Items.Clear();
                foreach (var e in Benutzergruppe.Alle())
                {
                    cmbGroup.Items.Add(new EditUserGroupItem(e.Value.Id, e.Value.Name));
                    // If no group matches GroupId, SelectedIndex stays at -1, and Speichern then
                    // leaves GroupId unchanged.
                    if (e.Value.Id == Benutzer.GroupId)
                        cmbGroup.SelectedIndex = cmbGroup.Items.Count - 1;
                }
                this.Shown += (o, e) =>
                {
                    if (benutzerFenster.ContainsKey(this.Benutzer.Id))
                    {
                        benutzerFenster[this.Benutzer.Id].BringToFront();
                        if (benutzerFenster[this.Benutzer.Id].WindowState == FormWindowState.Minimized)
                            benutzerFenster[this.Benutzer.Id].WindowState = FormWindowState.Normal;
                        this.Close();
                    }
                    else
                    {
                        benutzerFenster.Add(this.Benutzer.Id, this);
                        FormClosed += (o2, e2) =>
                        {
                            benutzerFenster.Remove(this.Benutzer.Id);
                        };
                    }
                    this.txtNummer.Focus();
                };
            }

            // Keeps the number at exactly four digits by shifting left: "0000" followed by typing
            // 4 and then 2 gives "0004", then "0042". All other keys, including Backspace, are
            // swallowed by setting Handled.
            txtNummer.KeyPress += (object sender, KeyPressEventArgs args) =>
            {
                switch (args.KeyChar)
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
                        this.txtNummer.Text = txtNummer.Text.Substring(1, 3) + args.KeyChar.ToString();
                        break;
                }
                args.Handled = true;
            };

            // The PIN is shown in clear text only while its box has focus.
            txtPIN1.Enter += (object sender, EventArgs args) =>
            {
                txtPIN1.UseSystemPasswordChar = false;
            };
            txtPIN1.Leave += (object sender, EventArgs args) =>
            {
                txtPIN1.UseSystemPasswordChar = true;
            };
            txtPIN1.KeyPress += (object sender, KeyPressEventArgs args) =>
            {
                // The first keypress replaces both placeholders with "0000" and enables
                // confirmation, so typing 1, 2, 3, 4 yields "0001", "0012", "0123", "1234".
                if(!pinChanged)
                {
                    txtPIN1.Text = "0000";
                    txtPIN2.Text = "0000";
                    txtPIN2.Enabled = lblPINbest.Enabled = true;
                    pinChanged = true;
                }
                switch (args.KeyChar)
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
                        this.txtPIN1.Text = txtPIN1.Text.Substring(1, 3) + args.KeyChar.ToString();
                        break;
                }
                args.Handled = true;
            };

            txtPIN2.Enter += (object sender, EventArgs args) =>
            {
                txtPIN2.UseSystemPasswordChar = false;
            };
            txtPIN2.Leave += (object sender, EventArgs args) =>
            {
                txtPIN2.UseSystemPasswordChar = true;
            };
            // Uses the same four-digit shift as txtPIN1; it can only receive keys after txtPIN1
            // has enabled it.
            txtPIN2.KeyPress += (object sender, KeyPressEventArgs args) =>
            {
                switch (args.KeyChar)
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
                        this.txtPIN2.Text = txtPIN2.Text.Substring(1, 3) + args.KeyChar.ToString();
                        break;
                }
                args.Handled = true;
            };

            btnCancel.Click += (object sender, EventArgs args) =>
            {
                this.Close();
            };
            btnSave.Click += Speichern;
            // Tells the main form which child dialog is active; Deactivate clears that only if
            // this dialog is still the one recorded, so it does not clear another form's claim.
            this.Activated += (o, e) =>
            {
                Program.MainForm.ActiveForm = this;
            };
            this.Deactivate += (o, e) =>
            {
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };
            // Users whose group lacks the BenutzerSchreiben right can view the data but cannot
            // save.
            btnSave.Enabled = Program.CurrentUserGroup.BenutzerSchreiben;
        }

        private void Speichern(object sender, EventArgs e)
        {
            // The PINs are compared only when the PIN was changed; otherwise both boxes still show
            // "****".
            if (pinChanged && txtPIN1.Text != txtPIN2.Text)
            {
                MessageBox.Show((Form)Program.MainForm, _strings.BenutzerDetailForm_PinMismatch, _strings.GenericDialogTitle_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (Benutzer == null)
                {
                    // A new user whose PIN was never typed is created with an empty PIN string.
                    Benutzer.Create(txtNummer.Text, pinChanged ? txtPIN1.Text : "", txtName.Text,
                        ((EditUserGroupItem)cmbGroup.SelectedItem).Id.Value, chkDisabled.Checked);
                }
                else
                {
                    Benutzer.Nummer = txtNummer.Text;
                    Benutzer.Name = txtName.Text;
                    txtPIN1.UseSystemPasswordChar = false;
                    // The PIN is written only if the box holds something other than the
                    // placeholder, which is the case only after typing.
                    if (txtPIN1.Text != "****") this.Benutzer.Pin = txtPIN1.Text;
                    txtPIN1.UseSystemPasswordChar = true;
                    Benutzer.Disabled = chkDisabled.Checked;
                    if (cmbGroup.SelectedItem != null)
                        Benutzer.GroupId = ((EditUserGroupItem)cmbGroup.SelectedItem).Id.Value;
                    Benutzer.Save();
                }
                // Reloads the user list in the main form, if one is open, so it reflects the
                // created or edited user.
                if (Program.MainForm.CurrentBenutzerForm != null)
                {
                    Program.MainForm.CurrentBenutzerForm.LoadBenutzer();
                }
                Close();
            }
        }

        /// <summary>
        /// Opens the help page for editing users; this handler is attached in InitializeComponent,
        /// unlike the other buttons.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Benutzer/Benutzer-bearbeiten.html");
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies their layout and texts from the form's resources; the
        /// constructor then overrides the initial values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BenutzerDetailForm));
            this.lblGruppe = new Label();
            this.cmbGroup = new ComboBox();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.txtLastLogin = new TextBox();
            this.lblLastLogin = new Label();
            this.txtTstamp = new TextBox();
            this.lblTstamp = new Label();
            this.chkDisabled = new CheckBox();
            this.txtName = new TextBox();
            this.lblName = new Label();
            this.txtPIN2 = new TextBox();
            this.lblPINbest = new Label();
            this.txtPIN1 = new TextBox();
            this.lblPIN = new Label();
            this.txtNummer = new TextBox();
            this.lblNummer = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // lblGruppe
            // 
            resources.ApplyResources(this.lblGruppe, "lblGruppe");
            this.lblGruppe.Name = "lblGruppe";
            // 
            // cmbGroup
            // 
            resources.ApplyResources(this.cmbGroup, "cmbGroup");
            this.cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbGroup.FormattingEnabled = true;
            this.cmbGroup.Name = "cmbGroup";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtLastLogin
            // 
            resources.ApplyResources(this.txtLastLogin, "txtLastLogin");
            this.txtLastLogin.Name = "txtLastLogin";
            this.txtLastLogin.ReadOnly = true;
            // 
            // lblLastLogin
            // 
            resources.ApplyResources(this.lblLastLogin, "lblLastLogin");
            this.lblLastLogin.Name = "lblLastLogin";
            // 
            // txtTstamp
            // 
            resources.ApplyResources(this.txtTstamp, "txtTstamp");
            this.txtTstamp.Name = "txtTstamp";
            this.txtTstamp.ReadOnly = true;
            // 
            // lblTstamp
            // 
            resources.ApplyResources(this.lblTstamp, "lblTstamp");
            this.lblTstamp.Name = "lblTstamp";
            // 
            // chkDisabled
            // 
            resources.ApplyResources(this.chkDisabled, "chkDisabled");
            this.chkDisabled.Name = "chkDisabled";
            this.chkDisabled.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtPIN2
            // 
            resources.ApplyResources(this.txtPIN2, "txtPIN2");
            this.txtPIN2.Name = "txtPIN2";
            this.txtPIN2.UseSystemPasswordChar = true;
            // 
            // lblPINbest
            // 
            resources.ApplyResources(this.lblPINbest, "lblPINbest");
            this.lblPINbest.Name = "lblPINbest";
            // 
            // txtPIN1
            // 
            resources.ApplyResources(this.txtPIN1, "txtPIN1");
            this.txtPIN1.Name = "txtPIN1";
            this.txtPIN1.UseSystemPasswordChar = true;
            // 
            // lblPIN
            // 
            resources.ApplyResources(this.lblPIN, "lblPIN");
            this.lblPIN.Name = "lblPIN";
            // 
            // txtNummer
            // 
            resources.ApplyResources(this.txtNummer, "txtNummer");
            this.txtNummer.Name = "txtNummer";
            // 
            // lblNummer
            // 
            resources.ApplyResources(this.lblNummer, "lblNummer");
            this.lblNummer.Name = "lblNummer";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // BenutzerDetailForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblGruppe);
            this.Controls.Add(this.cmbGroup);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtLastLogin);
            this.Controls.Add(this.lblLastLogin);
            this.Controls.Add(this.txtTstamp);
            this.Controls.Add(this.lblTstamp);
            this.Controls.Add(this.chkDisabled);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtPIN2);
            this.Controls.Add(this.lblPINbest);
            this.Controls.Add(this.txtPIN1);
            this.Controls.Add(this.lblPIN);
            this.Controls.Add(this.txtNummer);
            this.Controls.Add(this.lblNummer);
            this.Name = "BenutzerDetailForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
