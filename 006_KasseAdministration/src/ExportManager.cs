/*
 * Exports cash-book carts, invoices and customers from the local database to CSV or Excel files in
 * a target directory, each file named after the current time. CheckForShedule starts a one-second
 * timer. When the stored schedule says a run is due, the timer builds an ExportConfiguration for
 * each enabled type from the stored settings and passes it to RunExport. RunExport dispatches by
 * type to a filter method, which keeps the records the time range selects against LastExport and
 * hands them to a CSV or Excel writer. The state these methods share is the stored export
 * settings, the time of the last run and the static ProduktItem collection, which both cash-book
 * writers clear and refill.
 */
using Valnezo;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using static KasseAdministration.ExportManager;
using static KasseAdministration.KassenbuchExportForm;

namespace KasseAdministration
{
    /// <summary>
    /// Besides the schedule timer and the retry time, the class keeps no data between calls. Each
    /// Run method reads its records fresh and writes its files in one call, so the Run methods can
    /// be used without calling CheckForShedule first.
    /// </summary>
    public class ExportManager
    {
        /// <summary>
        /// Created and started by CheckForShedule. No method in this class stops it, and each
        /// further call to CheckForShedule creates another timer and overwrites this reference.
        /// </summary>
        private Timer t;

        // A set that failed is tried again at this time, not on the next tick.
        private DateTime nextTry = DateTime.MinValue;

        /// <summary>
        /// Does nothing unless the license enables automatic export. Otherwise it checks once a
        /// second whether the stored schedule is due. Every tick reads Configuration.Export afresh,
        /// so changed settings apply from the next tick.
        /// </summary>
        public void CheckForShedule()
        {
            // When the feature is off, no timer is created, so the schedule only starts if this
            // method is called again later.
            if (Configuration.License.featuresAutomaticExport == false) {
                return;
            }

            t = new Timer();
            // One tick per second. Because this is a Windows Forms timer, Tick is raised through
            // the message loop, so the exports run on that UI thread and no new tick starts while
            // the handler is still running.
            t.Interval = 1000;
            t.Tick += (o, e) => {
                // After a successful run, LastExport carries today's date, so both branches below
                // stay false until the date changes.
                bool isOverdue = false;
                // Interval 0 runs daily. Example: with the last export on Monday at 23:50 and the
                // clock now past midnight on Tuesday, Monday is before Tuesday, so the run is due
                // on the first tick of the new day.
                if (Configuration.Export.LastExport.Date < DateTime.Now.Date && Configuration.Export.Interval == 0) {
                    isOverdue = true;
                }
                else if (Configuration.Export.LastExport.Date < DateTime.Now.Date && Configuration.Export.Interval == 1 && Configuration.Export.Day == (int)DateTime.Now.DayOfWeek) {
                    isOverdue = true;
                }

                // nextTry starts at DateTime.MinValue, so the first due check runs at once. After
                // a failure it holds later ticks back for an hour, even though isOverdue stays
                // true during that time.
                if (isOverdue && DateTime.Now >= nextTry) {
                    try
                    {
                        // Stored integers map to enums through explicit tests, not casts. Format 0
                        // is Excel and any other value is CSV. Time range 0 is New, 1 is
                        // NewAndChanged and anything else is All. Content 0 is WithoutItems, 1 is
                        // ItemsOnSameSheet and anything else is ItemsOnDifferentSheet. All three
                        // exports get the same TargetDir and the same LastExport, because
                        // LastExport only changes after all of them have returned.
                        if (Configuration.Export.Kassenbuch) RunExport(new ExportManager.ExportConfiguration() { TargetDir = Configuration.Export.TargetDir, Type = ExportManager.ExportConfigurationType.Kassenbuch, Format = ((Configuration.Export.KassenbuchFormat == 0) ? ExportManager.ExportConfigurationFormat.Excel : ExportManager.ExportConfigurationFormat.CSV), Timerange = ((Configuration.Export.KassenbuchTimerange == 0) ? ExportManager.ExportConfigurationTimerange.New : ((Configuration.Export.KassenbuchTimerange == 1) ? ExportManager.ExportConfigurationTimerange.NewAndChanged : ExportManager.ExportConfigurationTimerange.All)), KassenbuchFormat = ((Configuration.Export.KassenbuchContent == 0) ? ExportManager.ExportConfigurationKassenbuchFormat.WithoutItems : ((Configuration.Export.KassenbuchContent == 1) ? ExportManager.ExportConfigurationKassenbuchFormat.ItemsOnSameSheet : ExportManager.ExportConfigurationKassenbuchFormat.ItemsOnDifferentSheet)), LastExport = Configuration.Export.LastExport });

                        // Runs after the cash book inside the same try block. An exception in the
                        // cash-book export therefore skips this export and the customer export. On
                        // the retry the cash-book files are written again, under names with a
                        // later time.
                        if (Configuration.Export.Rechnungen) RunExport(new ExportManager.ExportConfiguration() { TargetDir = Configuration.Export.TargetDir, Type = ExportManager.ExportConfigurationType.Rechnungen, Format = ((Configuration.Export.RechnungenFormat == 0) ? ExportManager.ExportConfigurationFormat.Excel : ExportManager.ExportConfigurationFormat.CSV), Timerange = ((Configuration.Export.RechnungenTimerange == 0) ? ExportManager.ExportConfigurationTimerange.New : ((Configuration.Export.RechnungenTimerange == 1) ? ExportManager.ExportConfigurationTimerange.NewAndChanged : ExportManager.ExportConfigurationTimerange.All)), LastExport = Configuration.Export.LastExport });

                        // Same pattern as the other two. Only the Kassenbuch configuration sets
                        // KassenbuchFormat; the others keep its default, WithoutItems, which their
                        // writers never read.
                        if (Configuration.Export.Kunden) RunExport(new ExportManager.ExportConfiguration() { TargetDir = Configuration.Export.TargetDir, Type = ExportManager.ExportConfigurationType.Kunden, Format = ((Configuration.Export.KundenFormat == 0) ? ExportManager.ExportConfigurationFormat.Excel : ExportManager.ExportConfigurationFormat.CSV), Timerange = ((Configuration.Export.KundenTimerange == 0) ? ExportManager.ExportConfigurationTimerange.New : ((Configuration.Export.KundenTimerange == 1) ? ExportManager.ExportConfigurationTimerange.NewAndChanged : ExportManager.ExportConfigurationTimerange.All)), LastExport = Configuration.Export.LastExport });

                        // LastExport is set once all enabled exports have returned. If any
                        // export throws, the catch logs it and LastExport keeps its old value, so
                        // the whole set is tried again an hour later. When no export type is
                        // enabled, LastExport is never updated and the check stays overdue.
                        if (Configuration.Export.Kassenbuch || Configuration.Export.Rechnungen || Configuration.Export.Kunden) Configuration.Export.LastExport = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        // The exception is only logged. Nothing is shown to the user, and the
                        // timer keeps ticking.
                        Valnezo.Log.Manager.Add("Exportmanager", "Fehler beim Export", ex, Valnezo.Log.Type.Error);
                        // Only a failure sets nextTry. After a success it stays in the past, so
                        // the next due day is not delayed.
                        nextTry = DateTime.Now.AddHours(1);
                    }
                }
            };
            t.Start();
        }

