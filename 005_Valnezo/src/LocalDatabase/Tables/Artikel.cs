/*
 * Artikel maps rows of the local "articles" MySQL table to objects and keeps one shared instance
 * per row in a static Cache keyed by GUID. Static finders query the local database and pass each
 * row to ParseFromResult, which fills either the cached instance or a new one with change tracking
 * off, then turns tracking on. Property setters then raise ChangesMade, and Save writes the fields
 * back to the row named by OriginalId. Delete first flags the row as deleted in the remote
 * database and only then removes it locally. Sync compares tstamp per GUID between the two
 * databases and copies missing or newer rows in each direction. Create inserts a row under a GUID
 * that FreeGuid has checked is unused, and tier prices and extra category links are read through
 * Staffelpreis and ProduktKategorien.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MySqlConnector;
using System.Linq;
using Valnezo.Log;
using Valnezo.RemoteDatabase;
using s2industries.ZUGFeRD;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance stands for one row of `articles`. Instances come only from ParseFromResult,
    /// because the constructor is protected. Dispose clears the loaded values and switches change
    /// tracking off.
    /// </summary>
    public class Artikel: DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Table name spliced into every SQL string below, both for the local connection and for
        /// the remote one used by Delete and Sync.
        /// </summary>
        public const string TableName = "articles";
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Holds one instance per GUID. ParseFromResult is the only code that adds entries, and it
        /// locks this dictionary while it does so. Delete removes an entry and ClearCache empties
        /// it. Because instances are reused, a forced reload overwrites the fields of objects that
        /// callers already hold.
        /// </summary>
        protected static Dictionary<Guid, Artikel> Cache = new Dictionary<Guid, Artikel>();
        /// <summary>
        /// Re-entry guard for Sync. Sync sets it together with Manager.Syncing and clears both when
        /// it finishes, including after a caught error.
        /// </summary>
        public static bool Syncing = false;

        private Guid? id;
        /// <summary>
        /// The GUID as it was loaded from the row. Save and Delete put it in their WHERE clause, so
        /// assigning a different Id never changes which row they address.
        /// </summary>
        protected Guid? OriginalId { get; set; }
        /// <summary>
        /// Filled from crdate by ParseFromResult. It is DateTime.MinValue when that column can't be
        /// read, and the setter is private, so callers cannot change it.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        private string plu;
        private string name;
        private string ean;
        private decimal price;
        private decimal warehouse;
        private decimal tax;
        private string unit;
        /// <summary>
        /// Read from unit_decimals. It becomes 0 when that column can't be read.
        /// </summary>
        private ushort unitDecimals;
        /// <summary>
        /// The three GUID links are set to Guid.Empty, never null, by ParseFromResult when their
        /// column is NULL. Save depends on this because it calls .Value on them.
        /// </summary>
        private Guid? beton;
        private Guid? extendedBeton;
        private Guid? kategorie;
        /// <summary>
        /// A decoded picture whose backing MemoryStream is created in ParseFromResult and kept open
        /// for the image's lifetime.
        /// </summary>
        private Image image;
        private bool discountable;
        private bool verkaufTerminal;
        private bool verkaufKasse;
        private bool verkaufOnline;
        private string artikelnummer;
        private string sorting;
        /// <summary>
        /// Stored in the table as an unsigned integer. It falls back to QuantityCodes.Unknown when
        /// the column can't be read.
        /// </summary>
        private QuantityCodes quantity_code;

        /// <summary>
        /// Both colours are kept in the table as ARGB integers. A NULL column maps to Color.Empty,
        /// and Save maps Color.Empty back to NULL.
        /// </summary>
        private Color foreColor;
        private Color backColor;
        
        /// <summary>
        /// Every settable property below follows the same pattern. It refuses changes on a deleted
        /// record, stores the value, and marks the record dirty only while tracking is on.
        /// </summary>
        public Guid? Id
        {
            get
            {
                return id;
            }
            set
            {
                // After Delete sets Deleted, any assignment throws. Dispose therefore clears
                // Deleted briefly while it resets the fields.
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                id = value;

                // TrackChanges is false while ParseFromResult fills the fields, so loading a row
                // never leaves the record marked as changed.
                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Looked up by exact match in ByPLU and by prefix in FindByPLU. Save writes it, but Sync
        /// copies it only as part of the whole row.
        /// </summary>
        public string PLU
        {
            get
            {
                return plu;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                plu = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// ToString returns this value, so it is what list and combo controls show for an article.
        /// </summary>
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
        /// ByEAN looks articles up by exact match on this value. The loader turns an unreadable
        /// column into an empty string.
        /// </summary>
        public string EAN
        {
            get
            {
                return ean;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                ean = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// The base price. Staffelpreis starts from it and returns it unchanged when no tier
        /// applies.
        /// </summary>
        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                price = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Stock quantity from the warehouse column. It becomes zero when that column can't be
        /// read.
        /// </summary>
        public decimal Warehouse
        {
            get
            {
                return warehouse;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                warehouse = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Written and read as a decimal in the tax column. It becomes zero when the column can't
        /// be read.
        /// </summary>
        public decimal Tax
        {
            get
            {
                return tax;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                tax = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                unit = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Sent to the unit_decimals column as an unsigned 16-bit value by Save and Create.
        /// </summary>
        public ushort UnitDecimals
        {
            get
            {
                return unitDecimals;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                unitDecimals = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Guid.Empty here stands for a NULL beton_guid column. Save writes the 16 bytes of
        /// Guid.Empty back, not NULL.
        /// </summary>
        public Guid? Beton
        {
            get
            {
                return beton;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                beton = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Behaves like Beton, but for the extended_beton_guid column.
        /// </summary>
        public Guid? ExtendedBeton
        {
            get
            {
                return extendedBeton;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                extendedBeton = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// The primary category link. HasKategorie checks it first and then looks at the extra
        /// links held by ProduktKategorien.
        /// </summary>
        public Guid? Kategorie
        {
            get
            {
                return kategorie;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                kategorie = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Cast from and to uint when it crosses the database boundary, in ParseFromResult, Save
        /// and Create.
        /// </summary>
        public QuantityCodes Quantity_code
        {
            get
            {
                return quantity_code;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                quantity_code = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Set only together with ChangesMade by the Image setter. Save uses it to choose the
        /// UPDATE variant that also writes the blob, so an image is re-encoded only after it has
        /// really been assigned.
        /// </summary>
        private bool imageChanged = false;
        /// <summary>
        /// Assigning null while tracking is on makes Save write an empty blob. ParseFromResult then
        /// fails to decode that blob and leaves Image null.
        /// </summary>
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                image = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                    // Tracked apart from ChangesMade so that saving other fields doesn't re-encode
                    // and resend the image each time.
                    imageChanged = true;
                }
            }
        }

        /// <summary>
        /// Save sends this flag as 1 or 0. ParseFromResult treats any value above 0 as true.
        /// </summary>
        public bool Discountable
        {
            get
            {
                return discountable;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                discountable = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// The three sales-channel flags are stored like Discountable, as 1/0 columns. Create does
        /// not set them, so new rows get the table defaults.
        /// </summary>
        public bool VerkaufTerminal
        {
            get
            {
                return verkaufTerminal;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                verkaufTerminal = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public bool VerkaufKasse
        {
            get
            {
                return verkaufKasse;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                verkaufKasse = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public bool VerkaufOnline
        {
            get
            {
                return verkaufOnline;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                verkaufOnline = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Save writes it and Sync copies it. Create leaves it unset.
        /// </summary>
        public string Artikelnummer
        {
            get
            {
                return artikelnummer;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                artikelnummer = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// A plain string column. It becomes empty when it can't be read. Create leaves it unset.
        /// </summary>
        public string Sorting
        {
            get
            {
                return sorting;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                sorting = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Color.Empty means no colour. Save sends it as NULL, and ParseFromResult maps NULL back
        /// to Color.Empty.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                foreColor = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                backColor = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Builds a new list on every get from Staffelpreis.ByProduct(Id.Value). Id must hold a
        /// value: Value on an empty Nullable throws InvalidOperationException, for example after
        /// Dispose has cleared Id.
        /// </summary>
        public List<Staffelpreis> Staffelpreise
        {
            get
            {
                return new List<Staffelpreis>(Valnezo.LocalDatabase.Tables.Staffelpreis.ByProduct(Id.Value).Values);
            }
        }


        /// <summary>
        /// Makes Dispose run its reset only once, whether it is reached through Dispose() or
        /// through the finalizer.
        /// </summary>
        private bool disposed = false;
        
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        ~Artikel()
        {
            // Reached only when Dispose was never called. It runs the same reset with disposing
            // false.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The reset is already done, so the finalizer doesn't need to run again.
            GC.SuppressFinalize(this);
        }

        // Pass true in the disposing parameter to clean up managed resources and free unmanaged resources.
        // Pass false to clean up only unmanaged resources.
        protected virtual void Dispose(bool disposing)
        {
            // No managed resources are released when disposing is true. Both paths reset the same
            // fields below.
            if (!disposed)
            {
                if (disposing)
                {
                }
                
                // The setters throw while Deleted is true. It is cleared here so the property
                // assignments below can run, and restored at the end.
                bool wasDeleted = Deleted;
                Deleted = false;

                // Chained assignment: OriginalId is set to null first, then Id. Reload then does
                // nothing and Staffelpreise throws for this object.
                Id = OriginalId = null;

                PLU = Name = EAN = Unit = null;
                Price = decimal.Zero;
                Timestamp = null;
                Image = null;

                // Turned off last so the resets above don't matter. ChangesMade false keeps a
                // later Save call from issuing an UPDATE.
                TrackChanges = false;
                ChangesMade = false;

                disposed = true;

                // Restores the flag saved above. An article disposed by Delete stays marked
                // deleted, so later assignments to it throw.
                Deleted = wasDeleted;
            }
        }

        /// <summary>
        /// Returns the raw name field, which is null after Dispose.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Starts with tracking off. ParseFromResult switches it on after filling the fields.
        /// </summary>
        protected Artikel()
        {
            TrackChanges = false;
        }

        /// <summary>
        /// Set by Create to the freshly inserted row read back through ById. It keeps its previous
        /// value when an insert fails.
        /// </summary>
        public static Artikel LastInserted { get; private set; } = null;


        /// <summary>
        /// Uses the cache when possible. Call the overload with forceReload true to read the row
        /// again.
        /// </summary>
        public static Artikel ById(Guid id)
        {
            return ById(id, false);
        }

        public static Artikel ById(Guid id, bool forceReload)
        {
            // A cache hit returns without touching the database, so values another process changed
            // in the table are not seen until a forced reload.
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE guid = @id", con))
                    {
                        // GUIDs are stored as 16-byte binaries in Guid.ToByteArray order. The
                        // readers rebuild them with new Guid(bytes), which reverses that encoding.
                        cmd.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                // Returns inside the loop, so only the first matching row is
                                // parsed. With no row, or after a logged error, the method returns
                                // null.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Query errors are reported through Global.Error as a warning and
                            // turned into a null result instead of an exception.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(con);
            }
            return null;
        }

        /// <summary>
        /// Exact PLU match. If several rows share the PLU, the first one the server returns is
        /// used. Unlike ById it always queries, though ParseFromResult still reuses a cached
        /// instance.
        /// </summary>
        public static Artikel ByPLU(string nummer)
        {
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE plu = @nummer", con))
                    {
                        cmd.Parameters.AddWithValue("@nummer", nummer);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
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
                Manager.Release(con);
            }
            return null;
        }

        /// <summary>
        /// Same as ByPLU, but matching the ean column exactly.
        /// </summary>
        public static Artikel ByEAN(string nummer)
        {
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE ean = @nummer", con))
                    {
                        cmd.Parameters.AddWithValue("@nummer", nummer);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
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
                Manager.Release(con);
            }
            return null;
        }

        public static GuidRecordCollection<Artikel> All()
        {
            return All(false);
        }

        /// <summary>
        /// Returns every row of the table. Rows already cached are reused without being parsed,
        /// unless forceReload is true, in which case each row is parsed again into its cached
        /// instance.
        /// </summary>
        public static GuidRecordCollection<Artikel> All(bool forceReload)
        {
            GuidRecordCollection<Artikel> articles = new GuidRecordCollection<Artikel>();
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "`", con))
                    {
                        Manager.DatabaseQuery(null, cmd);
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid id = new Guid(bytes);

                                    // The non-short-circuit | gives the same result as || here. A
                                    // row is parsed when its GUID isn't cached or when a reload is
                                    // forced.
                                    if (!Cache.ContainsKey(id) | forceReload)
                                    {
                                        articles.Add(id, ParseFromResult(result));
                                    } else
                                    {
                                        articles.Add(id, Cache[id]);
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
                Manager.Release(con);
            }
            return articles;
        }

        public static GuidRecordCollection<Artikel> AllActive()
        {
            return AllActive(false);
        }

        /// <summary>
        /// Same as All, but limited to rows whose in_use column equals 1.
        /// </summary>
        public static GuidRecordCollection<Artikel> AllActive(bool forceReload)
        {
            GuidRecordCollection<Artikel> articles = new GuidRecordCollection<Artikel>();
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE in_use = 1", con))
                    {
                        Manager.DatabaseQuery(null, cmd);
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid id = new Guid(bytes);

                                    if (!Cache.ContainsKey(id) | forceReload)
                                    {
                                        articles.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        articles.Add(id, Cache[id]);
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
                Manager.Release(con);
            }
            return articles;
        }

        public static GuidRecordCollection<Artikel> ByRabattsatz(Guid id)
        {
            return ByRabattsatz(id, false);
        }

        /// <summary>
        /// Articles linked to one discount through discounts_articles, sorted by name.
        /// </summary>
        public static GuidRecordCollection<Artikel> ByRabattsatz(Guid Rabattsatz, bool forceReload)
        {
            GuidRecordCollection<Artikel> articles = new GuidRecordCollection<Artikel>();
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `"+TableName+"`.* FROM `" + TableName + "` INNER JOIN `discounts_articles` ON `discounts_articles`.articles_guid = `" + TableName + "`.guid WHERE `discounts_articles`.discounts_guid = @discounts_guid ORDER BY `"+TableName+"`.name ASC", con))
                    {
                        cmd.Parameters.AddWithValue("@discounts_guid", Rabattsatz.ToByteArray());
                        Manager.DatabaseQuery(null, cmd);
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid id = new Guid(bytes);

                                    if (!Cache.ContainsKey(id) | forceReload)
                                    {
                                        articles.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        articles.Add(id, Cache[id]);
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
                Manager.Release(con);
            }
            return articles;
        }

        public static GuidRecordCollection<Artikel> ByGebühr(Guid id)
        {
            return ByGebühr(id, false);
        }

        /// <summary>
        /// Articles linked to one fee through the fees_articles table, sorted by name. Caching
        /// works as in All.
        /// </summary>
        public static GuidRecordCollection<Artikel> ByGebühr(Guid Gebühr, bool forceReload)
        {
            GuidRecordCollection<Artikel> articles = new GuidRecordCollection<Artikel>();
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `"+TableName+"`.* FROM `"+TableName+"` INNER JOIN `fees_articles` ON `fees_articles`.articles_guid = `"+TableName+"`.guid WHERE `fees_articles`.fees_guid = @fees_guid ORDER BY `"+TableName+"`.name ASC", con))
                    {
                        cmd.Parameters.AddWithValue("@fees_guid", Gebühr.ToByteArray());
                        Manager.DatabaseQuery(null, cmd);
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid id = new Guid(bytes);

                                    if (!Cache.ContainsKey(id) | forceReload)
                                    {
                                        articles.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        articles.Add(id, Cache[id]);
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
                Manager.Release(con);
            }
            return articles;
        }

        /// <summary>
        /// TRUNCATE empties the whole local table. Cache is left untouched, so instances loaded
        /// earlier stay cached until ClearCache.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("TRUNCATE `" + TableName + "`", con))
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
                Manager.Release(con);
            }
        }

        /// <summary>
        /// The single row-to-object converter, shared by all finders and by ById. It returns the
        /// cached instance for the row's GUID, refreshed with the row's values, or a new instance
        /// that it adds to Cache. It returns null if an unexpected error occurs.
        /// </summary>
        protected static Artikel ParseFromResult(MySqlDataReader result)
        {
            // Serialises concurrent parses, so two readers can't both add the same GUID to the
            // dictionary.
            lock (Cache)
            {
                try
                {
                    Artikel temp;
                    byte[] bytes = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                    Guid guid = new Guid(bytes);
                    // Reusing the cached object keeps every reference already handed out in sync
                    // with the database. Tracking is switched off so the refresh below doesn't
                    // count as a local change.
                    if (Cache.ContainsKey(guid))
                    {
                        temp = Cache[guid];
                        temp.TrackChanges = false;
                        temp.ChangesMade = false;
                    }
                    else
                    {
                        temp = new Artikel();
                        Cache.Add(guid, temp);
                    }
                    // Sets OriginalId first and then Id, both to the GUID read from the row.
                    temp.Id = temp.OriginalId = guid;
                    try
                    {
                        temp.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        temp.CreateDate = DateTime.MinValue;
                    }
                    try
                    {
                        // When plu can't be read, the GUID's string form is used as the PLU, so
                        // the field is never left null.
                        temp.PLU = result.GetString("plu") ?? temp.Id.ToString().PadLeft(4, '0');
                    }
                    catch
                    {
                        temp.PLU = temp.Id.ToString().PadLeft(4, '0');
                    }
                    try
                    {
                        temp.Name = result.GetString("name") ?? string.Empty;
                    }
                    catch
                    {
                        temp.Name = string.Empty;
                    }
                    try
                    {
                        temp.Unit = result.GetString("unit") ?? string.Empty;
                    }
                    catch
                    {
                        temp.Unit = string.Empty;
                    }
                    try
                    {
                        // unit_decimals is read as UInt16. A failed read falls back to 0.
                        temp.UnitDecimals = result.GetUInt16("unit_decimals");
                    }
                    catch
                    {
                        temp.UnitDecimals = 0;
                    }
                    // A NULL link is stored as Guid.Empty, not null. Save later calls .Value on
                    // these fields, which needs a value to be present.
                    if (result.IsDBNull(result.GetOrdinal("beton_guid")))
                    {
                        temp.Beton = Guid.Empty;
                    }
                    else
                    {
                        bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("beton_guid"), 0, bytes, 0, 16);
                        temp.Beton = new Guid(bytes);
                    }
                    if (result.IsDBNull(result.GetOrdinal("extended_beton_guid")))
                    {
                        temp.ExtendedBeton = Guid.Empty;
                    }
                    else
                    {
                        bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("extended_beton_guid"), 0, bytes, 0, 16);
                        temp.ExtendedBeton = new Guid(bytes);
                    }
                    if (result.IsDBNull(result.GetOrdinal("category_guid")))
                    {
                        temp.Kategorie = Guid.Empty;
                    }
                    else
                    {
                        bytes = new byte[16];
                        result.GetBytes(result.GetOrdinal("category_guid"), 0, bytes, 0, 16);
                        temp.Kategorie = new Guid(bytes);
                    }
                    try
                    {
                        temp.Price = result.GetDecimal("price");
                    }
                    catch
                    {
                        temp.Price = decimal.Zero;
                    }
                    try
                    {
                        temp.Tax = result.GetDecimal("tax");
                    }
                    catch
                    {
                        temp.Tax = decimal.Zero;
                    }
                    try
                    {
                        temp.Warehouse = result.GetDecimal("warehouse");
                    }
                    catch
                    {
                        temp.Warehouse = decimal.Zero;
                    }
                    // Cleared first so that a missing or undecodable blob leaves no stale picture
                    // from an earlier load of the same cached instance.
                    temp.Image = null;
                    try
                    {
                        // GetBytes with a null buffer returns the field length without copying
                        // anything. That length sizes the array for the real read that follows.
                        long size = result.GetBytes(result.GetOrdinal("image"), 0, null, 0, int.MaxValue);
                        byte[] image = new byte[size];
                        result.GetBytes(result.GetOrdinal("image"), 0, image, 0, (int)size);
                        // The image keeps reading from this stream, so it must stay open for
                        // the image's lifetime.
                        MemoryStream stream = new MemoryStream(image);
                        temp.Image = Image.FromStream(stream);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // The flag columns are read as UInt16, and anything above zero is true. An
                        // unreadable column yields false.
                        temp.Discountable = result.GetUInt16("discountable") > 0;
                    }
                    catch
                    {
                        temp.Discountable = false;
                    }
                    try
                    {
                        temp.VerkaufTerminal = result.GetUInt16("verkauf_terminal") > 0;
                    }
                    catch
                    {
                        temp.VerkaufTerminal = false;
                    }
                    try
                    {
                        temp.VerkaufKasse = result.GetUInt16("verkauf_kasse") > 0;
                    }
                    catch
                    {
                        temp.VerkaufKasse = false;
                    }
                    try
                    {
                        temp.VerkaufOnline = result.GetUInt16("verkauf_online") > 0;
                    }
                    catch
                    {
                        temp.VerkaufOnline = false;
                    }
                    try
                    {
                        // tstamp is the field Sync compares. It stays null when the column can't
                        // be read.
                        temp.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        temp.Timestamp = null;
                    }
                    try
                    {
                        temp.Artikelnummer = result.GetString("artikelnummer") ?? string.Empty;
                    }
                    catch
                    {
                        temp.Artikelnummer = string.Empty;
                    }
                    try
                    {
                        temp.EAN = result.GetString("ean") ?? string.Empty;
                    }
                    catch
                    {
                        temp.EAN = string.Empty;
                    }
                    try
                    {
                        temp.Sorting = result.GetString("sorting") ?? string.Empty;
                    }
                    catch
                    {
                        temp.Sorting = string.Empty;
                    }
                    try
                    {
                        // The stored integer is cast directly to the enum. A failed read gives
                        // QuantityCodes.Unknown.
                        temp.Quantity_code = (QuantityCodes)result.GetUInt32("quantity_code");
                    }
                    catch
                    {
                        temp.Quantity_code = QuantityCodes.Unknown;
                    }
                    // A stored ARGB integer is rebuilt with Color.FromArgb. NULL becomes
                    // Color.Empty, which Save turns back into NULL.
                    if (result.IsDBNull(result.GetOrdinal("forecolor")))
                    {
                        temp.ForeColor = Color.Empty;
                    }
                    else
                    {
                        temp.ForeColor = Color.FromArgb(result.GetInt32("forecolor"));
                    }
                    if (result.IsDBNull(result.GetOrdinal("backcolor")))
                    {
                        temp.BackColor = Color.Empty;
                    }
                    else
                    {
                        temp.BackColor = Color.FromArgb(result.GetInt32("backcolor"));
                    }

                    // Switched on only now. From here on, any property assignment marks the record
                    // dirty for Save.
                    temp.TrackChanges = true;
                    return temp;
                }
                catch (Exception ex)
                {
                    // Any exception not caught by the per-column fallbacks above, such as a
                    // missing guid column, is logged and gives a null result. The finders then
                    // pass that null on.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Does nothing unless a tracked property changed. The UPDATE targets the row by OriginalId
        /// and sets tstamp to NOW(), so the next Sync sees the local row as newer and pushes it to
        /// the remote database.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (MySqlConnection con = Manager.NewConnection)
                {
                    if (con != null)
                    {
                        // The two statements differ only in `image = @image`. The blob is sent
                        // only when imageChanged is set. Id is in neither SET list, so a changed
                        // Id is not written.
                        using (MySqlCommand cmd = new MySqlCommand(imageChanged ? "UPDATE `" + TableName + "` SET plu = @plu, name = @name, warehouse = @warehouse, price = @price, unit = @unit, unit_decimals = @unitDecimals, ean = @ean, tax = @tax, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal , verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, artikelnummer = @artikelnummer, sorting = @sorting, quantity_code = @quantity_code, forecolor = @forecolor, backcolor = @backcolor, image = @image, tstamp = NOW() WHERE guid = @oid" : "UPDATE `" + TableName + "` SET plu = @plu, name = @name, warehouse = @warehouse, price = @price, unit = @unit, unit_decimals = @unitDecimals, ean = @ean, tax = @tax, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal , verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, artikelnummer = @artikelnummer, sorting = @sorting, quantity_code = @quantity_code, forecolor = @forecolor, backcolor = @backcolor, tstamp = NOW() WHERE guid = @oid", con))
                        {
                            cmd.Parameters.AddWithValue("@plu", plu);
                            cmd.Parameters.AddWithValue("@tax", tax);
                            cmd.Parameters.AddWithValue("@name", name);
                            cmd.Parameters.AddWithValue("@warehouse", warehouse);
                            cmd.Parameters.AddWithValue("@unit", unit);
                            cmd.Parameters.AddWithValue("@unitDecimals", unitDecimals);
                            cmd.Parameters.AddWithValue("@price", price);
                            cmd.Parameters.AddWithValue("@ean", ean);
                            // Needs all three GUID links to hold values. After ParseFromResult
                            // they do, since NULL columns are loaded as Guid.Empty.
                            cmd.Parameters.AddWithValue("@beton", beton.Value.ToByteArray());
                            cmd.Parameters.AddWithValue("@extended_beton_guid", extendedBeton.Value.ToByteArray());
                            cmd.Parameters.AddWithValue("@category", kategorie.Value.ToByteArray());
                            cmd.Parameters.AddWithValue("@artikelnummer", artikelnummer);
                            cmd.Parameters.AddWithValue("@sorting", sorting);
                            cmd.Parameters.AddWithValue("@quantity_code", (uint)quantity_code);
                            // Color.Empty is written as a NULL parameter, which ParseFromResult
                            // reads back as Color.Empty.
                            if (ForeColor == Color.Empty)
                            {
                                cmd.Parameters.AddWithValue("@forecolor", null);
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@forecolor", ForeColor.ToArgb());
                            }
                            if (BackColor == Color.Empty)
                            {
                                cmd.Parameters.AddWithValue("@backcolor", null);
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@backcolor", BackColor.ToArgb());
                            }
                            // With a null image the blob is written as an empty array. Otherwise
                            // the image is redrawn unscaled onto a 24-bit RGB bitmap, which has no
                            // alpha channel, and encoded as PNG.
                            if (imageChanged)
                            {
                                byte[] bytes = new byte[0];
                                if (image != null)
                                {
                                    Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                                    Graphics graphics = Graphics.FromImage(bmp);
                                    graphics.DrawImageUnscaled(image, 0, 0);
                                    graphics.Dispose();
                                    MemoryStream ms = new MemoryStream();
                                    bmp.Save(ms, ImageFormat.Png);
                                    bytes = ms.ToArray();
                                }
                                cmd.Parameters.Add("@image", MySqlDbType.Blob, bytes.Length).Value = bytes;
                            }
                            cmd.Parameters.AddWithValue("@discountable", Discountable ? 1 : 0);
                            cmd.Parameters.AddWithValue("@verkauf_terminal", VerkaufTerminal ? 1 : 0);
                            cmd.Parameters.AddWithValue("@verkauf_kasse", VerkaufKasse ? 1 : 0);
                            cmd.Parameters.AddWithValue("@verkauf_online", VerkaufOnline ? 1 : 0);
                            // OriginalId must hold a value. Calling Save on a disposed article
                            // with pending changes would fail here on .Value.
                            cmd.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

                            Manager.DatabaseQuery(this, cmd);
                            cmd.Prepare();
                            try
                            {
                                cmd.ExecuteNonQuery();
                                // The flags are cleared only after a successful execute. On a
                                // logged failure they stay set, so a later Save retries the same
                                // changes.
                                ChangesMade = false;
                                imageChanged = false;
                            }
                            catch (Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }
                    Manager.Release(con);
                }
            }
        }

        /// <summary>
        /// The row is first flagged deleted on the remote database and then removed from the local
        /// table and from Cache. On success the object is disposed and stays marked deleted.
        /// </summary>
        public void Delete()
        {
            // A failure here is logged, and the local delete below is then skipped, so the row
            // stays in both tables.
            bool remoteDeleted = false;
            using (MySqlConnection con = RemoteDatabase.Manager.NewConnection)
            {
                if (con != null)
                {
                    // The remote row is kept but flagged deleted = 1, with tstamp set to the zero
                    // date. Sync reads that flag to remove the row from other local databases.
                    using (MySqlCommand cmd = new MySqlCommand("UPDATE `"+TableName+"` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", con))
                    {
                        cmd.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            remoteDeleted = true;
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(con);
            }

            // The local row is removed only after the remote flag was set, so the two sides can't
            // disagree about a delete that half succeeded.
            if (!remoteDeleted)
            {
                return;
            }

            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid = @oid", con))
                    {
                        cmd.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            // The cache entry goes before the object is disposed, so later lookups
                            // query the database and find nothing.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            // Deleted is set before Dispose. Dispose then keeps it, so any later
                            // property assignment throws RecordDeletedException.
                            Deleted = true;
                            this.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                Manager.Release(con);
            }
        }

        /// <summary>
        /// Calls ById with forceReload and discards its result. When this instance is the one held
        /// in Cache, ParseFromResult overwrites its fields in place. After Dispose, OriginalId is
        /// null and nothing happens.
        /// </summary>
        public void Reload()
        {
            if (OriginalId != null)
            {
                ById(OriginalId.Value, true);
            }
        }

        /// <summary>
        /// Two-way reconciliation between the local and remote articles tables. Remote rows flagged
        /// deleted are removed locally. Then each side's tstamp is compared per GUID: rows with
        /// only a remote copy or a newer remote stamp are copied down, and rows with only a local
        /// copy or a newer local stamp are copied up. Equal stamps are left alone.
        /// </summary>
        public static void Sync()
        {
            // Returns at once if a sync is already running or syncing is paused. The early return
            // also skips the SyncResult update at the end.
            if (Syncing || Manager.PauseSync)
                return;
            Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("Artikel sync", 0, 0, false);
            try
            {
                using (MySqlConnection con = Manager.NewConnection)
                {
                    using (MySqlConnection rcon = RemoteDatabase.Manager.NewConnection)
                    {
                        Dictionary<Guid, DateTime> localStamps = new Dictionary<Guid, DateTime>();
                        Dictionary<Guid, DateTime> remoteStamps = new Dictionary<Guid, DateTime>();
                        Dictionary<string, byte[]> missingLocally = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> missingRemotely = new Dictionary<string, byte[]>();
                        List<Guid> LocalNewer = new List<Guid>();
                        List<Guid> RemoteNewer = new List<Guid>();
                        Dictionary<string, byte[]> selectFrom = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> selectTo = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> removeRemotely = new Dictionary<string, byte[]>();
                        // Collects GUIDs of remote rows flagged deleted as numbered parameters
                        // @id1, @id2, … so they can go into one IN list.
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `guid` FROM `articles` WHERE deleted = 1", rcon))
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                int removed = 0;
                                while (result.Read())
                                {
                                    removed++;
                                    byte[] guid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    removeRemotely.Add("@id" + removed, guid);
                                }
                                result.Close();
                            }
                        }
                        if (removeRemotely.Count > 0)
                        {
                            // Runs before the local stamps are read, so rows deleted remotely
                            // never appear in localStamps and are not pushed back up as local-only
                            // rows.
                            using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid IN (" + string.Join(",", removeRemotely.Keys.Select(x => x).ToArray()) + ")", con))
                            {
                                foreach (KeyValuePair<string, byte[]> guid in removeRemotely)
                                {
                                    cmd.Parameters.AddWithValue(guid.Key, guid.Value);
                                }
                                Manager.DatabaseQuery(null, cmd);
                                cmd.Prepare();
                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Reads every local GUID with its tstamp. Dictionary.Add throws on a
                        // duplicate GUID, and the catch below would then abort the whole sync.
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "`", con))
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid guid = new Guid(bytes);
                                    localStamps.Add(guid, result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }

                        // Only non-deleted remote rows are read. A local row whose remote copy is
                        // flagged deleted was already removed by the step above.
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", rcon))
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid guid = new Guid(bytes);
                                    remoteStamps.Add(guid, result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }

                        // Sorts each local GUID into one of three cases. If it has no remote stamp
                        // it goes into missingLocally, whose rows are later inserted remotely. If
                        // the remote stamp is older it goes into LocalNewer. If the remote stamp
                        // is newer it goes into RemoteNewer. Example: local 10:05 against remote
                        // 10:00 means LocalNewer.
                        int i = 0;
                        foreach (Guid key in localStamps.Keys)
                        {
                            if (!remoteStamps.ContainsKey(key))
                            {
                                i++;
                                missingLocally.Add("@id" + i, key.ToByteArray());
                            }
                            else if (remoteStamps[key] < localStamps[key])
                            {
                                LocalNewer.Add(key);
                            }
                            else if (remoteStamps[key] > localStamps[key])
                            {
                                RemoteNewer.Add(key);
                            }
                        }
                        // Remote GUIDs with no local row go into missingRemotely. Those rows are
                        // later inserted into the local table.
                        i = 0;
                        foreach (Guid key in remoteStamps.Keys)
                        {
                            if (!localStamps.ContainsKey(key))
                            {
                                i++;
                                missingRemotely.Add("@id" + i, key.ToByteArray());
                            }
                        }
                        // The counter is reset once and keeps running across both loops, so the
                        // RemoteNewer keys follow after the missingRemotely keys. Example: two
                        // missing and one newer give @id1, @id2, @id3, with no duplicate parameter
                        // names.
                        i = 0;
                        foreach (KeyValuePair<string, byte[]> key in missingRemotely)
                        {
                            i++;
                            selectFrom.Add("@id" + i, key.Value);
                        }
                        foreach (Guid key in RemoteNewer)
                        {
                            i++;
                            selectFrom.Add("@id" + i, key.ToByteArray());
                        }

                        // Builds the upload set the same way: local-only rows first, then rows
                        // with a newer local stamp, numbered in one sequence.
                        i = 0;
                        foreach (KeyValuePair<string, byte[]> key in missingLocally)
                        {
                            i++;
                            selectTo.Add("@id" + i, key.Value);
                        }
                        foreach (Guid key in LocalNewer)
                        {
                            i++;
                            selectTo.Add("@id" + i, key.ToByteArray());
                        }

                        // Total number of rows to copy in both directions. Each written row
                        // advances progress by one, so the bar reaches sum at the end.
                        uint sum = (uint)(selectFrom.Count + selectTo.Count);
                        uint progress = 0;

                        Global.ProgressForm.ProgressCallback("Artikel sync", sum, progress, false);
                        if (selectFrom.Count > 0)
                        {
                            // Reads the rows to copy down from the remote connection. Each one is
                            // then written into the local table with its own command on con.
                            using (MySqlCommand cmd = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE guid IN (" + string.Join(",", selectFrom.Keys.Select(x => x).ToArray()) + ")", rcon))
                            {
                                foreach (KeyValuePair<string, byte[]> guid in selectFrom)
                                {
                                    cmd.Parameters.AddWithValue(guid.Key, guid.Value);
                                }
                                Manager.DatabaseQuery(null, cmd);
                                using (MySqlDataReader result = cmd.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] guid = new byte[16];
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                        Guid other = new Guid(guid);
                                        bool insert = false;
                                        // A row is inserted when its GUID is in missingRemotely,
                                        // meaning it has no local row. Otherwise the existing
                                        // local row is updated.
                                        foreach (byte[] check in missingRemotely.Values)
                                        {
                                            if (ByteArrayCompare(guid, check))
                                            {
                                                insert = true; 
                                                break;
                                            }
                                        }
                                        using (MySqlCommand cmdw = new MySqlCommand(insert ? "INSERT INTO `" + TableName + "` SET unit = @unit,unit_decimals = @unitDecimals,tax = @tax,warehouse = @warehouse, ean = @ean, name = @name, plu = @plu, price = @price, image = @image, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal, verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, tstamp = @tstamp, `crdate`=@crdate, `sorting`=@sorting, `artikelnummer`=@artikelnummer, `quantity_code`=@quantity_code, `forecolor`=@forecolor, `backcolor`=@backcolor, guid = @guid" : "UPDATE `" + TableName + "` SET unit = @unit,unit_decimals = @unitDecimals,tax = @tax,warehouse = @warehouse, ean = @ean, name = @name, plu = @plu, price = @price, image = @image, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal, verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, `crdate`=@crdate,`sorting`=@sorting, `artikelnummer`=@artikelnummer, `quantity_code`=@quantity_code, `forecolor`=@forecolor, `backcolor`=@backcolor, tstamp = @tstamp WHERE guid = @guid", con))
                                        {
                                            progress++;
                                            Global.ProgressForm.ProgressCallback("Artikel sync", sum, progress, false);
                                            cmdw.Parameters.AddWithValue("@guid", guid);
                                            cmdw.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            // The source tstamp and crdate are copied as they are.
                                            // Both sides then hold equal stamps, and the next Sync
                                            // treats the row as in sync.
                                            cmdw.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            cmdw.Parameters.AddWithValue("@unit", result.GetString("unit"));
                                            cmdw.Parameters.AddWithValue("@unitDecimals", result.GetUInt16("unit_decimals"));
                                            cmdw.Parameters.AddWithValue("@name", result.GetString("name"));
                                            cmdw.Parameters.AddWithValue("@plu", result.GetString("plu"));
                                            cmdw.Parameters.AddWithValue("@tax", result.GetDecimal("tax"));
                                            cmdw.Parameters.AddWithValue("@ean", result.GetString("ean"));
                                            cmdw.Parameters.AddWithValue("@price", result.GetDecimal("price"));
                                            cmdw.Parameters.AddWithValue("@warehouse", result.GetDecimal("warehouse"));
                                            // NULL links are passed through as NULL. They are not
                                            // turned into Guid.Empty bytes the way ParseFromResult
                                            // does.
                                            if (result.IsDBNull(result.GetOrdinal("beton_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@beton", null);
                                            }
                                            else
                                            {
                                                byte[] btemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("beton_guid"), 0, btemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@beton", btemp);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("extended_beton_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@extended_beton_guid", null);
                                            }
                                            else
                                            {
                                                byte[] btemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("extended_beton_guid"), 0, btemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@extended_beton_guid", btemp);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("category_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@category", null);
                                            }
                                            else
                                            {
                                                byte[] ktemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("category_guid"), 0, ktemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@category", ktemp);
                                            }
                                            cmdw.Parameters.AddWithValue("@discountable", result.GetUInt16("discountable"));
                                            cmdw.Parameters.AddWithValue("@verkauf_terminal", result.GetUInt16("verkauf_terminal"));
                                            cmdw.Parameters.AddWithValue("@verkauf_kasse", result.GetUInt16("verkauf_kasse"));
                                            cmdw.Parameters.AddWithValue("@verkauf_online", result.GetUInt16("verkauf_online"));
                                            cmdw.Parameters.AddWithValue("@artikelnummer", result.GetString("artikelnummer"));
                                            cmdw.Parameters.AddWithValue("@quantity_code", result.GetUInt32("quantity_code"));
                                            if (result.IsDBNull(result.GetOrdinal("forecolor")))
                                            {
                                                cmdw.Parameters.AddWithValue("@forecolor", null);
                                            }
                                            else
                                            {
                                                cmdw.Parameters.AddWithValue("@forecolor", result.GetInt32("forecolor"));
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("backcolor")))
                                            {
                                                cmdw.Parameters.AddWithValue("@backcolor", null);
                                            }
                                            else
                                            {
                                                cmdw.Parameters.AddWithValue("@backcolor", result.GetInt32("backcolor"));
                                            }
                                            cmdw.Parameters.AddWithValue("@sorting", result.GetString("sorting"));
                                            // The blob is copied with the same length-then-read
                                            // pattern as ParseFromResult. A failed read, for
                                            // example on a NULL image, writes an empty blob
                                            // instead.
                                            try
                                            {
                                                long size = result.GetBytes(result.GetOrdinal("image"), 0, null, 0, int.MaxValue);
                                                byte[] image = new byte[size];
                                                result.GetBytes(result.GetOrdinal("image"), 0, image, 0, (int)size);
                                                cmdw.Parameters.Add("@image", MySqlDbType.Blob, (int)size).Value = image;
                                            }
                                            catch
                                            {
                                                cmdw.Parameters.Add("@image", MySqlDbType.Blob, 0).Value = new byte[0];
                                            }

                                            Manager.DatabaseQuery(null, cmdw);
                                            cmdw.Prepare();
                                            cmdw.ExecuteNonQuery();

                                            // Forces a reparse of the row just written locally, so
                                            // any cached instance for this GUID takes on the
                                            // downloaded values.
                                            ById(other, true);

                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }

                        if (selectTo.Count > 0)
                        {
                            // Reads the rows to upload from the local connection and writes each
                            // one to the remote database on rcon. Cache is not touched, since
                            // local values don't change.
                            using (MySqlCommand cmd = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE guid IN (" + string.Join(",", selectTo.Keys.Select(x => x.ToString()).ToArray()) + ")", con))
                            {
                                foreach (KeyValuePair<string, byte[]> guid in selectTo)
                                {
                                    cmd.Parameters.AddWithValue(guid.Key, guid.Value);
                                }
                                Manager.DatabaseQuery(null, cmd);
                                cmd.Prepare();
                                using (MySqlDataReader result = cmd.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        byte[] guid = new byte[16];
                                        result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                                        // A row is inserted remotely when its GUID is in
                                        // missingLocally, meaning it has no remote row. Otherwise
                                        // the remote row is updated.
                                        bool insert = false;
                                        foreach (byte[] check in missingLocally.Values)
                                        {
                                            if (ByteArrayCompare(guid, check))
                                            {
                                                insert = true; break;
                                            }
                                        }
                                        using (MySqlCommand cmdw = new MySqlCommand(insert ? "INSERT INTO `" + TableName + "` SET unit = @unit,unit_decimals = @unitDecimals,tax = @tax,warehouse = @warehouse, ean = @ean, name = @name, plu = @plu, price = @price, image = @image, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal, verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, `crdate`=@crdate,`sorting`=@sorting, `artikelnummer`=@artikelnummer, `quantity_code`=@quantity_code, `forecolor`=@forecolor, `backcolor`=@backcolor, tstamp = @tstamp, guid = @guid" : "UPDATE `" + TableName + "` SET unit = @unit,unit_decimals = @unitDecimals,tax = @tax,warehouse = @warehouse, ean = @ean, name = @name, plu = @plu, price = @price, image = @image, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, category_guid = @category, discountable = @discountable, verkauf_terminal = @verkauf_terminal, verkauf_kasse = @verkauf_kasse, verkauf_online = @verkauf_online, `crdate`=@crdate,`sorting`=@sorting, `artikelnummer`=@artikelnummer, `quantity_code`=@quantity_code, `forecolor`=@forecolor, `backcolor`=@backcolor, tstamp = @tstamp WHERE    guid = @guid", rcon))
                                        {
                                            progress++;
                                            Global.ProgressForm.ProgressCallback("Artikel sync", sum, progress, false);
                                            cmdw.Parameters.AddWithValue("@guid", guid);
                                            cmdw.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                            cmdw.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                            cmdw.Parameters.AddWithValue("@unit", result.GetString("unit"));
                                            cmdw.Parameters.AddWithValue("@unitDecimals", result.GetUInt16("unit_decimals"));
                                            cmdw.Parameters.AddWithValue("@name", result.GetString("name"));
                                            cmdw.Parameters.AddWithValue("@plu", result.GetString("plu"));
                                            cmdw.Parameters.AddWithValue("@tax", result.GetDecimal("tax"));
                                            cmdw.Parameters.AddWithValue("@ean", result.GetString("ean"));
                                            cmdw.Parameters.AddWithValue("@price", result.GetDecimal("price"));
                                            cmdw.Parameters.AddWithValue("@warehouse", result.GetDecimal("warehouse"));
                                            if (result.IsDBNull(result.GetOrdinal("beton_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@beton", null);
                                            }
                                            else
                                            {
                                                byte[] btemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("beton_guid"), 0, btemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@beton", btemp);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("extended_beton_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@extended_beton_guid", null);
                                            }
                                            else
                                            {
                                                byte[] btemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("extended_beton_guid"), 0, btemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@extended_beton_guid", btemp);
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("category_guid")))
                                            {
                                                cmdw.Parameters.AddWithValue("@category", null);
                                            }
                                            else
                                            {
                                                byte[] ktemp = new byte[16];
                                                result.GetBytes(result.GetOrdinal("category_guid"), 0, ktemp, 0, 16);
                                                cmdw.Parameters.AddWithValue("@category", ktemp);
                                            }
                                            cmdw.Parameters.AddWithValue("@discountable", result.GetUInt16("discountable"));
                                            cmdw.Parameters.AddWithValue("@verkauf_terminal", result.GetUInt16("verkauf_terminal"));
                                            cmdw.Parameters.AddWithValue("@verkauf_kasse", result.GetUInt16("verkauf_kasse"));
                                            cmdw.Parameters.AddWithValue("@verkauf_online", result.GetUInt16("verkauf_online"));
                                            cmdw.Parameters.AddWithValue("@artikelnummer", result.GetString("artikelnummer"));
                                            cmdw.Parameters.AddWithValue("@quantity_code", result.GetUInt32("quantity_code"));
                                            if (result.IsDBNull(result.GetOrdinal("forecolor")))
                                            {
                                                cmdw.Parameters.AddWithValue("@forecolor", null);
                                            }
                                            else
                                            {
                                                cmdw.Parameters.AddWithValue("@forecolor", result.GetInt32("forecolor"));
                                            }
                                            if (result.IsDBNull(result.GetOrdinal("backcolor")))
                                            {
                                                cmdw.Parameters.AddWithValue("@backcolor", null);
                                            }
                                            else
                                            {
                                                cmdw.Parameters.AddWithValue("@backcolor", result.GetInt32("backcolor"));
                                            }
                                            cmdw.Parameters.AddWithValue("@sorting", result.GetString("sorting"));
                                            try
                                            {
                                                long size = result.GetBytes(result.GetOrdinal("image"), 0, null, 0, int.MaxValue);
                                                byte[] image = new byte[size];
                                                result.GetBytes(result.GetOrdinal("image"), 0, image, 0, (int)size);
                                                cmdw.Parameters.Add("@image", MySqlDbType.Blob, (int)size).Value = image;
                                            }
                                            catch
                                            {
                                                cmdw.Parameters.Add("@image", MySqlDbType.Blob, 0).Value = new byte[0];
                                            }

                                            Manager.DatabaseQuery(null, cmdw);
                                            cmdw.Prepare();
                                            cmdw.ExecuteNonQuery();

                                        }
                                    }
                                    result.Close();
                                }
                            }
                        }
                    }
                }

                // Reached only when no exception escaped. Any failure above goes to the catch,
                // which records the message and logs it instead of throwing.
                Global.SyncResult.Artikel = true;
                Global.SyncResult.ArtikelMessage = "";
            }
            catch (Exception ex)
            {
                Global.SyncResult.Artikel = false;
                Global.SyncResult.ArtikelMessage = ex.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Artikel:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
            }
            // Runs after both success and a caught failure, so the flags don't stay stuck and
            // block later syncs.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Draws random GUIDs until one has no row in the local table. Only the local table is
        /// checked, not the remote one.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid guid;
                using (MySqlConnection con = Manager.NewConnection)
                {
                    while (true)
                    {
                        guid = Guid.NewGuid();
                        using (MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `guid` = @guid", con))
                        {
                            cmd.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            cmd.Prepare();
                            Manager.DatabaseQuery(null, cmd);
                            // COUNT(*) comes back as a 64-bit integer from MySQL, hence the Int64
                            // cast before comparing with 0.
                            if ((Int64)cmd.ExecuteScalar() == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                return guid;
            }
        }

        /// <summary>
        /// Inserts one new local row and reads it back into LastInserted. It returns true once an
        /// insert succeeds. It returns false only after the user chooses Cancel in the retry dialog
        /// shown for a failure.
        /// </summary>
        public static bool Create(string Name, string PLU, string EAN, string Einheit, ushort EinheitDezimalstellen, decimal Steuersatz, decimal Basispreis, decimal Lagerbestand, Guid Betonsorte, Guid ExtendedBetonSorte, Guid Kategorie, Image Bild, bool Discountable, QuantityCodes Quantity_code)
        {
            bool success = false;
            bool fail = false;
            // Each failure asks the user whether to retry. Retry runs the whole insert again with
            // a new GUID, and Cancel sets fail and ends the loop.
            do
            {
                try
                {
                    using (MySqlConnection con = Manager.NewConnection)
                    {
                        if (con != null)
                        {
                            // Columns not named here, such as the sales-channel flags,
                            // artikelnummer, sorting, the colours and tstamp, get whatever
                            // defaults the table defines.
                            using (MySqlCommand cmd = new MySqlCommand("INSERT INTO `" + TableName + "` SET unit = @unit,unit_decimals = @unitDecimals,tax = @tax,warehouse = @warehouse, ean = @ean, name = @name, plu = @plu, price = @price, image = @image, beton_guid = @beton, extended_beton_guid = @extended_beton_guid, discountable = @discountable, `quantity_code`=@quantity_code, category_guid = @category, `guid` = @guid, `crdate` = NOW()", con))
                            {
                                // A new free GUID is drawn on every attempt, so a retry never
                                // reuses the key from a failed insert.
                                Guid guid = FreeGuid;
                                cmd.Parameters.AddWithValue("@guid", guid.ToByteArray());
                                cmd.Parameters.AddWithValue("@unit", Einheit);
                                cmd.Parameters.AddWithValue("@unitDecimals", EinheitDezimalstellen);
                                cmd.Parameters.AddWithValue("@tax", Steuersatz);
                                cmd.Parameters.AddWithValue("@warehouse", Lagerbestand);
                                cmd.Parameters.AddWithValue("@ean", EAN);
                                cmd.Parameters.AddWithValue("@name", Name);
                                cmd.Parameters.AddWithValue("@plu", PLU);
                                cmd.Parameters.AddWithValue("@price", Basispreis);
                                cmd.Parameters.AddWithValue("@extended_beton_guid", ExtendedBetonSorte.ToByteArray());
                                cmd.Parameters.AddWithValue("@beton", Betonsorte.ToByteArray());
                                cmd.Parameters.AddWithValue("@category", Kategorie.ToByteArray());
                                cmd.Parameters.AddWithValue("@discountable", Discountable);
                                cmd.Parameters.AddWithValue("@quantity_code", (uint)Quantity_code);
                                // A null image, or one that fails to encode, is stored as an empty
                                // blob. ParseFromResult then leaves Image null for it.
                                if (Bild != null)
                                {
                                    try
                                    {
                                        // The image is stored as raw PNG bytes, as in Save, so
                                        // ParseFromResult can decode it.
                                        MemoryStream ms = new MemoryStream();
                                        Bild.Save(ms, ImageFormat.Png);
                                        byte[] imgbytes = ms.ToArray();
                                        cmd.Parameters.Add("@image", MySqlDbType.Blob, imgbytes.Length).Value = imgbytes;
                                    }
                                    catch
                                    {
                                        cmd.Parameters.Add("@image", MySqlDbType.Blob, 0).Value = new byte[0];
                                    }
                                }
                                else
                                {
                                    cmd.Parameters.Add("@image", MySqlDbType.Blob, 0).Value = new byte[0];
                                }

                                cmd.Prepare();
                                Manager.DatabaseQuery(null, cmd);
                                cmd.ExecuteNonQuery();

                                // Reads the new row back through ById, which also adds it to
                                // Cache.
                                LastInserted = Artikel.ById(guid);
                                success = true;
                            }
                        }
                        else
                        {
                            // A missing connection counts as a failure, so the user gets the retry
                            // dialog.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(con);
                    }
                }
                catch (Exception ex)
                {
                    Log.Manager.Add("Valnezo.LocalDatabase.Tables.Artikel:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
                    // The dialog is owned by Global.CurrentForm when one is set. Only Cancel ends
                    // the loop. Retry keeps fail false, so the loop runs again.
                    fail = (Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen des Artikels.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Artikels.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation)) == DialogResult.Cancel;
                }
            } while (!success && !fail);
            if (fail) return false; else return true;
        }

        /// <summary>
        /// Drops every cached instance. Objects already handed out keep their values but are no
        /// longer refreshed by later loads.
        /// </summary>
        public static void ClearCache()
        {
            Cache.Clear();
        }

        /// <summary>
        /// Prefix search on plu. Cached rows are always reused and never reparsed, because this
        /// method has no forceReload option.
        /// </summary>
        public static GuidRecordCollection<Artikel> FindByPLU(string nummer)
        {
            GuidRecordCollection<Artikel> articles = new GuidRecordCollection<Artikel>();
            using (MySqlConnection con = Manager.NewConnection)
            {
                if (con != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE plu LIKE @nummer", con))
                    {
                        // A trailing % makes this a prefix match. For example, "12" finds "12",
                        // "120" and "1299". Any % or _ inside the argument also acts as a LIKE
                        // wildcard.
                        cmd.Parameters.AddWithValue("@nummer", nummer + "%");
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bytes = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bytes, 0, 16);
                                    Guid id = new Guid(bytes);

                                    if (!Cache.ContainsKey(id))
                                    {
                                        articles.Add(id, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        articles.Add(id, Cache[id]);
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
                Manager.Release(con);
            }
            return articles;
        }

        /// <summary>
        /// Unit price for a quantity. It takes the first tier, in the order Staffelpreise yields
        /// them, whose MinAmount is strictly below Menge. It falls back to Price when no tier
        /// matches.
        /// </summary>
        public decimal Staffelpreis(decimal Menge)
        {
            decimal defaultPrice = Price;
            foreach (Staffelpreis value in Staffelpreise)
            {
                // Strictly below: with MinAmount 10, an amount of 10 doesn't qualify but 10.5
                // does. The first match ends the search, so tier order decides which tier applies.
                if (value.MinAmount < Menge)
                {
                    // A fixed tier price wins when it is positive. Otherwise a positive Rabatt
                    // gives a percentage off. With both zero, the base price is returned.
                    if (value.Preis > decimal.Zero)
                    {
                        defaultPrice = value.Preis;
                    }
                    else if (value.Rabatt > decimal.Zero)
                    {
                        // Percentage discount applied to the base price. Example: Price 10 and
                        // Rabatt 15 give 10 / 100 * 85 = 8.5.
                        defaultPrice = defaultPrice / 100 * (100 - value.Rabatt);
                    }
                    return defaultPrice;
                }
            }
            return defaultPrice;
        }

        /// <summary>
        /// Returns the same tier Staffelpreis would use for Menge, or null when no tier has
        /// MinAmount below it.
        /// </summary>
        public Staffelpreis StaffelpreisValue(decimal Menge)
        {
            foreach (Staffelpreis value in Staffelpreise)
            {
                if (value.MinAmount < Menge)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// True when KategorieId is the primary Kategorie or appears among the extra category links
        /// that ProduktKategorien.ByArtikel returns for this article. The second check needs Id to
        /// hold a value.
        /// </summary>
        public bool HasKategorie(Guid KategorieId)
        {
            if (Kategorie == KategorieId)
                return true;

            foreach (KeyValuePair<Guid,ProduktKategorien> kategorie in ProduktKategorien.ByArtikel(Id.Value))
            {
                if (kategorie.Value.ProduktKategorieId == KategorieId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
