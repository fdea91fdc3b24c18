/*
 * Helper routines for the point-of-sale program. TryGenerateGuids gives a GUID to every row of one
 * table that has none, first in the remote database and then in the local one. Local rows reuse
 * the remote GUID for the same id, so both copies of a row end up with the same GUID.
 * GeneratePasswordHash builds a salted SHA-256 password string using the local database. The file
 * also has small extensions: a two-value list deconstruction and a string-to-hex dump. StartShell
 * opens Task Manager and closes the application.
 */
using MySqlConnector;
using static Valnezo.Configuration;
using Valnezo.Log;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace BRANELOR.Kasse
{
    /// <summary>
    /// The main program.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// Table is put into SQL text as a backtick-quoted name. Every step logs its exception as a
        /// warning and carries on, so a failed row or query never stops the rest.
        /// </summary>
        public static void TryGenerateGuids(string Table)
        {
            // Doubling each backtick keeps the table name inside its quoted identifier. A null
            // name becomes empty.
            Table = (Table ?? "").Replace("`", "``");

            using (MySqlConnection connLocal = Valnezo.LocalDatabase.Manager.NewConnection)
            {
                using (MySqlConnection Connection = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    List<ulong> SelectList = new List<ulong>();

                    try
                    {
                        // If opening fails, the error is only logged. The queries below then fail
                        // one by one into their own catch blocks.
                        Connection.Open();
                    }
                    catch (Exception e)
                    {
                        Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                    }

                    SelectList.Clear();

                    try
                    {
                        // The first pass collects the remote ids whose guid is still NULL.
                        using (MySqlCommand cmdSelect = new MySqlCommand("SELECT id FROM `" + Table + "` WHERE guid IS NULL;", Connection))
                        {
                            MySqlDataReader drSelect = cmdSelect.ExecuteReader();
                            while (drSelect.Read())
                                SelectList.Add((ulong)drSelect.GetUInt64("id"));
                            drSelect.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                    }

                    // SyncMemo maps each remote id to the GUID chosen for it. The local pass reads
                    // it so matching rows share one GUID.
                    Dictionary<ulong, Guid> SyncMemo = new Dictionary<ulong, Guid>();

                    foreach (ulong l in SelectList)
                    {
                        Guid g = Guid.Empty;
                        bool duplicate = false;
                        // Create a unique GUID.
                        do
                        {
                            g = Guid.NewGuid();
                            duplicate = false;
                            try
                            {
                                using (MySqlCommand cmdDuplicate = new MySqlCommand("SELECT COUNT(*) FROM `" + Table + "` WHERE guid = @guid", Connection))
                                {
                                    // The GUID is stored as its 16-byte array form. That is the
                                    // same form read back with GetBytes further down.
                                    cmdDuplicate.Parameters.AddWithValue("@guid", g.ToByteArray());
                                    cmdDuplicate.Prepare();
                                    duplicate = ((long)cmdDuplicate.ExecuteScalar() > 0);
                                }
                            }
                            catch (Exception e)
                            {
                                Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                            }
                        } while (duplicate);

                        // Update the row with the new GUID.
                        try
                        {
                            // The update also sets tstamp to the current server time.
                            using (MySqlCommand cmdUpdate = new MySqlCommand("UPDATE `" + Table + "` SET guid = @guid, tstamp = NOW() WHERE id = @id", Connection))
                            {
                                cmdUpdate.Parameters.AddWithValue("@guid", g.ToByteArray());
                                cmdUpdate.Parameters.AddWithValue("@id", l);
                                // The pair is recorded before the update executes, so the local
                                // pass reuses this GUID even if the update throws. A repeated id
                                // makes Add throw, and that is logged like any other failure.
                                SyncMemo.Add(l, g);
                                cmdUpdate.Prepare();
                                cmdUpdate.ExecuteNonQuery();
                            }
                        }
                        catch (Exception e)
                        {
                            Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                        }
                    }

                    // The second pass uses the same list for the local ids whose guid is NULL.
                    SelectList.Clear();

                    try
                    {
                        using (MySqlCommand cmdSelect = new MySqlCommand("SELECT id FROM `" + Table + "` WHERE guid IS NULL;", connLocal))
                        {
                            MySqlDataReader drSelect = cmdSelect.ExecuteReader();
                            while (drSelect.Read())
                                SelectList.Add((ulong)drSelect.GetUInt64("id"));
                            drSelect.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                    }

                    foreach (ulong l in SelectList)
                    {
                        Guid g = Guid.Empty;
                        bool duplicate = false;

                        // Precedence for a local row's GUID: first the one just assigned remotely
                        // in this call, then the one already stored in the remote row with the
                        // same id, and only then a fresh one.
                        if (SyncMemo.ContainsKey(l))
                            g = SyncMemo[l];
                        else
                        {
                            try
                            {
                                using (MySqlCommand cmdExist = new MySqlCommand("SELECT guid FROM `" + Table + "` WHERE id = @id", Connection))
                                {
                                    cmdExist.Parameters.AddWithValue("@id", l);
                                    cmdExist.Prepare();
                                    MySqlDataReader drExist = cmdExist.ExecuteReader();
                                    // If no remote row has this id, g stays Guid.Empty and a new
                                    // GUID is generated below.
                                    if (drExist.Read())
                                    {
                                        Byte[] d = new Byte[16];
                                        // Exactly 16 bytes are copied, the size of a Guid.
                                        drExist.GetBytes(drExist.GetOrdinal("guid"), 0, d, 0, 16);
                                        g = new Guid(d);
                                    }
                                    drExist.Close();
                                }
                            }
                            catch (Exception e)
                            {
                                Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                            }
                        }

                        if (g.Equals(Guid.Empty))
                        {

                            // Create a unique GUID.
                            do
                            {
                                g = Guid.NewGuid();
                                duplicate = false;
                                try
                                {
                                    using (MySqlCommand cmdDuplicate = new MySqlCommand("SELECT COUNT(*) FROM `" + Table + "` WHERE guid = @guid", Connection))
                                    {
                                        cmdDuplicate.Parameters.AddWithValue("guid", g.ToByteArray());
                                        cmdDuplicate.Prepare();
                                        duplicate = ((long)cmdDuplicate.ExecuteScalar() > 0);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                                }
                            } while (duplicate);
                        }

                        // Update the row with the new GUID.
                        try
                        {
                            // This writes to the local connection, while the reads and checks
                            // above used the remote one.
                            using (MySqlCommand cmdUpdate = new MySqlCommand("UPDATE `" + Table + "` SET guid = @guid, tstamp = NOW() WHERE id = @id", connLocal))
                            {
                                cmdUpdate.Parameters.AddWithValue("guid", g.ToByteArray());
                                cmdUpdate.Parameters.AddWithValue("id", l);
                                cmdUpdate.Prepare();
                                cmdUpdate.ExecuteNonQuery();
                            }
                        }
                        catch (Exception e)
                        {
                            Manager.Add("Program.Main", "An error occured while executing the database upgrade", e, Valnezo.Log.Type.Warning);
                        }
                    }

                    Valnezo.RemoteDatabase.Manager.Release(Connection);
                }
            }
        }

        /// <summary>
        /// Logs the request, starts taskmgr.exe, then asks the WinForms application to exit. It
        /// does not wait for the started process.
        /// </summary>
        public static void StartShell()
        {
            Manager.Add("Program.StartShell", "Shell start requested", Valnezo.Log.Type.Info);
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "taskmgr.exe"
            };
            Process.Start(startInfo);
            Application.Exit();
        }

        /// <summary>
        /// Returns "$5$" + salt + "$" + the hex SHA-256 of salt followed by password, computed by
        /// MySQL's SHA2. Any exception, including a blank password, shows a message box, logs an
        /// error and returns "".
        /// </summary>
        public static string GeneratePasswordHash(string password, string salt)
        {
            try
            {
                string result = null;

                // The check is inside the try, so a blank password ends up returning "" rather
                // than throwing to the caller.
                if (string.IsNullOrWhiteSpace(password))
                {
                    throw new ArgumentOutOfRangeException("password", "The password cannot be blank");
                }

                using (MySqlConnection connection = Valnezo.LocalDatabase.Manager.NewConnection)
                {
                    using (MySqlTransaction transaction = connection.BeginTransaction())
                    {
                        // A blank salt is replaced by 16 random bytes in Base64. That is 24
                        // characters, ending in "==". Pass the same salt again to get the same
                        // result for the same password.
                        if (string.IsNullOrWhiteSpace(salt))
                        {
                            byte[] saltBytes = new byte[16];
                            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                            {
                                rng.GetBytes(saltBytes);
                            }
                            salt = Convert.ToBase64String(saltBytes);
                        }

                        // The hash is calculated by the database, not in .NET. For example, salt
                        // "abc" and password "pw" give "$5$abc$" followed by the 64 hex characters
                        // of SHA-256 over "abcpw".
                        using (MySqlCommand command = new MySqlCommand("SELECT CONCAT('$5$', @salt, '$', SHA2(CONCAT(@salt, @password),256))", connection))
                        {
                            command.Parameters.AddWithValue("@salt", salt);
                            command.Parameters.AddWithValue("@password", password);
                            command.Prepare();
                            result = command.ExecuteScalar().ToString();
                        };

                        // The transaction holds only this one SELECT.
                        transaction.Commit();
                    }

                    Valnezo.LocalDatabase.Manager.Release(connection);
                }

                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(_strings.BRANELOR_Kasse_Program_GeneratePasswordHash_ErrorMessage, e.Message), _strings.BRANELOR_Kasse_Program_GeneratePasswordHash_ErrorHeadline, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Manager.Add("Program.Main.GeneratePasswordHash", "Password hash failed", e, Valnezo.Log.Type.Error);
                return "";
            }
        }

        /// <summary>
        /// Lets a list be deconstructed into two variables, as in var (a, b) = list. Missing
        /// positions become default(T). For example, a one-item string list gives a = item and b =
        /// null, and extra items are ignored.
        /// </summary>
        public static void Deconstruct<T>(this IList<T> self, out T v1, out T v2)
        {
            v1 = self.Count > 0 ? self[0] : default(T);
            v2 = self.Count > 1 ? self[1] : default(T);
        }

        /// <summary>
        /// Turns each UTF-16 code unit into four uppercase hex digits followed by a space. For
        /// example, "AB" becomes "0041 0042 ", with a trailing space, and an empty string gives "".
        /// A null string throws when the foreach starts.
        /// </summary>
        public static string ToHex(this string self)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in self)
            {
                sb.Append(((int)c).ToString("X4") + " ");
            }

            return sb.ToString();
        }
    }
}
