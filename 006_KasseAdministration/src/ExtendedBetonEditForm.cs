/*
 * Edits one extended concrete recipe in a two-tab window: ingredient rows, classification settings
 * and free-text properties, written back to the local database on save. Both constructors defer
 * loading to the Shown event. The editing constructor first checks a static registry so that a
 * stored recipe has at most one open edit window, then fills the controls from the record and its
 * component rows. Ingredients are held twice, as Zutat objects in the Zutaten list and as grid
 * rows tagged with the same objects, and each add, edit, delete or move keeps both in the same
 * order. Apply recomputes the displayed totals after changes, and Save writes the record, replaces
 * all its component rows in list order, refreshes the main form's list and closes.
 */
using static Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace KasseAdministration
{
    public class ExtendedBetonEditForm : Form
    {
        /// <summary>
        /// The record being edited; null for a new recipe until Save creates it, which is how Save
        /// chooses between Create and updating the existing fields.
        /// </summary>
        protected Valnezo.LocalDatabase.Tables.ExtendedBeton Beton;

        /// <summary>
        /// Registry of open edit windows keyed by recipe Id, shared by all instances; only the
        /// editing constructor adds to it, and the entry is removed again when that window closes.
        /// </summary>
        protected static Dictionary<Guid?, ExtendedBetonEditForm> betonEditFenster = new Dictionary<Guid?, ExtendedBetonEditForm>();

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDiscard;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView ZutatenDataGrid;
        private System.Windows.Forms.CheckBox chkAdditiveForced;
        private System.Windows.Forms.Label lblTotalWeightValue;
        private System.Windows.Forms.Label lblTotalWeight;
        private System.Windows.Forms.Label lblTotalVolumeValue;
        private System.Windows.Forms.Label lblTotalVolume;
        private System.Windows.Forms.Label lblMischzeitUnit;
        private System.Windows.Forms.NumericUpDown numMischzeit;
        private System.Windows.Forms.Label lblMischzeit;
        private System.Windows.Forms.Label lblWasserZementWertIstValue;
        private System.Windows.Forms.Label lblWasserZementWertIst;
        private System.Windows.Forms.Label lblWassergehaltIstValue;
        private System.Windows.Forms.Label lblWassergehaltIst;
        private System.Windows.Forms.Label lblWassergehaltValue;
        private System.Windows.Forms.Label lblWasserwert;
        private System.Windows.Forms.ComboBox cmbWasseranspruch;
        private System.Windows.Forms.Label lblWasseranspruch;
        private System.Windows.Forms.ComboBox cmbKonsistenzklasse;
        private System.Windows.Forms.Label lblKonsistenzklasse;
        private System.Windows.Forms.ComboBox cmbSieblinie;
        private System.Windows.Forms.Label lblSieblinie;
        private System.Windows.Forms.NumericUpDown numWasserZement;
        private System.Windows.Forms.Label lblWasserZement;
        private System.Windows.Forms.TextBox txtTstamp;
        private System.Windows.Forms.Label lblTstamp;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnAddZutat;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column5;
        private System.Windows.Forms.DataGridViewButtonColumn Column7;
        private System.Windows.Forms.DataGridViewButtonColumn Column1;
        private System.Windows.Forms.DataGridViewButtonColumn Column2;
        private System.Windows.Forms.DataGridViewButtonColumn Column3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.CheckBox checkBox1;


        /// <summary>
        /// Opens an existing recipe; controls are filled only in the Shown handler, so a duplicate
        /// window can close itself before anything is loaded or wired.
        /// </summary>
        public ExtendedBetonEditForm(Valnezo.LocalDatabase.Tables.ExtendedBeton Beton)
        {
            InitializeComponent();

            this.Beton = Beton;
            this.Text = string.Format(_strings.BetonDetailForm_ExistingTitle, this.Beton.Name);

            Shown += (o, e) =>
            {
                // If another window already edits this Id, that one is brought forward (restored
                // when minimized) and this new one closes without registering or calling Init.
                if (betonEditFenster.ContainsKey(this.Beton.Id))
                {
                    betonEditFenster[this.Beton.Id].BringToFront();
                    if (betonEditFenster[this.Beton.Id].WindowState == FormWindowState.Minimized)
                    {
                        betonEditFenster[this.Beton.Id].WindowState = FormWindowState.Normal;
                    }

                    Close();
                    return;
                }

                betonEditFenster.Add(this.Beton.Id, this);
                // Removing on FormClosed frees the Id so the recipe can be opened again later.
                FormClosed += (o2, e2) => betonEditFenster.Remove(this.Beton.Id);

                Init();

                txtName.Text = this.Beton.Name;
                txtTstamp.Text = this.Beton.Timestamp.ToString();

                // The designer limits numWasserZement to 0.3 through 1.0, and NumericUpDown.Value
                // throws outside its range, so the stored value is clamped first: 0.25 shows as
                // 0.30 and 1.2 as 1.00.
                if (this.Beton.WasserZementWert < (decimal)0.3)
                    numWasserZement.Value = numWasserZement.Minimum;
                else if (this.Beton.WasserZementWert > 1)
                    numWasserZement.Value = numWasserZement.Maximum;
                else
                    numWasserZement.Value = this.Beton.WasserZementWert;

                // Init has already wired SelectedIndexChanged, so each assignment runs
                // KonsistenzklasseGeändert; it returns early until the third combo is set, then
                // fills the water content label. The stored indices must lie within the item
                // counts 12, 3 and 2.
                cmbSieblinie.SelectedIndex = (int)this.Beton.Sieblinie;
                cmbKonsistenzklasse.SelectedIndex = (int)this.Beton.Konsistenzklasse;
                cmbWasseranspruch.SelectedIndex = (int)this.Beton.Wasserverbrauch;

                numMischzeit.Value = this.Beton.Mixtime;
                chkAdditiveForced.Checked = this.Beton.Additive_forced;
                // A stored MaxMixvolume of 0 means the limit is off, so the checkbox, spinner and
                // its label all follow whether it is above zero.
                checkBox1.Checked = numericUpDown1.Enabled = this.label1.Enabled = (Beton.MaxMixvolume > 0);
                // The spinner range comes from the terminal's model, so the stored value is fitted
                // into it: 0 shows the model maximum, and values outside the range are clamped to
                // the nearer end.
                numericUpDown1.Maximum = Valnezo.LocalDatabase.Tables.Model.ById((uint)Terminal.modelId).MaximumPortion;
                numericUpDown1.Minimum = Valnezo.LocalDatabase.Tables.Model.ById((uint)Terminal.modelId).MinimumPortion;
                decimal value = Beton.MaxMixvolume;
                if (value == 0) value = numericUpDown1.Maximum;
                if (value < numericUpDown1.Minimum) value = numericUpDown1.Minimum;
                if (value > numericUpDown1.Maximum) value = numericUpDown1.Maximum;
                numericUpDown1.Value = value;

                // Components whose Komponente lookup returns null are skipped and never enter
                // Zutaten, so Save, which deletes all stored rows before recreating them from
                // Zutaten, does not write them back.
                foreach (var kvp in Valnezo.LocalDatabase.Tables.ExtendedBetonComponent.NachRezept((Guid)this.Beton.Id))
                {
                    var zutat = new Zutat { Komponente = Valnezo.LocalDatabase.Tables.Komponente.ById(kvp.Value.Component), Amount = kvp.Value.Amount, Seperate = kvp.Value.Seperate };
                    if (zutat.Komponente != null)
                    {
                        // Create empty row object and assign as tag to new DataGrid row.
                        var row = new DataGridViewRow();
                        var Komponente = new DataGridViewTextBoxCell { Value = zutat.Komponente.Name };
                        row.Cells.Add(Komponente);
                        Komponente.ReadOnly = true;

                        // The grid shows only a formatted copy of the amount; the exact decimal
                        // stays in the Zutat object held in the row Tag.
                        var Menge = new DataGridViewTextBoxCell { Value = $"{zutat.Amount.ToString("N1")} kg" };
                        row.Cells.Add(Menge);
                        Menge.ReadOnly = true;

                        var Seperate = new DataGridViewCheckBoxCell { Value = zutat.Seperate };
                        row.Cells.Add(Seperate);
                        Seperate.ReadOnly = true;

                        // Cell order must match the designer columns: name, amount, separate flag,
                        // then the up, down, delete and edit buttons; the click handler recognizes
                        // buttons by these symbols.
                        var buttonC1 = new DataGridViewButtonCell { Value = $"⇑" };
                        row.Cells.Add(buttonC1);
                        buttonC1 = new DataGridViewButtonCell { Value = $"⇓" };
                        row.Cells.Add(buttonC1);
                        buttonC1 = new DataGridViewButtonCell { Value = $"✗" };
                        row.Cells.Add(buttonC1);
                        buttonC1 = new DataGridViewButtonCell { Value = $"✎" };
                        row.Cells.Add(buttonC1);
                        this.ZutatenDataGrid.Rows.Add(row);
                        this.Zutaten.Add(zutat);
                        // The Tag holds the same Zutat instance as the list, so the edit dialog
                        // can change it in place.
                        row.Tag = zutat;
                    }
                }
                this.textBox1.Text = this.Beton.CompressiveStrengthClass;
                this.textBox2.Text = this.Beton.ExposureClass;
                this.textBox3.Text = this.Beton.ConsistencyClass;
                this.textBox4.Text = this.Beton.TypeOfUse;
                this.textBox5.Text = this.Beton.ChlorideClass;
                this.textBox6.Text = this.Beton.StrengthDevelopment;
                this.textBox7.Text = this.Beton.HumidityClass;
                this.textBox8.Text = this.Beton.CementType;
                this.textBox9.Text = this.Beton.LargestGrain;
                this.textBox10.Text = this.Beton.WaterCementValue;


                // Totals are computed once after all rows exist; Init2 wires the grid buttons only
                // after the rows are built.
                Apply();

                Init2();
            };

            // Write permission is applied in the constructor, before the Shown handler runs, and
            // disables saving and adding for read-only user groups.
            btnSave.Enabled = btnAddZutat.Enabled = Program.CurrentUserGroup.BetonsortenSchreiben;
        }

        /// <summary>
        /// Creates a new recipe; it is not registered, since it has no Id yet.
        /// </summary>
        public ExtendedBetonEditForm()
        {
            InitializeComponent();

            Beton = null;
            this.Text = string.Format(_strings.BetonDetailForm_NewTitle);

            Shown += (o, e) =>
            {
                Init();

                txtName.Text = "";
                txtTstamp.Text = "";
                // With Init already wired, setting all three combos to 0 ends in the table entry
                // [0,0,0], so the water content label reads "120 +/- 15kg/m³".
                cmbSieblinie.SelectedIndex = 0;
                cmbKonsistenzklasse.SelectedIndex = 0;
                cmbWasseranspruch.SelectedIndex = 0;

                Init2();
            };

            btnSave.Enabled = btnAddZutat.Enabled = Program.CurrentUserGroup.BetonsortenSchreiben;
            // A new recipe starts with the mix volume limit at the model maximum.
            numericUpDown1.Maximum = Valnezo.LocalDatabase.Tables.Model.ById((uint)Terminal.modelId).MaximumPortion;
            numericUpDown1.Minimum = Valnezo.LocalDatabase.Tables.Model.ById((uint)Terminal.modelId).MinimumPortion;
            numericUpDown1.Value = Valnezo.LocalDatabase.Tables.Model.ById((uint)Terminal.modelId).MaximumPortion;
        }

        /// <summary>
        /// Wires handlers that must run only once per window, so it is called from the Shown
        /// handler rather than again elsewhere.
        /// </summary>
        private void Init()
        {
            Activated += (o, e) => Program.MainForm.ActiveForm = this;
            // Clears the main form's active reference only if it still points here, so it does not
            // wipe a form that was activated in between.
            Deactivate += (o, e) =>
            {
                if (Program.MainForm.ActiveForm == this)
                {
                    Program.MainForm.ActiveForm = null;
                }
            };

            btnDiscard.Click += (o, e) => Close();
            checkBox1.CheckedChanged += (o, e) => this.numericUpDown1.Enabled = label1.Enabled = checkBox1.Checked;
            btnSave.Click += Save;

            cmbKonsistenzklasse.SelectedIndexChanged += KonsistenzklasseGeändert;
            // All three combos feed the same lookup, because the table is indexed by all three
            // selections.
            cmbSieblinie.SelectedIndexChanged += KonsistenzklasseGeändert;
            cmbWasseranspruch.SelectedIndexChanged += KonsistenzklasseGeändert;
        }
        /// <summary>
        /// Wires the ingredient grid's buttons. The action is chosen by the symbol in the clicked
        /// cell, and each action also requires the recipe license feature.
        /// </summary>
        private void Init2()
        {
            ZutatenDataGrid.CellContentClick += (sender, args) => {
                try
                {
                    // A click on the header row gives RowIndex -1; that lookup throws, and the
                    // empty catch below ignores it.
                    var buttoncell = this.ZutatenDataGrid.Rows[args.RowIndex].Cells[args.ColumnIndex];
                    if (buttoncell is DataGridViewButtonCell)
                    {
                        if (buttoncell.Value == null) return;

                        if (buttoncell.Value.ToString() == "✎" && Valnezo.Configuration.License.featuresRezepte)
                        {
                            var zutat = ZutatenDataGrid.Rows[args.RowIndex].Tag as Zutat;
                            using (var dlg = new ExtendedBetonZutatForm(zutat.Komponente, zutat.Amount, zutat.Seperate))
                            {
                                if (dlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    // The dialog result is written into the tagged Zutat, so the
                                    // list and the grid row stay the same object; only the three
                                    // visible cells are refreshed before totals are recomputed.
                                    zutat.Amount = dlg.Amount;
                                    zutat.Komponente = dlg.komponente;
                                    zutat.Seperate = dlg.Seperate;
                                    ZutatenDataGrid.Rows[args.RowIndex].Cells[0].Value = dlg.komponente.Name;
                                    ZutatenDataGrid.Rows[args.RowIndex].Cells[1].Value = $"{dlg.Amount.ToString("N1")} kg";
                                    ZutatenDataGrid.Rows[args.RowIndex].Cells[2].Value = dlg.Seperate;
                                    Apply();
                                }
                            }
                        }


                        if (buttoncell.Value.ToString() == "✗" && Valnezo.Configuration.License.featuresRezepte)
                        {
                            // Grid rows and Zutaten share indices, so removing the same index from
                            // both keeps them aligned.
                            ZutatenDataGrid.Rows.RemoveAt(args.RowIndex);
                            Zutaten.RemoveAt(args.RowIndex);
                            Apply();
                        }

                        if (buttoncell.Value.ToString() == "⇑" && Valnezo.Configuration.License.featuresRezepte)
                        {
                            // The first row cannot move up; swapping list and grid together keeps
                            // the shared index order, and totals are not recomputed because sums
                            // do not depend on order.
                            if (args.RowIndex > 0)
                            {
                                Program.Swap(Zutaten, args.RowIndex, args.RowIndex - 1);
                                Program.SwapRows(ZutatenDataGrid, args.RowIndex, args.RowIndex - 1);
                            }
                        }

                        if (buttoncell.Value.ToString() == "⇓" && Valnezo.Configuration.License.featuresRezepte)
                        {
                            // The last row cannot move down; at RowIndex equal to Count - 1
                            // nothing happens.
                            if (args.RowIndex < Zutaten.Count - 1)
                            {
                                Program.Swap(Zutaten, args.RowIndex, args.RowIndex + 1);
                                Program.SwapRows(ZutatenDataGrid, args.RowIndex, args.RowIndex + 1);
                            }
                        }
                    }
                } catch { }
            };
        }

        /// <summary>
        /// Shows the table value for the current combination. Any combo at -1, such as during
        /// loading, leaves the label unchanged. Example: indices 0, 1, 0 select
        /// Konsistenzklasse(145, 10) and show "145 +/- 10kg/m³".
        /// </summary>
        private void KonsistenzklasseGeändert(object sender = null, EventArgs e = null)
        {
            if (cmbSieblinie.SelectedIndex < 0) return;
            if (cmbKonsistenzklasse.SelectedIndex < 0) return;
            if (cmbWasseranspruch.SelectedIndex < 0) return;

            lblWassergehaltValue.Text = Konsistenzklassen[cmbSieblinie.SelectedIndex, cmbKonsistenzklasse.SelectedIndex, cmbWasseranspruch.SelectedIndex].ToString() + "kg/m³";
        }

        /// <summary>
        /// Pairs a water content with its tolerance; ToString rounds both to whole numbers, giving
        /// for example "145 +/- 10".
        /// </summary>
        public class Konsistenzklasse
        {
            public decimal Wassergehalt = 0;
            public decimal Abweichung = 0;

            public Konsistenzklasse(decimal wassergehalt, decimal abweichung)
            {
                Wassergehalt = wassergehalt;
                Abweichung = abweichung;
            }

            public override string ToString()
            {
                return string.Format("{0:N0} +/- {1:N0}", Wassergehalt, Abweichung);
            }
        }

        /// <summary>
        /// Dimensions 12 by 3 by 2, indexed [Sieblinie, Konsistenzklasse, Wasseranspruch], matching
        /// the item counts of the three combos, so any valid selection is in range.
        /// </summary>
        private Konsistenzklasse[,,] Konsistenzklassen = {
            {
                {   new Konsistenzklasse(120, 15), new Konsistenzklasse(95, 15) }, // A
                {   new Konsistenzklasse(145, 10), new Konsistenzklasse(125, 10) }, // B
                {   new Konsistenzklasse(160, 10), new Konsistenzklasse(140, 10) }, // C
            },
            {
                {   new Konsistenzklasse(130, 15), new Konsistenzklasse(105, 15) }, // A
                {   new Konsistenzklasse(155, 10), new Konsistenzklasse(135, 10) }, // B
                {   new Konsistenzklasse(175, 10), new Konsistenzklasse(150, 10) }, // C
            },
            {
                {   new Konsistenzklasse(140, 20), new Konsistenzklasse(120, 20) }, // A
                {   new Konsistenzklasse(170, 15), new Konsistenzklasse(155, 15) }, // B
                {   new Konsistenzklasse(190, 10), new Konsistenzklasse(175, 10) }, // C
            },
            {
                {   new Konsistenzklasse(155, 20), new Konsistenzklasse(150, 20) }, // A
                {   new Konsistenzklasse(190, 15), new Konsistenzklasse(185, 15) }, // B
                {   new Konsistenzklasse(210, 10), new Konsistenzklasse(205, 10) }, // C
            },
            {
                {   new Konsistenzklasse(135, 15), new Konsistenzklasse(115, 15) }, // A
                {   new Konsistenzklasse(160, 10), new Konsistenzklasse(145, 10) }, // B
                {   new Konsistenzklasse(180, 10), new Konsistenzklasse(165, 10) }, // C
            },
            {
                {   new Konsistenzklasse(140, 20), new Konsistenzklasse(130, 20) }, // A
                {   new Konsistenzklasse(175, 15), new Konsistenzklasse(165, 15) }, // B
                {   new Konsistenzklasse(195, 10), new Konsistenzklasse(185, 10) }, // C
            },
            {
                {   new Konsistenzklasse(150, 20), new Konsistenzklasse(140, 20) }, // A
                {   new Konsistenzklasse(185, 15), new Konsistenzklasse(180, 15) }, // B
                {   new Konsistenzklasse(205, 10), new Konsistenzklasse(200, 10) }, // C
            },
            {
                {   new Konsistenzklasse(175, 20), new Konsistenzklasse(170, 20) }, // A
                {   new Konsistenzklasse(205, 15), new Konsistenzklasse(200, 15) }, // B
                {   new Konsistenzklasse(225, 10), new Konsistenzklasse(220, 10) }, // C
            },
            {
                {   new Konsistenzklasse(145, 20), new Konsistenzklasse(135, 20) }, // A
                {   new Konsistenzklasse(180, 15), new Konsistenzklasse(175, 15) }, // B
                {   new Konsistenzklasse(200, 10), new Konsistenzklasse(190, 10) }, // C
            },
            {
                {   new Konsistenzklasse(165, 20), new Konsistenzklasse(160, 20) }, // A
                {   new Konsistenzklasse(200, 15), new Konsistenzklasse(195, 15) }, // B
                {   new Konsistenzklasse(220, 10), new Konsistenzklasse(215, 10) }, // C
            },
            {
                {   new Konsistenzklasse(185, 20), new Konsistenzklasse(175, 20) }, // A
                {   new Konsistenzklasse(215, 15), new Konsistenzklasse(205, 15) }, // B
                {   new Konsistenzklasse(235, 10), new Konsistenzklasse(225, 10) }, // C
            },
            {
                {   new Konsistenzklasse(200, 20), new Konsistenzklasse(185, 20) }, // A
                {   new Konsistenzklasse(230, 15), new Konsistenzklasse(215, 15) }, // B
                {   new Konsistenzklasse(250, 10), new Konsistenzklasse(235, 10) }, // C
            }
        };
        /// <summary>
        /// Parallel to the grid rows in the same order; Save writes components in this order as
        /// their sort numbers.
        /// </summary>
        private List<Zutat> Zutaten = new List<Zutat>();

        /// <summary>
        /// Sums all ingredient amounts into the weight and counts only Wasser and Zement kinds
        /// separately. The volume adds Amount / Dichte for components with positive density, so a
        /// density of 0 adds weight but no volume. Example: 180 kg water and 360 kg cement give a
        /// ratio of 0.50; with no cement it shows "-".
        /// </summary>
        private void Apply(object sender = null, EventArgs e = null)
        {
            decimal totalWeight = 0;
            decimal totalVolume = 0;
            decimal totalWater = 0;
            decimal totalZement = 0;

            foreach (var zutat in Zutaten)
            {
                switch (zutat.Komponente.Art)
                {
                    case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Wasser:
                        totalWater += zutat.Amount;
                        break;
                    case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Zement:
                        totalZement += zutat.Amount;
                        break;
                }
                totalWeight += zutat.Amount;
                if (zutat.Komponente.Dichte > 0)
                    totalVolume += zutat.Amount / zutat.Komponente.Dichte;
            }

            lblTotalVolumeValue.Text = totalVolume.ToString("N3") + "m³";
            lblWasserZementWertIstValue.Text = (totalZement > 0 ? (totalWater / totalZement).ToString("N2") : "-");
            lblWassergehaltIstValue.Text = totalWater.ToString("N0") + "kg/m³";
            lblTotalWeightValue.Text = totalWeight.ToString("N1") + "kg";
        }

        /// <summary>
        /// Repeats the totals from Apply, because only the summed weight is stored with the record.
        /// </summary>
        private void Save(object sender, EventArgs e)
        {
            decimal totalWeight = 0;
            decimal totalVolume = 0;
            decimal totalWater = 0;
            decimal totalZement = 0;

            foreach (var zutat in Zutaten)
            {
                switch (zutat.Komponente.Art)
                {
                    case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Wasser:
                        totalWater += zutat.Amount;
                        break;
                    case Valnezo.LocalDatabase.Tables.Komponente.KomponenteArt.Zement:
                        totalZement += zutat.Amount;
                        break;
                }
                totalWeight += zutat.Amount;
                if (zutat.Komponente.Dichte > 0)
                    totalVolume += zutat.Amount / zutat.Komponente.Dichte;
            }

            // The weight is stored in tenths: 2350.5 kg becomes 23505, and any finer fraction is
            // cut off by the uint cast.
            if (Beton == null)
            {
                Beton = Valnezo.LocalDatabase.Tables.ExtendedBeton.Create(
                    txtName.Text,
                    (uint)(totalWeight * 10),
                    (ushort)cmbSieblinie.SelectedIndex,
                    (ushort)cmbKonsistenzklasse.SelectedIndex,
                    (ushort)cmbWasseranspruch.SelectedIndex,
                    (uint)numMischzeit.Value,
                    chkAdditiveForced.Checked);
            }
            else
            {
                Beton.Name = txtName.Text;
                Beton.Weight = (uint)(totalWeight * 10);
                Beton.Sieblinie = (ushort)cmbSieblinie.SelectedIndex;
                Beton.Konsistenzklasse = (ushort)cmbKonsistenzklasse.SelectedIndex;
                Beton.Wasserverbrauch = (ushort)cmbWasseranspruch.SelectedIndex;
                Beton.Mixtime = (uint)numMischzeit.Value;
                Beton.Additive_forced = chkAdditiveForced.Checked;
            }

            Beton.CompressiveStrengthClass = this.textBox1.Text;
            Beton.ExposureClass = this.textBox2.Text;
            Beton.ConsistencyClass = this.textBox3.Text;
            Beton.TypeOfUse = this.textBox4.Text;
            Beton.ChlorideClass = this.textBox5.Text;
            Beton.StrengthDevelopment = this.textBox6.Text;
            Beton.HumidityClass = this.textBox7.Text;
            Beton.CementType = this.textBox8.Text;
            Beton.LargestGrain = this.textBox9.Text;
            Beton.WaterCementValue = this.textBox10.Text;
            // An unchecked limit is stored as 0, the same value the loading code reads as "no
            // limit".
            Beton.MaxMixvolume = checkBox1.Checked ? numericUpDown1.Value : 0;

            // The record is saved before its components are written, because the component rows
            // are created under this.Beton.Id.
            Beton.Save();

            txtTstamp.Text = Beton.Timestamp.ToString();

            // All stored component rows of the recipe are deleted and rebuilt from Zutaten, so
            // removals and reordering in the grid take effect.
            foreach (var row in Valnezo.LocalDatabase.Tables.ExtendedBetonComponent.NachRezept((Guid)this.Beton.Id))
            {
                row.Value.Delete();
            }
            // Sort numbers start at 1 and follow the list order, so the first ingredient gets 1.
            ushort sort = 0;
            foreach (var kvp in this.Zutaten)
            {
                sort += 1;
                Valnezo.LocalDatabase.Tables.ExtendedBetonComponent.Create(this.Beton.Id.Value, kvp.Komponente.Id.Value, kvp.Amount, sort, kvp.Seperate);
            }


            // The main form's recipe list is reloaded so it shows the saved name and values before
            // this window closes.
            Program.MainForm.CurrentExtendedBetonForm.LoadBeton();
            Close();
        }

        /// <summary>
        /// Mutable holder for one ingredient, shared by the Zutaten list and the grid row Tag.
        /// </summary>
        private class Zutat
        {
            public Valnezo.LocalDatabase.Tables.Komponente Komponente { get; set; }
            public decimal Amount { get; set; }
            public bool Seperate { get; set; }
        }

        /// <summary>
        /// Adds an ingredient chosen in the dialog; its row is built the same way as when loading,
        /// then appended to both grid and list before totals are recomputed.
        /// </summary>
        private void AddZutat(object sender, EventArgs e)
        {
            using (var dlg = new ExtendedBetonZutatForm())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    var row = new DataGridViewRow();
                    var Komponente = new DataGridViewTextBoxCell { Value = dlg.komponente.Name };
                    row.Cells.Add(Komponente);
                    Komponente.ReadOnly = true;

                    var Menge = new DataGridViewTextBoxCell { Value = $"{dlg.Amount.ToString("N1")} kg" };
                    row.Cells.Add(Menge);
                    Menge.ReadOnly = true;

                    var Seperate = new DataGridViewCheckBoxCell { Value = dlg.Seperate };
                    row.Cells.Add(Seperate);
                    Seperate.ReadOnly = true;

                    var buttonC1 = new DataGridViewButtonCell { Value = $"⇑" };
                    row.Cells.Add(buttonC1);
                    buttonC1 = new DataGridViewButtonCell { Value = $"⇓" };
                    row.Cells.Add(buttonC1);
                    buttonC1 = new DataGridViewButtonCell { Value = $"✗" };
                    row.Cells.Add(buttonC1);
                    buttonC1 = new DataGridViewButtonCell { Value = $"✎" };
                    row.Cells.Add(buttonC1);
                    this.ZutatenDataGrid.Rows.Add(row);

                    var z = new Zutat { Komponente = dlg.komponente, Amount = dlg.Amount, Seperate = dlg.Seperate };
                    Zutaten.Add(z);
                    row.Tag = z;
                    Apply();
                }
            }
        }

        /// <summary>
        /// Opens the help page for editing extended recipes through the main form.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Rezepturen/Betonsorten-erweitert/Rezept-bearbeiten.html");
        }

        /// <summary>
        /// Frees the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources. The seven grid columns must stay in the order the code
        /// fills cells: name, amount, separate, then the up, down, delete and edit buttons. The
        /// combo item counts 2, 3 and 12 must match the table dimensions. numericUpDown1 steps by
        /// 0.01 and numMischzeit allows up to 65535, starting at 120.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedBetonEditForm));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDiscard = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnAddZutat = new System.Windows.Forms.Button();
            this.ZutatenDataGrid = new System.Windows.Forms.DataGridView();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.chkAdditiveForced = new System.Windows.Forms.CheckBox();
            this.lblTotalWeightValue = new System.Windows.Forms.Label();
            this.lblTotalWeight = new System.Windows.Forms.Label();
            this.lblTotalVolumeValue = new System.Windows.Forms.Label();
            this.lblTotalVolume = new System.Windows.Forms.Label();
            this.lblMischzeitUnit = new System.Windows.Forms.Label();
            this.numMischzeit = new System.Windows.Forms.NumericUpDown();
            this.lblMischzeit = new System.Windows.Forms.Label();
            this.lblWasserZementWertIstValue = new System.Windows.Forms.Label();
            this.lblWasserZementWertIst = new System.Windows.Forms.Label();
            this.lblWassergehaltIstValue = new System.Windows.Forms.Label();
            this.lblWassergehaltIst = new System.Windows.Forms.Label();
            this.lblWassergehaltValue = new System.Windows.Forms.Label();
            this.lblWasserwert = new System.Windows.Forms.Label();
            this.cmbWasseranspruch = new System.Windows.Forms.ComboBox();
            this.lblWasseranspruch = new System.Windows.Forms.Label();
            this.cmbKonsistenzklasse = new System.Windows.Forms.ComboBox();
            this.lblKonsistenzklasse = new System.Windows.Forms.Label();
            this.cmbSieblinie = new System.Windows.Forms.ComboBox();
            this.lblSieblinie = new System.Windows.Forms.Label();
            this.numWasserZement = new System.Windows.Forms.NumericUpDown();
            this.lblWasserZement = new System.Windows.Forms.Label();
            this.txtTstamp = new System.Windows.Forms.TextBox();
            this.lblTstamp = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ZutatenDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMischzeit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWasserZement)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnDiscard
            // 
            resources.ApplyResources(this.btnDiscard, "btnDiscard");
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.numericUpDown1);
            this.tabPage1.Controls.Add(this.checkBox1);
            this.tabPage1.Controls.Add(this.btnAddZutat);
            this.tabPage1.Controls.Add(this.ZutatenDataGrid);
            this.tabPage1.Controls.Add(this.chkAdditiveForced);
            this.tabPage1.Controls.Add(this.lblTotalWeightValue);
            this.tabPage1.Controls.Add(this.lblTotalWeight);
            this.tabPage1.Controls.Add(this.lblTotalVolumeValue);
            this.tabPage1.Controls.Add(this.lblTotalVolume);
            this.tabPage1.Controls.Add(this.lblMischzeitUnit);
            this.tabPage1.Controls.Add(this.numMischzeit);
            this.tabPage1.Controls.Add(this.lblMischzeit);
            this.tabPage1.Controls.Add(this.lblWasserZementWertIstValue);
            this.tabPage1.Controls.Add(this.lblWasserZementWertIst);
            this.tabPage1.Controls.Add(this.lblWassergehaltIstValue);
            this.tabPage1.Controls.Add(this.lblWassergehaltIst);
            this.tabPage1.Controls.Add(this.lblWassergehaltValue);
            this.tabPage1.Controls.Add(this.lblWasserwert);
            this.tabPage1.Controls.Add(this.cmbWasseranspruch);
            this.tabPage1.Controls.Add(this.lblWasseranspruch);
            this.tabPage1.Controls.Add(this.cmbKonsistenzklasse);
            this.tabPage1.Controls.Add(this.lblKonsistenzklasse);
            this.tabPage1.Controls.Add(this.cmbSieblinie);
            this.tabPage1.Controls.Add(this.lblSieblinie);
            this.tabPage1.Controls.Add(this.numWasserZement);
            this.tabPage1.Controls.Add(this.lblWasserZement);
            this.tabPage1.Controls.Add(this.txtTstamp);
            this.tabPage1.Controls.Add(this.lblTstamp);
            this.tabPage1.Controls.Add(this.txtName);
            this.tabPage1.Controls.Add(this.lblName);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.DecimalPlaces = 3;
            this.numericUpDown1.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numericUpDown1.Name = "numericUpDown1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnAddZutat
            // 
            resources.ApplyResources(this.btnAddZutat, "btnAddZutat");
            this.btnAddZutat.Name = "btnAddZutat";
            this.btnAddZutat.UseVisualStyleBackColor = true;
            this.btnAddZutat.Click += new System.EventHandler(this.AddZutat);
            // 
            // ZutatenDataGrid
            // 
            resources.ApplyResources(this.ZutatenDataGrid, "ZutatenDataGrid");
            this.ZutatenDataGrid.AllowUserToAddRows = false;
            this.ZutatenDataGrid.AllowUserToDeleteRows = false;
            this.ZutatenDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ZutatenDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.Column4,
                this.Column6,
                this.Column5,
                this.Column7,
                this.Column1,
                this.Column2,
                this.Column3});
            this.ZutatenDataGrid.Name = "ZutatenDataGrid";
            this.ZutatenDataGrid.RowHeadersVisible = false;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // chkAdditiveForced
            // 
            resources.ApplyResources(this.chkAdditiveForced, "chkAdditiveForced");
            this.chkAdditiveForced.Name = "chkAdditiveForced";
            this.chkAdditiveForced.UseVisualStyleBackColor = true;
            // 
            // lblTotalWeightValue
            // 
            resources.ApplyResources(this.lblTotalWeightValue, "lblTotalWeightValue");
            this.lblTotalWeightValue.Name = "lblTotalWeightValue";
            // 
            // lblTotalWeight
            // 
            resources.ApplyResources(this.lblTotalWeight, "lblTotalWeight");
            this.lblTotalWeight.Name = "lblTotalWeight";
            // 
            // lblTotalVolumeValue
            // 
            resources.ApplyResources(this.lblTotalVolumeValue, "lblTotalVolumeValue");
            this.lblTotalVolumeValue.Name = "lblTotalVolumeValue";
            // 
            // lblTotalVolume
            // 
            resources.ApplyResources(this.lblTotalVolume, "lblTotalVolume");
            this.lblTotalVolume.Name = "lblTotalVolume";
            // 
            // lblMischzeitUnit
            // 
            resources.ApplyResources(this.lblMischzeitUnit, "lblMischzeitUnit");
            this.lblMischzeitUnit.Name = "lblMischzeitUnit";
            // 
            // numMischzeit
            // 
            resources.ApplyResources(this.numMischzeit, "numMischzeit");
            this.numMischzeit.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numMischzeit.Name = "numMischzeit";
            this.numMischzeit.Value = new decimal(new int[] { 120, 0, 0, 0 });
            // 
            // lblMischzeit
            // 
            resources.ApplyResources(this.lblMischzeit, "lblMischzeit");
            this.lblMischzeit.Name = "lblMischzeit";
            // 
            // lblWasserZementWertIstValue
            // 
            resources.ApplyResources(this.lblWasserZementWertIstValue, "lblWasserZementWertIstValue");
            this.lblWasserZementWertIstValue.Name = "lblWasserZementWertIstValue";
            // 
            // lblWasserZementWertIst
            // 
            resources.ApplyResources(this.lblWasserZementWertIst, "lblWasserZementWertIst");
            this.lblWasserZementWertIst.Name = "lblWasserZementWertIst";
            // 
            // lblWassergehaltIstValue
            // 
            resources.ApplyResources(this.lblWassergehaltIstValue, "lblWassergehaltIstValue");
            this.lblWassergehaltIstValue.Name = "lblWassergehaltIstValue";
            // 
            // lblWassergehaltIst
            // 
            resources.ApplyResources(this.lblWassergehaltIst, "lblWassergehaltIst");
            this.lblWassergehaltIst.Name = "lblWassergehaltIst";
            // 
            // lblWassergehaltValue
            // 
            resources.ApplyResources(this.lblWassergehaltValue, "lblWassergehaltValue");
            this.lblWassergehaltValue.Name = "lblWassergehaltValue";
            // 
            // lblWasserwert
            // 
            resources.ApplyResources(this.lblWasserwert, "lblWasserwert");
            this.lblWasserwert.Name = "lblWasserwert";
            // 
            // cmbWasseranspruch
            // 
            resources.ApplyResources(this.cmbWasseranspruch, "cmbWasseranspruch");
            this.cmbWasseranspruch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWasseranspruch.FormattingEnabled = true;
            this.cmbWasseranspruch.Items.AddRange(new object[] {
                resources.GetString("cmbWasseranspruch.Items"),
                resources.GetString("cmbWasseranspruch.Items1")});
            this.cmbWasseranspruch.Name = "cmbWasseranspruch";
            // 
            // lblWasseranspruch
            // 
            resources.ApplyResources(this.lblWasseranspruch, "lblWasseranspruch");
            this.lblWasseranspruch.Name = "lblWasseranspruch";
            // 
            // cmbKonsistenzklasse
            // 
            resources.ApplyResources(this.cmbKonsistenzklasse, "cmbKonsistenzklasse");
            this.cmbKonsistenzklasse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKonsistenzklasse.FormattingEnabled = true;
            this.cmbKonsistenzklasse.Items.AddRange(new object[] {
                resources.GetString("cmbKonsistenzklasse.Items"),
                resources.GetString("cmbKonsistenzklasse.Items1"),
                resources.GetString("cmbKonsistenzklasse.Items2")});
            this.cmbKonsistenzklasse.Name = "cmbKonsistenzklasse";
            // 
            // lblKonsistenzklasse
            // 
            resources.ApplyResources(this.lblKonsistenzklasse, "lblKonsistenzklasse");
            this.lblKonsistenzklasse.Name = "lblKonsistenzklasse";
            // 
            // cmbSieblinie
            // 
            resources.ApplyResources(this.cmbSieblinie, "cmbSieblinie");
            this.cmbSieblinie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSieblinie.FormattingEnabled = true;
            this.cmbSieblinie.Items.AddRange(new object[] {
                resources.GetString("cmbSieblinie.Items"),
                resources.GetString("cmbSieblinie.Items1"),
                resources.GetString("cmbSieblinie.Items2"),
                resources.GetString("cmbSieblinie.Items3"),
                resources.GetString("cmbSieblinie.Items4"),
                resources.GetString("cmbSieblinie.Items5"),
                resources.GetString("cmbSieblinie.Items6"),
                resources.GetString("cmbSieblinie.Items7"),
                resources.GetString("cmbSieblinie.Items8"),
                resources.GetString("cmbSieblinie.Items9"),
                resources.GetString("cmbSieblinie.Items10"),
                resources.GetString("cmbSieblinie.Items11")});
            this.cmbSieblinie.Name = "cmbSieblinie";
            // 
            // lblSieblinie
            // 
            resources.ApplyResources(this.lblSieblinie, "lblSieblinie");
            this.lblSieblinie.Name = "lblSieblinie";
            // 
            // numWasserZement
            // 
            resources.ApplyResources(this.numWasserZement, "numWasserZement");
            this.numWasserZement.DecimalPlaces = 2;
            this.numWasserZement.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numWasserZement.Maximum = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numWasserZement.Minimum = new decimal(new int[] { 3, 0, 0, 65536 });
            this.numWasserZement.Name = "numWasserZement";
            this.numWasserZement.Value = new decimal(new int[] { 3, 0, 0, 65536 });
            // 
            // lblWasserZement
            // 
            resources.ApplyResources(this.lblWasserZement, "lblWasserZement");
            this.lblWasserZement.Name = "lblWasserZement";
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
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.textBox10);
            this.tabPage2.Controls.Add(this.label39);
            this.tabPage2.Controls.Add(this.textBox9);
            this.tabPage2.Controls.Add(this.label38);
            this.tabPage2.Controls.Add(this.textBox8);
            this.tabPage2.Controls.Add(this.label37);
            this.tabPage2.Controls.Add(this.textBox7);
            this.tabPage2.Controls.Add(this.label36);
            this.tabPage2.Controls.Add(this.textBox6);
            this.tabPage2.Controls.Add(this.label35);
            this.tabPage2.Controls.Add(this.textBox5);
            this.tabPage2.Controls.Add(this.label34);
            this.tabPage2.Controls.Add(this.textBox4);
            this.tabPage2.Controls.Add(this.label33);
            this.tabPage2.Controls.Add(this.textBox3);
            this.tabPage2.Controls.Add(this.label32);
            this.tabPage2.Controls.Add(this.textBox2);
            this.tabPage2.Controls.Add(this.textBox1);
            this.tabPage2.Controls.Add(this.label31);
            this.tabPage2.Controls.Add(this.label30);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // textBox10
            // 
            resources.ApplyResources(this.textBox10, "textBox10");
            this.textBox10.Name = "textBox10";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // textBox9
            // 
            resources.ApplyResources(this.textBox9, "textBox9");
            this.textBox9.Name = "textBox9";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // textBox8
            // 
            resources.ApplyResources(this.textBox8, "textBox8");
            this.textBox8.Name = "textBox8";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // textBox7
            // 
            resources.ApplyResources(this.textBox7, "textBox7");
            this.textBox7.Name = "textBox7";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // textBox6
            // 
            resources.ApplyResources(this.textBox6, "textBox6");
            this.textBox6.Name = "textBox6";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // textBox5
            // 
            resources.ApplyResources(this.textBox5, "textBox5");
            this.textBox5.Name = "textBox5";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // textBox4
            // 
            resources.ApplyResources(this.textBox4, "textBox4");
            this.textBox4.Name = "textBox4";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ExtendedBetonEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnDiscard);
            this.Controls.Add(this.btnSave);
            this.Name = "ExtendedBetonEditForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ZutatenDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMischzeit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWasserZement)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
