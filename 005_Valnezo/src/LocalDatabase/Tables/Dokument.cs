/*
 * Maps rows of the documents table, which hold a file's bytes, its name, an upper-case extension
 * and an optional customer id, to in-memory records, and keeps the local table in step with a
 * remote one. The static lookups read rows through ParseFromResult, which fills and returns one
 * shared instance per id from Cache, so every caller asking for the same id gets the same object.
 * Property setters refuse changes once a record is marked deleted and, while tracking is on, flag
 * it dirty so Save knows to write it back. Delete marks the row remotely before removing it
 * locally, and Sync uses that mark together with per-row timestamps to decide which rows to copy
 * in each direction.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static Valnezo.LocalDatabase.Manager;
using Valnezo.Log;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance stands for one row of the local documents table; instances are only built
    /// inside the class, by ParseFromResult, and callers reach them through NachId, NachKunde, Alle
    /// or Create.
    /// </summary>
    public class Dokument : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Hides the base table name; every query here, including those sent to the remote
        /// database, uses this same table name.
        /// </summary>
        public new const string TableName = "documents";

        /// <summary>
        /// Backing fields for the public properties; ParseFromResult writes format, name and daten
        /// directly, which skips the deleted check and the change flag that the setters apply.
        /// </summary>
        private Guid? id;
        private Guid? customerId;
        private string format;
        private string name;
        private byte[] daten;

        /// <summary>
        /// If set to 'true' this means that the local datastore is the master record for this data and it will overwrite the remote one
        /// </summary>
        new public const bool LocalMaster = false;

        /// <summary>
        /// If set to 'true' this means that the remote datastore is the master record for this data and it will overwrite the local one
        /// </summary>
        new public const bool RemoteMaster = false;

        /// <summary>
        /// Hides the base class flag of the same name, so only this class's Dispose(bool) reads
        /// this one.
        /// </summary>
        private new bool disposed = false;

        #region Constructor
        /// <summary>
        /// Protected constructor. This class can only be initiated internally.
        /// </summary>
        protected Dokument()
        {
            // Tracking starts off so that filling a fresh instance does not count as an edit;
            // ParseFromResult switches it on once all columns are loaded.
            TrackChanges = false;
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~Dokument()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization here keeps the finalizer from running the same cleanup a
            // second time on an object that was already disposed explicitly.
            Dispose(true);
            GC.SuppressFinalize(this); // don't finalize disposed instance.
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Both the explicit Dispose and the finalizer route through here, so the early return
            // is what keeps the cleanup from running twice once the flag is set.
            if (disposed)
                return; // Already disposed

            if (disposing)
            {
                // Dispose of managed resources.
            }

            // Cleanup

            bool d = Deleted;
            // The property setters throw RecordDeletedException while Deleted is true, and Delete
            // sets it before calling Dispose, so it must be lowered for the resets below to go
            // through.
            Deleted = false;

            // Going through the setters rather than the fields means the reset also marks
            // ChangesMade when tracking is still on.
            Id = OriginalId = CustomerId = null;
            CreateDate = null;
            Daten = null;
            Format = Name = "";

            // Restores the deleted mark, so a record disposed by Delete stays read-only
            // afterwards.
            Deleted = d;
        }
        #endregion
        #region getter / setter
        /// <summary>
        /// Current primary key; Save and Delete use it to address the row, while OriginalId keeps
        /// the key the row was loaded with and is what the cache is keyed by.
        /// </summary>
        public Guid? Id
        {
            get => id;
            set
            {
                // Each setter starts with this same check, so once Delete has succeeded any
                // further edit throws instead of silently changing a dead object.
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                // Save only writes when ChangesMade is true, so an assignment made while tracking
                // is off, as during loading, never reaches the database.
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        /// <summary>
        /// Set together with Id when the row is read; Delete uses it to drop the instance from
        /// Cache and Reload uses it to fetch the row again.
        /// </summary>
        protected Guid? OriginalId { get; set; }

        /// <summary>
        /// Taken from the crdate column when the row is read and null if that column can't be read;
        /// only the class itself can set it.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        /// <summary>
        /// Loaded as Guid.Empty rather than null when the stored column is NULL, so a loaded record
        /// without a customer still has a non-null value here.
        /// </summary>
        public Guid? CustomerId
        {
            get => customerId;
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                customerId = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Holds the upper-case file extension that Create derives from the file name, for example
        /// "PDF" for "offer.pdf".
        /// </summary>
        public String Format
        {
            get => format;
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                format = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Stored in the description column; Create fills it with the last segment of the file
        /// path, and StoreLocally uses it as the file name on disk.
        /// </summary>
        public String Name
        {
            get => name;
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                name = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Raw file content, stored in the document column; loading falls back to an empty array
        /// when the column is NULL or can't be read.
        /// </summary>
        public byte[] Daten
        {
            get => daten;
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                daten = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        #endregion

        #region getter / setter reference tables
        /// <summary>
        /// Looked up anew on every access through Kunde.NachId, so it follows the current
        /// CustomerId; a Guid.Empty id, as set for a NULL column, is still passed on to that
        /// lookup.
        /// </summary>
        public Kunde Kunde
        {
            get => CustomerId == null ? null : Tables.Kunde.NachId(CustomerId.Value);
        }
        #endregion

        #region Statics
        /// <summary>
        /// Identity map from row id to the one instance for that row, shared by all lookups; only
        /// ParseFromResult adds entries, under a lock on this dictionary, and only Delete removes
        /// them.
        /// </summary>
        protected static Dictionary<Guid, Dokument> Cache = new Dictionary<Guid, Dokument>();
        /// <summary>
        /// Set for the length of Sync so that a second Sync call returns at once instead of running
        /// alongside the first.
        /// </summary>
        public static bool Syncing = false;
        #endregion

        #region Handling
        /// <summary>
        /// Convenience overload that serves the record from Cache when it is already there.
        /// </summary>
        public static Dokument NachId(Guid id)
        {
            return NachId(id, false);
        }

        /// <summary>
        /// Returns the cached instance unless forceReload is true; otherwise it reads the row and
        /// ParseFromResult refreshes the same cached object in place, so a reload updates every
        /// holder of it. Returns null when there is no connection, no such row, or the query fails.
        /// </summary>
        public static Dokument NachId(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }
            using (MySqlConnection sql = NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "SELECT * FROM `documents` WHERE id = @id",
                        sql))
                    {
                        // Ids are stored as the 16-byte form of the Guid, so every id parameter in
                        // this class is passed through ToByteArray.
                        cmd.Parameters.AddWithValue("@id", id.ToByteArray());
                        DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                // Ids are unique, so only the first row is used and the method
                                // returns from inside the loop.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Query errors are logged as warnings and swallowed, so callers only
                            // see a null result.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
            return null;
        }

        /// <summary>
        /// Collects every document whose customer_guid matches; an empty collection means no match,
        /// no connection or a failed query, since errors are only logged.
        /// </summary>
        public static GuidRecordCollection<Dokument> NachKunde(Guid customer)
        {
            GuidRecordCollection<Dokument> erg = new GuidRecordCollection<Dokument>();
            using (MySqlConnection sql = NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "SELECT * FROM `documents` WHERE customer_guid = @customer",
                        sql))
                    {
                        cmd.Parameters.AddWithValue("@customer", customer.ToByteArray());
                        DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // The id is read first so the cache can be consulted before
                                    // the whole row, including its document bytes, is parsed.
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid uid = new Guid(id);
                                    // Rows that are already cached are not parsed again, so a
                                    // cached instance keeps its in-memory values, including edits
                                    // not yet saved, rather than taking the stored ones.
                                    if (!Cache.ContainsKey(uid))
                                    {
                                        erg.Add(uid, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(uid, Cache[uid]);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
            return erg;
        }

        /// <summary>
        /// Convenience overload for loading every document in the local table.
        /// </summary>
        public static GuidRecordCollection<Dokument> Alle()
        {
            return Alle(false);
        }

        /// <summary>
        /// Reads every row of the local table into a collection keyed by id; rows already in Cache
        /// are returned as the cached instance without being parsed again, and errors are logged
        /// and give an empty or partial collection.
        /// </summary>
        public static GuidRecordCollection<Dokument> Alle(bool forceReload)
        {
            GuidRecordCollection<Dokument> erg = new GuidRecordCollection<Dokument>();
            using (MySqlConnection sql = NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "SELECT * FROM `documents`",
                        sql))
                    {
                        DatabaseQuery(null, cmd);
                        try
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid uid = new Guid(id);
                                    if (!Cache.ContainsKey(uid))
                                    {
                                        erg.Add(uid, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(uid, Cache[uid]);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
            return erg;
        }

        /// <summary>
        /// Empties the local documents table in one statement; a failure is logged and otherwise
        /// ignored.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection sql = NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "TRUNCATE `documents`",
                        sql))
                    {
                        DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
        }

        /// <summary>
        /// Turns the current reader row into a record, reusing the cached instance for that id when
        /// there is one, so each row id maps to exactly one object. Columns that can't be read fall
        /// back to empty strings, null dates or an empty byte array, and any other failure is
        /// logged and yields null.
        /// </summary>
        protected static Dokument ParseFromResult(MySqlDataReader result)
        {
            // The lock keeps two readers from both missing the cache for the same id and each
            // adding their own instance for it.
            lock (Cache)
            {
                try
                {
                    Dokument erg;
                    byte[] id = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                    Guid uid = new Guid(id);

                    // A cached instance is overwritten with the stored values, so tracking is
                    // switched off and any pending change mark is cleared before the fields are
                    // refilled.
                    if (Cache.ContainsKey(uid))
                    {
                        erg = Cache[uid];
                        erg.TrackChanges = false;
                        erg.ChangesMade = false;
                    }
                    else
                    {
                        // New instances are added to the cache before they are filled, so the
                        // entry exists even while the remaining columns are still being read.
                        erg = new Dokument();
                        Cache.Add(uid, erg);
                    }

                    // Id and OriginalId both get the stored key, which makes a freshly loaded
                    // record point at its own row for Save, Delete and Reload.
                    erg.Id = uid;
                    erg.OriginalId = uid;

                    // A NULL customer column becomes Guid.Empty rather than null here.
                    if (result.IsDBNull(result.GetOrdinal("customer_guid")))
                        erg.CustomerId = Guid.Empty;
                    else
                    {

                        byte[] storeId = new byte[16];
                        result.GetBytes(result.GetOrdinal("customer_guid"), 0, storeId, 0, 16);
                        erg.CustomerId = new Guid(storeId);
                    }

                    // Each column is read in its own try so that one unreadable or NULL value only
                    // resets that field instead of failing the whole row.
                    try
                    {
                        erg.format = result.GetString("format");
                    }
                    catch
                    {
                        erg.format = "";
                    }

                    try
                    {
                        erg.name = result.GetString("description");
                    }
                    catch
                    {
                        erg.name = "";
                    }

                    // GetDateTime throws on NULL, so a missing crdate or tstamp ends up as null
                    // through the catch.
                    try
                    {
                        erg.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        erg.CreateDate = null;

                    }

                    try
                    {
                        erg.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        erg.Timestamp = null;

                    }

                    try
                    {
                        // A NULL document column gives an empty array rather than null, so callers
                        // such as StoreLocally always get an array here.
                        if (result.IsDBNull(result.GetOrdinal("document")))
                            erg.daten = new byte[0];
                        else
                        {

                            // Passing a null buffer makes GetBytes return the field's total length
                            // instead of copying, which sizes the array before the real read; for
                            // a 2,048-byte file dataLen is 2048 and the second call copies all of
                            // it.
                            long dataLen = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);

                            erg.daten = new byte[dataLen];
                            result.GetBytes(result.GetOrdinal("document"), 0, erg.daten, 0, (int)dataLen);
                        }
                    }
                    catch
                    {
                        erg.daten = new byte[0];
                    }

                    // Tracking is turned back on only after all fields are filled, so later edits
                    // through the setters mark the record for Save.
                    erg.TrackChanges= true;
                    return erg;

                }
                catch (Exception ex)
                {
                    // Errors outside the per-column guards, such as a missing id column, end in a
                    // logged warning and a null result; an instance already added to the cache
                    // stays there.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes the record back with a fresh server timestamp, and only when a tracked edit was
        /// made since the last load or save; without an edit it does not touch the database.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (MySqlConnection sql = NewConnection)
                {
                    if (sql != null)
                    {
                        using (var cmd = new MySqlCommand(
                            @"
                            UPDATE `documents` SET 
                                tstamp = NOW(), 
                                customer_guid = @customer, 
                                description = @name, 
                                format = @format, 
                                document = @daten 
                            WHERE 
                                id = @oid",
                            sql))
                        {
                            // A null customer is sent as a database NULL; any other value,
                            // Guid.Empty included, is stored as its 16 bytes.
                            cmd.Parameters.AddWithValue("@customer", CustomerId == null ? null : ((Guid)CustomerId).ToByteArray());
                            cmd.Parameters.AddWithValue("@name", Name);
                            cmd.Parameters.AddWithValue("@format", Format);
                            cmd.Parameters.AddWithValue("@daten", Daten);
                            // The row is matched by the current Id; Id must have a value, since
                            // Value throws otherwise.
                            cmd.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                            DatabaseQuery(this, cmd);
                            cmd.Prepare();
                            try
                            {
                                cmd.ExecuteNonQuery();
                                // The change flag is cleared only after the update ran, so a
                                // failed write leaves the record dirty and a later Save tries
                                // again.
                                ChangesMade = false;
                            }
                            catch (Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }
                    Manager.Release(sql);
                }
            }
        }

        /// <summary>
        /// Deletes in two steps: the remote row is only marked deleted, with an all-zero timestamp,
        /// and the local row is removed only after that mark was written. If the remote step fails,
        /// the method returns and the record stays unchanged and usable.
        /// </summary>
        public void Delete()
        {
            bool remoteDone = false;
            // This connection comes from the remote manager, so the mark is set on the remote
            // copy, not locally.
            using (MySqlConnection sql = RemoteDatabase.Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "UPDATE `documents` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE id = @oid",
                        sql))
                    {
                        cmd.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
            // Stopping here keeps the local row whenever the remote mark could not be set, so the
            // two sides are never left with the local row gone and the remote one unmarked.
            if (!remoteDone)
            {
                return;
            }

            // The second step removes the row from the local table for good.
            using (MySqlConnection sql = NewConnection)
            {
                if (sql != null)
                {
                    using (var cmd = new MySqlCommand(
                        "DELETE FROM `documents` WHERE id = @oid",
                        sql))
                    {
                        cmd.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            // The cache entry is keyed by the id the row was loaded with, so
                            // OriginalId is used here rather than Id.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            // Deleted is set before Dispose so that, after Dispose resets the
                            // fields, the record stays locked against further edits.
                            Deleted = true;
                            Dispose();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
        }

        /// <summary>
        /// Re-reads the row by its original id with forceReload; because the cached instance is
        /// filled in place, this object itself picks up the stored values. The returned record is
        /// not needed and is dropped.
        /// </summary>
        public void Reload()
        {
            //reload from db
            if (OriginalId != null)
                NachId((Guid)OriginalId, true);
        }

        /// <summary>
        /// Brings the local and remote documents tables into line, row by row, using each row's
        /// tstamp as the version: rows marked deleted remotely are removed locally, then rows
        /// missing or older on one side are copied from the other. Success or the exception message
        /// is left in Global.SyncResult for the caller.
        /// </summary>
        public static void Sync()
        {
            // Returns without work if this table is already syncing or syncing is paused through
            // the inherited PauseSync flag.
            if (Syncing || PauseSync) return;
            // Sets both this class's flag and the manager-wide one, and the end of the method
            // clears both, including after a caught error.
            Manager.Syncing = Syncing = true;

            Global.ProgressForm.ProgressCallback("Dokumente sync", 0, 0);

            try
            {
                using (MySqlConnection sql = NewConnection)
                {
                    using (MySqlConnection remote = RemoteDatabase.Manager.NewConnection)
                    {

                        // olddata holds the local id-to-tstamp map and newdata the remote one for
                        // rows not marked deleted; comparing the two decides every copy below.
                        Dictionary<Guid, DateTime> olddata = new Dictionary<Guid, DateTime>(),
                                        newdata = new Dictionary<Guid, DateTime>();

                        // ToAdd holds ids that exist only remotely and ToRemove ids that exist
                        // only locally, each keyed by a numbered parameter name.
                        Dictionary<string, byte[]> ToAdd = new Dictionary<string, byte[]>(),
                                        ToRemove = new Dictionary<string, byte[]>();

                        // ToAddRemote holds ids whose local tstamp is newer and ToAddLocal ids
                        // whose remote tstamp is newer.
                        List<Guid> ToAddRemote = new List<Guid>(),
                                    ToAddLocal = new List<Guid>();

                        // NewLocalRecords collects the ids to fetch from the remote side and write
                        // locally, NewRemoteRecords those to fetch locally and write remotely, and
                        // RemoteToDelete the ids Delete marked remotely.
                        Dictionary<string, byte[]> NewLocalRecords = new Dictionary<string, byte[]>(),
                                       NewRemoteRecords = new Dictionary<string, byte[]>(),
                                       RemoteToDelete = new Dictionary<string, byte[]>();

                        // Reused as a counter for numbering parameters, so each parameter list
                        // below gets names @id1, @id2 and so on.
                        int i = 0;

                        // Remove unfinished local records

                        using (var cmd = new MySqlCommand("SELECT `id` FROM `" + TableName + "` WHERE tstamp = '0000-00-00 00:00:00'", remote))
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                // Row numbers give each id its own parameter name, so the ids can
                                // be bound one by one into a single IN list.
                                int row = 0;
                                while (result.Read())
                                {
                                    row++;
                                    byte[] data = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, data, 0, 16);
                                    // These are rows Delete marked on the remote side with an
                                    // all-zero timestamp; their local copies are removed next.
                                    RemoteToDelete.Add("@id" + row.ToString(), data);
                                }
                                result.Close();
                            }
                        }
                        if (RemoteToDelete.Count > 0)
                        {
                            // Builds an IN list from the parameter names, for example "@id1,@id2"
                            // for two rows, and binds each name to its id bytes below.
                            using (var cmd = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id IN (" + string.Join(",", RemoteToDelete.Keys.Select(x => x).ToArray()) + ")", sql))
                            {
                                foreach (var x in RemoteToDelete)
                                {
                                    cmd.Parameters.AddWithValue(x.Key, x.Value);
                                }
                                DatabaseQuery(null, cmd);
                                cmd.Prepare();
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Get current timestamp list;

                        using (var cmd = new MySqlCommand(
                        "SELECT `id`, `tstamp` FROM `" + TableName + "`",
                        sql))
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid uid = new Guid(id);
                                    olddata.Add(uid, result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }

                        // Rows marked deleted remotely are left out, so they count as missing from
                        // the remote side when the lists are compared.
                        using (var cmd = new MySqlCommand(
                        "SELECT `id`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0",
                        remote))
                        {
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid uid = new Guid(id);
                                    newdata.Add(uid, result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }

                        // analyze what needs to be done

                        i = 0;
                        // Example: local {A at 10:00, B at 12:00} against remote {A at 11:00, C};
                        // A goes to ToAddLocal because the remote copy is newer, B goes to
                        // ToRemove because it is missing remotely, and C goes to ToAdd in the next
                        // loop.
                        foreach (Guid uid in olddata.Keys)
                        {
                            // A local row with no live remote counterpart is recorded in ToRemove,
                            // which is later copied to the remote side as an INSERT.
                            if (!newdata.ContainsKey(uid))
                            {
                                i++;
                                ToRemove.Add("@id" + i.ToString(), uid.ToByteArray());
                            }
                            else if (newdata[uid] < olddata[uid])
                            {
                                // Local tstamp is newer, so this row is pushed to the remote side
                                // as an UPDATE.
                                ToAddRemote.Add(uid);
                            }
                            else if (newdata[uid] > olddata[uid])
                            {
                                // Remote tstamp is newer, so this row is pulled into the local
                                // table as an UPDATE; equal timestamps fall through and nothing is
                                // done.
                                ToAddLocal.Add(uid);
                            }
                        }
                        i = 0;
                        foreach (Guid uid in newdata.Keys)
                        {
                            // Only rows missing locally are collected here; rows present on both
                            // sides were already sorted in the previous loop.
                            if (!olddata.ContainsKey(uid))
                            {
                                i++;
                                ToAdd.Add("@id" + i.ToString(), uid.ToByteArray());
                            }

                        }

                        // Get data that needs to be added

                        i = 0;
                        // Remote-only rows come first, then newer remote rows, sharing one
                        // numbering; with the example above NewLocalRecords becomes @id1 for C and
                        // @id2 for A.
                        foreach (var x in ToAdd)
                        {
                            i++;
                            NewLocalRecords.Add("@id" + i.ToString(), x.Value);
                        }
                        foreach (Guid x in ToAddLocal)
                        {
                            i++;
                            NewLocalRecords.Add("@id" + i.ToString(), x.ToByteArray());
                        }

                        // The numbering starts again for the second list; with the example above
                        // NewRemoteRecords holds @id1 for B.
                        i = 0;
                        foreach (var x in ToRemove)
                        {
                            i++;
                            NewRemoteRecords.Add("@id" + i.ToString(), x.Value);
                        }
                        foreach (var x in ToAddRemote)
                        {
                            i++;
                            NewRemoteRecords.Add("@id" + i.ToString(), x.ToByteArray());
                        }

                        // Total rows to copy in both directions, used as the maximum of the
                        // progress display; each copied row advances CurrentCounter by one.
                        Int64 Counter = NewLocalRecords.Count + NewRemoteRecords.Count;
                        UInt32 CurrentCounter = 0;
                        Global.ProgressForm.ProgressCallback("Dokumente sync", (uint)Counter, CurrentCounter);

                        // copy all remote records that are missing or newer to the local database

                        if (NewLocalRecords.Count > 0)
                        {
                            // Fetches all rows to pull in one query from the remote side; each row
                            // is then written to the local table through its own command.
                            using (var cmd = new MySqlCommand(
                        "SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", NewLocalRecords.Keys.Select(x => x).ToArray()) + ")",
                        remote))
                            {
                                foreach (var x in NewLocalRecords)
                                {
                                    cmd.Parameters.AddWithValue(x.Key, x.Value);
                                }
                                DatabaseQuery(null, cmd);
                                cmd.Prepare();
                                using (var result = cmd.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] id = new byte[16];
                                        result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                        Guid uid = new Guid(id);

                                        bool newRecord = false;
                                        // A row whose id is in ToAdd does not exist locally yet
                                        // and must be inserted; any other row here exists and is
                                        // updated.
                                        foreach (byte[] data in ToAdd.Values)
                                        {
                                            if (ByteArrayCompare(id, data))
                                            {
                                                newRecord = true;
                                                break;
                                            }
                                        }
                                        // Both statements write the same columns, including the
                                        // source's crdate and tstamp, so after the copy the two
                                        // sides carry equal timestamps and the next Sync leaves
                                        // the row alone.
                                        using (var cmdUpdate = new MySqlCommand(
                                            newRecord ?
                                                    @"
                                                INSERT INTO `" + TableName + @"` SET 
                                                    customer_guid = @customer,
                                                    description = @name,
                                                    format = @format,
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id"
                                                :
                                                    @"
                                                UPDATE `" + TableName + @"` SET 
                                                    customer_guid = @customer,
                                                    description = @name,
                                                    format = @format,
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id",
                                            sql))
                                        {
                                            CurrentCounter++;
                                            Global.ProgressForm.ProgressCallback("Dokumente sync", (uint)Counter, CurrentCounter);

                                            // The id bytes are passed unchanged so the local row
                                            // keeps the same key as the remote one.
                                            cmdUpdate.Parameters.AddWithValue("@id", id);
                                            cmdUpdate.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            cmdUpdate.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            // A NULL customer stays NULL in the copy; otherwise
                                            // the 16 stored bytes are copied as they are.
                                            if (result.IsDBNull(result.GetOrdinal("customer_guid")))
                                            {
                                                cmdUpdate.Parameters.AddWithValue("@customer", null);
                                            }
                                            else
                                            {
                                                byte[] customerId = new byte[16];
                                                result.GetBytes(result.GetOrdinal("customer_guid"), 0, customerId, 0, 16);
                                                cmdUpdate.Parameters.AddWithValue("@customer", customerId);
                                            }

                                            cmdUpdate.Parameters.AddWithValue("@format", result.GetString("format"));
                                            cmdUpdate.Parameters.AddWithValue("@name", result.GetString("description"));
                                            try
                                            {
                                                // The document bytes are sized and read in two
                                                // GetBytes calls as in ParseFromResult, and a NULL
                                                // or unreadable column is written as an empty array.
                                                if (result.IsDBNull(result.GetOrdinal("document")))
                                                    cmdUpdate.Parameters.AddWithValue("@daten", new byte[0]);
                                                else
                                                {

                                                    long dataLen = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);
                                                    byte[] docData = new byte[dataLen];
                                                    result.GetBytes(result.GetOrdinal("document"), 0, docData, 0, (int)dataLen);
                                                    cmdUpdate.Parameters.AddWithValue("@daten", docData);
                                                }
                                            }
                                            catch
                                            {
                                                cmdUpdate.Parameters.AddWithValue("@daten", new byte[0]);
                                            }

                                            DatabaseQuery(null, cmdUpdate);
                                            cmdUpdate.Prepare();
                                            cmdUpdate.ExecuteNonQuery();

                                            // A record already held in memory is re-read after its
                                            // row changed, so the shared cached object shows the
                                            // pulled values.
                                            if (Cache.ContainsKey(uid))
                                            {
                                                Cache[uid].Reload();
                                            }
                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }

                        // copy all local records that are missing or newer to the remote database

                        if (NewRemoteRecords.Count > 0)
                        {
                            // Fetches all local rows to push in one query; each is then written to
                            // the remote side, mirroring the pull above with the two connections
                            // swapped.
                            using (var cmd = new MySqlCommand(
                            "SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", NewRemoteRecords.Keys.Select(x => x.ToString()).ToArray()) + ")",
                            sql))
                            {
                                foreach (var x in NewRemoteRecords)
                                {
                                    cmd.Parameters.AddWithValue(x.Key, x.Value);
                                }
                                DatabaseQuery(null, cmd);
                                cmd.Prepare();
                                using (var result = cmd.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] id = new byte[16];
                                        result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                        Guid uid = new Guid(id);

                                        bool newRecord = false;
                                        // Ids in ToRemove have no live remote row, so those are
                                        // sent as INSERT; the rest already exist remotely and are
                                        // updated.
                                        foreach (byte[] data in ToRemove.Values)
                                        {
                                            if (ByteArrayCompare(id, data))
                                            {
                                                newRecord = true;
                                                break;
                                            }
                                        }

                                        // Same statement pair as the pull, but run on the remote
                                        // connection, so it carries the local tstamp and crdate
                                        // across.
                                        using (var cmdUpdate = new MySqlCommand(
                                            newRecord ?
                                                    @"
                                                INSERT INTO `" + TableName + @"` SET 
                                                    customer_guid = @customer,
                                                    description = @name,
                                                    format = @format,
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id"
                                                :
                                                    @"
                                                UPDATE `" + TableName + @"` SET 
                                                    customer_guid = @customer,
                                                    description = @name,
                                                    format = @format,
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id",
                                            remote))
                                        {
                                            CurrentCounter++;
                                            Global.ProgressForm.ProgressCallback("Dokumente sync", (uint)Counter, CurrentCounter);

                                            // The cache is not reloaded after a push, since the
                                            // remote write does not change the local row.
                                            cmdUpdate.Parameters.AddWithValue("@id", id);
                                            cmdUpdate.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            cmdUpdate.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));

                                            if (result.IsDBNull(result.GetOrdinal("customer_guid")))
                                            {
                                                cmdUpdate.Parameters.AddWithValue("@customer", null);
                                            }
                                            else
                                            {
                                                byte[] customerId = new byte[16];
                                                result.GetBytes(result.GetOrdinal("customer_guid"), 0, customerId, 0, 16);
                                                cmdUpdate.Parameters.AddWithValue("@customer", customerId);
                                            }

                                            cmdUpdate.Parameters.AddWithValue("@format", result.GetString("format"));
                                            cmdUpdate.Parameters.AddWithValue("@name", result.GetString("description"));
                                            try
                                            {
                                                if (result.IsDBNull(result.GetOrdinal("document")))
                                                    cmdUpdate.Parameters.AddWithValue("@daten", new byte[0]);
                                                else
                                                {

                                                    long dataLen = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);
                                                    byte[] docData = new byte[dataLen];
                                                    result.GetBytes(result.GetOrdinal("document"), 0, docData, 0, (int)dataLen);
                                                    cmdUpdate.Parameters.AddWithValue("@daten", docData);
                                                }
                                            }
                                            catch
                                            {
                                                cmdUpdate.Parameters.AddWithValue("@daten", new byte[0]);
                                            }

                                            DatabaseQuery(null, cmdUpdate);
                                            cmdUpdate.Prepare();
                                            cmdUpdate.ExecuteNonQuery();
                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }
                    }
                }
                // Reached only when every step above ran without throwing; any exception skips the
                // rest and is reported through the catch.
                Global.SyncResult.Dokument = true;
                Global.SyncResult.DokumentMessage = "";
            }
            catch (Exception ex)
            {
                // The error message is kept for the caller and also logged as a warning, and the
                // work done before the failure is kept.
                Global.SyncResult.Dokument = false;
                Global.SyncResult.DokumentMessage = ex.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Dokument:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
            }

            // Cleared after the try and catch, so an error does not leave later Sync calls
            // blocked.
            Manager.Syncing=Syncing = false;
        }

        /// <summary>
        /// Creates a document without a customer from bytes already in memory; the file name only
        /// supplies the name and extension.
        /// </summary>
        public static Dokument Create(string Filename, byte[] Document)
        {
            return Create(null, Filename, Document);
        }
        /// <summary>
        /// Reads the file's content and stores it without a customer; a read error here is raised
        /// before the retry loop of the main overload.
        /// </summary>
        public static Dokument Create(string Filename)
        {
            return Create(null, Filename, File.ReadAllBytes(Filename));
        }
        /// <summary>
        /// Reads the file's content and stores it for the given customer.
        /// </summary>
        public static Dokument Create(Guid? Customer, string Filename)
        {
            return Create(Customer, Filename, File.ReadAllBytes(Filename));
        }
        /// <summary>
        /// Inserts a new row with a fresh id and reads it back through NachId. On failure the user
        /// is asked to retry, and the loop repeats until the insert works or they choose Cancel, in
        /// which case null is returned.
        /// </summary>
        public static Dokument Create(Guid? Customer, string Filename, byte[] Document)
        {
            // Keeps only the last path segment, so "C:\docs\offer.pdf" gives the name "offer.pdf".
            string DocName = Filename.Split(Path.DirectorySeparatorChar).Last();
            bool success = false;
            bool abort = false;
            Dokument Created = null;
            // Each try opens a new connection and picks a new id, so a retry does not reuse
            // anything from the failed attempt.
            do
            {
                try
                {
                    using (MySqlConnection sql = NewConnection)
                    {
                        if (sql != null)
                        {
                            // Picks an id that is not yet used in this table before the insert.
                            Guid newid = EnsureNonExistingId(TableName);
                            using (var cmd = new MySqlCommand(
                                @"
                                INSERT INTO `" + TableName + @"` SET
                                    id = @id,
                                    `tstamp` = NOW(), 
                                    `crdate` = @crdate, 
                                    customer_guid = @customer,
                                    description = @name,
                                    format = @format,
                                    document = @daten",
                                sql))
                            {
                                cmd.Parameters.AddWithValue("@crdate", DateTime.Now);
                                NumberGenerator.NumberScheme name = NumberGenerator.GenerateNewOrder();

                                cmd.Parameters.AddWithValue("@name", DocName);
                                // The part after the last dot, upper-cased: "offer.pdf" gives
                                // "PDF", and a name without a dot, such as "README", gives the
                                // whole name "README".
                                cmd.Parameters.AddWithValue("@format", DocName.Split('.').Last().ToUpper());
                                cmd.Parameters.AddWithValue("@daten", Document);
                                cmd.Parameters.AddWithValue("@customer", Customer == null ? null : ((Guid)Customer).ToByteArray());
                                cmd.Parameters.AddWithValue("@id", newid.ToByteArray());
                                cmd.Prepare();
                                DatabaseQuery(null, cmd);
                                cmd.ExecuteNonQuery();
                                success = true;
                                // Reading the row back places the new record in the cache and
                                // fills CreateDate and Timestamp from what was actually stored.
                                Created = NachId(newid);
                            }
                        }
                        else
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        Manager.Release(sql);
                    }
                }
                catch (Exception ex)
                {
                    Log.Manager.Add("Valnezo.LocalDatabase.Tables.Dokument:Create", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
                    // The dialog is owned by the current form when there is one; choosing Cancel
                    // sets abort and ends the loop.
                    abort = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen des Dokuments.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Dokuments.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }
            } while (!success && !abort);
            // Null if the user cancelled; after a successful insert this is whatever NachId
            // returned for the new id.
            return Created;
        }

        /// <summary>
        /// Writes the bytes into a fixed subfolder of the user's temp directory under the record's
        /// name and returns the full path. For the name "offer.pdf" the result is that folder plus
        /// "offer.pdf"; a null or empty name throws because it resolves to the folder itself.
        /// </summary>
        public String StoreLocally()
        {
            // The folder is created on first use, so later writes can assume it exists.
            string dir = Path.Combine(Path.GetTempPath(),
                                    "Quasimix");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            string baseDir = Path.GetFullPath(dir);
            // GetFileName drops any directory parts of the stored name, so "sub\offer.pdf" becomes
            // "offer.pdf" and the file lands directly inside the folder.
            string filename = Path.GetFullPath(Path.Combine(baseDir,
                                    Path.GetFileName(this.Name ?? "")));
            // The resolved file must sit directly inside the folder; any name that resolves
            // elsewhere, or to the folder itself, is rejected with an exception before anything is
            // written.
            if (!string.Equals(Path.GetDirectoryName(filename), baseDir.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("Ungültiger Dokumentname: " + this.Name);

            // An existing file with the same name is reused only if its content matches the
            // current Daten; otherwise it is overwritten.
            if (!File.Exists(filename) || !File.ReadAllBytes(filename).SequenceEqual(Daten ?? new byte[0]))
            {
                // Writes through the overload below, replacing whatever file was there.
                StoreLocally(filename);
            }
            return filename;
        }

        /// <summary>
        /// Writes the record's bytes to the given path, creating or replacing the file.
        /// </summary>
        public void StoreLocally(string Filename)
        {

            File.WriteAllBytes(Filename, Daten);
        }

        #endregion
    }
}
