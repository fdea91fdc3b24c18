/*
 * Holds application-wide settings: a UI color palette, a log cache limit, a lock flag and the
 * database connection settings. LocalDatabase fills its fields once in its static constructor,
 * starting from defaults. The defaults are then overridden by marker files on disk, by the
 * terminal's company id and finally by a configured connection string. Its ConnectionString
 * property prefers the configured string and otherwise builds one from those fields.
 * RemoteDatabase returns the configured remote string directly.
 */
using MySqlConnector;
using System;
using System.Drawing;
using System.IO;

namespace Valnezo
{
    public static class Config
    {
        public static bool BillManagerLock { get; set; } = false;

        public static readonly uint MaximumLogCacheItems = 100;

        public static readonly Color Highlight = Color.FromArgb(255, 82, 82);
        public static readonly Color Dark = Color.FromArgb(71, 74, 79);
        public static readonly Color MediumDark = Color.FromArgb(126, 132, 140);
        public static readonly Color Medium = Color.FromArgb(187, 191, 196);
        public static readonly Color MediumLight = Color.FromArgb(211, 214, 219);
        public static readonly Color Light = Color.FromArgb(237, 239, 242);
        public static readonly Color White = Color.White;

        public static class LocalDatabase
        {
            internal static readonly string Host;
            internal static readonly string UserID;
            internal static readonly string Password;
            internal static readonly string Database;
            internal static readonly string CharacterSet;

            /// <summary>
            /// Later overrides win: the marker files come first, then the company check, then a
            /// configured string. Any exception is swallowed, so the fields keep whatever values
            /// had been assigned before the failure.
            /// </summary>
            static LocalDatabase()
            {
                Host = "localhost";
                UserID = "betontankstelle";
                Password = "<DB_PASSWORD>";
                Database = "betontankstelle";
                CharacterSet = "utf8";

                try
                {
                    // The two marker files are checked in order, and only the first one present
                    // applies.
                    if (File.Exists("C:\\debug-kasse-dev.txt"))
                    {
                        Host = "db-primary.example";
                        Database = "betontankstelle_debug_lokal";
                        UserID = "betontankstelle_debug_lokal";
                    }
                    else
                    if (File.Exists("C:\\debug-kasse.txt"))
                    {
                        Host = "192.168.10.4";
                        Database = "betonxampp";
                    }

                    // For this company id, host, database, user and password are all replaced. The
                    // host choice also depends on the current time.
                    if (Configuration.Terminal.companyId == 8)
                    {
                        Host = "db-legacy.example";

                        DateTime dStart = new DateTime(2022, 4, 28);
                        if (DateTime.Now > dStart)
                        {
                            Host = "db-primary.example";
                        }

                        Database = UserID = "betontankstelle_kunde8_lokal";
                        Password = "<DB_PASSWORD_COMPANY_8>";
                    }

                    // A configured connection string wins here as in ConnectionString, so the
                    // Dumper reaches the same database.
                    if (Configuration.Core.localDatabaseString != "")
                    {
                        MySqlConnectionStringBuilder configured = new MySqlConnectionStringBuilder(Configuration.Core.localDatabaseString);
                        Host = configured.Server; UserID = configured.UserID; Password = configured.Password; Database = configured.Database;
                    }

                }
                catch
                {
                }
            }

            public static string ConnectionString
            {
                get
                {
                    // A non-empty configured string is used as is, with AllowZeroDateTime
                    // appended. The fields and CharacterSet are then ignored.
                    if (Configuration.Core.localDatabaseString != "")
                    {
                        return Configuration.Core.localDatabaseString + ";AllowZeroDateTime=true";
                    }
                    MySqlConnectionStringBuilder connectionStringBuilder = new MySqlConnectionStringBuilder
                    {
                        Server = Host,
                        UserID = UserID,
                        Password = Password,
                        Database = Database,
                        CharacterSet = CharacterSet,
                        AllowZeroDateTime = true,
                    };
                    return connectionStringBuilder.ConnectionString;
                }
            }
        }

        internal static class RemoteDatabase
        {
            internal static readonly string Host = "db-legacy.example";
            internal static readonly string UserID = "betontankstelle";
            internal static readonly string Password = "<DB_PASSWORD>";
            internal static readonly string Database = "betontankstelle";
            internal static readonly string CharacterSet = "utf8";

            /// <summary>
            /// Only the configured remote string is read here. The static fields above are not used
            /// by this property.
            /// </summary>
            internal static string ConnectionString
            {
                get
                {
                    return Configuration.Core.remoteDatabaseString + ";AllowZeroDateTime=true";
                }
            }
        }
    }
}
