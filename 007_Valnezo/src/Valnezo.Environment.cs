/*
 * Launches external helper programs and logs each step through Log.Manager. Any exception is
 * logged as a warning and not rethrown. Each method that starts a process blocks until that
 * process ends. CheckForUpdates copies the updater into the temp folder and runs that copy; an
 * exit code of 128 closes the application. GetAssemblyPath resolves the admin-interface and
 * updater file names against the running executable's folder.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Valnezo.Configuration;

using Log = Valnezo.Log;

namespace Valnezo
{
    public static class Environment
    {
        public static void TryToStartVirtualBoxTrayApp()
        {
            try
            {
                Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", $"Anpassung der Bildschirmgröße an die VM", Log.Type.Info);

                // The batch file lives in the user profile and is written only when absent, so an
                // existing file is reused exactly as it is.
                string _batchFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "VBoxResize.bat");

                #region Create and Start Batch File
                    
                    if (!File.Exists(_batchFilePath))
                    {
                        // The script changes into the Guest Additions folder, starts VBoxTray,
                        // waits two seconds and then force-kills it.
                        File.WriteAllText(_batchFilePath,
                          @"cd ""C:\Program Files\Oracle\VirtualBox Guest Additions""" + "\r\n" +
                           "start VBoxTray.exe\r\n" +
                           "timeout 2\r\n" +
                           "taskkill /F /IM VBoxTray.exe\r\n");
                    }

                    // The batch runs only if Core.VBoxTrayPath and the executable inside it exist.
                    // WaitForExit blocks the caller for the whole script, including its two-second
                    // timeout.
                    if (Directory.Exists(Core.VBoxTrayPath) && File.Exists(Path.Combine(Core.VBoxTrayPath, Core.VBoxTrayExecutable)))
                        Process.Start(new ProcessStartInfo(_batchFilePath)).WaitForExit();
                    else
                        Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", $"Tray app not found at \"{Path.Combine(Core.VBoxTrayPath, Core.VBoxTrayExecutable)}\"", Log.Type.Warning);

                #endregion
            }
            catch(Exception ex)
            {
                Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", $"Fehler bei der Anpassung der Bildschirmgröße an die VM", ex, Log.Type.Warning);
            }
        }

        public static void StartAdminInterface()
        {
            try
            {
                Log.Manager.Add("Environment.StartAdminInterface", $"Start des Admin Interfaces", Log.Type.Info);

                // Resolved next to the running executable, not the current working directory.
                string _assemblyPath = GetAssemblyPath(Core.AdminInterfaceExecutable);

                if (File.Exists(_assemblyPath))
                {
                    // Blocks the caller until the admin interface process exits.
                    Process.Start(_assemblyPath).WaitForExit();
                }
                else
                {
                    // A missing file is reported both to the user and to the log; no exception is
                    // raised.
                    MessageBox.Show($"Admin Interface konnte nicht geladen werden: {_assemblyPath}", "Hinweis");
                    Log.Manager.Add("Environment.StartAdminInterface", $"Fehler beim Laden des Admin Interfaces: Datei \"{_assemblyPath}\" nicht gefunden.", Log.Type.Warning);
                }
            }
            catch (Exception ex)
            {
                Log.Manager.Add("Environment.StartAdminInterface", $"Fehler beim Start des Admin Interfaces", ex, Log.Type.Warning);
            }
        }

        public static bool CheckForUpdates()
        {
            try
            {
                Log.Manager.Add("Environment.CheckForUpdates", $"Update Check gestartet", Log.Type.Message);

                string _updaterPath = GetAssemblyPath(Core.UpdaterExecutable);
                
                if (File.Exists(_updaterPath))
                {
                    string _temporaryUpdaterPath = Path.Combine(Path.GetTempPath(), Core.UpdaterExecutable);

                    // File.Copy without the overwrite flag throws if the target exists, so a copy
                    // left by an earlier run is removed first.
                    if (File.Exists(_temporaryUpdaterPath))
                        File.Delete(_temporaryUpdaterPath);
                    Log.Manager.Add("Environment.CheckForUpdates", $"Updater kopiert nach \"{_temporaryUpdaterPath}\"", Log.Type.Info);
                    File.Copy(_updaterPath, _temporaryUpdaterPath);

                    // The using block disposes the process handle after the exit code has been
                    // read.
                    using (Process _updaterProcess = Process.Start(_temporaryUpdaterPath))
                    {
                        // Polls once per second: Refresh reloads cached process data, and the loop
                        // ends when WaitForExit(1000) reports that the process has exited.
                        do
                        {
                            if (!_updaterProcess.HasExited) _updaterProcess.Refresh();

                        } while (!_updaterProcess.WaitForExit(1000));

                        // Only exit code 128 requests application shutdown; any other code falls
                        // through and returns false.
                        if (_updaterProcess.ExitCode == 128)
                        {
                            // Application.Exit only asks the message loops to close, so the caller
                            // still receives true and should stop its own work.
                            Application.Exit();
                            return true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show($"Updater konnte nicht geladen werden: {_updaterPath}", "Hinweis");
                    Log.Manager.Add("Environment.CheckForUpdates", $"Fehler beim Laden des Updaters: Datei \"{_updaterPath}\" nicht gefunden.", Log.Type.Warning);
                }
            }
            catch (Exception ex)
            {
                Log.Manager.Add("Environment.CheckForUpdates", $"Fehler beim Laden des Updaters", ex, Log.Type.Warning);
            }

            // Reached when the updater is missing, when any exception occurs, or when the exit
            // code is not 128.
            return false;
        }

        public static string GetAssemblyPath(string FileName)
        {
            // For an executable at C:\App\Main.exe and FileName "Updater.exe", the result is
            // C:\App\Updater.exe.
            return Path.Combine(new FileInfo(Application.ExecutablePath).DirectoryName, FileName);
        }
    }
}
