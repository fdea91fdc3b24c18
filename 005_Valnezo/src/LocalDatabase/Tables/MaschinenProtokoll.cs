/*
 * Maps rows of the machine message table onto MaschinenProtokoll objects and keeps one shared
 * instance per row id in a static cache. Every row read, whether by single id lookup or full
 * listing, passes through ParseFromResult, which refills the cached instance for that id in place
 * or creates and registers a new one. Because of this, callers holding the same id share one
 * object, and a forced reload updates it for all of them. Create inserts a row and then reads it
 * back by id, and Dispose takes the instance out of the cache again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace Valnezo.LocalDatabase.Tables
{
    public class MaschinenProtokoll : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Shared by every lookup and always accessed under a lock on itself. It is keyed by the id
        /// read from the row, which is the same value stored in OriginalId, so later changes to Id
        /// do not move an entry.
        /// </summary>
        protected static Dictionary<ulong, MaschinenProtokoll> Cache = new Dictionary<ulong, MaschinenProtokoll>();
        public const string TableName = "machine_messages";

        private ulong id;
        private String message;
        private String param;
        private bool handled;
        private bool disposed = false;

        /// <summary>
        /// Instances are only built from database rows in ParseFromResult. Change tracking starts
        /// off so that filling the fields does not count as an edit.
        /// </summary>
        protected MaschinenProtokoll()
        {
            TrackChanges = false;
        }

        ~MaschinenProtokoll()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit disposal removes the cache entry only if the entry for OriginalId is this very
        /// object, so disposing an instance that was never cached or was replaced leaves the shared
        /// one alone. The finalizer path skips the lock and the cache.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    lock (Cache)
                    {
                        MaschinenProtokoll cached;
                        if (Cache.TryGetValue(OriginalId, out cached) && ReferenceEquals(cached, this))
                            Cache.Remove(OriginalId);
                    }

                }

                // The setters throw RecordDeletedException while Deleted is set, so the flag is
                // cleared while the fields are reset and then restored, keeping a deleted record
                // marked as deleted after disposal.
                bool deleted = this.Deleted;
                this.Deleted = false;
                this.Message = null;
                this.Handled = false;
                Timestamp = new DateTime?();
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                this.Deleted = deleted;
            }
        }

        public override string ToString()
        {
            return Message;
        }

        public ulong Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                this.id = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Holds the id the instance was loaded under; Dispose and Reload use it instead of Id.
        /// </summary>
        protected ulong OriginalId
        {
            get;
            set;
        }

        /// <summary>
        /// Set only while parsing a row; a crdate value that cannot be read becomes
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? CreateDate
        {
            get;
            private set;
        }

        public String Message
        {
            get
            {
                return this.message;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                this.message = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public String Param
        {
            get
            {
                return this.param;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                this.param = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool Handled
        {
            get
            {
                return this.handled;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                this.handled = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Returns a Machine message with a particular id
        /// </summary>
        /// <param name="id">The id</param>
        public static MaschinenProtokoll NachId(ulong id)
        {
            return NachId(id, false);
        }

        /// <summary>
        /// Returns a Machine message with a particular id
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="forceReload">When true a cached record will be ignored and the database will be asked</param>
        public static MaschinenProtokoll NachId(ulong id, bool forceReload)
        {
            // The cache is checked under the lock, and a cached entry is returned without
            // going to the database.
            lock (Cache)
            {
                MaschinenProtokoll cached;
                if (!forceReload && Cache.TryGetValue(id, out cached))
                    return cached;
            }

            // With no connection, the query is skipped and null is returned.
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE id = @id", connection))
                    {
                        command.Parameters.AddWithValue("@id", id);
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (var result = command.ExecuteReader())
                            {
                                // Ids are unique per row, so the first row read is parsed and
                                // returned. If no row matches, the loop does not run and the
                                // method ends with null.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // Query and read errors are logged as warnings rather than thrown, and
                            // the caller receives null.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exc.Message);
                        }
                    }
                }

                Manager.Release(connection);
            }
            return null;
        }

        /// <summary>
        /// Returns all Machine messages
        /// </summary>
        public static LargeRecordCollection<MaschinenProtokoll> Alle()
        {
            return Alle(false);
        }

        /// <summary>
        /// Returns all Machine messages
        /// </summary>
        /// <param name="forceReload">When true a cached record will be ignored and the database will be asked</param>
        public static LargeRecordCollection<MaschinenProtokoll> Alle(bool forceReload)
        {
            LargeRecordCollection<MaschinenProtokoll> rcs = new LargeRecordCollection<MaschinenProtokoll>();
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    // Rows come back newest first by crdate, and the collection is filled in that
                    // order keyed by id.
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "`  ORDER BY crdate DESC", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        try
                        {
                            using (var result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    ulong id = result.GetUInt64("id");
                                    // A cached instance is reused as it is unless forceReload is
                                    // set or the id is not cached yet; only those cases parse the
                                    // row and refresh or create the cache entry.
                                    lock (Cache)
                                    if (!Cache.ContainsKey(id) | forceReload)
                                        rcs.Add(id, ParseFromResult(result));
                                    else
                                        rcs.Add(id, Cache[id]);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // On an error the collection built so far is returned, so it may be
                            // partial or empty.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exc.Message);
                        }
                    }
                }

                Manager.Release(connection);
            }
            return rcs;
        }

        /// <summary>
        /// Truncate the local database table. AWARE! Use this only, if you know what you are doing.
        /// The process may be not revertible, leaving this database in an inconsitent state.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    // TRUNCATE empties the table but does not touch the static Cache, so objects
                    // read earlier stay cached and NachId can still return them.
                    using (MySqlCommand command = new MySqlCommand("TRUNCATE `" + TableName + "`", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception exc)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exc.Message);
                        }
                    }
                }

                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Returns a new instance of this class, filled with values from the table
        /// </summary>
        /// <param name="result">Instance of MySqlDataReader, which is already read()'ed, so the FieldCount and similar fields can be read</param>
        protected static MaschinenProtokoll ParseFromResult(MySqlDataReader result)
        {
            // The whole parse runs under the cache lock, so two readers of the same id cannot both
            // create an instance and try to add it twice.
            lock (Cache)
            {
                try
                {
                    MaschinenProtokoll item;
                    ulong id = result.GetUInt64("id");
                    // A cached instance is overwritten in place; tracking is switched off first so
                    // the reload does not mark it as changed by the caller.
                    if (Cache.ContainsKey(id))
                    {
                        item = Cache[id];
                        item.TrackChanges = false;
                        item.ChangesMade = false;
                    }
                    else
                    {
                        item = new MaschinenProtokoll();
                        Cache.Add(id, item);
                    }

                    // If the cached instance is marked deleted, this Id setter throws
                    // RecordDeletedException, which the outer catch logs before returning null.
                    item.Id = item.OriginalId = id;
                    // Each column is read on its own so a missing or NULL value falls back to a
                    // default instead of aborting the whole row.
                    try { item.CreateDate = result.GetDateTime("crdate"); } catch { item.CreateDate = DateTime.MinValue; }
                    try { item.Message = result.GetString("name") ?? string.Empty; } catch { item.Message = String.Empty; }
                    try { item.Param = result.GetString("param") ?? string.Empty; } catch { item.Param = String.Empty; }
                    try { item.Timestamp = result.GetDateTime("tstamp"); } catch { item.Timestamp = null; }
                    // Any value above zero counts as handled; for example a stored 2 gives true
                    // and 0 gives false.
                    try { item.Handled = (result.GetUInt16("handled") > 0); } catch { item.Handled = false; }

                    // From here on every setter call flags ChangesMade.
                    item.TrackChanges = true;
                    return item;
                }
                catch (Exception exc)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exc.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reloads the database values of the instance from the database
        /// </summary>
        public void Reload()
        {
            // The forced lookup parses the row again, and ParseFromResult writes the values into
            // whatever instance is cached under OriginalId. This object is refreshed only if it is
            // that cached instance, and the returned value is discarded.
            NachId(OriginalId, true);
        }

        /// <summary>
        /// Inserts a new record into the database
        /// </summary>
        /// <returns>Returns the new instance of the class stored in the database</returns>
        public static MaschinenProtokoll Create(ulong Id, DateTime Timestamp, DateTime CreateDate, String Message, String Param, bool Handled)
        {
            MaschinenProtokoll item = null;
            try
            {
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        using (MySqlCommand command = new MySqlCommand("INSERT INTO `" +
                            TableName + "` SET \n`tstamp` = @tstamp, \n`crdate` = @crdate, \n`name` = @message, \n`param` = @param, \n`handled` = @handled, \n`id` = @id", connection))
                        {
                            command.Parameters.AddWithValue("@id", Id);
                            command.Parameters.AddWithValue("@tstamp", Timestamp);
                            command.Parameters.AddWithValue("@crdate", CreateDate);
                            command.Parameters.AddWithValue("@message", Message);
                            command.Parameters.AddWithValue("@param", Param);
                            command.Parameters.AddWithValue("@handled", Handled ? 1 : 0);
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            command.ExecuteNonQuery();
                            // Reads the new row back through the cache-aware lookup; if an
                            // instance for Id is already cached, that instance is returned
                            // unchanged instead of the inserted values.
                            item = NachId(Id);
                        }
                    }
                    Manager.Release(connection);
                }
            }
            catch (Exception)
            { }

            return item;
        }

        /// <summary>
        /// Saves the record
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// Deletes the current record
        /// </summary>
        public void Delete()
        {
        }
    }
}
