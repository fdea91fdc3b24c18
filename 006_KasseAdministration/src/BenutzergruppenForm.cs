/*
 * A Windows Forms MDI child that lists user groups in a grid and opens detail forms to create or
 * edit them. When the form is shown, LoadBenutzergruppen clears the search box and calls Filter
 * with an empty string, so every group is listed. The Find button calls Filter with the typed
 * text. Each row keeps its Benutzergruppe in Tag, and the click handler tells the edit and delete
 * buttons apart by their caption text. The form records itself as Program.MainForm.ActiveForm
 * while active and clears the main form's CurrentBenutzergruppenForm reference on close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    public class BenutzergruppenForm : Form
    {
        private Label lblFind;
        private TextBox txtSearch;
        private Label lblFind2;
        private Button btnFind;
        private DataGridView dataGridView1;
        private Button btnCreate;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewButtonColumn colEdit;
        private DataGridViewButtonColumn colDelete;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public BenutzergruppenForm()
        {
            InitializeComponent();

            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentBenutzergruppenForm = null;
            };

            Shown += (o, e) =>
            {
                LoadBenutzergruppen();
            };

            btnFind.Click += (o, e) =>
            {
                Filter(txtSearch.Text);
            };
            dataGridView1.CellContentClick += (object sender, DataGridViewCellEventArgs args) =>
            {
                try
                {
                    // A header click gives RowIndex -1, and Rows[-1] throws. The empty catch below
                    // swallows that and any other failure, including one from Delete.
                    DataGridViewCell cell = dataGridView1.Rows[args.RowIndex].Cells[args.ColumnIndex];
                    if (cell is DataGridViewButtonCell)
                    {
                        Benutzergruppe benutzergruppe = dataGridView1.Rows[args.RowIndex].Tag as Benutzergruppe;

                        // An empty delete caption matches neither branch, so clicking that cell
                        // does nothing.
                        if (cell.Value.ToString() == _strings.GenericButton_Edit)
                        {
                            var form = new BenutzergruppenDetailForm(dataGridView1.Rows[args.RowIndex].Tag as Benutzergruppe);
                            form.MdiParent = MdiParent;
                            form.Show();
                        }
                        else if (cell.Value.ToString() == _strings.GenericButton_Delete)
                        {
                            if (MessageBox.Show(Program.MainForm, string.Format(_strings.BenutzergruppenForm_DeleteVerification, benutzergruppe.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // The database delete runs before the row is removed, so if Delete
                                // throws, the row stays in the grid.
                                benutzergruppe.Delete();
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
                // Clears the reference only if it still points here, leaving one set by another
                // form untouched.
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };
            // Evaluated once at construction from the current user's group rights.
            btnCreate.Enabled = Program.CurrentUserGroup.BenutzergruppenSchreiben;
        }
        public void LoadBenutzergruppen()
        {
            txtSearch.Text = "";
            Filter("");
        }
        public void Filter(string filterString)
        {
            // Each call rebuilds the grid from Benutzergruppe.Alle(), with the grid hidden while
            // rows are added.
            dataGridView1.Rows.Clear();
            dataGridView1.Visible = false;
            try
            {
                foreach (var benutzergruppe in Benutzergruppe.Alle())
                {
                    // DoEvents lets queued UI events, such as clicks, run between rows while the
                    // grid is being filled.
                    Application.DoEvents();
                    // Both sides are lowercased: the filter "kas" matches "Kassierer". A blank or
                    // whitespace-only filter lists every group.
                    if (string.IsNullOrWhiteSpace(filterString) || benutzergruppe.Value.Name.ToString().ToLower().Contains(filterString.ToLower()))
                    {
                        var r = new DataGridViewRow();

                        var cell = new DataGridViewTextBoxCell();
                        cell.Value = benutzergruppe.Value.Name;
                        r.Cells.Add(cell);
                        cell.ReadOnly = true;

                        var cellE = new DataGridViewButtonCell();
                        cellE.Value = _strings.GenericButton_Edit;
                        r.Cells.Add(cellE);

                        var cellD = new DataGridViewButtonCell();
                        // Users without delete rights get a button with an empty caption rather
                        // than no button.
                        cellD.Value = Program.CurrentUserGroup.BenutzergruppenLöschen ? _strings.GenericButton_Delete : "";
                        r.Cells.Add(cellD);
                        // The click handler reads this Tag back to find the group to edit or
                        // delete.
                        r.Tag = benutzergruppe.Value;

                        dataGridView1.Rows.Add(r);
                    }
                }
                // Sorts descending by the name column, so "Z…" comes before "A…".
                dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Descending);
            }
            catch
            {
                // Rows added before the failure stay in the grid, and the line below makes it
                // visible again.
                MessageBox.Show(this, _strings.BenutzergruppenForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            dataGridView1.Visible = true;
        }

        private void CreateGroup(object sender, EventArgs e)
        {
            // Passes null instead of an existing group and opens the form under the same MDI
            // parent as this one.
            var form = new BenutzergruppenDetailForm(null);
            form.MdiParent = MdiParent;
            form.Show();
        }

        private void button2_Click(object sender, EventArgs e)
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
            var resources = new ComponentResourceManager(typeof(BenutzergruppenForm));
            var rowsCellStyle = new DataGridViewCellStyle();
            var nameCellStyle = new DataGridViewCellStyle();
            var editCellStyle = new DataGridViewCellStyle();
            var deleteCellStyle = new DataGridViewCellStyle();
            lblFind = new Label();
            txtSearch = new TextBox();
            lblFind2 = new Label();
            btnFind = new Button();
            dataGridView1 = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colEdit = new DataGridViewButtonColumn();
            colDelete = new DataGridViewButtonColumn();
            btnCreate = new Button();
            button1 = new Button();
            button2 = new Button();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();

            resources.ApplyResources(lblFind, "lblFind");
            lblFind.Name = "lblFind";

            resources.ApplyResources(txtSearch, "txtSearch");
            txtSearch.Name = "txtSearch";

            resources.ApplyResources(lblFind2, "lblFind2");
            lblFind2.Name = "lblFind2";

            resources.ApplyResources(btnFind, "btnFind");
            btnFind.Name = "btnFind";
            btnFind.UseVisualStyleBackColor = true;

            resources.ApplyResources(dataGridView1, "dataGridView1");
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colName, colEdit, colDelete });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridView1.RowsDefaultCellStyle = rowsCellStyle;

            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            colName.DefaultCellStyle = nameCellStyle;
            resources.ApplyResources(colName, "colName");
            colName.Name = "colName";
            colName.ReadOnly = true;

            editCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            editCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            colEdit.DefaultCellStyle = editCellStyle;
            resources.ApplyResources(colEdit, "colEdit");
            colEdit.Name = "colEdit";
            colEdit.ReadOnly = true;

            deleteCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            deleteCellStyle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            colDelete.DefaultCellStyle = deleteCellStyle;
            resources.ApplyResources(colDelete, "colDelete");
            colDelete.Name = "colDelete";
            colDelete.ReadOnly = true;

            resources.ApplyResources(btnCreate, "btnCreate");
            btnCreate.Name = "btnCreate";
            btnCreate.UseVisualStyleBackColor = true;
            btnCreate.Click += new EventHandler(CreateGroup);

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;

            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(btnCreate);
            Controls.Add(dataGridView1);
            Controls.Add(btnFind);
            Controls.Add(lblFind2);
            Controls.Add(txtSearch);
            Controls.Add(lblFind);
            Name = "BenutzergruppenForm";
            ShowIcon = false;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
