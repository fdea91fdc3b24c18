/*
 * Handlers for the main till window. They refresh the licence from the company API into the static
 * Configuration.License settings, and show background sync progress in the status bar. They also
 * open the admin window behind an access dialog, set or remove a per-user browser emulation
 * registry value, and open the sync-state and browser-test dialogs. The adminForm and
 * adminFormOpen fields carry state between OpenAdminForm and the admin window's close handler.
 * Global.SyncResult is read on every progress report and drives the sync status icon and text.
 */
using KasseAdministration;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Log = Valnezo.Log;
using Api = Valnezo.Api;

namespace BRANELOR.Kasse.Forms
{    
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        /// <summary>
        /// Reads the company record with the terminal's stored company id and password and copies
        /// each field into Configuration.License, plus the shop domain and company name. Each
        /// feature flag becomes true when its value parses to an integer above zero, so "3" gives
        /// true while "0" or "-1" give false. A missing key or a non-numeric value throws and stops
        /// the copying: fields set before that point keep their new values and later ones keep
        /// their old ones.
        /// </summary>
        protected void TryUpdateLicense()
        {
            Log.Manager.Add("Hauptfenster", "Lizenz-Update gestartet", Log.Type.TRACE);
            try
            {
                Dictionary<string, string> result = Api.Companies.Get(Valnezo.Configuration.Terminal.companyId.ToString(), Valnezo.Configuration.Terminal.companyPassword);
                Valnezo.Configuration.License.featuresLieferschein = int.Parse(result["features_lieferschein"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresSignpad = int.Parse(result["features_signpad"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresSammelrechnung = int.Parse(result["features_sammelrechnung"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresSync = int.Parse(result["features_sync"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresOnlineshop = int.Parse(result["features_onlineshop"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresDiscounts = int.Parse(result["features_discounts"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresAutomaticBilling = int.Parse(result["features_automatic_billing"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresLinkedCustomers = int.Parse(result["features_linked_customers"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresRfid = int.Parse(result["features_rfid"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresCardPayment = int.Parse(result["features_card_payment"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresContinousMixing = int.Parse(result["features_continous_mixing"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_copy_count = int.Parse(result["features_copy_count"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_document_export = int.Parse(result["features_document_export"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_bill_journal = int.Parse(result["features_bill_journal"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_order_journal = int.Parse(result["features_order_journal"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_journal_export = int.Parse(result["features_journal_export"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_custom_articles = int.Parse(result["features_custom_articles"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_backup_manager = int.Parse(result["features_backup_manager"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_variable_menge = int.Parse(result["features_variable_menge"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresRezepte = int.Parse(result["features_rezepte"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresAutomaticExport = int.Parse(result["features_auto_export"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresMulticategories = int.Parse(result["features_multi_categories"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresMultiRabatt = int.Parse(result["features_multi_rabatt"]) > 0 ? true : false;
                Valnezo.Configuration.License.featuresFees = int.Parse(result["features_fees"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_anlagen_status = int.Parse(result["features_anlagen_status"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_sms_communication = int.Parse(result["features_sms_communication"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_email_communication = int.Parse(result["features_email_communication"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_mix_protocol = int.Parse(result["features_mix_protocol"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_statistik = int.Parse(result["features_statistik"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_erechnung = int.Parse(result["features_erechnung"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_ean_scanner = int.Parse(result["features_ean_scanner"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_digital_id = int.Parse(result["features_digital_id"]) > 0 ? true : false;
                Valnezo.Configuration.License.features_log_manager = int.Parse(result["features_log_manager"]) > 0 ? true : false;
                // The licensed PC count is kept as a number, not reduced to a flag.
                Valnezo.Configuration.License.license_pcs = int.Parse(result["license_pcs"]);
                Valnezo.Configuration.License.wartungsvertrag = int.Parse(result["wartungsvertrag"]) > 0 ? true : false;
                DateTime date;
                // A date that fails to parse becomes an empty string instead of throwing, so a
                // blank or malformed date from the server does not stop the update. A parsed date
                // is stored as short date text in the current culture.
                Valnezo.Configuration.License.wartungsvertrag_beginn = DateTime.TryParse(result["wartungsvertrag_beginn"], out date) ? date.ToShortDateString() : "";
                Valnezo.Configuration.License.wartungsvertrag_ende = DateTime.TryParse(result["wartungsvertrag_ende"], out date) ? date.ToShortDateString() : "";
                Valnezo.Configuration.License.wartungsvertrag_projektnummmer = result["wartungsvertrag_projektnummmer"];
                Valnezo.Configuration.License.wartungsvertrag_nummer = result["wartungsvertrag_nummer"];
                Valnezo.Configuration.License.wartungsvertrag_modell = result["wartungsvertrag_modell"];
                Valnezo.Configuration.License.projektnummer = result["projektnummer"];
                Valnezo.Configuration.License.seriennummer = result["seriennummer"];
                Valnezo.Configuration.License.lieferschein_nummer = result["lieferschein_nummer"];
                Valnezo.Configuration.License.lieferschein_datum = DateTime.TryParse(result["lieferschein_datum"], out date) ? date.ToShortDateString() : "";
                Valnezo.Configuration.Core.shopDomain = result["shop_domain"];
                Valnezo.Configuration.Terminal.companyName = result["name"];
            }
            catch (Exception ex)
            {
                // Errors are only logged and never rethrown, so callers continue with whatever
                // licence values are currently set.
                Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.TryUpdateLicense", "Error while updating license", ex, Log.Type.ERROR);
            }
            // Logged on success and on failure alike, because the catch above swallows the
            // exception.
            Log.Manager.Add("Hauptfenster", "Lizenz-Update beendet", Log.Type.TRACE);
        }

        /// <summary>
        /// Sync progress sink that may be called from any thread. It picks one of three display
        /// modes: total and progress both zero and not finished means the target is unknown.
        /// Anything else not finished is a measurable step, and finished resets the bar. Any
        /// exception is swallowed, so a failed status update never reaches the reporting code.
        /// </summary>
        public void ProgressCallback(string name, uint total, uint progress, bool finished = false)
        {
            try
            {
                // Raises the total to the progress so Value never exceeds Maximum: total 10 with
                // progress 12 becomes 12 of 12, a full bar.
                if (progress > total)
                {
                    total = progress;
                }
                // Controls may only be touched on the UI thread. A call from another thread is
                // re-posted synchronously through Invoke with the already clamped arguments, and
                // this pass then returns.
                if (this.InvokeRequired)
                {
                    ProgressCallbackHandler h = new ProgressCallbackHandler(ProgressCallback);
                    this.Invoke(h, new object[] { name, total, progress, finished });
                    return;
                }

                // With no known target the bar switches to a marquee animation, and range and
                // value are zeroed first.
                if (total == 0 && progress == 0 && !finished)  //Ziel ist nicht bekannt
                {
                    if (SyncProgress != null)
                    {
                        SyncProgress.Minimum = 0;
                        SyncProgress.Maximum = 0;
                        SyncProgress.Value = 0;
                        SyncProgress.Style = ProgressBarStyle.Marquee;
                        StatusLabel.Text = name;
                    }
                }
                else if (!finished)
                {
                    if (SyncProgress != null)
                    {
                        // Maximum is set before Value so the new value is within range when it is
                        // assigned.
                        SyncProgress.Maximum = (int)total;
                        SyncProgress.Minimum = 0;
                        // A total above int.MaxValue becomes negative when cast, which the bar
                        // rejects; the exception is then dropped by the empty catch.
                        SyncProgress.Value = (int)progress;
                        SyncProgress.Style = ProgressBarStyle.Continuous;
                        StatusLabel.Text = name;
                    }
                }
                else
                {
                    if (SyncProgress != null)
                    {
                        // On completion only the value is reset; style and range stay as the last
                        // report left them.
                        SyncProgress.Value = 0;
                        StatusLabel.Text = name;
                    }
                }
                // Checked on every report, not only at the end, so LastSuccessful advances to the
                // time of each callback while no failure is recorded.
                if (!Global.SyncResult.AnyFailed)
                {
                    Global.SyncResult.LastSuccessful = DateTime.Now;
                    syncResultIcon.Image = Properties.Resources.preferences;
                }
                else
                {
                    syncResultIcon.Image = Properties.Resources.Warning;
                }
                // DateTime.MinValue marks a sync that has never succeeded and is shown as "nie".
                syncResult.Text = $"Letzte erfolgreiche Synchronisation: {(Global.SyncResult.LastSuccessful == DateTime.MinValue ? "nie" : Global.SyncResult.LastSuccessful.ToString())}";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the admin window after a successful access dialog. Office mode uses
        /// AdminAccessSimpleForm, otherwise AdminAccessForm. Either way the window is built for the
        /// user the dialog returns and shown modeless.
        /// </summary>
        private void OpenAdminForm(object sender, EventArgs e)
        {
            // An admin window that is already open is raised and maximized.
            if (adminFormOpen)
            {
                adminForm.BringToFront();
                adminForm.WindowState = FormWindowState.Maximized;
            }
            if (Core.officeMode)
            {
                if (Core.officeMode)
                {
                    // The access dialog is disposed when the using block ends, so its Benutzer
                    // value is read inside the block.
                    using (var f = new AdminAccessSimpleForm())
                    {
                        if (f.ShowDialog(this) == DialogResult.OK)
                        {
                            Log.Manager.Add("Environment.StartAdminInterface", "Start des Admin Interfaces", Log.Type.TRACE);
                            adminForm = new AdminForm(f.Benutzer);
                            adminForm.Show();
                            adminFormOpen = true;
                            adminForm.WindowState = FormWindowState.Maximized;
                            adminForm.BringToFront();
                            // Closing the admin window clears the open flag and maximizes the main
                            // window again.
                            adminForm.FormClosed += (o, e2)=>
                            {
                                this.WindowState = FormWindowState.Maximized;
                                adminFormOpen = false;
                            };
                        }
                    }
                }
            }
            else
            {
                using (var f = new AdminAccessForm())
                {
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        Log.Manager.Add("Environment.StartAdminInterface", "Start des Admin Interfaces", Log.Type.TRACE);
                        adminForm = new AdminForm(f.Benutzer);
                        adminForm.Show();
                        adminFormOpen = true;
                        adminForm.WindowState = FormWindowState.Maximized;
                        adminForm.BringToFront();
                        // Same close handling as the office-mode branch, which keeps adminFormOpen
                        // accurate for the next call.
                        adminForm.FormClosed += (o, e2) =>
                        {
                            this.WindowState = FormWindowState.Maximized;
                            adminFormOpen = false;
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Writes or removes a DWORD under the current user's FEATURE_BROWSER_EMULATION key, named
        /// after the given executable file name. Every registry error is swallowed and the method
        /// returns silently.
        /// </summary>
        public static void EnsureBrowserEmulationEnabled(string exename = "Kasse.exe", bool uninstall = false)
        {
            try
            {
                // The key is under HKCU and opened writable. If it does not exist, CreateSubKey
                // creates it.
                using (var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                {
                    // Install only writes when no value exists yet, so an existing setting for the
                    // executable is kept.
                    if (!uninstall)
                    {
                        var val = regKey.GetValue(exename);
                        if (val == null)
                            regKey.SetValue(exename, 11001, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else
                        regKey.DeleteValue(exename);
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows the sync state dialog modally over the main window. The dialog is not disposed
        /// here.
        /// </summary>
        private void syncResult_Click(object sender, EventArgs e)
        {
            SyncStateForm form = new SyncStateForm();
            form.ShowDialog(this);
        }

        /// <summary>
        /// Opens the browser test dialog modally and disposes it when it closes.
        /// </summary>
        private void toolStripDropDownButton1_Click(object sender, EventArgs e)
        {
            using(var f = new BrowserTest())
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
