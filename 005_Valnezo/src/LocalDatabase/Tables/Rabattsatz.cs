/*
 * Maps rows of the `discounts` table to instances kept in a shared Guid-keyed cache, and keeps the
 * local and remote copies of that table in step. Every read goes through ParseFromResult, which
 * either refills the cached instance for a Guid or creates and caches a new one, so callers that
 * load the same id share one object. Property setters refuse changes once a record is marked
 * deleted and set ChangesMade while TrackChanges is on; Save writes only when that flag is set and
 * stamps the row with the current time. Delete first flags the row as deleted on the remote side,
 * then removes it locally. Sync uses those remote flags and a timestamp comparison to decide which
 * rows to delete, insert or update on each side.
 */
using MySqlConnector;
using Valnezo.Log;
using Valnezo.RemoteDatabase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// Table `discounts`
    /// </summary>
    public class Rabattsatz : DatabaseTable, IDisposable, IRecord
    {
        #region Constants
        /// <summary>
        /// The name of the table in our database
        /// </summary>
        public const string TableName = "discounts";

        /// <summary>
        /// Indicates whether this record is a master on the client database.
        /// </summary>
        public const bool LocalMaster = false;
        /// <summary>
        /// Indicates whether this record is a master on the remote database.
        /// </summary>
        public const bool RemoteMaster = false;
        #endregion

        #region Fields
        /// <summary>
        /// Null until ParseFromResult assigns it, and again after Dispose; Save and Delete read
        /// Id.Value, so they need it set.
        /// </summary>
        private Guid? id;
        /// <summary>
        /// Written to and read from the `percentage` column as a decimal.
        /// </summary>
        private decimal percentage;
        /// <summary>
        /// Backs FixedPrice and maps to the column named `fixed`, not `fixedPrice`.
        /// </summary>
        private decimal fixedPrice;
        /// <summary>
        /// Backs MinValue and maps to the column named `min`.
        /// </summary>
        private decimal minValue;
        private string type;
        private string name;
        /// <summary>
        /// The three flags are stored as integer columns: written as 1 or 0 and read back as true
        /// for any value above zero.
        /// </summary>
        private bool produktBasiert;
        private bool allProducts;
        private bool allCustomers;
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Indicates wheter the object is already disposed.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Initializes the class and disables change tracking.
        /// </summary>
        protected Rabattsatz()
        {
            // Tracking is off during construction so that ParseFromResult can fill every property
            // without the record counting as changed; ParseFromResult switches it on once all
            // fields are set.
            TrackChanges = false;
        }

        /// <summary>
        /// Destructor, calls <see cref="Dispose(bool)"/>.
        /// </summary>
        ~Rabattsatz()
        {
            // The finalizer passes false, but both branches reset the same fields here, because
            // the managed-cleanup branch of Dispose(bool) is empty.
            Dispose(false);
        }

        /// <summary>
        /// Disposes the instance and calls the Garbage Collector.
        /// </summary>
        public void Dispose()
        {
            // Runs the same reset as the finalizer but from user code, for example from Delete
            // after the local row has been removed.
            Dispose(true);
            // Stops the finalizer from running the reset a second time; the disposed guard would
            // skip it anyway.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">Indicates, whether managed resources should be recovered.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops once disposed is set.
            if (!disposed)
            {
                if (disposing)
                {
                    // Clean up managed resources
                }

                // Every setter throws RecordDeletedException while Deleted is true, so the flag is
                // cleared before the properties are reset; without this, disposing a record that
                // Delete has just marked as deleted would throw.
                bool wasDeleted = Deleted;
                Deleted = false;

                // Make sure data, that could sensitive is deleted
                Id = OriginalId = null;
                // These go through the public setters, which is why Deleted had to be cleared
                // first.
                Name = Type = "";
                Percentage = 0;
                Timestamp = null;

                // Make sure no action is triggered
                TrackChanges = ChangesMade = false;

                // The record stays disposed and gets back its deleted mark, so any later setter
                // call throws again.
                disposed = true;
                Deleted = wasDeleted;
            }
        }

        /// <summary>
        /// Get the instances name
        /// </summary>
        /// <returns>The instances name</returns>
        public override string ToString()
        {
            // Returns the raw backing field, which holds the cleared value after Dispose.
            return name;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get or set the the id attribute of the instance.
        /// </summary>
        public Guid? Id
        {
            get
            {
                return id;
            }
            // Every setter in this class follows the same pattern: it throws if the record is
            // marked deleted, and otherwise stores the value and flags a change only while
            // TrackChanges is on. The new value is not compared with the old one, so assigning an
            // identical value still sets ChangesMade and makes the next Save write the row.
            set
            {
                // Checked before the assignment, so a deleted record keeps its old value when the
                // exception is thrown.
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Values if the id was changed before a save process occours
        /// </summary>
        protected Guid? OriginalId { get; set; }

        /// <summary>
        /// Get the date, the record was created
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        /// <summary>
        /// Get or set the the percentage attribute of the instance.
        /// </summary>
        public decimal Percentage
        {
            get
            {
                return percentage;
            }
            // Same deleted-check and tracking rule as Id; Save sends this value to the
            // `percentage` column.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                percentage = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the fixedPrice attribute of the instance.
        /// </summary>
        public decimal FixedPrice
        {
            get
            {
                return fixedPrice;
            }
            // Same rule as Id; Save sends this value as @fixed.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                fixedPrice = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the minValue attribute of the instance.
        /// </summary>
        public decimal MinValue
        {
            get
            {
                return minValue;
            }
            // Same rule as Id; Save sends this value as @min.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                minValue = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the type attribute of the instance.
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            // Same rule as Id; Save and ParseFromResult use the `type` column.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                type = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the text attribute of the instance.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            // Same rule as Id; this value also decides the ordering of All, ByArtikel and ByKunde,
            // which sort by name.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the produktBasiert attribute of the instance.
        /// </summary>
        public bool ProduktBasiert
        {
            get
            {
                return produktBasiert;
            }
            // Same rule as Id; Save writes true as 1 and false as 0 to product_based.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                produktBasiert = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the allProducts attribute of the instance.
        /// </summary>
        public bool AllProducts
        {
            get
            {
                return allProducts;
            }
            // Same rule as Id; Save writes it to all_products as 1 or 0.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                allProducts = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Get or set the the allCustomers attribute of the instance.
        /// </summary>
        public bool AllCustomers
        {
            get
            {
                return allCustomers;
            }
            // Same rule as Id; Save writes it to all_customers as 1 or 0.
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                allCustomers = value;
                if (TrackChanges) ChangesMade = true;
            }
        }
        #endregion

        #region Member functions

        /// <summary>
        /// Returns an instance of the selected record. Reads the data from the local cache, if present.
        /// </summary>
        /// <param name="id">The id of the requested instance.</param>
        /// <returns>The instance of the requested id or null, if no instance was found.</returns>
        public static Rabattsatz ById(Guid id)
        {
            // With forceReload false, a cached instance is returned without touching the database.
            return ById(id, false);
        }

        /// <summary>
        /// Returns an instance of the selected record.
        /// </summary>
        /// <param name="id">The id of the requested instance.</param>
        /// <param name="forceReload">Forces the data to get reloaded from raw data.</param>
        /// <returns>The instance of the requested id or null, if no instance was found.</returns>
        public static Rabattsatz ById(Guid id, bool forceReload)
        {
            // A cache hit returns the shared instance itself, so changes made by one caller are
            // seen by every holder. With forceReload true the row is queried again, and
            // ParseFromResult refills the same cached object in place rather than replacing it.
            if (Cache.ContainsKey(id) && forceReload == false)
                return Cache[id];
            else
            {
                // Unqualified Manager is used for the local side; the remote side is always
                // written as Valnezo.RemoteDatabase.Manager. NewConnection can return null, which
                // is checked below.
                using (MySqlConnection cn = Manager.NewConnection)
                {
                    if (!(cn is null))
                    {
                        using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `discounts` WHERE id = @id", cn))
                        {
                            // The Guid is stored as its 16 ToByteArray bytes; new Guid(byte[]) in
                            // ParseFromResult uses the same byte order, so reading the value back
                            // gives the same Guid.
                            cmd.Parameters.AddWithValue("@id", id.ToByteArray());

                            Manager.DatabaseQuery(null, cmd);

                            cmd.Prepare();
                            try
                            {
                                using (MySqlDataReader result = cmd.ExecuteReader())
                                {
                                    // The id is the lookup key, so the first row is returned at
                                    // once; when there is no row the loop ends and the method
                                    // falls through to return null.
                                    while (result.Read())
                                    {
                                        return ParseFromResult(result);
                                    }
                                }
                            }
                            catch (Exception error)
                            {
                                // Query errors are only logged as a warning, so the caller gets
                                // null both when the row is missing and when the query failed.
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                            }
                        }
                    }
                    Manager.Release(cn);
                }
            }
            // Reached on a cache miss with no matching row, with no connection, or after a logged
            // error.
            return null;
        }

        /// <summary>
        /// Returns all records
        /// </summary>
        /// <returns>A list containing all records</returns>
        public static GuidRecordCollection<Rabattsatz> All()
        {
            // Delegates with forceReload false.
            return All(false);
        }

        /// <summary>
        /// Returns all records 
        /// </summary>
        /// <param name="forceReload">Forces the data to get reloaded from raw data.</param>
        /// <returns>A list containing all records</returns>
        public static GuidRecordCollection<Rabattsatz> All(bool forceReload)
        {
            // The collection is keyed by Guid and filled in the SQL order, which is ascending by
            // name.
            GuidRecordCollection<Rabattsatz> List = new GuidRecordCollection<Rabattsatz>();

            using (MySqlConnection cn = Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `discounts` ORDER BY name ASC", cn))
                    {
                        Manager.DatabaseQuery(null, cmd);

                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // The id is read before parsing so that the cache can be
                                    // checked without building an instance.
                                    byte[] rawGuid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                                    Guid id = new Guid(rawGuid);

                                    // A cached instance is added as it is, without being refreshed
                                    // from this row; only ids not yet cached are parsed, and
                                    // ParseFromResult adds them to Cache.
                                    if (!Cache.ContainsKey(id))
                                        List.Add(id, ParseFromResult(result));
                                    else
                                        List.Add(id, Cache[id]);
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            // On an error partway through, rows read before the failure stay in
                            // the returned list, so a partial list is returned without any sign
                            // that it is incomplete.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
            return List;
        }

        /// <summary>
        /// Returns all Rabattsätze on Artikel
        /// </summary>
        /// <returns>A list containing all Rabattsätze on Artikel</returns>
        public static GuidRecordCollection<Rabattsatz> ByArtikel(Guid id)
        {
            // Delegates with forceReload false.
            return ByArtikel(id, false);
        }

        /// <summary>
        /// Returns all Rabattsätze on Artikel
        /// </summary>
        /// <param name="forceReload">Forces the data to get reloaded from raw data.</param>
        /// <returns>A list containing all Rabattsätze on Artikel</returns>
        public static GuidRecordCollection<Rabattsatz> ByArtikel(Guid id, bool forceReload)
        {
            GuidRecordCollection<Rabattsatz> List = new GuidRecordCollection<Rabattsatz>();

            using (MySqlConnection cn = Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    // The join through the link table discounts_articles selects the discounts
                    // whose discounts_guid is linked to the given articles_guid, sorted by
                    // discount name.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `discounts`.* FROM `discounts` INNER JOIN `discounts_articles` ON `discounts_articles`.discounts_guid = `discounts`.id WHERE `discounts_articles`.articles_guid = @articles_guid ORDER BY `discounts`.name ASC", cn))
                    {
                        // The article Guid is bound as 16 bytes, the same encoding used for every
                        // id column in this file.
                        cmd.Parameters.AddWithValue("@articles_guid", id.ToByteArray());
                        Manager.DatabaseQuery(null, cmd);

                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] rawGuid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                                    // Named id_ so that it does not hide the id parameter, which
                                    // holds the article Guid.
                                    Guid id_ = new Guid(rawGuid);

                                    // Same cache rule as All: cached instances are reused
                                    // unchanged, and unknown ids are parsed and cached.
                                    if (!Cache.ContainsKey(id_))
                                        List.Add(id_, ParseFromResult(result));
                                    else
                                        List.Add(id_, Cache[id_]);
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
            return List;
        }

        /// <summary>
        /// Returns all Rabatsätze on Kunde
        /// </summary>
        /// <returns>A list containing all Rabatsätze on Kunde</returns>
        public static GuidRecordCollection<Rabattsatz> ByKunde(Guid id)
        {
            // Delegates with forceReload false.
            return ByKunde(id, false);
        }

        /// <summary>
        /// Returns all Rabatsätze on Kunde
        /// </summary>
        /// <param name="forceReload">Forces the data to get reloaded from raw data.</param>
        /// <returns>A list containing all Rabatsätze on Kunde</returns>
        public static GuidRecordCollection<Rabattsatz> ByKunde(Guid id, bool forceReload)
        {
            GuidRecordCollection<Rabattsatz> List = new GuidRecordCollection<Rabattsatz>();

            using (MySqlConnection cn = Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    // Same pattern as ByArtikel, joined through discounts_customer on
                    // customer_guid.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `discounts`.* FROM `discounts` INNER JOIN `discounts_customer` ON `discounts_customer`.discounts_guid = `discounts`.id WHERE `discounts_customer`.customer_guid = @customer_guid ORDER BY `discounts`.name ASC", cn))
                    {
                        cmd.Parameters.AddWithValue("@customer_guid", id.ToByteArray());
                        Manager.DatabaseQuery(null, cmd);

                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] rawGuid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                                    // Named id_ so that it does not hide the customer Guid
                                    // parameter.
                                    Guid id_ = new Guid(rawGuid);

                                    // Same cache rule as All: cached instances are reused
                                    // unchanged, and unknown ids are parsed and cached.
                                    if (!Cache.ContainsKey(id_))
                                        List.Add(id_, ParseFromResult(result));
                                    else
                                        List.Add(id_, Cache[id_]);
                                }
                            }
                        }
                        catch (Exception error)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
            return List;
        }

        /// <summary>
        /// Removes all entries from the database.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection cn = Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    // Empties only the local table; Cache is not touched, so ById still returns
                    // instances that were cached before the purge.
                    using (MySqlCommand cmd = new MySqlCommand("TRUNCATE `discounts`", cn))
                    {
                        Manager.DatabaseQuery(null, cmd);

                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception error)
                        {
                            // A failed truncate is logged only; the caller is not told.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
        }

        /// <summary>
        /// Parse database results to a new instance of Rabattsatz or an existing one in the cache.
        /// </summary>
        /// <param name="result">The row, returned by the database.</param>
        /// <returns>The computed instance of Rabattsatz or null on any error.</returns>
        protected static Rabattsatz ParseFromResult(MySqlDataReader result)
        {
            // The lock serializes the check-then-add on Cache, so two threads parsing the same id
            // cannot both add it; Sync takes the same lock when it evicts deleted ids.
            lock (Cache)
            {
                try
                {
                    Rabattsatz item;

                    byte[] rawGuid = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                    Guid id = new Guid(rawGuid);

                    // A row for an id already cached refills that same object, so every holder of
                    // the instance sees the reloaded values.
                    if (Cache.ContainsKey(id))
                    {
                        item = Cache[id];
                        // Tracking is turned off before the overwrite so the reload doesn't mark
                        // the record as changed; any unsaved edits on the instance are discarded
                        // and ChangesMade is cleared.
                        item.TrackChanges = item.ChangesMade = false;
                    }
                    else
                    {
                        // The constructor has already turned tracking off, so filling the new
                        // instance counts as no change.
                        item = new Rabattsatz();
                        Cache.Add(id, item);
                    }

                    // If the cached instance is marked Deleted, this setter throws and the outer
                    // catch returns null.
                    item.Id = id;
                    // OriginalId keeps the key that was loaded; Reload uses it to fetch the row
                    // again.
                    item.OriginalId = id;

                    // Each column is read in its own try so that an unreadable or missing value
                    // falls back to a default instead of discarding the whole row.
                    try
                    {
                        item.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        // The fallback is DateTime.MinValue, not null, even though CreateDate is
                        // nullable.
                        item.CreateDate = DateTime.MinValue;
                    }

                    try
                    {
                        item.Name = result.GetString("name");
                    }
                    catch
                    {
                        // Falls back to an empty name, which ToString then returns.
                        item.Name = "";
                    }

                    try
                    {
                        item.Type = result.GetString("type");
                    }
                    catch
                    {
                        item.Type = "";
                    }

                    try
                    {
                        // A failed read leaves Percentage at 0.
                        item.Percentage = result.GetDecimal("percentage");
                    }
                    catch
                    {
                        item.Percentage = 0;
                    }

                    try
                    {
                        // The column is `fixed`; a failed read gives 0.
                        item.FixedPrice = result.GetDecimal("fixed");
                    }
                    catch
                    {
                        item.FixedPrice = 0;
                    }

                    try
                    {
                        // The column is `min`; a failed read gives 0.
                        item.MinValue = result.GetDecimal("min");
                    }
                    catch
                    {
                        item.MinValue = 0;
                    }

                    try
                    {
                        // Read as an unsigned 16-bit value and compared with zero, so 1 gives true
                        // and 0 gives false; if the read throws, the flag falls back to false.
                        item.ProduktBasiert = result.GetUInt16("product_based") > 0;
                    }
                    catch
                    {
                        item.ProduktBasiert = false;
                    }

                    try
                    {
                        // Same conversion as product_based, with false as the fallback.
                        item.AllProducts = result.GetUInt16("all_products") > 0;
                    }
                    catch
                    {
                        item.AllProducts = false;
                    }

                    try
                    {
                        // Same conversion as product_based, with false as the fallback.
                        item.AllCustomers = result.GetUInt16("all_customers") > 0;
                    }
                    catch
                    {
                        item.AllCustomers = false;
                    }

                    try
                    {
                        item.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        // Unlike CreateDate, a failed read here gives null rather than
                        // DateTime.MinValue.
                        item.Timestamp = null;
                    }

                    // Tracking is switched back on only after every field is filled, so only later
                    // changes by callers mark the record as changed.
                    item.TrackChanges = true;
                    return item;
                }
                catch (Exception error)
                {
                    // Reached only when something outside the per-column tries fails, such as
                    // reading the id or the Id setter on a deleted record; the caller gets null.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Stores the data to the database
        /// </summary>
        public void Save()
        {
            // A record with no tracked change is not written at all, so Save on an unchanged
            // instance costs no database round trip.
            if (ChangesMade)
            {
                using (MySqlConnection cn = Manager.NewConnection)
                {
                    if (!(cn is null))
                    {
                        // Only an UPDATE is issued, so Save never creates a row; the row is
                        // matched by the current Id, not OriginalId. tstamp = NOW() makes the
                        // local timestamp newer than the remote one, which is how Sync later
                        // decides to push this row to the remote table.
                        using (MySqlCommand cmd = new MySqlCommand("UPDATE `discounts` SET name = @name, type = @type, percentage = @percentage, fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = NOW() WHERE id = @id", cn))
                        {
                            // Id.Value throws InvalidOperationException when Id is null, as it is
                            // after Dispose; this happens before the try block, so the exception
                            // reaches the caller.
                            cmd.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
                            cmd.Parameters.AddWithValue("@type", type);
                            cmd.Parameters.AddWithValue("@name", name);
                            cmd.Parameters.AddWithValue("@percentage", percentage);
                            cmd.Parameters.AddWithValue("@fixed", fixedPrice);
                            cmd.Parameters.AddWithValue("@min", minValue);
                            // Booleans go out as 1 or 0, matching the greater-than-zero test in
                            // ParseFromResult.
                            cmd.Parameters.AddWithValue("@product_based", produktBasiert ? 1 : 0);
                            cmd.Parameters.AddWithValue("@all_products", allProducts ? 1 : 0);
                            cmd.Parameters.AddWithValue("@all_customers", allCustomers ? 1 : 0);

                            // Unlike the read methods, the record itself is passed along with the
                            // command.
                            Manager.DatabaseQuery(this, cmd);

                            cmd.Prepare();
                            try
                            {
                                cmd.ExecuteNonQuery();
                                // Cleared only after the write succeeds; on failure the flag stays
                                // set, so a later Save tries again.
                                ChangesMade = false;
                            }
                            catch (Exception error)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                            }
                        }
                    }
                    Manager.Release(cn);
                }
            }
        }

        /// <summary>
        /// Marks the record as deleted in the remote database and removes it from the local database
        /// </summary>
        public void Delete()
        {
            // The local delete below runs only when this flag is set by a successful remote
            // update.
            bool remoteDone = false;
            // The remote connection comes from Valnezo.RemoteDatabase.Manager, written out in
            // full.
            using (MySqlConnection cn = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    // The remote row is only flagged, not removed. Sync on any client reads ids
                    // with deleted = 1 from the remote table and deletes them from its local
                    // table, so the flag is what spreads the delete. tstamp is overwritten with a
                    // fixed literal.
                    using (MySqlCommand cmd = new MySqlCommand("UPDATE `discounts` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid", cn))
                    {
                        // Id.Value throws if Id is null, before the try block.
                        cmd.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception error)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
            // This step is skipped when the remote update failed, so the row stays in both tables.
            if (!remoteDone)
            {
                return;
            }
            // The local row is removed only after the remote flag has been written.
            using (MySqlConnection cn = Manager.NewConnection)
            {
                if (!(cn is null))
                {
                    using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `discounts` WHERE id = @oid", cn))
                    {
                        cmd.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                        Manager.DatabaseQuery(this, cmd);
                        cmd.Prepare();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            // The instance is evicted before it is marked deleted, so a later ById
                            // queries the database instead of returning this object.
                            if (Cache.ContainsKey(Id.Value))
                                Cache.Remove(Id.Value);
                            // Marked deleted before Dispose, which clears the flag while resetting
                            // fields and then restores it; afterwards every setter throws
                            // RecordDeletedException.
                            Deleted = true;
                            Dispose();  // To make sure, that we don't get account for exceptions
                        }
                        catch (Exception error)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", error.Message);
                        }
                    }
                }
                Manager.Release(cn);
            }
        }

        /// <summary>
        /// Reloads the data from the database.
        /// </summary>
        public void Reload()
        {
            // OriginalId is null after Dispose, so Reload does nothing on a disposed record.
            if (OriginalId != null)
            {
                // The returned instance is ignored: the refresh works only because ParseFromResult
                // refills the cached object for that id in place. If this instance is no longer
                // the one in Cache, or the row is gone, this object keeps its old values.
                ById((Guid)OriginalId, true);
            }
        }
        #endregion

        #region Static member functions

        /// <summary>
        /// The cache stores all known instances for reuse.
        /// </summary>
        protected static Dictionary<Guid, Rabattsatz> Cache = new Dictionary<Guid, Rabattsatz>();

        /// <summary>
        /// Indicates whether a synchronization is running.
        /// </summary>
        public static bool Syncing = false;

        /// <summary>
        /// Synchronizes the local with the remote database.
        /// </summary>
        public static void Sync()
        {
            // Returns at once if a sync of this table is already running or syncing is paused
            // globally, so the method is not re-entered while Syncing is true.
            if (Syncing || Manager.PauseSync)
                return;
            // Both flags are reset after the try/catch below, so they are cleared whether or not
            // the sync failed.
            Manager.Syncing = Syncing = true;
            // The first progress call reports 0 of 0 because the amount of work is not yet known.
            Global.ProgressForm.ProgressCallback("Rabattsatz sync", 0, 0, false);
            try
            {
                // Both connections stay open for the whole sync. There is no null check here; a
                // null connection makes the first ExecuteReader throw, and the catch below records
                // the sync as failed.
                using (MySqlConnection cnLocal = Manager.NewConnection)
                using (MySqlConnection cnRemote = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    // Each map holds id → tstamp for one side; the newer timestamp decides the
                    // direction of the copy.
                    Dictionary<Guid, DateTime> LocalId = new Dictionary<Guid, DateTime>();
                    Dictionary<Guid, DateTime> RemoteId = new Dictionary<Guid, DateTime>();

                    // Keys are generated parameter names (@id1, @id2, …) and values are the
                    // 16-byte ids. This one collects ids found only locally, which are later
                    // inserted into the remote table.
                    Dictionary<string, byte[]> UpdateIds_RemoteToLocal = new Dictionary<string, byte[]>();
                    // Ids found only remotely, which are later inserted into the local table.
                    Dictionary<string, byte[]> UpdateIds_LocalToRemote = new Dictionary<string, byte[]>();

                    // Ids on both sides whose local timestamp is newer; RemoteToLocal holds those
                    // whose remote timestamp is newer. Both lists lead to an UPDATE, not an
                    // INSERT.
                    List<Guid> LocalToRemote = new List<Guid>();
                    List<Guid> RemoteToLocal = new List<Guid>();

                    // All ids whose rows must be read from the remote side: remote-only ids plus
                    // ids that are newer remotely.
                    Dictionary<string, byte[]> GetRemoteIds = new Dictionary<string, byte[]>();

                    // All ids whose rows must be read from the local side: local-only ids plus ids
                    // that are newer locally.
                    Dictionary<string, byte[]> GetLocalIds = new Dictionary<string, byte[]>();

                    // Should be removed from the local database

                    Dictionary<string, byte[]> DeleteLocalIds = new Dictionary<string, byte[]>();

                    // Step one collects every id flagged deleted on the remote side. cnt is
                    // incremented before use, so the names start at @id1.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `id` FROM `discounts` WHERE deleted = 1", cnRemote))
                    using (MySqlDataReader result = cmd.ExecuteReader())
                    {
                        int cnt = 0;
                        while (result.Read())
                        {
                            cnt++;
                            byte[] rawGuid = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                            DeleteLocalIds.Add("@id" + cnt.ToString(), rawGuid);
                        }

                        result.Close();
                    }

                    // The IN list is built only from the generated names, and the id bytes are
                    // bound as parameters. For example, three flagged rows produce "DELETE … WHERE
                    // id IN (@id1,@id2,@id3)".
                    if (DeleteLocalIds.Count > 0)
                    {
                        using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `discounts` WHERE id IN (" + string.Join(",", DeleteLocalIds.Keys.Select(x => x).ToArray()) + ")", cnLocal))
                        {
                            foreach (KeyValuePair<string, byte[]> item in DeleteLocalIds)
                                cmd.Parameters.AddWithValue(item.Key, item.Value);
                            Manager.DatabaseQuery(null, cmd);
                            cmd.Prepare();
                            cmd.ExecuteNonQuery();
                            // Evicts the deleted ids under the same lock that ParseFromResult
                            // uses, so ById no longer returns those instances.
                            lock (Cache)
                                foreach (byte[] deletedId in DeleteLocalIds.Values)
                                    Cache.Remove(new Guid(deletedId));
                        }
                    }

                    // The local snapshot is taken after the deletions, so rows just removed are
                    // not seen as local-only and pushed back to the remote table.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `id`, `tstamp` FROM `discounts`", cnLocal))
                    using (MySqlDataReader result = cmd.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            byte[] rawGuid = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                            Guid id = new Guid(rawGuid);

                            LocalId.Add(id, result.GetDateTime("tstamp"));
                        }

                        result.Close();
                    }

                    // Remote rows flagged deleted are left out, so they are never copied back into
                    // the local table.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT `id`, `tstamp` FROM `discounts` WHERE deleted = 0", cnRemote))
                    using (MySqlDataReader result = cmd.ExecuteReader())
                    {
                        while (result.Read())
                        {
                            byte[] rawGuid = new byte[16];
                            result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                            Guid id = new Guid(rawGuid);

                            RemoteId.Add(id, result.GetDateTime("tstamp"));
                        }

                        result.Close();
                    }

                    // Example: local {A 10:00, B 12:00, C 09:00, E 08:00} and remote {A 10:00, B
                    // 11:00, C 09:30, D 07:00}. A has equal timestamps and is skipped even if its
                    // contents differ; B goes to LocalToRemote, C to RemoteToLocal, and E, which
                    // exists only locally, becomes @id1 in UpdateIds_RemoteToLocal.
                    int cntUpdateRemoteToLocal = 0;
                    foreach (Guid id in LocalId.Keys)
                        if (!RemoteId.ContainsKey(id))
                        {
                            cntUpdateRemoteToLocal++;
                            UpdateIds_RemoteToLocal.Add("@id" + cntUpdateRemoteToLocal.ToString(), id.ToByteArray());
                        }
                        else if (RemoteId[id] < LocalId[id])
                            LocalToRemote.Add(id);
                        else if (RemoteId[id] > LocalId[id])
                            RemoteToLocal.Add(id);

                    // Second pass, over the remote ids: continuing the example, D exists only
                    // remotely and becomes @id1 in UpdateIds_LocalToRemote.
                    int cntUpdateLocalToRemote = 0;
                    foreach (Guid id in RemoteId.Keys)
                        if (!LocalId.ContainsKey(id))
                        {
                            cntUpdateLocalToRemote++;
                            UpdateIds_LocalToRemote.Add("@id" + cntUpdateLocalToRemote.ToString(), id.ToByteArray());
                        }

                    // One counter covers both loops, so the merged names are unique even though
                    // each source dictionary starts at @id1. Example: two remote-only ids and one
                    // newer-remote id become @id1, @id2 and @id3.
                    int cntGetFromRemote = 0;
                    foreach (KeyValuePair<string, byte[]> item in UpdateIds_LocalToRemote)
                    {
                        cntGetFromRemote++;
                        GetRemoteIds.Add("@id" + cntGetFromRemote.ToString(), item.Value);
                    }
                    foreach (Guid item in RemoteToLocal)
                    {
                        cntGetFromRemote++;
                        GetRemoteIds.Add("@id" + cntGetFromRemote.ToString(), item.ToByteArray());
                    }

                    // Same renumbering for the rows to read from the local side.
                    int cntGetFromLocal = 0;
                    foreach (KeyValuePair<string, byte[]> item in UpdateIds_RemoteToLocal)
                    {
                        cntGetFromLocal++;
                        GetLocalIds.Add("@id" + cntGetFromLocal.ToString(), item.Value);
                    }
                    foreach (Guid item in LocalToRemote)
                    {
                        cntGetFromLocal++;
                        GetLocalIds.Add("@id" + cntGetFromLocal.ToString(), item.ToByteArray());
                    }

                    // The total number of rows to copy; each copied row advances cntSyncCur by
                    // one. For example, three rows to fetch from remote and two from local give a
                    // maximum of 5.
                    uint cntSyncMax = (uint)GetRemoteIds.Count + (uint)GetLocalIds.Count;
                    uint cntSyncCur = 0;
                    Global.ProgressForm.ProgressCallback("Rabattsatz sync", cntSyncMax, cntSyncCur, false);

                    // Copies rows from the remote side into the local table.
                    if (GetRemoteIds.Count > 0)
                    {
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `discounts`.* FROM `discounts` WHERE id IN (" + string.Join(",", GetRemoteIds.Keys.Select(x => x).ToArray()) + ")", cnRemote))
                        {
                            foreach (KeyValuePair<string, byte[]> item in GetRemoteIds)
                                cmd.Parameters.AddWithValue(item.Key, item.Value);
                            Manager.DatabaseQuery(null, cmd);

                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] rawGuid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                                    Guid id = new Guid(rawGuid);

                                    // A row is inserted when its id is in the remote-only set,
                                    // checked with ByteArrayCompare on the raw bytes; otherwise
                                    // the existing local row is updated.
                                    bool insert = false;
                                    foreach (byte[] itm in UpdateIds_LocalToRemote.Values)
                                        if (ByteArrayCompare(rawGuid, itm))
                                        {
                                            insert = true;
                                            break;
                                        }

                                    // crdate and tstamp are copied unchanged from the source row,
                                    // so both sides end with equal timestamps and the next sync
                                    // skips the row.
                                    using (MySqlCommand cmdLocal = new MySqlCommand(insert ? "INSERT INTO `discounts` SET type = @type,name = @name,percentage = @percentage,fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = @tstamp, `crdate`=@crdate, `id`=@id" : "UPDATE `discounts` SET type = @type,name = @name,percentage = @percentage,fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", cnLocal))
                                    {
                                        // Progress advances before the write, so the count
                                        // includes a row whose write then throws.
                                        cntSyncCur++;
                                        Global.ProgressForm.ProgressCallback("Rabattsatz sync", cntSyncMax, cntSyncCur, false);

                                        cmdLocal.Parameters.AddWithValue("@id", rawGuid);
                                        cmdLocal.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        cmdLocal.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        cmdLocal.Parameters.AddWithValue("@type", result.GetString("type"));
                                        cmdLocal.Parameters.AddWithValue("@name", result.GetString("name"));
                                        cmdLocal.Parameters.AddWithValue("@percentage", result.GetDecimal("percentage"));
                                        cmdLocal.Parameters.AddWithValue("@fixed", result.GetDecimal("fixed"));
                                        cmdLocal.Parameters.AddWithValue("@min", result.GetDecimal("min"));
                                        cmdLocal.Parameters.AddWithValue("@product_based", result.GetUInt16("product_based"));
                                        cmdLocal.Parameters.AddWithValue("@all_products", result.GetUInt16("all_products"));
                                        cmdLocal.Parameters.AddWithValue("@all_customers", result.GetUInt16("all_customers"));
                                        Manager.DatabaseQuery(null, cmdLocal);
                                        cmdLocal.Prepare();
                                        cmdLocal.ExecuteNonQuery();

                                        // A cached instance is refilled from the newly written
                                        // local row, so holders see the remote values.
                                        if (Cache.ContainsKey(id))
                                            Cache[id].Reload();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }

                    // Copies rows from the local side into the remote table.
                    if (GetLocalIds.Count > 0)
                    {
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `discounts`.* FROM `discounts` WHERE id IN (" + string.Join(",", GetLocalIds.Keys.Select(x => x.ToString()).ToArray()) + ")", cnLocal))
                        {
                            foreach (KeyValuePair<string, byte[]> item in GetLocalIds)
                                cmd.Parameters.AddWithValue(item.Key, item.Value);
                            Manager.DatabaseQuery(null, cmd);
                            cmd.Prepare();

                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] rawGuid = new byte[16];
                                    result.GetBytes(result.GetOrdinal("id"), 0, rawGuid, 0, 16);
                                    Guid id = new Guid(rawGuid);

                                    bool insert = false;
                                    // Insert on the remote side when the id exists only locally;
                                    // otherwise update the remote row.
                                    foreach (byte[] itm in UpdateIds_RemoteToLocal.Values)
                                        if (ByteArrayCompare(rawGuid, itm))
                                        {
                                            insert = true;
                                            break;
                                        }

                                    // Same statements as the remote-to-local step, run against
                                    // cnRemote; there is no cache refresh, because the local data
                                    // did not change.
                                    using (MySqlCommand cmdRemote = new MySqlCommand(insert ? "INSERT INTO `discounts` SET type = @type,name = @name,percentage = @percentage,fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = @tstamp, `crdate`=@crdate, `id`=@id" : "UPDATE `discounts` SET type = @type,name = @name,percentage = @percentage,fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", cnRemote))
                                    {
                                        cntSyncCur++;
                                        Global.ProgressForm.ProgressCallback("Rabattsatz sync", cntSyncMax, cntSyncCur, false);

                                        cmdRemote.Parameters.AddWithValue("@id", rawGuid);
                                        cmdRemote.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        cmdRemote.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        cmdRemote.Parameters.AddWithValue("@type", result.GetString("type"));
                                        cmdRemote.Parameters.AddWithValue("@name", result.GetString("name"));
                                        cmdRemote.Parameters.AddWithValue("@percentage", result.GetDecimal("percentage"));
                                        cmdRemote.Parameters.AddWithValue("@fixed", result.GetDecimal("fixed"));
                                        cmdRemote.Parameters.AddWithValue("@min", result.GetDecimal("min"));
                                        cmdRemote.Parameters.AddWithValue("@product_based", result.GetUInt16("product_based"));
                                        cmdRemote.Parameters.AddWithValue("@all_products", result.GetUInt16("all_products"));
                                        cmdRemote.Parameters.AddWithValue("@all_customers", result.GetUInt16("all_customers"));
                                        Manager.DatabaseQuery(null, cmdRemote);
                                        cmdRemote.Prepare();
                                        cmdRemote.ExecuteNonQuery();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                }
                // Set only when every step ran without an exception. An exception stops the
                // remaining steps, and writes already done stay in place because no transaction is
                // used.
                Global.SyncResult.Rabattsatz = true;
                Global.SyncResult.RabattsatzMessage = "";
            }
            catch (Exception error)
            {
                Global.SyncResult.Rabattsatz = false;
                Global.SyncResult.RabattsatzMessage = error.Message;
                // A failure is kept in Global.SyncResult for the caller and logged as a warning,
                // instead of being thrown.
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Rabattsatz:Sync", "Fehler bei der Datenbankabfrage", error, Log.Type.Warning);
            }
            // Cleared here, after the catch, so a failed sync does not block later runs.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Searches an unused guid in the local database.
        /// </summary>
        public static Guid FreeGuid
        {
            // Draws random Guids until one has no row in the local table; only the local table is
            // checked, and a collision is so unlikely that the loop almost always ends on its
            // first pass.
            get
            {
                using (MySqlConnection cn = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid result = Guid.NewGuid();
                        using (MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM `discounts` WHERE `id` = @guid", cn))
                        {
                            cmd.Parameters.AddWithValue("@guid", result.ToByteArray());
                            cmd.Prepare();

                            Manager.DatabaseQuery(null, cmd);
                            // COUNT(*) comes back as a 64-bit integer, hence the cast to long;
                            // zero means the Guid is not in use.
                            if ((long)cmd.ExecuteScalar() == 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new record in the local database table and returns whether it was created
        /// </summary>
        /// <param name="Name">Discount name</param>
        /// <param name="Type">Discount type</param>
        /// <param name="Percentage">Discount value in percentage</param>
        /// <param name="FixedPrice">Fixed discount value</param>
        /// <param name="MinValue">Minimum value</param>
        /// <param name="ProduktBasiert">Whether the discount is product based</param>
        /// <param name="AllProducts">Whether the discount applies to all products</param>
        /// <param name="AllCustomers">Whether the discount applies to all customers</param>
        public static bool Create(string Name, string Type, decimal Percentage, decimal FixedPrice, decimal MinValue, bool ProduktBasiert, bool AllProducts, bool AllCustomers)
        {
            // Success ends the loop after a good insert; DontAskAgain ends it when the user picks
            // Cancel in the retry dialog.
            bool Success = false;
            bool DontAskAgain = false;

            do
            {
                try
                {
                    // Each attempt opens a new connection.
                    using (MySqlConnection cn = Manager.NewConnection)
                    {
                        if (!(cn is null))
                        {
                            // Both tstamp and crdate are set to NOW(), so the new row is newer
                            // than any remote row and Sync will push it as a local-only row.
                            using (MySqlCommand cmd = new MySqlCommand("INSERT INTO `discounts` SET id = @id, name = @name, type = @type, percentage = @percentage, fixed = @fixed, min = @min, product_based = @product_based, all_products = @all_products, all_customers = @all_customers, tstamp = NOW(), crdate = NOW()", cn))
                            {
                                // FreeGuid opens its own connection to find an unused id; the new
                                // Guid is not returned, and nothing is added to Cache, so callers
                                // find the record later through All or ById.
                                cmd.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
                                cmd.Parameters.AddWithValue("@name", Name);
                                cmd.Parameters.AddWithValue("@type", Type);
                                cmd.Parameters.AddWithValue("@percentage", Percentage);
                                cmd.Parameters.AddWithValue("@fixed", FixedPrice);
                                cmd.Parameters.AddWithValue("@min", MinValue);
                                cmd.Parameters.AddWithValue("@product_based", ProduktBasiert ? 1 : 0);
                                cmd.Parameters.AddWithValue("@all_products", AllProducts ? 1 : 0);
                                cmd.Parameters.AddWithValue("@all_customers", AllCustomers ? 1 : 0);

                                cmd.Prepare();

                                Manager.DatabaseQuery(null, cmd);
                                cmd.ExecuteNonQuery();

                                Success = true;
                            }
                        }
                        else
                        {
                            // A missing connection is turned into an exception so that it shows
                            // the same retry dialog as a failed insert.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(cn);
                    }
                }
                catch
                {
                    // Any exception, including one from FreeGuid, shows a Retry/Cancel box, owned
                    // by Global.CurrentForm when one is set; Retry runs the whole attempt again.
                    if (Global.CurrentForm == null)
                        DontAskAgain = MessageBox.Show("Fehler beim anlegen des Rabattsatzes.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                    else
                        DontAskAgain = MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Rabattsatzes.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }
            }
            while (!Success && !DontAskAgain);

            // Example: the first attempt throws, the user picks Retry, and the second attempt
            // succeeds, giving true. Picking Cancel gives false.
            return DontAskAgain ? false : true;
        }


        #endregion
    }
}
