using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// List of the extended concrete recipes with search; edit opens ExtendedBetonEditForm, delete asks
    /// first and removes the recipe's ingredients with it.
    /// </summary>
    public class ExtendedBetonForm : Form
    {
        private Label lblFind;
        private TextBox txtSearch;
        private Button btnFind;
        private DataGridView dataGridView1;
        private Button btnCreate;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colWeight;
        private DataGridViewTextBoxColumn colMixtime;
        private DataGridViewTextBoxColumn colAdditive;
        private DataGridViewButtonColumn colEdit;
        private DataGridViewButtonColumn colDelete;
        private Button button1;
        private IContainer components = null;

        public ExtendedBetonForm()
        {
            InitializeComponent();

            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentExtendedBetonForm = null;
            };

            Shown += (o, e) =>
            {
                LoadBeton();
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
                        ExtendedBeton beton = dataGridView1.Rows[args.RowIndex].Tag as ExtendedBeton;

                        if (cell.Value.ToString() == _strings.GenericButton_Edit)
                        {
                            var form = new ExtendedBetonEditForm(beton);
                            form.MdiParent = MdiParent;
                            form.Show();
                        }
                        else if (cell.Value.ToString() == _strings.GenericButton_Delete)
                        {
                            if (MessageBox.Show(Program.MainForm, string.Format(_strings.BetonForm_DeleteVerification, beton.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                foreach (var zutat in ExtendedBetonComponent.NachRezept((Guid)beton.Id))
                                    zutat.Value.Delete();
                                beton.Delete();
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
            btnCreate.Enabled = Program.CurrentUserGroup.BetonsortenSchreiben;
        }

        public void LoadBeton()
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
                foreach (var beton in ExtendedBeton.Alle(true))
                {
                    Application.DoEvents();
                    if (string.IsNullOrWhiteSpace(filterString) || beton.Value.Name.ToLower().Contains(filterString.ToLower()))
                    {
                        var r = new DataGridViewRow();

                        var cell = new DataGridViewTextBoxCell();
                        cell.Value = beton.Value.Name;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = (beton.Value.Weight / 10m).ToString("N1") + " kg";
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = beton.Value.Mixtime + " s";
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = beton.Value.Additive_forced ? _strings.GenericBoolValue_True : _strings.GenericBoolValue_False;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        var cellE = new DataGridViewButtonCell();
                        cellE.Value = _strings.GenericButton_Edit;
                        r.Cells.Add(cellE);

                        var cellD = new DataGridViewButtonCell();
                        cellD.Value = Program.CurrentUserGroup.BetonsortenLöschen ? _strings.GenericButton_Delete : "";
                        r.Cells.Add(cellD);
                        r.Tag = beton.Value;

                        dataGridView1.Rows.Add(r);
                    }
                }
                dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Ascending);
            }
            catch
            {
                MessageBox.Show(this, _strings.BetonForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            dataGridView1.Visible = true;
        }

        private void CreateBeton(object sender, EventArgs e)
        {
            var form = new ExtendedBetonEditForm();
            form.MdiParent = MdiParent;
            form.Show();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Rezepturen/Betonsorten-erweitert.html");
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
            var resources = new ComponentResourceManager(typeof(ExtendedBetonForm));
            var rowsCellStyle = new DataGridViewCellStyle();
            var buttonCellStyle = new DataGridViewCellStyle();
            lblFind = new Label();
            txtSearch = new TextBox();
            btnFind = new Button();
            dataGridView1 = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colWeight = new DataGridViewTextBoxColumn();
            colMixtime = new DataGridViewTextBoxColumn();
            colAdditive = new DataGridViewTextBoxColumn();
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
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colName, colWeight, colMixtime, colAdditive, colEdit, colDelete });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridView1.RowsDefaultCellStyle = rowsCellStyle;

            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(colName, "colName");
            colName.Name = "colName";
            colName.ReadOnly = true;

            colWeight.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colWeight, "colWeight");
            colWeight.Name = "colWeight";
            colWeight.ReadOnly = true;

            colMixtime.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colMixtime, "colMixtime");
            colMixtime.Name = "colMixtime";
            colMixtime.ReadOnly = true;

            colAdditive.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(colAdditive, "colAdditive");
            colAdditive.Name = "colAdditive";
            colAdditive.ReadOnly = true;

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
            btnCreate.Click += new EventHandler(CreateBeton);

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
            Name = "ExtendedBetonForm";
            ShowIcon = false;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
