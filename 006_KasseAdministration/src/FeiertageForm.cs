/*
 * Lists stored holiday records in a grid and lets the user search, edit and delete them one by one
 * or all at once, or generate a year's holidays for Germany by region or for the Czech Republic.
 * When the form is shown it fills the grid and then the country list; a country change rebuilds
 * the region list that holiday generation reads. CreateFeiertage collects date/name pairs,
 * computing movable feasts from Easter Sunday, stores only the pairs not already present, and
 * reloads the grid. Each grid row keeps its record in Row.Tag, which the cell-click handler uses
 * to edit or delete. The form reports its active state to Program.MainForm and clears MainForm's
 * CurrentFeiertageForm reference on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    public class FeiertageForm : Form
    {
        private Label lblFind;
        private TextBox txtSearch;
        private Label lblFind2;
        private Button btnFind;
        private DataGridView dataGridView1;
        private Button btnCreate;
        private Label label1;
        /// <summary>
        /// Country selector; its index (0 Germany, 1 Czech Republic, as filled in the Shown
        /// handler) is passed unchanged to CreateFeiertage.
        /// </summary>
        private ComboBox comboBox1;
        private Label label2;
        private Label label3;
        /// <summary>
        /// Region selector; the selected text is compared verbatim with the region names in
        /// CreateFeiertage.
        /// </summary>
        private ComboBox comboBox2;
        private Label label4;
        /// <summary>
        /// Year used for generation, limited in InitializeComponent to 2024 through 2038.
        /// </summary>
        private NumericUpDown numericUpDown1;
        private Button AutoButton;
        private Button DeleteAllButton;

        /// <summary>
        /// Date/name pair collected in memory by CreateFeiertage before the missing ones are
        /// written through Feiertag.Create.
        /// </summary>
        protected struct Tag
        {
            public DateTime Date;
            public string Name;
        }
        /// <summary>
        /// Despite the column names, Filter fills colProdukte with the date, colName with the name,
        /// and colEinstellungen and colKunden with the Typ1 and Typ2 flags, in that cell order.
        /// </summary>
        private DataGridViewTextBoxColumn colProdukte;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colEinstellungen;
        private DataGridViewTextBoxColumn colKunden;
        private DataGridViewButtonColumn colEdit;
        private DataGridViewButtonColumn colDelete;
        private Button button1;
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because every handler below references controls it
        /// creates.
        /// </summary>
        public FeiertageForm()
        {
            InitializeComponent();
            FormClosed += (o, e) =>
            {
                Program.MainForm.CurrentFeiertageForm = null;
            };
            DeleteAllButton.Click += (o, e) =>
            {
                if (MessageBox.Show(Program.MainForm, _strings.FeiertageForm_DeleteVerification2, _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Records are deleted one at a time; the grid is then cleared directly rather
                    // than reloaded through Filter.
                    foreach (var el in Feiertag.Alle())
                        el.Value.Delete();
                    dataGridView1.Rows.Clear();
                }
            };
            // The grid is loaded before the country list is replaced. The designer's
            // resource-based items in comboBox1 are swapped for localized strings; setting
            // SelectedIndex also raises SelectedIndexChanged, so the region list is built by the
            // handler and then rebuilt by the explicit call.
            Shown += (o, e) =>
            {
                LoadFeiertage();
                comboBox1.Items.Clear();
                comboBox1.Items.Add(_strings.FeiertageForm_Deutschland);
                comboBox1.Items.Add(_strings.FeiertageForm_Tschechien);
                comboBox1.SelectedIndex = 0;
                SelectCountry();
            };
            btnFind.Click += (o, e) =>
            {
                Filter(txtSearch.Text);
            };
            // A click on the header gives RowIndex -1, so indexing Rows throws; that exception and
            // any other failure in this handler are swallowed by the empty catch.
            dataGridView1.CellContentClick += (sender, args) =>
            {
                try
                {
                    var currentCell = dataGridView1.Rows[args.RowIndex].Cells[args.ColumnIndex];
                    if (currentCell is DataGridViewButtonCell)
                    {
                        var currentRecord = dataGridView1.Rows[args.RowIndex].Tag as Feiertag;
                        // Buttons are told apart by their displayed text. A delete cell left empty
                        // for users without the delete right matches neither branch, so clicking
                        // it does nothing.
                        if (currentCell.Value.ToString() == _strings.GenericButton_Edit)
                        {
                            // The editor opens in the same MDI parent as this form; the grid is
                            // not refreshed here.
                            var form = new FeiertagDetailForm(dataGridView1.Rows[args.RowIndex].Tag as Feiertag);
                            form.MdiParent = MdiParent;
                            form.Show();
                        }
                        else if (currentCell.Value.ToString() == _strings.GenericButton_Delete)
                        {
                            if (MessageBox.Show(Program.MainForm, string.Format(_strings.FeiertageForm_DeleteVerification, currentRecord.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                currentRecord.Delete();
                                // Only the clicked row is removed, so the search filter and the
                                // order of the remaining rows stay as they are.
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
                // Only clears the reference if no other form has already claimed it in its own
                // Activated handler.
                if (Program.MainForm.ActiveForm == this)
                    Program.MainForm.ActiveForm = null;
            };

            comboBox1.SelectedIndexChanged += (o, e) =>
            {
                SelectCountry();
            };

            AutoButton.Click += (o, e) =>
            {
                // The year arrives as the NumericUpDown's decimal and is truncated to int inside
                // CreateFeiertage.
                CreateFeiertage(comboBox1.SelectedIndex, comboBox2.SelectedItem.ToString(), numericUpDown1.Value);
            };

            // Manual creation and automatic filling are both tied to the write right; delete-all
            // is tied to the delete right, which is also applied per row in Filter.
            btnCreate.Enabled = AutoButton.Enabled = Program.CurrentUserGroup.FeiertageSchreiben;
            DeleteAllButton.Enabled = Program.CurrentUserGroup.FeiertageLöschen;
        }

        /// <summary>
        /// A country of 0 builds German holidays, using region to choose the state-specific ones; 1
        /// builds a fixed Czech list that ignores region; any other value adds nothing but still
        /// reloads the grid.
        /// </summary>
        public void CreateFeiertage(int country, string region, decimal year)
        {
            var list = new List<Tag>();

            var y = new DateTime((int)year, 1, 1);
            // Movable feasts are offsets from Easter Sunday. For 2024 Easter is March 31, giving
            // Karfreitag March 29 (-2), Christi Himmelfahrt May 9 (+39), Pfingstmontag May 20
            // (+50) and Fronleichnam May 30 (+60).
            var east = GetOstersonntag((int)year);


            if (country == 0)
            {
                #region Deutschland            
                // Days added without a region check apply to every German region.
                list.Add(new Tag() { Date = y, Name = "Neujahr" });
      

                // Region conditions compare exact strings, so these must stay identical to the
                // entries SelectCountry adds, or the day is silently skipped.
                if (region == "Baden-Württemberg" || region == "Bayern - Augsburg" || region == "Bayern / katholisch" || region == "Bayern / evangelisch" ||
                    region == "Sachsen-Anhalt")
                    list.Add(new Tag() { Date = new DateTime((int)year, 1, 6), Name = "Heilige Drei Könige" });
                

                if (region == "Berlin" || region == "Mecklenburg-Vorpommern")
                    list.Add(new Tag() { Date = new DateTime((int)year, 3, 8), Name = "Internationaler Frauentag" });

                list.Add(new Tag() { Date = east.AddDays(-2), Name = "Karfreitag" });

                if (region == "Brandenburg")
                    list.Add(new Tag() { Date = east, Name = "Ostersonntag" });

                list.Add(new Tag() { Date = east.AddDays(1), Name = "Ostermontag" });
                list.Add(new Tag() { Date = east.AddDays(39), Name = "Christi Himmelfahrt" });


                if (region == "Brandenburg")
                    list.Add(new Tag() { Date = east.AddDays(49), Name = "Pfingstsonntag" });

                list.Add(new Tag() { Date = east.AddDays(50), Name = "Pfingstmontag" });

                if (region == "Baden-Württemberg" || region == "Bayern - Augsburg" || region == "Bayern / katholisch" || region == "Bayern / evangelisch" ||
                    region == "Hessen" || region == "Nordrhein-Westfalen" || region == "Rheinland-Pfalz" || region == "Saarland" || region == "Sachsen-Anhalt" ||
                    region == "Thüringen / katholisch")
                    list.Add(new Tag() { Date = east.AddDays(60), Name = "Fronleichnam" });

                list.Add(new Tag() { Date = new DateTime((int)year, 5, 1), Name = "Tag der Arbeit" });


                if (region == "Bayern - Augsburg")
                    list.Add(new Tag() { Date = new DateTime((int)year, 8, 8), Name = "Augsburger Friedensfest" });

                if (region == "Bayern - Augsburg" || region == "Bayern / katholisch" || region == "Saarland")
                    list.Add(new Tag() { Date = new DateTime((int)year, 8, 15), Name = "Mariä Himmelfahrt" });

                if (region == "Thüringen / katholisch" || region == "Thüringen / evangelisch")
                    list.Add(new Tag() { Date = new DateTime((int)year, 9, 20), Name = "Weltkindertag" });

                list.Add(new Tag() { Date = new DateTime((int)year, 10, 3), Name = "Tag der Deutschen Einheit" });

                if (region == "Brandenburg" || region == "Bremen" || region == "Hamburg" || region == "Mecklenburg-Vorpommern" || region == "Niedersachsen" || region == "Sachsen / katholisch" || region == "Sachsen / evangelisch" ||
                    region == "Sachsen-Anhalt" || region == "Schleswig-Holstein" || region == "Thüringen / katholisch" || region == "Thüringen / evangelisch")
                    list.Add(new Tag() { Date = new DateTime((int)year, 10, 31), Name = "Reformationstag" });

                if (region == "Baden-Württemberg" || region == "Bayern - Augsburg" || region == "Bayern / katholisch" || region == "Bayern / evangelisch" ||
                    region == "Nordrhein-Westfalen" || region == "Rheinland-Pfalz" || region == "Saarland")
                    list.Add(new Tag() { Date = new DateTime((int)year, 11, 1), Name = "Allerheiligen" });

                // Only the two Sachsen entries get this day, whose date varies from year to year
                // (see GetBussUndBettag).
                if (region == "Sachsen / katholisch" || region == "Sachsen / evangelisch")
                    list.Add(new Tag() { Date = GetBussUndBettag((int)year), Name = "Buß- und Bettag" });

                list.Add(new Tag() { Date = new DateTime((int)year, 12, 25), Name = "1. Weihnachtstag" });
                list.Add(new Tag() { Date = new DateTime((int)year, 12, 26), Name = "2. Weihnachtstag" });

                #endregion
            }
            else if (country == 1)
            {
                #region Tschechien
                // The Czech list uses only Easter-based Good Friday and Easter Monday; all other
                // dates are fixed.
                list.Add(new Tag() { Date = y, Name = "Den obnovy samostatného českého státu; Nový rok" });
                list.Add(new Tag() { Date = east.AddDays(-2), Name = "Velký pátek" });
                list.Add(new Tag() { Date = east.AddDays(1), Name = "Velikonoční pondělí" });
                list.Add(new Tag() { Date = new DateTime((int)year, 5, 1), Name = "Svátek práce" });
                list.Add(new Tag() { Date = new DateTime((int)year, 5, 8), Name = "Den vítězství" });
                list.Add(new Tag() { Date = new DateTime((int)year, 7, 5), Name = "Den slovanských věrozvěstů Cyrila a Metoděje" });
                list.Add(new Tag() { Date = new DateTime((int)year, 7, 6), Name = "Den upálení mistra Jana Husa" });
                list.Add(new Tag() { Date = new DateTime((int)year, 9, 28), Name = "Den české státnosti" });
                list.Add(new Tag() { Date = new DateTime((int)year, 10, 28), Name = "Den vzniku samostatného československého státu" });
                list.Add(new Tag() { Date = new DateTime((int)year, 11, 17), Name = "Den boje za svobodu a demokracii a Mezinárodní den studentstva" });
                list.Add(new Tag() { Date = new DateTime((int)year, 12, 24), Name = "Štědrý den" });
                list.Add(new Tag() { Date = new DateTime((int)year, 12, 25), Name = "1. svátek vánoční" });
                list.Add(new Tag() { Date = new DateTime((int)year, 12, 26), Name = "2. svátek vánoční" });
                #endregion
            }

            foreach (var g in list)
            {
                // Existence is checked on date and name together, so repeating a run for the same
                // year adds nothing, and a run for another region adds only its extra days. Both
                // boolean arguments to Create are passed as false.
                if (!Feiertag.Exists(g.Date, g.Name))
                    Feiertag.Create(g.Name, g.Date, false, false);
            }
            // Reloading also clears the search box, so the newly created entries are visible.
            LoadFeiertage();
        }

        /// <summary>
        /// Germany gets 20 region entries and the Czech Republic one localized nationwide entry.
        /// Index 0 is then selected, so AutoButton always reads a non-null SelectedItem for these
        /// two countries.
        /// </summary>
        public void SelectCountry()
        {
            comboBox2.Items.Clear();

            if (comboBox1.SelectedIndex == 0)
            {
                comboBox2.Items.Add("Baden-Württemberg");
                comboBox2.Items.Add("Bayern - Augsburg");
                comboBox2.Items.Add("Bayern / katholisch");
                comboBox2.Items.Add("Bayern / evangelisch");
                comboBox2.Items.Add("Berlin");
                comboBox2.Items.Add("Brandenburg");
                comboBox2.Items.Add("Bremen");
                comboBox2.Items.Add("Hamburg");
                comboBox2.Items.Add("Hessen");
                comboBox2.Items.Add("Mecklenburg-Vorpommern");
                comboBox2.Items.Add("Niedersachsen");
                comboBox2.Items.Add("Nordrhein-Westfalen");
                comboBox2.Items.Add("Rheinland-Pfalz");
                comboBox2.Items.Add("Saarland");
                comboBox2.Items.Add("Sachsen / katholisch");
                comboBox2.Items.Add("Sachsen / evangelisch");
                comboBox2.Items.Add("Sachsen-Anhalt");
                comboBox2.Items.Add("Schleswig-Holstein");
                comboBox2.Items.Add("Thüringen / katholisch");
                comboBox2.Items.Add("Thüringen / evangelisch");
            }
            else if (comboBox1.SelectedIndex == 1)
            {
                comboBox2.Items.Add(_strings.FeiertageForm_Landesweit);
            }

            comboBox2.SelectedIndex = 0;
        }

        /// <summary>
        /// Clearing the search text first keeps the box consistent with the unfiltered grid.
        /// </summary>
        public void LoadFeiertage()
        {
            txtSearch.Text = "";
            Filter("");
        }

        /// <summary>
        /// An empty or whitespace filter shows everything. Otherwise matching is case-insensitive
        /// against the name or the date's default string form (culture-dependent, including the
        /// time part), so typing a year matches every holiday of that year. The grid is hidden
        /// while rows are added, then shown again even after an error.
        /// </summary>
        public void Filter(string filterString)
        {
            dataGridView1.Rows.Clear();
            dataGridView1.Visible = false;

            try
            {
                foreach (var record in Feiertag.Alle())
                {
                    // Lets the UI process pending messages on each record while the grid is being
                    // filled.
                    Application.DoEvents();
                    if (string.IsNullOrWhiteSpace(filterString) || record.Value.Name.ToString().ToLower().Contains(filterString.ToLower()) || record.Value.Date.Date.ToString().ToLower().Contains(filterString.ToLower()))
                    {
                        var row = new DataGridViewRow();

                        var cell = new DataGridViewTextBoxCell();
                        cell.Value = record.Value.Date;
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = record.Value.Name;
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        // Typ1 and Typ2 are shown as check or cross symbols and are not editable
                        // in the grid.
                        cell.Value = record.Value.Typ1 ? "✅" : "❎";
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = record.Value.Typ2 ? "✅" : "❎";
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        var cell2 = new DataGridViewButtonCell();
                        cell2.Value = _strings.GenericButton_Edit;
                        row.Cells.Add(cell2);

                        cell2 = new DataGridViewButtonCell();
                        // Users without the delete right see an empty button, which the click
                        // handler ignores.
                        cell2.Value = Program.CurrentUserGroup.FeiertageLöschen ? _strings.GenericButton_Delete : "";
                        row.Cells.Add(cell2);

                        // The record is attached to the row so the click handler can edit or
                        // delete it without searching again.
                        row.Tag = record.Value;

                        dataGridView1.Rows.Add(row);
                    }
                }
                // Sorts by column index 1, the name column, not by date.
                dataGridView1.Sort(dataGridView1.Columns[1], ListSortDirection.Ascending);
            }
            catch
            {
                MessageBox.Show(this, _strings.BenutzergruppenForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            dataGridView1.Visible = true;
        }

        private void CreateFeiertag(object sender, EventArgs e)
        {
            var editForm = new FeiertagDetailForm(null);
            editForm.MdiParent = MdiParent;
            editForm.Show();
        }

        /// <summary>
        /// Computes the Gregorian Easter Sunday with the Gauss Easter formula. Tracing 2024:
        /// Säkulatszahl 20, Mondschaltung 24, Sonntagsschaltung -13, Mondparameter 10, Keim 4,
        /// Springzahl 0, Ergiebigkeit 25, Wochenrhythmus 3, Fastkorrektur 6, giving Ostertag 31 as
        /// a day counted from March 1.
        /// </summary>
        private DateTime GetOstersonntag(int jahr)
        {
            int Jahr = jahr;
            int Säkulatszahl = Jahr / 100;
            int Mondschaltung = 15 + (3 * Säkulatszahl + 3) / 4 - (8 * Säkulatszahl + 13) / 25;
            int Sonntagsschaltung = 2 - (3 * Säkulatszahl + 3) / 4;
            int Mondparameter = Jahr % 19;
            int Keim = (19 * Mondparameter + Mondschaltung) % 30;
            int Springzahl = (Keim + Mondparameter / 11) / 29;
            int Ergiebigkeit = 21 + Keim - Springzahl;
            int Wochenrhythmus = 7 - (Jahr + Jahr / 4 + Sonntagsschaltung) % 7;
            int Fastkorrektur = 7 - (Ergiebigkeit - Wochenrhythmus) % 7;
            int Ostertag = Ergiebigkeit + Fastkorrektur;
            // Despite its name, Monatstag ends up as the month: 3 for Ostertag up to 31, 4 above.
            // For example, Ostertag 35 gives 2 + 65 / 31 = 4.
            int Monatstag = 2 + (Ostertag + 30) / 31;

            // In April, 31 is subtracted to get the day of the month, so 35 becomes April 4; in
            // March, 3 / 4 is 0 and nothing changes.
            Ostertag -= 31 * (Monatstag / 4);

            return new DateTime( jahr, Monatstag, Ostertag);
        }

        /// <summary>
        /// The Wednesday on or before November 22. For 2024, November 22 is a Friday, so the result
        /// is November 20.
        /// </summary>
        internal DateTime GetBussUndBettag(int year)
        {
            return GetLastWeekday(new DateTime(year, 11, 22), DayOfWeek.Wednesday);
        }

        /// <summary>
        /// Returns the nearest date on or before startDate that falls on targetDayOfWeek, moving
        /// back 0 to 6 days. From a Monday looking for Wednesday: 3 - 1 - 7 = -5 days; from a
        /// Friday: 3 - 5 = -2 days.
        /// </summary>
        public static DateTime GetLastWeekday(DateTime startDate, DayOfWeek targetDayOfWeek)
        {
            var temp = startDate.DayOfWeek;
            if (temp == targetDayOfWeek)
                return startDate;

            var difference = 0;
            if (temp < targetDayOfWeek)
                difference = (int)targetDayOfWeek - (int)temp - 7;
            else if (temp>targetDayOfWeek)
                difference = (int)targetDayOfWeek - (int)temp;
            return startDate.AddDays(difference);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the help page for this form through the main form, using a relative help path.
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Stammdaten/Feiertage.html");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and their texts from the form's resources. The six grid columns are
        /// date, name, two flag columns, edit and delete, which is the cell order Filter creates.
        /// The comboBox1 items set here are replaced when the form is shown.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FeiertageForm));
            var rowsStyle = new DataGridViewCellStyle();
            var dateStyle = new DataGridViewCellStyle();
            var nameStyle = new DataGridViewCellStyle();
            var typ1Style = new DataGridViewCellStyle();
            var typ2Style = new DataGridViewCellStyle();
            var editStyle = new DataGridViewCellStyle();
            var deleteStyle = new DataGridViewCellStyle();
            lblFind = new Label();
            txtSearch = new TextBox();
            lblFind2 = new Label();
            btnFind = new Button();
            dataGridView1 = new DataGridView();
            colProdukte = new DataGridViewTextBoxColumn();
            colName = new DataGridViewTextBoxColumn();
            colEinstellungen = new DataGridViewTextBoxColumn();
            colKunden = new DataGridViewTextBoxColumn();
            colEdit = new DataGridViewButtonColumn();
            colDelete = new DataGridViewButtonColumn();
            btnCreate = new Button();
            label1 = new Label();
            comboBox1 = new ComboBox();
            label2 = new Label();
            label3 = new Label();
            comboBox2 = new ComboBox();
            label4 = new Label();
            numericUpDown1 = new NumericUpDown();
            AutoButton = new Button();
            DeleteAllButton = new Button();
            button1 = new Button();
            ((ISupportInitialize)dataGridView1).BeginInit();
            ((ISupportInitialize)numericUpDown1).BeginInit();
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
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colProdukte, colName, colEinstellungen, colKunden, colEdit, colDelete });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            rowsStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridView1.RowsDefaultCellStyle = rowsStyle;

            colProdukte.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dateStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dateStyle.Format = "d";
            dateStyle.NullValue = null;
            colProdukte.DefaultCellStyle = dateStyle;
            resources.ApplyResources(colProdukte, "colProdukte");
            colProdukte.Name = "colProdukte";
            colProdukte.ReadOnly = true;

            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colName.DefaultCellStyle = nameStyle;
            resources.ApplyResources(colName, "colName");
            colName.Name = "colName";
            colName.ReadOnly = true;

            colEinstellungen.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            typ1Style.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colEinstellungen.DefaultCellStyle = typ1Style;
            resources.ApplyResources(colEinstellungen, "colEinstellungen");
            colEinstellungen.Name = "colEinstellungen";
            colEinstellungen.ReadOnly = true;

            colKunden.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            typ2Style.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colKunden.DefaultCellStyle = typ2Style;
            resources.ApplyResources(colKunden, "colKunden");
            colKunden.Name = "colKunden";
            colKunden.ReadOnly = true;

            editStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            editStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colEdit.DefaultCellStyle = editStyle;
            resources.ApplyResources(colEdit, "colEdit");
            colEdit.Name = "colEdit";
            colEdit.ReadOnly = true;

            deleteStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            deleteStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            colDelete.DefaultCellStyle = deleteStyle;
            resources.ApplyResources(colDelete, "colDelete");
            colDelete.Name = "colDelete";
            colDelete.ReadOnly = true;

            resources.ApplyResources(btnCreate, "btnCreate");
            btnCreate.Name = "btnCreate";
            btnCreate.UseVisualStyleBackColor = true;
            btnCreate.Click += CreateFeiertag;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(comboBox1, "comboBox1");
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { resources.GetString("comboBox1.Items"), resources.GetString("comboBox1.Items1") });
            comboBox1.Name = "comboBox1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(comboBox2, "comboBox2");
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.FormattingEnabled = true;
            comboBox2.Name = "comboBox2";

            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            resources.ApplyResources(numericUpDown1, "numericUpDown1");
            numericUpDown1.Maximum = 2038;
            numericUpDown1.Minimum = 2024;
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Value = 2024;

            resources.ApplyResources(AutoButton, "AutoButton");
            AutoButton.Name = "AutoButton";
            AutoButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(DeleteAllButton, "DeleteAllButton");
            DeleteAllButton.Name = "DeleteAllButton";
            DeleteAllButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(button1);
            Controls.Add(DeleteAllButton);
            Controls.Add(AutoButton);
            Controls.Add(numericUpDown1);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(comboBox2);
            Controls.Add(label2);
            Controls.Add(comboBox1);
            Controls.Add(label1);
            Controls.Add(btnCreate);
            Controls.Add(dataGridView1);
            Controls.Add(btnFind);
            Controls.Add(lblFind2);
            Controls.Add(txtSearch);
            Controls.Add(lblFind);
            Name = "FeiertageForm";
            ShowIcon = false;
            ((ISupportInitialize)dataGridView1).EndInit();
            ((ISupportInitialize)numericUpDown1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
