/*
 * Converts flat legacy print settings on the static Print configuration into the grouped
 * Lieferscheine, Abholbelege, Sammelrechnung and Common settings, then writes those values to this
 * terminal's row in the MySQL terminal table. The method first fills the groups in memory, then
 * sets Print.Migrated, then builds the UPDATE parameters by reading back from those same groups.
 * That order matters, because the SQL step never reads the legacy fields directly. A group that is
 * not filled before the UPDATE would be saved with whatever values it held before.
 */
using MySqlConnector;
using static Valnezo.Configuration;
using Valnezo.RemoteDatabase;

namespace BRANELOR.Kasse
{
    public static partial class Program
    {
        /// <summary>
        /// Works only on shared static state in Print and returns nothing. It does not check
        /// Print.Migrated, so each call repeats the whole conversion and the database write.
        /// Deciding whether to call it is left to the caller.
        /// </summary>
        public static void MigratePrintSettings()
        {
            // Lieferscheine

            Print.Lieferscheine.SignPadMode = Print.signPadMode;

            // Lieferscheine are enabled (value 1) whatever the legacy settings said, and this
            // value is what goes into print_lieferschein_enabled.
            Print.Lieferscheine.Enabled = 1;

            // The legacy printLieferschein flag decides the source settings. If it is true, Format
            // becomes 0 and the lieferschein printer, copies and copy printer are used. If it is
            // false, Format becomes 1 and the bon printer values are used. For example,
            // printLieferschein = false with bonCopies = 2 gives Lieferscheine.Copies = 2 on
            // bonPrinter.
            if (Print.printLieferschein)
            {
                Print.Lieferscheine.Format = 0;
                Print.Lieferscheine.Printer = Print.lieferscheinPrinter;
                Print.Lieferscheine.Copies = Print.lieferscheinCopies;
                Print.Lieferscheine.CopyPrinterEnabled = Print.lieferscheinCopyPrinterEnabled;
                Print.Lieferscheine.CopyPrinter = Print.lieferscheinCopyPrinter;
            }
            else
            {
                Print.Lieferscheine.Format = 1;
                Print.Lieferscheine.Printer = Print.bonPrinter;
                Print.Lieferscheine.Copies = Print.bonCopies;
                Print.Lieferscheine.CopyPrinterEnabled = Print.bonCopyPrinterEnabled;
                Print.Lieferscheine.CopyPrinter = Print.bonCopyPrinter;
            }

            // Export settings come from the single legacy export pair. The UPDATE below has no
            // export or printer columns, so these values stay only in the in-memory configuration.
            Print.Lieferscheine.ExportDocuments = Print.exportDocuments;
            Print.Lieferscheine.ExportDirectory = Print.exportDirectory;
            // All four header and footer flags are switched on, and both texts are taken from the
            // one legacy kopftext/fusstext pair. After migration, every document group starts with
            // identical header and footer content.
            Print.Lieferscheine.PrintKopflogo = true;
            Print.Lieferscheine.PrintKopftext = true;
            Print.Lieferscheine.PrintFusstext = true;
            Print.Lieferscheine.PrintFusslogo = true;
            Print.Lieferscheine.Fusstext = Print.fusstext;
            Print.Lieferscheine.Kopftext = Print.kopftext;

            // Abholbelege

            if (Print.printLieferschein)
            {
                // This uses the same printLieferschein test as above, so Abholbelege always end up
                // with the same Format, printer and copy settings as Lieferscheine.
                Print.Abholbelege.Format = 0;
                Print.Abholbelege.Printer = Print.lieferscheinPrinter;
                Print.Abholbelege.Copies = Print.lieferscheinCopies;
                Print.Abholbelege.CopyPrinterEnabled = Print.lieferscheinCopyPrinterEnabled;
                Print.Abholbelege.CopyPrinter = Print.lieferscheinCopyPrinter;
            }
            else
            {
                Print.Abholbelege.Format = 1;
                Print.Abholbelege.Printer = Print.bonPrinter;
                Print.Abholbelege.Copies = Print.bonCopies;
                Print.Abholbelege.CopyPrinterEnabled = Print.bonCopyPrinterEnabled;
                Print.Abholbelege.CopyPrinter = Print.bonCopyPrinter;
            }

            Print.Abholbelege.ExportDocuments = Print.exportDocuments;
            Print.Abholbelege.ExportDirectory = Print.exportDirectory;
            Print.Abholbelege.PrintKopflogo = true;
            Print.Abholbelege.PrintKopftext = true;
            Print.Abholbelege.PrintFusstext = true;
            Print.Abholbelege.PrintFusslogo = true;
            // PrintData and PrintMixture are set only for Abholbelege. Both are turned on, and
            // both are saved through their own columns.
            Print.Abholbelege.PrintData = true;
            Print.Abholbelege.PrintMixture = true;
            Print.Abholbelege.Fusstext = Print.fusstext;
            Print.Abholbelege.Kopftext = Print.kopftext;

            // Sammelrechnung

            Print.Sammelrechnung.Printer = Print.lieferscheinPrinter;
            // Sammelrechnung always takes the lieferschein printer and copy settings, whichever
            // way printLieferschein is set. It gets no Format assignment, so its Format keeps its
            // existing value.
            Print.Sammelrechnung.Copies = Print.lieferscheinCopies;
            Print.Sammelrechnung.CopyPrinterEnabled = Print.lieferscheinCopyPrinterEnabled;
            Print.Sammelrechnung.CopyPrinter = Print.lieferscheinCopyPrinter;
            // Export is turned off with an empty directory instead of inheriting the legacy export
            // settings used by the other two groups.
            Print.Sammelrechnung.ExportDocuments = false;
            Print.Sammelrechnung.ExportDirectory = "";
            Print.Sammelrechnung.PrintKopflogo = true;
            Print.Sammelrechnung.PrintKopftext = true;
            Print.Sammelrechnung.PrintFusstext = true;
            Print.Sammelrechnung.PrintFusslogo = true;
            Print.Sammelrechnung.Fusstext = Print.fusstext;
            Print.Sammelrechnung.Kopftext = Print.kopftext;

            // Common

            Print.Common.Logo = Print.logo;
            // Both Logo and PrintName are copied into Common, but only PrintName is sent to the
            // database below.
            Print.Common.PrintName = Print.printName;
            
            // Finish

            Print.Migrated = true;

            // The connection comes from Manager and is handed back through Manager.Release at the
            // end of this block. The using statement disposes it in any case.
            using (MySqlConnection conn = Manager.NewConnection)
            {
                // Updates exactly the row whose id matches this terminal. It stores print_migrated
                // = 1 together with the new values and refreshes tstamp with the server's NOW().
                // Printer names, copy-printer settings, export options and the logo have no
                // columns here.
                using (MySqlCommand cmd = new MySqlCommand(@"
UPDATE 
    terminal 
SET 
    print_migrated = 1,
    print_lieferschein_enabled = @print_lieferschein_enabled, 
    print_lieferschein_format = @print_lieferschein_format, 
    print_lieferschein_copy_count = @print_lieferschein_copy_count, 
    print_lieferschein_mail_enabled = @print_lieferschein_mail_enabled, 
    print_lieferschein_mail_format = @print_lieferschein_mail_format, 
    print_lieferschein_print_fusstext = @print_lieferschein_print_fusstext, 
    print_lieferschein_print_fusslogo = @print_lieferschein_print_fusslogo, 
    print_lieferschein_print_kopftext = @print_lieferschein_print_kopftext, 
    print_lieferschein_print_kopflogo = @print_lieferschein_print_kopflogo, 
    print_lieferschein_fusstext = @print_lieferschein_fusstext, 
    print_lieferschein_kopftext = @print_lieferschein_kopftext,
    print_abholbelege_format = @print_abholbelege_format, 
    print_abholbelege_copy_count = @print_abholbelege_copy_count, 
    print_abholbelege_mail_enabled = @print_abholbelege_mail_enabled, 
    print_abholbelege_mail_format = @print_abholbelege_mail_format, 
    print_abholbelege_print_fusstext = @print_abholbelege_print_fusstext, 
    print_abholbelege_print_fusslogo = @print_abholbelege_print_fusslogo, 
    print_abholbelege_print_kopftext = @print_abholbelege_print_kopftext, 
    print_abholbelege_print_kopflogo = @print_abholbelege_print_kopflogo, 
    print_abholbelege_print_mixture = @print_abholbelege_print_mixture, 
    print_abholbelege_print_data = @print_abholbelege_print_data, 
    print_abholbelege_fusstext = @print_abholbelege_fusstext, 
    print_abholbelege_kopftext = @print_abholbelege_kopftext,
    print_sammelrechnung_copy_count = @print_sammelrechnung_copy_count, 
    print_sammelrechnung_print_fusstext = @print_sammelrechnung_print_fusstext, 
    print_sammelrechnung_print_fusslogo = @print_sammelrechnung_print_fusslogo, 
    print_sammelrechnung_print_kopftext = @print_sammelrechnung_print_kopftext, 
    print_sammelrechnung_print_kopflogo = @print_sammelrechnung_print_kopflogo, 
    print_sammelrechnung_fusstext = @print_sammelrechnung_fusstext, 
    print_sammelrechnung_kopftext = @print_sammelrechnung_kopftext,
    print_common_print_name = @print_common_print_name,
    tstamp = NOW()
WHERE 
    id = @id", conn))
                {
                    // If no terminal row has this id, the UPDATE affects zero rows without raising
                    // an error. The affected-row count is not checked.
                    cmd.Parameters.AddWithValue("@id", Valnezo.Configuration.Terminal.terminalId);
                    cmd.Parameters.AddWithValue("@print_lieferschein_enabled", Valnezo.Configuration.Print.Lieferscheine.Enabled);
                    cmd.Parameters.AddWithValue("@print_lieferschein_format", Valnezo.Configuration.Print.Lieferscheine.Format);
                    cmd.Parameters.AddWithValue("@print_lieferschein_copy_count", Valnezo.Configuration.Print.Lieferscheine.Copies);
                    // Boolean settings are sent as 1 or 0. EnableEmail and EmailFormat are not
                    // assigned anywhere in this method, so whatever values the groups already hold
                    // are written unchanged.
                    cmd.Parameters.AddWithValue("@print_lieferschein_mail_enabled", Valnezo.Configuration.Print.Lieferscheine.EnableEmail ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_lieferschein_mail_format", Valnezo.Configuration.Print.Lieferscheine.EmailFormat);
                    cmd.Parameters.AddWithValue("@print_lieferschein_print_fusstext", Valnezo.Configuration.Print.Lieferscheine.PrintFusstext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_lieferschein_print_fusslogo", Valnezo.Configuration.Print.Lieferscheine.PrintFusslogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_lieferschein_print_kopftext", Valnezo.Configuration.Print.Lieferscheine.PrintKopftext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_lieferschein_print_kopflogo", Valnezo.Configuration.Print.Lieferscheine.PrintKopflogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_lieferschein_fusstext", Valnezo.Configuration.Print.Lieferscheine.Fusstext);
                    cmd.Parameters.AddWithValue("@print_lieferschein_kopftext", Valnezo.Configuration.Print.Lieferscheine.Kopftext);
                    cmd.Parameters.AddWithValue("@print_abholbelege_format", Valnezo.Configuration.Print.Abholbelege.Format);
                    cmd.Parameters.AddWithValue("@print_abholbelege_copy_count", Valnezo.Configuration.Print.Abholbelege.Copies);
                    cmd.Parameters.AddWithValue("@print_abholbelege_mail_enabled", Valnezo.Configuration.Print.Abholbelege.EnableEmail ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_mail_format", Valnezo.Configuration.Print.Abholbelege.EmailFormat);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_fusstext", Valnezo.Configuration.Print.Abholbelege.PrintFusstext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_fusslogo", Valnezo.Configuration.Print.Abholbelege.PrintFusslogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_kopftext", Valnezo.Configuration.Print.Abholbelege.PrintKopftext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_kopflogo", Valnezo.Configuration.Print.Abholbelege.PrintKopflogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_mixture", Valnezo.Configuration.Print.Abholbelege.PrintMixture ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_print_data", Valnezo.Configuration.Print.Abholbelege.PrintData ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_abholbelege_fusstext", Valnezo.Configuration.Print.Abholbelege.Fusstext);
                    cmd.Parameters.AddWithValue("@print_abholbelege_kopftext", Valnezo.Configuration.Print.Abholbelege.Kopftext);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_copy_count", Valnezo.Configuration.Print.Sammelrechnung.Copies);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusstext", Valnezo.Configuration.Print.Sammelrechnung.PrintFusstext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_print_fusslogo", Valnezo.Configuration.Print.Sammelrechnung.PrintFusslogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopftext", Valnezo.Configuration.Print.Sammelrechnung.PrintKopftext ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_print_kopflogo", Valnezo.Configuration.Print.Sammelrechnung.PrintKopflogo ? 1 : 0);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_fusstext", Valnezo.Configuration.Print.Sammelrechnung.Fusstext);
                    cmd.Parameters.AddWithValue("@print_sammelrechnung_kopftext", Valnezo.Configuration.Print.Sammelrechnung.Kopftext);
                    cmd.Parameters.AddWithValue("@print_common_print_name", Valnezo.Configuration.Print.Common.PrintName);
                    
                    // Any exception from Prepare or ExecuteNonQuery leaves this method uncaught.
                    // At that point Print.Migrated is already true in memory while the row may not
                    // have been updated.
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
                // Release runs only after a successful execute. If an exception is thrown, this
                // line is skipped and only the using block's disposal of the connection takes
                // place.
                Manager.Release(conn);
            }
        }
    }
}
