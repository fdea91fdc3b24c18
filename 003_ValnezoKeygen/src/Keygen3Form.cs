using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static Valnezo.Configuration;

using QRCoder;

namespace Valnezo.Keygen
{
	/// <summary>
	/// Konfigurieren der Mixwiz
	/// </summary>
	public partial class Keygen3Form : Form
	{
		/// <summary>
		/// Flag gesetzt, wenn das Formular initializiert wird
		/// </summary>
		protected bool isLoading = true;

		private volatile bool fillingMachineConfig = false;

		private Konsistenzklasse[,,] Konsistenzklassen = {
			{
				{ new Konsistenzklasse(120, 15), new Konsistenzklasse(95, 15) },
				{ new Konsistenzklasse(145, 10), new Konsistenzklasse(125, 10) },
				{ new Konsistenzklasse(160, 10), new Konsistenzklasse(140, 10) }
			},
			{
				{ new Konsistenzklasse(130, 15), new Konsistenzklasse(105, 15) },
				{ new Konsistenzklasse(155, 10), new Konsistenzklasse(135, 10) },
				{ new Konsistenzklasse(175, 10), new Konsistenzklasse(150, 10) }
			},
			{
				{ new Konsistenzklasse(140, 20), new Konsistenzklasse(120, 20) },
				{ new Konsistenzklasse(170, 15), new Konsistenzklasse(155, 15) },
				{ new Konsistenzklasse(190, 10), new Konsistenzklasse(175, 10) }
			},
			{
				{ new Konsistenzklasse(155, 20), new Konsistenzklasse(150, 20) },
				{ new Konsistenzklasse(190, 15), new Konsistenzklasse(185, 15) },
				{ new Konsistenzklasse(210, 10), new Konsistenzklasse(205, 10) }
			},
			{
				{ new Konsistenzklasse(135, 15), new Konsistenzklasse(115, 15) },
				{ new Konsistenzklasse(160, 10), new Konsistenzklasse(145, 10) },
				{ new Konsistenzklasse(180, 10), new Konsistenzklasse(165, 10) }
			},
			{
				{ new Konsistenzklasse(140, 20), new Konsistenzklasse(130, 20) },
				{ new Konsistenzklasse(175, 15), new Konsistenzklasse(165, 15) },
				{ new Konsistenzklasse(195, 10), new Konsistenzklasse(185, 10) }
			},
			{
				{ new Konsistenzklasse(150, 20), new Konsistenzklasse(140, 20) },
				{ new Konsistenzklasse(185, 15), new Konsistenzklasse(180, 15) },
				{ new Konsistenzklasse(205, 10), new Konsistenzklasse(200, 10) }
			},
			{
				{ new Konsistenzklasse(175, 20), new Konsistenzklasse(170, 20) },
				{ new Konsistenzklasse(205, 15), new Konsistenzklasse(200, 15) },
				{ new Konsistenzklasse(225, 10), new Konsistenzklasse(220, 10) }
			},
			{
				{ new Konsistenzklasse(145, 20), new Konsistenzklasse(135, 20) },
				{ new Konsistenzklasse(180, 15), new Konsistenzklasse(175, 15) },
				{ new Konsistenzklasse(200, 10), new Konsistenzklasse(190, 10) }
			},
			{
				{ new Konsistenzklasse(165, 20), new Konsistenzklasse(160, 20) },
				{ new Konsistenzklasse(200, 15), new Konsistenzklasse(195, 15) },
				{ new Konsistenzklasse(220, 10), new Konsistenzklasse(215, 10) }
			},
			{
				{ new Konsistenzklasse(185, 20), new Konsistenzklasse(175, 20) },
				{ new Konsistenzklasse(215, 15), new Konsistenzklasse(205, 15) },
				{ new Konsistenzklasse(235, 10), new Konsistenzklasse(225, 10) }
			},
			{
				{ new Konsistenzklasse(200, 20), new Konsistenzklasse(185, 20) },
				{ new Konsistenzklasse(230, 15), new Konsistenzklasse(215, 15) },
				{ new Konsistenzklasse(250, 10), new Konsistenzklasse(235, 10) }
			}
		};

