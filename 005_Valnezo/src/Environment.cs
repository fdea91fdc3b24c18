/*
 * Helpers for the host machine. They resize the screen in a VirtualBox guest by briefly running
 * its tray tool through a batch script, read a network adapter's MAC address, and launch the admin
 * interface and the updater from the application folder. GetAssemblyPath resolves file names
 * against the running executable's folder, and each launch method blocks until its child process
 * ends. Failures are logged through Log.Manager and not thrown, while the two zip helpers return
 * null instead.
 */
using static Valnezo.Configuration;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Valnezo
{
    public static class Environment
    {
        /// <summary>
        /// Returns false only when the Guest Additions folder is absent. In every other case it
        /// logs and returns true, including a missing tray executable or an exception while writing
        /// or running the script.
        /// </summary>
        public static bool TryToStartVirtualBoxTrayApp()
        { 
            if (!Directory.Exists(@"C:\Program Files\Oracle\VirtualBox Guest Additions"))
            {
                Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", "VM-Umgebung nicht gefunden", Log.Type.Info);
                return false;
            }

            try
            {
                Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", "Anpassung der Bildschirmgröße an die VM", Log.Type.Info);
                // The helper script lives in the user's profile folder and is written only once;
                // an existing VBoxResize.bat is reused as it is.
                string script = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "VBoxResize.bat");

                if (!File.Exists(script))
                {
                    // The script changes into the Guest Additions folder, starts VBoxTray.exe,
                    // waits two seconds and then force-kills it, so the tray tool runs only
                    // briefly.
                    File.WriteAllText(script, "cd \"C:\\Program Files\\Oracle\\VirtualBox Guest Additions\"\nstart VBoxTray.exe\ntimeout 2\ntaskkill /F /IM VBoxTray.exe\n");
                }
                // The script is run only when the executable named by Core.VBoxTrayPath and
                // Core.VBoxTrayExecutable exists.
                if (Directory.Exists(Core.VBoxTrayPath) && File.Exists(Path.Combine(Core.VBoxTrayPath, Core.VBoxTrayExecutable)))
                {
                    // Blocks the caller until the batch file ends, which takes at least the
                    // two-second timeout inside the script.
                    Process process = Process.Start(new ProcessStartInfo(script));
                    process.WaitForExit();
                }
                else
                    Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", "Tray app not found at \"" + Path.Combine(Core.VBoxTrayPath, Core.VBoxTrayExecutable) + "\"", Log.Type.Warning);

            }
            catch (Exception e)
            {
                Log.Manager.Add("Environment.TryToStartVirtualBoxTrayApp", "Fehler bei der Anpassung der Bildschirmgröße an die VM", e, Log.Type.Warning);
            }
            return true;
        }
        /// <summary>
        /// Matches each adapter's Name exactly and case-sensitively and returns the first match as
        /// hex digits without separators, e.g. 0A1B2C3D4E5F; with no match the result is an empty
        /// string.
        /// </summary>
        public static string GetMacAddress(string interfaceName)
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var item in nics)
            {
                if (item.Name == interfaceName)
                {
                    return item.GetPhysicalAddress().ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Waits for the admin interface to exit, so the calling thread stays blocked until it is
        /// closed; a missing file gives a message box and a log entry, not an exception.
        /// </summary>
        public static void StartAdminInterface()
        {
            try
            {
                Log.Manager.Add("Environment.StartAdminInterface", "Start des Admin Interfaces", Log.Type.Info);
                string path = GetAssemblyPath(Core.AdminInterfaceExecutable);

                if (File.Exists(path))
                {
                    Process p = Process.Start(path);
                    p.WaitForExit();
                }
                else
                {
                    MessageBox.Show("Admin Interface konnte nicht geladen werden: " + path, "Hinweis");
                    Log.Manager.Add("Environment.StartAdminInterface", "Fehler beim Laden des Admin Interfaces: Datei \"" + path + "\" nicht gefunden.", Log.Type.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Manager.Add("Environment.StartAdminInterface", "Fehler beim Start des Admin Interfaces", e, Log.Type.Warning);
            }
        }
        /// <summary>
        /// Copies the updater and the two Valnezo assemblies into the temp folder, then runs the
        /// temp copy and waits. Returns true only when the updater exits with code 128, after
        /// asking the application to exit; any other exit code, a missing updater or an exception
        /// yields false.
        /// </summary>
        public static bool CheckForUpdates()
        {
            try
            {
                Log.Manager.Add("Environment.CheckForUpdates", "Update Check gestartet", Log.Type.Debug);

                string path = GetAssemblyPath(Core.UpdaterExecutable);
                if (File.Exists(path))
                {
                    string updaterapp = Path.Combine(Path.GetTempPath(),Core.UpdaterExecutable);
                    // Keeps the updater's temp path, because updaterapp is reused below for the
                    // DLL copies.
                    string updaterExecutable = updaterapp;
                    // File.Copy without the overwrite flag throws if the target exists, so an
                    // earlier copy is deleted first; each DLL follows the same pattern.
                    if (File.Exists(updaterapp))
                        File.Delete(updaterapp);
                    Log.Manager.Add("Environment.CheckForUpdates", "Updater kopiert nach \"" + updaterapp + "\"", Log.Type.Info);
                    File.Copy(path, updaterapp);

                    //copy assemblies
                    updaterapp = Path.Combine(Path.GetTempPath(), "Valnezo.dll");
                    // If a DLL is missing from the application folder, File.Copy throws, the catch
                    // below logs it, and the updater is never started.
                    path = GetAssemblyPath("Valnezo.dll");
                    if (File.Exists(updaterapp))
                        File.Delete(updaterapp);
                    Log.Manager.Add("Environment.CheckForUpdates", "Valnezo.dll kopiert nach \"" + updaterapp + "\"", Log.Type.Info);
                    File.Copy(path, updaterapp);

                    updaterapp = Path.Combine(Path.GetTempPath(), "Valnezo.Configuration.dll");
                    path = GetAssemblyPath("Valnezo.Configuration.dll");
                    if (File.Exists(updaterapp))
                        File.Delete(updaterapp);
                    Log.Manager.Add("Environment.CheckForUpdates", "Valnezo.Configuration.dll kopiert nach \"" + updaterapp + "\"", Log.Type.Info);
                    File.Copy(path, updaterapp);
                    using (Process p = Process.Start(updaterExecutable))
                    {
                        // Polls once per second; Refresh only updates cached process data, and the
                        // loop ends when WaitForExit(1000) returns true.
                        do
                        {
                            if (!p.HasExited)
                                p.Refresh();
                        } while (!p.WaitForExit(1000));

                        // Application.Exit closes the message loops; the method then reports true
                        // to its caller.
                        if (p.ExitCode == 128)
                        {
                            Application.Exit();
                            return true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Updater konnte nicht geladen werden: " + path, "Hinweis");
                    Log.Manager.Add("Environment.CheckForUpdates", "Fehler beim Laden des Updaters: Datei \"" + path + "\" nicht gefunden.", Log.Type.Warning);
                }
            }
            catch (Exception e)
            {
                Log.Manager.Add("Environment.CheckForUpdates", "Fehler beim Laden des Updaters", e, Log.Type.Warning);
            }
            return false;
        }
        /// <summary>
        /// Does not check that the file exists: an exe in C:\App with "Valnezo.dll" gives
        /// C:\App\Valnezo.dll.
        /// </summary>
        public static string GetAssemblyPath(string FileName)
        {
            return Path.Combine(new FileInfo(Application.ExecutablePath).DirectoryName, FileName);
        }

        /// <summary>
        /// Writes &lt;full name&gt;.zip next to the file, replacing any archive of that name, with
        /// one entry named after the file. The source is deleted only after the archive is closed
        /// and only when DeleteSource is true; any exception gives null.
        /// </summary>
        public static FileInfo CompressFile(FileInfo file, bool DeleteSource = true)
        {
            try
            {
                string path = file.FullName + ".zip";
                using (var fs = new System.IO.FileStream((path), System.IO.FileMode.Create))
                {
                    using (var arch = new System.IO.Compression.ZipArchive(fs, System.IO.Compression.ZipArchiveMode.Create))
                    {
                        arch.CreateEntryFromFile(file.FullName, file.Name);
                    }
                }
                if (DeleteSource)
                {
                    file.Delete();
                }
                return new FileInfo(path);
            }
            catch (Exception)
            {

            }
            return null;
        }
        /// <summary>
        /// Extracts only the first entry into %TEMP%\Quasimix, overwriting a file of the same name,
        /// and returns it; an empty archive or any exception gives null.
        /// </summary>
        public static FileInfo ExtractFile(FileInfo file)
        {
            try
            {
                using (var fs = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                {
                    using (var arch = new System.IO.Compression.ZipArchive(fs, System.IO.Compression.ZipArchiveMode.Read))
                    {
                        foreach (var entry in arch.Entries)
                        {
                            string path = Path.Combine(Path.GetTempPath(), "Quasimix");

                            if (!Directory.Exists(path))
                                Directory.CreateDirectory(path);

                            // entry.Name is the last path segment, so folders inside the archive
                            // are dropped.
                            path = Path.Combine(Path.GetTempPath(), "Quasimix", entry.Name);


                            entry.ExtractToFile(path, true);
                            return new FileInfo(path);
                        }
                    }
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
