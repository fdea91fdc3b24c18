using System;
using System.Net;
using System.IO;
using static Valnezo.Configuration;

namespace Valnezo {
    /// <summary>
    /// Checks the update channels and decides which update this installation should be offered.
    /// </summary>
    public static class Updates {

        private static System.Windows.Forms.Timer updateCheckTimer;

        /// <summary>
        /// Returns the base folder to check for updates
        /// </summary>
        public static string ReleaseBaseAdress { get; private set; } = "https://updates.vendor.example/v4/";
        /// <summary>
        /// Each channel URL ends with a slash because "version.php" and "data/..." are appended
        /// directly.
        /// </summary>
        public static string BetaBaseAdress { get; private set; } = "https://updates.vendor.example/v4/beta/";
        public static string AlphaBaseAdress { get; private set; } = "https://updates.vendor.example/v4/alpha/";
        public static string DevBaseAdress { get; private set; } = "https://updates.vendor.example/v4/dev/";
        public static string NightlyBaseAdress { get; private set; } = "https://updates.vendor.example/v4/nightly/";

        /// <summary>
        /// Returns the folder used for software files
        /// </summary>
        public static string BaseFolder { get; private set; }

        /// <summary>
        /// Returns the latest version in the release channel
        /// </summary>
        public static string ReleaseVersion { get; private set; }

        /// <summary>
        /// Returns the latest version in the beta channel
        /// </summary>
        public static string BetaVersion { get; private set; }

        /// <summary>
        /// Returns the latest version in the alpha channel
        /// </summary>
        public static string AlphaVersion { get; private set; }

        /// <summary>
        /// Returns the latest version in the dev channel
        /// </summary>
        public static string DevVersion { get; private set; }

        /// <summary>
        /// Returns the latest version in the nightly channel
        /// </summary>
        public static string NightlyVersion { get; private set; }

        /// <summary>
        /// Returns true, if the release channel has a newer version
        /// </summary>
        public static bool ReleaseAvailable { get; private set; } = false;

        /// <summary>
        /// Returns true, if the beta channel has a newer version
        /// </summary>
        public static bool BetaAvailable { get; private set; } = false;

        /// <summary>
        /// Returns true, if the alpha channel has a newer version
        /// </summary>
        public static bool AlphaAvailable { get; private set; } = false;

        /// <summary>
        /// Returns true, if the dev channel has a newer version
        /// </summary>
        public static bool DevAvailable { get; private set; } = false;

        /// <summary>
        /// Returns true, if the nightly channel has a newer version
        /// </summary>
        public static bool NightlyAvailable { get; private set; } = false;

        /// <summary>
        /// Returns the local version
        /// </summary>
        public static string LocalVersion { get; private set; }