		/// <summary>
		/// Konstruktor des Form-Objektes
		/// </summary>
		public Keygen3Form()
		{
			InitializeComponent();

			LoadSettings();
			// Event-Handler registrieren

			HeaderCheckValidTime(null, null);

			#region Header-Felder
			numHeaderStandortNummer.ValueChanged += SettingsChanged;
			numHeaderQuittungsnummer.ValueChanged += SettingsChanged;
			calHeaderDatum.ValueChanged += SettingsChanged;
			chkHeaderUnixTimestamp.Click += SettingsChanged;
			numHeaderPortionCount.ValueChanged += SettingsChanged;
			numHeaderPortionSize.ValueChanged += SettingsChanged;
			txtHeaderKundennummer.TextChanged += SettingsChanged;
			txtHeaderLieferscheinNummer.TextChanged += SettingsChanged;
			chkHeaderMixAtOnce.Click += SettingsChanged;
			chkHeaderVariableAmount.Click += SettingsChanged;
			chkHeaderValidTime.Click += SettingsChanged;
			numHeaderValidTime.ValueChanged += SettingsChanged;
			#endregion

			#region Anlagen-Einstellungen
			numAdditivCount.ValueChanged += SettingsChanged;
			numBunkerCount.ValueChanged += SettingsChanged;
			numSiloCount.ValueChanged += SettingsChanged;
			cmbSilo1.SelectedIndexChanged += SettingsChanged;
			cmbSilo2.SelectedIndexChanged += SettingsChanged;
			cmbSilo3.SelectedIndexChanged += SettingsChanged;
			cmbSilo4.SelectedIndexChanged += SettingsChanged;
			cmbBunker1.SelectedIndexChanged += SettingsChanged;
			cmbBunker2.SelectedIndexChanged += SettingsChanged;
			cmbBunker3.SelectedIndexChanged += SettingsChanged;
			cmbBunker4.SelectedIndexChanged += SettingsChanged;
			cmbBunker5.SelectedIndexChanged += SettingsChanged;
			cmbBunker6.SelectedIndexChanged += SettingsChanged;
			cmbAdditiv1.SelectedIndexChanged += SettingsChanged;
			cmbAdditiv2.SelectedIndexChanged += SettingsChanged;
			cmbAdditiv3.SelectedIndexChanged += SettingsChanged;
			cmbAdditiv4.SelectedIndexChanged += SettingsChanged;
			cmbAdditiv5.SelectedIndexChanged += SettingsChanged;
			#endregion

			#region Komponenten
			componentDataGrid.CellContentClick += ComponentsButtonClick;
			componentDataGrid.CellEndEdit += ComponentsCheckFieldValue;

			btnAddComponent.Click += ComponentsAddItem;
			#endregion

			#region Header-Felder
			chkHeaderValidTime.Click += HeaderCheckValidTime;
			#endregion

			#region Konfiguration
			numAdditivCount.ValueChanged += AdditivAnzahlSetzen;
			numBunkerCount.ValueChanged += BunkerAnzahlSetzen;
			numSiloCount.ValueChanged += SiloAnzahlSetzen;
			btnKeyfile.Click += ImportKeyfile;
			#endregion

			#region Rezept
			btnAddZutat.Click += AddZutat;
			cmbWasseranspruch.SelectedIndexChanged += KonsistenzklasseGeändert;
			cmbKonsistenzklasse.SelectedIndexChanged += KonsistenzklasseGeändert;
			cmbSieblinie.SelectedIndexChanged += KonsistenzklasseGeändert;
			ZutatenDataGrid.CellContentClick += DeleteZutat;
			ZutatenDataGrid.CellEndEdit += CheckZutatAmount;
			numWasserZement.ValueChanged += ChangeWaterCementValue;
			numWasserZement.ValueChanged += SettingsChanged;
			cmbKonsistenzklasse.SelectedIndexChanged += SettingsChanged;
			cmbSieblinie.SelectedIndexChanged += SettingsChanged;
			cmbWasseranspruch.SelectedIndexChanged += SettingsChanged;
			numMischzeit.ValueChanged += SettingsChanged;
			txtRezeptname.TextChanged += SettingsChanged;
			chkEndianess.CheckedChanged += SettingsChanged;
			#endregion

			// Laden ist beendet
			isLoading = false;
			KonsistenzklasseGeändert(null, null);

			RezeptwerteBerechnen();
			lblKeyLength.Text = string.Format("{0} Bytes", Configuration.Configuration.KeyFile.Length);
		}

		private void ComponentsCheckFieldValue(object sender, DataGridViewCellEventArgs e)
		{
			if (isLoading)
			{
				return;
			}

			if (e.ColumnIndex == 3)
			{
				var cell = componentDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
				var value = cell.Value.ToString();

				decimal dDichte = 0;
				if (!decimal.TryParse(value, out dDichte))
				{
					dDichte = 0;
				}

				cell.Value = dDichte.ToString("N1");
			}

			SettingsChanged();
		}

