/*
 * Keeps an in-memory cache of customer–discount link records read from a local MySQL table and
 * synchronises that table with a remote copy. ById and All read rows, and ParseFromResult turns
 * each row into the single cached instance for its Guid, refreshing it in place. Property setters
 * set ChangesMade while tracking is on, and Save writes the record back only when that flag is
 * set. Delete first marks the row deleted remotely and removes it locally only if that worked.
 * Sync later purges remote-deleted ids locally and copies newer or missing rows in each direction
 * by comparing tstamp values.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance stands for one row; instances come only from ParseFromResult, so each Guid maps
    /// to at most one live object, shared through Cache.
    /// </summary>
    public class RabattsatzKunde : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Shared by every caller and keyed by row id, so two ById calls for the same id return the
        /// same object, and a reload updates it for everyone who holds it.
        /// </summary>
        protected static Dictionary<Guid, RabattsatzKunde> Cache = new Dictionary<Guid, RabattsatzKunde>();
        public const string TableName = "discounts_customer";
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;
        /// <summary>
        /// Re-entrance guard for Sync; while it is true, a second Sync call returns at once.
        /// </summary>
        public static bool Syncing = false;
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the identity and tracking state so that a disposed object no longer points at a
        /// row.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(!disposed)
            {
                if(disposing)
                {

                }
                // The Id setter throws while Deleted is true, so the flag is lowered here to let
                // Id be nulled, then put back afterwards; after Delete the object therefore stays
                // marked deleted with a null Id.
                bool oldDeleted = Deleted;
                Deleted = false;
                Id = null;
                OriginalId = null;
                Timestamp = null;
                TrackChanges = false;
                ChangesMade = false;
                this.disposed = true;
                Deleted = oldDeleted;
            }
        }

        private bool disposed = false;

        /// <summary>
        /// Tracking starts off, so the values ParseFromResult assigns while filling a new object
        /// are not counted as user changes.
        /// </summary>
        protected RabattsatzKunde()
        {
            TrackChanges = false;
        }

        /// <summary>
        /// Runs the same reset as Dispose, but with disposing false.
        /// </summary>
        ~RabattsatzKunde()
        {
            Dispose(disposing: false);
        }

        #region Properties
        private Guid? id = null;
        /// <summary>
        /// Every setter follows the same pattern: it refuses changes to a record marked deleted,
        /// and while TrackChanges is on it flags the object so that Save will write it.
        /// </summary>
        public Guid? Id
        {
            get => id;
            set
            {
                if(Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if(TrackChanges) ChangesMade = true;
            }
        }
        /// <summary>
        /// The id the row was loaded under; Reload uses it rather than Id, so a changed Id does not
        /// redirect the reload.
        /// </summary>
        protected Guid? OriginalId { get; set; }
        public DateTime? CreateDate { get; private set; }

        private Guid? kunde = null;
        public Guid? Kunde
        {
            get => kunde;
            set
            {
                if(Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                kunde = value;
                if(TrackChanges) ChangesMade = true;
            }
        }
        private Guid? rabatt = null;
        public Guid? Rabatt
        {
            get => rabatt;
            set
            {
                if(Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                rabatt = value;
                if(TrackChanges) ChangesMade = true;
            }
        }
        #endregion Properties

        #region Static functions
        /// <summary>
        /// Gets a RabattsatzKunde object by the given id. If allready cached, the cached object will be returned.
        /// </summary>
        /// <param name="id">The id of the RabattsatzKunde</param>
        /// <returns></returns>
        public static RabattsatzKunde ById(Guid id)
        {
            // Uses the cache when possible; use the two-argument overload to force a database
            // read.
            return ById(id, false);
        }

        /// <summary>
        /// Gets a RabattsatzKunde object by the given id. If allready cached, the cached object will be returned.
        /// </summary>
        /// <param name="id">The id of the RabattsatzKunde</param>
        /// <param name="forceReload">If set, the cache will be reloaded.</param>
        /// <returns></returns>
        public static RabattsatzKunde ById(Guid id, bool forceReload)
        {
            // On a cache hit no query is made, so values changed in the database since loading are
            // not seen until a forced reload or a Sync pull.
            if(Cache.ContainsKey(id) && !forceReload) return Cache[id];
            using(MySqlConnection mysql = Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE id = @id", mysql))
                    {
                        // Ids are stored as 16-byte binary values in the layout of
                        // Guid.ToByteArray, which new Guid(byte[]) reverses, so the same
                        // conversion is used both for writing and for reading.
                        mysqlCommand.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            using(MySqlDataReader mysqlld = mysqlCommand.ExecuteReader())
                            {
                                while(mysqlld.Read())
                                {
                                    // Only the first matching row is used; ParseFromResult
                                    // refreshes the cached object if there is one, so a forced
                                    // reload updates existing references instead of creating a
                                    // second object.
                                    return ParseFromResult(mysqlld);
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
            // Reached when there is no connection, no row matches or the query failed; callers get
            // null in all three cases.
            return null;
        }

        /// <summary>
        /// Gets a RabattsatzKundees collection with all RabattsatzKundees.
        /// </summary>
        /// <returns></returns>
        public static GuidRecordCollection<RabattsatzKunde> All()
        {
            return All(false);
        }

        /// <summary>
        /// Gets a RabattsatzKundees collection with all RabattsatzKundees.
        /// </summary>
        public static GuidRecordCollection<RabattsatzKunde> All(bool forceReload)
        {
            GuidRecordCollection<RabattsatzKunde> collection = new GuidRecordCollection<RabattsatzKunde>();
            using(MySqlConnection mysql = Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT * FROM `" + TableName + "` ORDER BY name ASC", mysql))
                    {
                        Manager.DatabaseQuery(null, mysqlCommand);
                        try
                        {
                            using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                            {
                                while(mysqldr.Read())
                                {
                                    // Each row's id is decoded first so that an already cached
                                    // object can be reused without parsing the row again.
                                    byte[] byteGuid = new byte[16];
                                    mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteGuid, 0, 16);
                                    Guid guid = new Guid(byteGuid);
                                    // A cached object is added as it stands; its values are not
                                    // refreshed from this row.
                                    if(!Cache.ContainsKey(guid))
                                    {
                                        collection.Add(guid, ParseFromResult(mysqldr));
                                    }
                                    else
                                    {
                                        collection.Add(guid, Cache[guid]);
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
            return collection;
        }

        /// <summary>
        /// Removes all RabattsatzKundees from the system.
        /// USE WITH CAUTION!!
        /// </summary>
        public static void Purge()
        {
            // Removes every row from the local table only; Cache is left as it is.
            using(MySqlConnection mysql = Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("TRUNCATE `" + TableName + "`", mysql))
                    {
                        Manager.DatabaseQuery(null, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            mysqlCommand.ExecuteNonQuery();
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
        }
        #endregion

        #region Edge events
        /// <summary>
        /// Builds or refreshes the record for the current reader row and registers it in Cache. The
        /// lock only covers this method and the Sync purge; other Cache accesses are not locked. It
        /// returns null if the id cannot be read.
        /// </summary>
        protected static RabattsatzKunde ParseFromResult(MySqlDataReader result)
        {
            // Both the lookup and the insert into Cache happen under the lock, so two concurrent
            // parses of one id cannot add two objects.
            lock(Cache)
            {
                try
                {
                    RabattsatzKunde RabattsatzKunde;
                    byte[] byteGuid = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, byteGuid, 0, 16);
                    Guid guid = new Guid(byteGuid);
                    // For an existing object, tracking is switched off before the fields are
                    // overwritten, so refreshing from the database leaves ChangesMade false.
                    if(Cache.ContainsKey(guid))
                    {
                        RabattsatzKunde = Cache[guid];
                        RabattsatzKunde.TrackChanges = false;
                        RabattsatzKunde.ChangesMade = false;
                    }
                    else
                    {
                        RabattsatzKunde = new RabattsatzKunde();
                        Cache.Add(guid, RabattsatzKunde);
                    }
                    // OriginalId is reset to the database id, so an unsaved Id change is discarded
                    // by a reload.
                    RabattsatzKunde.Id = guid;
                    RabattsatzKunde.OriginalId = guid;

                    // The byte buffer is reused for each column; a NULL or unreadable column falls
                    // to the catch, so for example a row without a customer gives Kunde =
                    // Guid.Empty rather than null.
                    try
                    {
                        result.GetBytes(result.GetOrdinal("customer_guid"), 0, byteGuid, 0, 16);
                        RabattsatzKunde.Kunde = new Guid(byteGuid);
                    }
                    catch
                    {
                        RabattsatzKunde.Kunde = Guid.Empty;
                    }

                    try
                    {
                        result.GetBytes(result.GetOrdinal("discounts_guid"), 0, byteGuid, 0, 16);
                        RabattsatzKunde.Rabatt = new Guid(byteGuid);
                    }
                    catch
                    {
                        RabattsatzKunde.Rabatt = Guid.Empty;
                    }

                    // Missing dates get different fallbacks: CreateDate becomes DateTime.MinValue,
                    // while Timestamp becomes null.
                    try
                    {
                        RabattsatzKunde.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        RabattsatzKunde.CreateDate = DateTime.MinValue;
                    }

                    try
                    {
                        RabattsatzKunde.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        RabattsatzKunde.Timestamp = null;
                    }

                    // Tracking is switched on only after every field is set, so changes made after
                    // loading are what mark the record for Save.
                    RabattsatzKunde.TrackChanges = true;
                    return RabattsatzKunde;
                }
                catch(Exception ex)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                }
                return null;
            }
        }
        #endregion Edge events

        #region Database interaction
        /// <summary>
        /// Writes all changes into the local database.
        /// </summary>
        public void Save()
        {
            // Without a tracked change nothing is sent, so calling Save on an unchanged or freshly
            // loaded record costs no query.
            if(ChangesMade)
            {
                using(MySqlConnection mysql = Manager.NewConnection)
                {
                    if(mysql != null)
                    {
                        using(MySqlCommand mysqlCommand = new MySqlCommand(
                            "UPDATE `" + TableName + "` SET customer_guid = @customer_guid, discounts_guid = @discounts_guid, tstamp = NOW() WHERE id = @id", mysql))
                        {
                            // Id, Kunde and Rabatt must all have values: reading .Value on a null
                            // one throws here, before the try block, and the exception reaches the
                            // caller.
                            mysqlCommand.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
                            mysqlCommand.Parameters.AddWithValue("@customer_guid", kunde.Value.ToByteArray());
                            mysqlCommand.Parameters.AddWithValue("@discounts_guid", rabatt.Value.ToByteArray());
                            Manager.DatabaseQuery(this, mysqlCommand);
                            mysqlCommand.Prepare();
                            try
                            {
                                mysqlCommand.ExecuteNonQuery();
                                // The flag is cleared only after the UPDATE succeeds, so after a
                                // failed write the record stays dirty and a later Save tries
                                // again.
                                ChangesMade = false;
                            }
                            catch(Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }
                    Manager.Release(mysql);
                }
            }
        }

        /// <summary>
        /// Delete this RabattsatzKunde from database
        /// </summary>
        public void Delete()
        {
            // Deletion runs in two phases: a soft delete on the remote database, then a hard
            // delete locally. The local row is kept if the remote step fails, so the two sides
            // stay consistent.
            bool remoteDone = false;
            using(MySqlConnection mysql = RemoteDatabase.Manager.NewConnection)
            {
                if(mysql != null)
                {
                    // The remote row is only flagged, not removed. Sync on each client reads rows
                    // with deleted = 1 and removes them from its local table, and it leaves them
                    // out when deciding what to copy.
                    using(MySqlCommand mysqlCommand = new MySqlCommand("UPDATE `" + TableName + "` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid", mysql))
                    {
                        mysqlCommand.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            mysqlCommand.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
            // A failed or missing remote connection ends the delete here, leaving the local row,
            // the cache entry and the object untouched.
            if(!remoteDone)
            {
                return;
            }
            using(MySqlConnection mysql = Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id = @oid", mysql))
                    {
                        mysqlCommand.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            mysqlCommand.ExecuteNonQuery();
                            // The object is taken out of Cache before it is marked deleted and
                            // disposed, so ById will no longer hand it out; anyone still holding
                            // it gets RecordDeletedException on any property set.
                            if(Cache.ContainsKey(Id.Value))
                            {
                                Cache.Remove(Id.Value);
                            }
                            Deleted = true;
                            Dispose();
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
        }

        /// <summary>
        /// Deletes by customer and discount instead of by id, so every row linking that pair is
        /// affected, using the same remote-first, local-second order as the instance Delete.
        /// </summary>
        public static void Delete(Guid Kunde, Guid Rabatt)
        {
            bool remoteDone = false;
            using(MySqlConnection mysql = RemoteDatabase.Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("UPDATE `" + TableName + "` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE customer_guid = @customer_guid AND discounts_guid = @discounts_guid", mysql))
                    {
                        mysqlCommand.Parameters.AddWithValue("@customer_guid", Kunde.ToByteArray());
                        mysqlCommand.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
                        Manager.DatabaseQuery(null, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            mysqlCommand.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
            if(!remoteDone)
            {
                return;
            }
            using(MySqlConnection mysql = Manager.NewConnection)
            {
                if(mysql != null)
                {
                    using(MySqlCommand mysqlCommand = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE customer_guid = @customer_guid AND discounts_guid = @discounts_guid", mysql))
                    {
                        mysqlCommand.Parameters.AddWithValue("@customer_guid", Kunde.ToByteArray());
                        mysqlCommand.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
                        Manager.DatabaseQuery(null, mysqlCommand);
                        mysqlCommand.Prepare();
                        try
                        {
                            mysqlCommand.ExecuteNonQuery();
                        }
                        catch(Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(mysql);
            }
            // The whole cache is emptied instead of looking up the matching objects; later lookups
            // reload from the database, while objects already held elsewhere keep their old values
            // and are not marked deleted.
            Cache.Clear();
        }
        /// <summary>
        /// Reloads this specific RabattsatzKunde from the database, discarding unsaved changes.
        /// </summary>
        public void Reload()
        {
            // ById with forceReload refreshes the cached object for that id in place, so this
            // object gets the database values only if it is the instance held in Cache; if the row
            // is gone, nothing changes.
            if(OriginalId != null) ById(OriginalId.Value, true);
        }
        #endregion Database interaction

        #region Sync
        /// <summary>
        /// Syncs the local database with the remote database. Latest timestamp wins.
        /// </summary>
        public static void Sync()
        {
            // Returns at once if this table is already syncing or the manager has paused syncing;
            // the table-wide and manager-wide Syncing flags are both set for the duration of the
            // run.
            if(Syncing || Valnezo.LocalDatabase.Manager.PauseSync) return;
            // Both flags are cleared at the end of the method, after the success path and after
            // the catch path alike.
            Valnezo.LocalDatabase.Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("RabattsatzKunde sync", 0, 0);
            try
            {
                using(var mysqlLocal = Valnezo.LocalDatabase.Manager.NewConnection)
                {
                    using(var mysqlRemote = RemoteDatabase.Manager.NewConnection)
                    {
                        Dictionary<Guid, System.DateTime> localGuids = new Dictionary<Guid, System.DateTime>();
                        Dictionary<Guid, System.DateTime> remoteGuids = new Dictionary<Guid, System.DateTime>();
                        Dictionary<string, byte[]> guidsToCreateLocal = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> guidsToCreateRemote = new Dictionary<string, byte[]>();
                        List<Guid> guidsToSyncToRomote = new List<Guid>();
                        List<Guid> guidsToSyncFromRomote = new List<Guid>();

                        Dictionary<string, byte[]> guidsForRemoteSync = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> guidsForLocalSync = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> deletedGuids = new Dictionary<string, byte[]>();
                        #region Purge deleted
                        // Remote-deleted ids are gathered and removed locally before any
                        // comparison. Otherwise their local copies would look local-only and be
                        // queued for creation on the remote side.
                        using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT `id` FROM `" + TableName + "` WHERE deleted = 1", mysqlRemote))
                        {
                            using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                            {
                                int deletedIndex = 0;
                                while(mysqldr.Read())
                                {
                                    deletedIndex++;
                                    byte[] byteGuid = new byte[16];
                                    mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteGuid, 0, 16);
                                    deletedGuids.Add("@id" + deletedIndex, byteGuid);
                                }
                                mysqldr.Close();
                            }
                        }
                        if(deletedGuids.Count > 0)
                        {
                            // The IN list is built from parameter names only, such as
                            // "@id1,@id2,@id3", and each name is then bound to its 16-byte id, so
                            // no id bytes go into the SQL text.
                            using(MySqlCommand mysqlCommand = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id IN (" + string.Join(",", deletedGuids.Keys.Select(x => x).ToArray()) + ")", mysqlLocal))
                            {
                                foreach(var g in deletedGuids)
                                {
                                    mysqlCommand.Parameters.AddWithValue(g.Key, g.Value);
                                }
                                Manager.DatabaseQuery(null, mysqlCommand);
                                mysqlCommand.Prepare();
                                mysqlCommand.ExecuteNonQuery();
                                // Purged ids are also dropped from Cache so ById cannot return
                                // them; the objects themselves are not marked deleted.
                                lock(Cache)
                                {
                                    foreach(byte[] deletedId in deletedGuids.Values)
                                    {
                                        Cache.Remove(new Guid(deletedId));
                                    }
                                }
                            }
                        }
                        #endregion Purge deleted
                        #region Generate sets
                        // All local rows are read, but only remote rows with deleted = 0; after
                        // the purge above, local rows are compared only against remote rows that
                        // still exist.
                        using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "`", mysqlLocal))
                        {
                            using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                            {
                                while(mysqldr.Read())
                                {
                                    byte[] byteGuid = new byte[16];
                                    mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteGuid, 0, 16);
                                    Guid guid = new Guid(byteGuid);
                                    localGuids.Add(guid, mysqldr.GetDateTime("tstamp"));
                                }
                                mysqldr.Close();

                            }
                        }
                        using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", mysqlRemote))
                        {
                            using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                            {
                                while(mysqldr.Read())
                                {
                                    byte[] byteGuid = new byte[16];
                                    mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteGuid, 0, 16);
                                    Guid guid = new Guid(byteGuid);
                                    remoteGuids.Add(guid, mysqldr.GetDateTime("tstamp"));
                                }
                                mysqldr.Close();
                            }
                        }
                        //Compare local records with the remote database
                        int index = 0;
                        // Each local id goes into one of four groups: missing remotely means
                        // create it there, a newer local tstamp means push it, a newer remote
                        // tstamp means pull it, and equal timestamps mean skip. The copy steps
                        // write the source tstamp to the target, so a synced pair compares equal
                        // on the next run.
                        foreach(Guid local in localGuids.Keys)
                        {
                            if(!remoteGuids.ContainsKey(local))
                            {
                                index++;
                                guidsToCreateRemote.Add("@id" + index, local.ToByteArray());
                            }
                            else if(remoteGuids[local] < localGuids[local])
                            {
                                guidsToSyncToRomote.Add(local);
                            }
                            else if(remoteGuids[local] > localGuids[local])
                            {
                                guidsToSyncFromRomote.Add(local);
                            }
                        }
                        //Check remaining records
                        index = 0;
                        // Ids that exist only remotely are the ones to create locally; ids found
                        // in both maps were handled in the loop above.
                        foreach(Guid remote in remoteGuids.Keys)
                        {
                            if(!localGuids.ContainsKey(remote))
                            {
                                index++;
                                guidsToCreateLocal.Add("@id" + index, remote.ToByteArray());
                            }
                        }
                        #endregion Generate sets
                        // The create and update lists are merged into one numbered parameter set
                        // per direction, with numbering continued so the names stay unique. For
                        // example, two local creates and one pull give @id1, @id2 and @id3.
                        index = 0;
                        foreach(var g in guidsToCreateLocal)
                        {
                            index++;
                            guidsForLocalSync.Add("@id" + index, g.Value);
                        }
                        foreach(Guid g in guidsToSyncFromRomote)
                        {
                            index++;
                            guidsForLocalSync.Add("@id" + index, g.ToByteArray());
                        }
                        index = 0;
                        foreach(var g in guidsToCreateRemote)
                        {
                            index++;
                            guidsForRemoteSync.Add("@id" + index, g.Value);
                        }
                        foreach(Guid g in guidsToSyncToRomote)
                        {
                            index++;
                            guidsForRemoteSync.Add("@id" + index, g.ToByteArray());
                        }
                        // The progress total is the number of rows to pull plus rows to push; each
                        // copied row below moves the counter up by one.
                        uint totalRecordCount = (uint)(guidsForLocalSync.Count + guidsForRemoteSync.Count);
                        uint recordsDone = 0;
                        Global.ProgressForm.ProgressCallback("RabattsatzKunde sync", totalRecordCount, recordsDone);
                        #region Sync
                        if(guidsForLocalSync.Count > 0)
                        {
                            // The pull reads from the remote connection and writes through the
                            // local one. Using two connections is needed because a MySQL
                            // connection cannot run another command while a reader is open on it.
                            using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT " + TableName + ".* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", guidsForLocalSync.Keys.Select(x => x).ToArray()) + ")", mysqlRemote))
                            {
                                foreach(var g in guidsForLocalSync)
                                {
                                    mysqlCommand.Parameters.AddWithValue(g.Key, g.Value);
                                }
                                Manager.DatabaseQuery(null, mysqlCommand);
                                using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                                {
                                    while(mysqldr.Read())
                                    {
                                        byte[] byteId = new byte[16];
                                        mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteId, 0, 16);
                                        Guid id = new Guid(byteId);
                                        bool create = false;
                                        // Whether a row is inserted or updated depends on whether
                                        // its id was in the local-create group; the byte-wise
                                        // comparison is needed because arrays are compared by
                                        // reference otherwise.
                                        foreach(var g in guidsToCreateLocal.Values)
                                        {
                                            if(ByteArrayCompare(byteId, g))
                                            {
                                                create = true;
                                                break;
                                            }
                                        }
                                        // crdate and tstamp are copied from the source, so the
                                        // target keeps the original creation time and the tstamp
                                        // that won the comparison.
                                        using(MySqlCommand mysqlCommandLocal = new MySqlCommand(create
                                            ? "INSERT INTO `" + TableName + "` SET customer_guid = @customer_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
                                            : "UPDATE `" + TableName + "` SET customer_guid = @customer_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", mysqlLocal))
                                        {
                                            recordsDone++;
                                            Global.ProgressForm.ProgressCallback("RabattsatzKunde sync", totalRecordCount, recordsDone);
                                            mysqlCommandLocal.Parameters.AddWithValue("@id", byteId);
                                            mysqlCommandLocal.Parameters.AddWithValue("@crdate", mysqldr.GetDateTime("crdate"));
                                            mysqlCommandLocal.Parameters.AddWithValue("@tstamp", mysqldr.GetDateTime("tstamp"));
                                            // A NULL link column is written as NULL rather than
                                            // Guid.Empty, so the target row keeps the same NULL.
                                            if(mysqldr.IsDBNull(mysqldr.GetOrdinal("customer_guid")))
                                            {
                                                mysqlCommandLocal.Parameters.AddWithValue("@customer_guid", null);
                                            }
                                            else
                                            {
                                                byte[] byteOID = new byte[16];
                                                mysqldr.GetBytes(mysqldr.GetOrdinal("customer_guid"), 0, byteOID, 0, 16);
                                                mysqlCommandLocal.Parameters.AddWithValue("@customer_guid", byteOID);
                                            }
                                            if(mysqldr.IsDBNull(mysqldr.GetOrdinal("discounts_guid")))
                                            {
                                                mysqlCommandLocal.Parameters.AddWithValue("@discounts_guid", null);
                                            }
                                            else
                                            {
                                                byte[] byteOID = new byte[16];
                                                mysqldr.GetBytes(mysqldr.GetOrdinal("discounts_guid"), 0, byteOID, 0, 16);
                                                mysqlCommandLocal.Parameters.AddWithValue("@discounts_guid", byteOID);
                                            }
                                            Manager.DatabaseQuery(null, mysqlCommandLocal);
                                            mysqlCommandLocal.Prepare();
                                            mysqlCommandLocal.ExecuteNonQuery();
                                            // A pulled row that is also cached is reloaded at
                                            // once, so existing objects reflect the new values.
                                            if(Cache.ContainsKey(id)) Cache[id].Reload();
                                        }
                                    }
                                    mysqldr.Close();
                                }
                            }
                        }
                        if(guidsForRemoteSync.Count > 0)
                        {
                            // The push mirrors the pull: it reads full rows locally and inserts or
                            // updates them remotely, but it touches no cached objects because
                            // local data does not change.
                            using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT " + TableName + ".* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", guidsForRemoteSync.Keys.Select(x => x.ToString()).ToArray()) + ")", mysqlLocal))
                            {
                                foreach(var g in guidsForRemoteSync)
                                {
                                    mysqlCommand.Parameters.AddWithValue(g.Key, g.Value);
                                }
                                Manager.DatabaseQuery(null, mysqlCommand);
                                mysqlCommand.Prepare();
                                using(MySqlDataReader mysqldr = mysqlCommand.ExecuteReader())
                                {
                                    while(mysqldr.Read())
                                    {
                                        byte[] byteId = new byte[16];
                                        mysqldr.GetBytes(mysqldr.GetOrdinal("id"), 0, byteId, 0, 16);
                                        Guid id = new Guid(byteId);
                                        bool create = false;
                                        foreach(var g in guidsToCreateRemote.Values)
                                        {
                                            if(ByteArrayCompare(byteId, g))
                                            {
                                                create = true;
                                                break;
                                            }
                                        }
                                        using(MySqlCommand mysqlCommandRemote = new MySqlCommand(create
                                            ? "INSERT INTO `" + TableName + "` SET customer_guid = @customer_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
                                            : "UPDATE `" + TableName + "` SET customer_guid = @customer_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", mysqlRemote))
                                        {
                                            recordsDone++;
                                            Global.ProgressForm.ProgressCallback("RabattsatzKunde sync", totalRecordCount, recordsDone);
                                            mysqlCommandRemote.Parameters.AddWithValue("@id", byteId);
                                            mysqlCommandRemote.Parameters.AddWithValue("@crdate", mysqldr.GetDateTime("crdate"));
                                            mysqlCommandRemote.Parameters.AddWithValue("@tstamp", mysqldr.GetDateTime("tstamp"));
                                            if(mysqldr.IsDBNull(mysqldr.GetOrdinal("customer_guid")))
                                            {
                                                mysqlCommandRemote.Parameters.AddWithValue("@customer_guid", null);
                                            }
                                            else
                                            {
                                                byte[] byteOID = new byte[16];
                                                mysqldr.GetBytes(mysqldr.GetOrdinal("customer_guid"), 0, byteOID, 0, 16);
                                                mysqlCommandRemote.Parameters.AddWithValue("@customer_guid", byteOID);
                                            }
                                            if(mysqldr.IsDBNull(mysqldr.GetOrdinal("discounts_guid")))
                                            {
                                                mysqlCommandRemote.Parameters.AddWithValue("@discounts_guid", null);
                                            }
                                            else
                                            {
                                                byte[] byteOID = new byte[16];
                                                mysqldr.GetBytes(mysqldr.GetOrdinal("discounts_guid"), 0, byteOID, 0, 16);
                                                mysqlCommandRemote.Parameters.AddWithValue("@discounts_guid", byteOID);
                                            }
                                            Manager.DatabaseQuery(null, mysqlCommandRemote);
                                            mysqlCommandRemote.Prepare();
                                            mysqlCommandRemote.ExecuteNonQuery();
                                        }
                                    }
                                    mysqldr.Close();
                                }
                            }
                        }
                        #endregion
                    }
                }
                // Reached only if every step above succeeded; any exception, even after part of
                // the rows were copied, skips the rest and records the failure below.
                Global.SyncResult.RabattsatzKunde = true;
                Global.SyncResult.RabattsatzKundeMessage = "";
            }
            catch(Exception ex)
            {
                Global.SyncResult.RabattsatzKunde = false;
                Global.SyncResult.RabattsatzKundeMessage = ex.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.RabattsatzKunde:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Error);
            }
            Valnezo.LocalDatabase.Manager.Syncing = Syncing = false;
        }
        #endregion Sync
        #region Helper
        /// <summary>
        /// Draws random Guids until one is not yet present as an id in the local table; only the
        /// local table is checked.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid guid;
                using(MySqlConnection mysql = Manager.NewConnection)
                {
                    do
                    {
                        // A new candidate is made on every loop, and the first one with a zero
                        // count is returned, which exits the loop.
                        guid = Guid.NewGuid();
                        using(MySqlCommand mysqlCommand = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `id` = @guid", mysql))
                        {
                            mysqlCommand.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            mysqlCommand.Prepare();
                            Manager.DatabaseQuery(null, mysqlCommand);
                            if((long)mysqlCommand.ExecuteScalar() == 0) return guid;
                        }
                    } while(true);
                }
            }
        }

        /// <summary>
        /// Inserts a new row with a fresh id and the given customer and discount. It does not
        /// return or cache the new object; load it through ById or All. It returns false only if
        /// the user cancels after an error.
        /// </summary>
        public static bool Create(Guid Kunde, Guid Rabatt)
        {
            bool success = false;
            bool cancel = false;
            #region do
            do
            {
                try
                {
                    using(MySqlConnection mysql = Manager.NewConnection)
                    {
                        if(mysql != null)
                        {
                            using(MySqlCommand mysqlCommand = new MySqlCommand("INSERT INTO `" + TableName + "` SET id = @id, customer_guid = @customer_guid, discounts_guid = @discounts_guid", mysql))
                            {
                                // FreeGuid is read inside the try, so each retry also gets a fresh
                                // id.
                                mysqlCommand.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
                                mysqlCommand.Parameters.AddWithValue("@customer_guid", Kunde.ToByteArray());
                                mysqlCommand.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
                                mysqlCommand.Prepare();
                                Manager.DatabaseQuery(null, mysqlCommand);
                                mysqlCommand.ExecuteNonQuery();
                                success = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(mysql);
                    }
                }
                catch
                {
                    // Any exception, including a missing connection, asks the user whether to
                    // retry, attached to the current form when one is set. Retry repeats the whole
                    // insert, and Cancel ends the loop.
                    cancel = Global.CurrentForm == null
                        ? System.Windows.Forms.MessageBox.Show("Fehler beim anlegen des RabattsatzKundees.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel
                        : System.Windows.Forms.MessageBox.Show((IWin32Window)Global.CurrentForm, "Fehler beim anlegen des RabattsatzKundees.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }
            } while(!success && !cancel);
            #endregion
            // Here cancel is true only if the user gave up; otherwise the loop ended through
            // success.
            if(cancel)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
