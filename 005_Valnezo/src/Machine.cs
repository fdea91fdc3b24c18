/*
 * Power control and machine-status helpers. Shutdown and Reboot invoke the WMI Win32Shutdown
 * method on the Win32_OperatingSystem instances and differ only in the Flags value. When
 * C:\debug-kasse.txt exists, they show a message box and close the application instead, leaving
 * the computer running. PrinterSetter exposes the Windows SetDefaultPrinter call, and
 * MachineWarningMessage holds one warning code with its parameter, time and handled flag, mapping
 * known codes to German display text.
 */
using Valnezo.Log;
using System;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Valnezo
{
    public static class Machine
    {
        public static void Shutdown()
        {
            // The presence of this file alone decides whether the computer is really shut down.
            if (File.Exists(@"C:\debug-kasse.txt"))
            {
                MessageBox.Show("SYSTEM SHUTDOWN CATCHED");
                Application.Exit();
                return;
            }
            Log.Manager.Add("Program.Shutdown", "An shutdown was requested", Log.Type.Info);
            // create management class object
            // WMI class name is "Win32_OperatingSystem"

            ManagementBaseObject result = null;

            ManagementClass os_class = new ManagementClass("Win32_OperatingSystem");
            os_class.Get();
            // Win32Shutdown needs the shutdown privilege, which WMI uses only when
            // EnablePrivileges is set on the scope.
            os_class.Scope.Options.EnablePrivileges = true;
            // ManagementBaseObject object to get input parameters for
            // invoking a WMI method
            ManagementBaseObject inParams = os_class.GetMethodParameters("Win32Shutdown");
            // Add the input parameters (Flags,Reserved)
            // For description of the values refer to
            // http://msdn.microsoft.com/en-us/library/aa394058(VS.85).aspx

            inParams["Flags"] = "1";
            // Flags is "1" here and "2" in Reboot; the method is then invoked on every
            // Win32_OperatingSystem instance, and its return object is kept in result.
            inParams["Reserved"] = "0";

            // Collection of management objects of a WMI class

            foreach (ManagementObject mo in os_class.GetInstances())
                result = mo.InvokeMethod("Win32Shutdown", inParams, null);
        }
        /// <summary>
        /// Same sequence as Shutdown, including the marker-file check and the log entry, but with
        /// Flags set to "2".
        /// </summary>
        public static void Reboot()
        {
            if (File.Exists(@"C:\debug-kasse.txt"))
            {
                MessageBox.Show("SYSTEM REBOOT CATCHED");
                Application.Exit();
                return;
            }
            Log.Manager.Add("Program.Shutdown", "An reboot was requested", Log.Type.Info);
            // create management class object
            // WMI class name is "Win32_OperatingSystem"

            ManagementBaseObject result = null;

            ManagementClass os_class = new ManagementClass("Win32_OperatingSystem");
            os_class.Get();
            os_class.Scope.Options.EnablePrivileges = true;
            // ManagementBaseObject object to get input parameters for
            // invoking a WMI method
            ManagementBaseObject inParams = os_class.GetMethodParameters("Win32Shutdown");
            // Add the input parameters (Flags,Reserved)
            // For description of the values refer to
            // http://msdn.microsoft.com/en-us/library/aa394058(VS.85).aspx

            inParams["Flags"] = "2";
            inParams["Reserved"] = "0";

            // Collection of management objects of a WMI class

            foreach (ManagementObject mo in os_class.GetInstances())
                result = mo.InvokeMethod("Win32Shutdown", inParams, null);
        }
        /// <summary>
        /// SetDefaultPrinter takes a printer name and returns false on failure; SetLastError lets
        /// Marshal.GetLastWin32Error report the reason.
        /// </summary>
        public static class PrinterSetter
        {
            [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern bool SetDefaultPrinter(string Name);
        }
    }
    /// <summary>
    /// Properties are set only by the constructor, so an instance does not change after creation.
    /// </summary>
    public class MachineWarningMessage
    {
        public UInt64 Id { get; private set; }
        public DateTime Timestamp { get; private set; }
        public String Message { get; private set; }
        public bool Handled { get; private set; }
        public String Param { get; private set; }
        /// <summary>
        /// Maps known codes by exact, case-sensitive match; only timeout_dosierung uses Param, e.g.
        /// Param "3" gives "Timeout Dosierung (Komponente 3) aufgetreten!". Unknown codes are
        /// returned as they are, and a null Message returns null.
        /// </summary>
        public string DecodedMessage
        {
            get
            {
                switch (this.Message)
                {
                    case "zuschlag1_min":
                        return "Zuschlag-Bunker 1 leer!";
                    case "zuschlag2_min":
                        return "Zuschlag-Bunker 2 leer!";
                    case "zuschlag3_min":
                        return "Zuschlag-Bunker 3 leer!";
                    case "zuschlag4_min":
                        return "Zuschlag-Bunker 4 leer!";
                    case "silo1_min":
                        return "Bindemittel-Silo 1 leer!";
                    case "silo1_max":
                        return "Bindemittel-Silo 1 überfüllt!";
                    case "silo2_min":
                        return "Bindemittel-Silo 2 leer!";
                    case "silo2_max":
                        return "Bindemittel-Silo 2 überfüllt!";
                    case "not_aus":
                        return "Not-AUS aktiv!";
                    case "phasenwaechter":
                        return "Phasenwächter ausgelöst!";
                    case "dosierzeit":
                        return "Dosierzeit überschritten!";
                    case "laufzeitfehler_verschluss":
                        return "Laufzeitfehler Verschluss!";
                    case "fehler_sd_karte":
                        return "Fehler SD-Karte!";
                    case "schalter_handmischer":
                        return "Schalter Hand-Mischer aktiv!";
                    case "schalter_hand_silo1":
                        return "Schalter Hand Bindemittel-Silo 1 aktiv!";
                    case "schalter_hand_silo2":
                        return "Schalter Hand Bindemittel-Silo 2 aktiv!";
                    case "wartung_faellig":
                        return "Wartung fällig!";
                    case "motorschutz_mischer":
                        return "Motorschutz Mischer ausgelöst!";
                    case "motorschutz_verschluss":
                        return "Motorschutz verschluss ausgelöst!";
                    case "motorschutz_entleerband":
                        return "Motorschutz Entleerband ausgelöst!";
                    case "motorschutz_wasser":
                        return "Motorschutz Wasser ausgelöst!";
                    case "motorschutz_zuschlag1":
                        return "Motorschutz Zuschlag 1 ausgelöst!";
                    case "motorschutz_zuschlag2":
                        return "Motorschutz Zuschlag 2 ausgelöst!";
                    case "motorschutz_zuschlag3":
                        return "Motorschutz Zuschlag 3 ausgelöst!";
                    case "motorschutz_zuschlag4":
                        return "Motorschutz Zuschlag 4 ausgelöst!";
                    case "motorschutz_schnecke1":
                        return "Motorschutz Schnecke 1 ausgelöst!";
                    case "motorschutz_ruettler1":
                        return "Motorschutz Rüttler 1 ausgelöst!";
                    case "motorschutz_schnecke2":
                        return "Motorschutz Schnecke 2 ausgelöst!";
                    case "motorschutz_ruettler2":
                        return "Motorschutz Rüttler 2 ausgelöst!";
                    case "motorschutz_additiv1":
                        return "Motorschutz Additiv 1 ausgelöst!";
                    case "motorschutz_additiv2":
                        return "Motorschutz Additiv 2 ausgelöst!";
                    case "motorschutz_additiv3":
                        return "Motorschutz Additiv 3 ausgelöst!";
                    case "motorschutz_additiv4":
                        return "Motorschutz Additiv 4 ausgelöst!";
                    case "timeout_dosierung":
                        return "Timeout Dosierung (Komponente " + Param + ") aufgetreten!";
                    case "timeout_verschluss":
                        return "Timeout Verschluss aufgetreten!";
                    case "timeout_auslauf":
                        return "Timeout Auslauf aufgetreten!";
                    case "timeout_sdcard":
                        return "Timeout SD-Karte aufgetreten!";
                    default:
                        return this.Message;
                }
            }
        }
        /// <summary>
        /// Stores the values as given, with no checks; Handled can be set only here because its
        /// setter is private.
        /// </summary>
        public MachineWarningMessage(UInt64 Id, DateTime Timestamp, String Message, String Param, bool Handled)
        {
            this.Id = Id;
            this.Timestamp = Timestamp;
            this.Message = Message;
            this.Param = Param;
            this.Handled = Handled;

        }
    }
}