        /// <summary>
        /// Dispatches on Type. A value outside the three named types falls through the switch,
        /// writes nothing and raises no error.
        /// </summary>
        public void RunExport(ExportConfiguration configuration)
        {
            switch (configuration.Type) {
                case ExportConfigurationType.Kassenbuch:
                    RunKassenbuchExport(configuration);
                    break;
                case ExportConfigurationType.Rechnungen:
                    RunRechnungenExport(configuration);
                    break;
                case ExportConfigurationType.Kunden:
                    RunKundenExport(configuration);
                    break;
            }
        }

        /// <summary>
        /// Collects every cart that passes the time-range filter and sends the list to the CSV or
        /// Excel writer. Example with LastExport at 10:00: a cart created at 09:00 and changed at
        /// 11:00 is left out by New but kept by NewAndChanged, and All keeps every cart. The
        /// comparisons are strict, so a record dated exactly at LastExport is kept.
        /// </summary>
        public void RunKassenbuchExport(ExportConfiguration configuration)
        {
            var cols = new List<Warenkorb>();
            // Carts keep the order in which All().Values yields them; nothing here sorts them.
            foreach (Warenkorb wb in Warenkorb.All().Values)
            {
                if (configuration.Timerange == ExportConfigurationTimerange.New && wb.CreateDate < configuration.LastExport)
                    continue;
                if (configuration.Timerange == ExportConfigurationTimerange.NewAndChanged && wb.Timestamp < configuration.LastExport)
                    continue;
                cols.Add(wb);
            }
            // Any Format other than CSV, including values outside the enum, produces the Excel
            // file.
            if (configuration.Format == ExportConfigurationFormat.CSV)
                RunKassenbuchCSVExport(cols, configuration);
            else
                RunKassenbuchExcelExport(cols, configuration);
        }
        /// <summary>
        /// Writes semicolon-separated lines with the fields in double quotes. It always writes a
        /// cart file and a per-product file built from ProduktItem, and adds a per-item file for
        /// ItemsOnDifferentSheet. Numbers and dates go through ToString() without a culture, so
        /// their separators follow the machine's current culture, unlike in the Excel writer.
        /// </summary>
        public void RunKassenbuchCSVExport(List<Warenkorb> data, ExportConfiguration configuration)
        {
            var multiplier = 100; //for some reason option discount ist stored in DB in that way
            
            // Collects the header and all rows so that each file is written in one call. The list
            // is replaced by a new one before each further file.
            List<string> lines = new List<string>();

            // This variable is reused for every line in the method, so each row must begin by
            // resetting it to an empty string.
            string l = "";

            // The header has thirteen cart columns. The data rows below must keep the same count
            // and order, so adding a column means changing both places.
            l += "\"" + Strings.KassenbuchExportForm_WorksheetColumnProduct + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnTimestamp + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCreateDate + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCustomer + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCustomerNumber + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCashier + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPaymentType + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnSite + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnOrderNumber + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnStorno + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPaid + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnReference + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnSum + "\"";

            // Only in ItemsOnSameSheet mode are the eighteen item columns appended to the same
            // header, which gives 31 columns. The other modes keep 13.
            if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnSameSheet)
            {
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnProduct + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnDiscountable + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnAmount + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnUnit + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPrice + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnTotal + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPortions + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnContinousMixing + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnVariable + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnWater + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnAdditive + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnTax + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnBulk + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnDiscount + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnSubTotal + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCodeNumber + "\"";
                l += ";\"PLU\"";
                l += ";\"EAN\"";
            }

            lines.Add(l);

