/*
 * Startup for a WinForms till that checks its release channel and build number against a shared
 * settings table, registers an unassigned terminal, reports the install to a server, and then
 * either defers to a pending update or starts the main window. Main runs CheckBranchAndVersion
 * first. That method compares GetLocalBranch and GetLocalVersion with GetOnlineBranch and
 * GetOnlineVersion, and writes the local value back through SetOnlineBranch or SetOnlineVersion
 * when the table holds nothing or holds a lower value. The static MainForm, WarningForm and
 * exportManager are filled only on the full start path, just before the message loop begins.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data.Sql;
using BRANELOR.Kasse.Forms;
using MySqlConnector;
using Valnezo.RemoteDatabase;
using KasseAdministration;
using System.Web;
using ZVT;

namespace BRANELOR.Kasse
{
    public static partial class Program
    {

        /// <summary>
        /// Holds the result of the tray-app start attempt. It decides whether the code reboots the
        /// machine or only exits after registration and after the silent installer.
        /// </summary>
        public static bool isVM = false;
        /// <summary>
        /// Public so other code can stop startup. It is read only once, right after MainForm is
        /// constructed and before the message loop runs.
        /// </summary>
        public static bool CancelStart = false;

        /// <summary>
        /// Set only by Main, just before Application.Run, and stays null on every path that returns
        /// early.
        /// </summary>
        public static NewMainForm MainForm { get; private set; }
        public static MachineWarningForm WarningForm { get; private set; }

        /// <summary>
        /// Created and asked to check its schedule only on the full start path, after MainForm
        /// exists.
        /// </summary>
        public static ExportManager exportManager;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Create folder for version number
            string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix");
            // The same folder also holds Kasse.uuid, so this creation runs before the UUID step
            // further down needs the folder.
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            // Write version number
            File.WriteAllText(Path.Combine(tempPath, "Kasse.version"), Valnezo.Global.Version);

            // Set visual styles as default
            Application.EnableVisualStyles();
            // Both WinForms settings must be applied before the first form or control is created,
            // which is why they come before any dialog in Main.
            Application.SetCompatibleTextRenderingDefault(true);

            // A failure here is logged and startup goes on, so the program still runs without a
            // file log channel.
            try
            {
                // Activate File Logger
                Valnezo.Log.FileLogger logger = new Valnezo.Log.FileLogger("Kasse");
                Valnezo.Log.Manager.AttachChannel(logger);
                Valnezo.Log.Manager.Add("Program.Main", "Activating log file", Valnezo.Log.Type.INFO);
            }
            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Exception raised while activating log file", ex, Valnezo.Log.Type.ERROR);
            }



            // Branch and build checks run before the terminal check. A mismatch dialog there can
            // restart the program or shut the machine down before anything else starts.
            CheckBranchAndVersion();
            UpgradeDatabase();

            // Tries to start the tray app and keeps the result in isVM for the reboot decisions
            // later in Main.
            isVM = Valnezo.Environment.TryToStartVirtualBoxTrayApp();

            // Check for valid terminal assignment
            if (Valnezo.Configuration.Terminal.terminalId == 0)
            {
                // A terminal id of 0 means no terminal is assigned. The register dialog must
                // return OK, otherwise Main returns and the program ends.
                Valnezo.Log.Manager.Add("Program.Main", "No terminal assigned. Opening register window", Valnezo.Log.Type.DEBUG);
                using (TerminalRegisterForm form = new TerminalRegisterForm())
                {
                    Valnezo.Global.CurrentForm = form;
                    if (Valnezo.Global.CurrentForm.ShowDialog() != DialogResult.OK) { return; }
                }
                // After registration Main never reaches the main window on this path: it reboots
                // when isVM is true and otherwise just falls out of Main.
                Valnezo.Global.CurrentForm = null;
                Valnezo.Log.Manager.Add("Program.Main", "Register form closed. Requesting system reboot", Valnezo.Log.Type.DEBUG);
                // Reboot to refresh local config
                if (isVM) Valnezo.Machine.Reboot();
            }
            else
            {

                // Only the files directly inside the temp cache folder are removed (see
                // CleanupCacheFolder).
                if (Valnezo.Configuration.Core.cleancacheFolderOnStartup)
                {
                    CleanupCacheFolder();
                }

                // The ZVT wait dialog is modal, so startup blocks here until it closes. It is
                // shown only when ZVT is active and a positive start delay is set.
                if( (Valnezo.Configuration.Zvt.StartDelay > 0) && (Valnezo.Configuration.Zvt.Aktiv) )
                {
                    using (ZvtWaitingDialog zvtForm = new ZvtWaitingDialog())
                    {
                        zvtForm.ShowDialog();
                    }
                }
                
                // check if there is a uuid (universally unique identifier) to track machines
                string uuidPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix");
                // The UUID is generated once and kept in this file, so later starts read back the
                // same value instead of creating a new one.
                string uuidFile = Path.Combine(uuidPath, "Kasse.uuid");

                if (!File.Exists(uuidFile))
                {
                    Guid newUuid = Guid.NewGuid();
                    Valnezo.Log.Manager.Add("Program.Main", "New installation. UUID generated: " + newUuid.ToString(), Valnezo.Log.Type.DEBUG);
                    File.WriteAllText(uuidFile, newUuid.ToString());
                }
                            
                // Reports the version, UUID, company id and Ethernet MAC address through an HTTP
                // GET. Any failure, for example no network, is logged at DEBUG level and startup
                // goes on.
                try
                {
                    using (System.Net.WebClient wc = new System.Net.WebClient())
                    {
                        Valnezo.Log.Manager.Add("Program.Main", "Send UUID and Version to server", Valnezo.Log.Type.DEBUG);
                        // Only the UUID is URL-encoded. The version, company id and MAC address
                        // are joined into the query string as they are.
                        string html = "https://register.example/register.php?version=" + Valnezo.Global.Version + "&uuid=" + HttpUtility.UrlEncode(File.ReadAllText(uuidFile)) +"&company=" + Valnezo.Configuration.Terminal.companyId.ToString() + "&mac=" + Valnezo.Environment.GetMacAddress("Ethernet");
                        var returnValue = wc.DownloadString(html);
                    }
                }

                catch (Exception ex)
                {
                    Valnezo.Log.Manager.Add("Program.Main", "Error: " + ex.Message, Valnezo.Log.Type.DEBUG);
                }


                Valnezo.Log.Manager.Add("Program.Main", "Update Check", Valnezo.Log.Type.DEBUG);

                // If update checks are enabled and an update is found, only the check time is
                // stored and the else branch is skipped entirely, so Main ends without opening the
                // main window.
                if (Valnezo.Configuration.Core.updateCheck && Valnezo.Environment.CheckForUpdates())
                {
                    Valnezo.Configuration.Core.lastPeriodicalUpdateCheck = DateTime.Now;
                    Valnezo.Log.Manager.Add("Program.Main", "Updates verfügbar", Valnezo.Log.Type.DEBUG);
                }
                else
                {
                    // With no update found now, the handler is registered before the periodic
                    // check is started, so an update that turns up later reaches
                    // ShowUpdateWarning.
                    Valnezo.Updates.OnUpdateAvailable += new Valnezo.Updates.UpdateAvailableEventHandler(ShowUpdateWarning);
                    Valnezo.Updates.InitUpdateCheck();



                    // Check if Acrobat Reader is installed
                    if (!Valnezo.Configuration.Core.acrobatInstalled)
                    {
                        Valnezo.Log.Manager.Add("Program.Main", "Install Acrobat reader", Valnezo.Log.Type.DEBUG);

                        // Runs the bundled installer in silent mode from the executable's folder
                        // and blocks until it exits. The flag is then set so the install runs on
                        // one start only.
                        System.Diagnostics.Process p = System.Diagnostics.Process.Start(Path.Combine(new FileInfo(Application.ExecutablePath).DirectoryName, "AcroRdrDC2300820421_de_DE.exe"), " /sAll /rs /msi EULA_ACCEPT=YES");
                        p.WaitForExit();
                        Valnezo.Configuration.Core.acrobatInstalled = true;


                        // An VM nach installation des ACROBAT READERS reboot 
                        if (isVM)
                        {
                            // Reboots when isVM is true and calls Application.Exit otherwise, once
                            // the install is done.
                            Valnezo.Machine.Reboot();
                        }
                        else
                        {
                            Application.Exit();
                        }
                    }

                    // Migrate Print Settings
                    if (!Valnezo.Configuration.Print.Migrated && Valnezo.Configuration.Terminal.terminalId > 0)
                    {
                        // Print settings are migrated only while the Migrated flag is false and a
                        // terminal id is assigned.
                        Valnezo.Log.Manager.Add("Program.Main", "Migrate print settings", Valnezo.Log.Type.DEBUG);
                        MigratePrintSettings();
                    }

                    SyncTerminalSettings(true);


                    Valnezo.Log.Manager.Add("Program.Main", "Start Backup Manager", Valnezo.Log.Type.DEBUG);
                    // Terminal settings are synced and the backup manager is set up before the ZVT
                    // registration and the main window.
                    Valnezo.Backup.Manager.Init();

                    if (Valnezo.Configuration.Zvt.Aktiv)
                    {
                        // Waits up to 300 seconds while Client.Busy is true. Application.DoEvents
                        // keeps window messages flowing during the wait, and the timeout is
                        // measured from startTime.
                        DateTime startTime = DateTime.Now;
                        Valnezo.Log.Manager.Add("Program.Main", "Start ZVT Reg", Valnezo.Log.Type.DEBUG);
                        Client.ZvtRegistration();
                        while (Client.Busy && (DateTime.Now - startTime).TotalSeconds < 300)
                            Application.DoEvents();
                    }


                    // Start main window
                    MainForm = new NewMainForm();

                    // If CancelStart was set by this point, Main returns before the export
                    // manager, the warning form, the spooler and the message loop are started.
                    if (CancelStart)
                    {
                        Valnezo.Log.Manager.Add("Program.Main", "Start Up Cancelled", Valnezo.Log.Type.DEBUG);
                        return;
                    }

                    // MainForm is published as the global progress form before the export manager
                    // checks its schedule.
                    Valnezo.Global.ProgressForm = MainForm;
                    Valnezo.Log.Manager.Add("Program.Main", "Start Export Manager", Valnezo.Log.Type.DEBUG);
                    exportManager = new KasseAdministration.ExportManager();
                    exportManager.CheckForShedule();

                    // The warning form is built with MainForm and so must be created after it.
                    WarningForm = new MachineWarningForm(MainForm);

                    Valnezo.PrinterSpooler.Init();

                    // Blocks until the main form closes, and Main then ends.
                    Application.Run(MainForm);


                }
            }
            


            
        }

        /// <summary>
        /// Deletes the files directly inside the Quasimix folder under the user's temp path;
        /// subfolders are not touched. Each file gets its own try, so a locked file is logged and
        /// the loop moves on. The outer catch handles a failure in listing the folder itself.
        /// </summary>
        private static void CleanupCacheFolder()
        {
            Valnezo.Log.Manager.Add("Program.Main", "Cache cleanup started", Valnezo.Log.Type.DEBUG);
            string cacheDir = Path.Combine(Path.GetTempPath(), "Quasimix");
            if (Directory.Exists(cacheDir))
            {
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(cacheDir);
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch (Exception ex)
                        {
                            Valnezo.Log.Manager.Add("Program.Main", "Failed to delete " + file.FullName, ex, Valnezo.Log.Type.ERROR);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Valnezo.Log.Manager.Add("Program.Main", "Cache cleanup failed", ex, Valnezo.Log.Type.ERROR);
                }
            }
            else
            {
                Valnezo.Log.Manager.Add("Program.Main", "Cache dir " + cacheDir + " not found", Valnezo.Log.Type.DEBUG);
            }

        }

        /// <summary>
        /// Handler for Valnezo.Updates.OnUpdateAvailable. It does nothing if an earlier handler
        /// already set handled or if the foreground is blocked. Otherwise it blocks the foreground,
        /// marks the event handled and shows the notice without a modal dialog, so the caller is
        /// not held up.
        /// </summary>
        private static void ShowUpdateWarning(string currentVersion, string newVersion, ref bool handled)
        {
            if (handled)
                return;

            if (Valnezo.Global.ForeGroundBlocked)
                return;

            UpdateNotificationForm updateNotification = new UpdateNotificationForm(currentVersion, newVersion);
            Valnezo.Global.ForeGroundBlocked = true;
            handled = true;
            updateNotification.Show();

        }

        /// <summary>
        /// Writes the build number as the current_version setting, and only while syncAdditivPreis
        /// is on. An error in the query is swallowed silently by the inner catch, and only an error
        /// outside it, such as getting the connection, is logged.
        /// </summary>
        public static void SetOnlineVersion(int version)
        {
            try
            {
                using (MySqlConnection Connection = Manager.NewConnection)
                {
                    if (Valnezo.Configuration.Sync.syncAdditivPreis)
                    {
                        try
                        {
                            DateTime seenTime = DateTime.MinValue;
                            // REPLACE INTO replaces any row that clashes with the new one on a
                            // unique key and otherwise inserts it.
                            using (MySqlCommand Command = new MySqlCommand("REPLACE INTO settings SET name = @name, value = @value", Connection))
                            {
                                Command.Parameters.AddWithValue("@name", "current_version");
                                Command.Parameters.AddWithValue("@value", version);
                                Command.Prepare();
                                Manager.DatabaseQuery(null, Command);
                                Command.ExecuteNonQuery();
                            }
                        }
                        catch { }
                    }

                    Manager.Release(Connection);
                }
            }
            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Failed to fetch terminal information", ex, Valnezo.Log.Type.ERROR);
            }
        }

        /// <summary>
        /// Returns the stored current_version as an int. It returns 0 when sync is off, when no row
        /// matches, when the value cannot be parsed or when the query fails, because the inner
        /// catches hide all of these. It returns -1 only when an exception reaches the outer catch.
        /// </summary>
        public static int GetOnlineVersion()
        {
            try
            {
                int onlineVersion = 0;

                Valnezo.Log.Manager.Add("Program.Main", "Try to fetch terminal information from remote database", Valnezo.Log.Type.DEBUG);
                using (MySqlConnection Connection = Manager.NewConnection)
                {
                    if (Valnezo.Configuration.Sync.syncAdditivPreis)
                    {
                        try
                        {
                            DateTime seenTime = DateTime.MinValue;
                            using (MySqlCommand Command = new MySqlCommand("SELECT * FROM settings WHERE name = @name", Connection))
                            {
                                Command.Parameters.AddWithValue("@name", "current_version");
                                Command.Prepare();
                                Manager.DatabaseQuery(null, Command);

                                using (MySqlDataReader Reader = Command.ExecuteReader())
                                {
                                    // If several rows match, the last one that parses wins. A row
                                    // that does not parse leaves the earlier value in place.
                                    while (Reader.Read())
                                    {
                                        try
                                        {
                                            onlineVersion = int.Parse(Reader.GetString("value"));

                                        }
                                        catch { }
                                    }
                                    Reader.Close();
                                }
                            }
                        }
                        catch { }

                    }

                    Manager.Release(Connection);
                }

                return onlineVersion;

            }
            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Failed to fetch terminal information", ex, Valnezo.Log.Type.ERROR);

                return -1;

             }

        }

        /// <summary>
        /// Takes the third dot-separated part of Valnezo.Global.Version as the build number. For
        /// example, "2.1.57" gives 57. A version with fewer than three parts, or a non-numeric
        /// third part, is logged and gives 0.
        /// </summary>
        public static int GetLocalVersion()
        {

            try
            {

                int localVersion = 0;

                string[] theValues = Valnezo.Global.Version.Split('.');

                localVersion = int.Parse(theValues[2]);

                return localVersion;
            }

            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Failed to fetch terminal information", ex, Valnezo.Log.Type.ERROR);

                return 0;

            }
        }




        /// <summary>
        /// Same pattern as SetOnlineVersion but under the name current_branch. The parameter holds
        /// a branch number from GetLocalBranch despite being called version.
        /// </summary>
        public static void SetOnlineBranch(int version)
        {
            try
            {
                using (MySqlConnection Connection = Manager.NewConnection)
                {
                    if (Valnezo.Configuration.Sync.syncAdditivPreis)
                    {
                        try
                        {
                            DateTime seenTime = DateTime.MinValue;
                            using (MySqlCommand Command = new MySqlCommand("REPLACE INTO settings SET name = @name, value = @value", Connection))
                            {
                                Command.Parameters.AddWithValue("@name", "current_branch");
                                Command.Parameters.AddWithValue("@value", version);
                                Command.Prepare();
                                Manager.DatabaseQuery(null, Command);
                                Command.ExecuteNonQuery();
                            }
                        }
                        catch { }
                    }

                    Manager.Release(Connection);
                }
            }
            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Failed to fetch terminal information", ex, Valnezo.Log.Type.ERROR);
            }
        }

        /// <summary>
        /// Same reading pattern as GetOnlineVersion but for current_branch. 0 means nothing usable
        /// was found and -1 means an exception reached the outer catch.
        /// </summary>
        public static int GetOnlineBranch()
        {
            try
            {
                int onlineVersion = 0;

                Valnezo.Log.Manager.Add("Program.Main", "Try to fetch terminal information from remote database", Valnezo.Log.Type.DEBUG);
                using (MySqlConnection Connection = Manager.NewConnection)
                {
                    if (Valnezo.Configuration.Sync.syncAdditivPreis)
                    {
                        try
                        {
                            DateTime seenTime = DateTime.MinValue;
                            using (MySqlCommand Command = new MySqlCommand("SELECT * FROM settings WHERE name = @name", Connection))
                            {
                                Command.Parameters.AddWithValue("@name", "current_branch");
                                Command.Prepare();
                                Manager.DatabaseQuery(null, Command);

                                using (MySqlDataReader Reader = Command.ExecuteReader())
                                {
                                    while (Reader.Read())
                                    {
                                        try
                                        {
                                            onlineVersion = int.Parse(Reader.GetString("value"));

                                        }
                                        catch { }
                                    }
                                    Reader.Close();
                                }
                            }
                        }
                        catch { }

                    }

                    Manager.Release(Connection);
                }

                return onlineVersion;

            }
            catch (Exception ex)
            {
                Valnezo.Log.Manager.Add("Program.Main", "Failed to fetch terminal information", ex, Valnezo.Log.Type.ERROR);

                return -1;

            }

        }

        /// <summary>
        /// Maps the channel flags to a branch number, checking from highest to lowest: nightly 5,
        /// dev 4, alpha 3, beta 2, and 1 when no flag is set. If both betaChannel and devChannel
        /// are true, the result is 4.
        /// </summary>
        public static int GetLocalBranch()
        {

            if (Valnezo.Configuration.Core.nightlyChannel)
                return 5;

            if (Valnezo.Configuration.Core.devChannel)
                return 4;

            if (Valnezo.Configuration.Core.alphaChannel)
                return 3;

            if (Valnezo.Configuration.Core.betaChannel)
                return 2;

            return 1;
        }




        public static void CheckBranchAndVersion()
        {


            // Phase one compares branch numbers. Because GetOnlineBranch returns -1 on error, the
            // whole branch check is skipped when the stored branch cannot be read at all.
            int localVersion = GetLocalBranch();

            // Check if Branch is correct
            int onlineVersion  = GetOnlineBranch();

            if (onlineVersion > -1)

            {
                // 0 means no usable stored branch, so the local branch is written and the method
                // returns without the version check. With sync off this write does nothing either,
                // because SetOnlineBranch checks the same flag.
                if (onlineVersion == 0)
                
                { 
                    SetOnlineBranch(localVersion);
                    return;
                }

                else
                {
                    if (onlineVersion != localVersion)
                    {

                        using (WrongBranchForm wrongBranch = new WrongBranchForm(localVersion, onlineVersion))
                        {
                            // On OK, a higher local branch is pushed to the table. Otherwise the
                            // local flags are set to match the stored branch, for example stored 3
                            // with local 1 sets only alphaChannel. Either way the program restarts
                            // and exits so the new state takes effect. Any result other than OK
                            // calls Machine.Shutdown.
                            if (wrongBranch.ShowDialog() == DialogResult.OK)
                            {
                                if (localVersion > onlineVersion)
                                {
                                    SetOnlineBranch(localVersion);
                                }
                                else
                                {
                                    // Each case sets exactly one channel flag, or none for 1, so
                                    // that GetLocalBranch returns the stored number after the
                                    // restart. A value outside 1 to 5 leaves the flags unchanged.
                                    switch(onlineVersion)
                                    {
                                        case (1):
                                            Valnezo.Configuration.Core.betaChannel = false;
                                            Valnezo.Configuration.Core.alphaChannel = false;
                                            Valnezo.Configuration.Core.devChannel = false;
                                            Valnezo.Configuration.Core.nightlyChannel = false;
                                            break;
                                        case (2):
                                            Valnezo.Configuration.Core.betaChannel = true;
                                            Valnezo.Configuration.Core.alphaChannel = false;
                                            Valnezo.Configuration.Core.devChannel = false;
                                            Valnezo.Configuration.Core.nightlyChannel = false;
                                            break;
                                        case (3):
                                            Valnezo.Configuration.Core.betaChannel = false;
                                            Valnezo.Configuration.Core.alphaChannel = true;
                                            Valnezo.Configuration.Core.devChannel = false;
                                            Valnezo.Configuration.Core.nightlyChannel = false;
                                            break;
                                        case (4):
                                            Valnezo.Configuration.Core.betaChannel = false;
                                            Valnezo.Configuration.Core.alphaChannel = false;
                                            Valnezo.Configuration.Core.devChannel = true;
                                            Valnezo.Configuration.Core.nightlyChannel = false;
                                            break;
                                        case (5):
                                            Valnezo.Configuration.Core.betaChannel = false;
                                            Valnezo.Configuration.Core.alphaChannel = false;
                                            Valnezo.Configuration.Core.devChannel = false;
                                            Valnezo.Configuration.Core.nightlyChannel = true;
                                            break;
                                    }
                                }


                                Application.Restart();
                                Environment.Exit(0);
                            }
                            else
                            {
                                Valnezo.Machine.Shutdown();
                            }
                        }
                    }
                }
            }

            // Phase two compares build numbers, using the same convention: -1 skips the check and
            // 0 writes the local number.
            localVersion = GetLocalVersion();

            // Check if Version is correct
            onlineVersion  = GetOnlineVersion();



            if (onlineVersion > -1)
            {
                if (onlineVersion == 0)
                {
                    SetOnlineVersion(localVersion);
                }
                else
                {
                    if (onlineVersion != localVersion)
                    {

                        // A newer local build, for example 58 against a stored 57, moves the
                        // stored value up without asking. An older one opens WrongVersionForm, and
                        // any result other than OK shuts the machine down, while OK lets startup
                        // go on with the table unchanged.
                        if (localVersion > onlineVersion)
                        {
                            SetOnlineVersion(localVersion);
                        }
                        else
                        {
                            using (WrongVersionForm wrongVersion = new WrongVersionForm(localVersion, onlineVersion))
                            {
                                if (wrongVersion.ShowDialog() != DialogResult.OK)
                                {
                                    Valnezo.Machine.Shutdown();
                                }
                            }
                        }
                    }
                }
            }
        }


    }
}
