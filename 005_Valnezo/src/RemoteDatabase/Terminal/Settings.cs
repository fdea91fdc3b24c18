/*
 * Keeps one terminal's settings in step between the remote terminal table and local Configuration.
 * The direction is decided by comparing the row's tstamp with
 * Configuration.Core.lastTerminalVersion. SyncFromServer copies the row, joined with its model
 * name, into configuration when the server copy is newer. SyncToServer writes local values back
 * when the server stamp is older. Sync pulls and then pushes, so a pull that adopts the server
 * stamp makes the following push stop at its timestamp check. Each method opens its own connection
 * through Manager, and errors while reading or writing are reported through Global.Error.
 */
using System;
using System.Drawing;
using System.IO;
using MySqlConnector;

namespace Valnezo.RemoteDatabase.Terminal
{
    public static class Settings
    {
        #region Synchronisation
        /// <summary>
        /// Passing force skips the timestamp comparison. If no row matches the terminal id, nothing
        /// is changed.
        /// </summary>
        public static void SyncFromServer(bool force)
        {
            using (MySqlConnection conn = Manager.NewConnection)
            {
                // A null connection means opening failed and has already been reported, so the
                // method does nothing.
                if (conn != null)
                {
                    using (MySqlCommand Select = new MySqlCommand("SELECT `terminal`.*, `models`.`name` AS `model` FROM `terminal` LEFT JOIN `models` ON `models`.`id` = `terminal`.`model_id` WHERE `terminal`.`id` = @id", conn))
                    {
                        Select.Parameters.AddWithValue("@id", Configuration.Terminal.terminalId);

                        Manager.DatabaseQuery(null, Select);
                        Select.Prepare();
                        try
                        {
                            using (MySqlDataReader Reader = Select.ExecuteReader())
                            {
                                if (Reader.Read())
                                {
                                    DateTime time = DateTime.MinValue;
                                    // A missing or NULL tstamp leaves MinValue, which is never
                                    // later than the stored version, so such a row is applied only
                                    // when forced.
                                    try { time = Reader.GetDateTime("tstamp"); } catch { }
                                    // With server 10:05 and local 10:00 the row is applied and the
                                    // local stamp becomes 10:05. With both at 10:00 the method
                                    // returns here, and leaving the using block disposes the
                                    // connection.
                                    if (time <= Configuration.Core.lastTerminalVersion && !force) return;
                                    // The stamp is stored before any field is read, so a field
                                    // that fails below still counts as synced.
                                    Configuration.Core.lastTerminalVersion = time;

                                    try
                                    {
                                        // The first GetBytes call, with a null buffer, returns the
                                        // column length. The second call copies the bytes. The
                                        // image is then stored as Base64 text. Any exception,
                                        // including an undecodable image, keeps the previous logo.
                                        long size = Reader.GetBytes(Reader.GetOrdinal("logo"), 0, null, 0, Int32.MaxValue);
                                        byte[] bytea = new byte[size];
                                        Reader.GetBytes(Reader.GetOrdinal("logo"), 0, bytea, 0, (int)size);
                                        using (MemoryStream ms = new MemoryStream(bytea))
                                        {
                                            Configuration.Print.logo = Global.ToBase64(Image.FromStream(ms));
                                        }
                                    }
                                    catch { }

                                    try
                                    {
                                        long size = Reader.GetBytes(Reader.GetOrdinal("keyfile"), 0, null, 0, Int32.MaxValue);
                                        byte[] bytea = new byte[size];
                                        Reader.GetBytes(Reader.GetOrdinal("keyfile"), 0, bytea, 0, (int)size);
                                        Configuration.Terminal.keyFile = bytea;
                                    }
                                    catch { }

                                    // Each column is read in its own try block, so a NULL or
                                    // absent column keeps the old setting without stopping the
                                    // rest.
                                    try { Configuration.Print.kopftext = Reader.GetString("header_text"); } catch { }
                                    try { Configuration.Print.fusstext = Reader.GetString("footer_text"); } catch { }
                                    try { Configuration.Terminal.terminalModel = Reader.GetString("model"); } catch { }
                                    try { Configuration.Terminal.terminalName = Reader.GetString("name"); } catch { }
                                    // model_id is read as an unsigned 32-bit value and cast to
                                    // int. terminal_number is read as UInt16.
                                    try { Configuration.Terminal.modelId = (int)Reader.GetUInt32("model_id"); } catch { }
                                    try { Configuration.Terminal.orderNumberOffset = Reader.GetUInt32("number_offset"); } catch { }
                                    try { Configuration.Terminal.orderNumberFormat = Reader.GetString("number_format"); } catch { }
                                    try { Configuration.Terminal.deliveryNumberOffset = Reader.GetUInt32("delivery_offset"); } catch { }
                                    try { Configuration.Terminal.deliveryNumberFormat = Reader.GetString("delivery_format"); } catch { }
                                    try { Configuration.Terminal.customerNumberOffset = Reader.GetUInt32("customer_offset"); } catch { }
                                    try { Configuration.Terminal.customerNumberFormat = Reader.GetString("customer_format"); } catch { }
                                    try { Configuration.Terminal.standortnummer = (int)Reader.GetUInt16("terminal_number"); } catch { }
                                    // The address is cleared whenever a row is applied.
                                    Configuration.Terminal.terminalAdress = "";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Fehler beim synchronisieren der Standort-Einstellungen auf den Client", ex.Message);
                        }
                    }

                    conn.Release();
                }
            }
        }

        /// <summary>
        /// Runs the pull without forcing it.
        /// </summary>
        public static void SyncFromServer()
        {
            SyncFromServer(false);
        }

        /// <summary>
        /// Passing force writes even when the server stamp is not older than the local one.
        /// </summary>
        public static void SyncToServer(bool force)
        {
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand Select = new MySqlCommand("SELECT `tstamp` FROM `terminal` WHERE `id` = @id", conn))
                    {
                        Select.Parameters.AddWithValue("@id", Configuration.Terminal.terminalId);

                        Manager.DatabaseQuery(null, Select);
                        Select.Prepare();
                        try
                        {
                            using (MySqlDataReader Reader = Select.ExecuteReader())
                            {
                                if (Reader.Read())
                                {
                                    DateTime time = DateTime.MinValue;
                                    try { time = Reader.GetDateTime("tstamp"); } catch { }
                                    // With server 10:05 and local 10:00 the method returns without
                                    // writing. With server 10:00 and local 10:05 it falls through
                                    // to the UPDATE. If no row is found, or the SELECT throws, the
                                    // UPDATE still runs.
                                    if (time >= Configuration.Core.lastTerminalVersion && !force) return;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Fehler beim synchronisieren der Standort-Einstellungen auf den Server", ex.Message);
                        }
                    }

                    try
                    {
                        // Only the listed columns are written. model_id, terminal_number and the
                        // model name are read by the pull but not sent here.
                        using (MySqlCommand Update = new MySqlCommand(
                            "UPDATE `terminal` SET" +
                            "`tstamp` = @tstamp," +
                            "`logo` = @logo," +
                            "`keyfile` = @keyfile," +
                            "`header_text` = @header_text," +
                            "`footer_text` = @footer_text," +
                            "`name` = @name," +
                            "`number_offset` = @number_offset," +
                            "`number_format` = @number_format," +
                            "`delivery_offset` = @delivery_offset," +
                            "`delivery_format` = @delivery_format," +
                            "`customer_offset` = @customer_offset," +
                            "`customer_format` = @customer_format" +
                            " WHERE `id` = @id",
                            conn)
                        )
                        {
                            // The local stamp becomes the server's tstamp, so a later pull with
                            // the same stamp is skipped as not newer.
                            Update.Parameters.AddWithValue("@tstamp", Configuration.Core.lastTerminalVersion);
                            try
                            {
                                // Base64 logo text is decoded back to an image and saved in its
                                // original format. Any failure writes NULL instead.
                                Image img = Global.FromBase64String(Configuration.Print.logo);
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    img.Save(ms, img.RawFormat);
                                    Update.Parameters.AddWithValue("@logo", ms.ToArray());
                                }
                            }
                            catch
                            {
                                Update.Parameters.AddWithValue("@logo", DBNull.Value);
                            }
                            Update.Parameters.AddWithValue("@keyfile", Configuration.Terminal.keyFile);
                            Update.Parameters.AddWithValue("@header_text", Configuration.Print.kopftext);
                            Update.Parameters.AddWithValue("@footer_text", Configuration.Print.fusstext);
                            Update.Parameters.AddWithValue("@name", Configuration.Terminal.terminalName);
                            Update.Parameters.AddWithValue("@number_offset", Configuration.Terminal.orderNumberOffset);
                            Update.Parameters.AddWithValue("@number_format", Configuration.Terminal.orderNumberFormat);
                            Update.Parameters.AddWithValue("@delivery_offset", Configuration.Terminal.deliveryNumberOffset);
                            Update.Parameters.AddWithValue("@delivery_format", Configuration.Terminal.deliveryNumberFormat);
                            Update.Parameters.AddWithValue("@customer_offset", Configuration.Terminal.customerNumberOffset);
                            Update.Parameters.AddWithValue("@customer_format", Configuration.Terminal.customerNumberFormat);
                            Update.Parameters.AddWithValue("@id", Configuration.Terminal.terminalId);

                            // Because @id ends the statement, the logged text still shows @id
                            // literally.
                            Manager.DatabaseQuery(null, Update);
                            Update.Prepare();
                            Update.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        Global.Error(null, ErrorLevel.WARNING, "Fehler beim synchronisieren der Standort-Einstellungen auf den Server", ex.Message);
                    }

                    conn.Release();
                }
            }
        }

        public static void SyncToServer()
        {
            SyncToServer(false);
        }

        /// <summary>
        /// The progress form shows 0 of 1 steps before the transfers and 1 of 1 after. Pulling
        /// first lets a newer server row win before local values are pushed.
        /// </summary>
        public static void Sync()
        {
            Global.ProgressForm.ProgressCallback("Terminal sync", 1, 0, false);
            SyncFromServer(false);
            SyncToServer(false);
            Global.ProgressForm.ProgressCallback("Terminal sync abgeschlossen", 1, 1, false);
        }
        #endregion
    }
}
