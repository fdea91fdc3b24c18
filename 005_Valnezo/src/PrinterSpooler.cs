/*
 * Watches the Windows print spooler through WMI and restarts it when a print job has waited too
 * long. Init probes the Spooler service and starts a WinForms timer whose ticks run CheckSpooler.
 * A check that finds an overdue job calls RestartSpooler, which restarts the service directly when
 * the process has administrator rights. Otherwise it asks the user before launching
 * SpoolerRestart.exe elevated. The shared lastRestart time throttles restarts and prompts, and
 * dialogOpen keeps at most one prompt up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.ServiceProcess;

namespace Valnezo {
    public static class PrinterSpooler {

        /// <summary>
        /// Being a WinForms timer, its ticks run on the UI thread and only while a message loop
        /// runs.
        /// </summary>
        private static System.Windows.Forms.Timer timer;
        /// <summary>
        /// Time of the last restart or prompt; CheckSpooler skips every tick within
        /// WatchdogLockTime seconds of it.
        /// </summary>
        private static DateTime lastRestart;
        private static ServiceController service;
        private static bool dialogOpen;

        /// <summary>
        /// Names are compared case-insensitively. A printer that isn't found, or is found with
        /// WorkOffline true, reports false.
        /// </summary>
        public static bool IsPrinterOnline( string PrinterName ) {
            // Setup a search
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            ManagementObjectCollection printers;
            try {
                printers = objSearcher.Get();
            } catch ( NotImplementedException ) {
                // A host without WMI (Mono) has no offline state to ask: an installed printer counts as online.
                foreach ( string installed in System.Drawing.Printing.PrinterSettings.InstalledPrinters )
                    if ( installed.ToLower() == PrinterName.ToLower() ) return true;
                return false;
            }
	
            foreach ( ManagementObject printer in printers ) {
                string PrinterDeviceName = printer["Name"].ToString().ToLower();
                if ( PrinterDeviceName.ToLower() == PrinterName.ToLower() ) {
                    if ( printer["WorkOffline"].ToString().ToLower().Equals("true") ) {
                        return false;
                    }else {
                        return true;
                    }
                }

            }

            return false;
        }
    
        public static void Init() {
            // MinValue lets the first tick pass the lock-time check.
            lastRestart = DateTime.MinValue;
            try {
                // Connect to the Print Spooler service
                service = new ServiceController("Spooler");
                // Without a spooler service to ask (or a host that can't), this throws and no timer starts.
                _ = service.Status;
          
                // Create a Timer object.
                timer = new System.Windows.Forms.Timer();
                // Timer.Interval is in milliseconds, so WatchdogCheckInterval is taken as
                // milliseconds.
                timer.Interval = Valnezo.Configuration.Print.WatchdogCheckInterval;
                timer.Tick += new EventHandler(CheckSpooler);
                timer.Start();
            } catch ( Exception ex ) {
                Valnezo.Log.Manager.Add("PrinterSpooler", "Cannot create controller: "+ex.Message, Log.Type.Warning);
            }
        }

        private static void CheckSpooler( object sender, EventArgs e ) {


            // do not restart too often
            if ( (DateTime.Now - lastRestart).TotalSeconds < Valnezo.Configuration.Print.WatchdogLockTime ) {
                return;
            }

            if ( !Valnezo.Configuration.Print.EnableWatchdog ) {
                return;
            }


            // Connect to the local management scope
            ManagementScope scope = new ManagementScope();
            scope.Path = new ManagementPath(@"\root\cimv2");
            scope.Connect();
	

            // detect paused printers
            Dictionary<string, bool> onlinePrinterList = new Dictionary<string, bool>();
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            foreach ( ManagementObject printer in objSearcher.Get() ) {
                string PrinterDeviceName = printer["Name"].ToString().ToLower();
                if ( printer["WorkOffline"].ToString().ToLower().Equals("true") ) {
                    // offline
                    onlinePrinterList.Add(PrinterDeviceName,false);
                }else {
                    // online
                    onlinePrinterList.Add(PrinterDeviceName,true);
                }
            }


            // detect unfinished print jobs
            objSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PrintJob");
            // Only one job older than the wait time is needed to trigger a restart, and the
            // remaining jobs in the same pass are not checked.
            foreach ( ManagementObject printJob in objSearcher.Get() ) {
                string jobName = printJob["Name"].ToString().ToLower();
                string jobSubmitTime = printJob["TimeSubmitted"].ToString();
                // TimeSubmitted is a WMI CIM datetime string whose first 14 characters hold year,
                // month, day, hour, minute and second. The fraction and UTC offset are ignored,
                // and the result is compared with local DateTime.Now as is.
                DateTime jobTime = new DateTime(
                    int.Parse(jobSubmitTime.Substring(0, 4)),
                    int.Parse(jobSubmitTime.Substring(4, 2)),
                    int.Parse(jobSubmitTime.Substring(6, 2)),
                    int.Parse(jobSubmitTime.Substring(8, 2)),
                    int.Parse(jobSubmitTime.Substring(10, 2)),
                    int.Parse(jobSubmitTime.Substring(12, 2))
                );
	
                double waitTime = ( DateTime.Now-jobTime ).TotalSeconds;
                // Example: with WatchdogWaitTime 60, a job submitted 61 seconds ago triggers a
                // restart.
                if ( waitTime > Valnezo.Configuration.Print.WatchdogWaitTime ) {
                    RestartSpooler();
                    return;
                }
            }
        
        }



        
        private static void RestartSpooler() {

            // Without administrator rights the service can't be controlled from this process, so
            // the user is asked to run the elevated helper instead.
            if ( !IsAdministrator() ) {
                RestartSpoolerElevated();
            }else { 

                try {
                    // lastRestart is set before acting, so the lock time applies even if the
                    // restart throws. Other states, such as paused or pending, change nothing.
                    if ( service.Status.Equals(ServiceControllerStatus.Stopped) ) {
                        // Start the service if the current status is stopped.
                        lastRestart = DateTime.Now;
                        service.Start();
                        // WaitForStatus has no timeout here, so the tick blocks the UI thread
                        // until the service reaches the state.
                        service.WaitForStatus(ServiceControllerStatus.Running);
                    }else if ( service.Status.Equals(ServiceControllerStatus.Running) ) {
                        // Restart the service if it is running.
                        lastRestart = DateTime.Now;
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped);
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running);
                    }
                } catch ( Exception ex ) {
                    Valnezo.Log.Manager.Add("PrinterSpooler", "Cannot restart spooler: "+ex.Message, Log.Type.Warning);
                }
            }


        }


        public static bool IsAdministrator() {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        public static void RestartSpoolerElevated() {
            // MessageBox.Show keeps pumping messages, so timer ticks continue while the prompt is
            // open; this flag stops them from stacking further prompts.
            if ( dialogOpen ) return;
            dialogOpen = true;
            if ( System.Windows.Forms.MessageBox.Show(
                    "Die Druckerwarteschlange scheint unbearbeitete Druckaufträge zu haben.\r\n\r\nMöchten Sie den Spooler-Dienst neustarten (hierzu sind Administrationsrechte nötig)?"
                    ,"Warnung"
                    ,System.Windows.Forms.MessageBoxButtons.YesNo
                    ,System.Windows.Forms.MessageBoxIcon.Warning
                )==System.Windows.Forms.DialogResult.Yes 
            ) {

                try {
                FileInfo fi = new FileInfo( Process.GetCurrentProcess().MainModule.FileName );
                // The helper is expected in the folder of the running executable's main module.
                string path = Path.Combine(fi.DirectoryName, "SpoolerRestart.exe");
                ProcessStartInfo startInfo = new ProcessStartInfo(path);
                startInfo.UseShellExecute = true;
                // The "runas" verb with UseShellExecute asks for elevation through UAC; if the
                // user declines, Process.Start throws, and the exception is logged below.
                startInfo.Verb = "runas";
                Process.Start( startInfo );
                } catch ( Exception ex ) {
                    Valnezo.Log.Manager.Add("PrinterSpooler", "Cannot restart spooler: "+ex.Message, Log.Type.Warning);
                }
            }
            // Set whatever the answer, so a declined prompt is not repeated within
            // WatchdogLockTime.
            lastRestart = DateTime.Now;
            dialogOpen = false;
        }



    }

}
