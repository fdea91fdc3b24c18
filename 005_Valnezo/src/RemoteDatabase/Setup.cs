/*
 * Tests a server, user, password and database combination by opening a utf8 connection and pinging
 * it, and reports whether it worked.
 */
using MySqlConnector;
using System;

namespace Valnezo.RemoteDatabase
{
    public class Setup
    {
        public static bool TryAndSaveCredentials(string Server, string User, string Password, string Database)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
            {
                Server = Server,
                UserID = User,
                Password = Password,
                Database = Database,
                CharacterSet = "utf8"
            };

            using (MySqlConnection conn = new MySqlConnection(builder.ConnectionString))
            {
                try
                {
                    conn.Open();
                    conn.Ping();
                    conn.Close();

                    // The connection string is stored only after the open and ping succeed. Any
                    // exception returns false and leaves the stored string unchanged.
                    Configuration.Core.remoteDatabaseString = builder.ConnectionString;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
