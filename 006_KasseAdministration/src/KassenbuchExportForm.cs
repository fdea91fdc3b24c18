using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Holds what the cash-book export shares with the export manager: its texts and the product
    /// summary.
    /// </summary>
    public class KassenbuchExportForm : Form
    {
        /// <summary>The export's texts, read from the administration's string resources.</summary>
        internal class Strings : _strings
        {
        }

        /// <summary>
        /// One line of the product summary: the items of one product and unit added up over all
        /// exported carts. Netto is worked out from the gross total and each item's tax rate.
        /// </summary>
        public class ProduktItem
        {
            private static readonly List<ProduktItem> items = new List<ProduktItem>();

            public static IEnumerable<ProduktItem> Items => items;

            public string Name { get; private set; }
            public string Einheit { get; private set; }
            public decimal Menge { get; private set; }
            public decimal Netto { get; private set; }
            public decimal Brutto { get; private set; }

            public static void Clear()
            {
                items.Clear();
            }

            public static void Add(WarenkorbPosten posten)
            {
                var item = items.FirstOrDefault(i => i.Name == posten.ProductName && i.Einheit == posten.Einheit);
                if (item == null)
                {
                    item = new ProduktItem { Name = posten.ProductName, Einheit = posten.Einheit };
                    items.Add(item);
                }
                decimal brutto = posten.Amount * posten.Einzelpreis;
                item.Menge += posten.Amount;
                item.Brutto += brutto;
                item.Netto += brutto / (1 + posten.Steuersatz / 100);
            }
        }
    }
}
