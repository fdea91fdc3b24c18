/*
 * Invoice records in a local MySQL table named "invoices", kept as one shared object per Guid in a
 * static Cache and synced with a remote database of the same layout. The lookups (NachId,
 * NachNummer, NachKunde, Alle) run a SELECT and pass each row to ParseFromResult, which fills the
 * cached instance or creates and caches a new one. Property setters refuse changes once Deleted is
 * set and raise ChangesMade while TrackChanges is on, which Save checks before it writes an
 * UPDATE. Delete flags the row as deleted remotely first and removes it locally only after that
 * works. Sync compares tstamp values on both sides and copies the newer or missing rows each way.
 * Create, ErzeugeAusBestellung and ErzeugeStornoAusBestellung insert new rows with numbers from
 * NumberGenerator and retry after a dialog until they succeed or the user cancels.
 */
using static Valnezo.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance per invoice row; instances come from ParseFromResult and are shared through
    /// Cache, so every caller that asks for the same Guid gets the same object and sees each
    /// other's edits until they are saved or reloaded.
    /// </summary>
    public class Rechnung : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Table name put into every SQL statement of this class through interpolation; the create
        /// methods and NächsteRechnungsnummer spell "invoices" out instead, so a rename must touch
        /// those too.
        /// </summary>
        public const String TableName = "invoices";

        /// <summary>
        /// Maps each row Guid to its single in-memory record. Every read or write of it happens
        /// inside lock (Cache); the lock is re-entrant, so methods that hold it while calling
        /// ParseFromResult, which locks it again, do not block themselves.
        /// </summary>
        protected static Dictionary<Guid, Rechnung> Cache = new();

        /// <summary>
        /// Change tracking starts off so that ParseFromResult can fill a new record through its
        /// setters without marking it dirty; ParseFromResult turns tracking on when it is done.
        /// </summary>
        protected Rechnung()
        {
            TrackChanges = false;
        }

        /// <summary>
        /// The finalizer runs the shared reset with disposing false, which only touches this
        /// object's own fields.
        /// </summary>
        ~Rechnung()
        {
            Dispose(false);
        }

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Backing fields for the tracked properties below; ParseFromResult writes html, bon and
        /// the four document Guids directly, skipping the Deleted check and the change flag.
        /// </summary>
        Guid? id;
        Guid? customerId;
        String customerString;
        String customAdressField;
        String numberFormatted;
        uint numberOffset;
        decimal sum;
        String html, bon;

        /// <summary>
        /// Guids of linked Dokument records; Guid.Empty stands for "none", as read from a NULL
        /// column and written back as NULL by Save.
        /// </summary>
        Guid rechnungA4PdfGuid;
        Guid rechnungA4HtmlGuid;
        Guid rechnungBonHtmlGuid;
        Guid rechnungXmlGuid;

        private bool disposed = false;

        // Public implementation of Dispose pattern callable by consumers. 
        public void Dispose()
        {
            // Suppressing finalization after the explicit call keeps the finalizer from running
            // the reset a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Free any other managed objects here. 
            }

            // Deleted is lowered for the duration of the reset because the setters throw
            // RecordDeletedException while it is set, and then restored so a record that Delete
            // has just marked stays marked. The resets use the setters, so with TrackChanges on
            // they also raise ChangesMade.
            bool state = Deleted; Deleted = false;
            Id = null;
            OriginalId = null;
            CreateDate = null;

            CustomerId = null;
            CustomerString = Html = "";
            Sum = 0.0m;
            Deleted = state;
        }

        /// <summary>
        /// Every writable property follows the same pattern: writing to a deleted record throws
        /// RecordDeletedException, the value is stored, and ChangesMade is set only while
        /// TrackChanges is on, so loads done with tracking off leave the record clean.
        /// </summary>
        public Guid? Id
        {
            get { return id; }
            set { if (Deleted) throw new RecordDeletedException(); id = value; if (TrackChanges) ChangesMade = true; }
        }
        /// <summary>
        /// Set together with Id in ParseFromResult to the row's Guid and used as the key by Delete
        /// and Reload, so those still address the stored row even if Id has been changed in memory.
        /// </summary>
        protected Guid? OriginalId { get; set; }
        /// <summary>
        /// Filled only from the crdate column; outside code can read it but cannot change it.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        public Guid? CustomerId
        {
            get { return customerId; }
            set { if (Deleted) throw new RecordDeletedException(); customerId = value; if (TrackChanges) ChangesMade = true; }
        }
        public String CustomerString
        {
            get { return customerString; }
            set { if (Deleted) throw new RecordDeletedException(); customerString = value; if (TrackChanges) ChangesMade = true; }
        }

        public String CustomAdressField
        {
            get { return customAdressField; }
            set { if (Deleted) throw new RecordDeletedException(); customAdressField = value; if (TrackChanges) ChangesMade = true; }
        }

        public String NumberFormatted
        {
            get { return numberFormatted; }
            set { if (Deleted) throw new RecordDeletedException(); numberFormatted = value; if (TrackChanges) ChangesMade = true; }
        }

        /// <summary>
        /// Numeric invoice number; NachNummer searches by this column, and the create methods fill
        /// it from the generated NumberScheme.
        /// </summary>
        public uint NumberOffset
        {
            get { return numberOffset; }
            set { if (Deleted) throw new RecordDeletedException(); numberOffset = value; if (TrackChanges) ChangesMade = true; }
        }

        /// <summary>
        /// Invoice total; ErzeugeStornoAusBestellung stores it negated, so cancelling invoices
        /// carry a negative Sum.
        /// </summary>
        public decimal Sum { get => sum; set { if (Deleted) throw new RecordDeletedException(); sum = value; if (TrackChanges) ChangesMade = true; } }

        public string Html
        {
            get => html;
            set { if (Deleted) throw new RecordDeletedException(); html = value; if (TrackChanges) ChangesMade = true; }
        }

        public string Bon { get { return bon; } set { if (Deleted) throw new RecordDeletedException(); bon = value; if (TrackChanges) ChangesMade = true; } }

        public Guid RechnungA4PdfGuid { get => rechnungA4PdfGuid; set { if (Deleted) throw new RecordDeletedException(); rechnungA4PdfGuid = value; if (TrackChanges) ChangesMade = true; } }
        public Guid RechnungA4HtmlGuid { get => rechnungA4HtmlGuid;set { if (Deleted) throw new RecordDeletedException(); rechnungA4HtmlGuid = value; if (TrackChanges) ChangesMade = true; } }
        public Guid RechnungBonHtmlGuid { get => rechnungBonHtmlGuid; set { if (Deleted) throw new RecordDeletedException(); rechnungBonHtmlGuid = value; if (TrackChanges) ChangesMade = true; } }
        public Guid RechnungXmlGuid { get => rechnungXmlGuid; set { if (Deleted) throw new RecordDeletedException(); rechnungXmlGuid = value; if (TrackChanges) ChangesMade = true; } }

        /// <summary>
        /// Each document accessor looks the Dokument up by its stored Guid on every read and
        /// returns null for Guid.Empty without a query.
        /// </summary>
        public Dokument RechnungA4Pdf => RechnungA4PdfGuid == Guid.Empty ? null : Dokument.NachId(RechnungA4PdfGuid);
        public Dokument RechnungA4Html => RechnungA4HtmlGuid == Guid.Empty ? null : Dokument.NachId(RechnungA4HtmlGuid);
        public Dokument RechnungBonHtml => RechnungBonHtmlGuid == Guid.Empty ? null : Dokument.NachId(RechnungBonHtmlGuid);
        public Dokument RechnungXml => RechnungXmlGuid == Guid.Empty ? null : Dokument.NachId(RechnungXmlGuid);

        // Immendiate Objects

        public Kunde Kunde { get => CustomerId == null ? null : Kunde.NachId(CustomerId.Value); }

        /// <summary>
        /// Ruft einen Datensatz per ID aus der lokalen Datenbank ab
        /// </summary>
        /// <param name="id">Die ID des Datensatzes</param>
        /// <returns>Der Datensatz</returns>
        public static Rechnung NachId(Guid id)
        {
            // Equivalent to NachId(id, false): a cached record is returned without touching the
            // database.
            return NachId(id, false);
        }

        /// <summary>
        /// Ruft einen Datensatz per ID aus der lokalen Datenbank ab
        /// </summary>
        /// <param name="id">Die ID des Datensatzes</param>
        /// <param name="forceReload">Erzwingt die Neuladung des Datensatzes</param>
        /// <returns>Der Datensatz</returns>
        public static Rechnung NachId(Guid id, bool forceReload)
        {
            // Only the cache check is under the lock; the query below runs without it, and
            // ParseFromResult takes the lock again while filling the record.
            lock (Cache)
            {
                // With forceReload set, a cached record is still found and refilled in place by
                // ParseFromResult, so holders of the old reference see the new values.
                if (Cache.ContainsKey(id) && !forceReload)
                {
                    return Cache[id];
                }
            }

            using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
            if (connection != null)
            {
                using MySqlConnector.MySqlCommand command = new($"SELECT * FROM `{TableName}` WHERE guid = @id", connection);
                // Guids are stored as 16-byte binary values in the byte order of Guid.ToByteArray,
                // and every query in this class binds them that way.
                command.Parameters.AddWithValue("@id", id.ToByteArray());
                Manager.DatabaseQuery(null, command);
                command.Prepare();
                try
                {
                    using MySqlConnector.MySqlDataReader Result = command.ExecuteReader();
                    // Only the first row counts: the method returns from inside the loop with the
                    // parsed record, or with null if ParseFromResult failed.
                    while (Result.Read())
                    {
                        return ParseFromResult(Result);
                    }
                }
                catch (Exception e)
                {
                    // Query errors are reported through Global.Error as a warning and turned into
                    // a null result rather than thrown.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            Manager.Release(connection);
            // Null here means no connection, no matching row or a failed query; callers cannot
            // tell these apart.
            return null;
        }

        /// <summary>
        /// Ruft einen Datensatz per Nummer aus der lokalen Datenbank ab
        /// </summary>
        /// <param name="nummer">Die Nummer des Datensatzes</param>
        /// <returns>Der Datensatz</returns>
        public static Rechnung NachNummer(ulong nummer)
        {
            using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
            if (connection != null)
            {
                using MySqlConnector.MySqlCommand command = new($"SELECT * FROM `{TableName}` WHERE number_offset = @nummer", connection);
                // Looks up by number_offset, not by the formatted number; if several rows share
                // the offset, the first one returned by the server wins.
                command.Parameters.AddWithValue("@nummer", nummer);
                Manager.DatabaseQuery(null, command);
                command.Prepare();
                try
                {
                    using MySqlConnector.MySqlDataReader Result = command.ExecuteReader();
                    while (Result.Read())
                    {
                        // Not checked against Cache beforehand, so the row is always parsed and,
                        // if its Guid is already cached, that instance is refilled and any unsaved
                        // edits on it are dropped.
                        return ParseFromResult(Result);
                    }
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            Manager.Release(connection);
            return null;
        }

        /// <summary>
        /// Ruft alle Rechnungen zu einem bestimmten Kunden
        /// </summary>
        /// <param name="customer">Die ID des Kunden</param>
        /// <returns>Die Rechnungen des Kunden</returns>
        public static GuidRecordCollection<Rechnung> NachKunde(Guid customer)
        {
            // An empty collection is returned when no connection is available, when the customer
            // has no invoices, or when the query fails partway.
            GuidRecordCollection<Rechnung> Results = new GuidRecordCollection<Rechnung>();
            using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
            if (connection != null)
            {
                using MySqlConnector.MySqlCommand command = new($"SELECT * FROM `{TableName}` WHERE customer_guid = @customer", connection);
                command.Parameters.AddWithValue("@customer", customer.ToByteArray());
                Manager.DatabaseQuery(null, command);
                command.Prepare();
                try
                {
                    using MySqlConnector.MySqlDataReader Result = command.ExecuteReader();
                    while (Result.Read())
                    {
                        byte[] id = new byte[16];
                        // The Guid is read first so the cache can be checked before the full row
                        // is parsed.
                        Result.GetBytes(Result.GetOrdinal("guid"), 0, id, 0, 16);
                        Guid oid = new(id);
                        // Cached records are reused as they are, unsaved edits included, and only
                        // unknown rows are parsed; the lock spans both branches so another thread
                        // cannot add the same Guid in between.
                        lock (Cache)
                        if (!Cache.ContainsKey(oid))
                        {
                            Results.Add(oid, ParseFromResult(Result));
                        }
                        else
                        {
                            Results.Add(oid, Cache[oid]);
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            Manager.Release(connection);
            return Results;
        }

        /// <summary>
        /// Ruft alle Datensätze für diese Tabelle ab
        /// </summary>
        /// <returns>Die abgerufenen Datensätze</returns>
        public static GuidRecordCollection<Rechnung> Alle()
        {
            return Alle(false);
        }

        /// <summary>
        /// Ruft alle Datensätze für diese Tabelle ab
        /// </summary>
        /// <param name="forceReload">Alle Datensätze neu laden</param>
        /// <returns>Die abgerufenen Datensätze</returns>
        public static GuidRecordCollection<Rechnung> Alle(bool forceReload)
        {
            // Same flow as NachKunde without a filter; with forceReload every row is reparsed and
            // every cached instance refilled from the database.
            GuidRecordCollection<Rechnung> Results = new GuidRecordCollection<Rechnung>();
            using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
            if (connection != null)
            {
                using MySqlConnector.MySqlCommand command = new($"SELECT * FROM `{TableName}`", connection);
                Manager.DatabaseQuery(null, command);
                try
                {
                    using MySqlConnector.MySqlDataReader Result = command.ExecuteReader();
                    while (Result.Read())
                    {
                        byte[] id = new byte[16];
                        Result.GetBytes(Result.GetOrdinal("guid"), 0, id, 0, 16);
                        Guid oid = new Guid(id);
                        lock (Cache)
                        if (!Cache.ContainsKey(oid) || forceReload)
                        {
                            Results.Add(oid, ParseFromResult(Result));
                        }
                        else
                        {
                            Results.Add(oid, Cache[oid]);
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            Manager.Release(connection);
            return Results;
        }

        /// <summary>
        /// Empties the whole local table with TRUNCATE; the remote database is not touched.
        /// </summary>
        public static void Purge()
        {
            using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
            if (connection != null)
            {
                using MySqlConnector.MySqlCommand command = new($"TRUNCATE `{TableName}`", connection);
                Manager.DatabaseQuery(null, command);
                command.Prepare();
                try
                {
                    _ = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
            }
            Manager.Release(connection);
        }

        /// <summary>
        /// Builds or refreshes the record for the row the reader is positioned on. Optional text
        /// and number columns go through try/catch fallbacks, so a NULL (for which the typed
        /// getters throw) becomes "", 0, "0" or null. The four document columns and customer_guid
        /// are tested with IsDBNull instead and become Guid.Empty. Any other failure is reported
        /// and null is returned.
        /// </summary>
        protected static Rechnung ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {
                    Rechnung record;
                    byte[] id = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, id, 0, 16);
                    Guid oid = new Guid(id);
                    // A cached instance is refilled rather than replaced, keeping one object per
                    // Guid; tracking is turned off and ChangesMade cleared, so unsaved edits are
                    // lost and the fill below does not count as a change.
                    if (Cache.ContainsKey(oid))
                    {
                        record = Cache[oid];
                        record.TrackChanges = false;
                        record.ChangesMade = false;
                    }
                    else
                    {
                        record = new Rechnung();
                        Cache.Add(oid, record);
                    }
                    // Id and OriginalId are both set to the row's Guid, so after a load they
                    // always agree.
                    record.Id = (record.OriginalId = oid);
                    if (result.IsDBNull(result.GetOrdinal("customer_guid")))
                    {
                        // A NULL customer becomes Guid.Empty rather than null; the Kunde property
                        // then looks up Guid.Empty, while Save writes Guid.Empty back as NULL.
                        record.CustomerId = Guid.Empty;
                    }
                    else
                    {
                        byte[] c2 = new byte[16];
                        result.GetBytes(result.GetOrdinal("customer_guid"), 0, c2, 0, 16);
                        record.CustomerId = new Guid(c2);
                    }

                    try { record.CustomerString = result.GetString("customer_string"); }
                    catch { record.CustomerString = ""; }

                    try { record.CustomAdressField = result.GetString("custom_adress_field"); }
                    catch { record.CustomAdressField = ""; }

                    try { record.html = result.GetString("html"); }
                    catch { record.html = ""; }

                    try { record.bon = result.GetString("bon"); }
                    catch { record.bon = ""; }

                    try { record.NumberOffset = result.GetUInt32("number_offset"); }
                    catch { record.NumberOffset = 0; }

                    // A missing formatted number falls back to the text "0", while a missing
                    // offset falls back to 0.
                    try { record.NumberFormatted = result.GetString("number_formatted"); }
                    catch { record.NumberFormatted = "0"; }

                    try { record.CreateDate = result.GetDateTime("crdate"); }
                    catch { record.CreateDate = null; }

                    // Timestamp is kept from tstamp; Sync compares this column between local and
                    // remote to decide which side is newer.
                    try { record.Timestamp = result.GetDateTime("tstamp"); }
                    catch { record.Timestamp = null; }

                    try { record.Sum = result.GetDecimal("sum"); }
                    catch { record.Sum = 0; }

                    if (result.IsDBNull(result.GetOrdinal("rechnung_a4_pdf")))
                    {
                        record.rechnungA4PdfGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] c3 = new byte[16];
                        result.GetBytes(result.GetOrdinal("rechnung_a4_pdf"), 0, c3, 0, 16);
                        record.rechnungA4PdfGuid = new Guid(c3);
                    }

                    if (result.IsDBNull(result.GetOrdinal("rechnung_a4_html")))
                    {
                        record.rechnungA4HtmlGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] c3 = new byte[16];
                        result.GetBytes(result.GetOrdinal("rechnung_a4_html"), 0, c3, 0, 16);
                        record.rechnungA4HtmlGuid = new Guid(c3);
                    }

                    if (result.IsDBNull(result.GetOrdinal("rechnung_bon_html")))
                    {
                        record.rechnungBonHtmlGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] c3 = new byte[16];
                        result.GetBytes(result.GetOrdinal("rechnung_bon_html"), 0, c3, 0, 16);
                        record.rechnungBonHtmlGuid = new Guid(c3);
                    }

                    if (result.IsDBNull(result.GetOrdinal("rechnung_xml")))
                    {
                        record.rechnungXmlGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] c3 = new byte[16];
                        result.GetBytes(result.GetOrdinal("rechnung_xml"), 0, c3, 0, 16);
                        record.rechnungXmlGuid = new Guid(c3);
                    }

                    // Tracking is turned on only after every field has been set, so from now on
                    // each setter call marks the record for Save.
                    record.TrackChanges = true;
                    return record;
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    return null;
                }
            }
        }

        public void Save()
        {
            // Nothing is written unless a tracked setter ran since the last load or save.
            if (ChangesMade)
            {
                using MySqlConnector.MySqlConnection connection = Manager.NewConnection;
                if (connection != null)
                {
                    using MySqlConnector.MySqlCommand command = new($"UPDATE `{TableName}` SET tstamp = NOW(), customer_guid = @customer, customer_string = @customer_string, number_formatted = @number_formatted, number_offset = @number_offset, sum = @sum, bon = @bon, html = @html, `rechnung_a4_pdf`=@rechnung_a4_pdf, `rechnung_a4_html`=@rechnung_a4_html, `rechnung_bon_html`=@rechnung_bon_html, `rechnung_xml`=@rechnung_xml, `custom_adress_field`=@custom_adress_field WHERE guid = @oid", connection);
                    // A null or empty customer is stored as NULL, matching how ParseFromResult
                    // turns a NULL column into Guid.Empty.
                    command.Parameters.AddWithValue("@customer", CustomerId == null || CustomerId == Guid.Empty ? null : CustomerId.Value.ToByteArray());
                    command.Parameters.AddWithValue("@customer_string", CustomerString);
                    command.Parameters.AddWithValue("@number_formatted", NumberFormatted);
                    command.Parameters.AddWithValue("@number_offset", NumberOffset);
                    command.Parameters.AddWithValue("@sum", Sum);
                    command.Parameters.AddWithValue("@html", Html);
                    command.Parameters.AddWithValue("@bon", Bon);
                    command.Parameters.AddWithValue("@rechnung_a4_pdf", rechnungA4PdfGuid == Guid.Empty ? null : rechnungA4PdfGuid.ToByteArray());
                    command.Parameters.AddWithValue("@rechnung_a4_html", rechnungA4HtmlGuid == Guid.Empty ? null : rechnungA4HtmlGuid.ToByteArray());
                    command.Parameters.AddWithValue("@rechnung_bon_html", rechnungBonHtmlGuid == Guid.Empty ? null : rechnungBonHtmlGuid.ToByteArray());
                    command.Parameters.AddWithValue("@rechnung_xml", rechnungXmlGuid == Guid.Empty ? null : rechnungXmlGuid.ToByteArray());
                    command.Parameters.AddWithValue("@custom_adress_field", CustomAdressField);
                    // The row is addressed by Id, not OriginalId; Id.Value throws
                    // InvalidOperationException when Id is null, which lands outside the try
                    // block.
                    command.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
                    Manager.DatabaseQuery(this, command);
                    command.Prepare();
                    try
                    {
                        _ = command.ExecuteNonQuery();
                        // Cleared only after the UPDATE succeeded, so a failed save leaves the
                        // record dirty and a later Save tries again.
                        ChangesMade = false;
                    }
                    catch (Exception e)
                    {
                        Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    }
                }
                Manager.Release(connection);
            }
        }

        public void Delete()
        {
            // Delete is two-phase: the remote row is flagged first, and the local row is removed
            // only if that worked, so a failure leaves both sides as they were.
            bool remoteDone = false;
            using (MySqlConnector.MySqlConnection connection = RemoteDatabase.Manager.NewConnection)
            {
                if (connection != null)
                {
                    using MySqlConnector.MySqlCommand command = new($"UPDATE `{TableName}` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", connection);
                    command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                    Manager.DatabaseQuery(this, command);
                    command.Prepare();
                    try
                    {
                        _ = command.ExecuteNonQuery();
                        remoteDone = true;
                    }
                    catch (Exception e)
                    {
                        Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                    }
                }
                Manager.Release(connection);
            }
            // Without a successful remote update the local row, the cache entry and this object
            // all remain unchanged.
            if (!remoteDone)
            {
                return;
            }
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using MySqlConnector.MySqlCommand command = new($"DELETE FROM `{TableName}` WHERE guid = @oid", connection);
                    command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                    Manager.DatabaseQuery(this, command);
                    command.Prepare();
                    try
                    {
                        _ = command.ExecuteNonQuery();
                        lock (Cache)
                        {
                            // Removing the cache entry means later lookups of this Guid go to the
                            // database instead of returning this dead object.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                _ = Cache.Remove(OriginalId.Value);
                            }
                        }

                        // Deleted is set before Dispose, so the reset clears the fields and then
                        // restores the flag; afterwards every setter on this object throws
                        // RecordDeletedException.
                        Deleted = true;
                        Dispose();
                    }
                    catch (Exception e)
                    {
                        Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    }
                }
                Manager.Release(connection);
            }
        }

        public void Reload()
        {
            // A record without OriginalId was never loaded from a row and has nothing to reload.
            if (OriginalId != null)
            {
                // The result is discarded because NachId refills the cached instance in place; if
                // this object is that instance it gets the stored values and loses unsaved edits.
                _ = NachId(OriginalId.Value, true);
            }
        }

        /// <summary>
        /// Guards against a second Sync starting while one runs; Manager.PauseSync also blocks it,
        /// and both flags are reset after the try/catch, whether the sync worked or failed.
        /// </summary>
        public static bool Syncing = false;
        public static void Sync()
        {
            if (Syncing || Manager.PauseSync) { return; }
            Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("Rechnungen sync", 0, 0, false);
            try
            {
                using (MySqlConnector.MySqlConnection local = Manager.NewConnection)
                using (MySqlConnector.MySqlConnection remote = RemoteDatabase.Manager.NewConnection)
                {
                    // localList and remoteList map Guid to tstamp; localparameters and
                    // remoteparameters hold rows that exist on only one side; localJobs and
                    // remoteJobs hold rows present on both sides where the local or the remote
                    // copy is newer.
                    Dictionary<Guid, DateTime> localList = new();
                    Dictionary<Guid, DateTime> remoteList = new();

                    Dictionary<string, byte[]> localparameters = new();
                    Dictionary<string, byte[]> remoteparameters = new();

                    List<Guid> remoteJobs = new();
                    List<Guid> localJobs = new();

                    Dictionary<string, byte[]> Deletes = new();
                    Dictionary<string, byte[]> LocalParams = new();
                    Dictionary<string, byte[]> RemoteParams = new();

                    // Step one: every Guid flagged deleted remotely is collected under a numbered
                    // parameter name, @id1, @id2 and so on, for the IN list below.
                    using (MySqlConnector.MySqlCommand command = new($"SELECT `guid` FROM `{TableName}` WHERE deleted = 1", remote))
                    using (MySqlConnector.MySqlDataReader Result = command.ExecuteReader())
                    {
                        int count = 0;
                        while (Result.Read())
                        {
                            count++;
                            byte[] id = new byte[16];
                            Result.GetBytes(Result.GetOrdinal("guid"), 0, id, 0, 16);
                            Deletes.Add("@id" + count.ToString(), id);
                        }
                        Result.Close();
                    }
                    if (Deletes.Count > 0)
                    {
                        using MySqlConnector.MySqlCommand command = new($"DELETE FROM `{TableName}` WHERE guid IN (" + String.Join(",", Deletes.Keys.Select(x => x).ToArray()) + ")", local);
                        foreach (KeyValuePair<string, byte[]> p in Deletes)
                        {
                            command.Parameters.AddWithValue(p.Key, p.Value);
                        }
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        _ = command.ExecuteNonQuery();
                        // The deleted rows are also dropped from Cache, so lookups stop returning
                        // them.
                        lock (Cache)
                        {
                            foreach (byte[] deletedId in Deletes.Values)
                            {
                                _ = Cache.Remove(new Guid(deletedId));
                            }
                        }
                    }


                    // The local list is read after the deletes, so rows removed in step one are
                    // not seen as local-only and are not pushed back to remote.
                    using (MySqlConnector.MySqlCommand command = new($"SELECT `guid`, `tstamp` FROM `{TableName}`", local))
                    using (MySqlConnector.MySqlDataReader Result = command.ExecuteReader())
                    {
                        while (Result.Read())
                        {
                            byte[] id = new byte[16];
                            Result.GetBytes(Result.GetOrdinal("guid"), 0, id, 0, 16);
                            Guid gid = new Guid(id);
                            localList.Add(gid, Result.GetDateTime("tstamp"));
                        }
                        Result.Close();
                    }
                    // Remote rows flagged deleted are left out, so they count as missing on the
                    // remote side only if they still exist locally.
                    using (MySqlConnector.MySqlCommand command = new($"SELECT `guid`, `tstamp` FROM `{TableName}` WHERE deleted = 0", remote))
                    using (MySqlConnector.MySqlDataReader Result = command.ExecuteReader())
                    {
                        while (Result.Read())
                        {
                            byte[] id = new byte[16];
                            Result.GetBytes(Result.GetOrdinal("guid"), 0, id, 0, 16);
                            Guid gid = new Guid(id);
                            remoteList.Add(gid, Result.GetDateTime("tstamp"));
                        }
                        Result.Close();
                    }

                    // IDs
                    int j = 0;
                    foreach (Guid id in localList.Keys)
                    {
                        // A local Guid missing remotely goes to localparameters for an INSERT on
                        // remote; if both exist, the older tstamp side receives the newer row, and
                        // equal timestamps need no work. Example: local 10:05 and remote 10:00
                        // puts the Guid into localJobs.
                        if (!remoteList.ContainsKey(id))
                        {
                            j++;
                            localparameters.Add("@id" + j.ToString(), id.ToByteArray());
                        }
                        else
                        {
                            if (remoteList[id] < localList[id])
                            {
                                localJobs.Add(id);
                            }
                            else if (remoteList[id] > localList[id])
                            {
                                remoteJobs.Add(id);
                            }
                        }
                    }
                    j = 0;
                    // Guids only present remotely are collected for an INSERT into the local
                    // table.
                    foreach (Guid id in remoteList.Keys)
                    {
                        if (!localList.ContainsKey(id))
                        {
                            j++;
                            remoteparameters.Add("@id" + j.ToString(), id.ToByteArray());
                        }
                    }

                    // Local
                    int i = 0;
                    // The parameter names are renumbered in one sequence: with two remote-only
                    // rows and one remote job, LocalParams holds @id1 and @id2 for the inserts and
                    // @id3 for the update.
                    foreach (KeyValuePair<string, byte[]> guid in remoteparameters)
                    {
                        i++;
                        LocalParams.Add("@id" + i.ToString(), guid.Value);
                    }
                    foreach (Guid id in remoteJobs)
                    {
                        i++;
                        LocalParams.Add("@id" + i.ToString(), id.ToByteArray());
                    }

                    // Remote
                    i = 0;
                    // The same renumbering builds RemoteParams from local-only rows followed by
                    // rows where the local copy is newer.
                    foreach (KeyValuePair<string, byte[]> guid in localparameters)
                    {
                        i++;
                        RemoteParams.Add("@id" + i.ToString(), guid.Value);
                    }
                    foreach (Guid id in localJobs)
                    {
                        i++;
                        RemoteParams.Add("@id" + i.ToString(), id.ToByteArray());
                    }

                    // The progress total is the number of rows to copy in both directions; cur
                    // advances once per copied row.
                    uint max = (uint)(LocalParams.Count + RemoteParams.Count), cur = 0;
                    Global.ProgressForm.ProgressCallback("Rechnungen sync", max, cur, false);

                    if (LocalParams.Count > 0)
                        using (MySqlConnector.MySqlCommand command = new($"SELECT `{TableName}`.* FROM `{TableName}` WHERE guid IN (" + String.Join(",", LocalParams.Keys.Select(x => x.ToString()).ToArray()) + ")", remote))
                        {
                            foreach (KeyValuePair<string, byte[]> p in LocalParams)
                            {
                                command.Parameters.AddWithValue(p.Key, p.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            using (MySqlConnector.MySqlDataReader Result = command.ExecuteReader())
                            {
                                while (Result.Read())
                                {
                                    byte[] guid = new byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid gid = new Guid(guid);
                                    bool update = false;
                                    // The flag update is true when the Guid is among the
                                    // remote-only rows, and in that case the statement below
                                    // becomes INSERT INTO; otherwise an UPDATE of the existing
                                    // local row is built.
                                    foreach (byte[] x in remoteparameters.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(guid, x))
                                        {
                                            update = true;
                                            break;
                                        }
                                    }

                                    using MySqlConnector.MySqlCommand localcommand = new($"{(update ? "INSERT INTO" : "UPDATE")} `{TableName}` SET `number_offset` = @number_offset, `number_formatted` = @number_formatted, `html` = @html, `bon` = @bon, `sum` = @sum, `customer_guid`=@customer, `customer_string`=@customer_string, `rechnung_a4_pdf`=@rechnung_a4_pdf, `rechnung_a4_html`=@rechnung_a4_html, `rechnung_bon_html`=@rechnung_bon_html, `rechnung_xml`=@rechnung_xml, `custom_adress_field`=@custom_adress_field, `crdate`=@crdate, tstamp = @tstamp{(update ? ", guid = @guid" : " WHERE guid = @guid")}", local);
                                    cur++;
                                    Global.ProgressForm.ProgressCallback("Rechnungen sync", max, cur, false);

                                    localcommand.Parameters.AddWithValue("@guid", guid);
                                    // tstamp and crdate are copied unchanged from the source row,
                                    // so both sides end with equal timestamps and the next Sync
                                    // finds nothing to do for this row.
                                    localcommand.Parameters.AddWithValue("@tstamp", Result.GetDateTime("tstamp"));
                                    localcommand.Parameters.AddWithValue("@crdate", Result.GetDateTime("crdate"));
                                    // The typed getters for number_offset, number_formatted,
                                    // customer_string, sum, crdate and tstamp are not wrapped, so
                                    // a NULL in any of them throws and ends the whole sync in the
                                    // outer catch.
                                    localcommand.Parameters.AddWithValue("@number_offset", Result.GetUInt64("number_offset"));
                                    localcommand.Parameters.AddWithValue("@number_formatted", Result.GetString("number_formatted"));
                                    try { localcommand.Parameters.AddWithValue("@html", Result.GetString("html")); }
                                    catch { localcommand.Parameters.AddWithValue("@html", ""); }
                                    try { localcommand.Parameters.AddWithValue("@bon", Result.GetString("bon")); }
                                    catch { localcommand.Parameters.AddWithValue("@bon", ""); }
                                    localcommand.Parameters.AddWithValue("@sum", Result.GetDecimal("sum"));
                                    if (Result.IsDBNull(Result.GetOrdinal("customer_guid"))) { localcommand.Parameters.AddWithValue("@customer", null); }
                                    else
                                    {
                                        byte[] custid = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("customer_guid"), 0, custid, 0, 16);
                                        localcommand.Parameters.AddWithValue("@customer", custid);
                                    }
                                    localcommand.Parameters.AddWithValue("@customer_string", Result.GetString("customer_string"));
                                    try { localcommand.Parameters.AddWithValue("@custom_adress_field", Result.GetString("custom_adress_field")); }
                                    catch { localcommand.Parameters.AddWithValue("@custom_adress_field", ""); }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_a4_pdf"))) { localcommand.Parameters.AddWithValue("@rechnung_a4_pdf", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_a4_pdf"), 0, file, 0, 16);
                                        localcommand.Parameters.AddWithValue("@rechnung_a4_pdf", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_a4_html"))) { localcommand.Parameters.AddWithValue("@rechnung_a4_html", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_a4_html"), 0, file, 0, 16);
                                        localcommand.Parameters.AddWithValue("@rechnung_a4_html", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_bon_html"))) { localcommand.Parameters.AddWithValue("@rechnung_bon_html", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_bon_html"), 0, file, 0, 16);
                                        localcommand.Parameters.AddWithValue("@rechnung_bon_html", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_xml"))) { localcommand.Parameters.AddWithValue("@rechnung_xml", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_xml"), 0, file, 0, 16);
                                        localcommand.Parameters.AddWithValue("@rechnung_xml", file);
                                    }

                                    Manager.DatabaseQuery(null, localcommand);
                                    localcommand.Prepare();
                                    _ = localcommand.ExecuteNonQuery();
                                    // After each local write the record is reloaded with
                                    // forceReload, so a cached instance carries the copied values.
                                    _ = NachId(gid, true);
                                }
                                Result.Close();
                            }
                        }

                    if (RemoteParams.Count > 0)
                        using (MySqlConnector.MySqlCommand command = new($"SELECT `{TableName}`.* FROM `{TableName}` WHERE guid IN (" + String.Join(",", RemoteParams.Keys.Select(x => x.ToString()).ToArray()) + ")", local))
                        {
                            foreach (KeyValuePair<string, byte[]> p in RemoteParams)
                            {
                                command.Parameters.AddWithValue(p.Key, p.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            command.Prepare();
                            using (MySqlConnector.MySqlDataReader Result = command.ExecuteReader())
                            {
                                while (Result.Read())
                                {
                                    byte[] guid = new byte[16];
                                    Result.GetBytes(Result.GetOrdinal("guid"), 0, guid, 0, 16);
                                    Guid gid = new Guid(guid);
                                    bool update = false;
                                    // Mirrors the local pass: a Guid from localparameters does not
                                    // exist remotely yet and gets an INSERT, any other gets an
                                    // UPDATE.
                                    foreach (byte[] x in localparameters.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(guid, x))
                                        {
                                            update = true;
                                            break;
                                        }
                                    }

                                    using MySqlConnector.MySqlCommand remotecommand = new($"{(update ? "INSERT INTO" : "UPDATE")} `{TableName}` SET `number_offset` = @number_offset, `number_formatted` = @number_formatted, `html` = @html, `bon` = @bon, `sum` = @sum, `customer_guid`=@customer, `customer_string`=@customer_string, `rechnung_a4_pdf`=@rechnung_a4_pdf, `rechnung_a4_html`=@rechnung_a4_html, `rechnung_bon_html`=@rechnung_bon_html, `rechnung_xml`=@rechnung_xml, `custom_adress_field`=@custom_adress_field, {(update ? "`created_by`=@machine, `created_on`" : "`changed_by`=@machine, `changed_on`")}=NOW(), `crdate`=@crdate, tstamp = @tstamp{(update ? ", guid = @guid" : " WHERE    guid = @guid")}", remote);
                                    cur++;
                                    Global.ProgressForm.ProgressCallback("Rechnungen sync", max, cur, false);

                                    remotecommand.Parameters.AddWithValue("@machine", System.Environment.MachineName);
                                    remotecommand.Parameters.AddWithValue("@tstamp", Result.GetDateTime("tstamp"));
                                    remotecommand.Parameters.AddWithValue("@guid", guid);
                                    remotecommand.Parameters.AddWithValue("@crdate", Result.GetDateTime("crdate"));
                                    remotecommand.Parameters.AddWithValue("@number_offset", Result.GetUInt64("number_offset"));
                                    remotecommand.Parameters.AddWithValue("@number_formatted", Result.GetString("number_formatted"));
                                    try { remotecommand.Parameters.AddWithValue("@html", Result.GetString("html")); }
                                    catch { remotecommand.Parameters.AddWithValue("@html", ""); }
                                    try { remotecommand.Parameters.AddWithValue("@bon", Result.GetString("bon")); }
                                    catch { remotecommand.Parameters.AddWithValue("@bon", ""); }
                                    remotecommand.Parameters.AddWithValue("@sum", Result.GetDecimal("sum"));
                                    if (Result.IsDBNull(Result.GetOrdinal("customer_guid"))) { remotecommand.Parameters.AddWithValue("@customer", null); }
                                    else
                                    {
                                        byte[] custid = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("customer_guid"), 0, custid, 0, 16);
                                        remotecommand.Parameters.AddWithValue("@customer", custid);
                                    }
                                    remotecommand.Parameters.AddWithValue("@customer_string", Result.GetString("customer_string"));
                                    try { remotecommand.Parameters.AddWithValue("@custom_adress_field", Result.GetString("custom_adress_field")); }
                                    catch { remotecommand.Parameters.AddWithValue("@custom_adress_field", ""); }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_a4_pdf"))) { remotecommand.Parameters.AddWithValue("@rechnung_a4_pdf", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_a4_pdf"), 0, file, 0, 16);
                                        remotecommand.Parameters.AddWithValue("@rechnung_a4_pdf", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_a4_html"))) { remotecommand.Parameters.AddWithValue("@rechnung_a4_html", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_a4_html"), 0, file, 0, 16);
                                        remotecommand.Parameters.AddWithValue("@rechnung_a4_html", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_bon_html"))) { remotecommand.Parameters.AddWithValue("@rechnung_bon_html", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_bon_html"), 0, file, 0, 16);
                                        remotecommand.Parameters.AddWithValue("@rechnung_bon_html", file);
                                    }

                                    if (Result.IsDBNull(Result.GetOrdinal("rechnung_xml"))) { remotecommand.Parameters.AddWithValue("@rechnung_xml", null); }
                                    else
                                    {
                                        byte[] file = new byte[16];
                                        Result.GetBytes(Result.GetOrdinal("rechnung_xml"), 0, file, 0, 16);
                                        remotecommand.Parameters.AddWithValue("@rechnung_xml", file);
                                    }

                                    Manager.DatabaseQuery(null, remotecommand);
                                    remotecommand.Prepare();
                                    _ = remotecommand.ExecuteNonQuery();
                                }
                                Result.Close();
                            }
                        }
                }
                // Success or the failure message is stored in Global.SyncResult; errors are
                // logged, not rethrown, so the caller learns of a failure only from that result.
                Global.SyncResult.Rechnung = true;
                Global.SyncResult.RechnungMessage = "";
            }
            catch (Exception e)
            {
                Global.SyncResult.Rechnung = false;
                Global.SyncResult.RechnungMessage = e.Message;
                Log.Manager.Add($"Valnezo.LocalDatabase.Tables.Rechnung:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }
            Syncing = Manager.Syncing = false;
        }

        /// <summary>
        /// Ermittelt eine noch nicht verwendete GUID der Datenbank
        /// </summary>
        /// <returns>Verwendbare GUID</returns>
        public static Guid FreeGuid
        {
            // Draws random Guids until one is not yet in the local table; the check covers only
            // the local database, not the remote one.
            get
            {
                using (MySqlConnector.MySqlConnection connection = LocalDatabase.Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid guid = Guid.NewGuid();
                        using (MySqlConnector.MySqlCommand command = new($"SELECT COUNT(*) FROM `{TableName}` WHERE `guid` = @guid", connection))
                        {
                            command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            // COUNT(*) comes back from MySQL as a 64-bit integer, hence the cast
                            // to long.
                            if ((long)command.ExecuteScalar() == 0)
                            {
                                return guid;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new invoice and returns it loaded through NachId. On any error the user is
        /// asked to retry or cancel, and the loop repeats until the insert succeeds or the user
        /// picks Cancel, in which case null is returned.
        /// </summary>
        public static Rechnung Create(Kunde cust, decimal sum, string Html, string Bon, string CustomAdressField)
        {
            bool success = false;
            bool cancel = false;
            Rechnung order = null;
            do
            {
                try
                {
                    using (MySqlConnector.MySqlConnection connection = LocalDatabase.Manager.NewConnection)
                    {
                        if (connection != null)
                        {
                            using MySqlConnector.MySqlCommand command = new($"INSERT INTO `invoices` SET `tstamp`= NOW(), `crdate`=@crdate, `customer_guid`=@customer, `customer_string`=@customer_string, `sum`=@sum, `number_formatted`=@number_formatted, `number_offset`=@number_offset, `bon`=@bon, `custom_adress_field`=@custom_adress_field, `html`=@html, `guid` = @guid", connection);
                            Guid guid = FreeGuid;
                            command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            ulong nextOffset = NächsteRechnungsnummer;
                            command.Parameters.AddWithValue("@crdate", DateTime.Now);
                            // The stored number and formatted number both come from the
                            // NumberScheme returned by NumberGenerator.GenerateNewOrder.
                            NumberGenerator.NumberScheme NS = NumberGenerator.GenerateNewOrder();
                            command.Parameters.AddWithValue("@number_offset", NS.Offset);
                            command.Parameters.AddWithValue("@number_formatted", NS.Formatted);
                            command.Parameters.AddWithValue("@html", Html);
                            command.Parameters.AddWithValue("@bon", Bon);
                            // Without a customer the row gets a NULL customer_guid and an empty
                            // customer_string; with one, the text is cust.ToString() at creation
                            // time and does not follow later changes to the customer.
                            command.Parameters.AddWithValue("@customer", cust == null ? null : cust.Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@customer_string", cust == null ? "" : cust.ToString());
                            command.Parameters.AddWithValue("@custom_adress_field", CustomAdressField);
                            command.Parameters.AddWithValue("@sum", sum);
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            _ = command.ExecuteNonQuery();
                            success = true;
                            // success is set before the reload, so a row that was inserted but
                            // fails to load ends the loop and yields null rather than inserting
                            // again.
                            order = NachId(guid);
                        }
                        Manager.Release(connection);
                        // A missing connection is turned into an exception after Release, so it
                        // reaches the retry dialog like any other failure.
                        if (connection == null) throw new Exception("Keine Verbindung zum lokalen Datenbankserver.");
                    }
                }
                catch (Exception e)
                {
                    Log.Manager.Add($"Valnezo.LocalDatabase.Tables.Rechnung:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
                    var x = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    cancel = x == DialogResult.Cancel;
                }
            } while (!success && !cancel);

            return order;

        }

        /// <summary>
        /// Returns the highest stored number_offset, but never less than
        /// Configuration.Terminal.orderNumberOffset. Example: MAX 120 and offset 1000 gives 1000;
        /// MAX 1500 gives 1500; an empty table returns MAX as DBNull and gives the offset. Returns
        /// 0 when no connection is available.
        /// </summary>
        public static ulong HöchsteNummer()
        {
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using MySqlConnector.MySqlCommand command = new($"SELECT MAX(number_offset) FROM `{TableName}`", connection);
                    object res;
                    res = command.ExecuteScalar();
                    return res.GetType() == typeof(DBNull) ? Configuration.Terminal.orderNumberOffset : Math.Max((ulong)res, Configuration.Terminal.orderNumberOffset);
                }
                Manager.Release(connection);
            }
            return 0;
        }

        /// <summary>
        /// Liefert die nächste Rechnungsnummer basierend auf der höchsten Nummer in der Datenbank
        /// </summary>
        /// <returns>Nächste Rechnungsnummer</returns>
        public static ulong NächsteRechnungsnummer
        {
            // Computes the highest number_offset plus one, using
            // Configuration.Terminal.deliveryNumberOffset as the floor. Example: MAX 57 with floor
            // 100 gives 101; MAX 150 gives 151; an empty table gives 101. Any failure is rethrown
            // as an exception with a connection message.
            get
            {
                ulong nachfolger = 0;
                try
                {
                    using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
                    using (MySqlConnector.MySqlCommand command = new($"SELECT MAX(`number_offset`) FROM `invoices`", connection))
                    {
                        command.Prepare();
                        object res = command.ExecuteScalar();
                        nachfolger = res is DBNull ? Configuration.Terminal.deliveryNumberOffset : Math.Max((ulong)res, (ulong)Configuration.Terminal.deliveryNumberOffset);
                        nachfolger++;
                        Manager.Release(connection);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Konnte keine Verbindung zum lokalen Datenbankserver herstellen:\r\n\r\n" + e.Message);
                }
                return nachfolger;
            }
        }

        /// <summary>
        /// Creates an invoice for a set of cart entries, with the same retry loop as Create; the
        /// total is the sum of every entry's Sum, and html and bon start empty.
        /// </summary>
        public static Rechnung ErzeugeAusBestellung(GuidRecordCollection<Warenkorb> best, Kunde cust)
        {
            bool success = false;
            bool cancel = false;
            Rechnung order = null;
            do
            {
                try
                {
                    using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
                    {
                        decimal Summe = 0.0m;
                        // The total is computed inside the retry loop, so each attempt recomputes
                        // it. Example: entries of 10.00 and 5.50 give a Sum of 15.50; an empty
                        // collection gives 0.
                        foreach (KeyValuePair<Guid, Warenkorb> djob in best)
                        {
                            Summe += djob.Value.Sum;
                        }
                        if (connection != null)
                        {
                            using MySqlConnector.MySqlCommand command = new($"INSERT INTO `invoices` SET `tstamp`= NOW(),`crdate`=@crdate,`customer_guid`=@customer,`customer_string`=@customer_string,`sum`=@sum,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`html`=@html,`bon`=@bon, `guid` = @guid", connection);
                            Guid newGuid = FreeGuid;
                            ulong number_offset = NächsteRechnungsnummer;
                            command.Parameters.AddWithValue("@crdate", DateTime.Now);
                            NumberGenerator.NumberScheme NS = NumberGenerator.GenerateNewOrder();
                            command.Parameters.AddWithValue("@number_offset", NS.Offset);
                            command.Parameters.AddWithValue("@number_formatted", NS.Formatted);
                            command.Parameters.AddWithValue("@html", "");
                            command.Parameters.AddWithValue("@bon", "");
                            command.Parameters.AddWithValue("@customer", cust == null ? null : cust.Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@customer_string", cust == null ? "" : cust.ToString());
                            command.Parameters.AddWithValue("@sum", Summe);
                            command.Parameters.AddWithValue("@guid", newGuid.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            _ = command.ExecuteNonQuery();
                            success = true;
                            order = NachId(newGuid);
                        }
                        Manager.Release(connection);
                        if (connection == null) throw new Exception("Keine Verbindung zum lokalen Datenbankserver.");
                    }
                }
                catch (Exception e)
                {
                    Log.Manager.Add($"Valnezo.LocalDatabase.Tables.Rechnung:ErzeugeAusBestellung", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
                    var x = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    cancel = x == DialogResult.Cancel;
                }
            } while (!success && !cancel);

            return order;
        }

        /// <summary>
        /// Same flow as ErzeugeAusBestellung, but the stored total is negated: entries of 10.00 and
        /// 5.50 give a Sum of -15.50, so the new invoice cancels the amount of the original carts.
        /// </summary>
        public static Rechnung ErzeugeStornoAusBestellung(GuidRecordCollection<Warenkorb> best, Kunde cust)
        {
            bool success = false;
            bool cancel = false;
            Rechnung order = null;
            do
            {
                try
                {
                    using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
                    {
                        decimal Summe = 0.0m;
                        foreach (KeyValuePair<Guid, Warenkorb> djob in best)
                        {
                            Summe += djob.Value.Sum;
                        }
                        if (connection != null)
                        {
                            using MySqlConnector.MySqlCommand command = new($"INSERT INTO `invoices` SET `tstamp`= NOW(),`crdate`=@crdate,`customer_guid`=@customer,`customer_string`=@customer_string,`sum`=@sum,`number_formatted`=@number_formatted,`number_offset`=@number_offset,`html`=@html,`bon`=@bon, `guid` = @guid", connection);
                            Guid newGuid = FreeGuid;
                            ulong number_offset = NächsteRechnungsnummer;
                            command.Parameters.AddWithValue("@crdate", DateTime.Now);
                            NumberGenerator.NumberScheme NS = NumberGenerator.GenerateNewOrder();
                            command.Parameters.AddWithValue("@number_offset", NS.Offset);
                            command.Parameters.AddWithValue("@number_formatted", NS.Formatted);
                            command.Parameters.AddWithValue("@html", "");
                            command.Parameters.AddWithValue("@bon", "");
                            command.Parameters.AddWithValue("@customer", cust == null ? null : cust.Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@customer_string", cust == null ? "" : cust.ToString());
                            // Multiplying by -1 flips the sign only; a zero total stays zero.
                            command.Parameters.AddWithValue("@sum", -1 * Summe);
                            command.Parameters.AddWithValue("@guid", newGuid.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            _ = command.ExecuteNonQuery();
                            success = true;
                            order = NachId(newGuid);
                        }
                        Manager.Release(connection);
                        if (connection == null) throw new Exception("Keine Verbindung zum lokalen Datenbankserver.");
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged under the ErzeugeAusBestellung tag and offer the same
                    // retry or cancel dialog; Cancel returns null.
                    Log.Manager.Add($"Valnezo.LocalDatabase.Tables.Rechnung:ErzeugeAusBestellung", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
                    var x = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Bestellung.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    cancel = x == DialogResult.Cancel;
                }
            } while (!success && !cancel);

            return order;
        }
    }
}