        /// <summary>
        /// Check for updates
        /// </summary>
        public static void Check() {

            // Reads the installed version from a file in the roaming AppData folder; if that file
            // is missing, Check throws before any channel is queried.
            BaseFolder = Path.Combine( System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix");
            LocalVersion = File.ReadAllText( Path.Combine(BaseFolder, "Kasse.version") );

            // All five channels are queried on every check, whichever channel is selected, and any
            // network failure aborts the rest of the check.
            ReleaseVersion = CheckChannel( ReleaseBaseAdress );
            ReleaseAvailable = CompareVersion( ReleaseVersion, LocalVersion );

            BetaVersion = CheckChannel(BetaBaseAdress);
            BetaAvailable = CompareVersion(BetaVersion, LocalVersion);

            AlphaVersion = CheckChannel(AlphaBaseAdress);
            AlphaAvailable = CompareVersion(AlphaVersion, LocalVersion);

            DevVersion = CheckChannel(DevBaseAdress);
            DevAvailable = CompareVersion(DevVersion, LocalVersion);

            NightlyVersion = CheckChannel(NightlyBaseAdress);
            NightlyAvailable = CompareVersion(NightlyVersion, LocalVersion);

        }


        internal static string CheckChannel( string channelUrl ) {
            using ( WebClient client = new WebClient() ) {
                string version = client.DownloadString( channelUrl+"version.php" );
                return version;
            }
        }


        /// <summary>
        /// Returns true only if version1 is strictly newer than version2, comparing the first three
        /// numeric parts; for example, "4.10.0" is newer than "4.9.7". Parts after the third are
        /// ignored, strings with fewer than three parts give false, and a part that is not a number
        /// throws FormatException.
        /// </summary>
        internal static bool CompareVersion( string version1, string version2 ) {

            string[] v1 = version1.Trim().Split('.');
            string[] v2 = version2.Trim().Split('.');

            if ( v1.Length < 3 || v2.Length < 3 ) {
                return false;
            }

            int[] v1i = new int[3]; v1i[0] = 0; v1i[1] = 0; v1i[2] = 0;
            int[] v2i = new int[3]; v2i[0] = 0; v2i[1] = 0; v2i[2] = 0;
            for ( int i=0; i<3; i++ ) {
                v1i[i] = int.Parse(v1[i]);
                v2i[i] = int.Parse(v2[i]);
            }

            if ( v1i[0]>v2i[0] || ( v1i[0]==v2i[0] && v1i[1]>v2i[1] ) || ( v1i[0]==v2i[0] && v1i[1]==v2i[1] && v1i[2]>v2i[2] ) ) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true, if any of the channels has an update available
        public static bool UpdateAvailable {
            // Nightly, dev, alpha and beta are checked in that order, so the first enabled channel
            // decides. Like BaseAdress, only the selected channel is considered.
            get {
                if ( Valnezo.Configuration.Core.nightlyChannel ) return NightlyAvailable;
                else if ( Valnezo.Configuration.Core.devChannel ) return DevAvailable;
                else if ( Valnezo.Configuration.Core.alphaChannel ) return AlphaAvailable;
                else if ( Valnezo.Configuration.Core.betaChannel ) return BetaAvailable;
                else return ReleaseAvailable;
            }
        }

        /// <summary>
        /// Returns the adress of the update channel that is set to be used on this system
        public static string BaseAdress {
            get {
                if ( Valnezo.Configuration.Core.nightlyChannel ) return NightlyBaseAdress;
                else if ( Valnezo.Configuration.Core.devChannel ) return DevBaseAdress;
                else if ( Valnezo.Configuration.Core.alphaChannel ) return AlphaBaseAdress;
                else if ( Valnezo.Configuration.Core.betaChannel ) return BetaBaseAdress;
                else return ReleaseBaseAdress;
            }
        }

        /// <summary>
        /// Returns the adress of the update that should be used on this system
        public static string UpdateUrl {
            // The same priority as BaseAdress is used; if no check has run yet, the version is
            // null and the path segment is empty.
            get {
                if ( Valnezo.Configuration.Core.nightlyChannel ) return NightlyBaseAdress + "data/" + NightlyVersion + "/Quasimix%20Kassensoftware.msi";
                else if ( Valnezo.Configuration.Core.devChannel ) return DevBaseAdress + "data/" + DevVersion + "/Quasimix%20Kassensoftware.msi";
                else if ( Valnezo.Configuration.Core.alphaChannel ) return AlphaBaseAdress + "data/" + AlphaVersion + "/Quasimix%20Kassensoftware.msi";
                else if ( Valnezo.Configuration.Core.betaChannel ) return BetaBaseAdress + "data/" + BetaVersion + "/Quasimix%20Kassensoftware.msi";
                else return ReleaseBaseAdress + "data/" + ReleaseVersion + "/Quasimix%20Kassensoftware.msi";
            }
        }

        /// <summary>
        /// Returns the newest version available for this system
        public static string NewestVersion {
            // This always returns the selected channel's version, the same channel that
            // UpdateAvailable reports on.
            get {
                if ( Valnezo.Configuration.Core.nightlyChannel ) return NightlyVersion;
                else if ( Valnezo.Configuration.Core.devChannel ) return DevVersion;
                else if ( Valnezo.Configuration.Core.alphaChannel ) return AlphaVersion;
                else if ( Valnezo.Configuration.Core.betaChannel ) return BetaVersion;
                else return ReleaseVersion;
            }
        }

        /// <summary>
        /// Subscribers set handled to true to confirm the notice; with no subscriber, the result is
        /// false.
        /// </summary>
        private static bool UpdateNotice( string currentVersion, string newVersion ) {
            bool handled = false;
            if ( OnUpdateAvailable!=null ) OnUpdateAvailable( currentVersion, newVersion, ref handled );
            return handled;
        }


        public delegate void UpdateAvailableEventHandler( string currentVersion, string newVersion, ref bool handled );
        public static event UpdateAvailableEventHandler OnUpdateAvailable;
        /// <summary>
        /// The timer polls every 5 seconds, but a check runs only if more than one hour has passed
        /// since the last handled notice. The timestamp moves on only when an update is found and a
        /// handler accepts it, so with no update or an unhandled notice, the network check repeats
        /// every 5 seconds. All errors are swallowed.
        /// </summary>
        public static void InitUpdateCheck() {
            updateCheckTimer = new System.Windows.Forms.Timer();
            updateCheckTimer.Interval = 5000;
            updateCheckTimer.Tick += (o,e)=>{
                if ( !Valnezo.Configuration.Core.periodicalUpdateCheck ) return;
                if ( (DateTime.Now-Valnezo.Configuration.Core.lastPeriodicalUpdateCheck).TotalHours>1 ) {
                    try {
                        Valnezo.Updates.Check();
                        if ( Valnezo.Updates.UpdateAvailable ) {
                            if ( UpdateNotice( LocalVersion, Valnezo.Updates.NewestVersion ) ) {
                                Valnezo.Configuration.Core.lastPeriodicalUpdateCheck = DateTime.Now;
                            }
                        }
                    }catch {
                    }
                }
                
            };
            updateCheckTimer.Start();

        }


    }
}
