/*
 * Maps rows of the local MySQL `carts` table to Warenkorb objects and keeps one shared instance
 * per guid in a static cache, which every loader fills through ParseFromResult. Property setters
 * refuse writes once a record is marked deleted and raise ChangesMade only while TrackChanges is
 * on; Save then writes the whole row back under OriginalId and re-keys the cache if the guid
 * changed. Delete marks the row deleted on the remote database first and removes it locally only
 * after that succeeds. Sync reconciles local and remote rows by comparing their tstamp values.
 * Create inserts a new cart with a fresh guid and order numbers and then loads it back through
 * ById.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using RemoteTables = Valnezo.RemoteDatabase.Tables;
using Valnezo;
using static Valnezo.Configuration;

namespace Valnezo.LocalDatabase.Tables {
    /// <summary>
    /// One instance stands for one row of `carts`. The only constructor is protected, so code
    /// outside the type hierarchy gets instances from the static loaders and Create, which go
    /// through ParseFromResult and the cache.
    /// </summary>
    public class Warenkorb : DatabaseTable, IDisposable, IRecord {
        /// <summary>
        /// Hides the base class member through new; the SQL in this class names the table as the
        /// literal `carts` rather than reading this constant.
        /// </summary>
        public new const string TableName = "carts";

        // Cache Management
        protected static Dictionary<Guid, Warenkorb> Cache = new Dictionary<Guid, Warenkorb>();

        // Properties for database table Warenkorb
        private Guid? id;
        /// <summary>
        /// NULL database guids are held as Guid.Empty after loading; Save turns Guid.Empty back
        /// into NULL.
        /// </summary>
        private Guid? invoice;
        private Guid? customerId;
        private string customerString;
        private Guid? userId;
        private string userString;
        private string payment;
        private ushort? terminalId;
        private string terminalString;
        /// <summary>
        /// Sequential order number taken from NächsteBestellnummer when Create inserts the row.
        /// </summary>
        private UInt64 number;
        /// <summary>
        /// Offset part of the number produced by NumberGenerator.GenerateNewDelivery in Create,
        /// stored next to the formatted text.
        /// </summary>
        private UInt32 numberOffset;
        private string numberFormatted;
        private bool storno;
        private string stornoUser;
        private bool paid;
        private string reference;
        private string kennzeichen;
        private decimal sum;
        private string bon;
        private string lieferschein;
        private decimal discount;
        /// <summary>
        /// The four document guids use Guid.Empty for no document; the matching Dokument properties
        /// return null for that value instead of looking it up.
        /// </summary>
        private Guid lieferscheinA4PdfGuid;
        private Guid lieferscheinA4HtmlGuid;
        private Guid lieferscheinBonHtmlGuid;
        private Guid lieferscheinXmlGuid;
        /// <summary>
        /// Read from an unsigned integer column and cast to the enum; falls back to Undefined when
        /// the column cannot be read.
        /// </summary>
        private WarenkorbPosten.MixedState mixed;

        /// <summary>
        /// Makes Dispose(bool) run its reset only once, however often Dispose or the finalizer
        /// calls it.
        /// </summary>
        private bool disposed = false;

        #region Constructors
        // Backend Methods
        protected Warenkorb() {
            TrackChanges = false;
        }
        #endregion
        #region Destructor
        /// <summary>
        /// Runs the same reset as an explicit Dispose, because the branch reserved for disposing
        /// holds no work of its own.
        /// </summary>
        ~Warenkorb() {
            Dispose(false);
        }
        #endregion
        #region Destruction
        public void Dispose() {
            Dispose(true);
            // After an explicit Dispose the object is already reset, so the finalizer is told not
            // to run again.
            GC.SuppressFinalize(this);
        } // Dispose()
        /// <summary>
        /// Clears identity, numbers and text fields so a disposed object no longer carries row
        /// data, and leaves ChangesMade false so a later Save writes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposed) {
                if (disposing) {
                }

                // The property setters below throw RecordDeletedException while Deleted is true,
                // so the flag is saved, cleared so the resets can pass the setters, and put back
                // afterwards. For a record that Delete disposed, Deleted goes in true and comes
                // out true.
                bool state = Deleted;
                Deleted = false;
                // Clearing OriginalId as well as Id leaves no guid behind that Save could use in
                // its WHERE clause.
                OriginalId = Id = null;
                TerminalId = null;
                CustomerId = UserId = null;
                NumberFormatted = Reference = StornoUser = TerminalString = UserString = CustomerString = null;
                Number = NumberOffset = 0;
                Timestamp = null;
                // The assignments above may have set ChangesMade while tracking was still on;
                // tracking is switched off first and the flag cleared next, so nothing counts as a
                // pending change.
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                Deleted = state;

            } // if ( !disposed )
        } // Dispose()
        /// <summary>
        /// Returns the formatted order number, which is null once the object has been disposed.
        /// </summary>
        public override string ToString() {
            return numberFormatted;
        }
        #endregion
        #region Properties
        // Properties of table 'carts'
        public Guid? Id {
            get { return id; }
            set {
                // Check Record State
                if (Deleted) {
                    // Writing to a deleted record is an error; callers must not change a cart
                    // after Delete has marked it.
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                id = value;

                // Signal Change
                if (TrackChanges) {
                    // Only the flag is set; nothing reaches the database until Save runs and sees
                    // ChangesMade.
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// The guid under which the row currently sits in the database and in Cache. Save, Delete
        /// and Reload address the row through this value, not through Id, and Save copies Id into
        /// it after a successful update.
        /// </summary>
        protected Guid? OriginalId { get; set; }
        /// <summary>
        /// Set only by ParseFromResult from the crdate column; Save does not write crdate, so the
        /// creation date stays as it was inserted.
        /// </summary>
        public DateTime? CreateDate { get; private set; }
        /// <summary>
        /// Guid.Empty and null are both written to the database as NULL by Save.
        /// </summary>
        public Guid? Invoice {
            get { return invoice; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                invoice = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Loaded as Guid.Empty when the customer_guid column is NULL, so a cart without a customer
        /// has a non-null Guid? holding Guid.Empty.
        /// </summary>
        public Guid? CustomerId {
            get { return customerId; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                customerId = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Create fills this with a multi-line text built from the customer record at insert time;
        /// later changes to that customer do not update it.
        /// </summary>
        public string CustomerString {
            get { return customerString; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                customerString = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// ParseFromResult writes the backing field directly for this value, so loading skips this
        /// setter's checks.
        /// </summary>
        public Guid? UserId {
            get { return userId; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                userId = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string UserString {
            get { return userString; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                userString = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string Payment {
            get { return payment; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                payment = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Stays null when the terminal column could not be read during loading; Save passes that
        /// null on as the parameter value.
        /// </summary>
        public ushort? TerminalId {
            get { return terminalId; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                terminalId = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string TerminalString {
            get { return terminalString; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                terminalString = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Unsigned 64-bit order number; NächsteBestellnummer derives the next value from the
        /// highest number stored in the table.
        /// </summary>
        public UInt64 Number {
            get { return number; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                number = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public UInt32 NumberOffset {
            get { return numberOffset; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                numberOffset = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Also the value that ToString returns; ParseFromResult uses "0" when the column cannot be
        /// read.
        /// </summary>
        public string NumberFormatted {
            get { return numberFormatted; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                numberFormatted = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Held as a bool here and written as 1 or 0 by Save and Stornieren.
        /// </summary>
        public bool Storno {
            get { return storno; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                storno = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string StornoUser {
            get { return stornoUser; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                stornoUser = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// ParseFromResult sets this to true when the paid column cannot be read, so such a row
        /// counts as paid and does not match the unpaid filter in memory.
        /// </summary>
        public bool Paid {
            get { return paid; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                paid = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string Reference {
            get { return reference; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                reference = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public string Kennzeichen {
            get { return kennzeichen; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                kennzeichen = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Total amount passed in by Create's caller and stored unchanged.
        /// </summary>
        public decimal Sum {
            get { return sum; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                sum = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public String Bon {
            get { return bon; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                bon = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public String Lieferschein {
            get { return lieferschein; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                lieferschein = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Create copies the customer's discount here, or 0 when the cart has no customer.
        /// </summary>
        public Decimal Discount {
            get { return discount; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                discount = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Reference to a stored document; the LieferscheinA4Pdf property resolves it.
        /// </summary>
        public Guid LieferscheinA4PdfGuid {
            get { return lieferscheinA4PdfGuid; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                lieferscheinA4PdfGuid = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public Guid LieferscheinA4HtmlGuid {
            get { return lieferscheinA4HtmlGuid; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                lieferscheinA4HtmlGuid = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public Guid LieferscheinBonHtmlGuid {
            get { return lieferscheinBonHtmlGuid; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                lieferscheinBonHtmlGuid = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        public Guid LieferscheinXmlGuid {
            get { return lieferscheinXmlGuid; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                lieferscheinXmlGuid = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Stored as the enum's unsigned integer value; Save casts it to UInt32.
        /// </summary>
        public WarenkorbPosten.MixedState Mixed {
            get { return mixed; }
            set {
                // Check Record State
                if (Deleted) {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                // Write Value
                mixed = value;

                // Signal Change
                if (TrackChanges) {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// Looked up through Dokument.NachId on every read, with no caching in this class; returns
        /// null when the guid is Guid.Empty.
        /// </summary>
        public Dokument LieferscheinA4Pdf {
            get {
                return LieferscheinA4PdfGuid == Guid.Empty ? null : Dokument.NachId(LieferscheinA4PdfGuid);
            }
        }

        /// <summary>
        /// Same lookup as LieferscheinA4Pdf, for the A4 HTML document guid.
        /// </summary>
        public Dokument LieferscheinA4Html {
            get {
                return LieferscheinA4HtmlGuid == Guid.Empty ? null : Dokument.NachId(LieferscheinA4HtmlGuid);
            }
        }

        /// <summary>
        /// Same lookup as LieferscheinA4Pdf, for the receipt HTML document guid.
        /// </summary>
        public Dokument LieferscheinBonHtml {
            get {
                return LieferscheinBonHtmlGuid == Guid.Empty ? null : Dokument.NachId(LieferscheinBonHtmlGuid);
            }
        }

        /// <summary>
        /// Same lookup as LieferscheinA4Pdf, for the XML document guid.
        /// </summary>
        public Dokument LieferscheinXml {
            get {
                return LieferscheinXmlGuid == Guid.Empty ? null : Dokument.NachId(LieferscheinXmlGuid);
            }
        }
        /// <summary>
        /// Builds a new list on each read from WarenkorbPosten.NachWarenkorb for this cart's guid,
        /// so changes to the returned list do not affect the cart. Id.Value throws
        /// InvalidOperationException when Id is null, for example after Dispose.
        /// </summary>
        public List<WarenkorbPosten> Posten {
            get {
                return new List<WarenkorbPosten>(WarenkorbPosten.NachWarenkorb(this.Id.Value).Values);
            }
        }
        #endregion
        #region Get all carts of a given customer that are unpaid but not stored
        public static GuidRecordCollection<Warenkorb> UnbezahlteFürKunde(List<Guid> customers) {
            GuidRecordCollection<Warenkorb> Warenkörbe = new GuidRecordCollection<Warenkorb>();

            // An empty list would give the SQL text IN (), so the method returns an empty
            // collection without running a query.
            if (customers.Count == 0) return Warenkörbe;

            // When no connection is available the collection is returned empty, just as it is when
            // no row matches.
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    var customerIds = new Dictionary<string, byte[]>();

                    var ctr = 0;

                    foreach (var guid in customers) {
                        ctr++;
                        // The counter is raised before use, so parameter names start at @id1; the
                        // names must match the placeholders joined into the SQL below.
                        customerIds.Add("@id" + ctr.ToString(), guid.ToByteArray());
                    }

                    // The placeholders come from the dictionary keys while the guid values are
                    // bound as parameters, so the only thing placed into the SQL text is the
                    // generated names.
                    using (var Query = new MySqlCommand("SELECT * FROM `carts` WHERE customer_guid IN (" + String.Join(",", customerIds.Keys.Select(x => x)) + ") AND paid = 0 AND storno = 0", Connection)) {
                        foreach (var Condition in customerIds) {
                            Query.Parameters.AddWithValue(Condition.Key, Condition.Value);
                        }
                        Manager.DatabaseQuery(null, Query);
                        Query.Prepare();
                        try {
                            using (var Result = Query.ExecuteReader()) {
                                while (Result.Read()) {
                                    Byte[] guid = new Byte[16];
                                    // Guids are stored as 16-byte binary values; reading them into
                                    // a fixed buffer and building a Guid gives the cache key.
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Id = new Guid(guid);
                                    // A row whose guid is already cached returns the existing
                                    // instance without re-reading its columns, so unsaved
                                    // in-memory edits on that object are kept and newer database
                                    // values are not applied. Uncached rows are parsed and thereby
                                    // added to the cache.
                                    if (!Warenkorb.Cache.ContainsKey(Id)) {
                                        Warenkörbe.Add(Id, ParseFromResult(Result));
                                    } else {
                                        Warenkörbe.Add(Id, Warenkorb.Cache[Id]);
                                    }
                                }
                            }
                        } catch (Exception e) {
                            // A read error is logged as a warning, and the rows collected before
                            // the error are still returned.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                // Hands the connection back to Manager before the using block disposes it.
                Manager.Release(Connection);
            }
            return Warenkörbe;
        }
        #endregion
        #region Get by ID
        /// <summary>
        /// Uses the cache when possible; see the overload for the reload path.
        /// </summary>
        public static Warenkorb ById(Guid id) {
            return ById(id, false);
        }
        public static Warenkorb ById(Guid id, bool forceReload) {
            // forceReload skips the cache. ParseFromResult then finds the cached instance and
            // overwrites its fields in place, so every holder of that object sees the reloaded
            // values and loses unsaved edits.
            if (Warenkorb.Cache.ContainsKey(id) && !forceReload) {
                return Warenkorb.Cache[id];
            }

            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `carts` WHERE guid = @id", Connection)) {
                        Query.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, Query);
                        Query.Prepare();
                        try {
                            using (MySqlDataReader Result = Query.ExecuteReader()) {
                                // Returns on the first row; the guid is the lookup key, so more
                                // than one row is not expected.
                                while (Result.Read()) {
                                    return ParseFromResult(Result);
                                }
                            }
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }

                Manager.Release(Connection);
            }

            // Reached when no row matched, no connection was available, or the query failed.
            return null;
        }
        #endregion
        #region Get all
        public static GuidRecordCollection<Warenkorb> All() {
            return All(false);
        }
        /// <summary>
        /// Loads every row of the local table. Guids already in the cache return their existing
        /// instances unchanged, as in UnbezahlteFürKunde.
        /// </summary>
        public static GuidRecordCollection<Warenkorb> All(bool forceReload) {
            GuidRecordCollection<Warenkorb> Warenkörbe = new GuidRecordCollection<Warenkorb>();
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `carts`", Connection)) {
                        Manager.DatabaseQuery(null, Query);
                        try {
                            using (MySqlDataReader Result = Query.ExecuteReader()) {
                                while (Result.Read()) {
                                    Byte[] guid = new Byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Id = new Guid(guid);
                                    if (!Warenkorb.Cache.ContainsKey(Id)) {
                                        Warenkörbe.Add(Id, ParseFromResult(Result));
                                    } else {
                                        Warenkörbe.Add(Id, Warenkorb.Cache[Id]);
                                    }
                                }
                            }
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
            return Warenkörbe;
        }
        /// <summary>
        /// Returns carts created at or after the given time whose user row has nummer equal to the
        /// literal in the query. The inner join drops carts whose user_guid has no matching users
        /// row.
        /// </summary>
        public static GuidRecordCollection<Warenkorb> AllSince(DateTime time) {
            GuidRecordCollection<Warenkorb> Warenkörbe = new GuidRecordCollection<Warenkorb>();
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (var Query = new MySqlCommand("SELECT `carts`.* FROM `carts` INNER JOIN users ON users.guid = `carts`.user_guid WHERE `carts`.crdate >= @tstamp AND users.nummer = '0000'", Connection)) {
                        Query.Parameters.AddWithValue("@tstamp", time);
                        Query.Prepare();
                        Manager.DatabaseQuery(null, Query);
                        try {
                            using (MySqlDataReader Result = Query.ExecuteReader()) {
                                while (Result.Read()) {
                                    Byte[] guid = new Byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Id = new Guid(guid);
                                    if (!Warenkorb.Cache.ContainsKey(Id)) {
                                        Warenkörbe.Add(Id, ParseFromResult(Result));
                                    } else {
                                        Warenkörbe.Add(Id, Warenkorb.Cache[Id]);
                                    }
                                }
                            }
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
            return Warenkörbe;
        }
        #endregion
        #region Get by CustomerId
        /// <summary>
        /// All carts of one customer, paid or not, with cached guids again returning their existing
        /// instances.
        /// </summary>
        public static GuidRecordCollection<Warenkorb> ByCustomer(Guid CustomerId) {
            GuidRecordCollection<Warenkorb> Warenkörbe = new GuidRecordCollection<Warenkorb>();
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `carts` WHERE customer_guid = @customer", Connection)) {
                        Query.Parameters.AddWithValue("@customer", CustomerId.ToByteArray());
                        Manager.DatabaseQuery(null, Query);
                        Query.Prepare();
                        try {
                            using (MySqlDataReader Result = Query.ExecuteReader()) {
                                while (Result.Read()) {
                                    Byte[] guid = new Byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Id = new Guid(guid);
                                    if (!Warenkorb.Cache.ContainsKey(Id)) {
                                        Warenkörbe.Add(Id, ParseFromResult(Result));
                                    } else {
                                        Warenkörbe.Add(Id, Warenkorb.Cache[Id]);
                                    }
                                }
                            }
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
            return Warenkörbe;
        }
        #endregion
        #region Get by InvoiceId
        /// <summary>
        /// All carts whose invoice_guid equals the given guid. Carts loaded with Guid.Empty have a
        /// NULL column, which never matches an equality test in SQL.
        /// </summary>
        public static GuidRecordCollection<Warenkorb> ByInvoice(Guid InvoiceId) {
            GuidRecordCollection<Warenkorb> Warenkörbe = new GuidRecordCollection<Warenkorb>();
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (MySqlCommand Query = new MySqlCommand("SELECT * FROM `carts` WHERE invoice_guid = @invoice", Connection)) {
                        Query.Parameters.AddWithValue("@invoice", InvoiceId.ToByteArray());
                        Manager.DatabaseQuery(null, Query);
                        Query.Prepare();
                        try {
                            using (MySqlDataReader Result = Query.ExecuteReader()) {
                                while (Result.Read()) {
                                    Byte[] guid = new Byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid Id = new Guid(guid);
                                    if (!Warenkorb.Cache.ContainsKey(Id)) {
                                        Warenkörbe.Add(Id, ParseFromResult(Result));
                                    } else {
                                        Warenkörbe.Add(Id, Warenkorb.Cache[Id]);
                                    }
                                }
                            }
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
            return Warenkörbe;
        }
        #endregion
        #region Purge
        /// <summary>
        /// Empties the local table with TRUNCATE. Cache is not touched, so instances loaded earlier
        /// stay in memory and ById keeps returning them.
        /// </summary>
        public static void Purge() {
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (MySqlCommand Query = new MySqlCommand("TRUNCATE `carts`", Connection)) {
                        Manager.DatabaseQuery(null, Query);
                        Query.Prepare();
                        try {
                            Query.ExecuteNonQuery();
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
        }
        #endregion
        #region Parse from Result
        /// <summary>
        /// Turns the current reader row into a Warenkorb while holding the Cache lock, reusing the
        /// cached instance for the guid or creating and caching a new one. Each column is read in
        /// its own try block with a fallback value, so a missing or unreadable column does not stop
        /// the load. Tracking is switched on at the end, and any failure outside those blocks is
        /// logged and gives null.
        /// </summary>
        protected static Warenkorb ParseFromResult(MySqlDataReader result) {
            lock (Cache) {
                try {
                    Warenkorb Warenkorb;
                    Byte[] guid = new Byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, guid, 0, 16);
                    Guid Id = new Guid(guid);
                    if (Warenkorb.Cache.ContainsKey(Id)) {
                        Warenkorb = Warenkorb.Cache[Id];
                        // A reused instance has tracking off while its fields are overwritten, and
                        // any pending ChangesMade is cleared; unsaved edits on that object are
                        // replaced by the row's values.
                        Warenkorb.TrackChanges = false;
                        Warenkorb.ChangesMade = false;
                    } else {
                        Warenkorb = new Warenkorb();
                        // The new instance goes into the cache before its fields are filled; the
                        // lock keeps other loaders from seeing it half-filled through this path.
                        Warenkorb.Cache.Add(Id, Warenkorb);
                    }

                    // After a load Id and OriginalId are equal, which is the state Save uses to
                    // decide that no re-keying is needed.
                    Warenkorb.Id = Warenkorb.OriginalId = Id;
                    try {
                        // Falls back to DateTime.MinValue when the column cannot be read as a
                        // date, for example when it is NULL.
                        Warenkorb.Timestamp = result.GetDateTime("tstamp");
                    } catch {
                        Warenkorb.Timestamp = DateTime.MinValue;
                    }
                    // NULL guid columns are loaded as Guid.Empty, not null; Save reverses this by
                    // writing NULL for Guid.Empty.
                    if (result.IsDBNull(result.GetOrdinal("invoice_guid"))) {
                        Warenkorb.Invoice = Guid.Empty;
                    } else {
                        Byte[] invoice = new Byte[16];
                        result.GetBytes(result.GetOrdinal("invoice_guid"), 0, invoice, 0, 16);
                        Warenkorb.Invoice = new Guid(invoice);
                    }
                    try {
                        // CreateDate has a private setter, and this is the only place that sets
                        // it.
                        Warenkorb.CreateDate = result.GetDateTime("crdate");
                    } catch {
                        Warenkorb.CreateDate = DateTime.MinValue;
                    }
                    if (result.IsDBNull(result.GetOrdinal("customer_guid"))) {
                        Warenkorb.CustomerId = Guid.Empty;
                    } else {
                        Byte[] customer = new Byte[16];
                        result.GetBytes(result.GetOrdinal("customer_guid"), 0, customer, 0, 16);
                        Warenkorb.CustomerId = new Guid(customer);
                    }
                    try {
                        Warenkorb.CustomerString = result.GetString("customer_string");
                    } catch {
                        Warenkorb.CustomerString = "";
                    }
                    if (result.IsDBNull(result.GetOrdinal("user_guid"))) {
                        // Assigns the backing field instead of the UserId property, unlike most
                        // other columns here; the result is the same because tracking is off at
                        // this point.
                        Warenkorb.userId = Guid.Empty;
                    } else {
                        Byte[] user = new Byte[16];
                        result.GetBytes(result.GetOrdinal("user_guid"), 0, user, 0, 16);
                        Warenkorb.userId = new Guid(user);
                    }
                    try {
                        Warenkorb.UserString = result.GetString("user_string");
                    } catch {
                        Warenkorb.UserString = "";
                    }
                    try {
                        Warenkorb.Payment = result.GetString("payment");
                    } catch {
                        Warenkorb.Payment = "";
                    }
                    try {
                        // A failed read leaves TerminalId null rather than 0, so "no terminal" can
                        // be told apart from terminal 0.
                        Warenkorb.TerminalId = result.GetUInt16("terminal");
                    } catch {
                        Warenkorb.TerminalId = null;
                    }
                    try {
                        Warenkorb.TerminalString = result.GetString("terminal_string");
                    } catch {
                        Warenkorb.TerminalString = "";
                    }
                    try {
                        Warenkorb.Number = result.GetUInt64("number");
                    } catch {
                        Warenkorb.Number = 0;
                    }
                    try {
                        Warenkorb.NumberFormatted = result.GetString("number_formatted");
                    } catch {
                        // The fallback is the text "0", so ToString still returns a string for an
                        // unreadable row.
                        Warenkorb.NumberFormatted = "0";
                    }
                    try {
                        Warenkorb.NumberOffset = result.GetUInt32("number_offset");
                    } catch {
                        Warenkorb.NumberOffset = 0;
                    }
                    try {
                        // Any non-zero byte counts as true; for example a stored 2 loads as Storno
                        // = true.
                        Warenkorb.Storno = result.GetByte("storno") > 0 ? true : false;
                    } catch {
                        Warenkorb.Storno = false;
                    }
                    try {
                        Warenkorb.StornoUser = result.GetString("storno_user");
                    } catch {
                        Warenkorb.StornoUser = "";
                    }
                    try {
                        Warenkorb.Paid = result.GetByte("paid") > 0 ? true : false;
                    } catch {
                        // Unlike Storno, the fallback here is true, so a row whose paid column
                        // cannot be read is treated as paid.
                        Warenkorb.Paid = true;
                    }
                    try {
                        Warenkorb.Reference = result.GetString("reference");
                    } catch {
                        Warenkorb.Reference = "";
                    }
                    try {
                        Warenkorb.Kennzeichen = result.GetString("kennzeichen");
                    } catch {
                        Warenkorb.Kennzeichen = "";
                    }
                    try {
                        Warenkorb.Sum = result.GetDecimal("sum");
                    } catch {
                        Warenkorb.Sum = 0;
                    }
                    try {
                        Warenkorb.Bon = result.GetString("bon");
                    } catch {
                        Warenkorb.Bon = "";
                    }
                    try {
                        Warenkorb.Lieferschein = result.GetString("lieferschein");
                    } catch {
                        Warenkorb.Lieferschein = "";
                    }
                    try {
                        Warenkorb.Discount = result.GetDecimal("discount");
                    } catch {
                        Warenkorb.Discount = 0;
                    }
                    // The four document guids are written to their backing fields, following the
                    // same NULL-to-Guid.Empty rule as the other guid columns.
                    if (result.IsDBNull(result.GetOrdinal("lieferschein_a4_pdf"))) {
                        Warenkorb.lieferscheinA4PdfGuid = Guid.Empty;
                    } else {
                        Byte[] lieferscheinA4Pdf = new Byte[16];
                        result.GetBytes(result.GetOrdinal("lieferschein_a4_pdf"), 0, lieferscheinA4Pdf, 0, 16);
                        Warenkorb.lieferscheinA4PdfGuid = new Guid(lieferscheinA4Pdf);
                    }
                    if (result.IsDBNull(result.GetOrdinal("lieferschein_a4_html"))) {
                        Warenkorb.lieferscheinA4HtmlGuid = Guid.Empty;
                    } else {
                        Byte[] lieferscheinA4Html = new Byte[16];
                        result.GetBytes(result.GetOrdinal("lieferschein_a4_html"), 0, lieferscheinA4Html, 0, 16);
                        Warenkorb.lieferscheinA4HtmlGuid = new Guid(lieferscheinA4Html);
                    }
                    if (result.IsDBNull(result.GetOrdinal("lieferschein_bon_html"))) {
                        Warenkorb.lieferscheinBonHtmlGuid = Guid.Empty;
                    } else {
                        Byte[] lieferscheinBonHtml = new Byte[16];
                        result.GetBytes(result.GetOrdinal("lieferschein_bon_html"), 0, lieferscheinBonHtml, 0, 16);
                        Warenkorb.lieferscheinBonHtmlGuid = new Guid(lieferscheinBonHtml);
                    }
                    if (result.IsDBNull(result.GetOrdinal("lieferschein_xml"))) {
                        Warenkorb.lieferscheinXmlGuid = Guid.Empty;
                    } else {
                        Byte[] lieferscheinXml = new Byte[16];
                        result.GetBytes(result.GetOrdinal("lieferschein_xml"), 0, lieferscheinXml, 0, 16);
                        Warenkorb.lieferscheinXmlGuid = new Guid(lieferscheinXml);
                    }
                    try {
                        // The integer is cast to the enum without a range check; a number the enum
                        // does not name is kept as that raw value.
                        Warenkorb.Mixed = (WarenkorbPosten.MixedState)result.GetUInt32("mixed");
                    } catch {
                        Warenkorb.Mixed = WarenkorbPosten.MixedState.Undefined;
                    }
                    // Tracking starts only now, so every later setter call marks the record as
                    // changed and Save will write it.
                    Warenkorb.TrackChanges = true;

                    return Warenkorb;

                } catch (Exception e) {
                    // Any failure outside the per-column handlers, such as a missing guid column,
                    // is logged here and the method returns null.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }

            return null;
        }
        #endregion
        #region Save
        /// <summary>
        /// Does nothing unless ChangesMade is set. Writes every column except crdate in one UPDATE
        /// addressed by OriginalId and sets tstamp to NOW(), so the next Sync sees the local row as
        /// newer than the remote one and pushes it.
        /// </summary>
        public void Save() {
            if (ChangesMade) {
                // Save locally
                using (var Connection = Manager.NewConnection) {
                    if (Connection != null) {
                        using (MySqlCommand Query = new MySqlCommand("UPDATE `carts` SET `guid`=@id,`tstamp`=NOW(),`invoice_guid`=@invoice,`customer_guid`=@customer,`customer_string`=@customer_string,`user_guid`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`number`=@number,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`storno`=@storno,`storno_user`=@storno_user,`paid`=@paid,`reference`=@reference, `kennzeichen`=@kennzeichen, `bon`=@bon, `lieferschein`=@lieferschein, `discount`=@discount, `lieferschein_a4_pdf`=@lieferschein_a4_pdf, `lieferschein_a4_html`=@lieferschein_a4_html, `lieferschein_bon_html`=@lieferschein_bon_html, `lieferschein_xml`=@lieferschein_xml, `mixed`=@mixed, `sum`=@sum WHERE guid = @oid", Connection)) {
                            // Guid.Empty becomes null through the conditional, and a null Guid?
                            // becomes null through ?. ; either way the parameter is sent as SQL
                            // NULL.
                            Query.Parameters.AddWithValue("@invoice", Invoice == Guid.Empty ? null : Invoice?.ToByteArray());
                            Query.Parameters.AddWithValue("@customer", CustomerId == Guid.Empty ? null : CustomerId?.ToByteArray());
                            Query.Parameters.AddWithValue("@customer_string", CustomerString);
                            Query.Parameters.AddWithValue("@user", UserId == Guid.Empty ? null : UserId?.ToByteArray());
                            Query.Parameters.AddWithValue("@user_string", UserString);
                            Query.Parameters.AddWithValue("@payment", Payment);
                            // A null TerminalId is passed as a null parameter value.
                            Query.Parameters.AddWithValue("@terminal", TerminalId);
                            Query.Parameters.AddWithValue("@terminal_string", TerminalString);
                            Query.Parameters.AddWithValue("@number", Number);
                            Query.Parameters.AddWithValue("@number_formatted", NumberFormatted);
                            Query.Parameters.AddWithValue("@number_offset", NumberOffset);
                            // Bools go to the database as 1 or 0, matching what ParseFromResult
                            // reads back with GetByte.
                            Query.Parameters.AddWithValue("@storno", Storno ? 1 : 0);
                            Query.Parameters.AddWithValue("@storno_user", StornoUser);
                            Query.Parameters.AddWithValue("@paid", Paid ? 1 : 0);
                            Query.Parameters.AddWithValue("@reference", Reference);
                            Query.Parameters.AddWithValue("@kennzeichen", Kennzeichen);
                            Query.Parameters.AddWithValue("@bon", Bon);
                            Query.Parameters.AddWithValue("@lieferschein", Lieferschein);
                            Query.Parameters.AddWithValue("@lieferschein_a4_pdf", LieferscheinA4PdfGuid == Guid.Empty ? null : LieferscheinA4PdfGuid.ToByteArray());
                            Query.Parameters.AddWithValue("@lieferschein_a4_html", LieferscheinA4HtmlGuid == Guid.Empty ? null : LieferscheinA4HtmlGuid.ToByteArray());
                            Query.Parameters.AddWithValue("@lieferschein_bon_html", LieferscheinBonHtmlGuid == Guid.Empty ? null : LieferscheinBonHtmlGuid.ToByteArray());
                            Query.Parameters.AddWithValue("@lieferschein_xml", LieferscheinXmlGuid == Guid.Empty ? null : LieferscheinXmlGuid.ToByteArray());
                            Query.Parameters.AddWithValue("@mixed", (UInt32)Mixed);
                            Query.Parameters.AddWithValue("@sum", Sum);
                            Query.Parameters.AddWithValue("@discount", Discount);

                            // @oid addresses the row as it is currently stored, while @id sets the
                            // guid column; the two differ only when Id was changed after loading.
                            Query.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());
                            Query.Parameters.AddWithValue("@id", Id?.ToByteArray());

                            Manager.DatabaseQuery(this, Query);

                            Query.Prepare();
                            try {
                                Query.ExecuteNonQuery();

                                // After the row has moved to a new guid, the cache entry moves
                                // with it, and OriginalId catches up so the next Save addresses
                                // the new guid.
                                if (OriginalId != Id) {
                                    Warenkorb.Cache.Remove((Guid)OriginalId);
                                    Warenkorb.Cache.Add((Guid)Id, this);
                                    OriginalId = Id;
                                }

                                // ChangesMade is cleared only after the write succeeds, so a
                                // failed Save leaves the flag set and a later Save tries again.
                                ChangesMade = false;
                            } catch (Exception e) {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    // Returns the connection to Manager whether or not a query ran.
                    Manager.Release(Connection);
                }
            } // if ( ChangesMade )
        } // Save()
        #endregion
        #region Delete
        /// <summary>
        /// Deletes in two stages. The remote row is first marked deleted = 1 with a fixed tstamp
        /// literal rather than removed, so that Sync on every terminal can find it and delete its
        /// local copy. Only after the remote update succeeds is the local row removed, the cache
        /// entry dropped and the object marked deleted and disposed.
        /// </summary>
        public void Delete() {
            bool remoteDone = false;
            using (var RemoteConnection = Valnezo.RemoteDatabase.Manager.NewConnection) {
                if (RemoteConnection != null) {
                    // Soft delete on the remote side: the row stays with deleted = 1, which Sync
                    // reads to remove local copies elsewhere.
                    using (var RemoteQuery = new MySqlCommand("UPDATE `carts` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", RemoteConnection)) {
                        RemoteQuery.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());

                        Manager.DatabaseQuery(this, RemoteQuery);

                        RemoteQuery.Prepare();
                        try {
                            RemoteQuery.ExecuteNonQuery();
                            remoteDone = true;
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(RemoteConnection);
            }
            // When the remote update failed or no remote connection was available, the local row,
            // cache entry and object are left untouched, so the cart stays usable and Delete can
            // be called again.
            if (!remoteDone) {
                return;
            }
            using (var LocalConnection = Manager.NewConnection) {
                if (LocalConnection != null) {
                    using (var LocalQuery = new MySqlCommand("DELETE FROM `carts` WHERE guid = @oid", LocalConnection)) {
                        LocalQuery.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());

                        Manager.DatabaseQuery(this, LocalQuery);

                        LocalQuery.Prepare();
                        try {
                            LocalQuery.ExecuteNonQuery();
                            // Removes the cache entry so ById no longer returns this object.
                            if (Warenkorb.Cache.ContainsKey((Guid)OriginalId)) {
                                Warenkorb.Cache.Remove((Guid)OriginalId);
                            }
                            // Deleted is set before Dispose, and Dispose restores the flag after
                            // its reset, so the object stays marked deleted and any later setter
                            // call throws RecordDeletedException.
                            Deleted = true;
                            Dispose();
                        } catch (Exception e) {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(LocalConnection);
            }
        }
        #endregion
        #region Reload
        /// <summary>
        /// Calls ById with forceReload, and ParseFromResult overwrites the cached instance for
        /// OriginalId in place; for an object that came from the cache this refreshes the object
        /// itself. The return value is not needed for that and is discarded.
        /// </summary>
        public void Reload() {
            if (OriginalId.HasValue) {
                Warenkorb.ById((Guid)OriginalId, true);
            }
        }
        #endregion
        #region Sync
        /// <summary>
        /// Re-entrance guard for Sync; while it is true further Sync calls return at once.
        /// </summary>
        public static bool Syncing = false;
        /// <summary>
        /// Reconciles the local and remote `carts` tables. Rows marked deleted remotely are removed
        /// locally and evicted from the cache, guid and tstamp lists of both sides are compared,
        /// rows newer or only present remotely are copied into the local table, and rows newer or
        /// only present locally are copied to the remote table. The outcome is recorded in
        /// Global.SyncResult.
        /// </summary>
        public static void Sync() {
            // Skips the run when this table is already syncing or Manager has paused syncing.
            if (Syncing || Valnezo.LocalDatabase.Manager.PauseSync) return;
            // Both the shared Manager flag and this table's flag are set, and both are reset at
            // the end whether the run succeeded or failed.
            Valnezo.LocalDatabase.Manager.Syncing = Warenkorb.Syncing = true;

            // Shows the progress step with a total of 0 before the number of rows to copy is
            // known.
            Global.ProgressForm.ProgressCallback("Warenkorb sync", 0, 0, false);

            try {
                // Load all id's and timestamps of both, local and remote database
                using (var LocalConnection = Valnezo.LocalDatabase.Manager.NewConnection) {
                    using (var RemoteConnection = Valnezo.RemoteDatabase.Manager.NewConnection) {
                        // guid to tstamp for each side; compared entry by entry below to choose a
                        // direction per row.
                        var localIdsDates = new Dictionary<Guid, DateTime>();
                        var remoteIdsDates = new Dictionary<Guid, DateTime>();

                        // Parameter name to guid bytes for rows present on only one side; these
                        // later decide between INSERT and UPDATE.
                        var localNew = new Dictionary<string, byte[]>();
                        var remoteNew = new Dictionary<string, byte[]>();

                        // remoteToServer collects guids whose local tstamp is newer and which are
                        // pushed to remote; serverToRemote collects guids whose remote tstamp is
                        // newer and which are pulled into the local table.
                        var remoteToServer = new List<Guid>();
                        var serverToRemote = new List<Guid>();

                        // Rows holds every guid to pull from remote, keyed by generated parameter
                        // names @id1, @id2 and so on.
                        var Rows = new Dictionary<string, byte[]>();

                        // updateRows holds every guid to push from local to remote, with the same
                        // naming scheme.
                        var updateRows = new Dictionary<string, byte[]>();

                        // Guids of remote rows marked deleted, which are removed from the local
                        // table before the comparison.
                        var deletedRows = new Dictionary<string, byte[]>();
                        using (var RemoteQuery = new MySqlCommand("SELECT `guid` FROM `carts` WHERE deleted = 1", RemoteConnection)) {
                            // Timeouts are set to int.MaxValue on the sync queries so that large
                            // tables are not cut off by the default command timeout.
                            RemoteQuery.CommandTimeout = int.MaxValue;
                            using (var Result = RemoteQuery.ExecuteReader()) {
                                var rowCount2 = 0;
                                while (Result.Read()) {
                                    rowCount2++;
                                    var g = new byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, g, 0, 16);
                                    deletedRows.Add("@id" + rowCount2.ToString(), g);
                                }
                                Result.Close();
                            }
                        }

                        // Delete rows locally that are marked as deleted on remote
                        if (deletedRows.Count > 0) {
                            // One DELETE with an IN list of numbered parameters removes every
                            // locally stored copy of a remotely deleted row; guids not present
                            // locally simply match nothing.
                            using (var LocalDeleteDeletedQuery = new MySqlCommand("DELETE FROM `carts` WHERE guid IN (" + String.Join(",", deletedRows.Keys.Select(x => x)) + ")", LocalConnection)) {
                                LocalDeleteDeletedQuery.CommandTimeout = int.MaxValue;
                                foreach (var Condition in deletedRows) {
                                    LocalDeleteDeletedQuery.Parameters.AddWithValue(Condition.Key, Condition.Value);
                                }

                                Valnezo.LocalDatabase.Manager.DatabaseQuery(null, LocalDeleteDeletedQuery);

                                LocalDeleteDeletedQuery.Prepare();

                                LocalDeleteDeletedQuery.ExecuteNonQuery();
                                // Evicting under the cache lock keeps ParseFromResult from adding
                                // an entry at the same moment; without the eviction ById would
                                // keep returning the deleted cart from memory.
                                lock (Cache) {
                                    foreach (var deletedId in deletedRows.Values) {
                                        Cache.Remove(new Guid(deletedId));
                                    }
                                }
                            }
                        }

                        // Reads every local guid and tstamp; the local table has no deleted filter
                        // because Delete removes local rows outright.
                        using (var LocalQuery = new MySqlCommand("SELECT `guid`, `tstamp` FROM `carts`", LocalConnection)) {
                            LocalQuery.CommandTimeout = int.MaxValue;
                            using (var Result = LocalQuery.ExecuteReader()) {
                                while (Result.Read()) {
                                    var x = new byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, x, 0, 16);
                                    var id = new Guid(x);
                                    // Dictionary.Add throws on a duplicate guid, which ends up in
                                    // the outer catch and fails the whole sync.
                                    localIdsDates.Add(id, Result.GetDateTime("tstamp"));
                                }
                                Result.Close();
                            }
                        }

                        // Only remote rows not marked deleted take part in the comparison.
                        using (var RemoteQuery = new MySqlCommand("SELECT `guid`, `tstamp` FROM `carts` WHERE deleted = 0", RemoteConnection)) {
                            RemoteQuery.CommandTimeout = int.MaxValue;
                            using (var Result = RemoteQuery.ExecuteReader()) {
                                while (Result.Read()) {
                                    var x = new byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, x, 0, 16);
                                    var id = new Guid(x);
                                    remoteIdsDates.Add(id, Result.GetDateTime("tstamp"));
                                }
                                Result.Close();
                            }
                        }

                        // Find local-only entries and entries more up to date on either side
                        var rowCount = 0;
                        // Local-only guids become inserts on remote. For shared guids the newer
                        // tstamp wins: local 10:05 against remote 10:00 goes to remoteToServer,
                        // and the reverse goes to serverToRemote. Equal timestamps are left alone.
                        foreach (var Entry in localIdsDates.Keys) {
                            if (!remoteIdsDates.ContainsKey(Entry)) {
                                rowCount++;
                                localNew.Add("@id" + rowCount.ToString(), Entry.ToByteArray());
                            } else if (remoteIdsDates[Entry] < localIdsDates[Entry]) {
                                remoteToServer.Add(Entry);
                            } else if (remoteIdsDates[Entry] > localIdsDates[Entry]) {
                                serverToRemote.Add(Entry);
                            }
                        }
                        // Find remote-only entries
                        rowCount = 0;
                        // Remote-only guids become inserts into the local table.
                        foreach (var Entry in remoteIdsDates.Keys) {
                            if (!localIdsDates.ContainsKey(Entry)) {
                                rowCount++;
                                remoteNew.Add("@id" + rowCount.ToString(), Entry.ToByteArray());
                            }
                        }

                        // RemoteNew + ServerToRemote -> AddToLocal
                        rowCount = 0;
                        // Numbering continues across both loops, so two remote-only rows and one
                        // newer remote row become @id1, @id2 and @id3 in Rows.
                        foreach (var Entry in remoteNew) {
                            rowCount++;
                            var newIds = Entry.Value;
                            var key = "@id" + rowCount.ToString();
                            Rows.Add(key, newIds);
                        }
                        foreach (var Entry in serverToRemote) {
                            rowCount++;
                            Rows.Add("@id" + rowCount.ToString(), Entry.ToByteArray());
                        }

                        // LocalNew + RemoteToServer -> UpdateRemote
                        rowCount = 0;
                        // The same continuous numbering builds updateRows from the local-only rows
                        // followed by the rows that are newer locally.
                        foreach (var Entry in localNew) {
                            rowCount++;
                            updateRows.Add("@id" + rowCount.ToString(), Entry.Value);
                        }
                        foreach (var Entry in remoteToServer) {
                            rowCount++;
                            updateRows.Add("@id" + rowCount.ToString(), Entry.ToByteArray());
                        }

                        // Each row copied in either direction raises the progress count by one, so
                        // the total is the sum of both lists.
                        var updateProgressTotal = (UInt32)(Rows.Count + updateRows.Count);
                        UInt32 currentProgress = 0;

                        Global.ProgressForm.ProgressCallback("Warenkorb sync", updateProgressTotal, currentProgress, false);

                        // import from remote or update local from remote
                        if (Rows.Count > 0) {
                            // Fetches the full remote rows for every guid to pull, with all guids
                            // in one IN query.
                            using (var RemoteQuery = new MySqlCommand("SELECT `carts`.* FROM `carts` WHERE guid IN (" + String.Join(",", Rows.Keys.Select(x => x)) + ")", RemoteConnection)) {
                                RemoteQuery.CommandTimeout = int.MaxValue;
                                foreach (var Condition in Rows) {
                                    RemoteQuery.Parameters.AddWithValue(Condition.Key, Condition.Value);
                                }
                                Valnezo.LocalDatabase.Manager.DatabaseQuery(null, RemoteQuery);
                                using (var QueryResult = RemoteQuery.ExecuteReader()) {
                                    while (QueryResult.Read()) {
                                        var x = new byte[16];
                                        QueryResult.GetBytes(QueryResult.GetOrdinal("guid"), 0, x, 0, 16);
                                        var id = new Guid(x);

                                        var isNew = false;
                                        // A row is inserted when its guid matches one of the
                                        // remote-only values and updated otherwise; the match is a
                                        // linear scan over remoteNew for every row read.
                                        foreach (var g in remoteNew.Values) {
                                            if (ByteArrayCompare(x, g)) {
                                                isNew = true;
                                                break;
                                            }
                                        }
                                        // Both forms copy the remote tstamp instead of using
                                        // NOW(), so afterwards both sides hold the same timestamp
                                        // and the next sync treats the row as unchanged.
                                        using (var LocalQuery = new MySqlCommand(isNew ? "INSERT INTO `carts` SET `tstamp`=@tstamp,`invoice_guid`=@invoice,`crdate`=@crdate,`customer_guid`=@customer,`customer_string`=@customer_string,`user_guid`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`number`=@number,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`storno`=@storno,`storno_user`=@storno_user,`paid`=@paid,`reference`=@reference, `kennzeichen`=@kennzeichen, `bon`=@bon, `lieferschein`=@lieferschein, `lieferschein_a4_pdf`=@lieferschein_a4_pdf, `lieferschein_a4_html`=@lieferschein_a4_html, `lieferschein_bon_html`=@lieferschein_bon_html, `lieferschein_xml`=@lieferschein_xml, `discount`=@discount, `mixed`=@mixed, `sum`=@sum, guid = @guid" : "UPDATE `carts` SET `tstamp`=@tstamp,`invoice_guid`=@invoice,`crdate`=@crdate,`customer_guid`=@customer,`customer_string`=@customer_string,`user_guid`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`number`=@number,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`storno`=@storno,`storno_user`=@storno_user,`paid`=@paid,`reference`=@reference, `kennzeichen`=@kennzeichen, `bon`=@bon, `lieferschein`=@lieferschein, `lieferschein_a4_pdf`=@lieferschein_a4_pdf, `lieferschein_a4_html`=@lieferschein_a4_html, `lieferschein_bon_html`=@lieferschein_bon_html, `lieferschein_xml`=@lieferschein_xml, `discount`=@discount, `mixed`=@mixed, `sum`=@sum WHERE guid = @guid", LocalConnection)) {
                                            currentProgress++;
                                            Global.ProgressForm.ProgressCallback("Warenkorb sync", updateProgressTotal, currentProgress, false);

                                            LocalQuery.Parameters.AddWithValue("@guid", x);
                                            LocalQuery.Parameters.AddWithValue("@tstamp", QueryResult.GetDateTime("tstamp"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("invoice_guid"))) {
                                                // NULL guid columns on the remote side are passed as
                                                // null parameters, so they stay NULL locally.
                                                LocalQuery.Parameters.AddWithValue("@invoice", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("invoice_guid"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@invoice", g);
                                            }
                                            LocalQuery.Parameters.AddWithValue("@crdate", QueryResult.GetDateTime("crdate"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("customer_guid"))) {
                                                LocalQuery.Parameters.AddWithValue("@customer", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("customer_guid"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@customer", g);
                                            }
                                            LocalQuery.Parameters.AddWithValue("@customer_string", QueryResult.GetString("customer_string"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("user_guid"))) {
                                                LocalQuery.Parameters.AddWithValue("@user", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("user_guid"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@user", g);
                                            }
                                            LocalQuery.Parameters.AddWithValue("@user_string", QueryResult.GetString("user_string"));
                                            LocalQuery.Parameters.AddWithValue("@payment", QueryResult.GetString("payment"));
                                            // Terminal is read as UInt32 here, while
                                            // ParseFromResult reads it as UInt16.
                                            LocalQuery.Parameters.AddWithValue("@terminal", QueryResult.GetUInt32("terminal"));
                                            LocalQuery.Parameters.AddWithValue("@terminal_string", QueryResult.GetString("terminal_string"));
                                            LocalQuery.Parameters.AddWithValue("@number", QueryResult.GetUInt64("number"));
                                            LocalQuery.Parameters.AddWithValue("@number_formatted", QueryResult.GetString("number_formatted"));
                                            LocalQuery.Parameters.AddWithValue("@number_offset", QueryResult.GetUInt32("number_offset"));
                                            // storno and paid are copied as their stored integer
                                            // values, not converted to booleans.
                                            LocalQuery.Parameters.AddWithValue("@storno", QueryResult.GetUInt16("storno"));
                                            LocalQuery.Parameters.AddWithValue("@storno_user", QueryResult.GetString("storno_user"));
                                            LocalQuery.Parameters.AddWithValue("@paid", QueryResult.GetUInt16("paid"));
                                            LocalQuery.Parameters.AddWithValue("@reference", QueryResult.GetString("reference"));
                                            LocalQuery.Parameters.AddWithValue("@kennzeichen", QueryResult.GetString("kennzeichen"));
                                            LocalQuery.Parameters.AddWithValue("@bon", QueryResult.GetString("bon"));
                                            LocalQuery.Parameters.AddWithValue("@lieferschein", QueryResult.GetString("lieferschein"));
                                            LocalQuery.Parameters.AddWithValue("@sum", QueryResult.GetDecimal("sum"));
                                            LocalQuery.Parameters.AddWithValue("@discount", QueryResult.GetDecimal("discount"));

                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_a4_pdf"))) {
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_a4_pdf", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_a4_pdf"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_a4_pdf", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_a4_html"))) {
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_a4_html", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_a4_html"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_a4_html", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_bon_html"))) {
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_bon_html", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_bon_html"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_bon_html", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_xml"))) {
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_xml", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_xml"), 0, g, 0, 16);
                                                LocalQuery.Parameters.AddWithValue("@lieferschein_xml", g);
                                            }
                                            LocalQuery.Parameters.AddWithValue("@mixed", QueryResult.GetUInt32("mixed"));

                                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, LocalQuery);
                                            LocalQuery.Prepare();
                                            LocalQuery.ExecuteNonQuery();
                                            // Reloads the row through ById with forceReload, so an
                                            // already cached instance takes on the imported values
                                            // and later lookups see them.
                                            Warenkorb.ById(id, true);
                                        }
                                    }
                                    QueryResult.Close();
                                }
                            }
                        }

                        // has to update on remote
                        if (updateRows.Count > 0) {
                            // Push phase: fetches the full local rows for every guid in
                            // updateRows.
                            using (var LocalQuery = new MySqlCommand("SELECT `carts`.* FROM `carts` WHERE guid IN (" + String.Join(",", updateRows.Keys.Select(x => x.ToString())) + ")", LocalConnection)) {
                                LocalQuery.CommandTimeout = int.MaxValue;
                                foreach (var Condition in updateRows) {
                                    LocalQuery.Parameters.AddWithValue(Condition.Key, Condition.Value);
                                }
                                Valnezo.LocalDatabase.Manager.DatabaseQuery(null, LocalQuery);
                                LocalQuery.Prepare();
                                using (var QueryResult = LocalQuery.ExecuteReader()) {
                                    while (QueryResult.Read()) {
                                        var x = new byte[16];
                                        QueryResult.GetBytes(QueryResult.GetOrdinal("guid"), 0, x, 0, 16);
                                        var id = new Guid(x);

                                        var isNew = false;
                                        // Local-only guids become INSERTs on remote and the others
                                        // UPDATEs, by the same linear match as the pull phase.
                                        foreach (var g in localNew.Values) {
                                            if (ByteArrayCompare(x, g)) {
                                                isNew = true;
                                                break;
                                            }
                                        }
                                        // The INSERT also records created_by and created_on, and
                                        // the UPDATE records changed_by and changed_on, both with
                                        // this machine's name; tstamp is copied from the local row
                                        // so the two sides match afterwards.
                                        using (var RemoteQuery = new MySqlCommand(isNew ? "INSERT INTO `carts` SET `tstamp`=@tstamp," +
                                            "`invoice_guid`=@invoice," +
                                            "`crdate`=@crdate," +
                                            "`customer_guid`=@customer," +
                                            "`customer_string`=@customer_string," +
                                            "`user_guid`=@user," +
                                            "`user_string`=@user_string," +
                                            "`payment`=@payment," +
                                            "`terminal`=@terminal," +
                                            "`terminal_string`=@terminal_string," +
                                            "`number`=@number," +
                                            "`number_formatted`=@number_formatted," +
                                            "`number_offset`=@number_offset," +
                                            "`storno`=@storno," +
                                            "`storno_user`=@storno_user," +
                                            "`paid`=@paid," +
                                            "`reference`=@reference," +
                                            "`kennzeichen`=@kennzeichen," +
                                            "`bon`=@bon," +
                                            "`lieferschein`=@lieferschein," +
                                            "`lieferschein_a4_pdf`=@lieferschein_a4_pdf," +
                                            "`lieferschein_a4_html`=@lieferschein_a4_html," +
                                            "`lieferschein_bon_html`=@lieferschein_bon_html," +
                                            "`lieferschein_xml`=@lieferschein_xml," +
                                            "`discount`=@discount," +
                                            "`mixed`=@mixed," +
                                            "`sum`=@sum," +
                                            "`created_by`=@machine," +
                                            "`created_on`=NOW()," +
                                            "guid = @guid"
                                            : "UPDATE `carts` SET `tstamp`=@tstamp," +
                                            "`invoice_guid`=@invoice," +
                                            "`crdate`=@crdate," +
                                            "`customer_guid`=@customer," +
                                            "`customer_string`=@customer_string," +
                                            "`user_guid`=@user," +
                                            "`user_string`=@user_string," +
                                            "`payment`=@payment," +
                                            "`terminal`=@terminal," +
                                            "`terminal_string`=@terminal_string," +
                                            "`number`=@number," +
                                            "`number_formatted`=@number_formatted," +
                                            "`number_offset`=@number_offset," +
                                            "`storno`=@storno," +
                                            "`storno_user`=@storno_user," +
                                            "`paid`=@paid," +
                                            "`reference`=@reference," +
                                            "`kennzeichen`=@kennzeichen," +
                                            "`bon`=@bon," +
                                            "`lieferschein`=@lieferschein," +
                                            "`lieferschein_a4_pdf`=@lieferschein_a4_pdf," +
                                            "`lieferschein_a4_html`=@lieferschein_a4_html," +
                                            "`lieferschein_bon_html`=@lieferschein_bon_html," +
                                            "`lieferschein_xml`=@lieferschein_xml," +
                                            "`discount`=@discount," +
                                            "`mixed`=@mixed," +
                                            "`changed_by`=@machine," +
                                            "`changed_on`=NOW()," +
                                            "`sum`=@sum" +
                                            " WHERE guid = @guid", RemoteConnection)) {
                                            currentProgress++;
                                            Global.ProgressForm.ProgressCallback("Warenkorb sync", updateProgressTotal, currentProgress, false);

                                            // The machine name fills @machine in both forms of the
                                            // statement.
                                            RemoteQuery.Parameters.AddWithValue("@machine", System.Environment.MachineName);
                                            RemoteQuery.Parameters.AddWithValue("@tstamp", QueryResult.GetDateTime("tstamp"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("invoice_guid"))) {
                                                RemoteQuery.Parameters.AddWithValue("@invoice", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("invoice_guid"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@invoice", g);
                                            }
                                            RemoteQuery.Parameters.AddWithValue("@guid", x);
                                            RemoteQuery.Parameters.AddWithValue("@crdate", QueryResult.GetDateTime("crdate"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("customer_guid"))) {
                                                RemoteQuery.Parameters.AddWithValue("@customer", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("customer_guid"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@customer", g);
                                            }
                                            RemoteQuery.Parameters.AddWithValue("@customer_string", QueryResult.GetString("customer_string"));
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("user_guid"))) {
                                                RemoteQuery.Parameters.AddWithValue("@user", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("user_guid"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@user", g);
                                            }
                                            RemoteQuery.Parameters.AddWithValue("@user_string", QueryResult.GetString("user_string"));
                                            RemoteQuery.Parameters.AddWithValue("@payment", QueryResult.GetString("payment"));
                                            RemoteQuery.Parameters.AddWithValue("@terminal", QueryResult.GetUInt32("terminal"));
                                            RemoteQuery.Parameters.AddWithValue("@terminal_string", QueryResult.GetString("terminal_string"));
                                            RemoteQuery.Parameters.AddWithValue("@number", QueryResult.GetUInt64("number"));
                                            RemoteQuery.Parameters.AddWithValue("@number_formatted", QueryResult.GetString("number_formatted"));
                                            RemoteQuery.Parameters.AddWithValue("@number_offset", QueryResult.GetUInt32("number_offset"));
                                            RemoteQuery.Parameters.AddWithValue("@storno", QueryResult.GetUInt16("storno"));
                                            RemoteQuery.Parameters.AddWithValue("@storno_user", QueryResult.GetString("storno_user"));
                                            RemoteQuery.Parameters.AddWithValue("@paid", QueryResult.GetUInt16("paid"));
                                            RemoteQuery.Parameters.AddWithValue("@reference", QueryResult.GetString("reference"));
                                            RemoteQuery.Parameters.AddWithValue("@kennzeichen", QueryResult.GetString("kennzeichen"));
                                            RemoteQuery.Parameters.AddWithValue("@bon", QueryResult.GetString("bon"));
                                            RemoteQuery.Parameters.AddWithValue("@lieferschein", QueryResult.GetString("lieferschein"));
                                            RemoteQuery.Parameters.AddWithValue("@sum", QueryResult.GetDecimal("sum"));
                                            RemoteQuery.Parameters.AddWithValue("@discount", QueryResult.GetDecimal("discount"));

                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_a4_pdf"))) {
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_a4_pdf", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_a4_pdf"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_a4_pdf", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_a4_html"))) {
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_a4_html", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_a4_html"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_a4_html", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_bon_html"))) {
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_bon_html", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_bon_html"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_bon_html", g);
                                            }
                                            if (QueryResult.IsDBNull(QueryResult.GetOrdinal("lieferschein_xml"))) {
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_xml", null);
                                            } else {
                                                var g = new byte[16];
                                                QueryResult.GetBytes(QueryResult.GetOrdinal("lieferschein_xml"), 0, g, 0, 16);
                                                RemoteQuery.Parameters.AddWithValue("@lieferschein_xml", g);
                                            }
                                            RemoteQuery.Parameters.AddWithValue("@mixed", QueryResult.GetUInt32("mixed"));

                                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, RemoteQuery);
                                            RemoteQuery.Prepare();
                                            // No cache refresh is needed after a push, because the
                                            // local row and any cached instance already hold these
                                            // values.
                                            RemoteQuery.ExecuteNonQuery();
                                        }
                                    }
                                    QueryResult.Close();
                                }
                            }
                        }
                    }
                }

                // Reached only when every step finished without an exception.
                Global.SyncResult.Warenkorb = true;
                Global.SyncResult.WarenkorbMessage = "";
            } catch (Exception e) {
                Global.SyncResult.Warenkorb = false;
                Global.SyncResult.WarenkorbMessage = e.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Warenkorb:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }

            // Runs on both paths because the catch does not rethrow, so a failed sync does not
            // leave the guards set.
            Valnezo.LocalDatabase.Manager.Syncing = Warenkorb.Syncing = false;
        }
        #endregion
        #region Sync Helpers
        /// <summary>
        /// Generates random guids until one is not present in the local `carts` table. Only the
        /// local table is checked.
        /// </summary>
        public static Guid FreeGuid {
            get {
                var ret = default(Guid);
                using (var Connection = Manager.NewConnection) {
                    while (true) {
                        ret = Guid.NewGuid();

                        using (var CheckQuery = new MySqlCommand("SELECT COUNT(*) FROM `carts` WHERE `guid` = @guid", Connection)) {
                            CheckQuery.Parameters.AddWithValue("@guid", ret.ToByteArray());
                            CheckQuery.Prepare();
                            Manager.DatabaseQuery(null, CheckQuery);
                            // COUNT(*) comes back as a long; a count of 0 means the guid is free
                            // and ends the loop.
                            if ((long)CheckQuery.ExecuteScalar() == 0) break;
                        }
                    }
                }
                return ret;
            }
        }
        #endregion
        #region Create by Posten
        /// <summary>
        /// Set by each successful Create to the cart it loaded back; it is shared by all callers.
        /// </summary>
        public static Warenkorb LastInserted { get; private set; } = null;
        /// <summary>
        /// Inserts a new unpaid, not cancelled cart for the optional customer and the current user
        /// and terminal, then loads it through ById. Any exception shows a Retry/Cancel box; Retry
        /// runs the whole insert again with a new guid and new numbers, and Cancel makes the method
        /// return null.
        /// </summary>
        public static Warenkorb Create(Guid? Customer, string Payment, string Referenz, decimal Sum) {
            bool done = false;
            bool forceExit = false;

            do {
                try {
                    using (var Connection = Manager.NewConnection) {
                        if (Connection != null) {
                            // invoice_guid, storno, storno_user and paid are fixed in the SQL
                            // text, so a new cart always starts without invoice, not cancelled and
                            // unpaid.
                            using (MySqlCommand Query = new MySqlCommand("INSERT INTO `carts` SET `tstamp`=NOW(),`invoice_guid`=NULL,`crdate`=NOW(),`customer_guid`=@customer,`customer_string`=@customer_string,`user_guid`=@user,`user_string`=@user_string,`payment`=@payment,`terminal`=@terminal,`terminal_string`=@terminal_string,`number`=@number,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`storno`=0,`storno_user`='',`paid`=0,`reference`=@reference,`discount`=@discount, `sum`=@sum, `guid` = @guid", Connection)) {
                                Guid guid = FreeGuid;
                                Query.Parameters.AddWithValue("@guid", guid.ToByteArray());
                                // A null customer gives a NULL customer_guid.
                                Query.Parameters.AddWithValue("@customer", Customer != null ? ((Guid)Customer).ToByteArray() : null);
                                // When Customer is set but k ends up null, the member accesses in
                                // the customer text throw and the retry dialog appears.
                                Kunde k = Customer != null ? Kunde.NachId((Guid)Customer) : null;
                                Query.Parameters.AddWithValue("@customer_string", Customer != null ? $"KN: {k.Number}\r\n{k.FirstName} {k.LastName}\r\nE-Mail: {k.EMail}\r\n{k.Adress.Line1}\r\n{k.Adress.Line2}\r\n{k.ZipCode} {k.City}\r\n{k.Country}" : "");
                                // Id.Value and Name need a logged-in user; without one the
                                // exception goes to the retry dialog.
                                Query.Parameters.AddWithValue("@user", Global.CurrentUser.Id.Value.ToByteArray());
                                Query.Parameters.AddWithValue("@user_string", Global.CurrentUser.Name);
                                Query.Parameters.AddWithValue("@payment", Payment);
                                Query.Parameters.AddWithValue("@terminal", Configuration.Terminal.terminalId);
                                Query.Parameters.AddWithValue("@terminal_string", Configuration.Terminal.terminalName);
                                // Highest stored number or the terminal offset, whichever is
                                // larger, plus one: with a maximum of 41 and offset 30 this gives
                                // 42; with an empty table and offset 30 it gives 31.
                                var offsetNumber = Warenkorb.NächsteBestellnummer;
                                Query.Parameters.AddWithValue("@number", offsetNumber);
                                // Offset and formatted text come from NumberGenerator, separately
                                // from the sequential number above.
                                var properNumber = NumberGenerator.GenerateNewDelivery();
                                Query.Parameters.AddWithValue("@number_offset", properNumber.Offset);
                                Query.Parameters.AddWithValue("@number_formatted", properNumber.Formatted);
                                Query.Parameters.AddWithValue("@reference", Referenz);
                                // Carts without a customer get discount 0.
                                Query.Parameters.AddWithValue("@discount", k == null ? 0 : k.Discount);
                                Query.Parameters.AddWithValue("@sum", Sum);
                                Query.Prepare();
                                Manager.DatabaseQuery(null, Query);
                                Query.ExecuteNonQuery();

                                // Loading through ById also puts the new cart into the cache. If
                                // that load fails, ById returns null and Create returns null, even
                                // though the row was inserted.
                                LastInserted = Warenkorb.ById(guid);

                                done = true;
                            }
                        } else {
                            // A missing connection is turned into an exception so that it reaches
                            // the same retry dialog as query errors.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(Connection);
                    }
                } catch {
                    // The box is owned by the current form when there is one. Only Cancel ends the
                    // loop; Retry leaves forceExit false and the do-while runs again.
                    forceExit = (Global.CurrentForm == null
                        ? MessageBox.Show("Fehler beim anlegen des Warenkorbes.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation)
                        : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Warenkorbes.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation)) == DialogResult.Cancel;
                }
            } while ( !done && !forceExit);

            if (forceExit) {
                return null;
            }

            return Warenkorb.LastInserted;
        }

        /// <summary>
        /// Returns the highest stored order number, or the terminal offset when that is higher. A
        /// maximum of 120 with offset 100 gives 120, an empty table gives the offset, and no
        /// connection gives 0.
        /// </summary>
        public static UInt64 HöchsteBestellnummer() {
            using (var Connection = Manager.NewConnection) {
                if (Connection != null) {
                    using (var Query = new MySqlCommand("SELECT MAX(number) FROM `carts`", Connection)) {
                        var res = Query.ExecuteScalar();

                        // MAX over an empty table yields NULL, which ExecuteScalar returns as
                        // DBNull.
                        if (res.GetType() == typeof(DBNull)) {
                            return Configuration.Terminal.orderNumberOffset;
                        } else {
                            return Math.Max((UInt64)res, Configuration.Terminal.orderNumberOffset);
                        }
                    }
                }
                Manager.Release(Connection);
            }

            return 0;
        }

        /// <summary>
        /// Next free order number: the larger of the stored maximum and the terminal offset, plus
        /// one. Unlike HöchsteBestellnummer, any failure is rethrown as an exception with the
        /// original message appended, and callers such as Create depend on that to reach their
        /// error handling.
        /// </summary>
        public static UInt64 NächsteBestellnummer {
            get {
                UInt64 ret = 0;
                try {
                    using (var Connection = Manager.NewConnection) {
                        using (MySqlCommand Query = new MySqlCommand("SELECT MAX(`number`) FROM `carts`", Connection)) {
                            Query.Prepare();
                            var res = Query.ExecuteScalar();
                            // For example, a stored maximum of 7 with offset 1000 gives 1000 here
                            // and 1001 after the increment below.
                            ret = (res is System.DBNull) ? Configuration.Terminal.orderNumberOffset : Math.Max((UInt64)res, Configuration.Terminal.orderNumberOffset);
                            ret++;
                        }
                        Manager.Release(Connection);
                    }
                } catch( Exception e ) {
                    // The inner message is appended to the new text, but the original exception is
                    // not attached as an inner exception.
                    throw new Exception("Konnte keine Verbindung zum lokalen Datenbankserver herstellen:\r\n\\n" + e.Message);
                }
                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Sets Paid in memory and writes paid = 1 with a fresh tstamp straight to the database, so
        /// Sync later sees the row as changed locally. Because Paid goes through its setter,
        /// ChangesMade is also set while tracking is on, and a later Save writes the whole row
        /// again.
        /// </summary>
        public bool AlsBezahltMarkieren() {
            this.Paid = true;
            try {
                using (var Connection = Manager.NewConnection) {
                    if (Connection != null) {
                        using (var Query = new MySqlCommand("UPDATE `carts` SET `paid` = 1, `tstamp` = NOW() WHERE guid = @id", Connection)) {
                            // Addresses the row through the current id field, not OriginalId.
                            Query.Parameters.AddWithValue("@id", this.id?.ToByteArray());
                            Manager.DatabaseQuery(null, Query);
                            Query.Prepare();
                            Query.ExecuteNonQuery();
                        }
                    }
                    Manager.Release(Connection);
                    // true means the using block finished without an exception; errors are logged
                    // and give false.
                    return true;
                }
            } catch (Exception e) {
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Warenkorb:AlsBezahltMarkieren", "Fehler beim Speichern", e, Log.Type.Warning);
            }
            return false;
        }

        /// <summary>
        /// Marks the cart as cancelled in memory and records who did it, then writes storno,
        /// storno_user and a fresh tstamp directly. Setting the properties first means a deleted
        /// record throws before any database work.
        /// </summary>
        public bool Stornieren() {
            this.Storno = true;
            // Falls back to the literal name "Administrator" when no user is logged in.
            this.StornoUser = Global.CurrentUser != null ? Global.CurrentUser.Name : "Administrator";
            try {
                using (var Connection = Manager.NewConnection) {
                    if (Connection != null) {
                        using (var Query = new MySqlCommand("UPDATE `carts` SET `storno` = @storno, `storno_user` = @storno_user, `tstamp` = NOW() WHERE guid = @id", Connection)) {
                            Query.Parameters.AddWithValue("@id", this.id?.ToByteArray());
                            Query.Parameters.AddWithValue("@storno", this.Storno ? 1 : 0);
                            Query.Parameters.AddWithValue("@storno_user", this.StornoUser);
                            Manager.DatabaseQuery(null, Query);
                            Query.Prepare();
                            Query.ExecuteNonQuery();
                        }
                    }
                    Manager.Release(Connection);
                    return true;
                }
            } catch (Exception e) {
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Warenkorb:Stornieren", "Fehler beim Speichern", e, Log.Type.Warning);
            }
            return false;
        }

        #region Konstanten
        /// <summary>
        /// Compile-time constants, both false; a const value is copied into any code that reads it
        /// when that code is compiled.
        /// </summary>
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;
        #endregion
    }
}
