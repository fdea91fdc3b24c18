/*
 * Maps rows of a table holding a GUID id, creation and change timestamps and a binary document to
 * ECBeleg objects, and keeps those rows consistent between a local MySQL database and a remote
 * one. All loading goes through ParseFromResult, which keeps one shared instance per id in a
 * static cache, so repeated loads refresh the same object rather than creating new ones. Property
 * setters raise ChangesMade once TrackChanges is on, and Save writes back only when that flag is
 * set. Delete first writes a deletion marker remotely and only then removes the local row. Sync
 * uses those markers and a timestamp comparison to copy rows in both directions.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// Within this class, instances are only created in ParseFromResult through the protected
    /// constructor, so each object handed out here came from a database row and is registered in
    /// Cache under that row's id.
    /// </summary>
    public class ECBeleg : DatabaseTable, IDisposable, IRecord
    {
        #region Class Constants
        public const string TableName = "card_proofs";
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;
        #endregion

        #region Static Properties
        /// <summary>
        /// Holds one instance per row id, shared by all callers. ParseFromResult adds entries under
        /// a lock on this dictionary, and Delete is the only place here that removes them, so
        /// entries otherwise stay for every distinct row loaded.
        /// </summary>
        protected static Dictionary<Guid, ECBeleg> Cache = new Dictionary<Guid, ECBeleg>();
        /// <summary>
        /// Set for the duration of Sync and checked at its start, so a second call while one is
        /// running returns at once. It is mirrored into Manager.Syncing.
        /// </summary>
        public static bool Syncing = false;
        #endregion

        #region Instance Properties
        #region Mutable Columns
        /// <summary>
        /// <para>ID des Datensatzes</para>
        /// <para>Spalte ist änderbar, für Eigenschaft wird ChangesMade gesetzt</para>
        /// </summary>
        private Guid? id = null;
        public Guid? Id
        {
            get { return this.id; }
            // Throws once the record is marked deleted. An assignment counts as a change only
            // while TrackChanges is on, and ParseFromResult turns that on only after it has filled
            // all fields.
            set { if (this.Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } this.id = value; if (this.TrackChanges) this.ChangesMade = true; }
        }

        /// <summary>
        /// ID des Datensatzes, der geladen oder angelegt wurde (ändert sich, wenn Id verändert wird, dient zum speichern von Änderungen)
        /// </summary>
        protected Guid? OriginalId { get; set; }

        private byte[] daten;
        public byte[] Daten
        {
            get { return this.daten; }
            // Uses the same guard as Id. ParseFromResult writes the backing field daten directly,
            // so loading a row never goes through this setter.
            set { if (this.Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } this.daten = value; if (this.TrackChanges) this.ChangesMade = true; }
        }
        #endregion Mutable Columns
        #region Immutable Columns
        /// <summary>
        /// <para>Zeitstempel der Anlage des Datensatzes</para>
        /// <para>Spalte ist nicht änderbar, für Eigenschaft wird ChangesMade nicht gesetzt</para>
        /// </summary>
        public DateTime? CreateDate { get; private set; }
        #endregion Immutable Columns
        #endregion

        #region Constructors
        protected ECBeleg()
        {
            // Change tracking starts off, so filling a fresh object is not counted as an edit.
            // ParseFromResult enables it at the end.
            this.TrackChanges = false;
        }
        #endregion Constructors

        #region Destructors
        ~ECBeleg()
        {
            // The finalizer passes false, so only the field reset in Dispose(bool) runs.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        /// <summary>
        /// The reset runs once per instance and is guarded by the disposed field.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {

                }
                // Deleted is lowered temporarily because the Id and Daten setters throw on a
                // deleted record. Its previous value is restored at the end, so a record removed
                // through Delete still reports Deleted after disposal.
                bool del = this.Deleted;
                this.Deleted = false;
                // These assignments go through the setters, so if TrackChanges is still on they
                // also set ChangesMade.
                this.OriginalId = this.Id = null;
                this.CreateDate = null;
                this.Daten = null;
                this.Deleted = del;
            }
        }
        #endregion Destructors

        #region Static Methods for init
        public static ECBeleg NachId(Guid id)
        {
            return NachId(id, false);
        }
        /// <summary>
        /// Returns the cached instance unless forceReload is true. Otherwise it queries the row by
        /// its id and hands the first row to ParseFromResult, which refreshes or creates the cached
        /// instance. Returns null when no row matches, when the connection is null, or when the
        /// query fails; a failure is reported through Global.Error.
        /// </summary>
        public static ECBeleg NachId(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && forceReload == false) return Cache[id];
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand comm = new MySqlCommand($"SELECT * FROM `{TableName}` WHERE id = @id", conn))
                    {
                        // The id is bound as its 16-byte array, matching how every read in this
                        // class rebuilds ids with new Guid(byte[]).
                        comm.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, comm);
                        comm.Prepare();
                        try
                        {
                            using (MySqlDataReader result = comm.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // Returns from inside the read loop, so at most one row is
                                    // parsed.
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return null;
        }
        public static GuidRecordCollection<ECBeleg> Alle()
        {
            return Alle(false);
        }
        /// <summary>
        /// Builds a collection of all rows keyed by id. A row whose id is already cached is taken
        /// from Cache as it is, without refreshing its values from the row. Only uncached rows are
        /// parsed, which also adds them to Cache. If the query fails, the rows read so far are
        /// returned.
        /// </summary>
        public static GuidRecordCollection<ECBeleg> Alle(bool forceReload)
        {
            var liste = new GuidRecordCollection<ECBeleg>();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand comm = new MySqlCommand($"SELECT * FROM `{TableName}`", conn))
                    {
                        Manager.DatabaseQuery(null, comm);
                        try
                        {
                            using (MySqlDataReader result = comm.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] tmpId = new byte[16];
                                    // Reads only the 16-byte id first, so the cache can be checked
                                    // before the whole row is parsed.
                                    result.GetBytes(result.GetOrdinal("id"), 0, tmpId, 0, 16);
                                    var gId = new Guid(tmpId);
                                    if (Cache.ContainsKey(gId) == false) liste.Add(gId, ParseFromResult(result));
                                    else liste.Add(gId, Cache[gId]);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return liste;
        }
        /// <summary>
        /// Empties the local table with TRUNCATE. Cache is left untouched, so instances that were
        /// already loaded remain in memory.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand comm = new MySqlCommand($"TRUNCATE `{TableName}`", conn))
                    {
                        Manager.DatabaseQuery(null, comm);
                        comm.Prepare();
                        try
                        {
                            comm.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
        }
        /// <summary>
        /// Turns the current reader row into the shared ECBeleg for its id. Under the Cache lock it
        /// either reuses the cached object, with tracking switched off so the writes below do not
        /// mark it changed, or creates a new object and registers it. An unreadable crdate or
        /// tstamp becomes null, and an unreadable document becomes an empty array. Any other error
        /// is reported, and null is returned.
        /// </summary>
        protected static ECBeleg ParseFromResult(MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {
                    ECBeleg ret;
                    byte[] tmpId = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, tmpId, 0, 16);
                    Guid gId = new Guid(tmpId);
                    if (Cache.ContainsKey(gId))
                    {
                        ret = Cache[gId];
                        ret.TrackChanges = false;
                        // A pending ChangesMade is cleared because the values about to be written
                        // replace any unsaved edits on this shared object.
                        ret.ChangesMade = false;
                    }
                    else
                    {
                        ret = new ECBeleg();
                        Cache.Add(gId, ret);
                    }
                    // OriginalId is reset to the row's id, so Reload and the cache removal in
                    // Delete still refer to this row if Id is changed later.
                    ret.OriginalId = ret.Id = gId;
                    try { ret.CreateDate = result.GetDateTime("crdate"); } catch { ret.CreateDate = null; }
                    try { ret.Timestamp = result.GetDateTime("tstamp"); } catch { ret.Timestamp = null; }
                    try
                    {
                        if (result.IsDBNull(result.GetOrdinal("document"))) ret.daten = new byte[0];
                        else
                        {
                            // With a null buffer, GetBytes returns the field's length. That length
                            // sizes the array for the second call, which copies the bytes.
                            // Example: a 2048-byte document gives BufferSize 2048, then one copy
                            // of 2048 bytes.
                            long BufferSize = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);
                            ret.daten = new byte[BufferSize];
                            result.GetBytes(result.GetOrdinal("document"), 0, ret.daten, 0, (int)BufferSize);
                        }
                    }
                    catch { ret.daten = new byte[0]; }
                    // Tracking is switched on only after every field has been set, so only later
                    // edits through the setters raise ChangesMade.
                    ret.TrackChanges = true;
                    return ret;
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            return null;
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Hides the base Save with new, so this version runs only when called through an ECBeleg
        /// reference. It writes the document and a server-side NOW() timestamp when ChangesMade is
        /// set. crdate is never written here.
        /// </summary>
        public new void Save()
        {
            /* Speichern, was geändert wurde */
            if (this.ChangesMade)
            {
                using (MySqlConnection conn = Manager.NewConnection)
                {
                    if (conn != null)
                    {
                        // The fresh tstamp normally makes the local row newer than its remote
                        // copy, so the next Sync pushes it up.
                        using (MySqlCommand comm = new MySqlCommand($@"
                            UPDATE `{TableName}` SET 
                                tstamp = NOW(), 
                                document = @daten 
                            WHERE 
                                id = @oid", conn))
                        {
                            comm.Parameters.AddWithValue("@daten", this.Daten);
                            // The row is addressed by the current Id, not by OriginalId.
                            comm.Parameters.AddWithValue("@oid", this.Id.Value.ToByteArray());
                            Manager.DatabaseQuery(this, comm);
                            comm.Prepare();
                            try
                            {
                                comm.ExecuteNonQuery();
                                // The flag is cleared only after the UPDATE succeeds, so after a
                                // failed save the next Save tries again.
                                this.ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(conn);
                }
            }
        }
        /// <summary>
        /// The remote row is first turned into a deletion marker: zero timestamp and deleted = 1.
        /// The next Sync on any client then removes its local copy. Only if that succeeded is the
        /// local row deleted.
        /// </summary>
        public void Delete()
        {
            bool remoteDone = false;
            // The marker is written through the remote database's connection; the local row is
            // handled further down.
            using (MySqlConnection conn = RemoteDatabase.Manager.NewConnection)
            {
                if (conn != null)
                {
                    // Sync collects rows with this zero timestamp to remove them locally, and
                    // deleted = 1 keeps the row out of Sync's list of live remote rows.
                    using (MySqlCommand comm = new MySqlCommand($"UPDATE `{TableName}` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE id = @oid", conn))
                    {
                        comm.Parameters.AddWithValue("@oid", this.Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, comm);
                        comm.Prepare();
                        try
                        {
                            comm.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            // Without the remote marker the local row is kept. Deleting it only locally would make
            // the remote row look remote-only to Sync, which would copy it back.
            if (!remoteDone)
            {
                return;
            }

            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand comm = new MySqlCommand($"DELETE FROM `{TableName}` WHERE id = @oid", conn))
                    {
                        comm.Parameters.AddWithValue("@oid", this.Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, comm);
                        comm.Prepare();
                        try
                        {
                            comm.ExecuteNonQuery();
                            // Cache is keyed by the loaded id, so OriginalId is used here even if
                            // Id has been changed.
                            if (Cache.ContainsKey(this.OriginalId.Value)) Cache.Remove(this.OriginalId.Value);
                            // Deleted is set before Dispose, so the instance keeps reporting
                            // Deleted after its values are cleared, and any later setter call
                            // throws.
                            this.Deleted = true;
                            this.Dispose();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }

        }
        public void Reload()
        {
            // ParseFromResult refreshes the cached instance for this id, so this object is updated
            // in place when it is the one in Cache. The returned reference is discarded.
            if (this.OriginalId.HasValue) NachId(this.OriginalId.Value, true);
        }
        #endregion

        #region Static Methods for sync
        /// <summary>
        /// Reconciles the local and remote tables in both directions. The steps run in a fixed
        /// order: remove locally each row the remote marks with a zero timestamp; read id and
        /// tstamp from both sides; classify each id; then copy whole rows from remote to local and
        /// from local to remote. Rows with equal timestamps on both sides are left alone. Any
        /// exception aborts the remaining steps and is recorded in Global.SyncResult.
        /// </summary>
        public static void Sync()
        {
            // Returns without doing anything if a sync of this table is already running or syncing
            // is paused globally.
            if (Syncing || Manager.PauseSync) return;
            Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("ECBelege sync", 0, 0, false);
            try
            {
                using (MySqlConnection connLocal = Manager.NewConnection)
                using (MySqlConnection connRemote = RemoteDatabase.Manager.NewConnection)
                {
                    // Each map holds the tstamp of every id on its side. Comparing the two decides
                    // in which direction a row is copied.
                    var tstampLocal = new Dictionary<Guid, DateTime>();  // Id => Timestamp
                    var tstampRemote = new Dictionary<Guid, DateTime>();  // Id => Timestamp
                    // Keys are SQL parameter names (@id1, @id2, and so on) and values are 16-byte
                    // ids, so the keys can be joined straight into an IN list. toRemoveLocal
                    // receives local-only ids, which are inserted remotely. toRemoveRemote
                    // receives remote-only ids, which are inserted locally.
                    var toRemoveLocal = new Dictionary<string, byte[]>();
                    var toRemoveRemote = new Dictionary<string, byte[]>();
                    // Ids present on both sides where one side is newer. These become UPDATE
                    // statements in the target database.
                    var toStoreLocal = new List<Guid>();
                    var toStoreRemote = new List<Guid>();
                    var toStoreLocalIds = new Dictionary<string, byte[]>();
                    var toStoreRemoteIds = new Dictionary<string, byte[]>();

                    // Ids of remote rows that carry the zero timestamp written by Delete.
                    var toDeleteLocal = new Dictionary<string, byte[]>();

                    // Selects by the zero timestamp alone, whatever the deleted column holds.
                    using (MySqlCommand command = new MySqlCommand($"SELECT `id` FROM `{TableName}` WHERE tstamp = '0000-00-00 00:00:00'", connRemote))
                    using (MySqlDataReader result = command.ExecuteReader())
                    {
                        int count = 0;
                        while (result.Read())
                        {
                            count++;
                            byte[] id = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                            // Numbering starts at @id1, so each id gets its own placeholder.
                            toDeleteLocal.Add("@id" + count, id);
                        }
                        result.Close();
                    }

                    /* Erst löschen um den Ram zu entlasten */
                    if (toDeleteLocal.Count > 0)
                    {
                        // Example: three markers give DELETE ... WHERE id IN (@id1,@id2,@id3),
                        // with each name bound to one id. Only parameter names are placed in the
                        // SQL text.
                        using (MySqlCommand command = new MySqlCommand($"DELETE FROM `{TableName}` WHERE id IN (" + String.Join(",", toDeleteLocal.Keys.Select(x => x).ToArray()) + ")", connLocal))
                        {
                            foreach (var v in toDeleteLocal)
                            {
                                command.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            command.Prepare();
                            command.ExecuteNonQuery();
                        }
                    }

                    // Local timestamps are read only after the marker deletion. Rows just removed
                    // are therefore not seen as local-only and are not queued for insertion on the
                    // remote side.
                    using (MySqlCommand command = new MySqlCommand($"SELECT `id`, `tstamp` FROM `{TableName}`", connLocal))
                    using (MySqlDataReader result = command.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            byte[] id = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                            Guid gID = new Guid(id);
                            tstampLocal.Add(gID, result.GetDateTime("tstamp"));
                        }
                        result.Close();
                    }
                    // The deleted = 0 filter leaves deletion markers out, so they are neither
                    // compared nor copied down.
                    using (MySqlCommand command = new MySqlCommand($"SELECT `id`, `tstamp` FROM `{TableName}` WHERE deleted = 0", connRemote))
                    using (MySqlDataReader result = command.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            byte[] id = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                            Guid gID = new Guid(id);
                            tstampRemote.Add(gID, result.GetDateTime("tstamp"));
                        }
                        result.Close();
                    }

                    // Each local id is classified. Missing remotely: it goes to toRemoveLocal.
                    // Remote older: toStoreRemote. Remote newer: toStoreLocal. Equal: nothing.
                    // Example: a local tstamp of 10:05 against a remote 10:00 pushes the local row
                    // up.
                    int j = 0;
                    foreach (var local in tstampLocal.Keys)
                    {
                        if (!tstampRemote.ContainsKey(local))
                        {
                            /* Wenn remote nicht vorhanden ist, dann lokal hochschieben */
                            j++;
                            toRemoveLocal.Add("@id" + j, local.ToByteArray());
                        }
                        else if (tstampRemote[local] < tstampLocal[local])
                        {
                            /* Wenn in remote älter ist, dann lokal hochschieben */
                            toStoreRemote.Add(local);
                        }
                        else if (tstampRemote[local] > tstampLocal[local])
                        {
                            /* Wenn in remote jünger ist, dann lokal runterschieben */
                            toStoreLocal.Add(local);
                        }
                    }

                    // Numbering restarts, because the remote-only ids form a separate parameter
                    // set.
                    j = 0;
                    foreach (var remote in tstampRemote.Keys)
                    {
                        // Ids found only on the remote side are brought down as inserts.
                        if (!tstampLocal.ContainsKey(remote))
                        {
                            /* Wenn lokal nicht vorhanden ist, dann lokal runterschieben */
                            j++;
                            toRemoveRemote.Add("@id" + j, remote.ToByteArray());
                        }
                    }

                    // Merges the insert and update ids of each direction into one parameter list,
                    // numbering inserts first and then updates without a gap. Example: two
                    // remote-only ids and one newer remote id give @id1 and @id2 for the inserts
                    // and @id3 for the update.
                    int i = 0;
                    foreach (var v in toRemoveRemote)
                    {
                        i++;
                        toStoreLocalIds.Add("@id" + i, v.Value);
                    }
                    foreach (var v in toStoreLocal)
                    {
                        i++;
                        toStoreLocalIds.Add("@id" + i, v.ToByteArray());
                    }

                    i = 0;
                    foreach (var v in toRemoveLocal)
                    {
                        i++;
                        toStoreRemoteIds.Add("@id" + i, v.Value);
                    }
                    foreach (var v in toStoreRemote)
                    {
                        i++;
                        toStoreRemoteIds.Add("@id" + i, v.ToByteArray());
                    }

                    // The progress total is the number of ids to copy in both directions. Each row
                    // written advances current by one.
                    uint max = (uint)(toStoreLocalIds.Count + toStoreRemoteIds.Count);
                    uint current = 0;
                    Global.ProgressForm.ProgressCallback("ECBelege sync", max, current, false);

                    if (toStoreLocalIds.Count > 0)
                    {
                        // Fetches the full remote rows for every id to bring down, all in one
                        // query.
                        using (MySqlCommand commRemote = new MySqlCommand($"SELECT `{TableName}`.* FROM `{TableName}` WHERE id IN (" + String.Join(",", toStoreLocalIds.Keys.Select(x => x).ToArray()) + ")", connRemote))
                        {
                            foreach (var v in toStoreLocalIds)
                            {
                                commRemote.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Manager.DatabaseQuery(null, commRemote);
                            commRemote.Prepare();
                            using (MySqlDataReader result = commRemote.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid gID = new Guid(id);
                                    var insert = false;
                                    // A row becomes an INSERT only if its id was remote-only;
                                    // otherwise the local row exists and is updated. Ids are
                                    // matched as byte arrays through
                                    // DatabaseTable.ByteArrayCompare.
                                    foreach (var c in toRemoveRemote.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(id, c))
                                        {
                                            insert = true;
                                            break;
                                        }
                                    }

                                    using (MySqlCommand comm = new MySqlCommand(insert ? $@"
                                                INSERT INTO `{TableName}` SET 
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id" : $@"
                                                UPDATE `{TableName}` SET 
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id", connLocal))
                                    {
                                        current++;
                                        Global.ProgressForm.ProgressCallback("ECBelege sync", max, current, false);
                                        // The @id parameter is bound to this 16-byte array. Below,
                                        // the variable id is reassigned to hold the document,
                                        // which leaves the bound parameter value unchanged.
                                        comm.Parameters.AddWithValue("@id", id);
                                        comm.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        // The remote crdate and tstamp are copied unchanged, so
                                        // afterwards both sides hold equal timestamps and the next
                                        // Sync leaves this row alone.
                                        comm.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));

                                        try
                                        {
                                            // A null document and a failed read both become an
                                            // empty array, so a non-null value is always bound to
                                            // @daten.
                                            if (result.IsDBNull(result.GetOrdinal("document"))) id = new byte[0];
                                            else
                                            {
                                                long BufferSize = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);
                                                id = new byte[BufferSize];
                                                result.GetBytes(result.GetOrdinal("document"), 0, id, 0, (int)BufferSize);
                                            }
                                        }
                                        catch
                                        {
                                            id = new byte[0];
                                        }
                                        comm.Parameters.AddWithValue("@daten", id);

                                        Manager.DatabaseQuery(null, comm);
                                        comm.Prepare();
                                        comm.ExecuteNonQuery();
                                        // Refreshes an instance that is already loaded, so it
                                        // reflects the row just written. Ids not in Cache are
                                        // picked up whenever they are first loaded.
                                        if (Cache.ContainsKey(gID)) Cache[gID].Reload();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }

                    if (toStoreRemoteIds.Count > 0)
                    {
                        // The same procedure in the other direction: full local rows are read and
                        // inserted or updated on the remote side.
                        using (MySqlCommand commLocal = new MySqlCommand($"SELECT `{TableName}`.* FROM `{TableName}` WHERE id IN (" + String.Join(",", toStoreRemoteIds.Keys.Select(x => x.ToString()).ToArray()) + ")", connLocal))
                        {
                            foreach (var v in toStoreRemoteIds)
                            {
                                commLocal.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Manager.DatabaseQuery(null, commLocal);
                            commLocal.Prepare();
                            using (MySqlDataReader result = commLocal.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] id = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, id, 0, 16);
                                    Guid gID = new Guid(id);
                                    var insert = false;
                                    // INSERT is used only for ids that were missing remotely.
                                    foreach (var c in toRemoveLocal.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(id, c))
                                        {
                                            insert = true;
                                            break;
                                        }
                                    }
                                    using (MySqlCommand comm = new MySqlCommand(insert ? $@"
                                                INSERT INTO `{TableName}` SET 
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id" : $@"
                                                UPDATE `{TableName}` SET 
                                                    document = @daten,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id", connRemote))
                                    {
                                        current++;
                                        Global.ProgressForm.ProgressCallback("ECBelege sync", max, current, false);
                                        comm.Parameters.AddWithValue("@id", id);
                                        // The local timestamps are carried over unchanged, so both
                                        // sides end up equal for this row.
                                        comm.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        comm.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        try
                                        {
                                            if (result.IsDBNull(result.GetOrdinal("document"))) id = new byte[0];
                                            else
                                            {
                                                long BufferSize = result.GetBytes(result.GetOrdinal("document"), 0, null, 0, int.MaxValue);
                                                id = new byte[BufferSize];
                                                result.GetBytes(result.GetOrdinal("document"), 0, id, 0, (int)BufferSize);
                                            }
                                        }
                                        catch
                                        {
                                            id = new byte[0];
                                        }
                                        comm.Parameters.AddWithValue("@daten", id);
                                        Manager.DatabaseQuery(null, comm);
                                        comm.Prepare();
                                        comm.ExecuteNonQuery();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                }

                // Reached only when every step ran without an exception.
                Global.SyncResult.ECBeleg = true;
                Global.SyncResult.ECBelegMessage = "";

            }
            catch (Exception e)
            {
                Global.SyncResult.ECBeleg = false;
                Global.SyncResult.ECBelegMessage = e.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.ECBeleg:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }
            // Cleared after both success and failure, so a later Sync can run.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Inserts a new local row with a fresh id, the client's current time as crdate and the
        /// server's NOW() as tstamp. It then loads the row through NachId, so the returned object
        /// is the cached instance. The row exists only locally until Sync, which sees it as
        /// local-only and inserts it remotely. On any error it logs and asks the user whether to
        /// retry.
        /// </summary>
        public static ECBeleg Create(byte[] Document)
        {
            bool success = false, retry = false;
            ECBeleg ret = null;
            do
            {
                try
                {
                    using (MySqlConnection connLocal = Manager.NewConnection)
                    {
                        if (connLocal != null)
                        {
                            // A new id is taken from EnsureNonExistingId for this table on every
                            // attempt.
                            Guid newGuid = EnsureNonExistingId(TableName);
                            using (MySqlCommand commLocal = new MySqlCommand($@"
                                INSERT INTO `{TableName}` SET
                                    id = @id,
                                    `tstamp` = NOW(), 
                                    `crdate` = @crdate, 
                                    document = @daten", connLocal))
                            {
                                commLocal.Parameters.AddWithValue("@crdate", DateTime.Now);
                                NumberGenerator.NumberScheme r = NumberGenerator.GenerateNewOrder();
                                commLocal.Parameters.AddWithValue("@daten", Document);
                                commLocal.Parameters.AddWithValue("@id", newGuid.ToByteArray());
                                commLocal.Prepare();
                                Manager.DatabaseQuery(null, commLocal);
                                commLocal.ExecuteNonQuery();
                                // success is set before the read-back, so if NachId returns null
                                // the loop still ends and null is returned.
                                success = true;

                                ret = NachId(newGuid);
                            }
                        }
                        else
                        {
                            // A missing connection is handled like a query error, so it also leads
                            // to the retry prompt.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(connLocal);
                    }
                }
                catch (Exception eSql)
                {
                    Log.Manager.Add("Valnezo.LocalDatabase.Tables.ECBeleg:Create", "Fehler bei der Datenbankabfrage", eSql, Log.Type.Warning);
                    // retry becomes true when the user picks Cancel, which ends the loop and
                    // returns null. Choosing Retry leaves it false and starts another attempt.
                    retry = (Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen des ECBelegs.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des ECBelegs.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning)) == DialogResult.Cancel;
                }
            } while (success == false && retry == false);
            return ret;
        }
        #endregion
        /// <summary>
        /// Writes the document into a fixed subfolder of the temp directory and returns the path.
        /// The file name is EC-Beleg- followed by CreateDate in yyyy-MM-dd-HH-mm-ss format and
        /// .txt, so records created in the same second share one path. CreateDate.Value throws when
        /// CreateDate is null.
        /// </summary>
        public string StoreLocally()
        {
            string fi = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix");
            // The folder is created on first use. The next line rebuilds the path with the file
            // name added.
            if (!Directory.Exists(fi)) Directory.CreateDirectory(fi);
            fi = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "EC-Beleg-" + this.CreateDate.Value.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt");
            // An existing file with the same name is reused only if its content matches the
            // current Daten; otherwise it is overwritten.
            if (!System.IO.File.Exists(fi) || !System.IO.File.ReadAllBytes(fi).SequenceEqual(this.Daten ?? new byte[0]))
            {
                System.IO.File.WriteAllBytes(fi, this.Daten);
            }
            return fi;
        }
        public void StoreLocally(string Filename)
        {
            // Writes the document to the given path, replacing any existing file.
            File.WriteAllBytes(Filename, this.Daten);
        }
    }
}
