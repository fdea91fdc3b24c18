using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// List of the users with search; edit opens BenutzerDetailForm, delete asks first.
    /// </summary>
    public class BenutzerForm : Form
    {
        private Label lblFind;
        private TextBox txtSearch;
        private Button btnFind;
        private DataGridView dataGridView1;
        private Button btnCreate;
        private DataGridViewTextBoxColumn colNummer;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colGruppe;
        private DataGridViewTextBoxColumn colDisabled;
        private DataGridViewButtonColumn colEdit;
        private DataGridViewButtonColumn colDelete;
        private Button button2;
        private IContainer components = null;

        public BenutzerForm()
        {
            InitializeComponent();

            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentBenutzerForm = null;
            };

            Shown += (o, e) =>
            {
                LoadBenutzer();
            };

            btnFind.Click += (o, e) =>
            {
                Filter(txtSearch.Text);
            };
            dataGridView1.CellContentClick += (object sender, DataGridViewCellEventArgs args) =>
            {
                // A header click gives RowIndex -1; the row indexer throws and the catch ends it.
                try
                {
                    DataGridViewCell cell = dataGridView1.Rows[args.RowIndex].Cells[args.ColumnIndex];
                    if (cell is DataGridViewButtonCell)
                    {
                        Benutzer benutzer = dataGridView1.Rows[args.RowIndex].Tag as Benutzer;

                        if (cell.Value.ToString() == _strings.GenericButton_Edit)
                        {
                            var form = new BenutzerDetailForm(benutzer);
                            form.MdiParent = MdiParent;
                            form.Show();
                        }
                        else if (cell.Value.ToString() == _strings.GenericButton_Delete)
                        {
                            if (MessageBox.Show(Program.MainForm, string.Format(_strings.BenutzerForm_DeleteVerification, benutzer.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                benutzer.Delete();
                                dataGridView1.Rows.RemoveAt(args.RowIndex);
                            }
                        }
                    }
                }
                catch { }
            };
            Activated += (o, e) =>
            {
                Program.MainForm.ActiveForm = this;
            };
            Deactivate += (o, e) =>
            {
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };
            btnCreate.Enabled = Program.CurrentUserGroup.BenutzerSchreiben;
        }

        public void LoadBenutzer()
        {
            txtSearch.Text = "";
            Filter("");
        }

        public void Filter(string filterString)
        {
            dataGridView1.Rows.Clear();
            dataGridView1.Visible = false;
            try
            {
                foreach (var benutzer in Benutzer.Alle(true))
                {
                    Application.DoEvents();
                    // Case-insensitive match on number or name; an empty filter lists everyone.
                    if (string.IsNullOrWhiteSpace(filterString) || benutzer.Value.Name.ToLower().Contains(filterString.ToLower()) || benutzer.Value.Nummer.Contains(filterString))
                    {
                        var r = new DataGridViewRow();

                        var cell = new DataGridViewTextBoxCell();
                        cell.Value = benutzer.Value.Nummer;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = benutzer.Value.Name;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = benutzer.Value.Benutzergruppe?.Name;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = benutzer.Value.Disabled ? _strings.GenericBoolValue_True : _strings.GenericBoolValue_False;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        var cellE = new DataGridViewButtonCell();
                        cellE.Value = _strings.GenericButton_Edit;
                        r.Cells.Add(cellE);

                        var cellD = new DataGridViewButtonCell();
                        cellD.Value = Program.CurrentUserGroup.BenutzerLöschen ? _strings.GenericButton_Delete : "";
                        r.Cells.Add(cellD);
                        r.Tag = benutzer.Value;

                        dataGridView1.Rows.Add(r);
                    }
                }
                dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Ascending);
            }
            catch
            {
                MessageBox.Show(this, _strings.BenutzerForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            dataGridView1.Visible = true;
        }

        private void CreateBenutzer(object sender, EventArgs e)
        {
            var form = new BenutzerDetailForm(null);
            form.MdiParent = MdiParent;
            form.Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Benutzer.html");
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
            var resources = new ComponentResourceManager(typeof(BenutzerForm));
            var rowsCellStyle = new DataGridViewCellStyle();
            var buttonCellStyle = new DataGridViewCellStyle();
            lblFind = new Label();
            txtSearch = new TextBox();
            btnFind = new Button();
            dataGridView1 = new DataGridView();
            colNummer = new DataGridViewTextBoxColumn();
            colName = new DataGridViewTextBoxColumn();
            colGruppe = new DataGridViewTextBoxColumn();
            colDisabled = new DataGridViewTextBoxColumn();
            colEdit = new DataGridViewButtonColumn();
            colDelete = new DataGridViewButtonColumn();
            btnCreate = new Button();
            button2 = new Button();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();

            resources.ApplyResources(lblFind, "lblFind");
            lblFind.Name = "lblFind";

            resources.ApplyResources(txtSearch, "txtSearch");
            txtSearch.Name = "txtSearch";

            resources.ApplyResources(btnFind, "btnFind");
            btnFind.Name = "btnFind";
            btnFind.UseVisualStyleBackColor = true;

            resources.ApplyResources(dataGridView1, "dataGridView1");
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colNummer, colName, colGruppe, colDisabled, colEdit, colDelete });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridView1.RowsDefaultCellStyle = rowsCellStyle;

            colNummer.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colNummer, "colNummer");
            colNummer.Name = "colNummer";
            colNummer.ReadOnly = true;

            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(colName, "colName");
            colName.Name = "colName";
            colName.ReadOnly = true;

            colGruppe.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colGruppe, "colGruppe");
            colGruppe.Name = "colGruppe";
            colGruppe.ReadOnly = true;

            colDisabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colDisabled, "colDisabled");
            colDisabled.Name = "colDisabled";
            colDisabled.ReadOnly = true;

            buttonCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colEdit.DefaultCellStyle = buttonCellStyle;
            resources.ApplyResources(colEdit, "colEdit");
            colEdit.Name = "colEdit";
            colEdit.ReadOnly = true;

            colDelete.DefaultCellStyle = buttonCellStyle;
            resources.ApplyResources(colDelete, "colDelete");
            colDelete.Name = "colDelete";
            colDelete.ReadOnly = true;

            resources.ApplyResources(btnCreate, "btnCreate");
            btnCreate.Name = "btnCreate";
            btnCreate.UseVisualStyleBackColor = true;
            btnCreate.Click += new EventHandler(CreateBenutzer);

            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button2);
            Controls.Add(btnCreate);
            Controls.Add(dataGridView1);
            Controls.Add(btnFind);
            Controls.Add(txtSearch);
            Controls.Add(lblFind);
            Name = "BenutzerForm";
            ShowIcon = false;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
