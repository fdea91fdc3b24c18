using System;
using System.ComponentModel;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Editor for one holiday: name, date and its two holiday types (which fees can be tied to).
    /// A null holiday creates a new one on save.
    /// </summary>
    public class FeiertagDetailForm : Form
    {
        protected Feiertag Feiertag;

        private Label lblName;
        private TextBox txtName;
        private Label lblDatum;
        private DateTimePicker dtpDatum;
        private CheckBox chkTyp1;
        private CheckBox chkTyp2;
        private Button btnSave;
        private Button btnCancel;
        private Button button1;
        private IContainer components = null;

        public FeiertagDetailForm(Feiertag Feiertag)
        {
            InitializeComponent();
            this.Feiertag = Feiertag;

            if (Feiertag == null)
            {
                Text = _strings.FeiertagDetailForm_CreateTitle;
                txtName.Text = "";
                dtpDatum.Value = DateTime.Today;
            }
            else
            {
                Text = string.Format(_strings.FeiertagDetailForm_ExistingTitle, Feiertag.Name);
                txtName.Text = Feiertag.Name;
                dtpDatum.Value = Feiertag.Date;
                chkTyp1.Checked = Feiertag.Typ1;
                chkTyp2.Checked = Feiertag.Typ2;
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
            btnSave.Enabled = Program.CurrentUserGroup.FeiertageSchreiben;
        }

        private void Speichern(object sender, EventArgs e)
        {
            if (Feiertag == null)
            {
                Feiertag.Create(txtName.Text, dtpDatum.Value.Date, chkTyp1.Checked, chkTyp2.Checked);
            }
            else
            {
                Feiertag.Name = txtName.Text;
                Feiertag.Date = dtpDatum.Value.Date;
                Feiertag.Typ1 = chkTyp1.Checked;
                Feiertag.Typ2 = chkTyp2.Checked;
                Feiertag.Save();
            }
            if (Program.MainForm.CurrentFeiertageForm != null)
                Program.MainForm.CurrentFeiertageForm.LoadFeiertage();
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Feiertage.html");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FeiertagDetailForm));
            lblName = new Label();
            txtName = new TextBox();
            lblDatum = new Label();
            dtpDatum = new DateTimePicker();
            chkTyp1 = new CheckBox();
            chkTyp2 = new CheckBox();
            btnSave = new Button();
            btnCancel = new Button();
            button1 = new Button();
            SuspendLayout();

            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";

            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";

            resources.ApplyResources(lblDatum, "lblDatum");
            lblDatum.Name = "lblDatum";

            resources.ApplyResources(dtpDatum, "dtpDatum");
            dtpDatum.Format = DateTimePickerFormat.Short;
            dtpDatum.Name = "dtpDatum";

            resources.ApplyResources(chkTyp1, "chkTyp1");
            chkTyp1.Name = "chkTyp1";
            chkTyp1.UseVisualStyleBackColor = true;

            resources.ApplyResources(chkTyp2, "chkTyp2");
            chkTyp2.Name = "chkTyp2";
            chkTyp2.UseVisualStyleBackColor = true;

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
            Controls.Add(chkTyp2);
            Controls.Add(chkTyp1);
            Controls.Add(dtpDatum);
            Controls.Add(lblDatum);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Name = "FeiertagDetailForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
