/*
 * Maps rows of the local `users` MySQL table to shared in-memory objects and keeps that table in
 * step with the remote one. The static lookups run a query and hand each row to ParseFromResult,
 * which reuses or creates the one cached instance for that guid, fills it with change tracking
 * off, and then switches tracking on. After that, property setters mark the record dirty so that
 * Save writes it back. Delete soft-deletes the remote row before it removes the local row, and
 * Sync later carries such deletions to other local tables. Sync then copies whichever side has the
 * newer tstamp over the other.
 */
using MySqlConnector;
using Valnezo.LocalDatabase;
using Valnezo.RemoteDatabase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One user row. Deleted, TrackChanges, ChangesMade and Timestamp are not declared here; the
    /// setters below use them to block edits on deleted records and to mark unsaved changes.
    /// </summary>
    public class Benutzer : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Concatenated into every SQL string of this class except the two Sync SELECTs, which
        /// spell out `users` directly.
        /// </summary>
        public const String TableName = "users";

        /// <summary>
        /// Holds one instance per guid, so every lookup of the same user returns the same object
        /// and edits made through one reference show through all the others. ParseFromResult adds
        /// entries under a lock, Delete removes them, and nothing else in this class clears it.
        /// </summary>
        protected static Dictionary<Guid, Benutzer> Cache = new Dictionary<Guid, Benutzer>();
        /// <summary>
        /// Re-entry guard for Sync. It is set at the start of a run and cleared at the end,
        /// together with LocalDatabase.Manager.Syncing.
        /// </summary>
        public static bool Syncing = false;

        private Guid? id = null;
        private string name = null;
        private string nummer = null;
        private Guid? groupId = null;
        private bool disabled = false;
        private DateTime? lastLogin = null;
        /// <summary>
        /// Has no getter. Only Save, which writes it back, and PrüfePin, which compares against it,
        /// read this field.
        /// </summary>
        private string pin = null;

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Only ParseFromResult creates instances. Tracking starts off so that filling the new
        /// object from a row does not mark it as changed.
        /// </summary>
        protected Benutzer() : base()
        {
            this.TrackChanges = false;
        }

        private bool disposed = false;

        /// <summary>
        /// Finalizer path: clears the fields without disposing=true.
        /// </summary>
        ~Benutzer() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resets every property through its public setter. The disposed flag makes any later call
        /// a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
                // The setters throw RecordDeletedException while Deleted is true. Deleted is saved
                // and cleared here so the resets below can run, and it is restored at the end, so
                // a disposed deleted record still refuses edits.
                Boolean tmpDel = Deleted;
                Deleted = false;
                Id = null;
                OriginalId = null;
                Nummer = null;
                Pin = null;
                Name = null;
                LastLogin = null;
                Timestamp = null;
                GroupId = null;
                Disabled = false;
                // The setter calls above may have set ChangesMade while tracking was on. Turning
                // tracking off and clearing the flag afterwards leaves a disposed record that is
                // not dirty.
                this.TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                Deleted = tmpDel;
            }
        }

        /// <summary>
        /// Every setter in this class follows the same pattern. It throws when the record is marked
        /// deleted, stores the value, and sets ChangesMade only while TrackChanges is on.
        /// </summary>
        public Guid? Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.id = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// The guid the row had when it was loaded. Save, Delete and Reload address the row through
        /// this value, and Save never writes the guid column, so changing Id does not move or
        /// rename the row. Save and Delete call .Value on it and throw if it is null.
        /// </summary>
        protected Guid? OriginalId { get; set; } = null;
        /// <summary>
        /// Set only by ParseFromResult. It holds DateTime.MinValue when crdate cannot be read as a
        /// date.
        /// </summary>
        public DateTime? CreateDate { get; private set; } = null;

        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }

        public String Nummer
        {
            get
            {
                return this.nummer;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.nummer = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }

        public Guid? GroupId
        {
            get
            {
                return this.groupId;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.groupId = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public Boolean Disabled
        {
            get
            {
                return this.disabled;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.disabled = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public DateTime? LastLogin
        {
            get
            {
                return this.lastLogin;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.lastLogin = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Write-only. Use PrüfePin to test a candidate value against the stored one.
        /// </summary>
        public String Pin
        {
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.pin = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Cached lookup; same as NachId(id, false).
        /// </summary>
        public static Benutzer NachId(Guid id)
        {
            return NachId(id, false);
        }

        /// <summary>
        /// On a cache hit without forceReload, returns the cached object with no database access.
        /// Otherwise it reads the row and passes it to ParseFromResult, which overwrites the cached
        /// instance in place, so a forced reload also refreshes references callers already hold.
        /// Returns null when there is no connection, no matching row, or a query error.
        /// </summary>
        public static Benutzer NachId(Guid id, Boolean forceReload)
        {
            if (Cache.ContainsKey(id) && (forceReload == false))
            {
                return Cache[id];
            }
            else
            {
                using (MySqlConnection c = Manager.NewConnection)
                {
                    if (c != null)
                    {
                        using (MySqlCommand q = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE guid = @id", c))
                        {
                            // Guids are stored as the 16 bytes of ToByteArray, and the readers
                            // rebuild them with new Guid(bytes), which uses the same byte order.
                            q.Parameters.AddWithValue("@id", id.ToByteArray());
                            Manager.DatabaseQuery(null, q);
                            q.Prepare();
                            try
                            {
                                using (MySqlDataReader result = q.ExecuteReader())
                                {
                                    // The return inside the loop means only the first row is used.
                                    // It also leaves the using blocks directly, so the Release
                                    // call below runs only on the paths that fall through to null.
                                    while (result.Read())
                                    {
                                        return ParseFromResult(result);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Query errors are reported as warnings and do not propagate; the
                                // caller just gets null.
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(c);
                }
                return null;
            }
        }

        /// <summary>
        /// Always queries the database and never checks the cache first, but ParseFromResult still
        /// returns the cached instance for a known guid, refreshed from this row. When several rows
        /// share the same nummer, only the first one read is returned.
        /// </summary>
        public static Benutzer NachNummer(String nummer)
        {
            using (MySqlConnection c = Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE nummer = @nummer", c))
                    {
                        q.Parameters.AddWithValue("@nummer", nummer);
                        Manager.DatabaseQuery(null, q);
                        q.Prepare();
                        try
                        {
                            using (MySqlDataReader result = q.ExecuteReader())
                            {
                                while (result.Read())
                                {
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
                Manager.Release(c);
            }
            return null;
        }

        public static GuidRecordCollection<Benutzer> Alle()
        {
            return Alle(false);
        }
        /// <summary>
        /// Builds a new collection of every row in the table. The guid is read first so that a row
        /// whose user is already cached is not re-parsed; the existing object, including any
        /// unsaved edits, goes into the list. forceReload re-parses every row, which overwrites the
        /// cached objects. On a missing connection or an error, the list is empty or holds the rows
        /// read before the failure.
        /// </summary>
        public static GuidRecordCollection<Benutzer> Alle(Boolean forceReload)
        {
            GuidRecordCollection<Benutzer> newList = new GuidRecordCollection<Benutzer>();
            using (MySqlConnection c = Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("SELECT * FROM `" + TableName + "`", c))
                    {
                        Manager.DatabaseQuery(null, q);
                        try
                        {
                            using (MySqlDataReader result = q.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    Byte[] idbytes = new Byte[16];
                                    // Copies the 16 guid bytes from the start of the column into
                                    // idbytes.
                                    result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                                    Guid id = new Guid(idbytes);
                                    if ((Cache.ContainsKey(id) == false) || forceReload)
                                    {
                                        newList.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        newList.Add(id, Cache[id]);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(c);
            }
            return newList;
        }

        /// <summary>
        /// Resolves the group through Benutzergruppe.NachId. It is null only while GroupId is null;
        /// ParseFromResult stores Guid.Empty for a NULL group_guid, so a loaded record passes
        /// Guid.Empty to the lookup instead.
        /// </summary>
        public Benutzergruppe Benutzergruppe { get { return GroupId == null ? null : LocalDatabase.Tables.Benutzergruppe.NachId((Guid)GroupId); } }

        public static GuidRecordCollection<Benutzer> NachBenutzergruppe(Guid group)
        {
            return NachBenutzergruppe(group, false);
        }

        /// <summary>
        /// Same cache-reuse logic as Alle(forceReload), limited to rows whose group_guid equals the
        /// given group bytes.
        /// </summary>
        public static GuidRecordCollection<Benutzer> NachBenutzergruppe(Guid group, Boolean forceReload)
        {
            GuidRecordCollection<Benutzer> newList = new GuidRecordCollection<Benutzer>();
            using (MySqlConnection c = Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE `group_guid` = @groupid", c))
                    {
                        q.Parameters.AddWithValue("@groupid", group.ToByteArray());
                        Manager.DatabaseQuery(null, q);
                        q.Prepare();
                        try
                        {
                            using (MySqlDataReader result = q.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    Byte[] idbytes = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                                    Guid id = new Guid(idbytes);
                                    if ((Cache.ContainsKey(id) == false) || forceReload)
                                    {
                                        newList.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        newList.Add(id, Cache[id]);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(c);
            }
            return newList;
        }

        /// <summary>
        /// Empties the local table. Cache is left untouched, so objects already handed out stay in
        /// memory and are still returned by cached NachId calls.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection c = Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("TRUNCATE `" + TableName + "`", c))
                    {
                        Manager.DatabaseQuery(null, q);
                        q.Prepare();
                        try
                        {
                            q.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(c);
            }
        }

        /// <summary>
        /// Turns the current reader row into the cached instance for its guid. The lock keeps two
        /// readers from adding the same guid at once. Each column is read in its own try block with
        /// a fallback, so a column that fails to read does not reject the whole row. Only a failure
        /// outside those blocks, for example on guid or group_guid, makes it return null.
        /// </summary>
        protected static Benutzer ParseFromResult(MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {
                    Benutzer R;
                    Byte[] idbytes = new Byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                    Guid id = new Guid(idbytes);
                    if (Cache.ContainsKey(id))
                    {
                        // Reusing the existing object means a reload discards the dirty flag:
                        // tracking and ChangesMade are cleared before the row's values overwrite
                        // any unsaved edits.
                        R = Cache[id];
                        R.TrackChanges = false;
                        R.ChangesMade = false;
                    }
                    else
                    {
                        R = new Benutzer();
                        Cache.Add(id, R);
                    }
                    // Both values come from the row, so a reload also undoes an Id that was
                    // changed in memory.
                    R.OriginalId = R.Id = id;
                    try
                    {
                        R.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        R.CreateDate = DateTime.MinValue;
                    }
                    try
                    {
                        // The fallback uses the guid text. That text is 36 characters long, so
                        // PadLeft(4, '0') leaves it unchanged.
                        R.Nummer = result.GetString("nummer") ?? R.Id.ToString().PadLeft(4, '0');
                    }
                    catch
                    {
                        R.Nummer = R.Id.ToString().PadLeft(4, '0');
                    }
                    try
                    {
                        // The fallback name is "USER ID#" followed by the guid text.
                        R.Name = result.GetString("name") ?? "USER ID#" + R.Id.ToString();
                    }
                    catch
                    {
                        R.Name = "USER ID#" + R.Id.ToString();
                    }
                    try
                    {
                        R.Pin = result.GetString("pin");
                    }
                    catch
                    {
                        R.Pin = null;
                    }
                    try
                    {
                        R.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        R.Timestamp = null;
                    }
                    try
                    {
                        R.LastLogin = result.GetDateTime("lastlogin");
                    }
                    catch
                    {
                        R.LastLogin = null;
                    }
                    try
                    {
                        // Any value above zero counts as disabled, for example 1 gives true and 0
                        // gives false.
                        R.Disabled = (result.GetUInt16("disabled") > 0);
                    }
                    catch
                    {
                        R.Disabled = false;
                    }
                    // The field is written directly, bypassing the setter. A NULL group_guid
                    // becomes Guid.Empty, so GroupId is never null after a parse, which Save
                    // relies on when it calls groupId.Value.
                    if (result.IsDBNull(result.GetOrdinal("group_guid")))
                    {
                        R.groupId = Guid.Empty;
                    }
                    else
                    {
                        Byte[] groupidbytes = new Byte[16];
                        result.GetBytes(result.GetOrdinal("group_guid"), 0, groupidbytes, 0, 16);
                        R.groupId = new Guid(groupidbytes);
                    }
                    // Tracking is switched on only after every field is filled, so only later
                    // edits by callers set ChangesMade.
                    R.TrackChanges = true;
                    return R;
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Does nothing unless a tracked setter changed something since the last load or save. The
        /// row is found through OriginalId, and tstamp is set to NOW(), which makes the local row
        /// newer than the remote one for the next Sync. ChangesMade is cleared only after the
        /// UPDATE succeeds, so a failed save can be retried. groupId and OriginalId must be
        /// non-null, because .Value is called outside the try block.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (MySqlConnection c = Manager.NewConnection)
                {
                    if (c != null)
                    {
                        using (MySqlCommand q = new MySqlCommand("UPDATE `" + TableName + "` SET nummer = @nummer, name = @name, pin = @pin, group_guid = @group, disabled = @disabled, lastlogin = @lastlogin, tstamp = NOW() WHERE guid = @oid", c))
                        {
                            q.Parameters.AddWithValue("@nummer", nummer);
                            q.Parameters.AddWithValue("@pin", pin);
                            q.Parameters.AddWithValue("@name", name);
                            q.Parameters.AddWithValue("@group", groupId.Value.ToByteArray());
                            q.Parameters.AddWithValue("@disabled", disabled ? 1 : 0);
                            q.Parameters.AddWithValue("@lastlogin", lastLogin);
                            q.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, q);
                            q.Prepare();
                            try
                            {
                                q.ExecuteNonQuery();
                                ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(c);
                }
            }
        }

        /// <summary>
        /// Works in two phases. First the remote row is flagged deleted=1 and its tstamp is
        /// overwritten. Only if that succeeds is the local row removed, so a failed remote step
        /// leaves both the local row and this object untouched. Other machines then remove their
        /// local copy in Sync, which deletes locally every guid that the remote marks deleted.
        /// </summary>
        public void Delete()
        {
            bool remoteDone = false;
            using (MySqlConnection c = RemoteDatabase.Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("UPDATE `" + TableName + "` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", c))
                    {
                        q.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, q);
                        q.Prepare();
                        try
                        {
                            q.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(c);
            }
            // Without the remote flag, removing only the local row would let the next Sync see the
            // remote row as new and insert it again.
            if (!remoteDone)
            {
                return;
            }
            using (MySqlConnection c = Manager.NewConnection)
            {
                if (c != null)
                {
                    using (MySqlCommand q = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid = @oid", c))
                    {
                        q.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, q);
                        q.Prepare();
                        try
                        {
                            q.ExecuteNonQuery();
                            // After the local row is gone, the object leaves the cache, is marked
                            // deleted and is cleared. Dispose keeps Deleted true, so any later
                            // setter call throws RecordDeletedException.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            Deleted = true;
                            Dispose();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(c);
            }
        }

        /// <summary>
        /// Goes through a forced NachId, which refreshes the cached instance for this guid in
        /// place. Instances come only from ParseFromResult and are cached there, so normally this
        /// object is the one refreshed; the returned reference is not needed. Does nothing once
        /// OriginalId is null, as it is after Delete.
        /// </summary>
        public void Reload()
        {
            if (OriginalId != null)
            {
                NachId((Guid)OriginalId, true);
            }
        }

        /// <summary>
        /// Reconciles the local and remote tables in a fixed order. It applies remote deletions
        /// locally, compares guid and tstamp on both sides, pulls remote rows that are new or newer
        /// into the local table, and pushes local rows that are new or newer to the remote table.
        /// It returns at once when a sync is already running or Manager.PauseSync is set. Any
        /// exception ends the run and is recorded in Global.SyncResult; statements already executed
        /// are not rolled back, because no transaction is used.
        /// </summary>
        public static void Sync()
        {
            if (Syncing || Manager.PauseSync) return;
            Valnezo.LocalDatabase.Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("Benutzer sync", 0, 0, false);

            try
            {
                using (MySqlConnection l = Valnezo.LocalDatabase.Manager.NewConnection)
                using (MySqlConnection r = RemoteDatabase.Manager.NewConnection)
                {
                    Dictionary<Guid, DateTime> localList = new Dictionary<Guid, DateTime>();
                    Dictionary<Guid, DateTime> remoteList = new Dictionary<Guid, DateTime>();
                    Dictionary<String, Byte[]> newLocals = new Dictionary<string, byte[]>();
                    Dictionary<String, Byte[]> newRemotes = new Dictionary<string, byte[]>();
                    List<Guid> remoteOutdated = new List<Guid>();
                    List<Guid> localOutdated = new List<Guid>();

                    Dictionary<String, Byte[]> toLocalChange = new Dictionary<string, byte[]>();
                    Dictionary<String, Byte[]> toRemoteChange = new Dictionary<string, byte[]>();
                    Dictionary<String, Byte[]> toRemove = new Dictionary<string, byte[]>();
                    // Collects the remote rows that are flagged deleted, naming their parameters
                    // @id1, @id2 and so on, in read order.
                    using (MySqlCommand q = new MySqlCommand("SELECT `guid` FROM `" + TableName + "` WHERE deleted = 1", r))
                    {
                        using (MySqlDataReader result = q.ExecuteReader())
                        {
                            int deletedCount = 0;
                            while (result.Read())
                            {
                                deletedCount++;
                                Byte[] idbytes = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                                toRemove.Add("@id" + deletedCount.ToString(), idbytes);
                            }
                            result.Close();
                        }
                    }
                    // Deleting these locally before the local guid list is read keeps them out of
                    // localList. Otherwise they would be absent from remoteList, which skips
                    // deleted rows, and would be pushed back to the remote side as new rows.
                    // Example: with two flagged rows the statement becomes "DELETE ... WHERE guid
                    // IN (@id1,@id2)", and each name is bound to its 16 guid bytes.
                    if (toRemove.Count > 0)
                    {
                        using (MySqlCommand q = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid IN (" + String.Join(",", toRemove.Keys.Select(x => x).ToArray()) + ")", l))
                        {
                            foreach (KeyValuePair<string, byte[]> v in toRemove)
                            {
                                q.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, q);
                            q.Prepare();
                            q.ExecuteNonQuery();
                        }
                    }

                    // Reads the guid and tstamp of every local row. A tstamp that cannot be read
                    // as a date throws here and ends the whole sync through the outer catch.
                    using (MySqlCommand q = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "`", l))
                    {
                        using (MySqlDataReader result = q.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                Byte[] idbytes = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                                Guid id = new Guid(idbytes);
                                localList.Add(id, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }
                    // Rows flagged deleted on the remote side are excluded, so they are never
                    // pulled into the local table.
                    using (MySqlCommand q = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", r))
                    {
                        using (MySqlDataReader result = q.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                Byte[] idbytes = new Byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, idbytes, 0, 16);
                                Guid id = new Guid(idbytes);
                                remoteList.Add(id, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }
                    // Sorts each local guid into one of three cases. A guid missing on the remote
                    // side is new there; a local tstamp that is newer means the remote copy is
                    // outdated; an older local tstamp means the local copy is outdated. Equal
                    // timestamps need nothing. Example: local 10:05 against remote 10:00 puts the
                    // guid into remoteOutdated.
                    int count = 0;
                    foreach (Guid id in localList.Keys)
                    {
                        if (remoteList.ContainsKey(id) == false)
                        {
                            count++;
                            newRemotes.Add("@id" + count.ToString(), id.ToByteArray());
                        }
                        else if (remoteList[id] < localList[id])
                        {
                            remoteOutdated.Add(id);
                        }
                        else if (remoteList[id] > localList[id])
                        {
                            localOutdated.Add(id);
                        }
                    }
                    count = 0;
                    // A remote guid with no local row becomes a new local row.
                    foreach (Guid id in remoteList.Keys)
                    {
                        if (localList.ContainsKey(id) == false)
                        {
                            count++;
                            newLocals.Add("@id" + count.ToString(), id.ToByteArray());
                        }
                    }
                    // Merges new and outdated guids for each direction into one parameter list.
                    // The counter keeps running across both loops so the names stay unique; for
                    // example, two new rows and one outdated row give @id1, @id2 and @id3.
                    count = 0;
                    foreach (KeyValuePair<String, Byte[]> g in newLocals)
                    {
                        count++;
                        toLocalChange.Add("@id" + count.ToString(), g.Value);
                    }
                    foreach (Guid g in localOutdated)
                    {
                        count++;
                        toLocalChange.Add("@id" + count.ToString(), g.ToByteArray());
                    }
                    count = 0;
                    foreach (KeyValuePair<String, Byte[]> g in newRemotes)
                    {
                        count++;
                        toRemoteChange.Add("@id" + count.ToString(), g.Value);
                    }
                    foreach (Guid g in remoteOutdated)
                    {
                        count++;
                        toRemoteChange.Add("@id" + count.ToString(), g.ToByteArray());
                    }
                    // The progress maximum is the number of rows to be written on both sides
                    // together.
                    UInt32 progressMaximum = (uint)(toLocalChange.Count + toRemoteChange.Count);
                    UInt32 progressValue = 0;
                    Global.ProgressForm.ProgressCallback("Benutzer sync", progressMaximum, progressValue, false);
                    // Reads the full remote rows for every guid to pull, in one IN query, and
                    // writes each one into the local table.
                    if (toLocalChange.Count > 0)
                    {
                        using (MySqlCommand q = new MySqlCommand("SELECT `users`.* FROM `users` WHERE guid IN (" + String.Join(",", toLocalChange.Keys.Select(x => x).ToArray()) + ")", r))
                        {
                            foreach (KeyValuePair<string, byte[]> v in toLocalChange)
                            {
                                q.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, q);
                            using (MySqlDataReader result = q.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    Byte[] guidBytes = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidBytes, 0, 16);
                                    Guid guid = new Guid(guidBytes);
                                    Boolean newItem = false;
                                    // newItem is set when ByteArrayCompare matches this row's guid
                                    // bytes against one of the newLocals entries. New rows get an
                                    // INSERT; outdated rows get an UPDATE of the existing local
                                    // row.
                                    foreach (Byte[] guidTestBytes in newLocals.Values)
                                    {
                                        if (ByteArrayCompare(guidBytes, guidTestBytes))
                                        {
                                            newItem = true;
                                            break;
                                        }
                                    }
                                    using (MySqlCommand p = new MySqlCommand(newItem ?
                                        "INSERT INTO `" + TableName + "` SET nummer = @nummer,pin = @pin,name = @name,group_guid = @group_guid, disabled = @disabled, lastlogin = @lastlogin, tstamp = @tstamp, `crdate`=@crdate, guid = @guid"
                                    :
                                        "UPDATE `" + TableName + "` SET nummer = @nummer,pin = @pin,name = @name,group_guid = @group_guid, disabled = @disabled, lastlogin = @lastlogin, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid"
                                        , l))
                                    {
                                        progressValue++;
                                        Global.ProgressForm.ProgressCallback("Benutzer sync", progressMaximum, progressValue, false);
                                        p.Parameters.AddWithValue("@guid", guidBytes);
                                        // crdate and tstamp are copied unchanged from the source
                                        // row, so after the write both sides hold the same tstamp
                                        // and the next Sync finds nothing to do for this guid.
                                        p.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        p.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        p.Parameters.AddWithValue("@nummer", result.GetString("nummer"));
                                        p.Parameters.AddWithValue("@pin", result.GetString("pin"));
                                        p.Parameters.AddWithValue("@name", result.GetString("name"));
                                        if (result.IsDBNull(result.GetOrdinal("group_guid")))
                                        {
                                            p.Parameters.AddWithValue("@group_guid", null);
                                        }
                                        else
                                        {
                                            Byte[] groupidbytes = new Byte[16];
                                            result.GetBytes(result.GetOrdinal("group_guid"), 0, groupidbytes, 0, 16);
                                            p.Parameters.AddWithValue("@group_guid", groupidbytes);
                                        }
                                        p.Parameters.AddWithValue("@disabled", result.GetUInt16("disabled"));
                                        // A lastlogin that cannot be read as a date, such as NULL,
                                        // is written as a null parameter.
                                        try
                                        {
                                            p.Parameters.AddWithValue("@lastlogin", result.GetDateTime("lastlogin"));
                                        }
                                        catch
                                        {
                                            p.Parameters.AddWithValue("@lastlogin", null);
                                        }
                                        Valnezo.LocalDatabase.Manager.DatabaseQuery(null, p);
                                        p.Prepare();
                                        p.ExecuteNonQuery();
                                        // Refreshes the cached instance from the local row that
                                        // was just written, so objects already held by callers
                                        // show the pulled values.
                                        NachId(guid, true);
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                    // The same copy in the other direction: full local rows for every guid to
                    // push, inserted or updated on the remote side. The cache needs no refresh
                    // here, because it mirrors the local rows, which are unchanged.
                    if (toRemoteChange.Count > 0)
                    {
                        using (MySqlCommand q = new MySqlCommand("SELECT `users`.* FROM `users` WHERE guid IN (" + String.Join(",", toRemoteChange.Keys.Select(x => x.ToString()).ToArray()) + ")", l))
                        {
                            foreach (KeyValuePair<string, byte[]> v in toRemoteChange)
                            {
                                q.Parameters.AddWithValue(v.Key, v.Value);
                            }
                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, q);
                            q.Prepare();
                            using (MySqlDataReader result = q.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    Byte[] guidBytes = new Byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidBytes, 0, 16);
                                    Guid guid = new Guid(guidBytes);
                                    Boolean newItem = false;
                                    foreach (Byte[] guidTestBytes in newRemotes.Values)
                                    {
                                        if (ByteArrayCompare(guidBytes, guidTestBytes))
                                        {
                                            newItem = true;
                                            break;
                                        }
                                    }
                                    using (MySqlCommand p = new MySqlCommand(newItem ?
                                        "INSERT INTO `" + TableName + "` SET nummer = @nummer,pin = @pin,name = @name,group_guid = @group_guid, disabled = @disabled, lastlogin = @lastlogin, `crdate`=@crdate,tstamp = @tstamp, guid = @guid"
                                    :
                                        "UPDATE `" + TableName + "` SET nummer = @nummer,pin = @pin,name = @name,group_guid = @group_guid, disabled = @disabled, lastlogin = @lastlogin, `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid"
                                        , r))
                                    {
                                        progressValue++;
                                        Global.ProgressForm.ProgressCallback("Benutzer sync", progressMaximum, progressValue, false);
                                        p.Parameters.AddWithValue("@guid", guidBytes);
                                        p.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        p.Parameters.AddWithValue("@id", result.GetUInt32("id"));

                                        p.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        p.Parameters.AddWithValue("@nummer", result.GetString("nummer"));
                                        p.Parameters.AddWithValue("@pin", result.GetString("pin"));
                                        p.Parameters.AddWithValue("@name", result.GetString("name"));
                                        if (result.IsDBNull(result.GetOrdinal("group_guid")))
                                        {
                                            p.Parameters.AddWithValue("@group_guid", null);
                                        }
                                        else
                                        {
                                            Byte[] groupidbytes = new Byte[16];
                                            result.GetBytes(result.GetOrdinal("group_guid"), 0, groupidbytes, 0, 16);
                                            p.Parameters.AddWithValue("@group_guid", groupidbytes);
                                        }
                                        p.Parameters.AddWithValue("@disabled", result.GetUInt16("disabled"));
                                        try
                                        {
                                            p.Parameters.AddWithValue("@lastlogin", result.GetDateTime("lastlogin"));
                                        }
                                        catch
                                        {
                                            p.Parameters.AddWithValue("@lastlogin", null);
                                        }
                                        Valnezo.LocalDatabase.Manager.DatabaseQuery(null, p);
                                        p.Prepare();
                                        p.ExecuteNonQuery();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                }
                // Reached only when every step above completed without an exception.
                Global.SyncResult.Benutzer = true;
                Global.SyncResult.BenutzertMessage = "";

            }
            catch (Exception e)
            {
                Global.SyncResult.Benutzer = false;
                Global.SyncResult.BenutzertMessage = e.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.Benutzer:Sync", "Fehler bei der Datenbankabfrage", e, Valnezo.Log.Type.Warning);
            }
            // Clears both guard flags after both success and failure, so the next Sync can run.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Draws random guids until one has no row in the local table and returns it. Only the
        /// local table is checked. COUNT(*) comes back as a long, hence the cast.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                using (MySqlConnection c = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid g = Guid.NewGuid();
                        using (MySqlCommand q = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `guid` = @guid", c))
                        {
                            q.Parameters.AddWithValue("@guid", g.ToByteArray());
                            q.Prepare();
                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, q);
                            if ((long)q.ExecuteScalar() == 0)
                            {
                                return g;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new local row with a fresh guid and crdate = NOW(). On any exception,
        /// including a missing connection, it asks the user whether to retry, using
        /// Global.CurrentForm as dialog owner when one is set, and loops until the insert succeeds
        /// or the user cancels. Returns true only after a successful insert. The new user is not
        /// put into the cache; a later lookup such as NachNummer loads it.
        /// </summary>
        public static Boolean Create(String Nummer, String Pin, String Name, Guid Group, Boolean Disabled)
        {
            Boolean ok = false;
            Boolean abort = false;
            do
            {
                try
                {
                    using (MySqlConnection conn = Manager.NewConnection)
                    {
                        if (conn != null)
                        {
                            using (MySqlCommand sql = new MySqlCommand("INSERT INTO `" + TableName + "` SET `nummer` = @nummer, `pin` = @pin, `name` = @name, `group_guid` = @group, `disabled` = @disabled, `guid` = @guid, `crdate` = NOW()", conn))
                            {
                                sql.Parameters.AddWithValue("@guid", FreeGuid.ToByteArray());
                                sql.Parameters.AddWithValue("@group", Group.ToByteArray());
                                sql.Parameters.AddWithValue("@nummer", Nummer);
                                sql.Parameters.AddWithValue("@pin", Pin);
                                sql.Parameters.AddWithValue("@name", Name);
                                sql.Parameters.AddWithValue("@disabled", Disabled ? 1 : 0);

                                sql.Prepare();
                                Valnezo.LocalDatabase.Manager.DatabaseQuery(null, sql);
                                sql.ExecuteNonQuery();
                                ok = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }
                        Manager.Release(conn);
                    }
                }
                catch
                {
                    // Cancel sets abort and ends the loop with false; Retry leaves abort false and
                    // runs the insert again with a new guid.
                    abort = (Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen des Nutzers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Nutzers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning)) == DialogResult.Cancel;
                }
            } while (!ok && !abort);
            if (abort) return false;
            return true;
        }

        /// <summary>
        /// True only when a non-blank pin is stored, the input equals it exactly with
        /// case-sensitive ordinal string equality, and the user is not disabled. Example: stored
        /// "1234" with input "1234" and Disabled false gives true; a stored null or whitespace pin
        /// gives false for any input.
        /// </summary>
        public Boolean PrüfePin(String pin)
        {
            return (!String.IsNullOrWhiteSpace(this.pin) && this.pin == pin && !this.disabled);
        }

        /// <summary>
        /// Counts local users in the group Global.AdminGroupId and reports whether at least one
        /// exists. Errors lead to the same retry or cancel prompt as Create. On cancel it calls
        /// Machine.Shutdown() and then still returns found, which is false at that point.
        /// </summary>
        public static Boolean AdministratorVorhanden()
        {
            Boolean done = false;
            Boolean abort = false;
            Boolean found = false;

            do
            {
                try
                {
                    using (MySqlConnection conn = Manager.NewConnection)
                    {
                        if (conn != null)
                        {
                            using (MySqlCommand sql = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `group_guid` = @group", conn))
                            {
                                sql.Parameters.AddWithValue("@group", Global.AdminGroupId.ToByteArray());

                                sql.Prepare();
                                Valnezo.LocalDatabase.Manager.DatabaseQuery(null, sql);
                                var res = sql.ExecuteScalar();
                                // A null scalar counts as no administrator; otherwise the COUNT(*)
                                // result is cast to long and compared with zero.
                                found = (res != null && (long)res > 0);
                                done = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }
                        Manager.Release(conn);
                    }
                }
                catch
                {
                    abort = (Global.CurrentForm == null ? MessageBox.Show("Fehler beim Prüfen oder Erstellen des Administrator-Nutzers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) : MessageBox.Show(Global.CurrentForm, "Fehler beim Prüfen oder Erstellen des Administrator-Nutzers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning)) == DialogResult.Cancel;
                }
            } while (!done && !abort);
            // Reached after a successful count or after the user cancelled; Machine.Shutdown() is
            // called only in the cancel case.
            if (abort) { Machine.Shutdown(); }
            return found;
        }
    }

}
