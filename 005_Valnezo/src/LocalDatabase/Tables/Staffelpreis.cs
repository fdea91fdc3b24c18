/*
 * Maps rows of the product_prices table to Staffelpreis objects and keeps that table in step with
 * the table of the same name in the remote database. The loaders ById, All and ByProduct read rows
 * and pass each one through ParseFromResult. ParseFromResult reuses or adds the instance in the
 * shared static Cache keyed by Guid, so a Guid loaded twice yields the same object. Property
 * setters mark ChangesMade once tracking is on, and Save writes those changes back, re-keying the
 * cache when Id changed. Delete flags the row remotely before removing it locally, Sync compares
 * timestamps on both sides and copies missing or newer rows each way, and Create inserts a row
 * under a Guid from FreeGuid.
 */
using MySqlConnector;
using Valnezo.Log;
using Valnezo.RemoteDatabase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// Stellt alle notwendigen Funktionen für die Tabelle {@link Staffelpreis} der lokalen Datenbank bereit
    /// </summary>
    public class Staffelpreis : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Used by the queries outside Sync; Sync and its nested commands write the name
        /// `product_prices` literally, so a rename has to change both.
        /// </summary>
        public const string TableName = "product_prices";
        /// <summary>
        /// Instances are created in this class only by ParseFromResult; tracking starts off so the
        /// setter calls made while filling a new object do not set ChangesMade.
        /// </summary>
        protected Staffelpreis() { TrackChanges = false; }
        /// <summary>
        /// The finalizer runs the same field reset as Dispose(), because the disposing branch below
        /// is empty.
        /// </summary>
        ~Staffelpreis() { Dispose(false); }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Resets every value field once; the disposed flag makes a second call do nothing.
        /// CreateDate is not cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
                // Deleted is saved and cleared first because every setter used below throws
                // RecordDeletedException while Deleted is true; it is restored afterwards, so an
                // instance disposed by Delete stays marked as deleted.
                bool deleted = this.Deleted;
                this.Deleted = false;
                this.OriginalId = (this.Id = (new Guid?()));
                this.ProduktId = null;
                this.Rabatt = decimal.Zero;
                this.Preis = this.MinAmount = decimal.Zero;
                this.Timestamp = null;
                // With both flags false, a later Save on a disposed instance returns without
                // touching the database.
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                this.Deleted = deleted;
            }
        }
        private bool disposed = false;
        /// <summary>
        /// Id and the four properties below share one setter rule: they throw
        /// RecordDeletedException once the record is marked deleted, and otherwise set ChangesMade
        /// only while TrackChanges is true.
        /// </summary>
        private Nullable<Guid> id = null;
        /// <summary>
        /// ID des Datensatzes
        /// </summary>
        public Nullable<Guid> Id { get => id; set { if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); else { id = value; if (TrackChanges) ChangesMade = true; } } }
        /// <summary>
        /// Holds the Guid the row had when it was parsed or last saved; Save, Delete and Reload use
        /// it in their WHERE clause, so a changed Id can still find the stored row. Unlike Id, it
        /// has no Deleted check.
        /// </summary>
        protected Nullable<Guid> OriginalId { get; set; }

        /// <summary>
        /// CreateDate des Datensatzes
        /// </summary>
        public Nullable<DateTime> CreateDate { get; private set; }
        /// <summary>
        /// Stored in the binary column product_guid; ParseFromResult gives it a value for every
        /// parsed row, even when the column is NULL.
        /// </summary>
        private Nullable<Guid> produktId = null;
        /// <summary>
        /// ProduktId des Datensatzes
        /// </summary>
        public Nullable<Guid> ProduktId { get => produktId; set { if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); else { produktId = value; if (TrackChanges) ChangesMade = true; } } }
        /// <summary>
        /// Column min_amount; All sorts a product's rows ascending by it and ByProduct sorts them
        /// descending.
        /// </summary>
        private decimal minAmount;
        /// <summary>
        /// MinAmount des Datensatzes
        /// </summary>
        public decimal MinAmount { get => minAmount; set { if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); else { minAmount = value; if (TrackChanges) ChangesMade = true; } } }
        /// <summary>
        /// Column price.
        /// </summary>
        private decimal preis;
        /// <summary>
        /// Preis des Datensatzes
        /// </summary>
        public decimal Preis { get => preis; set { if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); else { preis = value; if (TrackChanges) ChangesMade = true; } } }
        /// <summary>
        /// Column discount.
        /// </summary>
        private decimal rabatt;
        /// <summary>
        /// Rabatt des Datensatzes
        /// </summary>
        public decimal Rabatt { get => rabatt; set { if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); else { rabatt = value; if (TrackChanges) ChangesMade = true; } } }

        /// <summary>
        /// Ermittelt des zugehörige Element aus Produkt in Abhängigkeit von <see cref="ProduktId"/>.
        /// </summary>
        public Artikel Produkt => Artikel.ById(produktId.Value);

        /// <summary>
        /// Gibt, falls gefunden, den Datensatz der Tabelle {@link Staffelpreis} zu gegeben ID aus der lokalen Datenbank zurück
        /// </summary>
        /// <param name="id">der Primärschlüssel des zu suchenden Datensatzes</param>
        /// <returns>Der gefundene Datensatz oder null</returns>
        public static Staffelpreis ById(Guid id) => ById(id, false);

        /// <summary>
        /// Gibt, falls gefunden, den Datensatz der Tabelle {@link Staffelpreis} zu gegeben ID aus der lokalen Datenbank zurück
        /// </summary>
        /// <param name="id">der Primärschlüssel des zu suchenden Datensatzes</param>
        /// <param name="forceReload">erzwingt den erneuten Datenbankzugriff, statt die Daten aus dem Cache zu entnehmen</param>
        /// <returns>Der gefundene Datensatz oder null</returns>
        public static Staffelpreis ById(Guid id, bool forceReload)
        {
            // A cache hit returns the shared instance without a query. With forceReload the row is
            // read again, and ParseFromResult overwrites the cached object in place, so every
            // holder of that object sees the new values.
            if (Cache.ContainsKey(id) && !forceReload) return Cache[id];
            using (MySqlConnection connection = Manager.NewConnection)
            {
                // Without a connection the query is skipped and the method ends with null.
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE guid = @id", connection))
                    {
                        // Guids are stored as the 16 bytes of Guid.ToByteArray and read back with
                        // new Guid(byte[]); every query in this class relies on that same byte
                        // order.
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            // Returns the first row only. A guid selects at most one row here, so
                            // no further row is read. A failing query is logged as a warning and
                            // the method falls through to null.
                            using (MySqlDataReader result = command.ExecuteReader())
                                while (result.Read())
                                    return ParseFromResult(result);
                        }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                    }
                // Reached when no row came back, the query failed or there was no connection.
                Manager.Release(connection);
            }
            // Null covers all three cases: not found, no connection, or an error.
            return null;
        }

        /// <summary>
        /// Gibt alle Elemente der Tabelle aus der lokalen Datenbank zurück
        /// </summary>
        /// <returns>Eine Liste aller Einträge</returns>
        public static GuidRecordCollection<Staffelpreis> All() => All(false);

        /// <summary>
        /// Gibt alle Elemente der Tabelle aus der lokalen Datenbank zurück
        /// </summary>
        /// <param name="forceReload">erzwingt den erneuten Datenbankzugriff, statt die Daten aus dem Cache zu entnehmen</param>
        /// <returns>Eine Liste aller Einträge</returns>
        public static GuidRecordCollection<Staffelpreis> All(bool forceReload)
        {
            // A new collection is built on each call, but its entries are the shared cached
            // instances.
            GuidRecordCollection<Staffelpreis> Staffelpreises = new GuidRecordCollection<Staffelpreis>();
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` ORDER BY `product` ASC, `min_amount` ASC", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        try
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                                while (result.Read())
                                {
                                    byte[] guid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Guid = new Guid(guid);
                                    // The single | evaluates both sides, with the same result as
                                    // ||. Uncached rows, or every row under forceReload, are
                                    // parsed, which also adds them to Cache. Otherwise the cached
                                    // object is used unchanged. Example: a cached row whose Preis
                                    // was edited but not saved comes back from All() with the
                                    // edited value, while All(true) overwrites it with the stored
                                    // value and clears ChangesMade. If parsing fails, a null entry
                                    // is added under that Guid.
                                    if (!Cache.ContainsKey(Guid) | forceReload) Staffelpreises.Add(Guid, ParseFromResult(result));
                                    else Staffelpreises.Add(Guid, Cache[Guid]);
                                }
                        }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                    }
                // The connection is released after the reader is closed, whether or not the query
                // succeeded.
                Manager.Release(connection);
            }
            return Staffelpreises;
        }

        /// <summary>
        /// Gibt alle Elemente der Tabelle zu einem Produkt aus der lokalen Datenbank zurück
        /// </summary>
        /// <returns>Eine Liste aller Einträge des Produkts</returns>
        public static GuidRecordCollection<Staffelpreis> ByProduct(Guid productId) => ByProduct(productId, false);

        /// <summary>
        /// Gibt alle Elemente der Tabelle zu einem Produkt aus der lokalen Datenbank zurück
        /// </summary>
        /// <param name="forceReload">erzwingt den erneuten Datenbankzugriff, statt die Daten aus dem Cache zu entnehmen</param>
        /// <returns>Eine Liste aller Einträge des Produkts</returns>
        public static GuidRecordCollection<Staffelpreis> ByProduct(Guid productId, bool forceReload)
        {
            // Works like All but only for rows whose product_guid equals productId, ordered by
            // min_amount descending. Example: rows with MinAmount 1, 10 and 50 come back as 50,
            // 10, 1, so the first entry has the largest MinAmount.
            GuidRecordCollection<Staffelpreis> Staffelpreises = new GuidRecordCollection<Staffelpreis>();
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE product_guid = @product ORDER BY `min_amount` DESC", connection))
                    {
                        // The product id is compared as its 16 ToByteArray bytes, the same form
                        // ParseFromResult reads from product_guid.
                        command.Parameters.AddWithValue("@product", productId.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                                while (result.Read())
                                {
                                    byte[] guid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Guid = new Guid(guid);
                                    if (!Cache.ContainsKey(Guid) | forceReload) Staffelpreises.Add(Guid, ParseFromResult(result));
                                    else Staffelpreises.Add(Guid, Cache[Guid]);
                                }
                        }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                    }
                Manager.Release(connection);
            }
            return Staffelpreises;
        }

        /// <summary>
        /// Verwirft alle Daten in der Tabelle {@link Staffelpreis} der lokalen Datenbank
        /// </summary>
        public static void Purge()
        {
            // TRUNCATE removes every row of the table in one statement. The static Cache is not
            // touched here, so ById without forceReload still returns the earlier instances.
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("TRUNCATE `" + TableName + "`", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        // A failure is only logged; the caller gets no signal.
                        try { command.ExecuteNonQuery(); }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                    }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Erstellt aus einem Ergebnis von MySQL (Format: SELECT *) ein {@link Staffelpreis} Objekt
        /// </summary>
        /// <param name="result">Einzelerbnis für {@link Staffelpreis}</param>
        protected static Staffelpreis ParseFromResult(MySqlDataReader result)
        {
            // Holds the Cache lock while looking up, adding and filling the instance. Sync takes
            // the same lock when it removes deleted ids.
            lock (Cache) try
                {
                    Staffelpreis Staffelpreis;
                    byte[] guid = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                    Guid Guid = new Guid(guid);
                    // A cached instance is refilled in place. Tracking is switched off so the
                    // assignments below do not flag changes, and ChangesMade is cleared, which
                    // discards any unsaved edits on that object.
                    if (Cache.ContainsKey(Guid))
                    {
                        Staffelpreis = Cache[Guid];
                        Staffelpreis.TrackChanges = false;
                        Staffelpreis.ChangesMade = false;
                    }
                    else
                    {
                        Staffelpreis = new Staffelpreis();
                        Cache.Add(Guid, Staffelpreis);
                    }
                    // Id and OriginalId both get the row guid, so a following Save targets exactly
                    // this row.
                    Staffelpreis.Id = (Staffelpreis.OriginalId = new Guid?(Guid));

                    // A NULL product_guid is stored as new Guid() rather than null, so ProduktId
                    // has a value for every parsed row and Produkt can call .Value.
                    if (result.IsDBNull(result.GetOrdinal("product_guid"))) Staffelpreis.ProduktId = new Guid(); else { guid = new byte[16]; result.GetBytes(result.GetOrdinal("product_guid"), 0, guid, 0, 16); Staffelpreis.ProduktId = new Guid(guid); }

                    // CreateDate has a private setter, so it is set only here; an unreadable
                    // crdate becomes DateTime.MinValue.
                    try { Staffelpreis.CreateDate = new DateTime?(result.GetDateTime("crdate")); }
                    catch { Staffelpreis.CreateDate = new Nullable<DateTime>(DateTime.MinValue); }
                    // Each decimal column falls back to zero when GetDecimal throws, as it does
                    // for a NULL value.
                    try { Staffelpreis.MinAmount = result.GetDecimal("min_amount"); }
                    catch { Staffelpreis.MinAmount = decimal.Zero; }
                    try { Staffelpreis.Preis = result.GetDecimal("price"); }
                    catch { Staffelpreis.Preis = decimal.Zero; }
                    try { Staffelpreis.Rabatt = result.GetDecimal("discount"); }
                    catch { Staffelpreis.Rabatt = decimal.Zero; }

                    // An unreadable tstamp leaves Timestamp without a value instead of failing the
                    // row.
                    try { Staffelpreis.Timestamp = new Nullable<DateTime>(result.GetDateTime("tstamp")); }
                    catch { Staffelpreis.Timestamp = new Nullable<DateTime>(); }

                    // From here on, any setter call marks the record for Save.
                    Staffelpreis.TrackChanges = true;
                    return Staffelpreis;
                }
                catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
            // Reached after any error while parsing, which has been logged. ById then returns
            // null, and All and ByProduct store null for that Guid.
            return null;
        }

        /// <summary>
        /// Speichert Änderungen am entsprechenden Datensatz in die lokale Datenbank
        /// </summary>
        public void Save()
        {
            // Nothing is written unless a setter ran while tracking was on.
            if (ChangesMade)
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    // The UPDATE also writes the guid column, which lets Id change, and matches
                    // the row by OriginalId. Setting tstamp = NOW() makes the local row newer than
                    // the remote copy, which Sync then detects by comparing timestamps.
                    if (connection != null)
                        using (MySqlCommand command = new MySqlCommand("UPDATE `" + TableName + "` SET guid = @guid, product_guid = @product, min_amount = @minamount, price = @price, discount = @discount, tstamp = NOW() WHERE guid = @oid", connection))
                        {
                            // Id, ProduktId and OriginalId must all have values; .Value on an
                            // empty Nullable throws InvalidOperationException before the try
                            // block.
                            command.Parameters.AddWithValue("@guid", Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@product", produktId.Value.ToByteArray());
                            command.Parameters.AddWithValue("@minamount", minAmount);
                            command.Parameters.AddWithValue("@price", preis);
                            command.Parameters.AddWithValue("@discount", rabatt);
                            command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, command);
                            command.Prepare();
                            try
                            {
                                command.ExecuteNonQuery();
                                // After a successful update that changed the key, the cache entry
                                // moves to the new Guid and OriginalId follows. Example:
                                // OriginalId A and Id B remove Cache[A], add Cache[B] = this and
                                // set OriginalId to B, so the next Save or Delete matches B.
                                if (OriginalId != Id)
                                {
                                    Cache.Remove(OriginalId.Value);
                                    Cache.Add(Id.Value, this);
                                    OriginalId = Id;
                                }
                                // Cleared only after a successful update; after a failure the flag
                                // stays set, so calling Save again writes the same changes.
                                ChangesMade = false;
                            }
                            catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                        }
                    Manager.Release(connection);
                }
        }

        /// <summary>
        /// Markiert den Datensatz anhand von ID in der entfernten Datenbank als gelöscht, entfernt ihn aus der lokalen Datenbank und markiert die lokale Instanz als gelöscht
        /// </summary>
        public void Delete()
        {
            // The local delete below runs only if this flag was set by the remote step.
            bool remoteDeleted = false;
            using (MySqlConnection connection = RemoteDatabase.Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("UPDATE `" + TableName + "` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        // Set only when the remote statement did not throw; a missing remote
                        // connection also leaves it false.
                        try { command.ExecuteNonQuery(); remoteDeleted = true; }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message); }
                    }
                Manager.Release(connection);
            }

            // After a remote failure the local row, the cache entry and this instance are left
            // unchanged.
            if (!remoteDeleted) return;
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlCommand command = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            // The instance leaves the cache and is then marked deleted, so any
                            // later setter call throws. Dispose then clears the values while
                            // keeping Deleted.
                            if (Cache.ContainsKey(OriginalId.Value)) Cache.Remove(OriginalId.Value);
                            Deleted = true;
                            Dispose();
                        }
                        catch (Exception e) { Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message); }
                    }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Lädt den Datensatz neu
        /// </summary>
        public void Reload()
        {
            // The forced ById result is not kept; it refreshes this object only while this object
            // is the instance cached under OriginalId, because ParseFromResult refills that cached
            // instance in place.
            if (OriginalId.HasValue) ById(OriginalId.Value, true);
        }

        /// <summary>
        /// Synchronisiert alle Inhalte der Tabelle {@link Staffelpreis} der lokalen Datenbank mit denen der entfernten Datenbank
        /// </summary>
        public static void Sync()
        {
            // Returns at once while a sync of this table is running or syncing is paused. The
            // single | evaluates both flags.
            if (Syncing | Manager.PauseSync) return;

            // Sets both the class flag and Manager.Syncing. Both are cleared at the end, after
            // success or after the catch block below.
            Manager.Syncing = Syncing = true;

            Global.ProgressForm.ProgressCallback("Staffelpreis sync", 0, 0, false);
            try
            {
                using (MySqlConnection localConnection = Manager.NewConnection)
                    using (MySqlConnection remoteConnection = RemoteDatabase.Manager.NewConnection)
                    {
                        // The two timestamp maps are keyed by guid. remoteMissing holds local
                        // guids absent remotely and localMissing holds remote guids absent
                        // locally. The three parameter maps pair parameter names such as @id1 with
                        // guid bytes for IN lists.
                        Dictionary<Guid, DateTime> localTimestamps = new Dictionary<Guid, DateTime>();
                        Dictionary<Guid, DateTime> remoteTimestamps = new Dictionary<Guid, DateTime>();
                        Dictionary<string, byte[]> remoteMissing = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> localMissing = new Dictionary<string, byte[]>();
                        List<Guid> updateFromRemote = new List<Guid>();
                        List<Guid> updateFromLocal = new List<Guid>();
                        Dictionary<string, byte[]> remoteMissingQueryParameters = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> localMissingQueryParameters = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> unusedQueryParameters = new Dictionary<string, byte[]>();

                        // First step: collect every guid the remote side has flagged deleted,
                        // numbering parameter names from @id1.
                        using (MySqlCommand command = new MySqlCommand("SELECT `guid` FROM `product_prices` WHERE deleted = 1", remoteConnection))
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            int index = 0;
                            while (result.Read())
                            {
                                index++;
                                byte[] guid = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                unusedQueryParameters.Add("@id" + index.ToString(), guid);
                            }
                            result.Close();
                        }

                        // Deletes the flagged guids locally in one statement built only from
                        // parameter names. Example: two flagged rows give WHERE guid IN
                        // (@id1,@id2), and the bytes are bound separately. The same guids are then
                        // dropped from Cache, without setting Deleted on those instances.
                        if (unusedQueryParameters.Count > 0)
                            using (MySqlCommand command = new MySqlCommand("DELETE FROM `product_prices` WHERE guid IN (" + String.Join(",", unusedQueryParameters.Keys.Select(x => { return x; }).ToArray()) + ")", localConnection))
                            {
                                foreach (var parameter in unusedQueryParameters)
                                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                Manager.DatabaseQuery(null, command);
                                command.Prepare();
                                command.ExecuteNonQuery();
                                lock (Cache)
                                    foreach (byte[] deletedId in unusedQueryParameters.Values)
                                        Cache.Remove(new Guid(deletedId));
                            }

                        // Reads every local row; these are the only rows the first classification
                        // loop looks at.
                        using (MySqlCommand command = new MySqlCommand("SELECT `guid`, `tstamp` FROM `product_prices`", localConnection))
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                byte[] guid = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                Guid Guid = new Guid(guid);
                                localTimestamps.Add(Guid, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                        // Reads remote rows not flagged deleted. An unreadable tstamp becomes
                        // DateTime.MinValue, so that row counts as older than any local copy.
                        using (MySqlCommand command = new MySqlCommand("SELECT `guid`, `tstamp` FROM `product_prices` WHERE deleted = 0", remoteConnection))
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                byte[] guid = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                Guid Guid = new Guid(guid);
                                try { remoteTimestamps.Add(Guid, result.GetDateTime("tstamp")); }
                                catch { remoteTimestamps.Add(Guid, DateTime.MinValue); }
                            }
                            result.Close();
                        }

                        // Sorts each local guid into one case: absent remotely goes to
                        // remoteMissing; remote older than local goes to updateFromRemote, whose
                        // rows are later read locally and written remotely; remote newer goes to
                        // updateFromLocal, whose rows are later read remotely and written locally;
                        // equal timestamps need nothing. Example: local 10:05 and remote 10:00 put
                        // the guid in updateFromRemote, so the local row overwrites the remote
                        // one.
                        int index2 = 0;
                        foreach (var guid in localTimestamps.Keys)
                        {
                            if (!remoteTimestamps.ContainsKey(guid))
                            {
                                index2++;
                                remoteMissing.Add("@id" + index2.ToString(), guid.ToByteArray());
                                continue;
                            }
                            if (remoteTimestamps[guid] < localTimestamps[guid])
                            {
                                updateFromRemote.Add(guid);
                                continue;
                            }
                            if (remoteTimestamps[guid] > localTimestamps[guid])
                            {
                                updateFromLocal.Add(guid);
                                continue;
                            }
                        }

                        index2 = 0;
                        // Remote guids with no local row are collected for insertion into the
                        // local table.
                        foreach (var guid in remoteTimestamps.Keys)
                        {
                            if (!localTimestamps.ContainsKey(guid))
                            {
                                index2++;
                                localMissing.Add("@id" + index2.ToString(), guid.ToByteArray());
                                continue;
                            }
                        }

                        // index3 continues across both following loops so the parameter names stay
                        // unique within one map. Example: two localMissing entries and one
                        // updateFromLocal entry give @id1, @id2 and @id3. It is reset to 0 before
                        // the second map is filled.
                        int index3 = 0;

                        foreach (var value in localMissing)
                        {
                            index3++;
                            remoteMissingQueryParameters.Add("@id" + index3.ToString(), value.Value);
                        }

                        foreach (var value in updateFromLocal)
                        {
                            index3++;
                            remoteMissingQueryParameters.Add("@id" + index3.ToString(), value.ToByteArray());
                        }

                        index3 = 0;

                        foreach (var value in remoteMissing)
                        {
                            index3++;
                            localMissingQueryParameters.Add("@id" + index3.ToString(), value.Value);
                        }
                        foreach (var value in updateFromRemote)
                        {
                            index3++;
                            localMissingQueryParameters.Add("@id" + index3.ToString(), value.ToByteArray());
                        }

                        // progressIndex is the total number of rows to copy; progressMax starts at
                        // zero and grows by one for each row copied, and both are passed in this
                        // order.
                        uint progressIndex = (uint)(remoteMissingQueryParameters.Count + localMissingQueryParameters.Count);
                        uint progressMax = 0;


                        Global.ProgressForm.ProgressCallback("Staffelpreis sync", progressIndex, progressMax, false);

                        // This map lists rows to read from the remote side and write into the
                        // local table.
                        if (remoteMissingQueryParameters.Count > 0)
                        {
                            using (MySqlCommand command = new MySqlCommand("SELECT `product_prices`.* FROM `product_prices` WHERE guid IN (" + String.Join(",", remoteMissingQueryParameters.Keys.Select(x => { return x; }).ToArray()) + ")", remoteConnection))
                            {
                                foreach (var parameter in remoteMissingQueryParameters)
                                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                Manager.DatabaseQuery(null, command);
                                using (var result = command.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] guid = new byte[16];
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                        Guid Guid = new Guid(guid);
                                        // A guid found in localMissing has no local row yet and
                                        // gets an INSERT; any other guid came from updateFromLocal
                                        // and updates the existing local row.
                                        bool found = false;
                                        foreach (var val in localMissing.Values)
                                            if (ByteArrayCompare(guid, val))
                                            {
                                                found = true;
                                                break;
                                            }
                                        // The write runs on the local connection while the reader
                                        // is still open on the remote one; one connection cannot
                                        // run a second command while its reader is open, so each
                                        // direction reads on one connection and writes on the
                                        // other.
                                        using (MySqlCommand command2 = new MySqlCommand(found ? "INSERT INTO `product_prices` SET product_guid = @product_guid, min_amount = @minamount, price = @price, discount = @discount, tstamp = @tstamp, crdate = @crdate, guid = @guid " : "UPDATE `product_prices` SET product_guid = @product_guid, min_amount = @minamount, price = @price, discount = @discount, crdate = @crdate, tstamp = @tstamp WHERE guid = @guid", localConnection))
                                        {
                                            progressMax++;
                                            Global.ProgressForm.ProgressCallback("Staffelpreis sync", progressIndex, progressMax, false);

                                            command2.Parameters.AddWithValue("@guid", guid);
                                            command2.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            command2.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            // A NULL remote product_guid is passed on as a null
                                            // parameter instead of reading 16 bytes.
                                            if (result.IsDBNull(result.GetOrdinal("product_guid"))) command2.Parameters.AddWithValue("@product_guid", null); else { byte[] id_tag = new byte[16]; result.GetBytes(result.GetOrdinal("product_guid"), 0, id_tag, 0, 16); command2.Parameters.AddWithValue("@product_guid", id_tag); }
                                            command2.Parameters.AddWithValue("@minamount", result.GetDecimal("min_amount"));
                                            command2.Parameters.AddWithValue("@price", result.GetDecimal("price"));
                                            command2.Parameters.AddWithValue("@discount", result.GetDecimal("discount"));

                                            Manager.DatabaseQuery(null, command2);
                                            command2.Prepare();
                                            command2.ExecuteNonQuery();
                                            // A forced ById over its own connection refreshes the
                                            // cached instance from the row just written locally.
                                            ById(Guid, true);
                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }

                        // This map lists local rows to write to the remote side; a guid from
                        // remoteMissing is inserted there, while a guid from updateFromRemote
                        // updates the remote row.
                        if (localMissingQueryParameters.Count > 0)
                            using (MySqlCommand command = new MySqlCommand("SELECT `product_prices`.* FROM `product_prices` WHERE guid IN (" + String.Join(",", localMissingQueryParameters.Keys.Select(x => { return x.ToString(); }).ToArray()) + ")", localConnection))
                            {
                                foreach (var parameter in localMissingQueryParameters)
                                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                Manager.DatabaseQuery(null, command);
                                command.Prepare();
                                using (var result = command.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] guid = new byte[16];
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                        Guid Guid = new Guid(guid);
                                        // Matching against remoteMissing decides between INSERT
                                        // and UPDATE on the remote table.
                                        bool found = false;
                                        foreach (var val in remoteMissing.Values)
                                            if (ByteArrayCompare(guid, val))
                                            {
                                                found = true;
                                                break;
                                            }
                                        using (MySqlCommand command2 = new MySqlCommand(found ? "INSERT INTO `product_prices` SET product_guid = @product_guid, min_amount = @minamount, price = @price, discount = @discount, tstamp = @tstamp, crdate = @crdate, guid = @guid " : "UPDATE `product_prices` SET product_guid = @product_guid, min_amount = @minamount, price = @price, discount = @discount, crdate = @crdate, tstamp = @tstamp WHERE guid = @guid", remoteConnection))
                                        {
                                            progressMax++;
                                            Global.ProgressForm.ProgressCallback("Staffelpreis sync", progressIndex, progressMax, false);

                                            command2.Parameters.AddWithValue("@id", result.GetUInt32("id"));
                                            command2.Parameters.AddWithValue("@guid", guid);
                                            command2.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            command2.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            if (result.IsDBNull(result.GetOrdinal("product_guid"))) command2.Parameters.AddWithValue("@product_guid", null); else { byte[] id_tag = new byte[16]; result.GetBytes(result.GetOrdinal("product_guid"), 0, id_tag, 0, 16); command2.Parameters.AddWithValue("@product_guid", id_tag); }
                                            command2.Parameters.AddWithValue("@minamount", result.GetDecimal("min_amount"));
                                            command2.Parameters.AddWithValue("@price", result.GetDecimal("price"));
                                            command2.Parameters.AddWithValue("@discount", result.GetDecimal("discount"));

                                            Manager.DatabaseQuery(null, command2);
                                            command2.Prepare();
                                            // Only the remote table changes here, so the cache is
                                            // not refreshed.
                                            command2.ExecuteNonQuery();
                                        }
                                    }
                                    result.Close();
                                }
                            }
                    }
                // Reached only when every step completed. Any exception skips all remaining steps
                // and records the message, but statements already executed stay applied, since no
                // transaction wraps them.
                Global.SyncResult.Staffelpreis = true;
                Global.SyncResult.StaffelpreisMessage = "";
            }
            catch (Exception e)
            {
                Global.SyncResult.Staffelpreis = false;
                Global.SyncResult.StaffelpreisMessage = e.Message;
                Valnezo.Log.Manager.Add(typeof(Staffelpreis).FullName + ":Sync", "Fehler bei der Datenbankabfrage", e, Valnezo.Log.Type.Warning);
            }

            // Cleared after success or a handled error, so a later Sync can start again.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Draws random Guids until the table has no row with that guid and returns the first free
        /// one. Only this table is checked, over its own connection.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid guid;
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    do
                    {
                        guid = Guid.NewGuid();
                        using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `guid` = @guid", connection))
                        {
                            command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            // COUNT(*) comes back as a 64-bit value, hence the cast to long before
                            // comparing with zero.
                            if ((long)command.ExecuteScalar() == 0)
                                return guid;
                        }
                    }
                    while (true);
                }
            }
        }
        /// <summary>
        /// Inserts a new row with crdate = NOW() and returns true once it succeeds, or false if the
        /// user cancels the retry dialog. The new Guid is neither returned nor added to Cache, so
        /// the row has to be loaded through ById, All or ByProduct.
        /// </summary>
        public static bool Create(Guid ProduktId, decimal MinAmount, decimal Preis, decimal Rabatt)
        {
            bool created = false, gaveUp = false;
            do
            {
                try
                {
                    using (MySqlConnection connection = Manager.NewConnection)
                    {
                        if (connection != null)
                            using (MySqlCommand command = new MySqlCommand("INSERT INTO `" + TableName + "` SET `crdate`=NOW(),product_guid = @product, min_amount = @minamount, price = @price, discount = @discount, `guid` = @guid", connection))
                            {
                                // FreeGuid opens a second connection while this one is still open.
                                command.Parameters.AddWithValue("@guid", FreeGuid.ToByteArray());
                                command.Parameters.AddWithValue("@product", ProduktId.ToByteArray());
                                command.Parameters.AddWithValue("@minamount", MinAmount);
                                command.Parameters.AddWithValue("@price", Preis);
                                command.Parameters.AddWithValue("@discount", Rabatt);

                                command.Prepare();
                                Manager.DatabaseQuery(null, command);
                                command.ExecuteNonQuery();
                                created = true;
                            }
                        else
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        Manager.Release(connection);
                    }
                }
                catch
                {
                    // The dialog is owned by Global.CurrentForm when one is set. Cancel sets
                    // gaveUp and leaves the loop, and Retry runs the insert again with a newly
                    // drawn Guid. The exception text is not shown.
                    if ((gaveUp = Global.CurrentForm == null ? System.Windows.Forms.MessageBox.Show("Fehler beim anlegen des Staffelpreises.\n\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel : System.Windows.Forms.MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Staffelpreises.\n\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel))
                        break;
                }
            }
            while (!created && !gaveUp);

            // Only a cancelled retry leads to false; every other path leaves the loop after a
            // successful insert.
            if (gaveUp)
                return false;

            return true;
        }
        /// <summary>
        /// Shared by every loader. ParseFromResult adds entries; Save re-keys them after an Id
        /// change, and Delete and the deletion step of Sync remove them.
        /// </summary>
        protected static Dictionary<Guid, Staffelpreis> Cache = new Dictionary<Guid, Staffelpreis>();
        /// <summary>
        /// Also readable and writable from outside; Sync checks it first and skips when it is true.
        /// </summary>
        public static bool Syncing = false;
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;
    }
}
