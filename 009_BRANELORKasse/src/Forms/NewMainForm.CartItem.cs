/*
 * Models one line of the cash register cart. Building a CartItem from an Artikel gives concrete
 * articles a BetonProperties record. It also gathers, at that moment, the automatic fees and
 * discount rates that apply today, so the result depends on the current date and the holiday table
 * at construction time. Separate factories create subtotal markers, percentage surcharges tied to
 * a base item, and fixed-price lines without an article. SubItems later picks the single best
 * automatic discount from the gathered rates, unless a manual discount or price correction has
 * been set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valnezo.Forms;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
	public partial class NewMainForm : Form, ProgressHandlingFormInterface
	{
		/// <summary>
		/// Per-line concrete options; Code and CodeNumber can only be set from within this
		/// assembly, the other values from anywhere.
		/// </summary>
		public class BetonProperties {
			public bool AtOnce { get; set; } = false;
			public bool VariableMenge { get; set; } = false;
			public int Portionen { get; set; } = 1;
			public byte[] Code { get; internal set; } = new byte[0];
			public UInt64 CodeNumber { get; internal set; } = 0;
			public Int16 Water { get; set; } = 0;
			public bool Verzoegerer { get; set; } = false;
		}

		public class CartItem {
			public Boolean IsZws { get; private set; } = false;

			public Artikel Artikel { get; private set; } = null;

			public List<Gebühren> Gebühren { get; set; } = new List<Gebühren>();

			public List<betonGebühren.Additiv> Additive { get; set; } = new List<betonGebühren.Additiv>();

			public decimal Menge { get; set; } = 1;

			public BetonProperties BetonProperties { get; private set; } = null;

			public CartItem BaseItem { get; private set; } = null;

			public List<Rabattsatz> Rabatte { get; set; } = new List<Rabattsatz>();

			/// <summary>
			/// Returns a new subtotal marker on every read; it has no Artikel, so its SubItems list
			/// is always empty.
			/// </summary>
			public static CartItem Zws {
				get {
					CartItem result = new CartItem();
					result.IsZws = true;

					return result;
				}
			}

			/// <summary>
			/// Manual overrides: once any of these three is non-null, SubItems skips the automatic
			/// discount choice entirely.
			/// </summary>
			public decimal? discountPercent { get; set; } = null;
			public decimal? discountPrice { get; set; } = null;
			public decimal? correctedPrice { get; set; } = null;

            public CartItem(Artikel artikel) {
				Artikel = artikel;

				// Either id being set and non-empty gives the item a fresh BetonProperties;
				// otherwise it stays null, which marks an ordinary product.
				if (artikel.Beton != null && artikel.Beton != Guid.Empty)
					BetonProperties = new BetonProperties();

				if (artikel.ExtendedBeton != null && artikel.ExtendedBeton != Guid.Empty)
					BetonProperties = new BetonProperties();

				// Fees and discounts are read once here, from the tables and the date as they are
				// at construction time.
				CheckForGebühren(artikel);

			}

			private CartItem() { }

			private void CheckForGebühren(Artikel artikel) {
				// Constant true, so holidayAll becomes true whenever any holiday entry falls on
				// today's date.
				bool isHoliday = true;
				Dictionary<Guid, Gebühren> imported = new Dictionary<Guid, Gebühren>();

				GuidRecordCollection<Gebühren> allFees = Valnezo.LocalDatabase.Tables.Gebühren.All();
				GuidRecordCollection<Gebühren> specialFees = Valnezo.LocalDatabase.Tables.Gebühren.ByArtikel(artikel.Id.Value);

				bool holidayAll   = false;
				bool holidayTyp1  = false;
				bool holidayTyp2  = false;

				// Holiday flags are OR-ed over all entries dated today, so two holidays on the
				// same day combine their types.
				foreach(KeyValuePair<Guid, Feiertag> feiertag in Feiertag.Alle()) {
					if (feiertag.Value.Date.Date == DateTime.Now.Date) {
						holidayAll  |= isHoliday;
						holidayTyp1 |= feiertag.Value.Typ1;
						holidayTyp2 |= feiertag.Value.Typ2;
					}
				}

				// Uses the customer record found for the current customer's Parent, falling back
				// to the current customer itself; stays null without a current customer.
				Kunde customer = Program.MainForm.CurrentCustomer == null ? null : Kunde.NachId(Program.MainForm.CurrentCustomer.Parent) ?? Program.MainForm.CurrentCustomer;

				// Product-specific fees are taken first. A non-optional fee qualifies when one of
				// its day flags matches today, or when it has no day flags at all and so applies
				// every day. Example: a fee with only Sunday set is added on a Sunday and skipped
				// on a Saturday.
				foreach (KeyValuePair<Guid, Gebühren> entry in specialFees) {
					if (entry.Value.Optional)
						continue;

					if (!imported.ContainsKey(entry.Key)) {
						if ((entry.Value.Saturday && DateTime.Now.DayOfWeek == DayOfWeek.Saturday) ||
							(entry.Value.Sunday   && DateTime.Now.DayOfWeek == DayOfWeek.Sunday)   ||
							(entry.Value.HolidayAll  && holidayAll) ||
							(entry.Value.HolidayTyp1 && holidayTyp1) ||
							(entry.Value.HolidayTyp2 && holidayTyp2) ||
							(!entry.Value.Saturday && !entry.Value.Sunday &&
							 !entry.Value.HolidayAll && !entry.Value.HolidayTyp1 && !entry.Value.HolidayTyp2)) {

							imported.Add(entry.Key, entry.Value);
						}
					}
				}

				// General fees count only with AllProducts set and use the same day test; the key
				// check keeps a fee already taken from the product list from being added twice.
				foreach (KeyValuePair<Guid, Gebühren> entry in allFees) {
					if (entry.Value.Optional)
						continue;

					if (entry.Value.AllProducts)
						if (!imported.ContainsKey(entry.Key))
							if ((entry.Value.Saturday && DateTime.Now.DayOfWeek == DayOfWeek.Saturday) ||
								(entry.Value.Sunday   && DateTime.Now.DayOfWeek == DayOfWeek.Sunday)   ||
								(entry.Value.HolidayAll  && holidayAll) ||
								(entry.Value.HolidayTyp1 && holidayTyp1) ||
								(entry.Value.HolidayTyp2 && holidayTyp2) ||
								(!entry.Value.Saturday && !entry.Value.Sunday &&
								 !entry.Value.HolidayAll && !entry.Value.HolidayTyp1 && !entry.Value.HolidayTyp2)) {

								imported.Add(entry.Key, entry.Value);
							}
				}

				Gebühren.AddRange(imported.Values);

				Dictionary<Guid, Rabattsatz> importedDiscs = new Dictionary<Guid, Rabattsatz>();

				GuidRecordCollection<Rabattsatz> discountsCustomer = customer != null ? Rabattsatz.ByKunde(customer.Id.Value) : null;
				GuidRecordCollection<Rabattsatz> discountsGeneral  = Rabattsatz.All();
				GuidRecordCollection<Rabattsatz> discountsProduct  = Rabattsatz.ByArtikel(artikel.Id.Value);

				// Discount rates for this article come first, then general rates flagged
				// AllProducts; duplicates by key are dropped and no date filtering applies.
				foreach (KeyValuePair<Guid, Rabattsatz> entry in discountsProduct) {
					if (!importedDiscs.ContainsKey(entry.Key)) {
						importedDiscs.Add(entry.Key, entry.Value);
					}
				}

				foreach (KeyValuePair<Guid, Rabattsatz> entry in discountsGeneral) {
					if(entry.Value.AllProducts) {
						if (!importedDiscs.ContainsKey(entry.Key)) {
							importedDiscs.Add(entry.Key, entry.Value);
						}
					}
				}
				Rabatte.AddRange(importedDiscs.Values);
			}

			/// <summary>
			/// Percent and BaseItem are set only by AddPercent, FixedPrice and Tax only by
			/// AddFixed.
			/// </summary>
			public decimal Percent { get; private set; } = 0;
			public decimal FixedPrice { get; private set; } = 0;
			public decimal Tax { get; private set; } = 0;

			public static CartItem AddPercent(decimal percent, CartItem baseItem) {
				CartItem result = new CartItem();
				result.Percent = percent;
				result.BaseItem = baseItem;

				return result;
			}

			public static CartItem AddFixed(decimal fixedPrice, decimal tax) {
				CartItem result = new CartItem();
				result.FixedPrice = fixedPrice;
				result.Tax = tax;

				return result;
			}
			/// <summary>
			/// Yields at most one entry, the automatic discount for this line; items built by
			/// AddPercent, AddFixed or Zws have no Artikel and return an empty list.
			/// </summary>
			public List<SubItem> SubItems {
				get {
					List<SubItem> result = new List<SubItem>();
					if (Artikel == null)
						return result;
					Rabattsatz curDisc = null;
					// A positive FixedPrice replaces article price times quantity as the base for
					// thresholds and percentages.
					decimal productprice = FixedPrice > 0 ? FixedPrice : Artikel.Price*Menge;
					if (discountPercent == null && discountPrice == null && correctedPrice == null) {
						foreach (Rabattsatz rabattsatz in Rabatte) {
							// A rate qualifies only when the base is strictly above its MinValue.
							// The qualifying rate worth more wins, counting a fixed rate as its
							// FixedPrice and any other as Percentage/100 of the base. Example:
							// with base 200, a 5 % rate is worth 10 and a fixed 8 is worth 8, so
							// the 5 % rate is kept; ties keep the earlier rate.
							if (productprice > rabattsatz.MinValue) {
								if (curDisc == null) {
									curDisc = rabattsatz;
								}
								else {
									decimal oldDiscVal = curDisc.FixedPrice > 0 ? curDisc.FixedPrice : curDisc.Percentage / 100 * productprice;
									decimal newDiscVal = rabattsatz.FixedPrice > 0 ? rabattsatz.FixedPrice : rabattsatz.Percentage / 100 * productprice;
									if (newDiscVal > oldDiscVal) {
										curDisc = rabattsatz;
									}
								}
							}
						}

						if (curDisc != null) {
							// A fixed discount becomes Amount -1 in currency with Value the fixed
							// sum; a percentage discount becomes Amount minus the percentage with
							// Value the base price.
							result.Add(new SubItem() {
								Name = curDisc.Name,
								Amount = curDisc.FixedPrice > 0 ? -1 : -curDisc.Percentage,
								Unt = curDisc.FixedPrice > 0 ? SubItem.SubItemUnit.Curreny : SubItem.SubItemUnit.Percent,
								Value = curDisc.FixedPrice > 0 ? curDisc.FixedPrice : productprice
							});
						}
					}

					return result;
				}
			}

			/// <summary>
			/// One derived line shown under a cart item; Unt tells how Amount and Value are to be
			/// read.
			/// </summary>
			public class SubItem
			{
				public string Name { get; set; }
				public decimal Amount { get; set; }
				public decimal Value { get; set; }

				public SubItemUnit Unt { get; set; }

				public enum SubItemUnit
				{
					Percent,
					Curreny,
					None
				}
			}
		}
	}
}
