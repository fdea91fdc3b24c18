/*
 * Holds per-instance selection state for office: a product list, portion bounds, and the selected
 * product and concrete records, all starting empty, zero or null.
 */
using System.Collections.Generic;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        public partial class office
        {
            List<Artikel> Produkte = new List<Artikel>();            
            double minPortion = 0;
            double maxPortion = 0;
            Artikel selectedProdukt = null;
            Beton selectedBeton = null;
            ExtendedBeton selectedExtendedBeton = null;
            public office()
            {
               
            }
        }
    }
}
