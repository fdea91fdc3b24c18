using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Editor for one user group: its name and its rights, one tick per right. A null group
    /// creates a new one on save.
    /// </summary>
    public class BenutzergruppenDetailForm : Form
    {
        protected Benutzergruppe Benutzergruppe;

        /// <summary>Every right of a group: its settable yes/no properties.</summary>
        internal static readonly PropertyInfo[] Rechte = typeof(Benutzergruppe).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.PropertyType == typeof(bool) && p.CanWrite && p.GetSetMethod() != null).ToArray();

        private Label lblName;
        private TextBox txtName;
        private Label lblRechte;
        private CheckedListBox lstRechte;
        private Button btnSave;
        private Button btnCancel;
        private Button button1;
        private IContainer components = null;

        public BenutzergruppenDetailForm(Benutzergruppe Benutzergruppe)
        {
            InitializeComponent();
            this.Benutzergruppe = Benutzergruppe;

            foreach (var recht in Rechte)
                lstRechte.Items.Add(recht.Name, Benutzergruppe != null && (bool)recht.GetValue(Benutzergruppe));

            if (Benutzergruppe == null)
            {
                Text = _strings.BenutzergruppenDetailForm_CreateTitle;
                txtName.Text = "";
            }
            else
            {
                Text = string.Format(_strings.BenutzergruppenDetailForm_ExistingTitle, Benutzergruppe.Name);
                txtName.Text = Benutzergruppe.Name;
            }

            btnCancel.Click += (o, e) => Close();
            btnSave.Click += Speichern;
            Activated += (o, e) =>
            {
                Program.MainForm.ActiveForm = this;
            };
            Deactivate += (o, e) =>
            {
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };
            btnSave.Enabled = Program.CurrentUserGroup.BenutzergruppenSchreiben;
        }

        private void Speichern(object sender, EventArgs e)
        {
            if (Benutzergruppe == null)
            {
                Benutzergruppe = Benutzergruppe.Create(txtName.Text);
                // Create returns null when the user gave up after an error.
                if (Benutzergruppe == null) return;
            }
            Benutzergruppe.Name = txtName.Text;
            for (int i = 0; i < Rechte.Length; i++)
                Rechte[i].SetValue(Benutzergruppe, lstRechte.GetItemChecked(i));
            Benutzergruppe.Save();

            if (Program.MainForm.CurrentBenutzergruppenForm != null)
                Program.MainForm.CurrentBenutzergruppenForm.LoadBenutzergruppen();
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Benutzergruppen.html");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(BenutzergruppenDetailForm));
            lblName = new Label();
            txtName = new TextBox();
            lblRechte = new Label();
            lstRechte = new CheckedListBox();
            btnSave = new Button();
            btnCancel = new Button();
            button1 = new Button();
            SuspendLayout();

            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";

            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";

            resources.ApplyResources(lblRechte, "lblRechte");
            lblRechte.Name = "lblRechte";

            resources.ApplyResources(lstRechte, "lstRechte");
            lstRechte.CheckOnClick = true;
            lstRechte.MultiColumn = true;
            lstRechte.Name = "lstRechte";

            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.UseVisualStyleBackColor = true;

            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button1);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(lstRechte);
            Controls.Add(lblRechte);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Name = "BenutzergruppenDetailForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
