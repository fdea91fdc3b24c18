using System;
using System.ComponentModel;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Dialog for one ingredient of an extended recipe: the component, its amount in kg per m³
    /// and whether it is dosed separately. OK only closes once a component is chosen.
    /// </summary>
    public class ExtendedBetonZutatForm : Form
    {
        public Komponente komponente { get; private set; }
        public decimal Amount { get; private set; }
        public bool Seperate { get; private set; }

        private Label lblKomponente;
        private ComboBox cmbKomponente;
        private Label lblMenge;
        private NumericUpDown numMenge;
        private Label lblMengeUnit;
        private CheckBox chkSeperate;
        private Button btnOk;
        private Button btnCancel;
        private IContainer components = null;

        public ExtendedBetonZutatForm() : this(null, 0m, false)
        {
        }

        public ExtendedBetonZutatForm(Komponente komponente, decimal amount, bool seperate)
        {
            InitializeComponent();

            foreach (var k in Komponente.All())
            {
                cmbKomponente.Items.Add(new AnlagenKonfigurationForm.KomponenteItem { Name = k.Value.Name, Komponente = k.Value });
                if (komponente != null && k.Value.Id == komponente.Id)
                    cmbKomponente.SelectedIndex = cmbKomponente.Items.Count - 1;
            }
            numMenge.Value = Math.Min(Math.Max(amount, numMenge.Minimum), numMenge.Maximum);
            chkSeperate.Checked = seperate;

            btnOk.Click += (o, e) =>
            {
                if (cmbKomponente.SelectedItem == null) return;
                this.komponente = ((AnlagenKonfigurationForm.KomponenteItem)cmbKomponente.SelectedItem).Komponente;
                Amount = numMenge.Value;
                Seperate = chkSeperate.Checked;
                DialogResult = DialogResult.OK;
                Close();
            };
            btnCancel.Click += (o, e) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ExtendedBetonZutatForm));
            lblKomponente = new Label();
            cmbKomponente = new ComboBox();
            lblMenge = new Label();
            numMenge = new NumericUpDown();
            lblMengeUnit = new Label();
            chkSeperate = new CheckBox();
            btnOk = new Button();
            btnCancel = new Button();
            ((ISupportInitialize)numMenge).BeginInit();
            SuspendLayout();

            resources.ApplyResources(lblKomponente, "lblKomponente");
            lblKomponente.Name = "lblKomponente";

            resources.ApplyResources(cmbKomponente, "cmbKomponente");
            cmbKomponente.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbKomponente.Name = "cmbKomponente";

            resources.ApplyResources(lblMenge, "lblMenge");
            lblMenge.Name = "lblMenge";

            resources.ApplyResources(numMenge, "numMenge");
            numMenge.DecimalPlaces = 1;
            numMenge.Maximum = 5000;
            numMenge.Name = "numMenge";

            resources.ApplyResources(lblMengeUnit, "lblMengeUnit");
            lblMengeUnit.Name = "lblMengeUnit";

            resources.ApplyResources(chkSeperate, "chkSeperate");
            chkSeperate.Name = "chkSeperate";
            chkSeperate.UseVisualStyleBackColor = true;

            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;

            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(chkSeperate);
            Controls.Add(lblMengeUnit);
            Controls.Add(numMenge);
            Controls.Add(lblMenge);
            Controls.Add(cmbKomponente);
            Controls.Add(lblKomponente);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExtendedBetonZutatForm";
            ShowIcon = false;
            ((ISupportInitialize)numMenge).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
