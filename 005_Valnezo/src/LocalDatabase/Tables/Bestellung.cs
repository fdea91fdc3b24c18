/*
 * Represents one order row that is read from and written to the local MySQL database, and mirrors
 * the orders table with a remote database. ParseFromResult turns a reader row into an object and
 * keeps exactly one instance per id in a static cache, so the lookup methods (by id, number,
 * customer, bill or all rows) hand out shared objects. Create inserts a new order built from the
 * current purchase process and reads it back through ById. DoStorno and SetPaid change single
 * columns and bump tstamp. Sync then compares tstamp values per id and copies newer or missing
 * rows in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Valnezo.Configuration;
using Valnezo.Database.Tables;
using Valnezo.LocalDatabase;
using Valnezo.RemoteDatabase;
using Valnezo.Forms.Dialogs;
using TerminalBase.BaseClasses;
using WinFormsProgress;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// An order record whose properties are set only while a row is parsed, so callers read values
    /// and change the row only through DoStorno and SetPaid. Instances are shared through the
    /// static Cache keyed by id. Every static lookup either reuses the cached object or lets
    /// ParseFromResult create and register one.
    /// </summary>
    public class Bestellung : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Direct link to the euqivalent database table.
        /// </summary>
        public const string TableName = "orders";
        /// <summary>
        /// A referecne-cache to the datatable rows.
        /// This is necessary to avoid having multiple objects which refer to the same record in the table.
        /// </summary>
        protected static Dictionary<ulong, Bestellung> Cache = new Dictionary<ulong, Bestellung>();

        public const bool LocalMaster = false;

        /// <summary>
        /// Id of the roecord
        /// </summary>
        private ulong? id;
        /// <summary>
        /// The setter refuses any change once the base class reports the record as deleted. It
        /// marks ChangesMade only while TrackChanges is on. ParseFromResult assigns Id with
        /// tracking switched off, so loading a row never counts as an edit.
        /// </summary>
        public ulong? Id
        {
            get
            {
                return id;
            }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// The id as it was last read from the database. Reload uses it to fetch the row again, and
        /// Dispose clears it.
        /// </summary>
        protected ulong? OriginalId { set; get; }

        public uint? CustomerId { private set; get; }

        /// <summary>
        /// Holds no customer object of its own: each access resolves CustomerId through
        /// Customer.ById. It yields null when CustomerId is null, which is what Create stores for
        /// customer types other than Normal.
        /// </summary>
        public Customer Customer
        {
            get
            {
                if (CustomerId == null) return null;
                return Customer.ById((uint)CustomerId);
            }
        }

        /// <summary>
        /// Multi-line text that Create builds from the customer's number, name, e-mail, address
        /// lines, zip code, city and country when the order is written. It is stored apart from the
        /// Customer record and is empty for customer types other than Normal.
        /// </summary>
        public string CustomerString { private set; get; }
        
        public ushort? ProductId { private set; get; }

        /// <summary>
        /// Resolves ProductId through Produkt.ById on each access. Widening the ushort to uint
        /// cannot lose digits. It yields null when no product id was read.
        /// </summary>
        public Produkt Product
        {
            get
            {
                if (ProductId == null) return null;
                return Produkt.ById((uint)ProductId);
            }
        }
        /// <summary>
        /// Product name as it was when Create wrote the order.
        /// </summary>
        public string ProductString { private set; get; }

        public ushort? UserId { private set; get; }

        /// <summary>
        /// Resolves UserId through the User table's ById on each access, and yields null when no
        /// user id was read.
        /// </summary>
        public User User
        {
            get
            {
                if (UserId == null) return null;
                return Valnezo.LocalDatabase.Tables.User.ById((uint)UserId);
            }
        }
        public string UserString { private set; get; }

        /// <summary>
        /// Create always writes the text "LOCAL" here. An unreadable column parses to an empty
        /// string.
        /// </summary>
        public string Payment { private set; get; }

        /// <summary>
        /// Terminal id and name come from Configuration.Terminal at the moment Create inserts the
        /// row.
        /// </summary>
        public ushort? TerminalId { private set; get; }

        public string TerminalString { private set; get; }

        /// <summary>
        /// Quantity and portion values are taken from the purchase process. Create also passes both
        /// into the code generator, so they end up encoded in Code as well.
        /// </summary>
        public decimal Menge { private set; get; }

        public decimal Portion { private set; get; }

        /// <summary>
        /// Net amount: Create stores the gross total minus the tax amount, for example 11.90 − 1.90
        /// = 10.00.
        /// </summary>
        public decimal Price { private set; get; }

        /// <summary>
        /// Vat is the tax rate from KaufProzess.Steuersatz. VatPrice is the tax amount and Sum the
        /// gross total, so Price + VatPrice equals Sum for rows written by Create.
        /// </summary>
        public decimal Vat { private set; get; }

        public decimal VatPrice { private set; get; }

        public decimal Sum { private set; get; }

        /// <summary>
        /// Binary code produced by CodeGenerator in Create. It is an empty array when generation
        /// failed or the column could not be read.
        /// </summary>
        public byte[] Code { private set; get; }

        /// <summary>
        /// Create writes the same value into both id and number, so for those rows OrderNumber
        /// equals Id. ByNummer looks orders up by this column.
        /// </summary>
        public ulong OrderNumber { private set; get; }

        /// <summary>
        /// Offset and display form come from NumberGenerator.GenerateNewDelivery. The formatted
        /// number is also fed into the generated code.
        /// </summary>
        public uint NumberOffset { private set; get; }

        public string NumberFormatted { private set; get; }

        /// <summary>
        /// Set by DoStorno together with StornoUser. UnpaidByCustomers leaves out rows where this
        /// flag is set in the database.
        /// </summary>
        public bool Storno { private set; get; }

        public string StornoUser { private set; get; }

        /// <summary>
        /// Stored as 0 when the purchase was bought on credit and as 1 otherwise. The unpaid
        /// queries filter on paid = 0.
        /// </summary>
        public bool Paid { private set; get; }

        /// <summary>
        /// Filled from crdate, which Create lets the database set with NOW().
        /// </summary>
        public DateTime CreateDate { private set; get; }

        public string Reference { private set; get; }

        /// <summary>
        /// Protected, so outside code obtains instances only through the static lookups and Create.
        /// Tracking starts off so the property writes made while parsing do not mark the record as
        /// changed.
        /// </summary>
        protected Bestellung()
        {
            TrackChanges = false;
        }
        /// <summary>
        /// Runs only after the instance is unreachable. That cannot happen while the static Cache
        /// still references it. It then performs the same cache removal and field reset as
        /// Dispose(true).
        /// </summary>
        ~Bestellung()
        {
            Dispose(false);
        }

        /// <summary>
        /// Parse a database result into an order object or return the memebr from the datatable cache.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected static Bestellung ParseFromResult(MySqlDataReader result)
        {
            // Holding the cache lock across lookup, Add and field fill keeps two threads that
            // parse the same id from both reaching Cache.Add, which would throw on the duplicate
            // key. It also keeps one thread from seeing a half-filled object.
            lock (Cache)
            {
                try
                {
                    Bestellung erg;
                    ulong id = result.GetUInt64("id");
                    // A cached object is refilled in place, so every holder of that reference sees
                    // the fresh column values. Tracking is switched off and ChangesMade cleared
                    // because the values now match the database again.
                    if (Cache.ContainsKey(id))
                    {
                        erg = Cache[id];
                        erg.TrackChanges = false;
                        erg.ChangesMade = false;
                    }
                    else
                    {
                        erg = new Bestellung();
                        Cache.Add(id, erg);
                    }
                    // Goes through the public setter. For a cached instance marked deleted it
                    // throws RecordDeletedException, which the outer catch turns into a warning
                    // and a null result.
                    erg.Id = id;
                    erg.OriginalId = id;
                    // Each column is read in its own try. A missing column, a NULL or a failed
                    // conversion gives that field a default (null for ids, "" for text, 0 for
                    // numbers) instead of dropping the whole row.
                    try { erg.CustomerId = result.GetUInt32("customer"); } catch { erg.CustomerId = null; }
                    try { erg.CustomerString = result.GetString("customer_string"); } catch { erg.CustomerString = ""; }
                    try { erg.ProductId = result.GetUInt16("product"); } catch { erg.ProductId = null; }
                    try { erg.ProductString = result.GetString("product_string"); } catch { erg.ProductString = ""; }
                    try { erg.UserId = result.GetUInt16("user"); } catch { erg.UserId = null; }
                    try { erg.UserString = result.GetString("user_string"); } catch { erg.UserString = ""; }
                    try { erg.Payment = result.GetString("payment"); } catch { erg.Payment = ""; }
                    try { erg.TerminalId = result.GetUInt16("terminal"); } catch { erg.TerminalId = null; }
                    try { erg.TerminalString = result.GetString("terminal_string"); } catch { erg.TerminalString = ""; }
                    try { erg.Menge = result.GetDecimal("menge"); } catch { erg.Menge = 0; }
                    try { erg.Portion = result.GetDecimal("portion"); } catch { erg.Portion = 0; }
                    try { erg.Price = result.GetDecimal("price"); } catch { erg.Price = 0; }
                    try { erg.Vat = result.GetDecimal("vat"); } catch { erg.Vat = 0; }
                    try { erg.VatPrice = result.GetDecimal("vat_price"); } catch { erg.VatPrice = 0; }
                    try { erg.Sum = result.GetDecimal("sum"); } catch { erg.Sum = 0; }

                    try
                    {
                        // Asking GetBytes with a null buffer returns the blob's total length. The
                        // second call then copies that many bytes. For a 120-byte code the first
                        // call yields 120, a 120-byte array is allocated and filled.
                        long size = result.GetBytes(result.GetOrdinal("code"), 0, null, 0, int.MaxValue);
                        erg.Code = new byte[size];
                        result.GetBytes(result.GetOrdinal("code"), 0, erg.Code, 0, (int)size);
                    }
                    catch { erg.Code = new byte[0]; }
                    
                    try { erg.OrderNumber = result.GetUInt64("number"); } catch { erg.OrderNumber = 0; }
                    try { erg.NumberOffset = result.GetUInt16("number_offset"); } catch { erg.NumberOffset = 0; }
                    // Falls back to the text "0" rather than an empty string, unlike the other
                    // text columns.
                    try { erg.NumberFormatted = result.GetString("number_formatted"); } catch { erg.NumberFormatted = "0"; }
                    try { erg.CreateDate = result.GetDateTime("crdate"); } catch { erg.CreateDate = DateTime.MinValue; }
                    // Timestamp lives in the base class and comes from tstamp. Sync compares
                    // exactly this column between local and remote copies, and DoStorno and
                    // SetPaid raise it with NOW().
                    try { erg.Timestamp = result.GetDateTime("tstamp"); } catch { erg.Timestamp = DateTime.MinValue; }
                    // Reads the same id column as at the start of the method. That first read
                    // already had to succeed to get here, so this assigns the identical value.
                    try { erg.Id = result.GetUInt64("id"); } catch { erg.Id = 0; }
                    // Flags are stored as bytes, and any non-zero value counts as true. Storno
                    // falls back to false, whereas Paid below falls back to true.
                    try { erg.Storno = result.GetByte("storno") > 0; } catch { erg.Storno = false; }
                    try { erg.StornoUser = result.GetString("storno_user"); } catch { erg.StornoUser = ""; }
                    try { erg.Paid = result.GetByte("paid") > 0; } catch { erg.Paid = true; }
                    try { erg.Reference = result.GetString("reference"); } catch { erg.Reference = ""; }
                    return erg;
                }
                catch (Exception e)
                {
                    // Reached for failures outside the per-field guards, such as an unreadable id
                    // or a deleted cached record. The warning is logged and the caller receives
                    // null.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// Marks the order as cancelled. The in-memory flags change first, then one UPDATE writes
        /// them. The method returns true unless an exception is thrown, in which case the exception
        /// is swallowed and false is returned.
        /// </summary>
        public bool DoStorno()
        {
            Storno = true;
            StornoUser = "Administrator";
            try
            {
                using (MySqlConnection conn = Manager.NewConnection)
                {
                    if (conn != null)
                    {
                        // Setting tstamp to NOW() makes this copy newer than the other side's, so
                        // the next Sync classifies it for copying over.
                        using (MySqlCommand cmd = new MySqlCommand("UPDATE `orders` SET `storno` = @storno, `storno_user` = @storno_user, `tstamp` = NOW() WHERE id = @id", conn))
                        {
                            cmd.Parameters.AddWithValue("@id", this.id);
                            cmd.Parameters.AddWithValue("@storno", Storno ? 1 : 0);
                            cmd.Parameters.AddWithValue("@storno_user", StornoUser);
                            Manager.DatabaseQuery(null, cmd);
                            // Prepare runs after all parameters are added, just before execution.
                            cmd.Prepare();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    Manager.Release(conn);
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Marks the order as paid in memory and in the database. It follows the same connection,
        /// timestamp and return-value pattern as DoStorno.
        /// </summary>
        public bool SetPaid()
        {
            Paid = true;
            try
            {
                using (MySqlConnection conn = Manager.NewConnection)
                {
                    if (conn != null)
                    {
                        using (MySqlCommand cmd = new MySqlCommand("UPDATE `orders` SET `paid` = 1, `tstamp` = NOW() WHERE id = @id", conn))
                        {
                            cmd.Parameters.AddWithValue("@id", this.id);
                            Manager.DatabaseQuery(null, cmd);
                            cmd.Prepare();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    Manager.Release(conn);
                    return true;
                }
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Get a datatable row by id. This method first checks if it is already represented by an object and returns that one.
        /// Otherwise the row is requested from the database and parsed into a table row object.
        /// </summary>
        /// <param name="id">Id of the database table row</param>
        /// <returns>A table row object for that database table row</returns>
        public static Bestellung ById(uint id)
        {
            // Delegates to the uint overload without forcing a reload, so a cached instance is
            // returned directly.
            return ById(id, false);
        }

        /// <summary>
        /// Get a datatable row by id. This method first checks if it is already represented by an object and returns that one.
        /// Otherwise the row is requested from the database and parsed into a table row object.
        /// </summary>
        /// <param name="id">Id of the database table row</param>
        /// <returns>A table row object for that database table row</returns>
        public static Bestellung ById(uint id, bool forceReload)
        {
            // Widening uint to ulong is lossless, so every overload ends in the same ulong lookup.
            return ById((ulong)id, forceReload);
        }

        /// <summary>
        /// Get a datatable row by id. This method first checks if it is already represented by an object and returns that one.
        /// Otherwise the row is requested from the database and parsed into a table row object.
        /// </summary>
        /// <param name="id">Id of the database table row</param>
        /// <returns>A table row object for that database table row</returns>
        public static Bestellung ById(ulong id)
        {
            // Same as the other shorthand overloads: a cached instance wins over a database read.
            return ById(id, false);
        }

        /// <summary>
        /// Get a datatable row by id. This method first checks if it is already represented by an object and returns that one.
        /// Otherwise the row is requested from the database and parsed into a table row object.
        /// </summary>
        /// <param name="id">Id of the database table row</param>
        /// <returns>A table row object for that database table row</returns>
        public static Bestellung ById(ulong id, bool forceReload)
        {
            // A cache hit returns without touching the database or taking the lock. With
            // forceReload the row is read again, and ParseFromResult refills the cached object in
            // place: ById(5, true) on a cached id 5 returns that same object with fresh values.
            if (Cache.ContainsKey(id) && !forceReload) return Cache[id];
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders` WHERE id = @id", conn))
                    {
                        cmd.Parameters.AddWithValue("@id", id);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                // Returns from inside the loop, so only the first matching row is
                                // parsed.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Query errors are logged as a warning and the method falls through to
                            // return null.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            // Null means no matching row, no connection, or an error that was logged above.
            return null;
        }

        /// <summary>
        /// Get a datatable row by Number.
        /// The row is requested from the database and parsed into a table row object.
        /// </summary>
        /// <param name="nummer">Number of the order</param>
        /// <returns>A table row object for that database table row</returns>
        public static Bestellung ByNummer(ulong nummer)
        {
            // There is no cache check before querying, but ParseFromResult still reuses the cached
            // object for the row's id. If several rows share the number, only the first one read
            // is returned.
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders` WHERE number = @nummer", conn))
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

        /// <summary>
        /// Returns all orders for one customer keyed by id. Rows already in the cache are returned
        /// as cached, without their values being refreshed from this result. New rows are parsed
        /// and registered.
        /// </summary>
        public static LargeRecordCollection<Bestellung> ByCustomer(uint customer)
        {
            LargeRecordCollection<Bestellung> erg = new LargeRecordCollection<Bestellung>();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders` WHERE customer = @customer", conn))
                    {
                        cmd.Parameters.AddWithValue("@customer", customer);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // This cache check runs outside the cache lock, unlike the
                                    // lookup inside ParseFromResult.
                                    if(!Cache.ContainsKey(result.GetUInt64("id")))
                                    {
                                        erg.Add(result.GetUInt64("id"), ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(result.GetUInt64("id"), Cache[result.GetUInt64("id")]);
                                    }
                                }
                            }
                        }
                        catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(conn);
            }
            return erg;
        }

        /// <summary>
        /// Same as ByCustomer but limited to rows with paid = 0, including cancelled ones, because
        /// storno is not filtered here.
        /// </summary>
        public static LargeRecordCollection<Bestellung> UnpaidByCustomer(uint customer)
        {
            LargeRecordCollection<Bestellung> erg = new LargeRecordCollection<Bestellung>();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders` WHERE customer = @customer AND paid = 0", conn))
                    {
                        cmd.Parameters.AddWithValue("@customer", customer);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    if (!Cache.ContainsKey(result.GetUInt64("id")))
                                    {
                                        erg.Add(result.GetUInt64("id"), ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(result.GetUInt64("id"), Cache[result.GetUInt64("id")]);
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
                Manager.Release(conn);
            }
            return erg;
        }

        /// <summary>
        /// Open orders for several customers at once, excluding cancelled ones (storno = 0). An
        /// empty list returns an empty collection before any connection is made, so an empty "IN
        /// ()" clause is never built.
        /// </summary>
        public static LargeRecordCollection<Bestellung> UnpaidByCustomers(List<uint> customers)
        {
            LargeRecordCollection<Bestellung> erg = new LargeRecordCollection<Bestellung>();
            if (customers.Count == 0) return erg;
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    string cust = "";
                    // Builds the comma-separated id list. The empty accumulator marks the first
                    // item, so [3, 7, 12] becomes "3,7,12". The ids are uint values written as
                    // digits straight into the SQL text, not as parameters.
                    foreach (uint c in customers)
                    {
                        cust = cust + (String.IsNullOrWhiteSpace(cust) ? "" : ",") + c.ToString();
                    }
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders` WHERE customer IN (" + cust + ") AND paid = 0 AND storno = 0", conn))
                    {
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    if (!Cache.ContainsKey(result.GetUInt64("id")))
                                    {
                                        erg.Add(result.GetUInt64("id"), ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(result.GetUInt64("id"), Cache[result.GetUInt64("id")]);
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
                Manager.Release(conn);
            }
            return erg;
        }

        /// <summary>
        /// Finds the orders of one bill in two steps. The join table bills2orders yields order ids,
        /// and each id is resolved through ById, which uses the cache or a separate connection
        /// while this reader stays open.
        /// </summary>
        public static LargeRecordCollection<Bestellung> ByBill(ulong? billId)
        {
            LargeRecordCollection<Bestellung> erg = new LargeRecordCollection<Bestellung>();
            // A null bill id yields an empty collection without any query.
            if (billId == null) return erg;
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `bills2orders` WHERE bills_id = @bill", conn))
                    {
                        cmd.Parameters.AddWithValue("@bill", billId.Value);
                        Manager.DatabaseQuery(null, cmd);
                        cmd.Prepare();
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    erg.Add(result.GetUInt64("orders_id"), ById(result.GetUInt64("orders_id")));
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
            return erg;
        }




        /// <summary>
        /// Highest stored order number, but never below the terminal's configured offset. With MAX
        /// = 1041 and offset 1000 it returns 1041, and with an empty table it returns 1000. The
        /// final 0 is reached only when no connection was obtained.
        /// </summary>
        public static ulong MaxNumber()
        {
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT MAX(number) FROM `orders`", conn))
                    {
                        var res = cmd.ExecuteScalar();
                        // MAX over an empty table comes back as DBNull, which would fail the ulong
                        // cast below, so the offset is used instead.
                        if (res.GetType() == typeof(DBNull))
                        {
                            return Configuration.Terminal.orderNumberOffset;
                        }
                        return Math.Max((ulong)res, Configuration.Terminal.orderNumberOffset);                        
                    }
                }
                Manager.Release(conn);
            }
            return 0;
        }

        public void Save()
        {

        }

        public void Delete()
        {

        }

        /// <summary>
        /// Disposes the object and cleans up all resources.
        /// </summary>
        public void Dispose()
        { 
            // Standard dispose pattern: after the shared cleanup, finalization is suppressed so
            // the finalizer does not repeat it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;

        /// <summary>
        /// Removes this instance from the cache and resets its fields. The disposing flag makes no
        /// difference, since the managed branch is empty.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
				}
				lock (Cache)
				{
					// Removes the entry only when it points to this very object. Disposing an
					// instance that is no longer the cached one therefore leaves the current
					// cached object registered. The check runs under the same lock as
					// ParseFromResult.
					if (id != null && Cache.ContainsKey(id.Value) && Cache[id.Value] == this) Cache.Remove(id.Value);
				}
				OriginalId = Id = null;
				CustomerId = null;
				ProductId = UserId = TerminalId = null;
				OrderNumber = 0;
				CustomerString = ProductString = UserString = TerminalString = Payment = "";
				Menge = Portion = Price = VatPrice = Vat = Sum = 0;
				Code = new byte[0];
			}
        }


        /// <summary>
        /// Get all datatable rows
        /// </summary>
        /// <returns>An array of table row objects for all database table rows</returns>
        public static LargeRecordCollection<Bestellung> All()
        {
            // Shorthand that returns every order and keeps cached instances as they are.
            return All(false);
        }

        /// <summary>
        /// Get all datatable rows
        /// </summary>
        /// <returns>An array of table row objects for all database table rows</returns>
        public static LargeRecordCollection<Bestellung> All(bool forceReload)
        {
            // Loads the whole orders table. With forceReload every row goes through
            // ParseFromResult, refilling cached objects in place. Otherwise cached rows are
            // returned unchanged and only new ids are parsed.
            LargeRecordCollection<Bestellung> erg = new LargeRecordCollection<Bestellung>();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `orders`", conn))
                    {
                        Manager.DatabaseQuery(null, cmd);
                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    if (!Cache.ContainsKey(result.GetUInt64("id")) || forceReload)
                                    {
                                        erg.Add(result.GetUInt64("id"), ParseFromResult(result));
                                    }
                                    else
                                    {
                                        erg.Add(result.GetUInt64("id"), Cache[result.GetUInt64("id")]);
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
                Manager.Release(conn);
            }
            return erg;
        }

        public void Reload()
        {
            // The returned object is ignored because ParseFromResult refills whatever instance the
            // cache holds for this id. This object is therefore refreshed only when it is that
            // cached instance.
            if (OriginalId != null) ById((uint)OriginalId, true);
        }

        /// <summary>
        /// Re-entry guard for Sync. It is mirrored into Manager.Syncing while a run is in progress.
        /// </summary>
        public static bool Syncing = false;
        /// <summary>
        /// Two-way mirror of the orders table between the local and the remote database. It
        /// collects id and tstamp from both sides, sorts ids into insert and update lists, then
        /// copies whole rows from the side holding the newer or only copy. Progress is reported per
        /// copied row.
        /// </summary>
        public static void Sync()
        {
            // Does nothing if a sync is already running or syncing is paused in the manager.
            if (Syncing || Manager.PauseSync)
                return;
            Manager.Syncing = Syncing = true;
            // Shows the progress entry before the totals are known, hence the zero maximum.
            Global.ProgressForm.ProgressCallback("Bestellungen sync", 0, 0);

            // Lade die IDs der Datensätze die lokal vorhanden sind und deren Zeitstempel
            Dictionary<uint, DateTime> localData = new Dictionary<uint, DateTime>(),
                remoteData = new Dictionary<uint, DateTime>();

            // The names follow where a row is found, not where it is written. insertLocal holds
            // ids present only locally, which get inserted remotely. insertRemote holds ids
            // present only remotely, which get inserted locally. updateRemote and updateLocal name
            // the side that is out of date.
            List<uint> insertLocal = new List<uint>(), insertRemote = new List<uint>(),
                updateLocal = new List<uint>(), updateRemote = new List<uint>();

            try
            {
                // Two separate connections are needed because rows are written to one database
                // while a reader stays open on the other. A MySQL connection serves only one open
                // reader at a time.
                using (MySqlConnection localConn = Manager.NewConnection)
                {
                    using (MySqlConnection remoteConn = RemoteDatabase.Manager.NewConnection)
                    {

                        using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `orders`", localConn))
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                            { 
                                while (result.Read())
                                {
                                    localData.Add(result.GetUInt32("id"), result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }
                        using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `orders`", remoteConn))
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    remoteData.Add(result.GetUInt32("id"), result.GetDateTime("tstamp"));
                                }
                                result.Close();
                            }
                        }
                        // Example: local {1: 10:00, 2: 10:05} and remote {2: 10:07, 3: 09:00} give
                        // insertLocal [1], updateLocal [2] and, below, insertRemote [3]. Equal
                        // timestamps land in no list, so rows already in step are skipped.
                        foreach (uint id in localData.Keys)
                        {
                            if (!remoteData.ContainsKey(id)) insertLocal.Add(id);
                            else if (remoteData[id] < localData[id]) updateRemote.Add(id);
                            else if (remoteData[id] > localData[id]) updateLocal.Add(id);
                        }
                        // Ids seen only on the remote side. Ids present on both sides were already
                        // classified above.
                        foreach (uint id in remoteData.Keys)
                        {
                            if (!localData.ContainsKey(id)) insertRemote.Add(id);
                        }

                        // ASSUMING, THAT IF A RECORD EXISTS, IT CANNOT BE DELETED ANYMORE
                        
                        List<uint> remoteUpdates = new List<uint>();
                        List<uint> localUpdates = new List<uint>();

                        // remoteUpdates collects rows to write remotely and localUpdates rows to
                        // write locally. An insert and an update both start from a full SELECT of
                        // the source row.
                        remoteUpdates.AddRange(insertLocal);
                        remoteUpdates.AddRange(updateRemote);
                        localUpdates.AddRange(insertRemote);
                        localUpdates.AddRange(updateLocal);
                        // Total for the progress bar. In the example above, one row goes remote
                        // and two come local, so maxC is 3 and c counts up as rows are written.
                        uint maxC = (uint)(remoteUpdates.Count + localUpdates.Count), c = 0;
                        Global.ProgressForm.ProgressCallback("Bestellungen sync", maxC, c);

                        // Pulls all outdated or missing rows from the remote database in one
                        // query. The id list is joined from uint values, for example "3,2".
                        if (localUpdates.Count > 0)
                        {
                            // Update all local out of date or missing rows
                            using (MySqlCommand cmd = new MySqlCommand("SELECT `orders`.* FROM `orders` WHERE id IN (" + String.Join(",", localUpdates.Select(x => x.ToString()).ToArray()) + ")", remoteConn))
                            {
                                Manager.DatabaseQuery(null, cmd);
                                using (MySqlDataReader res = cmd.ExecuteReader())
                                {
                                    while (res.Read())
                                    {
                                        // Chooses INSERT when the id existed only remotely and
                                        // UPDATE otherwise. Both statements write every column,
                                        // and the INSERT also sets the id explicitly.
                                        using (MySqlCommand command = new MySqlCommand(insertRemote.Contains(res.GetUInt32("id")) ? "INSERT INTO `orders` SET `number_offset` = @number_offset,`number_formatted` = @number_formatted,`paid` = @paid, `crdate` = @crdate, `customer`=@customer,`customer_string`=@customer_string,`product`=@product,`product_string`=@product_string,`user`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`menge`=@menge,`portion`=@portion,`price`=@price,`vat`=@vat,`vat_price`=@vat_price,`sum`=@sum,`code`=@code,`number`=@number, `tstamp` = @tstamp, `reference` = @reference, `id` = @id" : "UPDATE `orders` SET `number_offset` = @number_offset,`number_formatted` = @number_formatted,`paid` = @paid, `crdate` = @crdate, `customer`=@customer,`customer_string`=@customer_string,`product`=@product,`product_string`=@product_string,`user`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`menge`=@menge,`portion`=@portion,`price`=@price,`vat`=@vat,`vat_price`=@vat_price,`sum`=@sum,`code`=@code,`number`=@number, `tstamp` = @tstamp, `reference` = @reference WHERE `id` = @id", localConn))
                                        {
                                            ++c;
                                            Global.ProgressForm.ProgressCallback("Bestellungen sync", maxC, c);
                                            // Id and tstamp are copied unchanged. After a
                                            // successful write both copies carry the same
                                            // timestamp, so the next Sync treats the row as in
                                            // step.
                                            command.Parameters.AddWithValue("@id", res.GetUInt64("id"));
                                            command.Parameters.AddWithValue("@tstamp", res.GetDateTime("tstamp"));
                                            command.Parameters.AddWithValue("@number", res.GetUInt64("number"));
                                            command.Parameters.AddWithValue("@number_offset", res.GetUInt32("number_offset"));
                                            command.Parameters.AddWithValue("@number_formatted", res.GetString("number_formatted"));
                                            command.Parameters.AddWithValue("@paid", res.GetUInt16("paid"));
                                            command.Parameters.AddWithValue("@crdate", res.GetDateTime("crdate"));
                                            // A customer value that cannot be read is sent as a
                                            // null parameter. The other columns are read without a
                                            // fallback, so an unreadable one throws and ends the
                                            // sync through the outer catch.
                                            try { command.Parameters.AddWithValue("@customer", res.GetUInt64("customer")); } catch { command.Parameters.AddWithValue("@customer", null); }
                                            command.Parameters.AddWithValue("@customer_string", res.GetString("customer_string"));
                                            command.Parameters.AddWithValue("@product", res.GetUInt64("product"));
                                            command.Parameters.AddWithValue("@product_string", res.GetString("product_string"));
                                            command.Parameters.AddWithValue("@user", res.GetUInt64("user"));
                                            command.Parameters.AddWithValue("@user_string", res.GetString("user_string"));
                                            command.Parameters.AddWithValue("@terminal", res.GetUInt64("terminal"));
                                            command.Parameters.AddWithValue("@terminal_string", res.GetString("terminal_string"));
                                            command.Parameters.AddWithValue("@payment", res.GetString("payment"));
                                            command.Parameters.AddWithValue("@menge", res.GetDecimal("menge"));
                                            command.Parameters.AddWithValue("@portion", res.GetDecimal("portion"));
                                            command.Parameters.AddWithValue("@price", res.GetDecimal("price"));
                                            command.Parameters.AddWithValue("@vat", res.GetDecimal("vat"));
                                            command.Parameters.AddWithValue("@vat_price", res.GetDecimal("vat_price"));
                                            command.Parameters.AddWithValue("@sum", res.GetDecimal("sum"));
                                            command.Parameters.AddWithValue("@reference", res.GetString("reference"));
                                            try
                                            {
                                                // Copies the code blob with the same
                                                // length-then-copy GetBytes sequence as
                                                // ParseFromResult. An unreadable blob falls back to
                                                // an empty one.
                                                long size = res.GetBytes(res.GetOrdinal("code"), 0, null, 0, int.MaxValue);
                                                byte[] data = new byte[size];
                                                res.GetBytes(res.GetOrdinal("code"), 0, data, 0, (int)size);
                                                command.Parameters.Add("@code", MySqlDbType.Blob, (int)size).Value = data;
                                            }
                                            catch { command.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new byte[0]; }
                                            Manager.DatabaseQuery(null, command);
                                            command.Prepare();
                                            // A failing write of one row is ignored and the loop
                                            // moves on. The progress counter has already been
                                            // advanced for it.
                                            try { command.ExecuteNonQuery(); } catch { } // Wenn das mal geklappt hat ist es aber gut...
                                        }
                                    }
                                    res.Close();
                                }
                            }
                        }
                        // Mirror image of the block above: reads from the local database and
                        // writes to the remote one, using INSERT for ids that existed only
                        // locally.
                        if (remoteUpdates.Count > 0)
                        {
                            // Update all remote out of date or missing rows
                            using (MySqlCommand cmd = new MySqlCommand("SELECT `orders`.* FROM `orders` WHERE id IN (" + String.Join(",", remoteUpdates.Select(x => x.ToString()).ToArray()) + ")", localConn))
                            {
                                Manager.DatabaseQuery(null, cmd);
                                using (MySqlDataReader res = cmd.ExecuteReader())
                                {
                                    while (res.Read())
                                    {
                                        using (MySqlCommand command = new MySqlCommand(insertLocal.Contains(res.GetUInt32("id")) ? "INSERT INTO `orders` SET `number_offset` = @number_offset,`number_formatted` = @number_formatted,`paid` = @paid, `crdate` = @crdate, `customer`=@customer,`customer_string`=@customer_string,`product`=@product,`product_string`=@product_string,`user`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`menge`=@menge,`portion`=@portion,`price`=@price,`vat`=@vat,`vat_price`=@vat_price,`sum`=@sum,`code`=@code,`number`=@number, `tstamp` = @tstamp, `reference` = @reference, id = @id" : "UPDATE `orders` SET `number_offset` = @number_offset, `number_formatted` = @number_formatted,`paid` = @paid, `crdate` = @crdate, `customer`=@customer,`customer_string`=@customer_string,`product`=@product,`product_string`=@product_string,`user`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`menge`=@menge,`portion`=@portion,`price`=@price,`vat`=@vat,`vat_price`=@vat_price,`sum`=@sum,`code`=@code,`number`=@number, `tstamp` = @tstamp, `reference` = @reference WHERE id = @id", remoteConn))
                                        {
                                            ++c;
                                            Global.ProgressForm.ProgressCallback("Bestellungen sync", maxC, c);
                                            command.Parameters.AddWithValue("@id", res.GetUInt64("id"));
                                            command.Parameters.AddWithValue("@tstamp", res.GetDateTime("tstamp"));
                                            command.Parameters.AddWithValue("@number", res.GetUInt64("number"));
                                            command.Parameters.AddWithValue("@number_offset", res.GetUInt32("number_offset"));
                                            command.Parameters.AddWithValue("@number_formatted", res.GetString("number_formatted"));
                                            command.Parameters.AddWithValue("@paid", res.GetUInt16("paid"));
                                            command.Parameters.AddWithValue("@crdate", res.GetDateTime("crdate"));
                                            try { command.Parameters.AddWithValue("@customer", res.GetUInt64("customer")); } catch { command.Parameters.AddWithValue("@customer", null); }
                                            command.Parameters.AddWithValue("@customer_string", res.GetString("customer_string"));
                                            command.Parameters.AddWithValue("@product", res.GetUInt64("product"));
                                            command.Parameters.AddWithValue("@product_string", res.GetString("product_string"));
                                            command.Parameters.AddWithValue("@user", res.GetUInt64("user"));
                                            command.Parameters.AddWithValue("@user_string", res.GetString("user_string"));
                                            command.Parameters.AddWithValue("@terminal", res.GetUInt64("terminal"));
                                            command.Parameters.AddWithValue("@terminal_string", res.GetString("terminal_string"));
                                            command.Parameters.AddWithValue("@payment", res.GetString("payment"));
                                            command.Parameters.AddWithValue("@menge", res.GetDecimal("menge"));
                                            command.Parameters.AddWithValue("@portion", res.GetDecimal("portion"));
                                            command.Parameters.AddWithValue("@price", res.GetDecimal("price"));
                                            command.Parameters.AddWithValue("@vat", res.GetDecimal("vat"));
                                            command.Parameters.AddWithValue("@vat_price", res.GetDecimal("vat_price"));
                                            command.Parameters.AddWithValue("@sum", res.GetDecimal("sum"));
                                            command.Parameters.AddWithValue("@reference", res.GetString("reference"));
                                            try
                                            {
                                                long size = res.GetBytes(res.GetOrdinal("code"), 0, null, 0, int.MaxValue);
                                                byte[] data = new byte[size];
                                                res.GetBytes(res.GetOrdinal("code"), 0, data, 0, (int)size);
                                                command.Parameters.Add("@code", MySqlDbType.Blob, (int)size).Value = data;
                                            }
                                            catch { command.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new byte[0]; }
                                            Manager.DatabaseQuery(null, command);
                                            command.Prepare();
                                            // As on the local side, a failed remote write is
                                            // skipped and the remaining rows are still processed.
                                            try { command.ExecuteNonQuery(); } catch { } // Wenn das mal geklappt hat ist es aber gut...
                                        }
                                    }
                                    res.Close();
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception) { }
            
            // Reached after both success and the swallowed exception, so the guard flags are
            // always cleared once the try block is left.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Next free order number: the larger of MAX(number) and the configured offset, plus one.
        /// MAX 1041 with offset 1000 gives 1042. An empty table with offset 1000 gives 1001.
        /// </summary>
        public static ulong NextOrderNumber
        {
            get
            {
                ulong nr = 0;
                try
                {
                    using (MySqlConnection conn = Manager.NewConnection)
                    {

                        using (MySqlCommand cmd = new MySqlCommand("SELECT MAX(`number`) FROM `orders`", conn))
                        {
                            cmd.Prepare();

                            var res = cmd.ExecuteScalar();
                            
                            // DBNull means the table is empty, so the configured offset is the
                            // base. Otherwise the offset acts as a lower bound.
                            nr = res is DBNull ? Configuration.Terminal.orderNumberOffset : Math.Max((ulong)res, Configuration.Terminal.orderNumberOffset);

                            nr += 1;
                        }
                        Manager.Release(conn);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including a connection problem, is rethrown as a single
                    // exception with a German message. Create catches it and offers a retry.
                    throw new Exception("Konnte keine Verbindung zum lokalen Datenbankserver herstellen:\r\n\\n" + e.Message);
                }
                return nr;
            }
        }

        /// <summary>
        /// Writes a new order built from Global.CurrentKaufProzess, the current user and the
        /// terminal configuration, then reads it back through ById. It keeps retrying after errors
        /// until the insert succeeds or the user cancels, and returns null when cancelled.
        /// </summary>
        public static Bestellung Create()
        {
            bool ok = false, cancel = false;

            Bestellung bestellung = null;
            
            // A successful insert sets ok; cancel is set only by the user's answer in the error
            // dialog.
            while (!ok && !cancel) { 
                try
                {
                    using (MySqlConnection conn = Manager.NewConnection)
                    {
                        if (conn != null)
                        {
                            using (MySqlCommand cmd = new MySqlCommand("INSERT INTO `orders` SET `crdate`=NOW(),`id`=@id,`paid`=@paid,`customer`=@customer,`customer_string`=@customer_string,`product`=@product,`product_string`=@product_string,`user`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`menge`=@menge,`portion`=@portion,`price`=@price,`vat`=@vat,`vat_price`=@vat_price,`sum`=@sum,`code`=@code,`number`=@number,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`reference`=@reference", conn))
                            {
                                // The same number becomes both the row id and the order number. It
                                // is also written into the current purchase process together with
                                // the current time, before the insert runs.
                                ulong number = NextOrderNumber;
                                Global.CurrentKaufProzess.Date = DateTime.Now;
                                Global.CurrentKaufProzess.Number = number;
                                cmd.Parameters.AddWithValue("@id", number);
                                cmd.Parameters.AddWithValue("@number", number);
                                // Produces the offset and formatted form stored alongside the
                                // plain number. The formatted form also goes into the code below.
                                NumberGenerator.NumberScheme num = NumberGenerator.GenerateNewDelivery();
                                cmd.Parameters.AddWithValue("@number_offset", num.Offset);
                                cmd.Parameters.AddWithValue("@number_formatted", num.Formatted);
                                // A customer id is stored only for KundenTyp.Normal. For other
                                // types the column is NULL and customer_string stays empty.
                                cmd.Parameters.AddWithValue("@customer", Global.CurrentKaufProzess.CustomerType == KundenTyp.Normal ? Global.CurrentKaufProzess.Customer.Id : (uint?)null);
                                cmd.Parameters.AddWithValue("@customer_string", (Global.CurrentKaufProzess.CustomerType == KundenTyp.Normal ? string.Format("KN: {0}\r\n{1} {2}\r\nE-Mail: {3}\r\n{4}\r\n{5}\r\n{6} {7}\r\n{8}", Global.CurrentKaufProzess.Customer.Number, Global.CurrentKaufProzess.Customer.FirstName, Global.CurrentKaufProzess.Customer.LastName, Global.CurrentKaufProzess.Customer.EMail, Global.CurrentKaufProzess.Customer.Adress.Line1, Global.CurrentKaufProzess.Customer.Adress.Line2, Global.CurrentKaufProzess.Customer.ZipCode, Global.CurrentKaufProzess.Customer.City, Global.CurrentKaufProzess.Customer.Country) : ""));
                                cmd.Parameters.AddWithValue("@product", Global.CurrentKaufProzess.Produkt.Id);
                                cmd.Parameters.AddWithValue("@product_string", Global.CurrentKaufProzess.Produkt.Name);
                                cmd.Parameters.AddWithValue("@user", Global.CurrentUser.Id);
                                cmd.Parameters.AddWithValue("@user_string", Global.CurrentUser.Name);
                                cmd.Parameters.AddWithValue("@terminal", Configuration.Terminal.terminalId);
                                cmd.Parameters.AddWithValue("@terminal_string", Configuration.Terminal.terminalName);
                                cmd.Parameters.AddWithValue("@payment", "LOCAL");
                                cmd.Parameters.AddWithValue("@menge", Global.CurrentKaufProzess.Menge);
                                cmd.Parameters.AddWithValue("@portion", Global.CurrentKaufProzess.Portion);
                                // Net price is the gross total minus the tax. For example, a total
                                // of 11.90 with 1.90 tax stores 10.00 here, with 1.90 as vat_price
                                // and 11.90 as sum.
                                cmd.Parameters.AddWithValue("@price", Global.CurrentKaufProzess.Gesamtpreis - Global.CurrentKaufProzess.Steuer);
                                cmd.Parameters.AddWithValue("@vat", KaufProzess.Steuersatz);
                                cmd.Parameters.AddWithValue("@vat_price", Global.CurrentKaufProzess.Steuer);
                                cmd.Parameters.AddWithValue("@sum", Global.CurrentKaufProzess.Gesamtpreis);
                                // A purchase on credit is stored as unpaid (0), which makes it
                                // show up in the unpaid queries.
                                cmd.Parameters.AddWithValue("@paid", Global.CurrentKaufProzess.BuyOnCredit ? 0 : 1);
                                cmd.Parameters.AddWithValue("@reference", Global.CurrentKaufProzess.Referenz != null ? Global.CurrentKaufProzess.Referenz : "");
                                try
                                {
                                    // Uses Generation2 when the terminal's model reports a QR code
                                    // version above 1 and version 1 is not forced, otherwise
                                    // Generation1. The number is reduced modulo 65535 to fit a
                                    // ushort, for example 70000 becomes 4465. A failure here
                                    // stores an empty code instead of aborting the insert.
                                    Global.CurrentKaufProzess.Code = CodeGenerator.GenerateCode(Model.ById((uint)Configuration.Terminal.modelId).QrCodeVersion > 1 && !Configuration.Terminal.forceVersion1Code ? CodeGenerator.CodeGeneration.Generation2 : CodeGenerator.CodeGeneration.Generation1, Global.CurrentKaufProzess.Produkt, Global.CurrentKaufProzess.Menge, Global.CurrentKaufProzess.Portion, (ushort)(number % UInt16.MaxValue), Global.CurrentKaufProzess.Date, num.Formatted, Global.CurrentKaufProzess.CustomerType == KundenTyp.Normal ? Global.CurrentKaufProzess.Customer.NumberFormatted : "", Global.CurrentKaufProzess.AtOnce, Global.CurrentKaufProzess.Variabel);
                                    cmd.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = Global.CurrentKaufProzess.Code;
                                }
                                catch { cmd.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new byte[0]; }
                                cmd.Prepare();
                                Manager.DatabaseQuery(null, cmd);
                                cmd.ExecuteNonQuery();
                                ok = true;
                                // Loads the new row so the caller gets a cached instance filled
                                // from what the database actually stored, including crdate.
                                bestellung = ById(number);
                            }
                        }
                        else
                            throw new InvalidOperationException();
                        // Only reached on the normal path. A missing connection throws above,
                        // which the catch turns into the retry prompt.
                        Manager.Release(conn);
                    }
                }
                catch (Exception)
                {

                    // The dialog is owned by the current form when one is set. Choosing Cancel
                    // ends the loop, and Retry repeats the whole insert with a freshly computed
                    // order number.
                    cancel = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel :  MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                }
            }
            return bestellung;
            

        }

        public bool TrySyncOnline()
        {
            // Reports success without contacting either database.
            return true;
        }

        /// <summary>
        /// Looks up the bill this order belongs to: first the bills_id for this order in
        /// bills2orders, then the bill itself through Rechnung.ById. Any exception yields null.
        /// </summary>
        public Rechnung Rechnung
        {
            get
            {
                try
                {
                    ulong? orderId;
                    using (MySqlConnection conn = Manager.NewConnection)
                    {
                        using (MySqlCommand cmd = new MySqlCommand("SELECT `bills_id` FROM `bills2orders` WHERE `orders_id` = @id", conn))
                        {
                            cmd.Parameters.AddWithValue("@id", Id);
                            cmd.Prepare();
                            // ExecuteScalar returns the first column of the first matching row.
                            // Convert.ToUInt64 turns it into the bill id used below.
                            orderId = Convert.ToUInt64(cmd.ExecuteScalar());
                        }
                        Manager.Release(conn);
                    }
                    if (orderId != null) return Rechnung.ById(orderId.Value);
                }
                catch { }
                return null;
            }
        }
    }
}
