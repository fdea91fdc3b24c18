using System;
using System.Collections.Generic;
using Valnezo.LocalDatabase.Tables;

namespace Valnezo.Bills
{
    /// <summary>
    /// The daily invoicing check that GlobalTimer runs while Core.rechnungslegungAktiv is set: it
    /// marks today as checked (Core.lastBillCheck) and reports the customers whose collective
    /// invoice is due today and who have unpaid carts (Kunde.MitOffenenRechnungen).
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
