/*
 * A WinForms timer ticking every 100 ms runs periodic jobs on the UI thread. Outside kiosk mode it
 * starts the bill checks once the stored last-check date is before today. At most once a minute it
 * decides whether to show the ZVT end-of-day dialog. Init must be called before any job runs; the
 * static fields throttle and guard the dialog.
 */
using System.Windows.Forms;

namespace BRANELOR.Kasse
{
    public static class GlobalTimer
    {
        private static Timer timer;

        public static void Init()
        {
            timer = new Timer();
            // The ZVT job throttles itself to 60 seconds through lastZvtTry.
            timer.Interval = 100;
            timer.Tick += new System.EventHandler(RunJobs);
            timer.Start();
        }

        /// <summary>
        /// MinValue lets the very first tick pass the 60-second check.
        /// </summary>
        static System.DateTime lastZvtTry = System.DateTime.MinValue;
        /// <summary>
        /// ShowDialog keeps pumping messages, so ticks still fire while the dialog is open; this
        /// flag makes them return early until the dialog closes.
        /// </summary>
        static volatile bool ZVTBlocked = false;
        private static void RunJobs(object sender, System.EventArgs e)
        {
            if (!Valnezo.Configuration.Terminal.kioskMode)
            {
                if (Valnezo.Configuration.Core.rechnungslegungAktiv && Valnezo.Configuration.Core.lastBillCheck.Date < System.DateTime.Now.Date)
                {
                    Valnezo.Bills.Manager.CheckForOpenBills();
                }
                if (Valnezo.Configuration.Kiosk.ShowExport && Valnezo.Configuration.Kiosk.LastExport.Date < System.DateTime.Now.Date)
                {
                    Valnezo.KioskManager.CheckForOpenBills(false);
                }
            }

            // Prüfung für ZVT-Abschluss
            if ((System.DateTime.Now - lastZvtTry).TotalSeconds >= 60)
            {
                lastZvtTry = System.DateTime.Now;
                if (Valnezo.Configuration.Zvt.EndOfDay && Valnezo.Configuration.Zvt.Aktiv && !Valnezo.Global.ForeGroundBlocked)
                {
                    Valnezo.Global.ForeGroundBlocked = true;
                    // True when the last sync lies within the past 24 hours.
                    var needUpdate = Valnezo.Configuration.Core.LastZvtSync.AddDays(1) >= System.DateTime.Now; // Letzte Aktualisierung war heute

                    // EndOfDayTime counts minutes since midnight, so 1350 gives 22 hours here and
                    // 30 minutes below, which is 22:30 today.
                    var updateTime = System.DateTime.Now.Date.AddHours((double)System.Math.Floor((decimal)Valnezo.Configuration.Zvt.EndOfDayTime / 60)); //Startzeit Stunde
                    updateTime = updateTime.AddMinutes((double)System.Math.Floor((decimal)Valnezo.Configuration.Zvt.EndOfDayTime % 60)); // Startzeit Minute

                    if (ZVTBlocked)
                        return;
                    

                    // Runs when unplanned and the last sync is over a day old, or when planned,
                    // the last sync precedes today's time and that time has passed.
                    if (!(Valnezo.Configuration.Zvt.PlanEndOfDay || needUpdate) || (Valnezo.Configuration.Zvt.PlanEndOfDay && Valnezo.Configuration.Core.LastZvtSync < updateTime && updateTime.TimeOfDay < System.DateTime.Now.TimeOfDay))
                    {
                        ZVTBlocked = true;
                        Valnezo.Log.Manager.Add("BRANELOR.Kasse.NewMainForm", "ZVT-Tagesabschluss geplan: LastSync: " + Valnezo.Configuration.Core.LastZvtSync.ToString() + "; heutige Update-Zeit: " + updateTime.ToString() + "; geplant: " + (Valnezo.Configuration.Zvt.PlanEndOfDay ? "Ja" : "Nein"), Valnezo.Log.Type.Info);
                        using (Forms.ZVT_Buchung FormZvtBuchung = new Forms.ZVT_Buchung())
                        {
                            Valnezo.Log.Manager.Add("BRANELOR.Kasse.NewMainForm", "ZVT-Tagesabschluss gestartet", Valnezo.Log.Type.Info);
                            FormZvtBuchung.FormClosed += new FormClosedEventHandler((o2, e2) => { ZVTBlocked = false; });
                            FormZvtBuchung.ShowDialog();
                        }
                    }
                    else
                    {
                        // Releases the foreground flag when no end-of-day run is due.
                        Valnezo.Global.ForeGroundBlocked = false;
                    }
                }
            }
        }
    }
}
