using System;
using System.Windows.Forms;
using MySqlConnector;

namespace BRANELOR.Kasse
{
    public static partial class Program
    {
        /// <summary>
        /// Runs at every start before the tables are used: rows of the tables keyed both by id
        /// and by guid (users, product_prices) that still have no guid get one, the same locally
        /// and remotely (TryGenerateGuids), so the sync can match them. Tells how many users were
        /// given a guid; a failure is reported and the start goes on.
        /// </summary>
        public static void UpgradeDatabase()
        {
            try
            {
                long users = 0;
                using (MySqlConnection connection = Valnezo.LocalDatabase.Manager.NewConnection)
                {
                    if (connection == null) throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank");
                    using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `users` WHERE guid IS NULL", connection))
                    {
                        users = Convert.ToInt64(command.ExecuteScalar());
                    }
                    Valnezo.LocalDatabase.Manager.Release(connection);
                }

                TryGenerateGuids("users");
                TryGenerateGuids("product_prices");

                if (users > 0)
                {
                    Valnezo.Log.Manager.Add("Program.UpgradeDatabase", users + " users given a guid", Valnezo.Log.Type.Info);
                    MessageBox.Show(string.Format(_strings.BRANELOR_Kasse_Program_UpgradeDatabase_UsersGeneratedMessage, users), _strings.BRANELOR_Kasse_Program_UpgradeDatabase_UsersGeneratedHeadline, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception e)
            {
                Valnezo.Log.Manager.Add("Program.UpgradeDatabase", "Database upgrade failed", e, Valnezo.Log.Type.Error);
                MessageBox.Show(string.Format(_strings.BRANELOR_Kasse_Program_UpgradeDatabase_ErrorMessage, e.Message), _strings.BRANELOR_Kasse_Program_UpgradeDatabase_ErrorHeadline, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
