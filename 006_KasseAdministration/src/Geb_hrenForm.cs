using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// List of the fees with search; edit opens GebührenDetailForm, delete asks first.
    /// </summary>
    public class GebührenForm : Form
    {
        private Label lblFind;
        private TextBox txtSearch;
        private Button btnFind;
        private DataGridView dataGridView1;
        private Button btnCreate;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colPercentage;
        private DataGridViewTextBoxColumn colFixedPrice;
        private DataGridViewTextBoxColumn colOptional;
        private DataGridViewButtonColumn colEdit;
        private DataGridViewButtonColumn colDelete;
        private Button button1;
        private IContainer components = null;

        public GebührenForm()
        {
            InitializeComponent();

            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentGebührenForm = null;
            };

            Shown += (o, e) =>
            {
                LoadGebühren();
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
                        Gebühren gebühr = dataGridView1.Rows[args.RowIndex].Tag as Gebühren;

                        if (cell.Value.ToString() == _strings.GenericButton_Edit)
                        {
                            var form = new GebührenDetailForm(gebühr);
                            form.MdiParent = MdiParent;
                            form.Show();
                        }
                        else if (cell.Value.ToString() == _strings.GenericButton_Delete)
                        {
                            if (MessageBox.Show(Program.MainForm, string.Format(_strings.GebührenForm_DeleteVerification, gebühr.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                gebühr.Delete();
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
            btnCreate.Enabled = Program.CurrentUserGroup.GebührenSchreiben;
        }

        public void LoadGebühren()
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
                foreach (var gebühr in Gebühren.All(true))
                {
                    Application.DoEvents();
                    if (string.IsNullOrWhiteSpace(filterString) || gebühr.Value.Name.ToLower().Contains(filterString.ToLower()))
                    {
                        var r = new DataGridViewRow();

                        var cell = new DataGridViewTextBoxCell();
                        cell.Value = gebühr.Value.Name;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = gebühr.Value.Percentage.ToString("N2") + " %";
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = gebühr.Value.FixedPrice.ToString("N2");
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = gebühr.Value.Optional ? _strings.GenericBoolValue_True : _strings.GenericBoolValue_False;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        var cellE = new DataGridViewButtonCell();
                        cellE.Value = _strings.GenericButton_Edit;
                        r.Cells.Add(cellE);

                        var cellD = new DataGridViewButtonCell();
                        cellD.Value = Program.CurrentUserGroup.GebührenLöschen ? _strings.GenericButton_Delete : "";
                        r.Cells.Add(cellD);
                        r.Tag = gebühr.Value;

                        dataGridView1.Rows.Add(r);
                    }
                }
                dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Ascending);
            }
            catch
            {
                MessageBox.Show(this, _strings.BenutzergruppenForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            dataGridView1.Visible = true;
        }

        private void CreateGebühr(object sender, EventArgs e)
        {
            var form = new GebührenDetailForm(null);
            form.MdiParent = MdiParent;
            form.Show();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Gebuehren.html");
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
            var resources = new ComponentResourceManager(typeof(GebührenForm));
            var rowsCellStyle = new DataGridViewCellStyle();
            var buttonCellStyle = new DataGridViewCellStyle();
            lblFind = new Label();
            txtSearch = new TextBox();
            btnFind = new Button();
            dataGridView1 = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colPercentage = new DataGridViewTextBoxColumn();
            colFixedPrice = new DataGridViewTextBoxColumn();
            colOptional = new DataGridViewTextBoxColumn();
            colEdit = new DataGridViewButtonColumn();
            colDelete = new DataGridViewButtonColumn();
            btnCreate = new Button();
            button1 = new Button();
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
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colName, colPercentage, colFixedPrice, colOptional, colEdit, colDelete });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridView1.RowsDefaultCellStyle = rowsCellStyle;

            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(colName, "colName");
            colName.Name = "colName";
            colName.ReadOnly = true;

            colPercentage.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colPercentage, "colPercentage");
            colPercentage.Name = "colPercentage";
            colPercentage.ReadOnly = true;

            colFixedPrice.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colFixedPrice, "colFixedPrice");
            colFixedPrice.Name = "colFixedPrice";
            colFixedPrice.ReadOnly = true;

            colOptional.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colOptional, "colOptional");
            colOptional.Name = "colOptional";
            colOptional.ReadOnly = true;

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
            btnCreate.Click += new EventHandler(CreateGebühr);

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button1);
            Controls.Add(btnCreate);
            Controls.Add(dataGridView1);
            Controls.Add(btnFind);
            Controls.Add(txtSearch);
            Controls.Add(lblFind);
            Name = "GebührenForm";
            ShowIcon = false;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
