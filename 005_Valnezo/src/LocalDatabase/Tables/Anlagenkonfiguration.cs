/*
 * Keeps the `system_configuration` table in a local MySQL database and a remote one in step, and
 * exposes its rows as cached record objects. Loading goes through NachId or Alle to
 * ParseFromResult, which fills a static Cache keyed by Guid and reuses the cached object for an id
 * so every caller holds the same instance. Property setters only raise ChangesMade while
 * TrackChanges is on, and Save writes a row back only when that flag is set. Values turns the rows
 * into named slots of Komponente objects and writes them back through Save or Create. Sync pulls
 * remote deletions first and then swaps newer rows in both directions by comparing `tstamp`
 * values.
 */
using Valnezo.RemoteDatabase;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{

    /// <summary>
    /// One instance stands for one row of `system_configuration`; the constructor is protected, so
    /// callers get instances through the static loaders, which hand out the object held in Cache.
    /// </summary>
    public class Anlagenkonfiguration : DatabaseTable, IDisposable, IRecord
    {
        public const string TableName = "system_configuration";
        private Guid? id;
        private string name;
        private uint count;
        private Guid item1;
        private Guid item2;
        private Guid item3;
        private Guid item4;
        private Guid item5;
        private Guid item6;

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Guards Dispose(bool) so the clearing of fields runs at most once per instance, even when
        /// both Dispose() and the finalizer reach it.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// TrackChanges starts off so the field assignments ParseFromResult makes while filling a
        /// new object do not mark it as changed; ParseFromResult switches tracking on once every
        /// column is read.
        /// </summary>
        protected Anlagenkonfiguration() : base()
        {
            TrackChanges = false;
        }

        /// <summary>
        /// The finalizer passes false, so only the clearing of fields below runs and the empty
        /// managed branch is skipped.
        /// </summary>
        ~Anlagenkonfiguration()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the identifying fields and both change flags. Deleted is kept across the
        /// clearing, so a record removed by Delete still reports Deleted afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (!this.disposed)
            {
                if (disposing)
                {
                    // Verwalteten Arbeitsspeicher freigeben
                }

                // Deleted is cleared for the moment because the Id and Name setters throw
                // RecordDeletedException while it is true; without this, disposing a deleted
                // record would throw before disposed is set.
                bool IsDeleted = Deleted;
                Deleted = false;

                Id = null;
                OriginalId = null;
                Name = null;
                Timestamp = null;

                TrackChanges = false;
                ChangesMade = false;

                disposed = true;
                Deleted = IsDeleted;
            }

        }

        /// <summary>
        /// Primary key of the row. ParseFromResult can give it a new value, while Save and Delete
        /// address the row through OriginalId.
        /// </summary>
        public Guid? Id
        {
            get
            {
                return id;
            }

            set
            {
                // Every setter of this class follows the same pattern: it refuses changes to a
                // record marked deleted, stores the value and raises ChangesMade only while
                // TrackChanges is on, so values loaded from the database never count as edits.
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                id = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// ParseFromResult sets it together with Id. Save and Delete read OriginalId.Value, so
        /// calling them on an object that has not been loaded throws InvalidOperationException from
        /// the Nullable.
        /// </summary>
        protected Guid? OriginalId { get; set; } // Used as Where-value, because our Id (PK) can be changed through sync

        /// <summary>
        /// Filled from `crdate` by ParseFromResult, or DateTime.MinValue when that column cannot be
        /// read; there is no public setter.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                name = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Stored as uint because ParseFromResult reads the `count` column with GetUInt32 and the
        /// sync code copies it the same way.
        /// </summary>
        public uint Count
        {
            get
            {
                return count;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                count = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Item1 to Item6 hold Guids that the Values getter resolves with Komponente.ById; an empty
        /// slot is held as Guid.Empty, both when the column is NULL and when Values is given a null
        /// Komponente.
        /// </summary>
        public Guid Item1
        {
            get
            {
                return item1;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item1 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Guid Item2
        {
            get
            {
                return item2;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item2 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Guid Item3
        {
            get
            {
                return item3;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item3 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Guid Item4
        {
            get
            {
                return item4;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item4 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Guid Item5
        {
            get
            {
                return item5;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item5 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Guid Item6
        {
            get
            {
                return item6;
            }

            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                item6 = value;
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Shared by all loaders and by Sync, keyed by the row id. ParseFromResult locks it while
        /// it adds entries; Delete and Sync remove entries for rows that no longer exist.
        /// </summary>
        protected static Dictionary<Guid, Anlagenkonfiguration> Cache = new Dictionary<Guid, Anlagenkonfiguration>();

        public static Anlagenkonfiguration NachId(Guid id)
        {
            return NachId(id, false);
        }

        /// <summary>
        /// Returns the cached object unless forceReload is set. Otherwise it queries the local
        /// table and parses the first matching row, which also refreshes or adds the Cache entry.
        /// It returns null when no row matches, when no connection is available or when the query
        /// fails, because the error is logged and control falls through.
        /// </summary>
        public static Anlagenkonfiguration NachId(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }

            using (MySqlConnection dbConLock = Manager.NewConnection) {
            if (dbConLock != null)
            {
                using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `system_configuration` WHERE id = @id", dbConLock))
                {
                    // Ids are stored as 16-byte binary values in the byte order of
                    // Guid.ToByteArray, and new Guid(byte[]) reverses it; every query in this
                    // class uses this same form.
                    Query.Parameters.AddWithValue("@id", id.ToByteArray());
                    Manager.DatabaseQuery(null, Query);
                    Query.Prepare();

                    try
                    {
                        using (MySqlDataReader Result = Query.ExecuteReader())
                        {
                            // The loop body returns on the first row, so at most one row is read;
                            // leaving through return still disposes the reader, command and
                            // connection through the using blocks.
                            while (Result.Read())
                            {
                                return ParseFromResult(Result);
                            }
                        }
                    }
                    catch(Exception e)
                    {
                        // Errors only go to Global.Error as a warning, so callers tell failure
                        // from a missing row only by the null result.
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }

            return null;
        }

        public static GuidRecordCollection<Anlagenkonfiguration> Alle()
        {
            return Alle(false);
        }

        /// <summary>
        /// Reads every local row and builds a GuidRecordCollection keyed by id. A row whose id is
        /// already cached keeps the cached object unless forceReload is set, so unsaved edits on
        /// cached objects show through. If the query fails part way, the rows read so far are still
        /// returned.
        /// </summary>
        public static GuidRecordCollection<Anlagenkonfiguration> Alle(bool forceReload)
        {
            GuidRecordCollection<Anlagenkonfiguration> records = new GuidRecordCollection<Anlagenkonfiguration>();

            using (MySqlConnection dbConLock = Manager.NewConnection) {
            if (dbConLock != null)
            {
                using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `system_configuration`", dbConLock))
                {
                    Manager.DatabaseQuery(null, Query);

                    try
                    {
                        using (MySqlDataReader Result = Query.ExecuteReader())
                        {
                            while (Result.Read())
                            {
                                byte[] idBytes = new byte[16];
                                // Only the id column is read here, so Cache can be checked before
                                // deciding whether to parse the whole row.
                                Result.GetBytes(Result.GetOrdinal("id"), 0, idBytes, 0, 16);
                                Guid id = new Guid(idBytes);

                                // Example: with id A cached and forceReload false, A maps to the
                                // existing object; with forceReload true, ParseFromResult fills
                                // the same cached object again from the row, so either way one
                                // object per id is shared.
                                if ((!Cache.ContainsKey(id)) | forceReload) { records.Add(id, ParseFromResult(Result)); } else { records.Add(id, Cache[id]); }
                            }
                        }
                    }
                    catch(Exception e)
                    {
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }

            return records;
        }

        /// <summary>
        /// Counts rows with the given `date` and `name` values. It returns true when the count is
        /// above zero and false when there is none, no connection or a failed query.
        /// </summary>
        public static bool Exists(DateTime date, string name)
        {
            using (MySqlConnection dbConLock = Manager.NewConnection) {
            if (dbConLock != null)
            {
                using (MySqlCommand Query = new MySqlCommand("SELECT COUNT(*) FROM `system_configuration` WHERE `date` = @date AND name = @name", dbConLock))
                {
                    Query.Parameters.AddWithValue("@date", date);
                    Query.Parameters.AddWithValue("@name", name);
                    Manager.DatabaseQuery(null, Query);
                    Query.Prepare();

                    try
                    {
                        // COUNT(*) is returned as a 64-bit value by MySQL, so the result object is
                        // unboxed as long; a cast to int here would throw InvalidCastException.
                        long count = (long)Query.ExecuteScalar();
                        return count > 0;
                    }
                    catch(Exception e)
                    {
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }

            return false;
        }

        /// <summary>
        /// A view of one configuration row in which the slot Guids are resolved to Komponente
        /// objects; it is the value type of the Values dictionary.
        /// </summary>
        public class Item
        {
            public uint Count { get; set; } = 0;
            public Komponente Item1 { get; set; } = null;
            public Komponente Item2 { get; set; } = null;
            public Komponente Item3 { get; set; } = null;
            public Komponente Item4 { get; set; } = null;
            public Komponente Item5 { get; set; } = null;
            public Komponente Item6 { get; set; } = null;
        }

        /// <summary>
        /// The getter always returns the keys silo, bunker and additiv with their defaults and
        /// overlays data from rows whose name is one of those keys. Rows with other names are
        /// skipped, so this property never exposes them.
        /// </summary>
        public static Dictionary<string, Item> Values {
            get {
                var ret = new Dictionary<string, Item>();
                // Defaults apply when no row with that name exists: silo and bunker start with
                // Count 1, additiv with Count 0, and every slot stays null.
                ret.Add("silo", new Item { Count = 1 });
                ret.Add("bunker", new Item { Count = 1 });
                ret.Add("additiv", new Item { Count = 0 });
                // Alle() without forceReload hands back cached objects, so values set on them but
                // not yet saved appear here too.
                foreach(var item in Alle()) {
                    if(ret.ContainsKey(item.Value.Name)) {
                        ret[item.Value.Name].Count = item.Value.Count;
                        // The fields item1 to item6 are read directly instead of through the
                        // properties; the values are the same.
                        ret[item.Value.Name].Item1 = Komponente.ById(item.Value.item1);
                        ret[item.Value.Name].Item2 = Komponente.ById(item.Value.item2);
                        ret[item.Value.Name].Item3 = Komponente.ById(item.Value.item3);
                        ret[item.Value.Name].Item4 = Komponente.ById(item.Value.item4);
                        ret[item.Value.Name].Item5 = Komponente.ById(item.Value.item5);
                        ret[item.Value.Name].Item6 = Komponente.ById(item.Value.item6);
                    }
                }
                return ret;
            }
            // The setter writes each entry back: a name that matches an existing row updates and
            // saves that row, any other name gets a new row through Create. Keys missing from the
            // given dictionary leave their rows as they are.
            set {
                // Maps each name to one record; when two rows share a name, only the first one
                // Alle returns is kept and updated.
                var db = new Dictionary<string, Anlagenkonfiguration>();
                foreach(var item in Alle()) {
                    if(!db.ContainsKey(item.Value.Name))
                        db.Add(item.Value.Name, item.Value);
                }
                foreach(var item in value) {
                    if(db.ContainsKey(item.Key)) {
                        db[item.Key].Count = item.Value.Count;
                        // A null Komponente is stored as Guid.Empty, and a set Komponente must
                        // carry an Id, because .Value is read without a check.
                        db[item.Key].Item1 = item.Value.Item1 == null ? Guid.Empty : item.Value.Item1.Id.Value;
                        db[item.Key].Item2 = item.Value.Item2 == null ? Guid.Empty : item.Value.Item2.Id.Value;
                        db[item.Key].Item3 = item.Value.Item3 == null ? Guid.Empty : item.Value.Item3.Id.Value;
                        db[item.Key].Item4 = item.Value.Item4 == null ? Guid.Empty : item.Value.Item4.Id.Value;
                        db[item.Key].Item5 = item.Value.Item5 == null ? Guid.Empty : item.Value.Item5.Id.Value;
                        db[item.Key].Item6 = item.Value.Item6 == null ? Guid.Empty : item.Value.Item6.Id.Value;
                        // Save writes only if one of the assignments above changed ChangesMade,
                        // which holds because records from ParseFromResult have tracking on.
                        db[item.Key].Save();
                    }
                    else {
                        // Create gets a fresh id from FreeGuid and may open a retry dialog, so a
                        // failed insert here can wait for the user.
                        Create(
                                item.Key,
                                item.Value.Count,
                                item.Value.Item1 == null ? Guid.Empty : item.Value.Item1.Id.Value,
                                item.Value.Item2 == null ? Guid.Empty : item.Value.Item2.Id.Value,
                                item.Value.Item3 == null ? Guid.Empty : item.Value.Item3.Id.Value,
                                item.Value.Item4 == null ? Guid.Empty : item.Value.Item4.Id.Value,
                                item.Value.Item5 == null ? Guid.Empty : item.Value.Item5.Id.Value,
                                item.Value.Item6 == null ? Guid.Empty : item.Value.Item6.Id.Value
                                );
                    }
                }
            }
         
        }

        /// <summary>
        /// Empties the whole local table in one statement and only logs a failure. Cache is left as
        /// it is, so NachId without forceReload can still return objects for rows that TRUNCATE
        /// removed.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection dbConLock = Manager.NewConnection) {
            if (dbConLock != null)
            {
                using (MySqlCommand Query = new MySqlCommand("TRUNCATE `system_configuration`", dbConLock))
                {
                    Manager.DatabaseQuery(null, Query);
                    Query.Prepare();

                    try
                    {
                        Query.ExecuteNonQuery();
                    }
                    catch(Exception e)
                    {
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }
        }

        /// <summary>
        /// Turns the current row of a reader into a record. If the id is cached, that same object
        /// is refilled so every holder sees the new values; if not, a new object is created and
        /// added to Cache. Column reads that fail fall back to defaults one by one; any other
        /// failure is logged and yields null.
        /// </summary>
        protected static Anlagenkonfiguration ParseFromResult(MySqlDataReader result)
        {
            // The lock makes the check-and-add on Cache and the filling of fields one step for
            // callers that also lock Cache.
            lock (Cache)
            {
                try
                {
                    Anlagenkonfiguration item;

                    // ID-Feld muss in fast jedem Modul prüfen, ob Eintrag ggf. schon im Cache vorhanden ist...
                    byte[] idBytes = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, idBytes, 0, 16);
                    Guid id = new Guid(idBytes);

                    // Resetting both flags on a cached object drops any unsaved edit state, so
                    // setters during the refill do not count as edits and a later Save writes only
                    // changes made after this load.
                    if (Cache.ContainsKey(id))
                    {
                        item = Cache[id];
                        item.TrackChanges = false;
                        item.ChangesMade = false;
                    }
                    else
                    {
                        // A new object is put in Cache before its fields are filled, so if a later
                        // step throws, the entry stays in Cache with whatever fields were already
                        // set.
                        item = new Anlagenkonfiguration();
                        Cache.Add(id, item);
                    }

                    // OriginalId is reset to the loaded id too, so Save and Delete target the row
                    // as it now exists.
                    item.OriginalId = item.Id = id;

                    // Each column is read in its own try, so a missing or unreadable column
                    // affects only that property; CreateDate then becomes DateTime.MinValue.
                    try { item.CreateDate = result.GetDateTime("crdate"); } catch { item.CreateDate = DateTime.MinValue; }
                    // GetString throws on a NULL column, so the catch is the path for a NULL name;
                    // the fallback is the text "Anlagenkonfiguration ID#" followed by the Guid,
                    // for example "Anlagenkonfiguration ID#" + the id in its default string form.
                    try { item.Name = result.GetString("name") ?? "Anlagenkonfiguration ID#" + item.Id; } catch { item.Name = "Anlagenkonfiguration ID#" + item.Id; }
                    try { item.Timestamp = result.GetDateTime("tstamp"); } catch { item.Timestamp = null; }

                    // A missing or NULL count becomes 0 instead of failing the whole row.
                    try { item.Count = result.GetUInt32("count"); } catch { item.Count = 0; }
                    // Slot columns may be NULL; NULL becomes Guid.Empty, otherwise the 16 stored
                    // bytes are turned back into a Guid. These assignments go to the fields, not
                    // the setters, so they do not depend on TrackChanges.
                    if (result.IsDBNull(result.GetOrdinal("item1"))) { item.item1 = Guid.Empty; }
                    else
                    {
                        byte[] item1Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item1"), 0, item1Bytes, 0, 16);
                        item.item1 = new Guid(item1Bytes);
                    }

                    if (result.IsDBNull(result.GetOrdinal("item2"))) { item.item2 = Guid.Empty; }
                    else
                    {
                        byte[] item2Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item2"), 0, item2Bytes, 0, 16);
                        item.item2 = new Guid(item2Bytes);
                    }

                    if (result.IsDBNull(result.GetOrdinal("item3"))) { item.item3 = Guid.Empty; }
                    else
                    {
                        byte[] item3Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item3"), 0, item3Bytes, 0, 16);
                        item.item3 = new Guid(item3Bytes);
                    }

                    if (result.IsDBNull(result.GetOrdinal("item4"))) { item.item4 = Guid.Empty; }
                    else
                    {
                        byte[] item4Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item4"), 0, item4Bytes, 0, 16);
                        item.item4 = new Guid(item4Bytes);
                    }

                    if (result.IsDBNull(result.GetOrdinal("item5"))) { item.item5 = Guid.Empty; }
                    else
                    {
                        byte[] item5Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item5"), 0, item5Bytes, 0, 16);
                        item.item5 = new Guid(item5Bytes);
                    }

                    if (result.IsDBNull(result.GetOrdinal("item6"))) { item.item6 = Guid.Empty; }
                    else
                    {
                        byte[] item6Bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("item6"), 0, item6Bytes, 0, 16);
                        item.item6 = new Guid(item6Bytes);
                    }

                    // Tracking is switched on only now, so all assignments above leave ChangesMade
                    // false and later edits through the setters mark the record for Save.
                    item.TrackChanges = true;
                    return item;

                }
                catch(Exception e)
                {
                    Global.Error(
                        null,
                        ErrorLevel.WARNING,
                        "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                        e.Message
                    );
                }

                // Reached only after an error was logged inside the lock; callers such as NachId
                // then pass null on.
                return null;
            }
        }

        /// <summary>
        /// Writes name, count and the six slots of this object to the local row found by OriginalId
        /// and sets `tstamp` to NOW(). That newer timestamp is what makes Sync treat the row as
        /// locally newer and push it to the remote table.
        /// </summary>
        public void Save()
        {
            // Without a change since the last load or save, no connection is opened and nothing is
            // written.
            if (ChangesMade)
            {
                using (MySqlConnection dbConLock = Manager.NewConnection) {
                if (dbConLock != null)
                {
                    using (MySqlCommand Query = new MySqlCommand("UPDATE `system_configuration` SET name = @name, count = @count, item1 = @item1, item2 = @item2, item3 = @item3, item4 = @item4, item5 = @item5, item6 = @item6, tstamp = NOW() WHERE id = @oid", dbConLock))
                    {
                        Query.Parameters.AddWithValue("@name", name);
                        Query.Parameters.AddWithValue("@count", count);
                        Query.Parameters.AddWithValue("@item1", item1.ToByteArray());
                        Query.Parameters.AddWithValue("@item2", item2.ToByteArray());
                        Query.Parameters.AddWithValue("@item3", item3.ToByteArray());
                        Query.Parameters.AddWithValue("@item4", item4.ToByteArray());
                        Query.Parameters.AddWithValue("@item5", item5.ToByteArray());
                        Query.Parameters.AddWithValue("@item6", item6.ToByteArray());
                        // OriginalId instead of Id is used in the WHERE clause, so the UPDATE
                        // still finds the row if Id was changed on this object.
                        Query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, Query);
                        Query.Prepare();

                        try
                        {
                            Query.ExecuteNonQuery();
                            // ChangesMade is cleared only after the UPDATE ran; when it throws,
                            // the error is logged and the flag stays set, so the next Save tries
                            // again.
                            ChangesMade = false;
                        }
                        catch(Exception e)
                        {
                            Global.Error(
                                null,
                                ErrorLevel.WARNING,
                                "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                                e.Message
                            );
                        }
                        }
                    }
                Manager.Release(dbConLock);
                }

            }
        }

        /// <summary>
        /// Removes the record in two steps: the remote row is marked deleted first, and only if
        /// that worked is the local row deleted, the Cache entry dropped and the object disposed.
        /// If the remote step fails or gets no connection, the local row and the object stay as
        /// they are.
        /// </summary>
        public void Delete()
        {
            bool remoteFlagged = false;
            using (MySqlConnection dbConLock = RemoteDatabase.Manager.NewConnection) {
            if (dbConLock != null)
            {
                // The remote row is kept with deleted = 1 instead of being removed, and Sync later
                // uses that flag to delete the row from local databases.
                using (MySqlCommand Query = new MySqlCommand("UPDATE `system_configuration` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE id = @oid", dbConLock))
                {
                    Query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                    Manager.DatabaseQuery(this, Query);
                    Query.Prepare();
                    try
                    {
                        Query.ExecuteNonQuery();
                        // Set only after the remote UPDATE ran without an exception; the local
                        // delete below checks this flag.
                        remoteFlagged = true;
                    }
                    catch(Exception e)
                    {
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der entfernten Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }

            using (MySqlConnection dbConLock = Manager.NewConnection) {
            if (dbConLock != null && remoteFlagged)
            {
                using (MySqlCommand Query = new MySqlCommand("DELETE FROM `system_configuration` WHERE id = @oid", dbConLock))
                {
                    Query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                    Manager.DatabaseQuery(this, Query);
                    Query.Prepare();
                    try
                    {
                        Query.ExecuteNonQuery();

                        // Dropping the Cache entry keeps NachId and Alle from handing out this
                        // object after its row is gone.
                        if (Cache.ContainsKey(OriginalId.Value))
                        {
                            Cache.Remove(OriginalId.Value);
                        }

                        // Deleted is set before Dispose, which keeps the flag while clearing Id,
                        // Name and the other fields, so any later setter call throws
                        // RecordDeletedException.
                        Deleted = true;
                        Dispose();
                    }
                    catch(Exception e)
                    {
                        Global.Error(
                            null,
                            ErrorLevel.WARNING,
                            "Beim Abfragen der lokalen Datenbank trat ein Fehler auf",
                            e.Message
                        );
                    }
                    }
                }
            Manager.Release(dbConLock);
            }
        }

        /// <summary>
        /// NachId with forceReload refills the cached object for this id through ParseFromResult;
        /// when this instance is that cached object, it is updated in place, and its unsaved
        /// changes are dropped. The return value is not used, and nothing happens when OriginalId
        /// is null.
        /// </summary>
        public void Reload()
        {
            if (OriginalId.HasValue)
            {
                NachId(OriginalId.Value, true);
            }
        }

        /// <summary>
        /// Static guard against a second Sync starting while one is still running; it is set
        /// together with Manager.Syncing and cleared at the end of Sync.
        /// </summary>
        public static bool Syncing = false;

        /// <summary>
        /// Runs in this order: delete local rows that are flagged deleted remotely, read `id` and
        /// `tstamp` from both sides, sort ids into insert and update sets by comparing timestamps,
        /// copy remote rows that are new or newer into the local table, then copy local rows that
        /// are new or newer to the remote table. Rows with equal timestamps on both sides are left
        /// alone. Success or the error text is stored in Global.SyncResult.
        /// </summary>
        public static void Sync()
        {
            // Sync does nothing while it is already running or while Manager.PauseSync is set; it
            // returns without touching the progress form.
            if (Syncing || Manager.PauseSync) return;
            Syncing = Manager.Syncing = true;

            Global.ProgressForm.ProgressCallback("Anlagenkonfiguratione sync", 0, 0, false);

            try
            {
                using (MySqlConnection dbConLock = Manager.NewConnection) {
                using (MySqlConnection dbConLockRemote = RemoteDatabase.Manager.NewConnection) {
                    // Maps each id to its `tstamp` on the local side (all rows) and the remote
                    // side (rows with deleted = 0); the sorting step compares these two maps.
                    Dictionary<Guid, DateTime> localTimestampsWhole = new Dictionary<Guid, DateTime>();
                    Dictionary<Guid, DateTime> remoteTimestampsWhole = new Dictionary<Guid, DateTime>();
                    // The key is a SQL parameter name such as "@id1" and the value is the 16 id
                    // bytes; the keys are joined into the IN lists of the batch queries, so the
                    // names and the bound parameters always match.
                    Dictionary<string, byte[]> insertLocal = new Dictionary<string, byte[]>();
                    Dictionary<string, byte[]> insertRemote = new Dictionary<string, byte[]>();
                    // updateLocal holds ids that are newer locally and go to the remote side;
                    // updateRemote holds ids that are newer remotely and come to the local side.
                    List<Guid> updateLocal = new List<Guid>();
                    List<Guid> updateRemote = new List<Guid>();
                    Dictionary<string, byte[]> deleteLocal = new Dictionary<string, byte[]>();
                    // dataInsertLocal gathers every id whose remote row is to be written locally,
                    // dataInsertRemote every id whose local row is to be written remotely; new and
                    // updated ids share one list each, renumbered from @id1.
                    Dictionary<string, byte[]> dataInsertLocal = new Dictionary<string, byte[]>();
                    Dictionary<string, byte[]> dataInsertRemote = new Dictionary<string, byte[]>();
                    
                    Guid id;

                    int index;

                    uint max;
                    uint step;

                    // Datensätze zum löschen vorbereiten...
                    using (MySqlCommand queryDeletedRemote = new MySqlCommand("SELECT `id` FROM `system_configuration` WHERE deleted = 1", dbConLockRemote))
                    {
                        // Reads the ids of all remote rows flagged deleted, numbering them @id1,
                        // @id2 and so on; three such rows give the keys @id1, @id2 and @id3.
                        using (MySqlDataReader resultDeletedRemote = queryDeletedRemote.ExecuteReader())
                        {
                            index = 0;
                            while (resultDeletedRemote.Read())
                            {
                                index++;
                                byte[] idBytes = new byte[16];
                                resultDeletedRemote.GetBytes(resultDeletedRemote.GetOrdinal("id"), 0, idBytes, 0, 16);
                                deleteLocal.Add("@id" + index, idBytes);
                            }

                            resultDeletedRemote.Close();
                        }
                    }

                    // Datensätze zum löschen verarbeiten...
                    if (deleteLocal.Count > 0)
                    {
                        // One DELETE removes all of these ids at once, for example "DELETE ...
                        // WHERE id IN (@id1,@id2,@id3)"; ids that do not exist locally are simply
                        // not matched.
                        using (MySqlCommand queryRecordsDeleteLocal = new MySqlCommand("DELETE FROM `system_configuration` WHERE id IN (" + string.Join(",", deleteLocal.Keys.Select(x => x).ToArray()) + ")", dbConLock)) {
                        foreach (KeyValuePair<string, byte[]> item in deleteLocal) {
                            queryRecordsDeleteLocal.Parameters.AddWithValue(item.Key, item.Value);
                        }

                        Manager.DatabaseQuery(null, queryRecordsDeleteLocal);
                        queryRecordsDeleteLocal.Prepare();
                        queryRecordsDeleteLocal.ExecuteNonQuery();
                        // The matching Cache entries are removed as well, so no loader returns
                        // objects for rows that were just deleted.
                        foreach (byte[] deletedIdBytes in deleteLocal.Values) {
                            Cache.Remove(new Guid(deletedIdBytes));
                        }
                        }
                    }

                    // Timestamps holen...
                    using (MySqlCommand queryTimestampsLocal = new MySqlCommand("SELECT `id`, `tstamp` FROM `system_configuration`", dbConLock))
                    {
                        // Local rows are read without a deleted filter; since remote deletions
                        // were applied just above, rows flagged deleted remotely are no longer in
                        // this map.
                        using (MySqlDataReader resultTimestampsLocal = queryTimestampsLocal.ExecuteReader())
                        {
                            while (resultTimestampsLocal.Read())
                            {

                                byte[] idBytes = new byte[16];
                                resultTimestampsLocal.GetBytes(resultTimestampsLocal.GetOrdinal("id"), 0, idBytes, 0, 16);
                                id = new Guid(idBytes);

                                // GetDateTime throws for a NULL `tstamp`, and that exception ends
                                // the whole sync through the outer catch.
                                localTimestampsWhole.Add(id, resultTimestampsLocal.GetDateTime("tstamp"));
                            }

                            resultTimestampsLocal.Close();
                        }
                    }

                    // Remote rows flagged deleted are left out here, so they are never copied to
                    // the local table or compared.
                    using (MySqlCommand queryTimestampsRemote = new MySqlCommand("SELECT `id`, `tstamp` FROM `system_configuration` WHERE deleted = 0", dbConLockRemote))
                    {
                        using (MySqlDataReader resultTimestampsRemote = queryTimestampsRemote.ExecuteReader())
                        {
                            while (resultTimestampsRemote.Read())
                            {
                                byte[] idBytes = new byte[16];
                                resultTimestampsRemote.GetBytes(resultTimestampsRemote.GetOrdinal("id"), 0, idBytes, 0, 16);
                                id = new Guid(idBytes);

                                remoteTimestampsWhole.Add(id, resultTimestampsRemote.GetDateTime("tstamp"));
                            }

                            resultTimestampsRemote.Close();
                        }
                    }

                    // Datensätze sortieren
                    index = 0;
                    // The loop variable named remoteId actually walks the local ids. Example:
                    // local A 10:00, B 10:05, C; remote A 10:00, B 10:00, D. C exists only locally
                    // and goes to insertLocal as @id1, B is newer locally and goes to updateLocal,
                    // and A has equal timestamps and is skipped.
                    foreach (Guid remoteId in localTimestampsWhole.Keys)
                    {
                        // An id missing from the remote map is new on the local side and gets
                        // inserted remotely later; the name insertLocal follows where the row
                        // comes from, not where it is written.
                        if (!remoteTimestampsWhole.ContainsKey(remoteId))
                        {
                            // Datensatz existiert nicht auf remote -> zu erstellendem Datensatz hinzufügen
                            index++;
                            insertLocal.Add("@id" + index, remoteId.ToByteArray());
                        }
                        else if (remoteTimestampsWhole[remoteId] < localTimestampsWhole[remoteId])
                        {
                            // Datensatz ist lokal neuer -> global aktualisieren
                            updateLocal.Add(remoteId);
                        }
                        else if (remoteTimestampsWhole[remoteId] > localTimestampsWhole[remoteId])
                        {
                            // Datensatz ist global neuer -> lokal aktualisieren
                            updateRemote.Add(remoteId);
                        }
                    }

                    // Continuing the example, D exists only remotely and goes to insertRemote as
                    // @id1, to be inserted into the local table.
                    index = 0;
                    foreach (Guid localId in remoteTimestampsWhole.Keys)
                    {
                        if (!localTimestampsWhole.ContainsKey(localId))
                        {
                            index++;
                            insertRemote.Add("@id" + index, localId.ToByteArray());
                        }
                    }

                    // The counter keeps running from the new ids into the updated ids so every key
                    // in the combined list is unique; in the example dataInsertLocal is {@id1: D}
                    // and, after the reset below, dataInsertRemote is {@id1: C, @id2: B}.
                    int i = 0;

                    foreach (KeyValuePair<string, byte[]> s in insertRemote)
                    {
                        i++;
                        dataInsertLocal.Add("@id" + i, s.Value);
                    }

                    foreach (Guid g in updateRemote)
                    {
                        i++;
                        dataInsertLocal.Add("@id" + i, g.ToByteArray());
                    }

                    i = 0;
                    foreach (KeyValuePair<string, byte[]> s in insertLocal)
                    {
                        i++;
                        dataInsertRemote.Add("@id" + i, s.Value);
                    }

                    foreach (Guid g in updateLocal)
                    {
                        i++;
                        dataInsertRemote.Add("@id" + i, g.ToByteArray());
                    }

                    // Steps vorbereiten
                    max = (uint)(dataInsertLocal.Count + dataInsertRemote.Count);
                    // max counts all rows to be written in both directions, three in the example,
                    // and step goes up once per row written below, so the progress form runs from
                    // 0 to max.
                    step = 0;

                    Global.ProgressForm.ProgressCallback("Anlagenkonfiguratione sync", max, step, false);

                    // Datensätze verarbeiten...

                    // Datensätze an lokal DB senden...
                    if (dataInsertLocal.Count > 0)
                    {
                        // The rows are read from the remote connection and written over the local
                        // one. A MySQL connection can have only one open reader, so the writes
                        // inside the read loop need a second connection.
                        using (MySqlCommand queryRecordsInsertLocal = new MySqlCommand("SELECT `system_configuration`.* FROM `system_configuration` WHERE id IN (" + string.Join(",", dataInsertLocal.Keys.Select(x => x).ToArray()) + ")", dbConLockRemote)) {
                        foreach (KeyValuePair<string, byte[]> item in dataInsertLocal)
                        {
                            queryRecordsInsertLocal.Parameters.AddWithValue(item.Key, item.Value);
                        }

                        Manager.DatabaseQuery(null, queryRecordsInsertLocal);

                        using (MySqlDataReader resultRecordsInsertLocal = queryRecordsInsertLocal.ExecuteReader())
                        {
                            while (resultRecordsInsertLocal.Read())
                            {
                                byte[] idBytes = new byte[16];
                                resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("id"), 0, idBytes, 0, 16);
                                id = new Guid(idBytes);

                                // A row counts as new when its id is in insertRemote; that chooses
                                // INSERT, and otherwise an UPDATE of the existing local row with
                                // the same id.
                                bool isNew = false;
                                foreach (byte[] idBytesTi in insertRemote.Values)
                                {
                                    if (ByteArrayCompare(idBytes, idBytesTi))
                                    {
                                        isNew = true;
                                        break;
                                    }
                                }

                                // Both statements copy crdate and tstamp from the source row, so
                                // after the write both sides hold the same timestamp and the next
                                // Sync skips this row.
                                using (MySqlCommand queryRecordLocal = new MySqlCommand((isNew
                                    ? "INSERT INTO `system_configuration` SET name = @name,count = @count, item1 = @item1, item2 = @item2, item3 = @item3, item4 = @item4, item5 = @item5, item6 = @item6, tstamp = @tstamp, `crdate`=@crdate, id = @id"
                                    : "UPDATE `system_configuration` SET name = @name,count = @count, item1 = @item1, item2 = @item2, item3 = @item3, item4 = @item4, item5 = @item5, item6 = @item6, `crdate`=@crdate,tstamp = @tstamp WHERE id = @id"), dbConLock))
                                {
                                    step++;
                                    Global.ProgressForm.ProgressCallback("Anlagenkonfiguratione sync", max, step, false);

                                    queryRecordLocal.Parameters.AddWithValue("@id", idBytes);
                                    queryRecordLocal.Parameters.AddWithValue("@crdate", resultRecordsInsertLocal.GetDateTime("crdate"));
                                    queryRecordLocal.Parameters.AddWithValue("@tstamp", resultRecordsInsertLocal.GetDateTime("tstamp"));
                                    queryRecordLocal.Parameters.AddWithValue("@name", resultRecordsInsertLocal.GetString("name"));
                                    queryRecordLocal.Parameters.AddWithValue("@count", resultRecordsInsertLocal.GetUInt32("count"));
                                    // A NULL slot is bound as a null parameter and the other slots
                                    // as their 16 raw bytes, so the value is copied as stored,
                                    // without going through a Guid.
                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item1"))) { queryRecordLocal.Parameters.AddWithValue("@item1", null); }
                                    else
                                    {
                                        byte[] item1Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item1"), 0, item1Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item1", item1Bytes);
                                    }

                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item2"))) { queryRecordLocal.Parameters.AddWithValue("@item2", null); }
                                    else
                                    {
                                        byte[] item2Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item2"), 0, item2Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item2", item2Bytes);
                                    }

                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item3"))) { queryRecordLocal.Parameters.AddWithValue("@item3", null); }
                                    else
                                    {
                                        byte[] item3Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item3"), 0, item3Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item3", item3Bytes);
                                    }

                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item4"))) { queryRecordLocal.Parameters.AddWithValue("@item4", null); }
                                    else
                                    {
                                        byte[] item4Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item4"), 0, item4Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item4", item4Bytes);
                                    }

                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item5"))) { queryRecordLocal.Parameters.AddWithValue("@item5", null); }
                                    else
                                    {
                                        byte[] item5Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item5"), 0, item5Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item5", item5Bytes);
                                    }

                                    if (resultRecordsInsertLocal.IsDBNull(resultRecordsInsertLocal.GetOrdinal("item6"))) { queryRecordLocal.Parameters.AddWithValue("@item6", null); }
                                    else
                                    {
                                        byte[] item6Bytes = new byte[16];
                                        resultRecordsInsertLocal.GetBytes(resultRecordsInsertLocal.GetOrdinal("item6"), 0, item6Bytes, 0, 16);
                                        queryRecordLocal.Parameters.AddWithValue("@item6", item6Bytes);
                                    }

                                    Manager.DatabaseQuery(null, queryRecordLocal);
                                    queryRecordLocal.Prepare();
                                    queryRecordLocal.ExecuteNonQuery();

                                    // Reloading through NachId with forceReload refreshes or adds
                                    // the Cache object for this id, so objects already handed out
                                    // see the pulled values.
                                    NachId(id, true);
                                }
                            }

                            resultRecordsInsertLocal.Close();
                            }
                        }
                    }

                    // Datensätze an entfernte DB senden...
                    if (dataInsertRemote.Count > 0)
                    {
                        // The same batch read as above in the other direction: local rows are read
                        // through the local connection and written to the remote table through the
                        // remote one.
                        using (MySqlCommand queryRecordsInsertRemote = new MySqlCommand("SELECT `system_configuration`.* FROM `system_configuration` WHERE id IN (" + string.Join(",", dataInsertRemote.Keys.Select(x => x.ToString()).ToArray()) + ")", dbConLock)) {
                        foreach (KeyValuePair<string, byte[]> item in dataInsertRemote)
                        {
                            queryRecordsInsertRemote.Parameters.AddWithValue(item.Key, item.Value);
                        }

                        Manager.DatabaseQuery(null, queryRecordsInsertRemote);
                        queryRecordsInsertRemote.Prepare();

                        using (MySqlDataReader resultRecordsInsertRemote = queryRecordsInsertRemote.ExecuteReader())
                        {
                            while (resultRecordsInsertRemote.Read())
                            {
                                byte[] idBytes = new byte[16];
                                resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("id"), 0, idBytes, 0, 16);
                                id = new Guid(idBytes);

                                // Here a row is new when its id is in insertLocal, meaning it does
                                // not exist remotely yet and must be inserted there.
                                bool isNew = false;
                                foreach (byte[] idBytesTi in insertLocal.Values)
                                {
                                    if (ByteArrayCompare(idBytes, idBytesTi))
                                    {
                                        isNew = true;
                                        break;
                                    }
                                }

                                // The remote write copies crdate and tstamp as they are and does
                                // not set the deleted column; Cache is not touched, because the
                                // local rows did not change.
                                using (MySqlCommand queryRecordRemote = new MySqlCommand((isNew
                                    ? "INSERT INTO `system_configuration` SET name = @name,count = @count, item1 = @item1, item2 = @item2, item3 = @item3, item4 = @item4, item5 = @item5, item6 = @item6, `crdate`=@crdate,tstamp = @tstamp, id = @id"
                                    : "UPDATE `system_configuration` SET name = @name,count = @count, item1 = @item1, item2 = @item2, item3 = @item3, item4 = @item4, item5 = @item5, item6 = @item6, `crdate`=@crdate,tstamp = @tstamp WHERE    id = @id"), dbConLockRemote))
                                {
                                    step++;
                                    Global.ProgressForm.ProgressCallback("Anlagenkonfiguratione sync", max, step, false);

                                    queryRecordRemote.Parameters.AddWithValue("@id", idBytes);
                                    queryRecordRemote.Parameters.AddWithValue("@crdate", resultRecordsInsertRemote.GetDateTime("crdate"));
                                    queryRecordRemote.Parameters.AddWithValue("@tstamp", resultRecordsInsertRemote.GetDateTime("tstamp"));
                                    queryRecordRemote.Parameters.AddWithValue("@name", resultRecordsInsertRemote.GetString("name"));
                                    queryRecordRemote.Parameters.AddWithValue("@count", resultRecordsInsertRemote.GetUInt32("count"));
                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item1"))) { queryRecordRemote.Parameters.AddWithValue("@item1", null); }
                                    else
                                    {
                                        byte[] item1Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item1"), 0, item1Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item1", item1Bytes);
                                    }

                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item2"))) { queryRecordRemote.Parameters.AddWithValue("@item2", null); }
                                    else
                                    {
                                        byte[] item2Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item2"), 0, item2Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item2", item2Bytes);
                                    }

                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item3"))) { queryRecordRemote.Parameters.AddWithValue("@item3", null); }
                                    else
                                    {
                                        byte[] item3Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item3"), 0, item3Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item3", item3Bytes);
                                    }

                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item4"))) { queryRecordRemote.Parameters.AddWithValue("@item4", null); }
                                    else
                                    {
                                        byte[] item4Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item4"), 0, item4Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item4", item4Bytes);
                                    }

                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item5"))) { queryRecordRemote.Parameters.AddWithValue("@item5", null); }
                                    else
                                    {
                                        byte[] item5Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item5"), 0, item5Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item5", item5Bytes);
                                    }

                                    if (resultRecordsInsertRemote.IsDBNull(resultRecordsInsertRemote.GetOrdinal("item6"))) { queryRecordRemote.Parameters.AddWithValue("@item6", null); }
                                    else
                                    {
                                        byte[] item6Bytes = new byte[16];
                                        resultRecordsInsertRemote.GetBytes(resultRecordsInsertRemote.GetOrdinal("item6"), 0, item6Bytes, 0, 16);
                                        queryRecordRemote.Parameters.AddWithValue("@item6", item6Bytes);
                                    }

                                    Manager.DatabaseQuery(null, queryRecordRemote);
                                    queryRecordRemote.Prepare();
                                    queryRecordRemote.ExecuteNonQuery();
                                }
                            }

                            resultRecordsInsertRemote.Close();
                            }
                        }
                    }
                }
                }

                // Reached only when every step above finished without an exception; the empty
                // message marks the success.
                Global.SyncResult.Anlagenkonfiguation = true;
                Global.SyncResult.AnlagenkonfiguationMessage = "";
            }
            catch (Exception e)
            {
                // Any exception from either connection or from a single row ends the whole sync
                // here; rows already written stay written, and the error text and a warning log
                // entry record what happened.
                Global.SyncResult.Anlagenkonfiguation = false;
                Global.SyncResult.AnlagenkonfiguationMessage = e.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.Anlagenkonfiguration:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }

            // The catch above handles every Exception, so both Syncing flags are cleared on
            // success and on failure and the next Sync can start.
            Syncing = Manager.Syncing = false;
        }

        /// <summary>
        /// Draws random Guids until the local table has no row with that id; the first free one is
        /// returned. Each pass runs one COUNT query, and because the loop only ends on a count of
        /// 0, a failing query lets the exception escape to the caller.
        /// </summary>
        public static Guid FreeGuid {
            get {
                Guid newId;
                using (MySqlConnection dbConLock = Manager.NewConnection) {
                    while (true) {
                        newId = Guid.NewGuid();

                        using (MySqlCommand Query = new MySqlCommand("SELECT COUNT(*) FROM `system_configuration` WHERE `id` = @id", dbConLock))
                        {
                            Query.Parameters.AddWithValue("@id", newId.ToByteArray());
                            Query.Prepare();
                            Manager.DatabaseQuery(null, Query);
                            // COUNT(*) comes back as a 64-bit value, hence the cast to long before
                            // comparing with 0.
                            if (((long)Query.ExecuteScalar()) == 0) {
                                break;
                            }
                        }
                    }
                }

                return newId;
            }
        }

        /// <summary>
        /// Inserts a new local row with an id from FreeGuid and `crdate` = NOW(). When the insert
        /// fails, a Retry/Cancel dialog asks whether to try again, owned by Global.CurrentForm when
        /// there is one, and the loop repeats until it succeeds or the user cancels. It returns
        /// true on success and false only after Cancel.
        /// </summary>
        public static bool Create(string Name, uint Count, Guid Item1, Guid Item2, Guid Item3, Guid Item4, Guid Item5, Guid Item6)
        {
            // Example: the first attempt throws and the user picks Retry, so both flags stay false
            // and the loop runs again; the second attempt succeeds, success becomes true and the
            // method returns true.
            bool success = false;
            bool tryAgainCancelled = false;

            do
            {
                try
                {
                    using (MySqlConnection dbConLock = Manager.NewConnection) {
                    if (dbConLock != null)
                    {
                        using (MySqlCommand Query = new MySqlCommand("INSERT INTO `system_configuration` SET `name` = @name, `count` = @count, `item1` = @item1, `item2` = @item2, `item3` = @item3, `item4` = @item4, `item5` = @item5, `item6` = @item6, `id` = @id, `crdate` = NOW()", dbConLock))
                        {
                            // FreeGuid opens its own connection, so the free id is checked apart
                            // from the connection that then inserts the row.
                            Query.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
                            Query.Parameters.AddWithValue("@name", Name);
                            Query.Parameters.AddWithValue("@count", Count);
                            Query.Parameters.AddWithValue("@item1", Item1.ToByteArray());
                            Query.Parameters.AddWithValue("@item2", Item2.ToByteArray());
                            Query.Parameters.AddWithValue("@item3", Item3.ToByteArray());
                            Query.Parameters.AddWithValue("@item4", Item4.ToByteArray());
                            Query.Parameters.AddWithValue("@item5", Item5.ToByteArray());
                            Query.Parameters.AddWithValue("@item6", Item6.ToByteArray());
                            Query.Prepare();
                            Manager.DatabaseQuery(null, Query);
                            Query.ExecuteNonQuery();

                            success = true;
                        }
                    }
                    else
                    {
                        // A missing connection is turned into an exception so it goes through the
                        // same retry dialog as a failed INSERT.
                        throw new Exception("Keine Verbindung zur lokalen Datenbank verfügbar");
                    }
                    Manager.Release(dbConLock);
                    }
                }
                catch
                {
                    tryAgainCancelled = Global.CurrentForm == null
                        ? MessageBox.Show("Fehler beim anlegen der Konfiguration.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel
                        : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Konfiguration.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
                }
            }
            while (!success && !tryAgainCancelled);

            // Since the loop ends only on success or on Cancel, tryAgainCancelled alone decides
            // the result: Cancel gives false, otherwise the insert went through and the result is
            // true.
            return tryAgainCancelled ? false : true;
        }
    }
}
