/*
 * Collects bills whose LieferscheinA4PdfGuid is set and shows them in a kiosk form. The bills come
 * from a worker thread and date from the last export or from the start of yesterday.
 * Config.BillManagerLock stops a second run while one is active. Global.ForeGroundBlocked makes
 * the dialog wait until no other foreground user holds that flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;

namespace Valnezo
{
    public static class KioskManager
    {
        public static void CheckForOpenBills(bool last24h = false)
        {
            if (Config.BillManagerLock)
                return;

            Config.BillManagerLock = true;

            // The context is captured on the calling thread before the worker starts. With no
            // current context, the base Send runs the form on the worker thread itself.
            var callbackContext = SynchronizationContext.Current ?? new SynchronizationContext();

            var thread = new Thread(() =>
            {
                var items = new List<Warenkorb>();

                DateTime currentTime = DateTime.Now;

                DateTime fromTime;
                // This is the start of the previous day, not now minus 24 hours, so a call at
                // 15:00 covers 39 hours.
                if (last24h) fromTime = DateTime.Now.Date.AddDays(-1);
                else fromTime = Configuration.Kiosk.LastExport;

                foreach (var billPair in Warenkorb.AllSince(fromTime))
                {
                    var bill = billPair.Value;

                    if (bill.LieferscheinA4PdfGuid != Guid.Empty)
                    {
                        items.Add(bill);
                    }
                }

                // Stores the time taken before the scan, not after it.
                Configuration.Kiosk.LastExport = currentTime;

                // On this early return the lock is released; otherwise the kiosk form releases
                // it when it closes.
                if (items.Count == 0)
                {
                    Config.BillManagerLock = false;
                    return;
                }

                try
                {
                    // Polls every 50 ms until the flag is cleared, then claims it for the dialog.
                    while (Global.ForeGroundBlocked)
                    {
                        System.Threading.Thread.Sleep(50);
                    }

                    Global.ForeGroundBlocked = true;

                    // Callback to UI thread
                    callbackContext.Send(s =>
                    {
                        var kioskForm= new KioskForm(items);
                        kioskForm.ShowDialog();
                    }, null);
                }
                catch
                {

                }
            });

            thread.Start();
        }
    }

}
