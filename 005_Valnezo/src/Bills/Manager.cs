using System;
using System.Collections.Generic;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace Valnezo.Bills
{
    /// <summary>
    /// The daily invoicing check that GlobalTimer runs while Core.rechnungslegungAktiv is set: it
    /// marks today as checked (Core.lastBillCheck) and reports the customers whose collective
    /// invoice is due today and who have unpaid carts (Kunde.MitOffenenRechnungen). With automatic
    /// billing licensed, each of them gets one invoice for those carts that have none yet.
    /// </summary>
    public static class Manager
    {
        public static List<Kunde.KundeMitBestellungen> CheckForOpenBills()
        {
            // Marked first, so the timer does not start the check again while it runs or fails.
            Configuration.Core.lastBillCheck = DateTime.Now;
            List<Kunde.KundeMitBestellungen> due = new List<Kunde.KundeMitBestellungen>();
            try
            {
                due = Kunde.MitOffenenRechnungen;
                foreach (Kunde.KundeMitBestellungen customer in due)
                {
                    Log.Manager.Add("Bills.Manager", $"Sammelrechnung fällig: {customer.Customer} ({customer.Bestellungen.Count} offene Einkäufe)", Log.Type.Info);
                    if (!Configuration.License.featuresAutomaticBilling) continue;

                    // One invoice for the carts not billed yet, each linked to it, so no cart is billed twice.
                    GuidRecordCollection<Warenkorb> carts = new GuidRecordCollection<Warenkorb>();
                    foreach (KeyValuePair<Guid, Warenkorb> cart in customer.Bestellungen)
                        if (cart.Value.Invoice == null || cart.Value.Invoice == Guid.Empty) carts.Add(cart.Key, cart.Value);
                    Rechnung invoice = carts.Count == 0 ? null : Rechnung.ErzeugeAusBestellung(carts, customer.Customer);
                    if (invoice == null) continue;
                    foreach (Warenkorb cart in carts.Values)
                    {
                        cart.Invoice = invoice.Id;
                        cart.Save();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Manager.Add("Bills.Manager", "Prüfung der offenen Rechnungen fehlgeschlagen", e, Log.Type.Warning);
            }
            return due;
        }
    }
}