            // In ItemsOnSameSheet mode the inner loop has no DefaultIfEmpty, so a cart without
            // items writes no line at all. The Excel writer, by contrast, still writes that cart's
            // row.
            foreach (Warenkorb wk in data)
            {

                // With ItemsOnSameSheet, one line is written per item and the cart columns repeat
                // on each line. In the other modes the loop builds the cart columns on its first
                // pass, then breaks out without adding the line. A cart without items still gets
                // that one pass.
                foreach (WarenkorbPosten wp in (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnSameSheet ? wk.Posten.Cast<WarenkorbPosten>() : wk.Posten.Cast<WarenkorbPosten>().DefaultIfEmpty()))
                {
                    // All cart columns are rebuilt on each item pass, so in ItemsOnSameSheet mode
                    // a cart with three items repeats its id, dates and sum on three lines.
                    l = "";
                    // The id is written without surrounding quotes, unlike the other fields.
                    l += wk.Id.ToString();
                    l += ";\"" + wk.Timestamp.ToString() + "\"";
                    l += ";\"" + wk.CreateDate.ToString() + "\"";
                    l += ";\"" + wk.CustomerString + "\"";
                    // CustomerId is nullable, and the cast to Guid is reached only when it has
                    // a value. The customer number column prefers LocalReference and falls back to
                    // NumberFormatted when LocalReference is blank.
                    var customer = (wk.CustomerId == null ? null : Kunde.NachId((Guid)wk.CustomerId));
                    l += ";\"" + (customer != null ? (String.IsNullOrWhiteSpace(customer.LocalReference) ? customer.NumberFormatted : customer.LocalReference) : "") + "\"";
                    l += ";\"" + wk.UserString + "\"";
                    l += ";\"" + wk.Payment + "\"";
                    l += ";\"" + wk.TerminalString + "\"";
                    l += ";\"" + wk.NumberFormatted + "\"";
                    // The storno column holds the StornoUser text for cancelled carts and the
                    // false text for all others.
                    l += ";\"" + (wk.Storno ? wk.StornoUser : Strings.GenericBoolValue_False) + "\"";
                    l += ";\"" + (wk.Paid ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                    l += ";\"" + wk.Reference + "\"";
                    l += ";\"" + wk.Sum.ToString() + "\"";

                    // wp is read only inside this branch. In the other modes it can be null from
                    // DefaultIfEmpty, and it is never dereferenced there because the else branch
                    // breaks first.
                    if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnSameSheet) //option warenkorb content
                    {
                        // Unlike the Excel writer, this writes items that have Zws set, and a
                        // blank product name stays blank instead of becoming Festpreis.
                        l += ";\"" + wp.ProductName + "\"";
                        l += ";\"" + (wp.Discountable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + wp.Amount.ToString() + "\"";
                        l += ";\"" + wp.Einheit + "\"";
                        l += ";\"" + wp.Einzelpreis.ToString() + "\"";
                        // The total is Amount times Einzelpreis, computed here rather than read
                        // from the item.
                        l += ";\"" + (wp.Amount * wp.Einzelpreis).ToString() + "\"";
                        // Portionen, Staffelmenge and Discount can be null. A null nullable turns
                        // into an empty string when concatenated or formatted, so those fields
                        // appear as empty quotes.
                        l += ";\"" + wp.Portionen.ToString() + "\"";
                        l += ";\"" + (wp.AtOnce ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + (wp.Variable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        // Water, Steuersatz and Discount use the same formulas as the Posten file
                        // and the Excel writer. A change to one of these formulas needs the same
                        // change in all of those places.
                        l += ";\"" + (1 + wp.Water / 1000).ToString() + "\"";
                        l += ";\"" + (wp.Verzoegerer ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + (wp.Steuersatz / 100).ToString() + "\"";
                        l += ";\"" + (wp.Staffelmenge) + "\"";
                        // multiplier is the int 100. With a nullable Discount the division is
                        // lifted and yields null when no discount is set, which prints as empty.
                        l += ";\"" + (wp.Discount / multiplier) + "\"";
                        l += ";\"" + (wp.Zws ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + wp.CodeNumber.ToString() + "\"";
                        // Each item with a ProductId triggers its own Artikel lookup. An item
                        // without a ProductId, or one for which ById returns null, gets empty PLU
                        // and EAN fields.
                        var artikel = !wp.ProductId.HasValue ? null : Artikel.ById(wp.ProductId.Value);
                        l += ";\"" + (artikel != null ? artikel.PLU : "") + "\"";
                        l += ";\"" + (artikel != null ? artikel.EAN : "") + "\"";

                        lines.Add(l);
                    }
                    else
                    {
                        break;
                    }
                }

                // In the other modes, the cart line built on the single pass is added here, once
                // per cart.
                if (configuration.KassenbuchFormat != ExportConfigurationKassenbuchFormat.ItemsOnSameSheet)
                    lines.Add(l);
            }

            // The name is the current time as a four-digit year followed by a two-digit month,
            // day, hour, minute and second, so the files sort by time. WriteAllLines replaces an
            // existing file with the same name, which happens when the same export runs twice
            // within one second.
            File.WriteAllLines(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kassenbuch.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ), lines.ToArray());

            // The per-item file exists only in this mode. Each line repeats its cart's Id in the
            // first column, so items can be matched to lines of the cart file.
            if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnDifferentSheet) {
                lines = new List<string>();

                l = "";
                // Its header has 19 columns: the cart id followed by the same 18 item columns as
                // the same-sheet header.
                l += "\"Kassenbuch-ID\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnProduct + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnDiscountable + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnAmount + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnUnit + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPrice + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnTotal + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnPortions + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnContinousMixing + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnVariable + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnWater + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnAdditive + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnTax + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnBulk + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnDiscount + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnSubTotal + "\"";
                l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnCodeNumber + "\"";
                l += ";\"PLU\"";
                l += ";\"EAN\"";

                lines.Add(l);

                foreach (Warenkorb wk in data)
                {

                    // Iterates Posten directly, so carts without items add no line here, and items
                    // with Zws set are included.
                    foreach (WarenkorbPosten wp in wk.Posten)
                    {
                        l = "";
                        l += wk.Id.ToString();
                        l += ";\"" + wp.ProductName + "\"";
                        l += ";\"" + (wp.Discountable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + wp.Amount.ToString() + "\"";
                        l += ";\"" + wp.Einheit + "\"";
                        l += ";\"" + wp.Einzelpreis.ToString() + "\"";
                        l += ";\"" + (wp.Amount * wp.Einzelpreis).ToString() + "\"";
                        l += ";\"" + wp.Portionen.ToString() + "\"";
                        l += ";\"" + (wp.AtOnce ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + (wp.Variable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + (1 + wp.Water / 1000).ToString() + "\"";
                        l += ";\"" + (wp.Verzoegerer ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + (wp.Steuersatz / 100).ToString() + "\"";
                        l += ";\"" + (wp.Staffelmenge) + "\"";
                        l += ";\"" + (wp.Discount / multiplier) + "\"";
                        l += ";\"" + (wp.Zws ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False) + "\"";
                        l += ";\"" + wp.CodeNumber.ToString() + "\"";
                        var artikel = !wp.ProductId.HasValue ? null : Artikel.ById(wp.ProductId.Value);
                        l += ";\"" + (artikel != null ? artikel.PLU : "") + "\"";
                        l += ";\"" + (artikel != null ? artikel.EAN : "") + "\"";

                        lines.Add(l);
                    }
                }

                // Uses the same time-stamp pattern with a -Posten suffix. DateTime.Now is read
                // afresh here, so the seconds can differ from those in the cart file's name.
                File.WriteAllLines(Path.Combine(
                    configuration.TargetDir,
                    string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kassenbuch-Posten.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
                ), lines.ToArray());
            }

            // The product file is written in every mode.
            lines = new List<string>();

            l = "";
            l += "\"Kassenbuch-ID\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnProduct + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_Worksheet2ColumnAmount + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_WorksheetColumnUnit + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_Worksheet2ColumnNetto + "\"";
            l += ";\"" + Strings.KassenbuchExportForm_Worksheet2ColumnBrutto + "\"";

            lines.Add(l);

            // ProduktItem is used only through static members, so its contents belong to the
            // class, not to this call. Clear is called first, Add then receives every item of
            // every exported cart, and the rows are read back through Items.
            ProduktItem.Clear();
            foreach (Warenkorb wk in data)
            {
                foreach (WarenkorbPosten wp in wk.Posten)
                {
                    // Every item is passed in, including those with Zws set. What Items later
                    // yields is decided inside ProduktItem.
                    ProduktItem.Add(wp);
                }
            }

            // Writes one line per entry in Items, with Menge, Netto and Brutto formatted by the
            // current culture.
            foreach (ProduktItem pi in ProduktItem.Items)
            {
                l = "";
                l += "\"Kassenbuch-ID\"";
                l += ";\"" + pi.Name + "\"";
                l += ";\"" + pi.Menge.ToString() + "\"";
                l += ";\"" + pi.Einheit + "\"";
                l += ";\"" + pi.Netto.ToString() + "\"";
                l += ";\"" + pi.Brutto.ToString() + "\"";

                lines.Add(l);
            }

            File.WriteAllLines(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kassenbuch-Produkte.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ), lines.ToArray());
        }
        /// <summary>
        /// Builds one workbook with a cart sheet, a product sheet and, for ItemsOnDifferentSheet,
        /// an item sheet, then saves it as a single xlsx file. Cells are addressed by column letter
        /// plus row number, so every column letter below must match its header in row 1.
        /// </summary>
        public void RunKassenbuchExcelExport(List<Warenkorb> data, ExportConfiguration configuration)
        {
            // A fixed English culture makes all numbers use a dot as the decimal separator,
            // whatever the machine's settings. The numbers are stored in the cells as text,
            // except the cart sum.
            var culture = new CultureInfo("en-US");
            var multiplier = 100; //for some reason option discount ist stored in DB in that way

            ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook();
            ClosedXML.Excel.IXLWorksheet ws = wb.Worksheets.Add(Strings.KassenbuchExportForm_WorksheetTitle);
            // row holds the last row written and is advanced before each cart, so the first cart
            // lands on row 2. wcount counts carts from 1 and decides the shading of their item
            // rows.
            int row = 1;
            int wcount = 1;

            // Header row. Columns N to AE are filled only in ItemsOnSameSheet mode.
            ws.Cell("A1").Value = Strings.KassenbuchExportForm_WorksheetColumnID;
            ws.Cell("B1").Value = Strings.KassenbuchExportForm_WorksheetColumnTimestamp;
            ws.Cell("C1").Value = Strings.KassenbuchExportForm_WorksheetColumnCreateDate;
            ws.Cell("D1").Value = Strings.KassenbuchExportForm_WorksheetColumnCustomer;
            ws.Cell("E1").Value = Strings.KassenbuchExportForm_WorksheetColumnCustomerNumber;
            ws.Cell("F1").Value = Strings.KassenbuchExportForm_WorksheetColumnCashier;
            ws.Cell("G1").Value = Strings.KassenbuchExportForm_WorksheetColumnPaymentType;
            ws.Cell("H1").Value = Strings.KassenbuchExportForm_WorksheetColumnSite;
            ws.Cell("I1").Value = Strings.KassenbuchExportForm_WorksheetColumnOrderNumber;
            ws.Cell("J1").Value = Strings.KassenbuchExportForm_WorksheetColumnStorno;
            ws.Cell("K1").Value = Strings.KassenbuchExportForm_WorksheetColumnPaid;
            ws.Cell("L1").Value = Strings.KassenbuchExportForm_WorksheetColumnReference;
            ws.Cell("M1").Value = Strings.KassenbuchExportForm_WorksheetColumnSum;
            if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnSameSheet)
            {
                ws.Cell("N1").Value = Strings.KassenbuchExportForm_WorksheetColumnProduct;
                ws.Cell("O1").Value = Strings.KassenbuchExportForm_WorksheetColumnDiscountable;
                ws.Cell("P1").Value = Strings.KassenbuchExportForm_WorksheetColumnAmount;
                ws.Cell("Q1").Value = Strings.KassenbuchExportForm_WorksheetColumnUnit;
                ws.Cell("R1").Value = Strings.KassenbuchExportForm_WorksheetColumnPrice;
                ws.Cell("S1").Value = Strings.KassenbuchExportForm_WorksheetColumnTotal;
                ws.Cell("T1").Value = Strings.KassenbuchExportForm_WorksheetColumnPortions;
                ws.Cell("U1").Value = Strings.KassenbuchExportForm_WorksheetColumnContinousMixing;
                ws.Cell("V1").Value = Strings.KassenbuchExportForm_WorksheetColumnVariable;
                ws.Cell("W1").Value = Strings.KassenbuchExportForm_WorksheetColumnWater;
                ws.Cell("X1").Value = Strings.KassenbuchExportForm_WorksheetColumnAdditive;
                ws.Cell("Y1").Value = Strings.KassenbuchExportForm_WorksheetColumnTax;
                ws.Cell("Z1").Value = Strings.KassenbuchExportForm_WorksheetColumnBulk;
                ws.Cell("AA1").Value = Strings.KassenbuchExportForm_WorksheetColumnDiscount;
                ws.Cell("AB1").Value = Strings.KassenbuchExportForm_WorksheetColumnSubTotal;
                ws.Cell("AC1").Value = Strings.KassenbuchExportForm_WorksheetColumnCodeNumber;
                ws.Cell("AD1").Value = "PLU";
                ws.Cell("AE1").Value = "EAN";
            }

            foreach (var wk in data)
            {
                row++;

                // The id and both dates are written as text, so Excel does not treat them as
                // dates. The sum in column M stays numeric so that the SUM formula below can add
                // it up.
                ws.Cell("A" + row.ToString()).Value = wk.Id.ToString();
                ws.Cell("B" + row.ToString()).Value = wk.Timestamp.ToString();
                ws.Cell("C" + row.ToString()).Value = wk.CreateDate.ToString();
                ws.Cell("D" + row.ToString()).Value = wk.CustomerString;
                var customer = (wk.CustomerId == null ? null : Kunde.NachId((Guid)wk.CustomerId));
                ws.Cell("E" + row.ToString()).Value = (customer != null ? (String.IsNullOrWhiteSpace(customer.LocalReference) ? customer.NumberFormatted : customer.LocalReference) : "");
                ws.Cell("F" + row.ToString()).Value = wk.UserString;
                ws.Cell("G" + row.ToString()).Value = wk.Payment;
                ws.Cell("H" + row.ToString()).Value = wk.TerminalString;
                ws.Cell("I" + row.ToString()).Value = wk.NumberFormatted;
                ws.Cell("J" + row.ToString()).Value = wk.Storno ? wk.StornoUser : Strings.GenericBoolValue_False;
                ws.Cell("K" + row.ToString()).Value = wk.Paid ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                ws.Cell("L" + row.ToString()).Value = wk.Reference;
                ws.Cell("M" + row.ToString()).Value = wk.Sum;

                // Only this mode writes items on the cart sheet. In the other two modes each cart
                // takes exactly one row.
                if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnSameSheet) //option warenkorb content
                {
                    // cartRow remembers the cart's row, because the first item goes on that same
                    // row and later items go below it, with columns A to M left empty. Example: a
                    // cart on row 2 with three items that lack Zws writes them to rows 2, 3 and 4.
                    // row ends at 5, is set back to 4, and the next cart uses row 5.
                    int cartRow = row;
                    foreach (WarenkorbPosten wp in wk.Posten)
                    {
                        // Items with Zws set are skipped without moving row, so they take up no
                        // row on this sheet.
                        if (wp.Zws)
                            continue;

                        // An item with a positive Preis and a blank name is labelled Festpreis.
                        // Any other item gets its product name as it is.
                        if ((wp.Preis != null && wp.Preis > 0) && wp.ProductName.Trim() == "")
                        {
                            //Festpreis
                            ws.Cell("N" + row.ToString()).Value = "Festpreis";
                        }
                        else
                        {
                            ws.Cell("N" + row.ToString()).Value = wp.ProductName;
                        }
                        ws.Cell("O" + row.ToString()).Value = wp.Discountable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("P" + row.ToString()).Value = wp.Amount.ToString(culture);
                        ws.Cell("Q" + row.ToString()).Value = wp.Einheit;
                        ws.Cell("R" + row.ToString()).Value = wp.Einzelpreis.ToString(culture);
                        ws.Cell("S" + row.ToString()).Value = (wp.Einzelpreis * wp.Amount).ToString(culture);
                        // Portionen and Staffelmenge are given null when unset, while Discount is
                        // given an empty string.
                        ws.Cell("T" + row.ToString()).Value = wp.Portionen != null ? ((uint)wp.Portionen).ToString(culture) : null;
                        ws.Cell("U" + row.ToString()).Value = wp.AtOnce ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("V" + row.ToString()).Value = wp.Variable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("W" + row.ToString()).Value = (1 + wp.Water / 1000).ToString(culture);
                        ws.Cell("X" + row.ToString()).Value = wp.Verzoegerer ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("Y" + row.ToString()).Value = (wp.Steuersatz / 100).ToString(culture);
                        ws.Cell("Z" + row.ToString()).Value = (wp.Staffelmenge != null ? ((decimal)wp.Staffelmenge).ToString(culture) : null);
                        // Discount is cast to decimal before dividing by multiplier, so fractions
                        // are kept: a stored 1550 becomes 15.5.
                        ws.Cell("AA" + row.ToString()).Value = (wp.Discount != null ? ((decimal)wp.Discount / (decimal)multiplier).ToString(culture) : "");
                        ws.Cell("AB" + row.ToString()).Value = wp.Zws ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("AC" + row.ToString()).Value = wp.CodeNumber;
                        // Same per-item Artikel lookup as in the CSV writer. With no ProductId or
                        // no article found, PLU and EAN stay empty.
                        var artikel = !wp.ProductId.HasValue ? null : Artikel.ById(wp.ProductId.Value);
                        ws.Cell("AD" + row.ToString()).Value = (artikel != null ? artikel.PLU : "");
                        ws.Cell("AE" + row.ToString()).Value = (artikel != null ? artikel.EAN : "");

                        // Item rows of alternating carts are shaded. wcount starts at 1, so the
                        // first cart is white, the second light gray, and so on.
                        ws.Range("A" + row.ToString() + ":AC" + row.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromColor(wcount % 2 == 0 ? System.Drawing.Color.LightGray : System.Drawing.Color.White);
                        // row ends one past the last item, so the step below moves it back onto
                        // the cart's last item row, or keeps it on the cart row when no item was
                        // written. The next cart then starts right after it.
                        row++;
                    }
                    row = Math.Max(cartRow, row - 1);
                    // The thick bottom border marks the end of each cart's block. When the cart
                    // wrote no items, it sits on the cart row itself.
                    ws.Range("A" + row.ToString() + ":AC" + row.ToString()).Style.Border.BottomBorder = ClosedXML.Excel.XLBorderStyleValues.Thick;
                }

                // wcount advances once per cart in every mode, but only the item rows written in
                // ItemsOnSameSheet mode use it for shading.
                wcount++;
            }

            // The sum row is one row below the last data row and covers M2 down to the row above.
            // Sums are stored as numbers, and the formula uses the English function name as the
            // file format requires.
            row++;
            ws.Cell("M" + row.ToString()).FormulaA1 = "SUM(M2:M" + (row - 1).ToString() + ")";
            // The bold header runs to AC in every mode; in the other modes the cells after M are
            // simply empty.
            ws.Range("A1:AC1").Style.Font.Bold = true;
            ws.Cell("M" + row.ToString()).Style.Font.Bold = true;

            // row restarts at 1 for the new sheet, and ws now points at the product sheet, so the
            // cell writes that follow go there.
            ws = wb.Worksheets.Add(Strings.KassenbuchExportForm_Worksheet2Title);
            row = 1;
            ws.Cell("A1").Value = Strings.KassenbuchExportForm_WorksheetColumnProduct;
            ws.Cell("B1").Value = Strings.KassenbuchExportForm_Worksheet2ColumnAmount;
            ws.Cell("C1").Value = Strings.KassenbuchExportForm_WorksheetColumnUnit;
            ws.Cell("D1").Value = Strings.KassenbuchExportForm_Worksheet2ColumnNetto;
            ws.Cell("E1").Value = Strings.KassenbuchExportForm_Worksheet2ColumnBrutto;

            // Same clear-then-add sequence as in the CSV writer, so both formats list the products
            // from the same input.
            ProduktItem.Clear();
            foreach (Warenkorb wk in data)
            {
                foreach (WarenkorbPosten wp in wk.Posten)
                {
                    ProduktItem.Add(wp);
                }
            }

            // Product rows start on row 2, and this sheet has no total row.
            foreach (ProduktItem pi in ProduktItem.Items)
            {
                row++;
                ws.Cell("A" + row.ToString()).Value = pi.Name;
                ws.Cell("B" + row.ToString()).Value = pi.Menge.ToString(culture);
                ws.Cell("C" + row.ToString()).Value = pi.Einheit;
                ws.Cell("D" + row.ToString()).Value = pi.Netto.ToString(culture);
                ws.Cell("E" + row.ToString()).Value = pi.Brutto.ToString(culture);
            }

            // The item sheet has a fixed name, and its header matches the CSV Posten file column
            // for column.
            if (configuration.KassenbuchFormat == ExportConfigurationKassenbuchFormat.ItemsOnDifferentSheet)
            {
                ws = wb.Worksheets.Add("Posten");
                row = 1;
                ws.Cell("A1").Value = "Kassenbuch-ID";
                ws.Cell("B1").Value = Strings.KassenbuchExportForm_WorksheetColumnProduct;
                ws.Cell("C1").Value = Strings.KassenbuchExportForm_WorksheetColumnDiscountable;
                ws.Cell("D1").Value = Strings.KassenbuchExportForm_WorksheetColumnAmount;
                ws.Cell("E1").Value = Strings.KassenbuchExportForm_WorksheetColumnUnit;
                ws.Cell("F1").Value = Strings.KassenbuchExportForm_WorksheetColumnPrice;
                ws.Cell("G1").Value = Strings.KassenbuchExportForm_WorksheetColumnTotal;
                ws.Cell("H1").Value = Strings.KassenbuchExportForm_WorksheetColumnPortions;
                ws.Cell("I1").Value = Strings.KassenbuchExportForm_WorksheetColumnContinousMixing;
                ws.Cell("J1").Value = Strings.KassenbuchExportForm_WorksheetColumnVariable;
                ws.Cell("K1").Value = Strings.KassenbuchExportForm_WorksheetColumnWater;
                ws.Cell("L1").Value = Strings.KassenbuchExportForm_WorksheetColumnAdditive;
                ws.Cell("M1").Value = Strings.KassenbuchExportForm_WorksheetColumnTax;
                ws.Cell("N1").Value = Strings.KassenbuchExportForm_WorksheetColumnBulk;
                ws.Cell("O1").Value = Strings.KassenbuchExportForm_WorksheetColumnDiscount;
                ws.Cell("P1").Value = Strings.KassenbuchExportForm_WorksheetColumnSubTotal;
                ws.Cell("Q1").Value = Strings.KassenbuchExportForm_WorksheetColumnCodeNumber;
                ws.Cell("R1").Value = "PLU";
                ws.Cell("S1").Value = "EAN";

                foreach (Warenkorb wk in data)
                {
                    foreach (WarenkorbPosten wp in wk.Posten)
                    {
                        // Items with Zws set are skipped here, as on the cart sheet, whereas the
                        // CSV Posten file keeps them.
                        if (wp.Zws)
                            continue;

                        // row advances only for items that are written, so skipped items leave no
                        // gaps on the sheet.
                        row++;

                        ws.Cell("A" + row.ToString()).Value = wk.Id.ToString();

                        if ((wp.Preis != null && wp.Preis > 0) && wp.ProductName.Trim() == "")
                        {
                            //Festpreis
                            ws.Cell("B" + row.ToString()).Value = "Festpreis";
                        }
                        else
                        {
                            ws.Cell("B" + row.ToString()).Value = wp.ProductName;
                        }
                        ws.Cell("C" + row.ToString()).Value = wp.Discountable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("D" + row.ToString()).Value = wp.Amount.ToString(culture);
                        ws.Cell("E" + row.ToString()).Value = wp.Einheit;
                        ws.Cell("F" + row.ToString()).Value = wp.Einzelpreis.ToString(culture);
                        ws.Cell("G" + row.ToString()).Value = (wp.Einzelpreis * wp.Amount).ToString(culture);
                        ws.Cell("H" + row.ToString()).Value = wp.Portionen != null ? ((uint)wp.Portionen).ToString(culture) : null;
                        ws.Cell("I" + row.ToString()).Value = wp.AtOnce ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("J" + row.ToString()).Value = wp.Variable ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("K" + row.ToString()).Value = (1 + wp.Water / 1000).ToString(culture);
                        ws.Cell("L" + row.ToString()).Value = wp.Verzoegerer ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("M" + row.ToString()).Value = (wp.Steuersatz / 100).ToString(culture);
                        ws.Cell("N" + row.ToString()).Value = (wp.Staffelmenge != null ? ((decimal)wp.Staffelmenge).ToString(culture) : null);
                        ws.Cell("O" + row.ToString()).Value = (wp.Discount != null ? ((decimal)wp.Discount / (decimal)multiplier).ToString(culture) : "");
                        ws.Cell("P" + row.ToString()).Value = wp.Zws ? Strings.GenericBoolValue_True : Strings.GenericBoolValue_False;
                        ws.Cell("Q" + row.ToString()).Value = wp.CodeNumber;
                        var artikel = !wp.ProductId.HasValue ? null : Artikel.ById(wp.ProductId.Value);
                        ws.Cell("R" + row.ToString()).Value = (artikel != null ? artikel.PLU : "");
                        ws.Cell("S" + row.ToString()).Value = (artikel != null ? artikel.EAN : "");

                        ws.Range("A" + row.ToString() + ":Q" + row.ToString()).Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromColor(wcount % 2 == 0 ? System.Drawing.Color.LightGray : System.Drawing.Color.White);
                    }
                }
            }

            // Saves the whole workbook, with the sheets in the order they were added, to one xlsx
            // file named after the current time.
            wb.SaveAs(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kassenbuch.xlsx", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ));
        }

        /// <summary>
        /// Applies the same time-range filter as the cash-book export to the invoices from
        /// Rechnung.Alle(). The CreateDate and Timestamp comparisons and their strictness are
        /// identical.
        /// </summary>
        public void RunRechnungenExport(ExportConfiguration configuration)
        {
            var cols = new List<Rechnung>();
            foreach (Rechnung r in Rechnung.Alle().Values)
            {
                if (configuration.Timerange == ExportConfigurationTimerange.New && r.CreateDate < configuration.LastExport)
                    continue;
                if (configuration.Timerange == ExportConfigurationTimerange.NewAndChanged && r.Timestamp < configuration.LastExport)
                    continue;
                cols.Add(r);
            }
            if (configuration.Format == ExportConfigurationFormat.CSV)
                RunRechnungenCSVExport(cols, configuration);
            else
                RunRechnungenExcelExport(cols, configuration);
        }
        /// <summary>
        /// Writes a header and then one line per invoice with six quoted fields. The header texts
        /// are fixed German strings rather than resource strings, and the dates and sum follow the
        /// current culture.
        /// </summary>
        public void RunRechnungenCSVExport(List<Rechnung> data, ExportConfiguration configuration)
        {
            List<string> lines = new List<string>();
            string l = "";
            l += "\"ID\"";
            l += ";\"Änderungsdatum\"";
            l += ";\"Erstelldatum\"";
            l += ";\"Rechnungsnummer formatiert\"";
            l += ";\"Kunde\"";
            l += ";\"Summe\"";

            lines.Add(l);

            foreach (Rechnung r in data)
            {
                l = "";
                l += "\"" + r.Id.ToString() + "\"";
                l += ";\"" + r.Timestamp.ToString() + "\"";
                l += ";\"" + r.CreateDate.ToString() + "\"";
                l += ";\"" + r.NumberFormatted + "\"";
                l += ";\"" + r.CustomerString + "\"";
                l += ";\"" + r.Sum.ToString() + "\"";

                lines.Add(l);
            }

            File.WriteAllLines(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Rechnungen.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ), lines.ToArray());
        }
        /// <summary>
        /// Assigns the id, the dates and the sum to the cells as they are, instead of converting
        /// them to text as the cash-book writer does.
        /// </summary>
        public void RunRechnungenExcelExport(List<Rechnung> data, ExportConfiguration configuration)
        {
            ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook();
            ClosedXML.Excel.IXLWorksheet ws = wb.Worksheets.Add(Strings.ExportExcelSheetRechnungen);
            int row = 1;

            ws.Cell("A1").Value = Strings.ExportExcelSheetID ;
            ws.Cell("B1").Value = Strings.ExportExcelSheetÄnderungsdatum;
            ws.Cell("C1").Value = Strings.ExportExcelSheetErstellDatum;
            ws.Cell("D1").Value = Strings.ExportExcelSheetReNu;
            ws.Cell("E1").Value = Strings.ExportExcelSheetKunde;
            ws.Cell("F1").Value = Strings.ExportExcelSheetSumme;
            // row is moved to 2 before the loop and advanced after each invoice, so after the loop
            // it points at the first free row.
            row++;

            foreach (Rechnung rechnung in data)
            {
                ws.Cell("A" + row.ToString()).Value = rechnung.Id;
                ws.Cell("B" + row.ToString()).Value = rechnung.Timestamp;
                ws.Cell("C" + row.ToString()).Value = rechnung.CreateDate;
                ws.Cell("D" + row.ToString()).Value = rechnung.NumberFormatted;
                ws.Cell("E" + row.ToString()).Value = rechnung.CustomerString;
                ws.Cell("F" + row.ToString()).Value = rechnung.Sum;
                row++;
            }

            // The total cell gets the text of the localized format string ExcelSummenFormel,
            // filled with the range from F2 to the last invoice row. Example: three invoices fill
            // rows 2 to 4, row ends at 5, and F5 receives the string with F2:F4.
            ws.Cell("F" + row.ToString()).Value = string.Format(Strings.ExcelSummenFormel, "F2:F" + (row - 1).ToString());

            ws.Range("A1:F1").Style.Font.Bold = true;
            ws.Cell("F" + row.ToString()).Style.Font.Bold = true;

            wb.SaveAs(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Rechnungen.xlsx", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ));
        }

        /// <summary>
        /// Applies the same filter to the customers from Kunde.Alle(), using their CreateDate and
        /// Timestamp.
        /// </summary>
        public void RunKundenExport(ExportConfiguration configuration)
        {
            var cols = new List<Kunde>();
            foreach (Kunde k in Kunde.Alle().Values)
            {
                if (configuration.Timerange == ExportConfigurationTimerange.New && k.CreateDate < configuration.LastExport)
                    continue;
                if (configuration.Timerange == ExportConfigurationTimerange.NewAndChanged && k.Timestamp < configuration.LastExport)
                    continue;
                cols.Add(k);
            }
            if (configuration.Format == ExportConfigurationFormat.CSV)
                RunKundenCSVExport(cols, configuration);
            else
                RunKundenExcelExport(cols, configuration);
        }
        /// <summary>
        /// Writes one line per customer with twenty quoted fields, under fixed German header texts.
        /// Flags are written as J or N. The active column inverts Disabled, so a customer whose
        /// Disabled is false shows J.
        /// </summary>
        public void RunKundenCSVExport(List<Kunde> data, ExportConfiguration configuration)
        {
            List<string> lines = new List<string>();
            string l = "";
            l += "\"ID\"";
            l += ";\"Änderungsdatum\"";
            l += ";\"Erstelldatum\"";
            l += ";\"Kundennummer formatiert\"";
            l += ";\"Vorname\"";
            l += ";\"Nachname\"";
            l += ";\"Firma\"";
            l += ";\"Titel\"";
            l += ";\"Adresszeile 1\"";
            l += ";\"Adresszeile 2\"";
            l += ";\"PLZ\"";
            l += ";\"Ort\"";
            l += ";\"Land\"";
            l += ";\"E-Mail\"";
            l += ";\"Telefon\"";
            l += ";\"Aktiv\"";
            l += ";\"Rechnungskauf\"";
            l += ";\"Rabatt\"";
            l += ";\"Referenz\"";
            l += ";\"Kartennummer\"";

            lines.Add(l);

            foreach (Kunde k in data)
            {
                l = "";
                l += "\"" + k.Id.ToString() + "\"";
                l += ";\"" + k.Timestamp.ToString() + "\"";
                l += ";\"" + k.CreateDate.ToString() + "\"";
                l += ";\"" + k.NumberFormatted + "\"";
                l += ";\"" + k.FirstName + "\"";
                l += ";\"" + k.LastName + "\"";
                l += ";\"" + k.CompanyName + "\"";
                l += ";\"" + k.Title + "\"";
                // The address lines come from the Adress object, while zip code, city and country
                // are read from the customer directly.
                l += ";\"" + k.Adress.Line1 + "\"";
                l += ";\"" + k.Adress.Line2 + "\"";
                l += ";\"" + k.ZipCode + "\"";
                l += ";\"" + k.City + "\"";
                l += ";\"" + k.Country + "\"";
                l += ";\"" + k.EMail + "\"";
                l += ";\"" + k.Phone + "\"";
                l += ";\"" + (k.Disabled ? "N" : "J") + "\"";
                l += ";\"" + (k.MayBuyOnCredit ? "J" : "N") + "\"";
                // Discount goes through ToString() with the current culture. The Kartennummer
                // column is filled from Uuid.
                l += ";\"" + k.Discount.ToString() + "\"";
                l += ";\"" + k.LocalReference + "\"";
                l += ";\"" + k.Uuid + "\"";

                lines.Add(l);
            }

            File.WriteAllLines(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kunden.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ), lines.ToArray());
        }
        /// <summary>
        /// Same columns and order as the customer CSV, with values assigned to the cells directly
        /// and no total row.
        /// </summary>
        public void RunKundenExcelExport(List<Kunde> data, ExportConfiguration configuration)
        {
            ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook();
            ClosedXML.Excel.IXLWorksheet ws = wb.Worksheets.Add(Strings.ExportExcelSheetRechnungen);
            int row = 1;

            ws.Cell("A1").Value = "ID";
            ws.Cell("B1").Value = "Änderungsdatum";
            ws.Cell("C1").Value = "Erstelldatum";
            ws.Cell("D1").Value = "Kundennummer formatiert";
            ws.Cell("E1").Value = "Vorname";
            ws.Cell("F1").Value = "Nachname";
            ws.Cell("G1").Value = "Firma";
            ws.Cell("H1").Value = "Titel";
            ws.Cell("I1").Value = "Adresszeile 1";
            ws.Cell("J1").Value = "Adresszeile 2";
            ws.Cell("K1").Value = "PLZ";
            ws.Cell("L1").Value = "Ort";
            ws.Cell("M1").Value = "Land";
            ws.Cell("N1").Value = "E-Mail";
            ws.Cell("O1").Value = "Telefon";
            ws.Cell("P1").Value = "Aktiv";
            ws.Cell("Q1").Value = "Rechnungskauf";
            ws.Cell("R1").Value = "Rabatt";
            ws.Cell("S1").Value = "Referenz";
            ws.Cell("T1").Value = "Kartennummer";
            row++;

            foreach (Kunde k in data)
            {
                ws.Cell("A" + row.ToString()).Value = k.Id;
                ws.Cell("B" + row.ToString()).Value = k.Timestamp;
                ws.Cell("C" + row.ToString()).Value = k.CreateDate;
                ws.Cell("D" + row.ToString()).Value = k.NumberFormatted;
                ws.Cell("E" + row.ToString()).Value = k.FirstName;
                ws.Cell("F" + row.ToString()).Value = k.LastName;
                ws.Cell("G" + row.ToString()).Value = k.CompanyName;
                ws.Cell("H" + row.ToString()).Value = k.Title;
                ws.Cell("I" + row.ToString()).Value = k.Adress.Line1;
                ws.Cell("J" + row.ToString()).Value = k.Adress.Line2;
                ws.Cell("K" + row.ToString()).Value = k.ZipCode;
                ws.Cell("L" + row.ToString()).Value = k.City;
                ws.Cell("M" + row.ToString()).Value = k.Country;
                ws.Cell("N" + row.ToString()).Value = k.EMail;
                ws.Cell("O" + row.ToString()).Value = k.Phone;
                // Same J/N rules as in the CSV file, with Aktiv inverted from Disabled.
                ws.Cell("P" + row.ToString()).Value = (k.Disabled ? "N" : "J");
                ws.Cell("Q" + row.ToString()).Value = (k.MayBuyOnCredit ? "J" : "N");
                ws.Cell("R" + row.ToString()).Value = k.Discount;
                ws.Cell("S" + row.ToString()).Value = k.LocalReference;
                ws.Cell("T" + row.ToString()).Value = k.Uuid;
                row++;
            }

            wb.SaveAs(Path.Combine(
                configuration.TargetDir,
                string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}-{4:D2}-{5:D2} Kunden.xlsx", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)
            ));
        }

        /// <summary>
        /// Settings for one export run. Type selects the method in RunExport, Timerange and
        /// LastExport drive the record filter, Format picks CSV or Excel, and TargetDir is the
        /// folder every file name is joined to. Only the cash-book writers read KassenbuchFormat.
        /// </summary>
        public class ExportConfiguration
        {
            public ExportConfigurationType Type { get; set; }
            public ExportConfigurationTimerange Timerange { get; set; }
            public ExportConfigurationFormat Format { get; set; }
            public ExportConfigurationKassenbuchFormat KassenbuchFormat { get; set; }
            /// <summary>
            /// Records are compared with this value: New uses CreateDate, NewAndChanged uses
            /// Timestamp, and All ignores it.
            /// </summary>
            public DateTime LastExport { get; set; }
            /// <summary>
            /// Joined with the generated file name through Path.Combine. The writers do not create
            /// the folder, so a missing folder makes the write throw, and on a scheduled run the
            /// timer catches and logs that.
            /// </summary>
            public string TargetDir { get; set; }
        }

        /// <summary>
        /// The writers only test for CSV, so every other value, including the Excel alias, produces
        /// an Excel file.
        /// </summary>
        public enum ExportConfigurationFormat
        {
            Excel = 0,
            CSV = 1,
            // The names the export settings form uses.
            ExcelFile = Excel, CSVFile = CSV,
        }

        /// <summary>
        /// Each mode has one alias name with the same value. Because names share values,
        /// Enum.ToString or GetName may return either name, so code should compare values, not
        /// names.
        /// </summary>
        public enum ExportConfigurationKassenbuchFormat
        {
            WithoutItems = 0,
            ItemsOnSameSheet = 1,
            ItemsOnDifferentSheet = 2,
            Umsatz_Tageppsumme = WithoutItems, Einzelpositionen = ItemsOnSameSheet, Zwischensumme_Tagespostioon = ItemsOnDifferentSheet,
        }

        /// <summary>
        /// Each alias shares its value with one of the three ranges, so it selects exactly that
        /// range's filter.
        /// </summary>
        public enum ExportConfigurationTimerange
        {
            New = 0,
            NewAndChanged = 1,
            All = 2,
            Alphabetically = New, LastExportDate = NewAndChanged, CompleteSet = All,
        }

        /// <summary>
        /// RunExport's switch has one case per member. A new member only does something once it has
        /// a case there and a writer.
        /// </summary>
        public enum ExportConfigurationType
        {
            Kassenbuch = 0,
            Rechnungen = 1,
            Kunden = 2,
        }
    }
}
