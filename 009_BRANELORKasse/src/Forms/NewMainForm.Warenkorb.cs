/*
 * Drives two views of the same main form: a read-only cart view that renders the cart's receipt
 * HTML, and an office view where staff book a concrete product and then show or print its pickup
 * document. Each nested class keeps a reference to the form and wires its event handlers once in
 * Init; Activate swaps the form's single tab page to its own view. In the office view, changes to
 * quantity, portion count, water level and additives all funnel into CheckPortionSize. The create
 * and print buttons both run Buchen, which replaces Parent.Cart, saves it and then takes the
 * newest document from it, and then run Cleanup.
 */
using KasseAdministration;
using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static Valnezo.LocalDatabase.Tables.Komponente;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
	public partial class NewMainForm : Form, ProgressHandlingFormInterface
	{
		/************************
		** Warenkorb / Bezahlen *
		************************/

		internal class warenkorb
		{
			/// <summary>
			/// Owning form; every method except Init dereferences it, so Init must run first.
			/// </summary>
			NewMainForm Parent;

			/// <summary>
			/// Set on each Activate and invoked by the return button, so Activate must run before
			/// that button can be clicked.
			/// </summary>
			System.Action returnCallback;

			internal void Init(NewMainForm parent)
			{
				Parent = parent;

				// The shared print logo is reused as the cart view's header image.
				Parent.WarenkorbLogo.Image = Global.FromBase64String(Configuration.Print.logo);

				// Layout is suspended for the whole drag resize and resumed once at the end, with
				// a full layout pass (true).
				Parent.ResizeBegin += (s, e) => Parent.SuspendLayout();
				Parent.ResizeEnd += (s, e) => Parent.ResumeLayout(true);

				Parent.WarenkorbReturn.Click += (s, e) =>
				{
					returnCallback();
				};

				// Loads an empty page so the browser control exists before Reset assigns
				// DocumentText.
				Parent.WarenkorbBrowser.Navigate("about:blank");
			}

			internal void Activate(System.Action callback)
			{
				Parent.SuspendLayout();
				this.returnCallback = callback;

				Log.Manager.Add("UI", "Ansicht Warenkorb geladen", Valnezo.Log.Type.StagnantPad);
				Parent.lastActivity = DateTime.Now;

				while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
				Parent.SelectLangauge(Parent.WarenkorbTab);

				// Reset runs before the tab is added, so the receipt is already loaded when the
				// page becomes visible.
				Reset();

				Parent.ActiveKeyPressHandler = KeyPress;

				Parent.TabControl.TabPages.Add(Parent.WarenkorbTab);
				// Pending window messages are processed so the tab is laid out before it is
				// invalidated and the footer is placed.
				Application.DoEvents();

				Parent.WarenkorbTab.Invalidate(true);

				// Pins the footer to the bottom edge using the tab's height after layout; a
				// 600-high tab with a 80-high footer puts it at y 520.
				Parent.WarenkorbFooter.Location = new Point(0, Parent.WarenkorbTab.Height - Parent.WarenkorbFooter.Height);

				Parent.ResumeLayout();
			}

			internal async void Reset()
			{
				// Shows the current cart as its HTML receipt (HtmlBon) in the embedded browser.
				Parent.WarenkorbBrowser.DocumentText = Parent.Cart.HtmlBon;
			}

			internal void KeyPress(object sender, KeyPressEventArgs args)
			{
				// Keys already consumed by another handler are left alone.
				if (args.Handled) return;
				switch (args.KeyChar)
				{
					/* Abbruch */
					case (char) Keys.Escape:
						break;

					/* Enter */
					case (char) Keys.Enter:
						break;

					/* Falsche Taste */
					default:
						// Every key other than Escape and Enter beeps.
						System.Media.SystemSounds.Beep.Play();
						break;
				}
				// Every key that reaches the switch is marked handled, including Escape and Enter,
				// which take no further action here.
				args.Handled = true;
			}
		}

		/************
		** BÜRO *
		************/

		public partial class office
		{
			/// <summary>
			/// Owning form; set by Init, which must run before any other member is used.
			/// </summary>
			NewMainForm Parent;

			internal void Init(NewMainForm parent)
			{
				Parent = parent;

				Parent.OfficeLogo.Image = Global.FromBase64String(Configuration.Print.logo);

				/* Events */

				Parent.OfficePortionenArtAtOnce.CheckedChanged += PortionierungArtGeändert;
				Parent.OfficePortionenArtVariabel.CheckedChanged += PortionierungArtGeändert;
				Parent.OfficePortionenArtManually.CheckedChanged += PortionierungArtGeändert;
				// Keeps the portion count within the range the quantity allows: the minimum is
				// Menge divided by the largest portion, rounded up, and the maximum is Menge
				// divided by the smallest portion, rounded down. With Menge 2.5, maxPortion 1 and
				// minPortion 0.25 the count is clamped to 3..10.
				Parent.OfficeMenge.ValueChanged += (object sender, EventArgs args) =>
				{
					var minAnzahlPortionen = Math.Ceiling(Parent.OfficeMenge.Value / (decimal)maxPortion);
					var maxAnzahlPortionen = Math.Floor(Parent.OfficeMenge.Value / (decimal)minPortion);

					// The range is widened first so the clamping assignments below stay within
					// bounds. The narrow range is applied only afterwards, when Value already
					// fits.
					Parent.OfficePortionszahl.Minimum = 0;
					Parent.OfficePortionszahl.Maximum = 1000;
					if (Parent.OfficePortionszahl.Value < minAnzahlPortionen)
					{
						Parent.OfficePortionszahl.Value = minAnzahlPortionen;
					}
					if (Parent.OfficePortionszahl.Value > maxAnzahlPortionen)
					{
						Parent.OfficePortionszahl.Value = maxAnzahlPortionen;
					}
					Parent.OfficePortionszahl.Minimum = minAnzahlPortionen;
					Parent.OfficePortionszahl.Maximum = maxAnzahlPortionen;

					CheckPortionSize();
				};
				Parent.OfficePortionszahl.ValueChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};

				// Each water-level option recalculates the portion weight.
				Parent.OfficeWassergehaltMinus15.CheckedChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};
				Parent.OfficeWassergehaltMinus10.CheckedChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};
				Parent.OfficeWassergehalt0.CheckedChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};
				Parent.OfficeWassergehalt10.CheckedChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};
				Parent.OfficeWassergehalt15.CheckedChanged += (object sender, EventArgs args) =>
				{
					CheckPortionSize();
				};

				// Both buttons book the order first; they differ only in whether the document is
				// shown or printed.
				Parent.OfficeCreateButton.Click += ShowAbholbeleg;
				Parent.OfficePrintButton.Click += PrintAbholbeleg;
			}

			/// <summary>
			/// Builds a single command-line argument in double quotes. Backslashes in front of a
			/// quote are doubled and the quote is escaped; trailing backslashes are doubled so they
			/// do not escape the closing quote. For example, say "hi" becomes "say \"hi\"", and
			/// C:\dir\ becomes "C:\dir\\". Null becomes an empty quoted argument.
			/// </summary>
			private static string QuoteArgument(string value)
			{
				var escaped = Regex.Replace(value ?? "", @"(\\*)""", "$1$1\\\"");
				escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
				return "\"" + escaped + "\"";
			}

			private void PrintAbholbeleg(object sender, EventArgs e)
			{
				Log.Manager.Add("Büro", "Druckvorgang eingeleitet", Valnezo.Log.Type.StagnantPad);
				Buchen();

				// Format 0 prints the newest delivery-note PDF; any other value uses the newest
				// receipt (bon) file.
				if (Configuration.Print.Abholbelege.Format == 0)
				{
					var file = Parent.Cart.GetAbholLieferscheine().Last();
					Valnezo.Printer.PrintPDF(Configuration.Print.Abholbelege.Printer, "", file.StoreLocally(), 1);
					// Extra copies go to the copy printer, but only when the license feature is
					// enabled and a positive count is configured.
					if (Configuration.License.features_copy_count && Configuration.Print.Abholbelege.Copies > 0)
					{
						Valnezo.Printer.PrintPDF(Configuration.Print.Abholbelege.CopyPrinter, "", file.StoreLocally(), Configuration.Print.Abholbelege.Copies);
					}
				}
				else
				{
					var file = Parent.Cart.GetAbholBons().Last();

					if (Configuration.Print.UsePrintHtml)
					{
						// Aufruf PrintHtml
						var exepath = new FileInfo(Application.ExecutablePath).DirectoryName;
						exepath = Path.Combine(exepath, "PrintHtml.exe");
						// The -p printer switch is passed only when a printer name is set;
						// otherwise only the file path is passed.
						if (!string.IsNullOrWhiteSpace(Configuration.Print.Abholbelege.Printer))
						{
							Process.Start(new ProcessStartInfo(exepath, "-p " + QuoteArgument(Configuration.Print.Abholbelege.Printer) + " " + QuoteArgument(file.StoreLocally())));
						}
						else
						{
							Process.Start(new ProcessStartInfo(exepath, QuoteArgument(file.StoreLocally())));
						}
						
						if (Configuration.License.features_copy_count && Configuration.Print.Abholbelege.Copies > 0)
						{
							// One separate PrintHtml process is started per copy, because no copy
							// count is passed to it.
							for (int n = 0; n < Configuration.Print.Abholbelege.Copies; n++)
							{
								if (!string.IsNullOrWhiteSpace(Configuration.Print.Abholbelege.CopyPrinter))
								{
									Process.Start(new ProcessStartInfo(exepath, "-p " + QuoteArgument(Configuration.Print.Abholbelege.CopyPrinter) + " " + QuoteArgument(file.StoreLocally())));
								}
								else
								{
									Process.Start(new ProcessStartInfo(exepath, QuoteArgument(file.StoreLocally())));
								}
							}
						}
					}
				}

				// The form is reset only after all print jobs have been started.
				Cleanup();
				Log.Manager.Add("Büro", "Druckvorgang beendet", Valnezo.Log.Type.StagnantPad);
			}

			/// <summary>
			/// Books the current office selection as a new cash sale. It discards the previous cart
			/// and customer, adds the product with its portioning and water options, prices the
			/// selected additives for extended recipes, stores the plate number and reference, and
			/// saves the cart.
			/// </summary>
			private void Buchen()
			{
				Log.Manager.Add("Büro", "Buchung gestartet", Valnezo.Log.Type.StagnantPad);
				Parent.CurrentCustomer = null;
				Parent.Cart = new cart(Parent);
				Parent.CurrentBeton = selectedBeton;
				Parent.CurrentExtendedBeton = selectedExtendedBeton;

				// The water offset is in tenths of a percent; the log divides by 10, so 150 is
				// logged as 15%. Later checks overwrite earlier ones, so if several options were
				// checked, 10 would win over 15.
				short water = 0;
				if (Parent.OfficeWassergehaltMinus15.Checked) water = -150;
				if (Parent.OfficeWassergehaltMinus10.Checked) water = -100;
				if (Parent.OfficeWassergehalt15.Checked) water = 150;
				if (Parent.OfficeWassergehalt10.Checked) water = 100;
				Log.Manager.Add("Büro", "Wassergehalt: " + (water / 10).ToString() + "%", Valnezo.Log.Type.StagnantPad);

				var item = Parent.Cart.AddProduct(
					selectedProdukt,
					Parent.OfficeMenge.Value,
					(int)Parent.OfficePortionszahl.Value,
					Parent.OfficePortionenArtAtOnce.Checked,
					Parent.OfficePortionenArtVariabel.Checked,
					water,
					Parent.OfficeAddAddtitiv.Checked && selectedBeton != null
				);

				List<Komponente> additive = new List<Komponente>();
				// Every control in the additive list is cast to CheckBox, and its Tag holds the
				// Komponente added by SelectProdukt.
				foreach (var control in Parent.OfficeAddtitivListe.Controls)
				{
					var checkbox = (CheckBox)control;
					if (checkbox.Checked)
					{
						var komponente = (Komponente)checkbox.Tag;
						Log.Manager.Add("Büro", "Additiv hinzugefügt: " + komponente.Name, Valnezo.Log.Type.StagnantPad);
						additive.Add(komponente);
					}
				}

				if (selectedExtendedBeton != null)
				{
					GuidRecordCollection<ExtendedBetonComponent> components = ExtendedBetonComponent.NachRezept((Guid)Parent.CurrentExtendedBeton.Id);
					// With net prices or e-invoicing active, the displayed unit price is computed
					// as Preis / (1 + Tax / 100). BasePriceValue and Price still use the stored
					// Preis.
					var netPrice = Configuration.Core.documentNetPrices || Configuration.Core.eRechnungActive;
					List<betonGebühren.Additiv> additivePrices = new();
					foreach (ExtendedBetonComponent component in components.Values)
					{
						Komponente komponente = Komponente.ById(component.Component);
						// Only additive components are priced. Unless the recipe forces its
						// additives, a component must also be among the ticked checkboxes.
						if (komponente.Art != KomponenteArt.ADDITIV) continue;
						if (!selectedExtendedBeton.Additive_forced && !additive.Contains(komponente)) continue;
						decimal additivePrice = default(decimal);
						if (komponente.PreisArt == PreisType.Volume)
						{
							// Volume-priced additives scale with the recipe amount and the
							// quantity: Preis 2, Amount 1.5 and Menge 3 give 9.
							additivePrice = komponente.Preis * component.Amount * Parent.OfficeMenge.Value;
							additivePrices.Add(new betonGebühren.Additiv()
							{
								Name = komponente.Name,
								BasePrice = String.Format("{0:C2}/kg", netPrice ? komponente.Preis / (1 + selectedProdukt.Tax / 100) : komponente.Preis),
								Price = additivePrice,
								BasePriceUnit = "kg",
								BasePriceValue = komponente.Preis,
								BasePriceFactor = component.Amount * Parent.OfficeMenge.Value,
								Component = komponente,
							});
						}
						else
						{
							// Other additives are priced per cubic metre: Preis 4 with Menge 3
							// gives 12.
							additivePrice = komponente.Preis * Parent.OfficeMenge.Value;
							additivePrices.Add(new betonGebühren.Additiv()
							{
								Name = komponente.Name,
								BasePrice = String.Format("{0:C2}/m³", netPrice ? komponente.Preis / (1 + selectedProdukt.Tax / 100) : komponente.Preis),
								Price = additivePrice,
								BasePriceUnit = "m³",
								BasePriceValue = komponente.Preis,
								BasePriceFactor = Parent.OfficeMenge.Value,
								Component = komponente,
							});
						}
					}
					Parent.Cart.SetAdditive(additivePrices);
				}

				Log.Manager.Add("Büro", "Kennzeichen: " + Parent.OfficeKennzeichen.Text, Valnezo.Log.Type.StagnantPad);
				Parent.Cart.Kennzeichen = Parent.OfficeKennzeichen.Text;

				Log.Manager.Add("Büro", "Referenz: " + Parent.OfficeReferenz.Text, Valnezo.Log.Type.StagnantPad);
				Parent.Cart.Referenz = Parent.OfficeReferenz.Text;

				Parent.Cart.Bezahlung = PaymentType.Bar;
				// Saving happens last, so the plate number, reference and payment type are part of
				// the stored cart.
				Parent.Cart.SaveToDatabase();
				Log.Manager.Add("Büro", "Buchung abgeschlossen", Valnezo.Log.Type.StagnantPad);
			}

			/// <summary>
			/// Returns the office form to its defaults after a booking. Setting Menge and the radio
			/// buttons fires their handlers, which recalculate the portion range, the field
			/// visibility and the weight.
			/// </summary>
			private void Cleanup()
			{
				Log.Manager.Add("Büro", "UI zurücksetzen gestartet", Valnezo.Log.Type.StagnantPad);
				Parent.OfficeMenge.Value = Parent.OfficeMenge.Minimum;
				Parent.OfficePortionszahl.Value = Parent.OfficePortionszahl.Minimum;

				// PerformClick on the manual option raises CheckedChanged, which makes the manual
				// portion fields visible again.
				Parent.OfficePortionenArtManually.PerformClick();
				foreach (var control in Parent.OfficeAddtitivListe.Controls)
				{
					var checkbox = (CheckBox)control;
					// Disabled checkboxes hold forced additives and stay checked.
					if (checkbox.Enabled) checkbox.Checked = false;
				}

				Parent.OfficeAddAddtitiv.Checked = false;
				Parent.OfficeWassergehalt0.PerformClick();

				Parent.OfficeKennzeichen.Text = "";
				Parent.OfficeReferenz.Text = "";

				Parent.OfficeMenge.Focus();
				Log.Manager.Add("Büro", "UI zurücksetzen abgeschlossen", Valnezo.Log.Type.StagnantPad);
			}

			private void ShowAbholbeleg(object sender, EventArgs e)
			{
				Log.Manager.Add("Büro", "Beleg anzeigen eingeleitet", Valnezo.Log.Type.StagnantPad);
				Buchen();

				if (Configuration.Print.Abholbelege.Format == 0)
				{
					var file = Parent.Cart.GetAbholLieferscheine().Last();
					// The dialog is modal and disposed on close; Cleanup runs only after it
					// closes.
					using (A4Browser formBrowser = new A4Browser(Parent, file.Name, file.StoreLocally(), true))
					{
						formBrowser.ShowDialog(Parent);
					}
				}
				else
				{
					var file = Parent.Cart.GetAbholBons().Last();
					using (BonBrowser formBrowser = new BonBrowser(Parent, file.Name, file.StoreLocally()))
					{
						formBrowser.ShowDialog(Parent);
					}
				}

				Cleanup();
				Log.Manager.Add("Büro", "Beleg anzeigen abgeschlossen", Valnezo.Log.Type.StagnantPad);
			}

			/// <summary>
			/// Computes the portion volume (Menge / portion count) and the portion weight. The
			/// weight starts from the recipe's weight and adds or removes 10 or 15 percent of its
			/// water weight. Retarder weight is then adjusted, and the result is multiplied by the
			/// portion volume. Example: Menge 3 and 4 portions give 0.75; a weight of 2400 with
			/// water weight 180 at +10% gives 2418. Without the additive flag, a retarder weight of
			/// 5 leaves 2413, and 2413 × 0.75 = 1809.75.
			/// </summary>
			private void CheckPortionSize()
			{
				// The division needs a nonzero portion count.
				Parent.OfficePortionsVolumen.Value = Parent.OfficeMenge.Value / Parent.OfficePortionszahl.Value;
				decimal portionWeight = default;

				if (selectedBeton != null)
				{
					portionWeight = selectedBeton.Weight;
					if (Parent.OfficeWassergehaltMinus15.Checked)
					{
						portionWeight -= selectedBeton.WaterWeight * 0.15M;
					}
					if (Parent.OfficeWassergehaltMinus10.Checked)
					{
						portionWeight -= selectedBeton.WaterWeight * 0.1M;
					}
					if (Parent.OfficeWassergehalt10.Checked)
					{
						portionWeight += selectedBeton.WaterWeight * 0.1M;
					}
					if (Parent.OfficeWassergehalt15.Checked)
					{
						portionWeight += selectedBeton.WaterWeight * 0.15M;
					}
					// For classic recipes, the whole retarder weight is removed when the additive
					// option is not ticked.
					if (!Parent.OfficeAddAddtitiv.Checked)
					{
						portionWeight -= selectedBeton.VerzögererWeight;
					}
				}

				if (selectedExtendedBeton != null)
				{
					portionWeight = selectedExtendedBeton.Weight / 10;
					if (Parent.OfficeWassergehaltMinus15.Checked)
					{
						portionWeight -= selectedExtendedBeton.WaterWeight * 0.15M;
					}
					if (Parent.OfficeWassergehaltMinus10.Checked)
					{
						portionWeight -= selectedExtendedBeton.WaterWeight * 0.1M;
					}
					if (Parent.OfficeWassergehalt10.Checked)
					{
						portionWeight += selectedExtendedBeton.WaterWeight * 0.1M;
					}
					if (Parent.OfficeWassergehalt15.Checked)
					{
						portionWeight += selectedExtendedBeton.WaterWeight * 0.15M;
					}
					List<Komponente> additive = new List<Komponente>();
					foreach (var control in Parent.OfficeAddtitivListe.Controls)
					{
						var checkbox = (CheckBox)control;
						if (checkbox.Checked)
						{
							var komponente = (Komponente)checkbox.Tag;
							additive.Add(komponente);
						}
					}
					// Only the retarder weight not covered by the ticked additives is removed: a
					// full retarder weight of 4 with 1 selected removes 3.
					portionWeight -= selectedExtendedBeton.VerzögererWeight - selectedExtendedBeton.VerzögererWeightBySelection(additive);
				}

				portionWeight *= Parent.OfficePortionsVolumen.Value;

				Parent.OfficePortionsGewicht.Value = portionWeight;
			}

			/// <summary>
			/// All eight portion controls are shown only when manual portioning is checked, and
			/// hidden otherwise.
			/// </summary>
			private void PortionierungArtGeändert(object sender, EventArgs e)
			{
				Label officePortionszahlLabel = Parent.OfficePortionszahlLabel;
				NumericUpDown officePortionszahl = Parent.OfficePortionszahl;
				officePortionszahlLabel.Visible = (officePortionszahl.Visible = (Parent.OfficePortionsVolumenLabel.Visible = (Parent.OfficePortionsVolumen.Visible = (Parent.OfficePortionsVolumenUnit.Visible = (Parent.OfficePortionsGewichtLabel.Visible = (Parent.OfficePortionsGewicht.Visible = (Parent.OfficePortionsGewichtUnit.Visible = Parent.OfficePortionenArtManually.Checked)))))));
			}

			internal void Activate()
			{
				Log.Manager.Add("UI", "Ansicht Büro geladen", Valnezo.Log.Type.StagnantPad);
				Parent.lastActivity = DateTime.Now;

				while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
				Parent.SelectLangauge(Parent.OfficeTab);

				// Reset rebuilds the product buttons and portion limits before the tab is shown.
				Reset();

				// The office view installs no key handler, so the form's controls handle keys
				// themselves.
				Parent.ActiveKeyPressHandler = null;

				Parent.TabControl.TabPages.Add(Parent.OfficeTab);
				Application.DoEvents();
				Parent.OfficeTab.Invalidate(true);
			}

			public void Reset()
			{
				var netPrice = Configuration.Core.documentNetPrices || Configuration.Core.eRechnungActive;
				// A copy is enumerated, so every button is removed and disposed. The buttons use
				// the panel's font, which is not disposed.
				foreach (Control control in Parent.OfficeProduktListe.Controls.Cast<Control>().ToList())
				{
					Parent.OfficeProduktListe.Controls.Remove(control);
					control.Dispose();
				}

				// Products are refilled from scratch on every Reset.
				Parent.OfficeProduktListe.Controls.Clear();
				Produkte.Clear();

				foreach (KeyValuePair<Guid, Artikel> artikelPair in Artikel.All())
				{
					// In kiosk mode, items sold at the terminal are listed; otherwise items sold
					// at the till. The item must also reference a non-empty recipe of the type
					// matching the version3 setting.
					if (artikelPair.Value.VerkaufTerminal && Configuration.Terminal.kioskMode ||
						(artikelPair.Value.VerkaufKasse && !Configuration.Terminal.kioskMode))
					{
						if (Configuration.Core.version3 && artikelPair.Value.ExtendedBeton is Guid && artikelPair.Value.ExtendedBeton != Guid.Empty)
						{
							Produkte.Add(artikelPair.Value);
						}
						else if (!Configuration.Core.version3 && artikelPair.Value.Beton is Guid && artikelPair.Value.Beton != Guid.Empty)
						{
							Produkte.Add(artikelPair.Value);
						}
					}
				}

				// Values 1 to 5 pick the sort key; any other value keeps the order returned by
				// Artikel.All().
				switch (Configuration.Terminal.productSorting)
				{
					case 1: // Bezeichnung
						Produkte = Configuration.Terminal.productSortingDescending ? Produkte.OrderByDescending(p => p.Name).ToList() : Produkte.OrderBy(p => p.Name).ToList();
						break;
					case 2: // PLU
						Produkte = Configuration.Terminal.productSortingDescending ? Produkte.OrderByDescending(p => p.PLU).ToList() : Produkte.OrderBy(p => p.PLU).ToList();
						break;
					case 3: // Sorting
						Produkte = Configuration.Terminal.productSortingDescending ? Produkte.OrderByDescending(p => p.Sorting).ToList() : Produkte.OrderBy(p => p.Sorting).ToList();
						break;
					case 4: // Preis
						Produkte = Configuration.Terminal.productSortingDescending ? Produkte.OrderByDescending(p => p.Price).ToList() : Produkte.OrderBy(p => p.Price).ToList();
						break;
					case 5: // Artikelnummer
						Produkte = Configuration.Terminal.productSortingDescending ? Produkte.OrderByDescending(p => p.Artikelnummer).ToList() : Produkte.OrderBy(p => p.Artikelnummer).ToList();
						break;
				}

				foreach (Artikel artikel in Produkte)
				{
					Button button = new Button();
					button.FlatStyle = FlatStyle.Flat;
					button.FlatAppearance.BorderSize = 1;
					button.Size = new System.Drawing.Size(209, 60);
					button.Text = artikel.Name;
					button.Tag = artikel;
					button.Click += SelectProdukt;
					if (artikel.BackColor != System.Drawing.Color.Empty)
					{
						button.BackColor = artikel.BackColor;
					}
					if (artikel.ForeColor != System.Drawing.Color.Empty)
					{
						button.ForeColor = artikel.ForeColor;
					}
					Parent.OfficeProduktListe.Controls.Add(button);
				}

				// The first product is selected automatically so that the recipe fields are
				// filled.
				if (Parent.OfficeProduktListe.Controls.Count > 0)
				{
					SelectProdukt(Parent.OfficeProduktListe.Controls[0], EventArgs.Empty);
				}

				// Both portion limits come from the configured model. They are set before Menge is
				// assigned, because that assignment fires the Menge handler, which divides by
				// them.
				minPortion = (double)Model.ById((uint)Configuration.Terminal.modelId).MinimumPortion;
				maxPortion = (double)Model.ById((uint)Configuration.Terminal.modelId).MaximumPortion;

				// The right-hand assignment runs first: Value becomes minPortion, then Minimum is
				// set to the same value.
				Parent.OfficeMenge.Minimum = Parent.OfficeMenge.Value = (decimal)minPortion;
			}

			/// <summary>
			/// Selects a product from its button. It loads the matching recipe for the configured
			/// version, and for extended recipes it builds one checkbox per additive component. It
			/// then marks the chosen button with a thicker border.
			/// </summary>
			private void SelectProdukt(object sender, EventArgs e)
			{
				selectedProdukt = (Artikel)((Button)sender).Tag;
				Log.Manager.Add("Büro", "Produkt gewählt: " + selectedProdukt.Name, Valnezo.Log.Type.StagnantPad);

				/* Beton-Optionen */
				if (Configuration.Core.version3)
				{
					selectedBeton = null;
					selectedExtendedBeton = ExtendedBeton.NachId((Guid)selectedProdukt.ExtendedBeton);
					Parent.OfficeAddAddtitiv.Visible = false;
					// Extended recipes use the per-additive checkbox list instead of the single
					// additive option.
					Parent.OfficeAddtitivListe.Visible = Parent.OfficeAddtitivListeLabel.Visible = true;
					// The old checkboxes are cleared before the new recipe's additives are added.
					Parent.OfficeAddtitivListe.Controls.Clear();
					if (selectedExtendedBeton != null)
					{
						GuidRecordCollection<ExtendedBetonComponent> components = ExtendedBetonComponent.NachRezept((Guid)selectedExtendedBeton.Id);
						foreach (ExtendedBetonComponent component in components.Values)
						{
							Komponente komponente = Komponente.ById(component.Component);
							if (komponente.Art != KomponenteArt.ADDITIV) continue;
							var additivCheckbox = new System.Windows.Forms.CheckBox();
							additivCheckbox.UseVisualStyleBackColor = true;
							additivCheckbox.Text = komponente.Name;
							additivCheckbox.Tag = komponente;
							Parent.OfficeAddtitivListe.Controls.Add(additivCheckbox);
							// Forced additives are checked and locked. This happens before the
							// handler is attached, so it does not trigger a recalculation.
							if (selectedExtendedBeton.Additive_forced)
							{
								additivCheckbox.Checked = true;
								additivCheckbox.Enabled = false;
							}
							additivCheckbox.CheckedChanged += (object o, EventArgs args) =>
							{
								CheckPortionSize();
							};
						}
					}
				}
				else
				{
					// Classic recipes use the single additive option and hide the checkbox list.
					selectedBeton = Beton.NachId((Guid)selectedProdukt.Beton);
					selectedExtendedBeton = null;
					Parent.OfficeAddAddtitiv.Visible = true;
					Parent.OfficeAddtitivListe.Visible = Parent.OfficeAddtitivListeLabel.Visible = false;
				}

				/* Button-Markierung */
				foreach (Button button in Parent.OfficeProduktListe.Controls)
				{
					button.FlatAppearance.BorderSize = 1;
				}
				((Button)sender).FlatAppearance.BorderSize = 3;
			}

		}
	}
}
