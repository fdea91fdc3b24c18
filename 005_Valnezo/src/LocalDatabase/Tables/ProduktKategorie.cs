/*
 * Maps rows of the product_categories table in the local MySQL database to cached objects keyed by
 * their 16-byte guid column, and keeps that table in step with the remote database. ById, All and
 * ParseFromResult read rows and pass each parsed row through the static Cache, so a guid maps to
 * one shared instance that is refreshed in place when it is reloaded. Property setters raise
 * ChangesMade once TrackChanges is on, and ParseFromResult turns tracking on only after it has
 * filled the fields. Save writes back only when that flag is set, Delete flags the row in the
 * remote database before removing it locally, and Sync compares per-guid tstamp values on both
 * sides to copy newer rows each way. Create uses FreeGuid to insert new rows with a unique guid
 * and a sorting value above the current maximum.
 */
using Valnezo.RemoteDatabase;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// In this class, new instances are created only by ParseFromResult, which registers each one
    /// in Cache under its guid, so callers share one object per row.
    /// </summary>
    public class ProduktKategorie : DatabaseTable, IDisposable, IRecord
    {
        #region statics

        public const string TableName = "product_categories";

        /// <summary>
        /// Maps a guid to the instance loaded for it. ParseFromResult adds entries under a lock on
        /// this dictionary, Save re-keys an entry when the Id changes, and Delete removes the
        /// entry.
        /// </summary>
        protected static Dictionary<Guid, ProduktKategorie> Cache = new Dictionary<Guid, ProduktKategorie>();

        public const Boolean LocalMaster = false;
        public const Boolean RemoteMaster = false;

        /// <summary>
        /// Guards against re-entry: Sync returns at once while this is true, and it is cleared
        /// again when Sync ends.
        /// </summary>
        public static Boolean Syncing = false;

        #endregion statics

        #region special stuff
        protected ProduktKategorie()
        {
            // Tracking stays off while ParseFromResult assigns the loaded values, so filling a
            // fresh object does not mark it as changed.
            this.TrackChanges = false;
        }

        ~ProduktKategorie()
        {
            // The finalizer path clears the same state as an explicit Dispose but skips the
            // disposing-only branch.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls, from Dispose and then from the finalizer, do
        /// nothing after the first.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // dispose-only, i.e. non-finalizable logic
                }

                // Deleted is cleared for a moment because the Id and Sorting setters throw
                // RecordDeletedException on deleted records. Delete sets Deleted before it calls
                // Dispose, so without this step the resets below would throw.
                Boolean oDeleted = this.Deleted;
                this.Deleted = false;

                this.OriginalId = null;
                this.Id = null;
                Sorting = 0;
                Timestamp = null;

                this.TrackChanges = false;
                // With ChangesMade cleared, a later Save on a disposed object returns early
                // instead of dereferencing the now null Id.
                this.ChangesMade = false;

                this.disposed = true;

                // The deleted state is restored, so setters on a disposed and deleted record keep
                // throwing.
                this.Deleted = oDeleted;
            }
        }
        /// <summary>
        /// Returns the raw name field, which is null until ParseFromResult or the Name setter
        /// assigns it.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
        #endregion special stuff

        #region fields
        private Boolean disposed = false;

        private Guid? id;
        private String name;
        private UInt16 sorting;
        #endregion

        #region properties
        /// <summary>
        /// Changing Id makes the next Save write the new guid into the row that OriginalId still
        /// points to.
        /// </summary>
        public Guid? Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

                this.id = value;

                if (this.TrackChanges)
                    this.ChangesMade = true;
            }
        }
        /// <summary>
        /// Holds the guid the row had when it was loaded. Save and Delete use it as the WHERE key,
        /// and Save sets it equal to Id after a successful update that changed the guid.
        /// </summary>
        protected Guid? OriginalId
        {
            get;
            set;
        }
        /// <summary>
        /// Filled from crdate by ParseFromResult, and set to DateTime.MinValue when that column
        /// cannot be read. Save does not write it back.
        /// </summary>
        public DateTime? CreateDate
        {
            get;
            private set;
        }
        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

                this.name = value;

                if (this.TrackChanges)
                    this.ChangesMade = true;
            }
        }
        public UInt16 Sorting
        {
            get
            {
                return this.sorting;
            }
            set
            {
                if (this.Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

                this.sorting = value;

                if (this.TrackChanges)
                    this.ChangesMade = true;
            }
        }
        #endregion properties

        #region access methods
        /// <summary>
        /// Serves from Cache when possible, and queries the database only on a cache miss.
        /// </summary>
        public static ProduktKategorie ById(Guid id)
        {
            return ById(id, false);
        }

        /// <summary>
        /// On a cache miss or with forceReload, queries the row by its guid bytes and parses the
        /// first match. Because ParseFromResult refreshes an existing cached instance in place, a
        /// forced reload also updates objects that callers already hold. Returns null when there is
        /// no connection, no matching row or a query error, which is logged as a warning.
        /// </summary>
        public static ProduktKategorie ById(Guid id, Boolean forceReload)
        {
            //Hole Objekt aus Cache zurück
            if (ProduktKategorie.Cache.ContainsKey(id) && !forceReload)
                return ProduktKategorie.Cache[id];

            //Hole Objekt aus Datenbank
            using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
            {
                if (cn != null)
                {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("SELECT * FROM `product_categories` WHERE guid = @id", cn))
                    {
                        // Guid.ToByteArray gives the same 16-byte layout that new Guid(byte[])
                        // reads back in ParseFromResult, so lookups and parsing agree on the
                        // stored value.
                        cmd.Parameters.AddWithValue("@id", id.ToByteArray());

                        Manager.DatabaseQuery(null, cmd);

                        cmd.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = cmd.ExecuteReader())
                                while (result.Read())
                                {
                                    // Returning from inside the loop yields the first row only.
                                    // Leaving the using blocks disposes the reader, command and
                                    // connection, and the Release call below runs only on the
                                    // paths that fall through.
                                    return ParseFromResult(result);
                                }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }

            return null; //tja, warum hat nix funktioniert? Vielleicht ist der Datensatz gelöscht?
        }

        public static GuidRecordCollection<ProduktKategorie> All()
        {
            return All(false);
        }

        /// <summary>
        /// Returns the rows ordered by sorting ascending, or an empty collection when there is no
        /// connection. If reading fails partway, the error is logged and the rows read before the
        /// failure are still returned.
        /// </summary>
        public static GuidRecordCollection<ProduktKategorie> All(Boolean forceReload)
        {
            GuidRecordCollection<ProduktKategorie> res = new GuidRecordCollection<ProduktKategorie>();

            using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
            {
                if (cn != null)
                {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("SELECT * FROM `product_categories` ORDER BY `sorting` ASC", cn))
                    {
                        Manager.DatabaseQuery(null, cmd);

                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = cmd.ExecuteReader())
                                while (result.Read())
                                {
                                    // The guid is read on its own first, so a cached instance can
                                    // be reused without parsing the whole row.
                                    Byte[] XYguid = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, XYguid, 0, 16);
                                    Guid XYId = new Guid(XYguid);

                                    // A guid not yet in Cache, or any guid when forceReload is
                                    // set, is parsed from the row, which also creates or refreshes
                                    // the cache entry. Otherwise the cached instance is added as
                                    // it is.
                                    if (!ProduktKategorie.Cache.ContainsKey(XYId) | forceReload)
                                        res.Add(XYId, ParseFromResult(result));
                                    else
                                        res.Add(XYId, ProduktKategorie.Cache[XYId]);
                                }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }

            return res;
        }

        /// <summary>
        /// Empties the local table with TRUNCATE. Cache is not touched, so ById can still return
        /// instances for guids whose rows no longer exist.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
            {
                if (cn != null)
                {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("TRUNCATE `product_categories`", cn))
                    {
                        Manager.DatabaseQuery(null, cmd);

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
                Manager.Release(cn);
            }
        }
        #endregion access methods

        #region database
        /// <summary>
        /// Erzeugt aus einem Ergebnis der Datenbank ein Objekt und gibt dieses zurück
        /// </summary>
        /// <param name="result">Datenbankergebnis mit den entsprechenden Spalten, die für dieses Objekt benötigt werden</param>
        /// <returns>Objekt mit Daten aus der Datenbank, null im Falle eines Datenbankfehlers</returns>
        protected static ProduktKategorie ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            // Holding the lock keeps the check-then-add on Cache atomic, so two readers cannot
            // both add an entry for the same guid.
            lock (ProduktKategorie.Cache)
            {
                try
                {
                    ProduktKategorie obj;

                    //Hole Id aus Datenbankergebnis als Guid
                    Byte[] guid = new Byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                    Guid Id = new Guid(guid);

                    // An existing instance is refreshed in place. Tracking is switched off so the
                    // assignments below do not mark it changed, and any unsaved edits are
                    // discarded along with ChangesMade.
                    if (ProduktKategorie.Cache.ContainsKey(Id))
                    {
                        obj = ProduktKategorie.Cache[Id];
                        obj.TrackChanges = false;
                        obj.ChangesMade = false;
                    }
                    else
                    {
                        obj = new ProduktKategorie();
                        ProduktKategorie.Cache.Add(Id, obj);
                    }

                    // Id and OriginalId start equal, so a later Save updates this same row. If the
                    // cached instance is marked Deleted, the Id setter throws and the outer catch
                    // logs the error and returns null.
                    obj.Id = obj.OriginalId = Id;
                    // Each column is read in its own try, so one bad column does not lose the row.
                    // A failed read, such as a NULL value, falls back to a default: crdate gives
                    // DateTime.MinValue, name gives an empty string, sorting gives 10000 and
                    // tstamp gives null.
                    try { obj.CreateDate = result.GetDateTime("crdate"); } catch { obj.CreateDate = DateTime.MinValue; }
                    try { obj.Name = result.GetString("name"); if (obj.Name == null) { obj.Name = String.Empty; } } catch { obj.Name = String.Empty; }
                    try { obj.Sorting = result.GetUInt16("sorting"); } catch { obj.Sorting = 10000; }
                    try { obj.Timestamp = result.GetDateTime("tstamp"); } catch { obj.Timestamp = null; }
                    // From here on, setter calls mark the object as changed, which is what lets
                    // Save run.
                    obj.TrackChanges = true;

                    return obj;
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes guid, name and sorting to the row found by OriginalId, and sets tstamp to NOW()
        /// so that Sync later sees the local row as newer than the remote one. On an error,
        /// ChangesMade stays set, so a later Save tries again.
        /// </summary>
        public void Save()
        {
            if (!this.ChangesMade)
                return;

            using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
            {
                if (cn != null)
                {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("UPDATE `product_categories` SET guid = @id, name = @name, sorting = @sorting, tstamp = NOW() WHERE guid = @oid", cn))
                    {
                        // Id.Value throws when Id is null. Disposed objects never reach this line,
                        // because Dispose clears ChangesMade.
                        cmd.Parameters.AddWithValue("@id", this.Id.Value.ToByteArray());
                        cmd.Parameters.AddWithValue("@name", this.name);
                        cmd.Parameters.AddWithValue("@sorting", this.sorting);
                        cmd.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, cmd);

                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();

                            // Comparing the two Guid? values compares their contents. A changed
                            // guid moves the cache entry to the new key, so ById finds this
                            // instance under the new Id.
                            if (this.OriginalId != this.Id)
                            {
                                ProduktKategorie.Cache.Remove(this.OriginalId.Value);
                                ProduktKategorie.Cache.Add(this.Id.Value, this);

                                this.OriginalId = this.Id;
                            }

                            this.ChangesMade = false;
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
        }

        /// <summary>
        /// First flags the row deleted in the remote database and zeroes its timestamp, then
        /// removes it locally and drops it from the cache. A remote failure is logged, and the
        /// local delete is then skipped.
        /// </summary>
        public void Delete()
        {
            // Becomes true only when the remote UPDATE has run. Without it, a missing remote
            // connection or a remote error would still let the local row be deleted.
            bool remoteDone = false;
            using (MySqlConnector.MySqlConnection cn2 = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (cn2 != null)
                {
                    // The remote row is flagged instead of removed. Sync reads rows with deleted =
                    // 1 from the remote table and deletes them from the local table, which spreads
                    // the deletion to other local databases.
                    using (MySqlConnector.MySqlCommand cmd2 = new MySqlConnector.MySqlCommand("UPDATE `product_categories` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", cn2))
                    {
                        cmd2.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, cmd2);

                        cmd2.Prepare();
                        try
                        {
                            cmd2.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(cn2);
            }
            // After a remote failure, the local row, the cache entry and this object's state are
            // all left unchanged.
            if (!remoteDone)
            {
                return;
            }

            using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
            {
                if (cn != null)
                {
                    using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("DELETE FROM `product_categories` WHERE guid = @oid", cn))
                    {
                        cmd.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, cmd);

                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();

                            // Dropping the cache entry stops ById and All from handing out this
                            // instance again.
                            if (ProduktKategorie.Cache.ContainsKey(this.OriginalId.Value))
                                ProduktKategorie.Cache.Remove(this.OriginalId.Value);

                            // Deleted is set before Dispose runs. Dispose clears Id,
                            // name-independent values and tracking, and afterwards any Id or
                            // Sorting assignment throws RecordDeletedException.
                            this.Deleted = true;
                            this.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
        }

        /// <summary>
        /// Re-reads the row under OriginalId with forceReload. This refreshes this object only when
        /// it is the instance cached under that guid, because ParseFromResult updates the cached
        /// object and the return value is ignored here. If the row is gone, nothing changes.
        /// </summary>
        public void Reload()
        {
            if (this.OriginalId != null)
                ProduktKategorie.ById(this.OriginalId.Value, true);
        }
        #endregion database

        #region network

        /// <summary>
        /// Runs in steps. First, guids flagged deleted in the remote table are deleted locally.
        /// Next, guid-to-tstamp maps are built for all local rows and for the remote rows not
        /// flagged deleted, and each guid is classified. Then newer or missing rows are copied from
        /// remote to local, and after that from local to remote. The outcome goes into
        /// Global.SyncResult, and any exception stops the remaining steps.
        /// </summary>
        public static void Sync()
        {
            // When a sync is already running or syncing is paused, Sync returns without changing
            // SyncResult.
            if (ProduktKategorie.Syncing || Manager.PauseSync) return;
            // Both flags are cleared at the end of the method, and the catch block swallows
            // errors, so a failed sync does not leave them set.
            Manager.Syncing = ProduktKategorie.Syncing = true;

            Global.ProgressForm.ProgressCallback("ProduktKategorie sync", 0, 0, false);
            try
            {
                using (MySqlConnector.MySqlConnection cnLocal = Manager.NewConnection)
                using (MySqlConnector.MySqlConnection cnRemote = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    //key-Datum-Dictionarys
                    Dictionary<Guid, DateTime> remoteTimestamps = new Dictionary<Guid, DateTime>();
                    // Together with remoteTimestamps, holds one tstamp per guid. These two maps
                    // are the only input used to classify rows.
                    Dictionary<Guid, DateTime> localTimestamps = new Dictionary<Guid, DateTime>();

                    //key-bytearray
                    Dictionary<String, Byte[]> localNew = new Dictionary<String, Byte[]>(); //war nicht in Remote vorhanden
                    Dictionary<String, Byte[]> localOld = new Dictionary<String, Byte[]>(); //war nicht lokal vorhanden
                    List<Guid> remoteNew = new List<Guid>(); //neue Daten in Remote
                    List<Guid> remoteOld = new List<Guid>(); //veraltet in Remote

                    Dictionary<String, Byte[]> localKategorieUpdates = new Dictionary<String, Byte[]>(); //localNew und remoteOld, werden nach Remote übertragen
                    Dictionary<String, Byte[]> remoteKategorieUpdates = new Dictionary<String, Byte[]>(); //localOld und remoteNew, werden nach Lokal übertragen

                    // As in the other parameter dictionaries, the keys are SQL parameter names and
                    // the values are guid bytes, so the keys can be joined directly into an IN
                    // list.
                    Dictionary<String, Byte[]> toDelete = new Dictionary<String, Byte[]>();

                    Byte[] guid;
                    UInt32 reihe;
                    UInt32 reiheGesamt;
                    #region local
                    // Reads from the remote connection the guids that other clients have flagged
                    // as deleted through Delete.
                    using (MySqlConnector.MySqlCommand queryLocalIds = new MySqlConnector.MySqlCommand("SELECT `guid` FROM `product_categories` WHERE deleted = 1", cnRemote))
                    {
                        using (MySqlConnector.MySqlDataReader result = queryLocalIds.ExecuteReader())
                        {
                            reihe = 0;
                            while (result.Read())
                            {
                                reihe++;

                                guid = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);

                                // Three flagged rows give the keys @id1, @id2 and @id3, and the
                                // DELETE below then reads "guid IN (@id1,@id2,@id3)".
                                toDelete.Add("@id" + reihe.ToString(), guid);
                            }
                            result.Close();
                        }
                    }

                    // The DELETE is skipped when nothing is flagged, because an empty IN () list
                    // is not valid SQL.
                    if (toDelete.Count > 0)
                        using (MySqlConnector.MySqlCommand deleteLocal = new MySqlConnector.MySqlCommand("DELETE FROM `product_categories` WHERE guid IN (" + String.Join(",", toDelete.Keys.Select(x => x).ToArray()) + ")", cnLocal))
                        {
                            foreach (var para in toDelete)
                                deleteLocal.Parameters.AddWithValue(para.Key, para.Value);

                            Manager.DatabaseQuery(null, deleteLocal);

                            deleteLocal.Prepare();
                            deleteLocal.ExecuteNonQuery();
                        }

                    using (MySqlConnector.MySqlCommand queryLocalIds = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `product_categories`", cnLocal))
                    {
                        using (MySqlConnector.MySqlDataReader result = queryLocalIds.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                guid = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                Guid XYguid = new Guid(guid);
                                localTimestamps.Add(XYguid, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }

                    // Only rows that are not flagged deleted count as present remotely, so a
                    // flagged row that was just deleted locally is not copied back.
                    using (MySqlConnector.MySqlCommand queryLocalIds = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `product_categories` WHERE deleted = 0", cnRemote))
                    {
                        using (MySqlConnector.MySqlDataReader result = queryLocalIds.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                guid = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                Guid XYguid = new Guid(guid);
                                remoteTimestamps.Add(XYguid, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }

                    // Classifies every local guid. For example, a guid with local tstamp 10:00 and
                    // remote tstamp 09:00 goes to remoteOld and is pushed, while local 09:00 and
                    // remote 10:00 goes to remoteNew and is pulled. Equal stamps go to neither
                    // list. A guid missing remotely goes to localNew.
                    reihe = 0;
                    foreach (Guid XYguid in localTimestamps.Keys)
                        if (!remoteTimestamps.ContainsKey(XYguid))
                        {
                            reihe++;
                            localNew.Add("@id" + reihe.ToString(), XYguid.ToByteArray());
                        }
                        else if (remoteTimestamps[XYguid] < localTimestamps[XYguid])
                            remoteOld.Add(XYguid);
                        else if (remoteTimestamps[XYguid] > localTimestamps[XYguid])
                            remoteNew.Add(XYguid);

                    // Guids that exist only remotely go to localOld and are inserted locally
                    // later.
                    reihe = 0;
                    foreach (Guid XYguid in remoteTimestamps.Keys)
                        if (!localTimestamps.ContainsKey(XYguid))
                        {
                            reihe++;
                            localOld.Add("@id" + reihe.ToString(), XYguid.ToByteArray());
                        }

                    // The counter is not reset between localOld and remoteNew, so their keys do
                    // not collide. For example, two localOld entries and one remoteNew entry
                    // become @id1, @id2 and @id3.
                    reihe = 0;

                    foreach (var lO in localOld)
                    {
                        reihe++;
                        remoteKategorieUpdates.Add("@id" + reihe.ToString(), lO.Value);
                    }

                    foreach (var rN in remoteNew)
                    {
                        reihe++;
                        remoteKategorieUpdates.Add("@id" + reihe.ToString(), rN.ToByteArray());
                    }

                    // The push side is numbered the same way, running through localNew first and
                    // then remoteOld.
                    reihe = 0;

                    foreach (var lN in localNew)
                    {
                        reihe++;
                        localKategorieUpdates.Add("@id" + reihe.ToString(), lN.Value);
                    }

                    foreach (var rO in remoteOld)
                    {
                        reihe++;
                        localKategorieUpdates.Add("@id" + reihe.ToString(), rO.ToByteArray());
                    }
                    #endregion local
                    #region network
                    //jetzt bearbeiten wir die Daten aus der Datenbank und ordnen sie den oben definierten keys zu

                    reiheGesamt = (UInt32)(remoteKategorieUpdates.Count + localKategorieUpdates.Count);
                    // Counts rows handled in both directions, against the total formed just above
                    // from the sizes of both update dictionaries, for the progress display.
                    UInt32 reiheAktuell = 0;
                    Global.ProgressForm.ProgressCallback("Produktkategorien sync", reiheGesamt, reiheAktuell, false);
                    //Alle remote Daten, welche lokal fehlen oder lokal veraltet sind
                    if (remoteKategorieUpdates.Count > 0)
                    {
                        // Fetches the full remote rows for every guid that must be inserted or
                        // updated locally, with the guid bytes bound to the @idN parameters.
                        using (MySqlConnector.MySqlCommand queryRemoteDataNew = new MySqlConnector.MySqlCommand("SELECT `product_categories`.* FROM `product_categories` WHERE guid IN (" + String.Join(",", remoteKategorieUpdates.Keys.Select(x => x).ToArray()) + ")", cnRemote))
                        {
                            foreach (var para in remoteKategorieUpdates)
                                queryRemoteDataNew.Parameters.AddWithValue(para.Key, para.Value);

                            Manager.DatabaseQuery(null, queryRemoteDataNew);

                            using (MySqlConnector.MySqlDataReader result = queryRemoteDataNew.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    guid = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid XYguid = new Guid(guid);

                                    // A guid found in localOld has no local row yet and needs an
                                    // INSERT. Any other guid here came from remoteNew and needs an
                                    // UPDATE of the existing local row.
                                    Boolean found = false;
                                    foreach (Byte[] test in localOld.Values)
                                        if (ByteArrayCompare(guid, test))
                                        {
                                            found = true;
                                            break;
                                        }

                                    // The remote tstamp is copied instead of using NOW(), so both
                                    // sides end with equal stamps and the next Sync finds no
                                    // difference for this row.
                                    using (MySqlConnector.MySqlCommand addLocal = new MySqlConnector.MySqlCommand(found ? "INSERT INTO `product_categories` SET name = @name, sorting = @sorting, tstamp = @tstamp, `crdate`=@crdate, guid = @guid" : "UPDATE `product_categories` SET name = @name, sorting = @sorting, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid", cnLocal))
                                    {
                                        //wir haben alles und machen jetzt die Aktualisierung
                                        reiheAktuell++;

                                        Global.ProgressForm.ProgressCallback("Produktkategorien sync", reiheGesamt, reiheAktuell, false);
                                        //angepasst an local
                                        addLocal.Parameters.AddWithValue("@guid", guid);
                                        addLocal.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        addLocal.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        addLocal.Parameters.AddWithValue("@name", result.GetString("name"));
                                        addLocal.Parameters.AddWithValue("@sorting", result.GetUInt16("sorting"));

                                        Manager.DatabaseQuery(null, addLocal);

                                        addLocal.Prepare();
                                        // The write goes over the local connection while the
                                        // reader on the remote connection is still open, so both
                                        // can stay active at once.
                                        addLocal.ExecuteNonQuery();

                                        // A forced reload brings a cached instance, if there is
                                        // one, up to date with the row just written.
                                        ProduktKategorie.ById(XYguid, true);
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                    //Gleiches Vorgehen wie oben, nur in die andere Richtung
                    if (localKategorieUpdates.Count > 0)
                    {
                        // Reads the full local rows that must be inserted into or updated in the
                        // remote table, using the same @idN parameter scheme as the pull step.
                        using (MySqlConnector.MySqlCommand queryLocalDataOld = new MySqlConnector.MySqlCommand("SELECT `product_categories`.* FROM `product_categories` WHERE guid IN (" + String.Join(",", localKategorieUpdates.Keys.Select(x => x.ToString()).ToArray()) + ")", cnLocal))
                        {
                            foreach (var para in localKategorieUpdates)
                                queryLocalDataOld.Parameters.AddWithValue(para.Key, para.Value);

                            Manager.DatabaseQuery(null, queryLocalDataOld);

                            queryLocalDataOld.Prepare();

                            using (MySqlConnector.MySqlDataReader result = queryLocalDataOld.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    guid = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid XYguid = new Guid(guid);
                                    // A guid found in localNew does not exist remotely and needs
                                    // an INSERT. Any other guid came from remoteOld and needs an
                                    // UPDATE of the remote row.
                                    Boolean found = false;
                                    foreach (Byte[] test in localNew.Values)
                                        if (ByteArrayCompare(guid, test))
                                        {
                                            found = true;
                                            break;
                                        }
                                    // The local tstamp is written to the remote row unchanged, so
                                    // both sides match once this step finishes.
                                    using (MySqlConnector.MySqlCommand updateRemote = new MySqlConnector.MySqlCommand(found ? "INSERT INTO `product_categories` SET name = @name, sorting = @sorting, `crdate`=@crdate,tstamp = @tstamp, guid = @guid" : "UPDATE `product_categories` SET name = @name, sorting = @sorting, `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid", cnRemote))
                                    {
                                        reiheAktuell++;
                                        Global.ProgressForm.ProgressCallback("Produktkategorien sync", reiheGesamt, reiheAktuell, false);

                                        updateRemote.Parameters.AddWithValue("@guid", guid);
                                        updateRemote.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        updateRemote.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        updateRemote.Parameters.AddWithValue("@name", result.GetString("name"));
                                        updateRemote.Parameters.AddWithValue("@sorting", result.GetUInt16("sorting"));

                                        Manager.DatabaseQuery(null, updateRemote);

                                        updateRemote.Prepare();
                                        updateRemote.ExecuteNonQuery();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                    #endregion network
                }

                // Success is recorded only when every step has finished without an exception.
                Global.SyncResult.ProduktKategorie = true;
                Global.SyncResult.ProduktKategorieMessage = "";
            }
            catch (Exception ex)
            {
                // Statements that already ran are not rolled back here. The message and the log
                // entry keep the error for later display.
                Global.SyncResult.ProduktKategorie = false;
                Global.SyncResult.ProduktKategorieMessage = ex.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.ProduktKategorie:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
            }

            Manager.Syncing = ProduktKategorie.Syncing = false;
        }

        #endregion network

        /// <summary>
        /// Keeps generating random guids until one is not present in the local product_categories
        /// table, and then returns it. Only the local table is checked.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid optGuid;
                Guid res;

                using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
                {
                    while (true)
                    {
                        optGuid = Guid.NewGuid();

                        using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `product_categories` WHERE `guid` = @guid", cn))
                        {
                            cmd.Parameters.AddWithValue("@guid", optGuid.ToByteArray());

                            cmd.Prepare();
                            Manager.DatabaseQuery(null, cmd);

                            // The scalar is unboxed as Int64, the type MySQL returns for COUNT(*).
                            // A nonzero count loops back for a new candidate.
                            if ((Int64)cmd.ExecuteScalar() == 0)
                            {
                                res = optGuid;
                                break;
                            }
                            else
                                continue;
                        }
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Inserts a category with a fresh guid, crdate NOW() and a sorting value 10 above the
        /// current maximum. On any error, the user is asked to retry or cancel. Returns true after
        /// an insert and false after a cancel. The new row is not added to Cache, so ById or All
        /// loads it the first time it is asked for.
        /// </summary>
        public static Boolean Create(String Name)
        {
            Boolean ready = false;
            Boolean abort = false;
            do
            {
                try
                {
                    using (MySqlConnector.MySqlConnection cn = Manager.NewConnection)
                    {
                        if (cn != null)
                        {
                            UInt32 Sorting = 0;

                            try
                            {
                                using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("SELECT MAX(sorting) FROM `product_categories`", cn))
                                {
                                    Manager.DatabaseQuery(null, cmd);
                                    Object res = cmd.ExecuteScalar();
                                    // The unboxing cast succeeds only when the provider returns a
                                    // boxed UInt32. An empty table gives DBNull, and any failed
                                    // cast ends in the catch with Sorting 0, so the new row gets
                                    // 10.
                                    Sorting = (UInt32)res;
                                }
                            }
                            catch
                            { Sorting = 0; }

                            using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("INSERT INTO `product_categories` SET `name` = @name, `sorting` = @sorting, `guid` = @guid, `crdate` = NOW()", cn))
                            {
                                cmd.Parameters.AddWithValue("@name", Name);
                                // FreeGuid opens its own local connection to check that the new
                                // guid is unique.
                                cmd.Parameters.AddWithValue("@guid", Valnezo.LocalDatabase.Tables.ProduktKategorie.FreeGuid.ToByteArray());
                                // For example, a current maximum of 40 gives the new row sorting
                                // 50.
                                cmd.Parameters.AddWithValue("@sorting", (UInt32)(Sorting + 10));

                                cmd.Prepare();
                                Manager.DatabaseQuery(null, cmd);

                                cmd.ExecuteNonQuery();
                                ready = true;
                            }
                        }
                        else
                        {
                            // Throwing here sends a missing connection to the same retry prompt as
                            // a failed insert.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(cn);
                    }
                }
                catch
                {
                    // The prompt is owned by Global.CurrentForm when one is set. Cancel ends the
                    // loop, and Retry repeats the whole attempt, including the MAX(sorting) query
                    // and a new guid.
                    abort = (Global.CurrentForm == null) ? MessageBox.Show("Fehler beim anlegen der Produktkategorie.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Produktkategorie.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
                }
            } while (!ready & !abort);

            if (abort) { return false; }
            else return true;

        }
    }
}
