/*
 * Maps rows of the local product_categories_extended table, each linking one article guid to one
 * product category guid, to cached ProduktKategorien objects, and keeps that table in step with
 * the central database. Lookups go through ById, which answers from the shared Cache unless a
 * reload is forced and otherwise reads the row and hands it to ParseFromResult. ByArtikel,
 * ByProduktKategorie and All first read matching guids and then resolve each one through ById.
 * Loaded objects track their own edits, so Save writes only changed records, and Delete flags the
 * row deleted centrally before removing it locally. Sync removes rows flagged deleted centrally,
 * then compares guids and tstamp values of both databases and copies missing or newer rows in each
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// There is at most one instance per guid: ParseFromResult reuses the instance already in
    /// Cache, so every caller that looks up the same guid gets the same object and sees values
    /// reloaded later.
    /// </summary>
    public class ProduktKategorien :DatabaseTable, IDisposable, IRecord
    {
        #region Base
        /// <summary>
        /// The SQL strings below spell out the same table name literally, so renaming the table
        /// means changing them as well as this constant.
        /// </summary>
        public const string TableName = "product_categories_extended";
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;
        /// <summary>
        /// Shared by all lookups and keyed by row guid. ParseFromResult adds entries, Save re-keys
        /// an entry when the guid changes, and Delete and Sync remove entries for deleted rows; any
        /// other entry stays until one of these happens.
        /// </summary>
        protected static Dictionary<Guid,ProduktKategorien> Cache = new Dictionary<Guid, ProduktKategorien>();

        /// <summary>
        /// Set while Sync runs, so a second Sync call that sees it true returns at once instead of
        /// starting another pass over this table.
        /// </summary>
        public static bool Syncing = false;

        /// <summary>
        /// Protected, so instances are created by ParseFromResult. Tracking starts off so the
        /// setters used while filling a fresh object do not raise ChangesMade; ParseFromResult
        /// switches it on only after all fields are set.
        /// </summary>
        protected ProduktKategorien()
        {
            //trackChanges wegen Performance abgeschaltet
            TrackChanges = false;
        }
        /// <summary>
        /// Runs the same reset as Dispose with disposing false, for objects that were never
        /// disposed explicitly.
        /// </summary>
        ~ProduktKategorien()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes the reset run once; later calls to Dispose or the finalizer do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    //Free, other managed objects

                }
                // Deleted is lowered during the reset because the Id setter throws
                // RecordDeletedException on a deleted record, and Delete marks the record deleted
                // before it calls Dispose. The saved value is put back afterwards, so the object
                // still reports itself deleted.
                bool tmp_deleted = this.Deleted;
                this.Deleted = false;
                // After this, Save does nothing because ChangesMade is false, and Reload skips the
                // object because OriginalId has no value.
                Id = OriginalId = null;
                Timestamp = null;
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                Deleted = tmp_deleted;
            }
        }
        private bool disposed = false;
        #endregion
        /// <summary>
        /// Calls Artikel.ById and ProduktKategorie.ById on every call through the two properties
        /// below, and throws InvalidOperationException when either id has no value.
        /// </summary>
        public override string ToString()
        {
            return this.Artikel.Name + " - " + this.ProduktKategorie.Name;
        }
        #region Properties

        private Guid? id;
        /// <summary>
        /// All three id setters follow the same rule: writing to a deleted record throws
        /// RecordDeletedException, and writing while TrackChanges is on sets ChangesMade, which is
        /// what lets Save skip untouched records.
        /// </summary>
        public System.Guid? Id { get { return this.id; } set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } this.id = value; if (TrackChanges) { this.ChangesMade = true; } } }
        /// <summary>
        /// The guid the row had when it was loaded or last saved. Save, Delete and Reload address
        /// the database row by this value, so Id can be changed in memory and Save then rewrites
        /// the key from OriginalId to Id.
        /// </summary>
        protected System.Guid? OriginalId { get; set; }
        /// <summary>
        /// Set only by ParseFromResult from crdate; it holds DateTime.MinValue when that column
        /// could not be read as a date.
        /// </summary>
        public DateTime? CreateDate { get; private set; }
        private Guid? artikelId;
        public System.Guid? ArtikelID { get { return this.artikelId; } set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } this.artikelId = value; if (TrackChanges) { this.ChangesMade = true; } } }
        private Guid? produktKategorieId;
        public System.Guid? ProduktKategorieId { get { return this.produktKategorieId; } set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } this.produktKategorieId = value; if (TrackChanges) { this.ChangesMade = true; } } }
        #endregion

        #region Static Methods
        /// <summary>
        /// Cache-first lookup, the same as ById(id, false).
        /// </summary>
        public static ProduktKategorien ById(Guid id)
        {
            return ById(id, false);
        }
        /// <summary>
        /// Returns the cached instance unless forceReload is set; otherwise it reads the row and
        /// lets ParseFromResult refresh the cached instance or create one. Returns null when there
        /// is no connection, no matching row or a failed query, and the failure is reported through
        /// Global.Error.
        /// </summary>
        public static ProduktKategorien ById(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                // When NewConnection returns null, nothing is queried and the method falls through
                // to return null.
                if (conn != null)
                {
                    // Guids are stored as 16-byte binary values, so the parameter is the
                    // ToByteArray form, and rows are turned back into guids with new Guid(bytes),
                    // which reverses that byte order.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT * FROM `product_categories_extended` WHERE guid = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                // The guid is the key, so at most one row is expected; the first
                                // row read is parsed and returned at once.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return null;

        }
        public static GuidRecordCollection<ProduktKategorien> ByArtikel(Guid id)
        {
            return ByArtikel(id, false);
        }
        /// <summary>
        /// Two-step lookup: only the guid values of links for the article are selected, then each
        /// is resolved through ById. ById answers from Cache unless forceReload is set, and
        /// otherwise runs one more query per row. An article with no links, a missing connection or
        /// a failed query yields an empty collection.
        /// </summary>
        public static GuidRecordCollection<ProduktKategorien> ByArtikel(Guid id, bool forceReload)
        {
            GuidRecordCollection<Tables.ProduktKategorien> guidRecordCollection = new GuidRecordCollection<Tables.ProduktKategorien>();
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT guid FROM `product_categories_extended` WHERE articles_guid = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {

                                    // Copies the first 16 bytes of the binary guid column into the
                                    // buffer, because the Guid constructor takes exactly 16 bytes.
                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    guidRecordCollection.Add(guid, ById(guid, forceReload));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return guidRecordCollection;
        }
        public static GuidRecordCollection<ProduktKategorien> ByProduktKategorie(Guid id)
        {
            return ByProduktKategorie(id, false);
        }
        /// <summary>
        /// Same two-step pattern as ByArtikel, filtered on the category column instead of the
        /// article column; a category without links yields an empty collection.
        /// </summary>
        public static GuidRecordCollection<ProduktKategorien> ByProduktKategorie(Guid id, bool forceReload)
        {
            GuidRecordCollection<Tables.ProduktKategorien> guidRecordCollection = new GuidRecordCollection<Tables.ProduktKategorien>();
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT guid FROM `product_categories_extended` WHERE product_categories_guid = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    guidRecordCollection.Add(guid, ById(guid, forceReload));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return guidRecordCollection;
        }
        public static GuidRecordCollection<ProduktKategorien> All()
        {
            return All(false);
        }
        /// <summary>
        /// Reads full rows but uses only the guid column and resolves each guid through ById. With
        /// forceReload false, rows already cached are not re-parsed even though their data was just
        /// read.
        /// </summary>
        public static GuidRecordCollection<ProduktKategorien> All(bool forceReload)
        {
            GuidRecordCollection<Tables.ProduktKategorien> guidRecordCollection = new GuidRecordCollection<Tables.ProduktKategorien>();
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    // Unlike the filtered queries, this one has no parameters and is executed
                    // without Prepare.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT * FROM `product_categories_extended`", conn))
                    {
                        Manager.DatabaseQuery(null, command);
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    guidRecordCollection.Add(guid, ById(guid, forceReload));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return guidRecordCollection;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Looked up on each access instead of being stored on this object; throws
        /// InvalidOperationException when ProduktKategorieId has no value.
        /// </summary>
        public ProduktKategorie ProduktKategorie
        {
            get
            {
                return ProduktKategorie.ById(ProduktKategorieId.Value);
            }
        }
        /// <summary>
        /// Also looked up on each access, through Artikel.ById, and ToString depends on it.
        /// </summary>
        public Artikel Artikel
        {
            get
            {
                return Artikel.ById(ArtikelID.Value);
            }
        }
        /// <summary>
        /// Collects the articles of a category from two places: links in this table, where
        /// articles_guid is read by product_categories_guid, and articles whose own category_guid
        /// column names the category. Both queries share one connection and fill one collection; a
        /// failure in the first is logged and the second still runs. Only the argument is read, not
        /// this instance's fields.
        /// </summary>
        public GuidRecordCollection<Tables.Artikel> GetAllArticlesForCategory(System.Guid ProductKategorieId, bool forceReload = false)
        {
            GuidRecordCollection<Tables.Artikel> guidRecordCollection = new GuidRecordCollection<Tables.Artikel>();
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT articles_guid FROM `product_categories_extended` WHERE product_categories_guid = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", ProductKategorieId.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    result.GetBytes(result.GetOrdinal("articles_guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    guidRecordCollection.Add(guid, Artikel.ById(guid, forceReload));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                    // Second source: the category stored directly on the article row, added after
                    // the links found above.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT guid FROM `articles` WHERE category_guid = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", ProductKategorieId.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    guidRecordCollection.Add(guid, Artikel.ById(guid, forceReload));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return guidRecordCollection;
        }

        /// <summary>
        /// Empties the whole local table with TRUNCATE, with no filter. The central database is not
        /// touched, and objects already in Cache remain there.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("TRUNCATE `product_categories_extended`", conn))
                    {
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
        }
        /// <summary>
        /// Builds or refreshes the object for the current reader row. The lock serialises Cache
        /// access with the deletion step of Sync. For a guid already cached, the existing instance
        /// is reused: tracking is switched off so the refills below do not count as edits, and
        /// ChangesMade is cleared, which drops any unsaved edits on that instance.
        /// </summary>
        protected static ProduktKategorien ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {

                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                    result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                    Guid guid = new Guid(guidbytes);
                    ProduktKategorien obj;
                    if (Cache.ContainsKey(guid))
                    {
                        obj = Cache[guid];
                        obj.TrackChanges = false;
                        obj.ChangesMade = false;
                    }
                    else
                    {
                        obj = new Tables.ProduktKategorien();
                        Cache.Add(guid, obj);
                    }
                    // Id and OriginalId start equal, so Save issues no key change until Id is set
                    // to another guid.
                    obj.Id = obj.OriginalId = guid;

                    // A NULL link column becomes an empty Guid instead of null, so the nullable
                    // property still has a value and the Artikel and ProduktKategorie lookups do
                    // not throw on .Value.
                    if (result.IsDBNull(result.GetOrdinal("articles_guid")))
                    {
                        obj.ArtikelID = new Guid();
                    }
                    else
                    {
                        byte[] rever18 = new byte[16]; //this will contain the first 16 bytes of data
                        result.GetBytes(result.GetOrdinal("articles_guid"), 0, rever18, 0, 16);
        
                        obj.ArtikelID = new Guid(rever18);
                    }
                    if (result.IsDBNull(result.GetOrdinal("product_categories_guid")))
                    {
                        obj.ProduktKategorieId = new Guid();
                    }
                    else
                    {
                        byte[] rever19 = new byte[16]; //this will contain the first 16 bytes of data
                        result.GetBytes(result.GetOrdinal("product_categories_guid"), 0, rever19, 0, 16);
        
                        obj.ProduktKategorieId = new Guid(rever19);
                    }
                    // crdate and tstamp are read in separate try blocks, so a date that cannot be
                    // converted affects only its own field: CreateDate falls back to
                    // DateTime.MinValue and Timestamp to null.
                    try
                    {
                        obj.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        //likely erroneous date like 0000-00-00 00:00:00
                        obj.CreateDate = DateTime.MinValue; //better then null
                    }

                    try
                    {
                        obj.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        //likely erroneous date like 0000-00-00 00:00:00
                        obj.Timestamp = null;
                    }
                    // Tracking is switched on last, so only edits made after loading set
                    // ChangesMade.
                    obj.TrackChanges = true;
                    return obj;

                }
                catch (Exception ex)
                {
                    // Any other read error is logged and yields null, while an object already
                    // added to Cache above stays there.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs only when ChangesMade is set, and writes Id, ArtikelID and ProduktKategorieId to
        /// the local row found by OriginalId. tstamp = NOW() makes the local timestamp newer than
        /// the central one, which Sync reads as a local change to push up. A failure is logged and
        /// leaves ChangesMade set, so a later Save tries again.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
                {
                    if (conn != null)
                    {

                        // Setting guid while matching on @oid lets the primary key change in the
                        // same statement; for example, changing Id from G1 to G2 runs SET guid =
                        // G2 WHERE guid = G1.
                        using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("UPDATE `product_categories_extended` SET guid = @id, articles_guid = @articles_guid, product_categories_guid = @product_categories_guid, tstamp = NOW() WHERE guid = @oid", conn))
                        {
                            command.Parameters.AddWithValue("@id", this.Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@articles_guid", this.artikelId.Value.ToByteArray());
                            command.Parameters.AddWithValue("@product_categories_guid", this.produktKategorieId.Value.ToByteArray());
                            command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, command);
                            command.Prepare();
                            try
                            {
                                command.ExecuteNonQuery();
                                // After a successful key change, the cache entry moves from the
                                // old guid to the new one and OriginalId catches up, so later
                                // saves match the renamed row.
                                if (OriginalId != Id)
                                {
                                    Cache.Remove(OriginalId.Value);
                                    Cache.Add(Id.Value, this);
                                    OriginalId = Id;
                                }
                                ChangesMade = false;
                            }
                            catch (Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }
                    Manager.Release(conn);
                }
            }
        }
        /// <summary>
        /// First marks the row deleted in the central database with a zero tstamp, so other
        /// clients' syncs drop it, and then removes it locally. The local row is removed only when
        /// the central update succeeded.
        /// </summary>
        public void Delete()
        {
            // Gate for the local step; it stays false when there is no central connection or the
            // central update fails.
            bool remoteDone = false;
            // This step goes to the central database through RemoteDatabase.Manager; the local
            // delete runs only after it succeeds.
            using (MySqlConnector.MySqlConnection conn = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (conn != null)
                {

                    // deleted = 1 is what every Sync pass reads first to delete the row locally,
                    // while its central SELECT for deleted = 0 leaves the row out of the
                    // comparison, so it is never copied back down.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("UPDATE `product_categories_extended` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", conn))
                    {
                        command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            // Without a confirmed central update, the local row, the cache entry and this object
            // stay as they were.
            if (!remoteDone) return;
            using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("DELETE FROM `product_categories_extended` WHERE guid = @oid", conn))
                    {
                        command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            // The cache entry is removed and Deleted is set before Dispose; from
                            // then on the id setters throw RecordDeletedException.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            this.Deleted = true;
                            Dispose();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
        }
        /// <summary>
        /// Forces ById to re-read the row by OriginalId. ParseFromResult refills the instance
        /// cached under that guid, so this object is refreshed in place when it is that cached
        /// instance. The returned object is ignored, and a row no longer present leaves this object
        /// unchanged.
        /// </summary>
        public void Reload()
        {
            if (this.OriginalId.HasValue)
            {
                ById(this.OriginalId.Value, true);
            }
        }
        /// <summary>
        /// Two-way merge between the local and central tables, decided per guid by tstamp: the
        /// newer side wins, and equal timestamps mean nothing is copied. Steps in order: delete
        /// locally what is flagged deleted centrally, read guid and tstamp from both sides, sort
        /// guids into inserts and updates for each direction, then copy central rows down and local
        /// rows up. Any exception ends the pass, stores its message in Global.SyncResult and is
        /// logged; rows already copied stay copied.
        /// </summary>
        public static new void Sync()
        {
            // Skips when a pass for this table is already running or Manager has paused syncing.
            // Manager.Syncing is raised as well, and both flags are lowered at the end.
            if (Syncing || Manager.PauseSync) return;
            Syncing = Manager.Syncing = true;
            Global.ProgressForm.ProgressCallback("ProduktKategorien sync", 0, 0, false);
            try
            {
                using (MySqlConnector.MySqlConnection local_conn = Manager.NewConnection)
                {
                    using (MySqlConnector.MySqlConnection remote_conn = Valnezo.RemoteDatabase.Manager.NewConnection)
                    {
                        Dictionary<Guid, DateTime> local_ids = new Dictionary<Guid, DateTime>();
                        Dictionary<Guid, DateTime> remote_ids = new Dictionary<Guid, DateTime>();
                        // Keys are SQL parameter names such as @id1 and @id2, and values are the
                        // 16-byte guids; the keys become the placeholders of an IN list.
                        Dictionary<string, byte[]> remote_to_local = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> local_to_remote = new Dictionary<string, byte[]>();
                        // Guids present on both sides, split by which side has the newer tstamp.
                        List<Guid> need_local_update = new List<Guid>();
                        List<Guid> need_remote_update = new List<Guid>();
                        Dictionary<string, byte[]> need_remote = new Dictionary<string, byte[]>(), need_local = new Dictionary<string, byte[]>(), need_deletion = new Dictionary<string, byte[]>();
                        // Rows flagged deleted centrally are gathered first, so they are gone
                        // locally before the local ids are read for the comparison.
                        using (MySqlConnector.MySqlCommand sql_command = new MySqlConnector.MySqlCommand("SELECT `guid` FROM `product_categories_extended` WHERE deleted = 1", remote_conn))
                        {
                            using (MySqlConnector.MySqlDataReader command = sql_command.ExecuteReader())
                            {
                                // i numbers the placeholders from 1, giving @id1, @id2 and so on.
                                int i = 0;
                                while (command.Read())
                                {
                                    i++;
                                    byte[] rever20 = new byte[16]; //this will contain the first 16 bytes of data
                                    command.GetBytes(command.GetOrdinal("guid"), 0, rever20, 0, 16);
                                    need_deletion.Add("@id" + i, rever20);
                                }
                                command.Close();
                            }
                        }
                        if (need_deletion.Count > 0)
                        {
                            // For three deleted guids the statement reads DELETE ... WHERE guid IN
                            // (@id1,@id2,@id3), and each placeholder is bound to its bytes; guids
                            // not present locally match no row.
                            using (MySqlConnector.MySqlCommand sql_command = new MySqlConnector.MySqlCommand("DELETE FROM `product_categories_extended` WHERE guid IN (" + String.Join(",", need_deletion.Keys.Select(x=>x).ToArray()) + ")", local_conn))
                            {
                                foreach (KeyValuePair<string, byte[]> parameter in need_deletion)
                                {
                                    sql_command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                }
                                Manager.DatabaseQuery(null, sql_command);
                                sql_command.Prepare();
                                sql_command.ExecuteNonQuery();
                                // Removing these guids from Cache under the same lock that
                                // ParseFromResult takes keeps lookups from returning objects for
                                // rows that were just deleted.
                                lock (Cache)
                                {
                                    foreach (byte[] deletedId in need_deletion.Values)
                                    {
                                        Cache.Remove(new Guid(deletedId));
                                    }
                                }
                            }
                        }
                        using (MySqlConnector.MySqlCommand sql_command = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `product_categories_extended`", local_conn))
                        {
                            using (MySqlConnector.MySqlDataReader command = sql_command.ExecuteReader())
                            {
                                while (command.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    command.GetBytes(command.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    // Local rows are read without a deleted filter. The central
                                    // query below takes only deleted = 0, so centrally deleted
                                    // rows, already removed locally above, show up on neither
                                    // side.
                                    local_ids.Add(guid, command.GetDateTime("tstamp"));
                                }
                                command.Close();
                            }
                        }
                        using (MySqlConnector.MySqlCommand sql_command = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `product_categories_extended` WHERE deleted = 0", remote_conn))
                        {
                            using (MySqlConnector.MySqlDataReader command = sql_command.ExecuteReader())
                            {
                                while (command.Read())
                                {

                                    byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                    command.GetBytes(command.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                    Guid guid = new Guid(guidbytes);
                                    remote_ids.Add(guid, command.GetDateTime("tstamp"));
                                }
                                command.Close();
                            }
                        }
                        // Worked example: local {A 10:00, B 09:00}, central {B 09:30, C 08:00}. A
                        // exists only locally, so it goes to local_to_remote as @id1. B is newer
                        // centrally, so it goes to need_local_update. C is handled by the next
                        // loop. Equal timestamps add nothing to any list.
                        int i2 = 0;
                        foreach (Guid id in local_ids.Keys)
                        {
                            if (!remote_ids.ContainsKey(id))
                            {
                                i2++;
                                local_to_remote.Add("@id" + i2, id.ToByteArray());
                            }
                            else if (remote_ids[id] < local_ids[id])
                            {
                                need_remote_update.Add(id);
                            }
                            else if (remote_ids[id] > local_ids[id])
                            {
                                need_local_update.Add(id);
                            }
                        }
                        i2 = 0;
                        // Second pass finds guids present only centrally; in the example C goes to
                        // remote_to_local as @id1. Guids on both sides were already handled above.
                        foreach (Guid id in remote_ids.Keys)
                        {
                            if (!local_ids.ContainsKey(id))
                            {
                                i2++;
                                remote_to_local.Add("@id" + i2, id.ToByteArray());
                            }
                        }

                        //Remote->Local
                        int ic = 0;
                        // Inserts and updates are merged into one parameter set for each
                        // direction, and the counter continues across both loops so the names stay
                        // unique. In the example need_local becomes @id1 = C and @id2 = B.
                        foreach (KeyValuePair<string, byte[]> parameter in remote_to_local)
                        {
                            ic++;
                            need_local.Add("@id" + ic, parameter.Value);
                        }
                        foreach (Guid guid in need_local_update)
                        {
                            ic++;
                            need_local.Add("@id" + ic, guid.ToByteArray());
                        }

                        //Local->Remote
                        ic = 0;
                        // The counter restarts for the other direction; in the example need_remote
                        // becomes @id1 = A.
                        foreach (KeyValuePair<string, byte[]> parameter in local_to_remote)
                        {
                            ic++;
                            need_remote.Add("@id" + ic, parameter.Value);
                        }
                        foreach (Guid guid in need_remote_update)
                        {
                            ic++;
                            need_remote.Add("@id" + ic, guid.ToByteArray());
                        }

                        // Total steps for the progress display: one per row to copy in either
                        // direction, 3 in the example.
                        uint progress_ges = (uint)(need_local.Count + need_remote.Count);
                        uint progress_i = 0;

                        Global.ProgressForm.ProgressCallback("Produktkategorien sync", progress_ges, progress_i, false);
                        //Änderungen vom zentralen System ins lokale System übertragen
                        if (need_local.Count > 0)
                        {
                            // Reads the full central rows for all guids in need_local with one IN
                            // query.
                            using (MySqlConnector.MySqlCommand remote_command = new MySqlConnector.MySqlCommand("SELECT `product_categories_extended`.* FROM `product_categories_extended` WHERE guid IN (" + String.Join(",", need_local.Keys.Select(x=>x).ToArray()) + ")", remote_conn))
                            {
                                foreach (KeyValuePair<string, byte[]> parameter in need_local)
                                {
                                    remote_command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                }
                                Manager.DatabaseQuery(null, remote_command);
                                using (MySqlConnector.MySqlDataReader result = remote_command.ExecuteReader())
                                {
                                    while (result.Read())
                                    {

                                        byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                        Guid guid = new Guid(guidbytes);
                                        bool insert = false;
                                        // A row is inserted when its guid was collected as missing
                                        // locally and updated otherwise. The check compares byte
                                        // arrays because the lists hold the raw 16-byte form.
                                        foreach (byte[] value in remote_to_local.Values)
                                        {
                                            if (DatabaseTable.ByteArrayCompare(guidbytes, value))
                                            {
                                                insert = true;
                                                break;
                                            }
                                        }

                                        // crdate and tstamp are copied from the source row instead
                                        // of being set to NOW(), so after the copy both sides hold
                                        // the same tstamp and the next pass finds nothing to do
                                        // for this guid.
                                        using (MySqlConnector.MySqlCommand local_command = new MySqlConnector.MySqlCommand(insert ? "INSERT INTO `product_categories_extended` SET articles_guid = @articles_guid, product_categories_guid = @product_categories_guid, tstamp = @tstamp, `crdate`=@crdate, guid = @guid" : "UPDATE `product_categories_extended` SET articles_guid = @articles_guid, product_categories_guid = @product_categories_guid, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid", local_conn))
                                        {
                                            progress_i++;
                                            Global.ProgressForm.ProgressCallback("Produktkategorien sync", progress_ges, progress_i, false);
                                            local_command.Parameters.AddWithValue("@guid", guidbytes);
                                            local_command.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            local_command.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            // A NULL link column is bound as null instead of
                                            // reading 16 bytes from it.
                                            if (result.IsDBNull(result.GetOrdinal("articles_guid")))
                                            {
                                                local_command.Parameters.AddWithValue("@articles_guid", null);
                                            }
                                            else
                                            {
                                                byte[] articles_guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                                result.GetBytes(result.GetOrdinal("articles_guid"), 0, articles_guidbytes, 0, 16);
                                                local_command.Parameters.AddWithValue("@articles_guid", articles_guidbytes);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("product_categories_guid")))
                                            {
                                                local_command.Parameters.AddWithValue("@product_categories_guid", null);
                                            }
                                            else
                                            {
                                                byte[] product_categories_guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                                result.GetBytes(result.GetOrdinal("product_categories_guid"), 0, product_categories_guidbytes, 0, 16);
                                                local_command.Parameters.AddWithValue("@product_categories_guid", product_categories_guidbytes);
                                            }
                                            Manager.DatabaseQuery(null, local_command);
                                            local_command.Prepare();
                                            local_command.ExecuteNonQuery();
                                            // The forced reload refreshes or creates the cached
                                            // object from the row just written, so objects already
                                            // held elsewhere see the central values.
                                            ById(guid, true);
                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }

                        //Änderungen vom lokalen System ins zentrale System übertragen
                        if (need_remote.Count > 0)
                        {
                            // Same copy in the other direction: full local rows for need_remote
                            // are read over local_conn and written to the central table over
                            // remote_conn.
                            using (MySqlConnector.MySqlCommand local_command = new MySqlConnector.MySqlCommand("SELECT `product_categories_extended`.* FROM `product_categories_extended` WHERE guid IN (" + String.Join(",", need_remote.Keys.Select(x=>x.ToString()).ToArray()) + ")", local_conn))
                            {
                                foreach (KeyValuePair<string, byte[]> parameter in need_remote)
                                {
                                    local_command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                                }
                                Manager.DatabaseQuery(null, local_command);
                                local_command.Prepare();
                                using (MySqlConnector.MySqlDataReader result = local_command.ExecuteReader())
                                {
                                    while (result.Read())
                                    {

                                        byte[] guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guidbytes, 0, 16);
                                        Guid guid = new Guid(guidbytes);
                                        bool insert = false;
                                        // Guids collected as missing centrally are inserted there;
                                        // the rest are updates of rows whose local tstamp is
                                        // newer.
                                        foreach (byte[] value in local_to_remote.Values)
                                        {
                                            if (DatabaseTable.ByteArrayCompare(guidbytes, value))
                                            {
                                                insert = true;
                                                break;
                                            }
                                        }
                                        using (MySqlConnector.MySqlCommand remote_command = new MySqlConnector.MySqlCommand(insert ? "INSERT INTO `product_categories_extended` SET articles_guid = @articles_guid, product_categories_guid = @product_categories_guid, tstamp = @tstamp, `crdate`=@crdate,guid = @guid" : "UPDATE `product_categories_extended` SET articles_guid = @articles_guid, product_categories_guid = @product_categories_guid, `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid", remote_conn))
                                        {
                                            progress_i++;
                                            Global.ProgressForm.ProgressCallback("Produktkategorien sync", progress_ges, progress_i, false);
                                            remote_command.Parameters.AddWithValue("@guid", guidbytes);
                                            remote_command.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            remote_command.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            if (result.IsDBNull(result.GetOrdinal("articles_guid")))
                                            {
                                                remote_command.Parameters.AddWithValue("@articles_guid", null);
                                            }
                                            else
                                            {
                                                byte[] articles_guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                                result.GetBytes(result.GetOrdinal("articles_guid"), 0, articles_guidbytes, 0, 16);
                                                remote_command.Parameters.AddWithValue("@articles_guid", articles_guidbytes);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("product_categories_guid")))
                                            {
                                                remote_command.Parameters.AddWithValue("@product_categories_guid", null);
                                            }
                                            else
                                            {
                                                byte[] product_categories_guidbytes = new byte[16]; //this will contain the first 16 bytes of data
                                                result.GetBytes(result.GetOrdinal("product_categories_guid"), 0, product_categories_guidbytes, 0, 16);
                                                remote_command.Parameters.AddWithValue("@product_categories_guid", product_categories_guidbytes);
                                            }
                                            Manager.DatabaseQuery(null, remote_command);
                                            remote_command.Prepare();
                                            // No reload follows here, because the local rows and
                                            // their cached objects are the source of this copy and
                                            // are unchanged.
                                            remote_command.ExecuteNonQuery();
                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }
                    }
                }
                // Reached only when no exception occurred; the flag and the empty message mark
                // this table as synced.
                Global.SyncResult.ProduktKategorien = true;
                Global.SyncResult.ProduktKategorienMessage = "";
            }
            catch (Exception ex)
            {
                Global.SyncResult.ProduktKategorien = false;
                Global.SyncResult.ProduktKategorienMessage = ex.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.ProduktKategorien:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
            }
            // Runs after both the success path and the failure path, because the catch does not
            // rethrow, so a failed pass does not block later syncs.
            Syncing = Manager.Syncing = false;
        }

        /// <summary>
        /// Draws random guids until one is not present in the local table; the central table is not
        /// checked. The loop ends only by returning, and each attempt costs one COUNT query.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid result = Guid.NewGuid();
                        using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `product_categories_extended` WHERE `guid` = @guid", conn))
                        {
                            command.Parameters.AddWithValue("@guid", result.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            if ((long)command.ExecuteScalar() == 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the link between an article and a category unless that pair already exists, in
        /// which case it returns true without inserting. Errors are logged and the user is asked to
        /// retry: Retry runs the check and insert again, and Cancel makes the method return false.
        /// The new row is not put into Cache; a later ById reads it.
        /// </summary>
        public static bool Create(Guid ArtikelId, Guid ProduktKategorieId)
        {
            bool valid = false;
            bool abort = false;
            do
            {
                try
                {
                    using (MySqlConnector.MySqlConnection conn = Manager.NewConnection)
                    {
                        if (conn != null)
                        {

                            // Duplicate check on the pair, so calling Create twice for the same
                            // article and category leaves one row.
                            using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `product_categories_extended` WHERE `articles_guid` = @articles_id AND `product_categories_guid` = @product_categories_id", conn))
                            {
                                command.Parameters.AddWithValue("@articles_id", ArtikelId.ToByteArray());
                                command.Parameters.AddWithValue("@product_categories_id", ProduktKategorieId.ToByteArray());
                                command.Prepare();
                                Manager.DatabaseQuery(null, command);
                                if ((long)command.ExecuteScalar() > 0) return true; //already available
                                valid = false;
                            }
                            using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("INSERT INTO `product_categories_extended` SET `articles_guid` = @articles_id, `product_categories_guid` = @product_categories_id, `guid` = @guid, `crdate` = NOW()", conn))
                            {
                                // FreeGuid opens its own connection to find an unused guid before
                                // this insert runs.
                                command.Parameters.AddWithValue("@guid", Tables.ProduktKategorien.FreeGuid.ToByteArray());
                                command.Parameters.AddWithValue("@articles_id", ArtikelId.ToByteArray());
                                command.Parameters.AddWithValue("@product_categories_id", ProduktKategorieId.ToByteArray());
                                command.Prepare();
                                Manager.DatabaseQuery(null, command);
                                command.ExecuteNonQuery();
                                valid = true;
                            }

                        }
                        else
                        {
                            // Thrown so that a missing connection goes through the same
                            // log-and-retry dialog as a failed query.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(conn);
                    }
                }
                catch (Exception ex)
                {
                    Log.Manager.Add("Valnezo.LocalDatabase.Manager.DatabaseQuery", "Fehler beim anlegen der Produktkategorie.", ex, Log.Type.Error);
                    // The dialog is owned by Global.CurrentForm when one is set and shown without
                    // an owner otherwise; only Cancel sets abort.
                    abort = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Produktkategorie.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Produktkategorie.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }
            } while (!valid && !abort);
            // Reaching this point with abort unset means valid is true, so the result is true for
            // both a new row and an existing pair.
            if (abort)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
