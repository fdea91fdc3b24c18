/*
 * Keeps the local fees_articles table, whose rows pair an articles_guid with a fees_guid, and
 * mirrors each row in a GebührenArtikel object held in the shared static Cache, so ById, All and
 * Reload hand out the same instance for a given id. ParseFromResult fills or refreshes these
 * instances with change tracking switched off, then turns it on so that later property writes set
 * ChangesMade for Save. Delete marks rows as deleted in the remote database first and removes them
 * locally only after that succeeds. Sync reconciles local and remote rows by comparing their
 * tstamp values and copies each newer row to the other side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySqlConnector;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables {
    public class GebührenArtikel : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// The name of the table in the database
        /// </summary>
        public new const string TableName = "fees_articles";

        #region Feldreferenzen
        /// <summary>
        /// Backing fields for Id, Artikel and Gebühr; the properties write them only after checking
        /// Deleted, and ParseFromResult fills them through those properties.
        /// </summary>
        private Guid? id;
        private Guid? artikel;
        private Guid? gebühr;
        #endregion

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        #region Konstruktoren
        /// <summary>
        /// Protected, so instances come from ParseFromResult; tracking starts off so the first
        /// assignments from a loaded row do not count as unsaved changes.
        /// </summary>
        protected GebührenArtikel()
        {
            TrackChanges = false;
        }

        // To detect redundant calls
		private bool disposed = false;

        /// <summary>
        /// The finalizer passes false, so only the shared reset below runs; it does not mark any
        /// change.
        /// </summary>
        ~GebührenArtikel() {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose() {
            Dispose(true);
			GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Resets the identity and change state once; the disposed flag makes any further call do
		/// nothing. Delete calls this after the row has left both databases and the Cache.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
				}

				// The Id setter throws RecordDeletedException while Deleted is true, so the flag
				// is lowered here to let Id be cleared and restored at the end, which keeps a
				// deleted record deleted.
				bool prevDeleted = Deleted;
				Deleted = false;

				// Clearing OriginalId as well means a later Reload on this object finds no value
				// and does nothing.
				Id = OriginalId = null;
				Timestamp = null;
				TrackChanges = false;
				ChangesMade = false;

				disposed = true;
				Deleted = prevDeleted;
			}
        }
        #endregion

        #region Öffentliche Eigenschaften
        /// <summary>
		/// Die ID des Datensatzes
		/// </summary>
		public Guid? Id
        {
            get { return id; }
            // Any write to a record marked deleted throws, even one that sets the same value.
            // While TrackChanges is true, any write sets ChangesMade, even if the value does not
            // change, which makes the next Save issue an UPDATE.
            set {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        /// <summary>
        /// Holds the id the row was loaded with; ParseFromResult sets it, Reload reads it, Dispose
        /// clears it.
        /// </summary>
        protected Guid? OriginalId { get; set; }
        /// <summary>
		/// Anlagedatum des Datensatzes
		/// </summary>
		public DateTime? CreateDate { get; private set; }
        /// <summary>
        /// Artikel
        /// </summary>
        public Guid? Artikel
        {
            get { return artikel; }
            // Same guard and tracking as Id.
            set {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                artikel = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        /// <summary>
        /// Gebühr
        /// </summary>
        public Guid? Gebühr
        {
            get { return gebühr; }
            // Same guard and tracking as Id.
            set {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                gebühr = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        #endregion

        #region Statische Methoden
        /// <summary>
		/// Holt einen bestimmten Datensatz aus lokaler Datenbank anhand seiner Id
		/// </summary>
		/// <param name="id">Id des Datensatzes</param>
		/// <returns>Instanz von GebührenArtikel, die die angefragte Zeile enthält</returns>
		public static GebührenArtikel ById(Guid id)
        {
            // Uses the cached instance when one exists.
            return ById(id, false);
        }

        /// <summary>
		/// Holt einen bestimmten Datensatz aus lokaler Datenbank anhand seiner Id
		/// </summary>
		/// <param name="id">Id des Datensatzes</param>
        /// <param name="forceReload">Legt fest, ob der Datensatz nicht aus dem Cache geladen wird, auch wenn dieser bereits vorhanden ist</param>
		/// <returns>Instanz von GebührenArtikel, die die angefragte Zeile enthält</returns>
		public static GebührenArtikel ById(Guid id, bool forceReload)
        {
            // Gibt es die Zeile bereits im cache?
            if (Cache.ContainsKey(id) && !forceReload)
                return Cache[id];

            // Reached when the id is not cached or forceReload is set; with forceReload,
            // ParseFromResult finds the cached object and overwrites its fields in place, so
            // existing holders of it see the reloaded values.
            using (var con = Manager.NewConnection) {
                // Abfrage starten
                if (con != null)
                {
                    using (var c = new MySqlCommand("SELECT * FROM `fees_articles` WHERE id = @id", con))
                    {
                        // The id is bound as the 16 bytes from ToByteArray; new Guid(byte[]) reads
                        // that same layout back, so a GUID written this way reads back unchanged
                        // wherever the code rebuilds one from an id column.
                        c.Parameters.AddWithValue("@id", id.ToByteArray());

                        Manager.DatabaseQuery(null, c);
                        c.Prepare();

                        try
                        {
                            // Only the first row is parsed and returned, since the return leaves
                            // the loop on its first pass.
                            using (var rdr = c.ExecuteReader())
                            {
                                // Lese von der ersten Zeile
                                while (rdr.Read())
                                    return ParseFromResult(rdr);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed query is reported as a warning and is not rethrown, so the
                            // caller gets null just as for a missing row.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(con);
            }

            // Null means no connection, no matching row, or a failed query.
            return null;
        }

        /// <summary>
		/// Holt alle Datensätze aus bestimmten Tabelle
		/// </summary>
		/// <returns>Eine Collection aller Datensätze</returns>
        public static GuidRecordCollection<GebührenArtikel> All()
        {
            // Uses the cached instances where they exist.
            return All(false);
        }
        
        /// <summary>
		/// Holt alle Datensätze aus bestimmten Tabelle
		/// </summary>
        /// <param name="forceReload">Legt fest, ob der Datensatz nicht aus dem Cache geladen wird, auch wenn dieser bereits vorhanden ist</param>
        /// <returns>Eine Collection aller Datensätze</returns>
        public static GuidRecordCollection<GebührenArtikel> All(bool forceReload)
        {
            // Stays empty when there is no connection or the query fails, because errors are only
            // reported as warnings.
            var items = new GuidRecordCollection<GebührenArtikel>();

            using (var con = Manager.NewConnection) {
                // Abfrage starten
                if (con != null)
                {
                    using (var c = new MySqlCommand("SELECT * FROM `fees_articles` ORDER BY name ASC", con))
                    {
                        Manager.DatabaseQuery(null, c);

                        try
                        {
                            using (var rdr = c.ExecuteReader())
                            {
                                // Lese von der ersten Zeile
                                while (rdr.Read())
                                {
                                    // The binary id is read first so it can be checked against the
                                    // Cache before the whole row is parsed.
                                    var rawIdt = new byte[16];
                                    rdr.GetBytes(rdr.GetOrdinal("id"), 0, rawIdt, 0, 16);
                                    var id = new Guid(rawIdt);

                                    // Rows already cached are added as the existing object without
                                    // re-parsing, so pending edits on that object are kept and all
                                    // callers share one instance per id.
                                    if (!Cache.ContainsKey(id))
                                        items.Add(id, ParseFromResult(rdr));
                                    else
                                        items.Add(id, Cache[id]);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(con);
            }

            return items;
        }

        /// <summary>
        /// Leert die lokale(!) Datenbank
		/// </summary>
		public static void Purge()
        {
            // Empties only the local table; the remote database is not touched. Failures are
            // reported as a warning and not rethrown.
            using (var con = Manager.NewConnection) {
                // Abfrage starten
                if (con != null)
                {
                    using (var c = new MySqlCommand("TRUNCATE `fees_articles`", con))
                    {
                        Manager.DatabaseQuery(null, c);
                        c.Prepare();

                        try
                        {
                            c.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(con);
            }
        }

        /// <summary>
		/// Erstellt aus dem MySqlDataReader ein Objekt
		/// </summary>
		/// <param name="result">MySqlDataBaseReader, der die Zeile enthält</param>
		/// <returns>Neue Instanz von GebührenArtikel mit den geladenen Datensatz</returns>
		protected static GebührenArtikel ParseFromResult(MySqlDataReader result)
        {
            // The Cache lock covers both the lookup and the insert, so two readers parsing the
            // same id cannot both add it.
            lock (GebührenArtikel.Cache)
            {
                try
                {
                    GebührenArtikel item;

                    // One 16-byte buffer is reused for id, articles_guid and fees_guid; each Guid
                    // is built before the buffer is filled again, so the values do not mix.
                    var rawIdt = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, rawIdt, 0, 16);
                    Guid id = new Guid(rawIdt);

                    // A cached instance is refreshed in place, not replaced, which keeps the
                    // one-object-per-id rule; tracking is switched off first so the field writes
                    // below do not mark it changed.
                    if (Cache.ContainsKey(id))
                    {
                        item = Cache[id];
                        item.TrackChanges = false;
                        item.ChangesMade = false;
                    }
                    else
                    {
                        // The constructor already leaves TrackChanges false, so new and refreshed
                        // items are filled the same way.
                        item = new GebührenArtikel();
                        Cache.Add(id, item);
                    }

                    // Id and OriginalId start equal; Reload later relies on OriginalId.
                    item.Id = id;
                    item.OriginalId = id;

                    try
                    {
                        result.GetBytes(result.GetOrdinal("articles_guid"), 0, rawIdt, 0, 16);
                        item.Artikel = new Guid(rawIdt);
                    }
                    catch { item.Artikel = Guid.Empty; }

                    try
                    {
                        result.GetBytes(result.GetOrdinal("fees_guid"), 0, rawIdt, 0, 16);
                        item.Gebühr = new Guid(rawIdt);
                    }
                    catch { item.Gebühr = Guid.Empty; }

                    try
                    {
                        // Falls back to DateTime.MinValue when crdate cannot be read.
                        item.CreateDate = result.GetDateTime("crdate");
                    }
                    catch { item.CreateDate = DateTime.MinValue; }

                    try
                    {
                        // Timestamp is left null when tstamp cannot be read.
                        item.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch { item.Timestamp = null; }

                    // From here on, each property write sets ChangesMade until Save clears it.
                    item.TrackChanges = true;

                    return item;
                }
                catch(Exception e)
                {
                    // Any other failure, including a missing id column, is reported and turns into
                    // a null result; the Cache is only changed if the id was read first.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    return null;
                }
            }
        }
        #endregion

        #region Öffentliche Methoden
        /// <summary>
		/// Speichert die Änderungen dieses Datensatzes in die Datenbank
		/// </summary>
		public void Save()
        {
            // Does nothing unless a tracked property was written since the last load or save.
            if (ChangesMade)
            {
                using (var con = Manager.NewConnection) {
                    // Abfrage starten
                    if (con != null)
                    {
                        // tstamp is set to the database's NOW(), and Sync compares this value with
                        // the remote tstamp to decide which side's copy of the row is newer.
                        using (var c = new MySqlCommand("UPDATE `fees_articles` SET articles_guid = @articles_guid, fees_guid = @fees_guid, tstamp = NOW() WHERE id = @id", con))
                        {
                            // Id, Artikel and Gebühr must all have values; Value on a null Guid?
                            // throws InvalidOperationException before any SQL runs.
                            c.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
                            c.Parameters.AddWithValue("@articles_guid", artikel.Value.ToByteArray());
                            c.Parameters.AddWithValue("@fees_guid", gebühr.Value.ToByteArray());

                            Manager.DatabaseQuery(this, c);
                            c.Prepare();

                            try
                            {
                                c.ExecuteNonQuery();

                                // Cleared only after the UPDATE succeeds, so a failed save leaves
                                // the record marked as changed for a retry.
                                ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(con);
                }
            }
        }

        /// <summary>
		/// Markiert den Datensatz als gelöscht
		/// </summary>
		public void Delete()
        {
            // Two phases: soft-delete the row remotely, then remove it locally. If the remote
            // phase does not succeed, the method returns and the local row, the Cache entry and
            // this object stay unchanged.
            bool remoteDone = false;
            using (var ldb = RemoteDatabase.Manager.NewConnection) {
                // Abfrage in entfernter Datenbank starten
                if (ldb != null)
                {
                    // The remote row is kept with deleted = 1, which the next Sync reads to remove
                    // that id from the local table.
                    using (var c = new MySqlCommand("UPDATE `fees_articles` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid", ldb))
                    {
                        // Id must have a value; a disposed record has Id null and throws here.
                        c.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());

                        Manager.DatabaseQuery(this, c);
                        c.Prepare();

                        try
                        {
                            c.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(ldb);
            }
            if (!remoteDone)
            {
                return;
            }

            using (var con = Manager.NewConnection) {
                // Abfrage in lokaler starten
                if (con != null)
                {
                    // Locally the row is removed outright rather than flagged.
                    using (var c = new MySqlCommand("DELETE FROM `fees_articles` WHERE id = @oid", con))
                    {
                        c.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());

                        Manager.DatabaseQuery(this, c);
                        c.Prepare();

                        try
                        {
                            c.ExecuteNonQuery();

                            // The Cache entry is removed before Dispose clears Id, because after
                            // that the key would no longer be known.
                            if (Cache.ContainsKey(Id.Value))
                                Cache.Remove(Id.Value);

                            // Deleted is set before Dispose, so the object refuses any further
                            // property writes.
                            Deleted = true;

                            Dispose();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(con);
            }
        }

        /// <summary>
		/// Löscht die Datensätze mit dem angegebenen Artikel und der angegebenen Gebühr
		/// </summary>
		public static void Delete(Guid Artikel, Guid Gebühr)
        {
            // Removes every row with this article and fee pair, using the same remote-first order
            // as the instance Delete.
            bool remoteDone = false;
            using (var ldb = RemoteDatabase.Manager.NewConnection) {
                // Abfrage in entfernter Datenbank starten
                if (ldb != null)
                {
                    using (var c = new MySqlCommand("UPDATE `fees_articles` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE articles_guid = @articles_guid AND fees_guid = @fees_guid", ldb))
                    {
                        c.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
                        c.Parameters.AddWithValue("@fees_guid", Gebühr.ToByteArray());

                        // Passes null as the record because no single object is involved.
                        Manager.DatabaseQuery(null, c);
                        c.Prepare();

                        try
                        {
                            c.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(ldb);
            }
            if (!remoteDone)
            {
                return;
            }

            using (var con = Manager.NewConnection) {
                // Abfrage in lokaler starten
                if (con != null)
                {
                    using (var c = new MySqlCommand("DELETE FROM `fees_articles` WHERE articles_guid = @articles_guid AND fees_guid = @fees_guid", con))
                    {
                        c.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
                        c.Parameters.AddWithValue("@fees_guid", Gebühr.ToByteArray());

                        Manager.DatabaseQuery(null, c);
                        c.Prepare();

                        try
                        {
                            c.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(con);
            }

            // The matching ids are not known here, so the whole Cache is dropped. Later loads
            // build new instances, and objects held elsewhere are not marked deleted.
            Cache.Clear();
        }

        /// <summary>
		/// Lädt die Eigenschaften des Datensatzes aus der Datenbank neu aus der Datenbank
		/// </summary>
		public void Reload()
        {
            // Calls ById with forceReload; the return value is discarded because ParseFromResult
            // rewrites the cached object in place. If the row no longer exists, nothing changes.
            if(OriginalId.HasValue)
                ById(OriginalId.Value, true);
        }

        /// <summary>
		/// Kopiert die Datensätze von der entfernten Datenbank in die lokale
		/// </summary>
		public new static void Sync()
        {
            // Skips the run when a sync of this table is already in progress or the manager has
            // paused syncing.
            if (Syncing || Manager.PauseSync)
                return;

            // Both flags are reset at the end, after the catch, so a failed run does not block
            // later runs.
            Manager.Syncing = GebührenArtikel.Syncing = true;
            Global.ProgressForm.ProgressCallback("GebührenArtikel sync", 0, 0, false);

            try
            {
                using (var con = Manager.NewConnection)
                {
                    using (var ldb = RemoteDatabase.Manager.NewConnection)
                    {
                        var localIds = new Dictionary<Guid, DateTime>();
                        var remoteIds = new Dictionary<Guid, DateTime>();
                        var localInsert = new Dictionary<string, byte[]>();
                        var localUpdate = new List<Guid>();
                        var remoteInsert = new Dictionary<string, byte[]>();
                        var remoteUpdate = new List<Guid>();

                        var remoteDelete = new Dictionary<string, byte[]>();
                        var localDelete = new Dictionary<string, byte[]>();
                        var remoteDeleteForce = new Dictionary<string, byte[]>();

                        #region IDs holen
                        // Collects the ids of remote rows flagged deleted = 1, each under a
                        // numbered parameter name starting at @id1.
                        using (var rl1 = new MySqlCommand("SELECT `id` FROM `fees_articles` WHERE deleted = 1", ldb))
                        using (var deletreader = rl1.ExecuteReader())
                        {
                            int t = 0;

                            while (deletreader.Read())
                            {
                                t++;
                                var rawId = new byte[16];
                                deletreader.GetBytes(deletreader.GetOrdinal("id"), 0, rawId, 0, 16);

                                // The keys double as SQL parameter names, so each IN list below
                                // gets one placeholder per id.
                                remoteDeleteForce.Add("@id" + t.ToString(), rawId);
                            }

                            deletreader.Close();
                        }

                        // Remotely deleted rows are removed locally before the local ids are read;
                        // otherwise they would look local-only below and be copied back to the
                        // remote table.
                        if (remoteDeleteForce.Count > 0)
                        {
                            using (var rl1 = new MySqlCommand("DELETE FROM `fees_articles` WHERE id IN (" + string.Join(",", remoteDeleteForce.Keys.Select(x => x).ToArray()) + ")", con))
                            {
                                foreach (var d in remoteDeleteForce)
                                    rl1.Parameters.AddWithValue(d.Key, d.Value);

                                Manager.DatabaseQuery(null, rl1);

                                rl1.Prepare();
                                rl1.ExecuteNonQuery();
                                // Evicts the removed ids from the Cache under the same lock that
                                // ParseFromResult uses.
                                lock (Cache)
                                {
                                    foreach (var deletedId in remoteDeleteForce.Values)
                                        Cache.Remove(new Guid(deletedId));
                                }
                            }
                        }

                        // Reads every local row, because the local table keeps no deleted flag.
                        using (var rl1 = new MySqlCommand("SELECT `id`, `tstamp` FROM `fees_articles`", con))
                        {
                            using (var rdr = rl1.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    var rawId = new byte[16];
                                    rdr.GetBytes(rdr.GetOrdinal("id"), 0, rawId, 0, 16);

                                    var id = new Guid(rawId);
                                    localIds.Add(id, rdr.GetDateTime("tstamp"));
                                }

                                rdr.Close();
                            }
                        }

                        // Remote rows flagged deleted are left out, so they are neither inserted
                        // locally nor compared.
                        using (var rl1 = new MySqlCommand("SELECT `id`, `tstamp` FROM `fees_articles` WHERE deleted = 0", ldb))
                        {
                            using (var rdr = rl1.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    var rawId = new byte[16];
                                    rdr.GetBytes(rdr.GetOrdinal("id"), 0, rawId, 0, 16);

                                    var id = new Guid(rawId);
                                    remoteIds.Add(id, rdr.GetDateTime("tstamp"));
                                }

                                rdr.Close();
                            }
                        }

                        // Classifies each id by timestamp. Example: local {A 10:00, B 12:00, C
                        // 09:00, E 07:00}, remote {A 10:00, B 11:00, C 09:30, D 08:00} gives A
                        // equal and skipped, B in remoteUpdate, C in localUpdate, E in
                        // remoteInsert as @id1, and (in the next loop) D in localInsert as @id1.
                        var iterator = 0;
                        foreach (var id in localIds.Keys)
                        {
                            if (!remoteIds.ContainsKey(id))
                            {
                                iterator++;
                                remoteInsert.Add("@id" + iterator.ToString(), id.ToByteArray());
                            }
                            else if (remoteIds[id] < localIds[id])
                            {
                                remoteUpdate.Add(id);
                            }
                            else if (remoteIds[id] > localIds[id])
                            {
                                localUpdate.Add(id);
                            }
                        }

                        iterator = 0;
                        // Ids only present remotely must be inserted locally.
                        foreach (var id in remoteIds.Keys)
                        {
                            if (!localIds.ContainsKey(id))
                            {
                                iterator++;
                                localInsert.Add("@id" + iterator.ToString(), id.ToByteArray());
                            }
                        }
                        #endregion

                        #region Objekte holen
                        // Merges inserts and updates into one numbered list of ids to fetch; the
                        // counter continues across both loops. With the example above, localDelete
                        // holds @id1 = D and @id2 = C.
                        var count = 0;
                        foreach (var id in localInsert)
                        {
                            count++;
                            localDelete.Add("@id" + count.ToString(), id.Value);
                        }

                        foreach (var id in localUpdate)
                        {
                            count++;
                            localDelete.Add("@id" + count.ToString(), id.ToByteArray());
                        }

                        // Same merge for the other direction, restarting the numbering; the
                        // example gives remoteDelete @id1 = E and @id2 = B.
                        count = 0;
                        foreach (var id in remoteInsert)
                        {
                            count++;
                            remoteDelete.Add("@id" + count.ToString(), id.Value);
                        }
                        foreach (var id in remoteUpdate)
                        {
                            count++;
                            remoteDelete.Add("@id" + count.ToString(), id.ToByteArray());
                        }

                        // The progress total is every row to be copied in either direction; it is
                        // increased once per row written.
                        uint maxIt = (uint)(localDelete.Count + remoteDelete.Count), it = 0;
                        Global.ProgressForm.ProgressCallback("GebührenArtikel sync", maxIt, it, false);

                        if (localDelete.Count > 0)
                        {
                            // Reads the full rows to copy from the remote database and writes them
                            // into the local one.
                            using (var cmd = new MySqlCommand("SELECT `fees_articles`.* FROM `fees_articles` WHERE id IN (" + string.Join(",", localDelete.Keys.Select(x => x).ToArray()) + ")", ldb))
                            {
                                foreach (var x in localDelete)
                                    cmd.Parameters.AddWithValue(x.Key, x.Value);

                                Manager.DatabaseQuery(null, cmd);

                                using (var rdr = cmd.ExecuteReader())
                                {
                                    while (rdr.Read())
                                    {
                                        var rawId = new byte[16];
                                        rdr.GetBytes(rdr.GetOrdinal("id"), 0, rawId, 0, 16);

                                        var id = new Guid(rawId);

                                        // Rows found in localInsert become an INSERT including the
                                        // id; all others are an UPDATE keyed by id.
                                        var isInsert = false;
                                        foreach (var x in localInsert.Values) {
                                            if (DatabaseTable.ByteArrayCompare(rawId, x)) {
                                                isInsert = true;
                                                break;
                                            }
                                        }

                                        // MySQL's INSERT ... SET form lets one column list serve
                                        // both cases; only the trailing id clause differs.
                                        using (var cmd2 = new MySqlCommand((isInsert ? "INSERT INTO" : "UPDATE") + " `fees_articles` SET articles_guid = @articles_guid,fees_guid = @fees_guid,tstamp = @tstamp, `crdate`=@crdate" + (isInsert ? ", `id`=@id" : " WHERE id = @id"), con))
                                        {
                                            it++;

                                            Global.ProgressForm.ProgressCallback("GebührenArtikel sync", maxIt, it, false);

                                            // The remote tstamp is copied unchanged, so both sides
                                            // hold equal timestamps afterwards and the next Sync
                                            // skips the row.
                                            cmd2.Parameters.AddWithValue("@id", rawId);
                                            cmd2.Parameters.AddWithValue("@crdate", rdr.GetDateTime("crdate"));
                                            cmd2.Parameters.AddWithValue("@tstamp", rdr.GetDateTime("tstamp"));

                                            // NULL references in the source row are written as
                                            // null parameters instead of being read as bytes.
                                            if (rdr.IsDBNull(rdr.GetOrdinal("articles_guid")))
                                                cmd2.Parameters.AddWithValue("@articles_guid", null);
                                            else
                                            {
                                                var rawId2 = new byte[16];
                                                rdr.GetBytes(rdr.GetOrdinal("articles_guid"), 0, rawId2, 0, 16);

                                                cmd2.Parameters.AddWithValue("@articles_guid", rawId2);
                                            }

                                            if (rdr.IsDBNull(rdr.GetOrdinal("fees_guid")))
                                                cmd2.Parameters.AddWithValue("@fees_guid", null);
                                            else
                                            {
                                                var rawId2 = new byte[16];
                                                rdr.GetBytes(rdr.GetOrdinal("fees_guid"), 0, rawId2, 0, 16);

                                                cmd2.Parameters.AddWithValue("@fees_guid", rawId2);
                                            }

                                            Manager.DatabaseQuery(null, cmd2);

                                            cmd2.Prepare();
                                            cmd2.ExecuteNonQuery();

                                            // Refreshes a cached object from the just-written
                                            // local row so holders see the remote values.
                                            if (Cache.ContainsKey(id))
                                                Cache[id].Reload();
                                        }
                                    }

                                    rdr.Close();
                                }
                            }
                        }

                        // The reverse direction: full rows are read locally and written to the
                        // remote database; no Cache entry needs refreshing because the local data
                        // is unchanged.
                        if (remoteDelete.Count > 0)
                        {
                            using (var cmd = new MySqlCommand("SELECT `fees_articles`.* FROM `fees_articles` WHERE id IN (" + string.Join(",", remoteDelete.Keys.Select(x => x.ToString()).ToArray()) + ")", con))
                            {
                                foreach (var x in remoteDelete)
                                    cmd.Parameters.AddWithValue(x.Key, x.Value);

                                Manager.DatabaseQuery(null, cmd);
                                cmd.Prepare();

                                using (var rdr = cmd.ExecuteReader())
                                {
                                    while (rdr.Read())
                                    {
                                        var rawId = new byte[16];
                                        rdr.GetBytes(rdr.GetOrdinal("id"), 0, rawId, 0, 16);

                                        var id = new Guid(rawId);

                                        // Insert or update is decided against remoteInsert the
                                        // same way as above.
                                        var isInsert = false;
                                        foreach (var x in remoteInsert.Values) {
                                            if (DatabaseTable.ByteArrayCompare(rawId, x)) {
                                                isInsert = true;
                                                break;
                                            }
                                        }

                                        using (var cmd2 = new MySqlCommand((isInsert ? "INSERT INTO" : "UPDATE") + " `fees_articles` SET articles_guid = @articles_guid,fees_guid = @fees_guid,tstamp = @tstamp, `crdate`=@crdate" + (isInsert ? ", `id`=@id" : " WHERE id = @id"), ldb))
                                        {
                                            it++;

                                            Global.ProgressForm.ProgressCallback("GebührenArtikel sync", maxIt, it, false);

                                            cmd2.Parameters.AddWithValue("@id", rawId);
                                            cmd2.Parameters.AddWithValue("@crdate", rdr.GetDateTime("crdate"));
                                            cmd2.Parameters.AddWithValue("@tstamp", rdr.GetDateTime("tstamp"));

                                            if (rdr.IsDBNull(rdr.GetOrdinal("articles_guid")))
                                                cmd2.Parameters.AddWithValue("@articles_guid", null);
                                            else
                                            {
                                                var rawId2 = new byte[16];
                                                rdr.GetBytes(rdr.GetOrdinal("articles_guid"), 0, rawId2, 0, 16);

                                                cmd2.Parameters.AddWithValue("@articles_guid", rawId2);
                                            }

                                            if (rdr.IsDBNull(rdr.GetOrdinal("fees_guid")))
                                                cmd2.Parameters.AddWithValue("@fees_guid", null);
                                            else
                                            {
                                                var rawId2 = new byte[16];
                                                rdr.GetBytes(rdr.GetOrdinal("fees_guid"), 0, rawId2, 0, 16);

                                                cmd2.Parameters.AddWithValue("@fees_guid", rawId2);
                                            }

                                            Manager.DatabaseQuery(null, cmd2);

                                            cmd2.Prepare();
                                            cmd2.ExecuteNonQuery();
                                        }
                                    }

                                    rdr.Close();
                                }
                            }
                        }

                        #endregion
                    }
                }

                // Reports the outcome for this table through the shared sync result, with an empty
                // message on success.
                Global.SyncResult.GebührenArtikel = true;
                Global.SyncResult.GebührenArtikelMessage = "";

            } catch (Exception e)
            {
                // Any failure stops the remaining steps; whatever was already written stays
                // written, and the message is kept for display.
                Global.SyncResult.GebührenArtikel = false;
                Global.SyncResult.GebührenArtikelMessage = e.Message;

                Log.Manager.Add("Valnezo.LocalDatabase.Tables.GebührenArtikel:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }

            // Runs on success and on failure, since the catch does not rethrow.
            GebührenArtikel.Syncing = false;
            Manager.Syncing = false;
        }
        #endregion

        #region Statische Funktionen
        /// <summary>
		/// Ermittelt einen zufälligen Guid, der von keiner Zeile der Tabelle benutzt wird
		/// </summary>
		public static Guid FreeGuid
        {
            // Draws random GUIDs until one has no row in the local table; it checks only the local
            // table and opens one connection for all attempts.
            get {
                Guid guid;

                using (var con = Manager.NewConnection) {
                    do
                    {
                        guid = Guid.NewGuid();

                        using (var c = new MySqlCommand("SELECT COUNT(*) FROM `fees_articles` WHERE `id` = @guid", con))
                        {
                            c.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            c.Prepare();

                            Manager.DatabaseQuery(null, c);

                            // COUNT(*) comes back as a long, hence the cast; zero means the GUID
                            // is unused.
                            if ((long)c.ExecuteScalar() == 0)
                                return guid;
                        }
                    } while (true);
                }
            }
        }
        /// <summary>
        /// Legt einen neuen Datensatz im System an
        /// </summary>
        /// <returns>true, wenn der Datensatz angelegt wurde</returns>
        public static bool Create(System.Guid Artikel, System.Guid Gebühr)
        {
            // Inserts a new row with a fresh id, asking the user to retry or cancel after each
            // failure. Returns true once an insert succeeds and false only when the user chooses
            // Cancel. No object is added to the Cache; the new row is read on the next load.
            bool created = false;
            bool cancelled = false;

            do
            {
                try
                {
                    using (var con = Manager.NewConnection) {
                        // Abfrage starten
                        if (con != null)
                        {
                            using (var c = new MySqlCommand("INSERT INTO `fees_articles` SET id = @id, articles_guid = @articles_guid, fees_guid = @fees_guid", con))
                            {
                                // Each attempt draws a new id through FreeGuid, so a retry does
                                // not reuse the failed id.
                                c.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
                                c.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
                                c.Parameters.AddWithValue("@fees_guid", Gebühr.ToByteArray());

                                c.Prepare();
                                Manager.DatabaseQuery(null, c);
                                c.ExecuteNonQuery();

                                created = true;
                            }
                        }
                        else
                        {
                            // A missing connection is turned into an exception so it reaches the
                            // same retry prompt.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(con);
                    }
                }
                catch
                {
                    // The prompt is owned by the current form when there is one; Cancel ends the
                    // loop, Retry runs it again.
                    cancelled = Global.CurrentForm == null ? 
                        MessageBox.Show("Fehler beim anlegen des GebührenArtikeles.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel :
                        MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des GebührenArtikeles.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }

            } while (!created && !cancelled);

            if (cancelled)
                return false;

            return true;
        }
       #endregion

     #region Felder
        /// <summary>
        /// This is the identity map shared by every load path. It is locked only inside
        /// ParseFromResult and the Sync purge of remotely deleted rows.
        /// </summary>
        protected static Dictionary<Guid, GebührenArtikel> Cache = new Dictionary<Guid, GebührenArtikel>();
        /// <summary>
        /// Set and cleared by Sync together with Manager.Syncing; while it is true, further Sync
        /// calls return immediately.
        /// </summary>
        public static bool Syncing = false;
       #endregion
    }
}