		private void ComponentsButtonClick(object sender, DataGridViewCellEventArgs e)
		{
			if (isLoading)
			{
				return;
			}

			if (e.ColumnIndex == 2) //Column4 = Sensor-Daten; Column3 = Löschen
			{
				using (var dlg = new Feuchtesensor_Daten(componentDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as SensorFormula))
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						componentDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = dlg.Value;
						SettingsChanged();
					}
				}
			}
			else if (e.ColumnIndex == 4)
			{
				componentDataGrid.Rows.RemoveAt(e.RowIndex);
				SettingsChanged();
			}
		}

		private void ComponentsAddItem(object sender, EventArgs e)
		{
			if (isLoading)
			{
				return;
			}

			DataGridViewRow row = new DataGridViewRow();

			DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
			cellName.Value = "";
			row.Cells.Add(cellName);

			DataGridViewComboBoxCell cellTyp = new DataGridViewComboBoxCell();
			cellTyp.Items.Add("Bindemittel");
			cellTyp.Items.Add("Wasser");
			cellTyp.Items.Add("Zuschlagstoff");
			cellTyp.Items.Add("Additiv");
			cellTyp.Items.Add("Additiv (separat)");
			cellTyp.Value = "Bindemittel";
			row.Cells.Add(cellTyp);

			DataGridViewButtonCell cellSensor = new DataGridViewButtonCell();
			cellSensor.Value = new SensorFormula();
			row.Cells.Add(cellSensor);

			cellName = new DataGridViewTextBoxCell();
			cellName.Value = 0M.ToString("N1");
			row.Cells.Add(cellName);

			cellSensor = new DataGridViewButtonCell();
			cellSensor.Value = "Löschen";
			row.Cells.Add(cellSensor);

			componentDataGrid.Rows.Add(row);
			StoreSettings();
		}

		/// <summary>
		/// Einstellungen aktualisieren
		/// </summary>
		protected void StoreSettings(object sender = null, EventArgs e = null)
		{
			Configuration.Configuration.StandortNummer = numHeaderStandortNummer.Value;
			Configuration.Configuration.QuittungsNummer = numHeaderQuittungsnummer.Value;
			Configuration.Configuration.CreateDate = calHeaderDatum.Value;
			Configuration.Configuration.IsUnixTimestamp = chkHeaderUnixTimestamp.Checked;
			Configuration.Configuration.Portionszahl = numHeaderPortionCount.Value;
			Configuration.Configuration.Portionsgroesse = numHeaderPortionSize.Value;
			Configuration.Configuration.Kundennummer = txtHeaderKundennummer.Text;
			Configuration.Configuration.Lieferscheinnummer = txtHeaderLieferscheinNummer.Text;
			Configuration.Configuration.MixAtOnce = chkHeaderMixAtOnce.Checked;
			Configuration.Configuration.VariableAmount = chkHeaderVariableAmount.Checked;
			Configuration.Configuration.ValidTimeEnabled = chkHeaderValidTime.Checked;
			Configuration.Configuration.ValidTime = numHeaderValidTime.Value;


			//Komponenten
			var komponentenList = new List<Komponente>();
			foreach (DataGridViewRow row in componentDataGrid.Rows)
			{
				decimal dDichte = 1000;
				decimal.TryParse(row.Cells[3].Value.ToString(), out dDichte);
				komponentenList.Add(new Komponente(
					row.Cells[0].Value.ToString(),
					row.Cells[1].Value.ToString(),
					row.Cells[2].Value as SensorFormula,
					dDichte
					));
			}
			Configuration.Configuration.Komponenten = komponentenList;

			//Anlagen-Einstellungen
			Configuration.Configuration.AdditivAnzahl = numAdditivCount.Value;
			Configuration.Configuration.BunkerAnzahl = numBunkerCount.Value;
			Configuration.Configuration.SiloAnzahl = numSiloCount.Value;
			Configuration.Configuration.Silo1 = cmbSilo1.SelectedIndex;
			Configuration.Configuration.Silo2 = cmbSilo2.SelectedIndex;
			Configuration.Configuration.Silo3 = cmbSilo3.SelectedIndex;
			Configuration.Configuration.Silo4 = cmbSilo4.SelectedIndex;
			Configuration.Configuration.Bunker1 = cmbBunker1.SelectedIndex;
			Configuration.Configuration.Bunker2 = cmbBunker2.SelectedIndex;
			Configuration.Configuration.Bunker3 = cmbBunker3.SelectedIndex;
			Configuration.Configuration.Bunker4 = cmbBunker4.SelectedIndex;
			Configuration.Configuration.Bunker5 = cmbBunker5.SelectedIndex;
			Configuration.Configuration.Bunker6 = cmbBunker6.SelectedIndex;
			Configuration.Configuration.Additiv1 = cmbAdditiv1.SelectedIndex;
			Configuration.Configuration.Additiv2 = cmbAdditiv2.SelectedIndex;
			Configuration.Configuration.Additiv3 = cmbAdditiv3.SelectedIndex;
			Configuration.Configuration.Additiv4 = cmbAdditiv4.SelectedIndex;
			Configuration.Configuration.Additiv5 = cmbAdditiv5.SelectedIndex;

			Configuration.Configuration.WasserZement = numWasserZement.Value;
			Configuration.Configuration.Sieblinie = cmbSieblinie.SelectedIndex;
			Configuration.Configuration.Konsistenzklasse = cmbKonsistenzklasse.SelectedIndex;
			Configuration.Configuration.Wasseranspruch = cmbWasseranspruch.SelectedIndex;

			var zutatenList = new List<Zutat>();
			foreach (DataGridViewRow row in ZutatenDataGrid.Rows)
			{
				decimal dValue = 0;
				decimal.TryParse(row.Cells[1].Value.ToString(), out dValue);
				zutatenList.Add(new Zutat(
					row.Cells[0].Value.ToString(),
					dValue
					));
			}
			Configuration.Configuration.Zutaten = zutatenList;
			Configuration.Configuration.RezeptName = txtRezeptname.Text;
			Configuration.Configuration.Mischzeit = numMischzeit.Value;
			Configuration.Configuration.Endianess = chkEndianess.Checked;
		}

		/// <summary>
		/// Einstellungen aus den Settings wiederherstellen
		/// </summary>
		protected void LoadSettings()
		{
			numHeaderStandortNummer.Value = Configuration.Configuration.StandortNummer;
			numHeaderQuittungsnummer.Value = Configuration.Configuration.QuittungsNummer;
			calHeaderDatum.Value = Configuration.Configuration.CreateDate;
			chkHeaderUnixTimestamp.Checked = Configuration.Configuration.IsUnixTimestamp;
			numHeaderPortionCount.Value = Configuration.Configuration.Portionszahl;
			numHeaderPortionSize.Value = Configuration.Configuration.Portionsgroesse;
			txtHeaderKundennummer.Text = Configuration.Configuration.Kundennummer;
			txtHeaderLieferscheinNummer.Text = Configuration.Configuration.Lieferscheinnummer;
			chkHeaderMixAtOnce.Checked = Configuration.Configuration.MixAtOnce;
			chkHeaderVariableAmount.Checked = Configuration.Configuration.VariableAmount;
			chkHeaderValidTime.Checked = Configuration.Configuration.ValidTimeEnabled;
			numHeaderValidTime.Value = Configuration.Configuration.ValidTime;

			//Komponenten
			componentDataGrid.Rows.Clear();
			foreach (Komponente komponente in Configuration.Configuration.Komponenten)
			{
				DataGridViewRow row = new DataGridViewRow();

				DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
				cellName.Value = komponente.Name;
				row.Cells.Add(cellName);

				DataGridViewComboBoxCell cellTyp = new DataGridViewComboBoxCell();
				cellTyp.Items.Add("Bindemittel");
				cellTyp.Items.Add("Wasser");
				cellTyp.Items.Add("Zuschlagstoff");
				cellTyp.Items.Add("Additiv");
				cellTyp.Items.Add("Additiv (separat)");
				cellTyp.Value = komponente.Art;
				row.Cells.Add(cellTyp);

				DataGridViewButtonCell cellSensor = new DataGridViewButtonCell();
				cellSensor.Value = komponente.Sensor;
				row.Cells.Add(cellSensor);

				cellName = new DataGridViewTextBoxCell();
				cellName.Value = komponente.Dichte.ToString("N1");
				row.Cells.Add(cellName);

				cellSensor = new DataGridViewButtonCell();
				cellSensor.Value = "Löschen";
				row.Cells.Add(cellSensor);

				componentDataGrid.Rows.Add(row);
			}

			//Anlagen-Einstellungen
			numAdditivCount.Value = Configuration.Configuration.AdditivAnzahl;
			numBunkerCount.Value = Configuration.Configuration.BunkerAnzahl;
			numSiloCount.Value = Configuration.Configuration.SiloAnzahl;

			SiloAnzahlSetzen();
			BunkerAnzahlSetzen();
			AdditivAnzahlSetzen();

			FillMachineConfig();
			fillingMachineConfig = true;
			cmbSilo1.SelectedIndex = Configuration.Configuration.Silo1 < cmbSilo1.Items.Count ? Configuration.Configuration.Silo1 : 0;
			cmbSilo2.SelectedIndex = Configuration.Configuration.Silo2 < cmbSilo2.Items.Count ? Configuration.Configuration.Silo2 : 0;
			cmbSilo3.SelectedIndex = Configuration.Configuration.Silo3 < cmbSilo3.Items.Count ? Configuration.Configuration.Silo3 : 0;
			cmbSilo4.SelectedIndex = Configuration.Configuration.Silo4 < cmbSilo4.Items.Count ? Configuration.Configuration.Silo4 : 0;
			cmbBunker1.SelectedIndex = Configuration.Configuration.Bunker1 < cmbBunker1.Items.Count ? Configuration.Configuration.Bunker1 : 0;
			cmbBunker2.SelectedIndex = Configuration.Configuration.Bunker2 < cmbBunker2.Items.Count ? Configuration.Configuration.Bunker2 : 0;
			cmbBunker3.SelectedIndex = Configuration.Configuration.Bunker3 < cmbBunker3.Items.Count ? Configuration.Configuration.Bunker3 : 0;
			cmbBunker4.SelectedIndex = Configuration.Configuration.Bunker4 < cmbBunker4.Items.Count ? Configuration.Configuration.Bunker4 : 0;
			cmbBunker5.SelectedIndex = Configuration.Configuration.Bunker5 < cmbBunker5.Items.Count ? Configuration.Configuration.Bunker5 : 0;
			cmbBunker6.SelectedIndex = Configuration.Configuration.Bunker6 < cmbBunker6.Items.Count ? Configuration.Configuration.Bunker6 : 0;
			cmbAdditiv1.SelectedIndex = Configuration.Configuration.Additiv1 < cmbAdditiv1.Items.Count ? Configuration.Configuration.Additiv1 : 0;
			cmbAdditiv2.SelectedIndex = Configuration.Configuration.Additiv2 < cmbAdditiv2.Items.Count ? Configuration.Configuration.Additiv2 : 0;
			cmbAdditiv3.SelectedIndex = Configuration.Configuration.Additiv3 < cmbAdditiv3.Items.Count ? Configuration.Configuration.Additiv3 : 0;
			cmbAdditiv4.SelectedIndex = Configuration.Configuration.Additiv4 < cmbAdditiv4.Items.Count ? Configuration.Configuration.Additiv4 : 0;
			cmbAdditiv5.SelectedIndex = Configuration.Configuration.Additiv5 < cmbAdditiv5.Items.Count ? Configuration.Configuration.Additiv5 : 0;
			fillingMachineConfig = false;

			//Rezept
			numWasserZement.Value = Configuration.Configuration.WasserZement;
			cmbSieblinie.SelectedIndex = Configuration.Configuration.Sieblinie;
			cmbKonsistenzklasse.SelectedIndex = Configuration.Configuration.Konsistenzklasse;
			cmbWasseranspruch.SelectedIndex = Configuration.Configuration.Wasseranspruch;

			ZutatenDataGrid.Rows.Clear();
			foreach (Zutat zutat in Configuration.Configuration.Zutaten)
			{
				DataGridViewRow row = new DataGridViewRow();

				DataGridViewComboBoxCell cellName = new DataGridViewComboBoxCell();
				foreach (DataGridViewRow comp in componentDataGrid.Rows)
				{
					cellName.Items.Add(comp.Cells[0].Value.ToString());
				}
				if (cellName.Items.Contains(zutat.Name))
				{
					cellName.Value = zutat.Name;
				}
				row.Cells.Add(cellName);

				DataGridViewTextBoxCell cellValue = new DataGridViewTextBoxCell();
				cellValue.Value = zutat.Menge.ToString("N1");
				row.Cells.Add(cellValue);

				DataGridViewButtonCell cellSensor = new DataGridViewButtonCell();
				cellSensor.Value = "Löschen";
				row.Cells.Add(cellSensor);

				ZutatenDataGrid.Rows.Add(row);
			}

			txtRezeptname.Text = Configuration.Configuration.RezeptName;
			numMischzeit.Value = Configuration.Configuration.Mischzeit;
			chkEndianess.Checked = Configuration.Configuration.Endianess;

			RezeptwerteBerechnen();
		}

		/// <summary>
		/// Prüfen, ob das Feld "Gültigkeitsdauer" benutzt werden soll und das UI aktivieren/deaktivieren
		/// </summary>
		private void HeaderCheckValidTime(object sender, EventArgs e)
		{
			numHeaderValidTime.Enabled = lblHeaderValidTimeUnit.Enabled = chkHeaderValidTime.Checked;
		}

		private void SettingsChanged(object sender = null, EventArgs e = null)
		{
			if (fillingMachineConfig)
			{
				return;
			}

			FillMachineConfig();
			StoreSettings();
			RezeptwerteBerechnen();
			lblKeyLength.Text = string.Format("{0} Bytes", Configuration.Configuration.KeyFile.Length);
		}

		private void FillMachineConfig()
		{
			fillingMachineConfig = true;

			var zuschlagsstoffe = new List<string>();
			var bindemittel = new List<string>();
			var zusatzmittel_AdditivPumpeProbedosierer = new List<string>();

			//Stoffe sortiert holen
			foreach (DataGridViewRow row in componentDataGrid.Rows)
			{
				switch (row.Cells[1].Value.ToString())
				{
					case "Bindemittel":
						bindemittel.Add(row.Cells[0].Value.ToString());
						break;

					case "Zuschlagstoff":
						zuschlagsstoffe.Add(row.Cells[0].Value.ToString());
						break;

					case "Additiv":
						zusatzmittel_AdditivPumpeProbedosierer.Add(row.Cells[0].Value.ToString());
						break;

					case "Additiv (separat)":
						zusatzmittel_AdditivPumpeProbedosierer.Add(row.Cells[0].Value.ToString());
						break;
				}
			}

			//Bindemittelsilos
			foreach (var cmb in new[] { cmbSilo1, cmbSilo2, cmbSilo3, cmbSilo4 })
			{
				bool changed = false;
				int oldIndex = cmb.SelectedIndex >= 0 ? cmb.SelectedIndex : 0;
				string oldItem = cmb.SelectedItem == null ? null : cmb.SelectedItem.ToString();

				cmb.Items.Clear();
				cmb.Items.Add("- leer -");

				foreach (var item in bindemittel)
				{
					cmb.Items.Add(item);
				}

				if (oldItem != null)
				{
					for (int i = 0; i < cmb.Items.Count && !changed; i++)
					{
						if (cmb.Items[i].ToString() == oldItem)
						{
							cmb.SelectedIndex = i;
							changed = true;
						}
					}

					if (!changed && oldIndex < cmb.Items.Count)
					{
						cmb.SelectedIndex = oldIndex;
						changed = true;
					}
				}

				if (!changed)
				{
					cmb.SelectedIndex = 0;
				}
			}

			//Zuschlagsbunker
			foreach (var cmb in new[] { cmbBunker1, cmbBunker2, cmbBunker3, cmbBunker4, cmbBunker5, cmbBunker6 })
			{
				bool changed = false;
				int oldIndex = cmb.SelectedIndex >= 0 ? cmb.SelectedIndex : 0;
				string oldItem = cmb.SelectedItem == null ? null : cmb.SelectedItem.ToString();

				cmb.Items.Clear();
				cmb.Items.Add("- leer -");

				foreach (var item in zuschlagsstoffe)
				{
					cmb.Items.Add(item);
				}

				if (oldItem != null)
				{
					for (int i = 0; i < cmb.Items.Count && !changed; i++)
					{
						if (cmb.Items[i].ToString() == oldItem)
						{
							cmb.SelectedIndex = i;
							changed = true;
						}
					}

					if (!changed && oldIndex < cmb.Items.Count)
					{
						cmb.SelectedIndex = oldIndex;
						changed = true;
					}
				}

				if (!changed)
				{
					cmb.SelectedIndex = 0;
				}
			}

			//Additversorgung
			foreach (var cmb in new[] { cmbAdditiv1, cmbAdditiv2, cmbAdditiv3, cmbAdditiv4, cmbAdditiv5 })
			{
				bool changed = false;
				int oldIndex = cmb.SelectedIndex >= 0 ? cmb.SelectedIndex : 0;
				string oldItem = cmb.SelectedItem == null ? null : cmb.SelectedItem.ToString();

				cmb.Items.Clear();
				cmb.Items.Add("- leer -");

				foreach (var item in zusatzmittel_AdditivPumpeProbedosierer)
				{
					cmb.Items.Add(item);
				}

				if (oldItem != null)
				{
					for (int i = 0; i < cmb.Items.Count && !changed; i++)
					{
						if (cmb.Items[i].ToString() == oldItem)
						{
							cmb.SelectedIndex = i;
							changed = true;
						}
					}

					if (!changed && oldIndex < cmb.Items.Count)
					{
						cmb.SelectedIndex = oldIndex;
						changed = true;
					}
				}

				if (!changed)
				{
					cmb.SelectedIndex = 0;
				}
			}

			fillingMachineConfig = false;
		}

		// Abhängigkeitssteuerung Silos
		private void SiloAnzahlSetzen(object sender = null, EventArgs e = null)
		{
			lblSilo2.Enabled = cmbSilo2.Enabled = numSiloCount.Value >= 2;
			lblSilo3.Enabled = cmbSilo3.Enabled = numSiloCount.Value >= 3;
			lblSilo4.Enabled = cmbSilo4.Enabled = numSiloCount.Value >= 4;
		}
		// Abhängigkeitssteuerung Bunker
		private void BunkerAnzahlSetzen(object sender = null, EventArgs e = null)
		{
			lblBunker2.Enabled = cmbBunker2.Enabled = numBunkerCount.Value >= 2;
			lblBunker3.Enabled = cmbBunker3.Enabled = numBunkerCount.Value >= 3;
			lblBunker4.Enabled = cmbBunker4.Enabled = numBunkerCount.Value >= 4;
			lblBunker5.Enabled = cmbBunker5.Enabled = numBunkerCount.Value >= 5;
			lblBunker6.Enabled = cmbBunker6.Enabled = numBunkerCount.Value >= 6;
		}
		// Abhängigkeitssteuerung Additiv-Pumpen
		private void AdditivAnzahlSetzen(object sender = null, EventArgs e = null)
		{
			lblAdditiv1.Enabled = cmbAdditiv1.Enabled = numAdditivCount.Value >= 1;
			lblAdditiv2.Enabled = cmbAdditiv2.Enabled = numAdditivCount.Value >= 2;
			lblAdditiv3.Enabled = cmbAdditiv3.Enabled = numAdditivCount.Value >= 3;
			lblAdditiv4.Enabled = cmbAdditiv4.Enabled = numAdditivCount.Value >= 4;
			lblAdditiv5.Enabled = cmbAdditiv5.Enabled = numAdditivCount.Value >= 5;
		}
		// Konsistenzklasse geändert
		private void KonsistenzklasseGeändert(object sender = null, EventArgs e = null)
		{
			//sollte eigentlich nicht passieren
			if (cmbSieblinie.SelectedIndex < 0)
			{
				return;
			}
			//sollte eigentlich nicht passieren
			if (cmbKonsistenzklasse.SelectedIndex < 0)
			{
				return;
			}
			//sollte eigentlich nicht passieren
			if (cmbWasseranspruch.SelectedIndex < 0)
			{
				return;
			}

			lblWassergehaltValue.Text = Konsistenzklassen[cmbSieblinie.SelectedIndex, cmbKonsistenzklasse.SelectedIndex, cmbWasseranspruch.SelectedIndex].ToString();
		}

		// Reihe hinzufügen
		private void AddZutat(object sender, EventArgs e)
		{
			DataGridViewRow row = new DataGridViewRow();

			DataGridViewComboBoxCell cellName = new DataGridViewComboBoxCell();
			foreach (DataGridViewRow comp in componentDataGrid.Rows)
			{
				cellName.Items.Add(comp.Cells[0].Value.ToString());
			}
			if (cellName.Items.Count > 0)
			{
				cellName.Value = cellName.Items[0].ToString();
			}
			row.Cells.Add(cellName);

			var cellValue = new DataGridViewTextBoxCell();
			cellValue.Value = 0M.ToString("N1");
			row.Cells.Add(cellValue);

			var cellSensor = new DataGridViewButtonCell();
			cellSensor.Value = "Löschen";
			row.Cells.Add(cellSensor);

			ZutatenDataGrid.Rows.Add(row);
			SettingsChanged();
		}

		// Reihe löschen
		private void DeleteZutat(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == 2)
			{
				ZutatenDataGrid.Rows.RemoveAt(e.RowIndex);
				SettingsChanged();
			}
		}

		// Inhalt korrigieren
		private void CheckZutatAmount(object sender, DataGridViewCellEventArgs e)
		{
			// Prüfung der Menge
			if (e.ColumnIndex == 1)
			{
				var cell = ZutatenDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
				var value = cell.Value.ToString();

				decimal dMenge = 0;
				if (!decimal.TryParse(value, out dMenge))
				{
					dMenge = 0;
				}

				cell.Value = dMenge.ToString("N1");

				SettingsChanged();
			}

			// Prüfung Zutat
			if (e.ColumnIndex == 0)
			{
				SettingsChanged();
			}
		}

		/// <summary>
		/// Abgeleitete Rezept-Daten berechnen
		/// </summary>
		public void RezeptwerteBerechnen()
		{
			if (isLoading)
			{
				return;
			}

			lblMessage.Text = string.Empty;

			var components = new Dictionary<string, Komponente>();
			var pipes = new Dictionary<string, List<int>>();
			foreach (DataGridViewRow row in componentDataGrid.Rows)
			{
				var name = row.Cells[0].Value.ToString();
				var art = row.Cells[1].Value.ToString();

				decimal dichte = 1000;
				decimal.TryParse(row.Cells[3].Value.ToString(), out dichte);

				components[name] = new Komponente(name, row.Cells[1].Value.ToString(), row.Cells[2].Value as SensorFormula, dichte);

				var pipeList = new List<int>();
				//Silos
				if (cmbSilo1.SelectedItem.ToString() == name) pipeList.Add(11);
				if (numSiloCount.Value >= 2M && cmbSilo2.SelectedItem.ToString() == name) pipeList.Add(12);
				if (numSiloCount.Value >= 3M && cmbSilo3.SelectedItem.ToString() == name) pipeList.Add(13);
				if (numSiloCount.Value >= 4M && cmbSilo4.SelectedItem.ToString() == name) pipeList.Add(14);
				//Bunker
				if (cmbBunker1.SelectedItem.ToString() == name) pipeList.Add(1);
				if (numBunkerCount.Value >= 2M && cmbBunker2.SelectedItem.ToString() == name) pipeList.Add(2);
				if (numBunkerCount.Value >= 3M && cmbBunker3.SelectedItem.ToString() == name) pipeList.Add(3);
				if (numBunkerCount.Value >= 4M && cmbBunker4.SelectedItem.ToString() == name) pipeList.Add(4);
				if (numBunkerCount.Value >= 5M && cmbBunker5.SelectedItem.ToString() == name) pipeList.Add(5);
				if (numBunkerCount.Value >= 6M && cmbBunker6.SelectedItem.ToString() == name) pipeList.Add(6);
				//Additiv-Pumpen
				if (art == "Additiv" && cmbAdditiv1.SelectedItem.ToString() == name) pipeList.Add(21);
				if (art == "Additiv" && numAdditivCount.Value >= 2M && cmbAdditiv2.SelectedItem.ToString() == name) pipeList.Add(22);
				if (art == "Additiv" && numAdditivCount.Value >= 3M && cmbAdditiv3.SelectedItem.ToString() == name) pipeList.Add(23);
				if (art == "Additiv" && numAdditivCount.Value >= 4M && cmbAdditiv4.SelectedItem.ToString() == name) pipeList.Add(24);
				if (art == "Additiv" && numAdditivCount.Value >= 5M && cmbAdditiv5.SelectedItem.ToString() == name) pipeList.Add(25);
				if (art == "Additiv (separat)" && cmbAdditiv1.SelectedItem.ToString() == name) pipeList.Add(31);
				if (art == "Additiv (separat)" && numAdditivCount.Value >= 2M && cmbAdditiv2.SelectedItem.ToString() == name) pipeList.Add(32);
				if (art == "Additiv (separat)" && numAdditivCount.Value >= 3M && cmbAdditiv3.SelectedItem.ToString() == name) pipeList.Add(33);
				if (art == "Additiv (separat)" && numAdditivCount.Value >= 4M && cmbAdditiv4.SelectedItem.ToString() == name) pipeList.Add(34);
				if (art == "Additiv (separat)" && numAdditivCount.Value >= 5M && cmbAdditiv5.SelectedItem.ToString() == name) pipeList.Add(35);
				//Wasser
				if (row.Cells[1].Value.ToString() == "Wasser") pipeList.Add(20);

				pipes[row.Cells[0].Value.ToString()] = pipeList;
			}

			decimal dWasser = 0;
			decimal dSchuettVolumen = 0;
			decimal dZement = 0;

			MaschinenRezept rezept = new MaschinenRezept();

			//Rezeptliste durchlaufen
			foreach (DataGridViewRow row in ZutatenDataGrid.Rows)
			{
				var name = row.Cells[0].Value.ToString();
				decimal dMenge = 0;
				decimal.TryParse(row.Cells[1].Value.ToString(), out dMenge);

				//prüfen, ob Zutat angelegt ist, ansonsten Message ausgeben
				if (!components.ContainsKey(name))
				{
					lblMessage.Text += string.Format("Komponente '{0}' in Rezeptur, aber nicht als Komponente angelegt\r\n", name);
					continue;
				}

				var komponente = components[name];

				//prüfen, ob Zutat mit Bunker/Silo/Additivpumpe/... verknüpft ist, ansonsten Message ausgeben
				if (pipes[name].Count == 0)
				{
					lblMessage.Text += string.Format("Komponente '{0}' in Rezeptur, aber keinem Bunker/Silo/Additivpumpe zugewiesen\r\n", name);
					continue;
				}

				//Berechnungen für die Komponente
				if (komponente.Art == "Wasser") dWasser += dMenge;
				if (komponente.Art == "Bindemittel") dZement += dMenge;
				if (komponente.Dichte != 0) dSchuettVolumen += dMenge / komponente.Dichte;

				lblMessage.Text += string.Format("\r\nKomponente {0:N1}kg '{1}' in Rezeptur", dMenge, name);

				//pro komponente/silo/bunker... teilen
				dMenge = dMenge / pipes[name].Count;

				//Details ausgeben
				foreach (int pipe in pipes[name])
				{
					lblMessage.Text += string.Format("\r\n\t{0:N1}kg von Silo/Band/Pumpe {1}", dMenge, pipe);

					rezept.Zutaten.Add(new MaschinenRezept.MaschinenZutat(name, dMenge, pipe, komponente.Sensor));
				}

				lblMessage.Text += "\r\n";
			}

			lblWasserZementWertIstValue.Text = dZement > 0 ? (dWasser / dZement).ToString("N2") : "-";
			lblWassergehaltIstValue.Text = dWasser.ToString("N1");

			var kk = Konsistenzklassen[cmbSieblinie.SelectedIndex, cmbKonsistenzklasse.SelectedIndex, cmbWasseranspruch.SelectedIndex];

			lblWassergehaltValue.ForeColor = Math.Abs(dWasser - kk.Wassergehalt) <= kk.Abweichung ? Color.DarkGreen : Color.Red;

			lblTotalVolumeValue.Text = string.Format("{0:N3}m³", dSchuettVolumen);

			CreateQrCode(rezept);
		}


		private void CreateQrCode(MaschinenRezept rezept)
		{
			Random rnd = new Random();
			byte[] code = new byte[4096];
			byte incValue = (byte)rnd.Next(0, 7);
			//
			code[0] |= incValue;                                                    // niederwertige 3 Bit sind der Inc-Wert
			code[0] |= (byte)(chkHeaderUnixTimestamp.Checked ? 128 : 0) /* 2^7 */;  // höchstes Bit auf 1 falls Unix-Timestamps
																					// Rest ist erstmal 0

			#region Endianess-Flag setzen
			if (chkEndianess.Checked)
			{
				// Endianess-Flag umkehren simulieren
				code[0] |= (byte)(BitConverter.IsLittleEndian ? 64 : 0) /* 2^6 */;        // Flags für LittleEndian
			}
			else
			{
				// Flag normal setzen
				code[0] |= (byte)(!BitConverter.IsLittleEndian ? 64 : 0) /* 2^6 */;       // Flags für LittleEndian
			}
			#endregion
			code[0] |= (byte)(1 << 4);                                              // Flags für Mischen in einem Schwung
			//
			CopyToCode<ushort>((ushort)numHeaderStandortNummer.Value, 1, ref code);         // Standortnummer
			if (chkHeaderUnixTimestamp.Checked)
			{
				CopyToCode<uint>((uint)(calHeaderDatum.Value.Subtract(new DateTime(1970, 1, 1)).TotalSeconds), 3, ref code);
			}
			else
			{
				CopyToCode<ushort>((ushort)calHeaderDatum.Value.Year, 3, ref code);             // Jahr
				code[5] = (byte)calHeaderDatum.Value.Month;                                     // Monat
				code[6] = (byte)calHeaderDatum.Value.Day;                                       // Tag
			}
			CopyToCode<uint>((uint)numHeaderQuittungsnummer.Value, 7, ref code);                  // Quittungsnummer
			code[11] = (byte)(numHeaderPortionCount.Value);                                 // Portionszahl
																							// Offset für variable Daten danach
			ushort iIndex = 12;

			Encoding ENC_ANSI = Encoding.GetEncoding("ISO-8859-2");


			#region Komponenten-Berechnungen

			code[12] = (byte)(rezept.Zutaten.Count);
			iIndex++;

			foreach (var rezeptZutat in rezept.Zutaten)
			{
				CopyToCode<ushort>((ushort)(rezeptZutat.Menge * 10 * numHeaderPortionSize.Value), iIndex, ref code);
				iIndex += 2;
				code[iIndex++] = (byte)rezeptZutat.Band;
				CopyToCode<ushort>((ushort)(rezeptZutat.Sensor.Offset * 1000), iIndex, ref code);
				iIndex += 2;
				CopyToCode<ushort>((ushort)(rezeptZutat.Sensor.Steigung * 1000), iIndex, ref code);
				iIndex += 2;

				var item = ENC_ANSI.GetBytes(rezeptZutat.Name);

				code[iIndex++] = (byte)(item.Length + 1);                  // Länge des Materialnamens + '\0'
				for (int i = 0; i < item.Length; i++, iIndex++)            // Name einkopieren
				{
					code[iIndex] = item[i];
				}
				code[iIndex++] = (byte)0;                                  // String wird mit '\0' abgeschlossen
			}

			#endregion

			#region Sonstige Berechnungen
			CopyToCode<ushort>((ushort)numMischzeit.Value, iIndex, ref code);               // Mischzeit in s
			iIndex += 2;
			byte bFlags = 0;
			bFlags |= (byte)(chkHeaderMixAtOnce.Checked ? 1 << 0 : 0);                  // Flag für: Im Schwung mischen
			bFlags |= (byte)(chkHeaderVariableAmount.Checked ? 1 << 1 : 0);            // Flag für: Schüttmenge darf unterschritten werden
			code[iIndex++] = bFlags;
			code[iIndex++] = (byte)(chkHeaderValidTime.Checked ? 0x02 : 0x01);          // Gültigkeitsdauer aktiv (0x02)

			// Prüfung auf Bandstops Ist größer Soll                                    // Schüttgutsollmenge
			CopyToCode<ushort>((ushort)(numHeaderPortionCount.Value * numHeaderPortionSize.Value * 100), iIndex, ref code);
			iIndex += 2;

			if (chkHeaderValidTime.Checked)
			{
				CopyToCode<ushort>((ushort)numHeaderValidTime.Value, iIndex, ref code);     // Gültigkeit in h
				iIndex += 2;
			}

			// Feld für optionale Daten
			code[iIndex++] = 0x02;                                                      // Feld Nr.: 2

			var lsBytes = ENC_ANSI.GetBytes(txtHeaderLieferscheinNummer.Text);      // mit ISO-8859-2/ANSI codieren
			code[iIndex++] = (byte)(lsBytes.Length + 1);                                    // Länge des Lieferscheinnummers + '\0'
			for (int i = 0; i < lsBytes.Length; i++, iIndex++)                      // Lieferscheinnummer einkopieren
			{
				code[iIndex] = lsBytes[i];
			}
			code[iIndex++] = (byte)0;                                                   // String wird mit '\0' abgeschlossen

			var kundenbytes = ENC_ANSI.GetBytes(txtHeaderKundennummer.Text);          // mit ISO-8859-2/ANSI codieren
			code[iIndex++] = (byte)(kundenbytes.Length + 1);                                 // Länge des Kundennummers + '\0'
			for (int i = 0; i < kundenbytes.Length; i++, iIndex++)                   // Kundennummer einkopieren
			{
				code[iIndex] = kundenbytes[i];
			}
			code[iIndex++] = (byte)0;                                                // String wird mit '\0' abgeschlossen

			// Optionale Daten Rezeptname
			var recipeBytes = ENC_ANSI.GetBytes(txtRezeptname.Text);                  // mit ISO-8859-2/ANSI codieren
			code[iIndex++] = (byte)(recipeBytes.Length + 1);                                    // Länge des Rezeptnamens + '\0'
			for (int i = 0; i < recipeBytes.Length; i++, iIndex++)                      // Rezeptname einkopieren
			{
				code[iIndex] = recipeBytes[i];
			}
			code[iIndex++] = (byte)0;                                                   // String wird mit '\0' abgeschlossen
			#endregion

			// Prüfsumme
			byte flQ = 0x00;
			for (int i = 0; i < iIndex; i++) flQ ^= code[i];                            // Berechnen der Prüfsumme
			code[++iIndex] = flQ;

			var send = new byte[iIndex + 1];
			Array.Copy(code, 0, send, 0, iIndex + 1);                  // Auf die richtige Länge kürzen


			// Rotation der Daten
			for (int i = 1; i < send.Length; i++) send[i] = Global.ROL(send[i], incValue); // Wert nach links schieben

			var keyFile = Configuration.Configuration.KeyFile;

			// XOR gegen den Schlüssel
			for (int i = 0; i < send.Length && keyFile.Length > 0; i++)      // ohne Schlüssel bleibt der Code unverändert
			{
				send[i] ^= keyFile[i % keyFile.Length];
			}

			string str = "https://shop.example/ticket/" + Convert.ToBase64String(send) + "?debug";


			QRCodeGenerator qrGenerator = new QRCodeGenerator();
			QRCodeData qrCodeData = qrGenerator.CreateQrCode(str, QRCodeGenerator.ECCLevel.Q);
			QRCode qrCode = new QRCode(qrCodeData);
			Bitmap qrCodeImage = qrCode.GetGraphic(20);

			picQrCode.Image = qrCodeImage;

			webCheck.Navigate(str);
		}

		/// <summary>
		/// Kopieren unter Berücksichtigung des Endianess-Flags
		/// </summary>
		public void CopyToCode<Uint16>(ushort value, int offset, ref byte[] code)
		{
			byte[] vdata = BitConverter.GetBytes(value);

			if (chkEndianess.Checked)
			{
				System.Array.Reverse(vdata);                          //Endianess in Datei umkehren
			}

			for (int i = 0; i < vdata.Length; i++)
			{
				code[offset + i] = vdata[i];                     // Einkopieren mit Index auf Ziel-Array
			}
		}

		/// <summary>
		/// Kopieren unter Berücksichtigung des Endianess-Flags
		/// </summary>
		public void CopyToCode<Uint32>(uint value, int offset, ref byte[] code)
		{
			byte[] vdata = BitConverter.GetBytes(value);

			if (chkEndianess.Checked)
			{
				System.Array.Reverse(vdata);                          // Endianess in Datei umkehren
			}

			for (int i = 0; i < vdata.Length; i++)
			{
				code[offset + i] = vdata[i];                     // Einkopieren mit Index auf Ziel-Array
			}
		}

		private void ImportKeyfile(object sender, EventArgs e)
		{
			using (var dlg = new OpenFileDialog())
			{
				dlg.CheckFileExists = true;

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Configuration.Configuration.KeyFile = File.ReadAllBytes(dlg.FileName);

					SettingsChanged();
				}
			}
		}

		private void ExportQrCode(object sender, EventArgs e)
		{
			using (var dlg = new SaveFileDialog())
			{
				dlg.Filter = "PNG-Date|*.png";

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					picQrCode.Image.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}

		private void ChangeWaterCementValue(object sender, EventArgs e)
		{
			var components = new Dictionary<string, Komponente>();
			foreach (DataGridViewRow row in componentDataGrid.Rows)
			{
				var name = row.Cells[0].Value.ToString();

				decimal dichte = 1000;
				decimal.TryParse(row.Cells[3].Value.ToString(), out dichte);

				components[name] = new Komponente(name, row.Cells[1].Value.ToString(), row.Cells[2].Value as SensorFormula, dichte);
			}

			Dictionary<int, decimal> bindemittel = new Dictionary<int, decimal>();
			decimal soll_zement = 0;
			decimal soll_wasser = 0;

			#region Berechnen der Ist-Mengen
			//Rezeptliste durchlaufen
			foreach (DataGridViewRow row in ZutatenDataGrid.Rows)
			{
				var name = row.Cells[0].Value.ToString();
				var menge = (decimal)0;
				decimal.TryParse(row.Cells[1].Value.ToString(), out menge);

				//prüfen, ob Zutat angelegt ist
				if (!components.ContainsKey(name))
				{

					continue;
				}

				Komponente komponente = components[name];

				if (komponente.Art == "Wasser") soll_wasser += menge;
				if (komponente.Art == "Bindemittel")
				{
					soll_zement += menge;
					bindemittel.Add(row.Index, menge);
				}
			}
			#endregion

			#region normieren
			List<int> keys = new List<int>();
			foreach (var item in bindemittel)
			{
				keys.Add(item.Key);
			}
			if (soll_zement != 0)
			{
				foreach (var key in keys)
				{
					bindemittel[key] /= soll_zement;
				}
			}
			#endregion

			var aenderung_wasser = soll_wasser / numWasserZement.Value;
			var aenderung = aenderung_wasser - soll_zement;

			#region Hinzufügen/Abziehen der berechneten Mengen
			foreach (var pair in bindemittel)
			{
				decimal oldMenge = 0;
				decimal.TryParse(ZutatenDataGrid.Rows[pair.Key].Cells[1].Value.ToString(), out oldMenge);

				ZutatenDataGrid.Rows[pair.Key].Cells[1].Value = (oldMenge + aenderung * pair.Value).ToString("N1");
			}
			#endregion

			SettingsChanged();
		}
	}
}
