/*
 * Maps rows of the customer table in the local MySQL database to Kunde objects, keeps one shared
 * instance per GUID in a static cache, and synchronises the table with the remote database.
 * Lookups run a parameterised SELECT and hand each row to ParseFromResult, which reuses or creates
 * the cached instance, fills it with tracking off and then switches change tracking on. Property
 * setters refuse changes on deleted records and set ChangesMade, which Save checks before writing
 * all columns back under the original GUID with a fresh timestamp. Sync compares per-row
 * timestamps on both sides, removes rows deleted remotely, then copies whichever side is newer or
 * missing, so the NOW() timestamp from Save or Delete is what carries a local edit upward.
 * Customers form a tree through Parent, and credit permission, open invoices and sub-customer
 * lists are evaluated over the tree rooted at the topmost ancestor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using Valnezo.RemoteDatabase;
using Valnezo.RemoteDatabase.Tables;

// ReSharper disable once CheckNamespace
namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// A customer record. Within this class instances are created only in ParseFromResult, and the
    /// same object is handed out for a GUID while it stays in Cache, so an edit made through one
    /// reference is visible through every other reference to that customer.
    /// </summary>
    public class Kunde : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Table name as a constant; the SQL strings in this class spell `customer` out literally,
        /// so renaming the table means editing those strings as well.
        /// </summary>
        public const string TableName = "customer";

        // locale Master?
        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Nullable so Dispose can clear it; code that reads Id.Value, such as Save,
        /// UntergeordneteKunden and the reference lists, expects a loaded, undisposed record.
        /// </summary>
        private Guid? id;
        private uint number;
        /// <summary>
        /// Guid.Empty marks a customer without a parent; ParseFromResult stores Empty for a NULL
        /// parent_guid, and ÜbergeordneterKunde stops climbing at such a customer.
        /// </summary>
        private Guid parent;
        private string steuerNummer;
        private string steuerId;
        private string firstName;
        private string lastName;
        private string companyName;
        private string title;
        private string zipcode;
        private string city;
        private string country;
        private string eMail;
        private string phone;
        private string password;
        private bool disabled;
        private bool passwordResetRequested;
        private string servicePin;
        private bool servicePinRequired;
        private bool mayBuyOnCredit;
        private string numberFormatted;
        private decimal discount;
        private uint billingInterval;
        private uint billingValue;
        private string localReference;
        private bool groupBillsByMonth;
        private bool groupBillsByReference;
        private string uuid;
        private Guid idCardGuid;
        private bool ignoreInvoice;
        private bool inheritDiscount;

        #region Constructors and Destructors
        /// <summary>
        /// Starts with tracking off so that the assignments ParseFromResult makes while populating
        /// do not flag the record as changed; the address lines object is bound to this instance so
        /// its setters can check Deleted and set ChangesMade here.
        /// </summary>
        protected Kunde()
        {
            TrackChanges = false;
            Adress = new AdresszeilenCollection(this);
        }
        /// <summary>
        /// Runs only if Dispose() was not called, because Dispose suppresses finalization; it
        /// clears the same values as an explicit Dispose.
        /// </summary>
        ~Kunde()
        {
            Dispose(false);
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Set at the end of the first Dispose call so that repeated calls do nothing.
        /// </summary>
        private bool disposed = false;
        
        /// <summary>
        /// Clears the record and removes it from the finalizer queue; Delete calls this right after
        /// marking the record deleted.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag changes nothing here: the explicit and the finalizer path both reset
        /// identity, address, contact and password values, the service PIN, the timestamp and both
        /// change flags.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing){ }
                // The setters used below throw RecordDeletedException while Deleted is set, so the
                // flag is saved and cleared first; without this, disposing a record that Delete
                // has just marked deleted would throw on the first assignment.
                bool dDeleted = Deleted;
                Deleted = false;
                // After this both ids are null, so OriginalId.Value, which Save and Delete read
                // for their WHERE clause, is no longer available on this instance.
                Id = OriginalId = null;
                Adress = null;
                ServicePin = null;
                Password = Phone = EMail = Country = City = ZipCode = Title = LastName = FirstName = null;
                Disabled = ServicePinRequired = false;
                Timestamp = null;
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                // Restores the deleted state captured above, so a record disposed by Delete stays
                // marked as deleted and further setter calls keep throwing.
                Deleted = dDeleted;
            }
        }
        #endregion

        /// <summary>
        /// Produces "LastName, FirstName [ref]" or, when CompanyName has visible text,
        /// "CompanyName: LastName, FirstName [ref]"; ref is LocalReference when
        /// Core.useLocalReference is set, otherwise NumberFormatted. A company name made only of
        /// spaces counts as empty and is left out.
        /// </summary>
        public override string ToString()
        { return (String.IsNullOrWhiteSpace(CompanyName) ? LastName + ", " + FirstName : CompanyName + ": " + LastName + ", " + FirstName) + " [" + (Core.useLocalReference ? LocalReference : NumberFormatted) + "]"; }

        // Id
        public Guid? Id
        {
            get { return id; }
            // Every writable property below follows this pattern: a change to a deleted record
            // throws RecordDeletedException, and ChangesMade is set only while TrackChanges is on,
            // which ParseFromResult turns on after loading. Changing Id re-keys the record: Save
            // writes the new value into the guid column while matching the row by OriginalId, then
            // moves the cache entry.
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if (TrackChanges) ChangesMade = true;
            }
        }
        /// <summary>
        /// The GUID the row had when last loaded or saved; Save and Delete use it in their WHERE
        /// clause so that a changed Id can still find the existing row. ParseFromResult sets it
        /// equal to Id.
        /// </summary>
        protected Guid? OriginalId
        { get; set; }

        // CreateDate
        public DateTime? CreateDate
        { get; private set; }

        // Nummer
        public uint Number
        {
            // Plain customer number stored in the number column; NachKundennummer searches on it
            // and NächsteKundenNummer derives the next free value from its maximum.
            get { return number; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                number = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Übergeordneter Kunde
        public Guid Parent
        {
            // Pointing Parent at another customer's GUID makes this one a sub-customer; credit
            // permission and open invoices are then taken from the topmost ancestor of the chain.
            get { return parent; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                parent = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        //Steuer-Nummer
        public string SteuerNummer
        {
            // Stored in steuer_nummer; ParseFromResult reads it without a ?? fallback, so a NULL
            // column reaches the property as an empty string through the catch.
            get { return steuerNummer; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                steuerNummer = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        //Steuer-ID
        public string SteuerID
        {
            get { return steuerId; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                steuerId = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Vorname
        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                firstName = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Nachname
        public string LastName
        {
            get { return lastName; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                lastName = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Firma
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                companyName = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Titel
        public string Title
        {
            get { return title; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                title = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Adresszeilen
        public AdresszeilenCollection Adress
        { get; private set; }

        // PLZ
        public string ZipCode
        {
            get { return zipcode; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                zipcode = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Stadt
        public string City
        {
            get { return city; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                city = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Land
        public string Country
        {
            get { return country; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                country = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // E-Mail-Adresse
        public string EMail
        {
            get { return eMail; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                eMail = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Telefonnummer
        public string Phone
        {
            get { return phone; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                phone = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Passwort
        public string Password
        {
            // The getter is private, so only code in this class can read the password; Save binds
            // the password field directly.
            private get { return password; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                password = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Kundenkonto ist gesperrt
        public bool Disabled
        {
            // Disabled customers are left out of Alle, ByRabattsatz and the child lookup
            // NachÜbergeordnetemKunden, which also drops their whole subtree from
            // UntergeordneteKunden; NachId, NachUuid and the other single-record lookups still
            // return them.
            get { return disabled; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                disabled = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Passwort-Zurücksetzen angefordert
        public bool PasswordResetRequested
        {
            get { return passwordResetRequested; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                passwordResetRequested = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // PIN um zb: Kürzen von Produkten bei der Bestellabgabe zu veranlassen
        public string ServicePin
        {
            // Compared by PrüfeServicePin with plain string equality, so the check is
            // case-sensitive and surrounding whitespace counts.
            get { return servicePin; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                servicePin = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // PIN um zb: Kürzen von Produkten bei der Bestellabgabe zu veranlassen ist erforderlich
        public bool ServicePinRequired
        {
            // While this is false, PrüfeServicePin accepts any pin, null included.
            get { return servicePinRequired; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                servicePinRequired = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Kann auf Rechnung kaufen
        public bool MayBuyOnCredit
        {
            // RechnungskaufMöglich reads this flag on the topmost ancestor only, so setting it on
            // a sub-customer does not change that result.
            get { return mayBuyOnCredit; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mayBuyOnCredit = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Formatierte Kundennr.
        public string NumberFormatted
        {
            // Shown by ToString unless local references are configured; Create fills it from
            // NumberGenerator, and ParseFromResult turns a NULL column into an empty string.
            get { return numberFormatted; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                numberFormatted = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Rabatt
        public decimal Discount
        {
            get { return discount; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                discount = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Abrechnungsintervall
        public uint BillingInterval
        {
            // Stored in automatic_billing; MitOffenenRechnungen selects rows with value 1, or 2 or
            // 3 combined with a matching automatic_billing_day. A column that cannot be read as an
            // unsigned 32-bit number loads as 0.
            get { return billingInterval; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                billingInterval = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Abrechnungswert
        public uint BillingValue
        {
            // Stored in automatic_billing_day and read together with BillingInterval: for interval
            // 2 it is compared with today's day of the week, for interval 3 with the day of month
            // minus one. ParseFromResult falls back to 1 when the column cannot be read.
            get { return billingValue; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                billingValue = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Nummernoffset
        public ulong NumberOffset
        { get; set; }

        // Lokale Kundenreferenz
        public string LocalReference
        {
            // Used instead of NumberFormatted in ToString when Core.useLocalReference is set, and
            // searched by NachLokalerReferenz.
            get { return localReference; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                localReference = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Monatliche Rechnungssammlung
        public bool GroupBillsByMonth
        {
            get { return groupBillsByMonth; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                groupBillsByMonth = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Kundenreferenzbasierende Rechnungssammlung
        public bool GroupBillsByReference
        {
            get { return groupBillsByReference; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                groupBillsByReference = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // UUID
        public string Uuid
        {
            // Matched exactly against the uuid column by NachUuid.
            get { return uuid; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                uuid = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Ausweisscan
        public Guid IdCardGuid
        {
            // Guid.Empty means no scan is linked and the IdCard property returns null without a
            // lookup; any other value is resolved through Dokument.NachId on every read of IdCard,
            // without caching here.
            get { return idCardGuid; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                idCardGuid = value;
                if (TrackChanges) ChangesMade = true;
            }
        }
        // Rechnungsversand ist ausgeschlossen
        public bool IgnoreInvoice
        {
            get { return ignoreInvoice; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ignoreInvoice = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // Rabatt wird vererbt
        public bool InheritDiscount
        {
            get { return inheritDiscount; }
            set
            {
                if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                inheritDiscount = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        // ID Card instance
        public Dokument IdCard
        { get { return IdCardGuid == Guid.Empty ? null : Dokument.NachId(IdCardGuid); } }

        

        /// <summary>
        /// Finds a non-deleted customer by its uuid column and returns the first matching row, or
        /// null when nothing matches, no connection is available or the query fails. Unlike NachId
        /// it does not consult the cache first, but ParseFromResult still reuses the cached
        /// instance for the row's GUID and refreshes it from the row.
        /// </summary>
        public static Kunde NachUuid(string uuid)
        {
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE uuid = @uuid AND deleted = 0", connection))
                    {
                        query.Parameters.AddWithValue("@uuid", uuid);
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            // Returning from inside the loop hands back the first row only; with
                            // several matching rows, which one comes first depends on the database
                            // because the query has no ORDER BY.
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //Ergebisdaten (ist ein einziger Datensatz)
                                    return ParseFromResult(results);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Errors are logged as a warning and swallowed, so the caller sees the
                            // same null as for a missing record.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            //kein Ergebnis
            return null;
        }
        /// <summary>
        /// Cached lookup, equivalent to NachId(id, false).
        /// </summary>
        public static Kunde NachId(Guid id)
        { return NachId(id, false); }
        /// <summary>
        /// Returns the cached instance when one exists, otherwise loads the non-deleted row whose
        /// binary guid column equals the 16 bytes of id and caches it; null when there is no such
        /// row or the query fails. forceReload skips the cache check and re-reads the row into the
        /// existing instance, which is how Reload and Sync refresh data.
        /// </summary>
        public static Kunde NachId(Guid id, bool forceReload)
        {
            // A cached entry is returned without touching the database, so changes made to the row
            // elsewhere show up only after a forced reload or after another query parses the same
            // row.
            if (Cache.ContainsKey(id) && !forceReload) return Cache[id];

            //Eintrag in lokaler Datenbank suchen
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE guid = @id AND deleted = 0", connection))
                    {
                        //Parameter setzen
                        query.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //Ergebisdaten (ist ein einziger Datensatz)
                                    return ParseFromResult(results);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            //kein Ergebnis
            return null;
        }

        /// <summary>
        /// Looks up a customer by the number column, passing the string as given so the database
        /// compares it with the numeric column; returns the first non-deleted match or null.
        /// </summary>
        public static Kunde NachKundennummer(string nummer)
        {
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE number = @nummer AND deleted = 0", connection))
                    {
                        query.Parameters.AddWithValue("@nummer", nummer);
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //Ergebisdaten (ist ein einziger Datensatz)
                                    return ParseFromResult(results);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            //kein Ergebnis
            return null;
        }

        /// <summary>
        /// Same lookup shape as NachKundennummer, but against local_reference; the first
        /// non-deleted match is returned, or null.
        /// </summary>
        public static Kunde NachLokalerReferenz(string nummer)
        {
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE local_reference = @nummer AND deleted = 0", connection))
                    {
                        query.Parameters.AddWithValue("@nummer", nummer);
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //Ergebisdaten (ist ein einziger Datensatz)
                                    return ParseFromResult(results);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            //kein Ergebnis
            return null;
        }

        /// <summary>
        /// Walks upward without forcing a reload, so cached ancestors are used as they are.
        /// </summary>
        public Kunde ÜbergeordneterKunde()
        { return ÜbergeordneterKunde(false); }
        /// <summary>
        /// Follows Parent links upward until a customer whose parent is Guid.Empty is reached and
        /// returns it; a customer without a parent returns itself. If an ancestor cannot be loaded,
        /// because it is deleted or missing, NachId yields null and the method returns null.
        /// Example: C has parent B, B has parent A, A has none: the loop visits C, B and A and
        /// returns A.
        /// </summary>
        public Kunde ÜbergeordneterKunde(bool forceReload)
        {
            //wenn kein parent vorhanden ist, wird der eigene Kunde zurückgegeben.
            //für den Fall, dass irgendwelche Relationen falsch sind, wird ein Schleifenende eingesetzt.

            Kunde instance = this;
            while (instance != null && instance.Parent != Guid.Empty)
                instance = NachId(instance.Parent, forceReload);
            return instance;
        }


        /// <summary>
        /// Direct children, taken from the cache where possible.
        /// </summary>
        public static GuidRecordCollection<Kunde> NachÜbergeordnetemKunden(Guid nummer)
        { return NachÜbergeordnetemKunden(nummer, false); }
        /// <summary>
        /// Returns the direct children of the customer with GUID nummer, skipping deleted and
        /// disabled rows; grandchildren are not included. The collection is empty when there are no
        /// children, no connection exists or the query fails.
        /// </summary>
        public static GuidRecordCollection<Kunde> NachÜbergeordnetemKunden(Guid nummer, bool forceReload)
        {
            //Ergebnisarray
            GuidRecordCollection<Kunde> temp = new GuidRecordCollection<Kunde>();

            //Eintrag in lokaler Datenbank suchen
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE parent_guid = @nummer AND deleted = 0 AND disabled = 0", connection))
                    {
                        //Parameter setzen
                        query.Parameters.AddWithValue("@nummer", nummer.ToByteArray());
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //GUID holen
                                    byte[] Id = new byte[16];
                                    results.GetBytes(results.GetOrdinal("guid"), 0, Id, 0, 16);
                                    // The guid is read first to decide whether the row needs
                                    // parsing: a cached instance is reused as it is unless
                                    // forceReload is set, in which case ParseFromResult overwrites
                                    // it from this row.
                                    Guid ID = new Guid(Id);

                                    //Wenn Id (== GUID) bereits geladen wurde, diese nicht neu parsen.
                                    if (!Cache.ContainsKey(ID) | forceReload)
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, ParseFromResult(results));
                                    }
                                    else
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, Cache[ID]);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            return temp;
        }

        /// <summary>
        /// Collects the whole customer tree this customer belongs to, starting from the topmost
        /// ancestor rather than from this customer, so ancestors and siblings are included too. It
        /// walks depth-first with an explicit stack and calls NachÜbergeordnetemKunden once per
        /// visited customer, one database query per node. Example: A with children B and C, B with
        /// child D: the result holds A, B, C and D whichever of them it is called on.
        /// </summary>
        public GuidRecordCollection<Kunde> UntergeordneteKunden(bool forceReload)
        {
            GuidRecordCollection<Kunde> ret = new GuidRecordCollection<Kunde>();
            Kunde curr = ÜbergeordneterKunde(forceReload);

            //oberen Kunden finden
            Stack<Kunde> remaining = new Stack<Kunde>();
            // The root comes from NachId and is therefore included even when disabled; the
            // disabled filter applies to children only.
            remaining.Push(curr);
            while (remaining.Count > 0)
            {
                curr = remaining.Pop();
                // Id.Value requires each visited customer to carry an Id, which ParseFromResult
                // sets on every instance it returns.
                ret.Add(curr.Id.Value, curr);
                foreach (KeyValuePair<Guid, Kunde> sub in NachÜbergeordnetemKunden(curr.Id.Value, forceReload))
                    remaining.Push(sub.Value);
            }

            return ret;
        }
        /// <summary>
        /// Same as UntergeordneteKunden(false).
        /// </summary>
        public GuidRecordCollection<Kunde> UntergeordneteKunden()
        { return UntergeordneteKunden(false); }

        /// <summary>
        /// Uses cached instances where available.
        /// </summary>
        public static GuidRecordCollection<Kunde> Alle()
        { return Alle(false); }
        /// <summary>
        /// Returns every customer that is neither deleted nor disabled, sorted in SQL by company,
        /// last and first name; rows already cached are reused without re-parsing unless
        /// forceReload is set. When no connection exists or the query fails, the collection comes
        /// back empty or holding the rows read before the error.
        /// </summary>
        public static GuidRecordCollection<Kunde> Alle(bool forceReload)
        {
            //Ergebnisarray
            GuidRecordCollection<Kunde> temp = new GuidRecordCollection<Kunde>();

            //Eintrag in lokaler Datenbank suchen
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE deleted = 0 AND disabled = 0 ORDER BY company_name, last_name, first_name", connection))
                    {
                        Manager.DatabaseQuery(null, query);
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //GUID holen
                                    byte[] Id = new byte[16];
                                    results.GetBytes(results.GetOrdinal("guid"), 0, Id, 0, 16);
                                    Guid ID = new Guid(Id);

                                    //Wenn Id (== GUID) bereits geladen wurde, diese nicht neu parsen.
                                    if (!Cache.ContainsKey(ID) | forceReload)
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, ParseFromResult(results));
                                    }
                                    else
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, Cache[ID]);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            return temp;
        }

        /// <summary>
        /// Pairs a customer with the open invoices found for its customer tree;
        /// MitOffenenRechnungen produces these pairs.
        /// </summary>
        public class KundeMitBestellungen
        {
            public Kunde Customer { get; set; }
            public GuidRecordCollection<Warenkorb> Bestellungen { get; set; }
        }
        /// <summary>
        /// Selects customers whose automatic billing is due today and keeps those with at least one
        /// unpaid Warenkorb in their tree. Interval 1 matches on every call, interval 2 when
        /// automatic_billing_day equals today's day of the week, interval 3 when it equals the day
        /// of the month minus one.
        /// </summary>
        public static List<KundeMitBestellungen> MitOffenenRechnungen
        {
            get
            {
                GuidRecordCollection<Kunde> temp = new GuidRecordCollection<Kunde>();

                //Eintrag in lokaler Datenbank suchen
                using (var connection = Manager.NewConnection)
                {
                    if (connection != null)
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT * FROM `customer` WHERE disabled = 0 AND automatic_billing = 1 OR (automatic_billing = 2 AND automatic_billing_day = @wtag) OR (automatic_billing = 3 AND automatic_billing_day = @tag)", connection))
                        {
                            // Today's DayOfWeek; that enum numbers Sunday as 0 through Saturday as
                            // 6.
                            query.Parameters.AddWithValue("@wtag", DateTime.Now.DayOfWeek);
                            // Day of month minus one: on the 1st the parameter is 0, on the 15th
                            // it is 14, on the 31st it is 30.
                            query.Parameters.AddWithValue("@tag", DateTime.Now.Day - 1);

                            Manager.DatabaseQuery(null, query);
                            query.Prepare();
                            try
                            {
                                using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                                {
                                    //Resultset durchlaufen
                                    while (results.Read())
                                    {
                                        //GUID holen
                                        byte[] Id = new byte[16];
                                        results.GetBytes(results.GetOrdinal("guid"), 0, Id, 0, 16);
                                        // There is no forceReload in this query: a cached instance
                                        // is reused without re-parsing the row.
                                        Guid ID = new Guid(Id);

                                        //Wenn Id (== GUID) bereits geladen wurde, diese nicht neu parsen.
                                        if (!Cache.ContainsKey(ID))
                                            //Gefundenen Eintrag zur Liste hinzufügen
                                            temp.Add(ID, ParseFromResult(results));
                                        else
                                            //Gefundenen Eintrag zur Liste hinzufügen
                                            temp.Add(ID, Cache[ID]);
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                            }
                        }
                    Manager.Release(connection);
                }
                List<KundeMitBestellungen> list = new List<KundeMitBestellungen>();
                foreach (KeyValuePair<Guid, Kunde> tempRecord in temp)
                {
                    // OffeneRechnungen covers the whole tree of this customer's topmost ancestor,
                    // so two qualifying customers from the same tree each receive that tree's full
                    // set of unpaid records.
                    GuidRecordCollection<Warenkorb> invoices = tempRecord.Value.OffeneRechnungen;
                    // Customers with nothing unpaid are dropped, so an empty list means no billing
                    // is due today.
                    if (invoices.Count > 0)
                        list.Add(new KundeMitBestellungen() { Customer = tempRecord.Value, Bestellungen = invoices });
                }
                return list;
            }
        }

        /// <summary>
        /// Cached variant of ByRabattsatz.
        /// </summary>
        public static GuidRecordCollection<Kunde> ByRabattsatz(Guid id)
        { return ByRabattsatz(id, false); }
        /// <summary>
        /// Returns the customers linked to the discount GUID through the discounts_customer join
        /// table, leaving out disabled customers and sorting in SQL; cached instances are reused
        /// unless forceReload is set.
        /// </summary>
        public static GuidRecordCollection<Kunde> ByRabattsatz(Guid Rabattsatz, bool forceReload)
        {
            //Ergebnisarray
            GuidRecordCollection<Kunde> temp = new GuidRecordCollection<Kunde>();

            //Eintrag in lokaler Datenbank suchen
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `customer`.* FROM `customer` INNER JOIN `discounts_customer` ON `discounts_customer`.customer_guid = `customer`.guid WHERE `customer`.disabled = 0 AND `discounts_customer`.discounts_guid = @discounts_guid ORDER BY `customer`.name ASC", connection))
                    {
                        //Parameter setzen
                        query.Parameters.AddWithValue("@discounts_guid", Rabattsatz.ToByteArray());
                        Manager.DatabaseQuery(null, query);
                        try
                        {
                            using (MySqlConnector.MySqlDataReader results = query.ExecuteReader())
                            {
                                //Resultset durchlaufen
                                while (results.Read())
                                {
                                    //GUID holen
                                    byte[] Id = new byte[16];
                                    results.GetBytes(results.GetOrdinal("guid"), 0, Id, 0, 16);
                                    Guid ID = new Guid(Id);

                                    //Wenn Id (== GUID) bereits geladen wurde, diese nicht neu parsen.
                                    if (!Cache.ContainsKey(ID) | forceReload)
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, ParseFromResult(results));
                                    }
                                    else
                                    {
                                        //Gefundenen Eintrag zur Liste hinzufügen
                                        temp.Add(ID, Cache[ID]);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
            return temp;
        }

        /// <summary>
        /// Empties the local customer table with TRUNCATE; the static Cache is not touched by this
        /// method, so instances already handed out keep their values.
        /// </summary>
        public static void Purge()
        {
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (var query = new MySqlConnector.MySqlCommand("TRUNCATE `customer`", connection))
                    {
                        Manager.DatabaseQuery(null, query);
                        query.Prepare();
                        try
                        {
                            query.ExecuteNonQuery();
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// One instance per customer GUID, shared by every lookup; ParseFromResult adds entries
        /// under a lock on this dictionary, Save moves an entry when the Id changes and Delete
        /// removes it.
        /// </summary>
        protected static Dictionary<Guid, Kunde> Cache = new Dictionary<Guid, Kunde>();

        #region Parser
        /// <summary>
        /// Builds or refreshes the Kunde for the reader's current row. An instance already cached
        /// for the row's GUID is reused and overwritten field by field, so every holder of that
        /// object sees the new values; otherwise a new one is created and cached. Each column is
        /// read in its own try so a NULL or unreadable value falls back to a default; only failures
        /// outside those blocks, such as a missing guid, parent_guid or idcard_guid column, end in
        /// a logged warning and null.
        /// </summary>
        protected static Kunde ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            // The lock spans the cache check, the insert and the filling of the object, so two
            // threads parsing the same GUID at once cannot both create an instance.
            lock (Cache)
            {

                try
                {
                    //GUID holen
                    byte[] id = new byte[16];
                    // The guid column holds 16 raw bytes; new Guid(byte[]) reverses the
                    // ToByteArray() encoding used for every guid parameter in this class, so
                    // values written and read here round-trip.
                    result.GetBytes(result.GetOrdinal("guid"), 0, id, 0, 16);
                    Guid ID = new Guid(id);

                    //Cache prüfen
                    Kunde kunde;
                    // Tracking is switched off before the fields are reassigned so reloading does
                    // not mark the record changed; this also discards unsaved edits, since
                    // ChangesMade is cleared and every field is overwritten from the row.
                    if (Cache.ContainsKey(ID))
                    {
                        kunde = Cache[ID];
                        kunde.TrackChanges = false;
                        kunde.ChangesMade = false;
                    }
                    else
                    {
                        // The protected constructor leaves TrackChanges off, so the assignments
                        // below do not flag changes on a new instance either.
                        kunde = new Kunde();
                        Cache.Add(ID, kunde);
                    }
                    // Id and OriginalId start equal; they differ only after code assigns a new Id
                    // and before Save stores it.
                    kunde.Id = kunde.OriginalId = ID;

                    //parent
                    if (result.IsDBNull(result.GetOrdinal("parent_guid")))
                        kunde.parent = Guid.Empty;
                    else
                    {
                        // parent and idCardGuid are written to their fields directly; with
                        // tracking off this has the same effect as using the setters.
                        byte[] parent = new byte[16];
                        result.GetBytes(result.GetOrdinal("parent_guid"), 0, parent, 0, 16);
                        kunde.parent = new Guid(parent);
                    }

                    try
                    {
                        // A NULL or unreadable crdate becomes DateTime.MinValue rather than null.
                        kunde.CreateDate = result.GetDateTime("crdate");
                    }
                    catch { kunde.CreateDate = DateTime.MinValue; }

                    try
                    {
                        // If number cannot be read, the next free number from NächsteKundenNummer
                        // is used; this opens a second connection and runs a MAX query while the
                        // lock is held, and the value stays in memory until a Save writes it.
                        kunde.Number = result.GetUInt32("number");
                    }
                    catch { kunde.Number = NächsteKundenNummer; }

                    try
                    {
                        // A NULL column makes GetString throw, so the catch, not the ?? operator,
                        // turns NULL into an empty string; the same holds for the other string
                        // columns below.
                        kunde.FirstName = result.GetString("first_name") ?? "";
                    }
                    catch { kunde.FirstName = ""; }

                    try
                    {
                        kunde.LastName = result.GetString("last_name") ?? "";
                    }
                    catch { kunde.LastName = ""; }

                    try
                    {
                        kunde.CompanyName = result.GetString("company_name") ?? "";
                    }
                    catch { kunde.CompanyName = ""; }

                    try
                    {
                        kunde.Title = result.GetString("title") ?? "";
                    }
                    catch { kunde.Title = ""; }

                    try
                    {
                        // Address lines go through the AdresszeilenCollection setters, which check
                        // the owner's Deleted flag like the other properties do.
                        kunde.Adress.Line1 = result.GetString("address_1") ?? "";
                    }
                    catch { kunde.Adress.Line1 = ""; }
                    try
                    {
                        kunde.Adress.Line2 = result.GetString("address_2") ?? "";
                    }
                    catch { kunde.Adress.Line2 = ""; }

                    try
                    {
                        kunde.ZipCode = result.GetString("zipcode") ?? "";
                    }
                    catch { kunde.ZipCode = ""; }

                    try
                    {
                        kunde.City = result.GetString("city") ?? "";
                    }
                    catch { kunde.City = ""; }

                    try
                    {
                        kunde.Country = result.GetString("country") ?? "";
                    }
                    catch { kunde.Country = ""; }

                    try
                    {
                        kunde.EMail = result.GetString("email") ?? "";
                    }
                    catch { kunde.EMail = ""; }

                    try
                    {
                        kunde.Phone = result.GetString("phone") ?? "";
                    }
                    catch { kunde.Phone = ""; }

                    try
                    {
                        kunde.Password = result.GetString("password") ?? "";
                    }
                    catch { kunde.Password = ""; }

                    try
                    {
                        // Timestamp, from the base class, becomes null when tstamp is NULL or
                        // unreadable.
                        kunde.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch { kunde.Timestamp = null; }

                    try
                    {
                        // Flags are read as unsigned 16-bit numbers and any value above zero means
                        // true, so 1 and 2 both give true.
                        kunde.Disabled = result.GetUInt16("disabled") > 0;
                    }
                    catch { kunde.Disabled = false; }

                    try
                    {
                        kunde.PasswordResetRequested = result.GetUInt16("pw_reset_requested") > 0;
                    }
                    catch { kunde.PasswordResetRequested = false; }

                    try
                    {
                        kunde.ServicePinRequired = result.GetUInt16("service_pin_required") > 0;
                    }
                    catch { kunde.ServicePinRequired = false; }

                    try
                    {
                        kunde.ServicePin = result.GetString("service_pin") ?? "";
                    }
                    catch { kunde.ServicePin = ""; }

                    try
                    {
                        // This column has no ?? fallback; the catch still supplies an empty string
                        // for NULL.
                        kunde.NumberFormatted = result.GetString("number_formatted");
                    }
                    catch { kunde.NumberFormatted = ""; }
                    try
                    {
                        // Unreadable offsets load as 0.
                        kunde.NumberOffset = result.GetUInt64("number_offset");
                    }
                    catch { kunde.NumberOffset = 0; }

                    try
                    {
                        kunde.MayBuyOnCredit = result.GetUInt16("may_buy_on_credit") > 0;
                    }
                    catch { kunde.MayBuyOnCredit = false; }

                    try
                    {
                        kunde.Discount = result.GetDecimal("discount");
                    }
                    catch { kunde.Discount = 0; }
                    try
                    {
                        kunde.BillingInterval = result.GetUInt32("automatic_billing");
                    }
                    catch { kunde.BillingInterval = 0; }
                    try
                    {
                        // The fallback here is 1, not 0, so a record with an unreadable
                        // automatic_billing_day gets day 1.
                        kunde.BillingValue = result.GetUInt32("automatic_billing_day");
                    }
                    catch { kunde.BillingValue = 1; }
                    try
                    {
                        // The catch writes the field directly; with tracking off this is
                        // equivalent to using the setter.
                        kunde.LocalReference = result.GetString("local_reference");
                    }
                    catch { kunde.localReference = ""; }
                    try
                    {
                        kunde.GroupBillsByMonth = result.GetUInt16("group_bills_by_month") > 0;
                    }
                    catch { kunde.GroupBillsByMonth = false; }
                    try
                    {
                        kunde.GroupBillsByReference = result.GetUInt16("group_bills_by_reference") > 0;
                    }
                    catch { kunde.GroupBillsByReference = false; }
                    try
                    {
                        kunde.Uuid = result.GetString("uuid");
                    }
                    catch { kunde.Uuid = ""; }
                    try
                    {
                        kunde.SteuerNummer = result.GetString("steuer_nummer");
                    }
                    catch { kunde.SteuerNummer = ""; }
                    try
                    {
                        kunde.SteuerID = result.GetString("steuer_id");
                    }
                    catch { kunde.SteuerID = ""; }
                    
                    //idCardGuid
                    if (result.IsDBNull(result.GetOrdinal("idcard_guid")))
                        kunde.idCardGuid = Guid.Empty;
                    else
                    {
                        // Like parent_guid, a NULL idcard_guid maps to Guid.Empty, which makes
                        // IdCard return null.
                        byte[] idCard = new byte[16];
                        result.GetBytes(result.GetOrdinal("idcard_guid"), 0, idCard, 0, 16);
                        kunde.idCardGuid = new Guid(idCard);
                    }
                    try
                    {
                        kunde.IgnoreInvoice = result.GetUInt16("ignore_invoice") > 0;
                    }
                    catch { kunde.IgnoreInvoice = false; }
                    try
                    {
                        kunde.InheritDiscount = result.GetUInt16("inherit_discount") > 0;
                    }
                    catch { kunde.InheritDiscount = false; }


                    // Tracking starts only here, so from now on any property change sets
                    // ChangesMade and makes Save write the row.
                    kunde.TrackChanges = true;
                    return kunde;
                }
                catch (Exception exception)
                {
                    // Any failure outside the per-column blocks drops the row: callers get null,
                    // and the list methods store that null under the row's GUID.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                    return null;
                }
            }
        }
        #endregion

        #region Handling
        /// <summary>
        /// Writes every column of this record back to the local row identified by OriginalId, but
        /// only when a tracked change has been made; otherwise it does nothing. tstamp becomes
        /// NOW(), which makes the local row newer than the remote one so the next Sync uploads it.
        /// On success a changed Id is re-keyed in the cache and ChangesMade is cleared; on failure
        /// a warning is logged and ChangesMade stays set, so a later Save tries again.
        /// </summary>
        public void Save()
        {
            if (ChangesMade) //lokale Datenbank
                using (var connection = Manager.NewConnection)
                {
                    if (connection != null)
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("UPDATE `customer` SET " +
                        "tstamp = NOW(), " +
                        "guid = @id, " +
                        "local_reference = @local_reference, " +
                        "discount = @discount, " +
                        "automatic_billing = @automatic_billing, " +
                        "automatic_billing_day = @automatic_billing_day, " +
                        "number_offset = @number_offset, " +
                        "number_formatted = @number_formatted, " +
                        "may_buy_on_credit = @maybuyoncredit, " +
                        "group_bills_by_month = @groupBillsByMonth, " +
                        "group_bills_by_reference = @groupBillsByReference, " +
                        "parent_guid = @parent, " +
                        "number = @number, " +
                        "first_name = @first_name, " +
                        "last_name = @last_name," +
                        "company_name = @company_name," +
                        "title = @title, " +
                        "address_1 = @address_1, " +
                        "address_2 = @address_2, " +
                        "zipcode = @zipcode, " +
                        "city = @city, " +
                        "country = @country, " +
                        "email = @email, " +
                        "phone = @phone, " +
                        "password = @password, " +
                        "disabled = @disabled, " +
                        "service_pin = @service_pin, " +
                        "service_pin_required = @service_pin_required, " +
                        "idcard_guid = @idcard_guid, " +
                        "ignore_invoice = @ignore_invoice, " +
                        "inherit_discount = @inherit_discount, " +
                        "tstamp = NOW(), " +
                        "pw_reset_requested = @pw_reset_requested, " +
                        "steuer_nummer = @steuer_nummer," +
                        "steuer_id = @steuer_id," +
                        "uuid = @uuid " +
                        "WHERE guid = @oid", connection))
                        {
                            //Parameter setzen
                            query.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
                            query.Parameters.AddWithValue("@discount", Discount);
                            query.Parameters.AddWithValue("@automatic_billing", BillingInterval);
                            query.Parameters.AddWithValue("@automatic_billing_day", BillingValue);
                            query.Parameters.AddWithValue("@local_reference", LocalReference);
                            query.Parameters.AddWithValue("@number_formatted", numberFormatted);
                            // NumberOffset is an auto-property without change tracking: assigning
                            // it alone does not make Save write, but its current value is sent
                            // whenever another change triggers a write.
                            query.Parameters.AddWithValue("@number_offset", NumberOffset);
                            query.Parameters.AddWithValue("@maybuyoncredit", mayBuyOnCredit ? 1 : 0);
                            query.Parameters.AddWithValue("@groupBillsByMonth", groupBillsByMonth ? 1 : 0);
                            query.Parameters.AddWithValue("@groupBillsByReference", groupBillsByReference ? 1 : 0);
                            query.Parameters.AddWithValue("@ignore_invoice", ignoreInvoice ? 1 : 0);
                            query.Parameters.AddWithValue("@inherit_discount", inheritDiscount ? 1 : 0);
                            query.Parameters.AddWithValue("@parent", parent.ToByteArray());
                            query.Parameters.AddWithValue("@idcard_guid", idCardGuid.ToByteArray());
                            query.Parameters.AddWithValue("@number", number);
                            query.Parameters.AddWithValue("@first_name", firstName);
                            query.Parameters.AddWithValue("@last_name", lastName);
                            query.Parameters.AddWithValue("@company_name", companyName);
                            query.Parameters.AddWithValue("@title", title);
                            query.Parameters.AddWithValue("@address_1", Adress.Line1);
                            query.Parameters.AddWithValue("@address_2", Adress.Line2);
                            query.Parameters.AddWithValue("@zipcode", zipcode);
                            query.Parameters.AddWithValue("@city", city);
                            query.Parameters.AddWithValue("@country", country);
                            query.Parameters.AddWithValue("@email", eMail);
                            query.Parameters.AddWithValue("@phone", phone);
                            query.Parameters.AddWithValue("@password", password);
                            query.Parameters.AddWithValue("@disabled", disabled ? 1 : 0);
                            query.Parameters.AddWithValue("@service_pin", servicePin);
                            query.Parameters.AddWithValue("@service_pin_required", servicePinRequired ? 1 : 0);
                            query.Parameters.AddWithValue("@pw_reset_requested", passwordResetRequested ? 1 : 0);
                            query.Parameters.AddWithValue("@uuid", uuid);
                            query.Parameters.AddWithValue("@steuer_nummer", steuerNummer);
                            query.Parameters.AddWithValue("@steuer_id", steuerId);

                            // Matching on OriginalId rather than Id is what lets a changed Id be
                            // stored: the row is found under its old GUID and its guid column is
                            // set to the new one.
                            query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

                            Manager.DatabaseQuery(this, query);
                            query.Prepare();
                            try
                            {
                                query.ExecuteNonQuery();
                                // The cache entry moves from the old GUID to the new one only
                                // after the UPDATE has succeeded, and OriginalId then follows Id
                                // so the next Save matches the new GUID.
                                if (OriginalId != Id)
                                {
                                    Cache.Remove(OriginalId.Value);
                                    Cache.Add(Id.Value, this);
                                    OriginalId = Id;
                                }
                                ChangesMade = false;
                            }
                            catch (Exception exception)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                            }
                        }
                    Manager.Release(connection);
                }
        }

        /// <summary>
        /// Marks the customer deleted first in the remote database and then in the local one, then
        /// drops it from the cache and disposes it. The local step runs even when the remote step
        /// fails or no remote connection exists; only a successful local update removes the
        /// instance from the cache, sets Deleted and disposes it, after which every setter throws
        /// RecordDeletedException.
        /// </summary>
        public void Delete()
        {
            // ReSharper disable once InvertIf
            // remote Datenbank
            using (var remote = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                // The remote row gets deleted = 1 together with a fixed timestamp literal; the
                // first step of Sync reads remote rows with deleted = 1 and removes them from the
                // local table.
                if (remote != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("UPDATE `customer` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", remote))
                    {
                        query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, query);
                        query.Prepare();
                        try
                        {
                            query.ExecuteNonQuery();
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(remote);
            }
            // The local row is soft-deleted with a fresh timestamp and stays in the table until a
            // Sync removes it. If the remote step above failed, this newer local timestamp makes
            // Sync copy deleted = 1 to the remote row, and a later Sync then removes the local
            // row.
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("UPDATE `customer` SET tstamp = NOW(), deleted = 1 WHERE guid = @oid", connection))
                    {
                        query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, query);
                        query.Prepare();
                        try
                        {
                            query.ExecuteNonQuery();

                            //Eintrag aus dem Cache entfernen
                            if (Cache.ContainsKey(OriginalId.Value)) Cache.Remove(OriginalId.Value);

                            // Deleted is set before Dispose; Dispose keeps the flag, so the
                            // disposed instance still rejects changes.
                            Deleted = true;
                            Dispose();
                        }
                        catch (Exception exception)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
                        }
                    }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Refreshes this instance from the local row by forcing NachId, which overwrites the
        /// cached object for OriginalId in place; the returned reference is not used because it is
        /// this same object when this instance is the cached one. Unsaved edits are discarded.
        /// </summary>
        public void Reload()
        {
            // lokale Instanz aktualisieren
            if (OriginalId != null)
                NachId(OriginalId.Value, true);
        }

        /// <summary>
        /// Two-way synchronisation of the customer table between the local and the remote database,
        /// decided per row by the tstamp column. Rows deleted remotely are first removed locally;
        /// then rows present on only one side are inserted on the other, and for rows on both sides
        /// the later tstamp wins and is copied together with the data, so both sides match
        /// afterwards and the row is skipped next time. The outcome goes into Global.SyncResult and
        /// errors are logged, not thrown.
        /// </summary>
        public static void Sync()
        {
            // Returns at once while a customer sync is running or syncing is paused, so
            // overlapping calls do nothing.
            if (Syncing || Manager.PauseSync) return;
            // Both the table's own flag and the manager-wide flag are raised here and lowered
            // again after the try/catch, also when the sync failed.
            Manager.Syncing = Syncing = true;
            // Reports the start with zero totals before any counts are known.
            Global.ProgressForm.ProgressCallback("Kundenstamm sync", 0, 0, false);

            //synct die TimeStamps mit der entfernte Datenbank + ignorieren ungeänderte Datenbankeinträge + löschen unnötige Einträge + aktualisieren geänderte Datensätze + und fügt noch nicht vorhandene Datensätzen hinzu.
            try
            {
                //lokale DB öffnen
                using (var connection = Manager.NewConnection)
                //entfernte DB öffnen
                using (var remote = Valnezo.RemoteDatabase.Manager.NewConnection)
                {

                    //Variablen initialisieren
                    Dictionary<Guid, DateTime> localRecords = new Dictionary<Guid, DateTime>(); //lokale Datensätze
                    // The remote map holds only rows with deleted = 0, while localRecords holds
                    // every local row, soft-deleted ones included.
                    Dictionary<Guid, DateTime> remoteRecords = new Dictionary<Guid, DateTime>(); //entfernte Datensätze

                    //Sammel-Listen vorbereiten
                    Dictionary<string, byte[]> missingRemotely = new Dictionary<string, byte[]>(); //nur lokal vorhandene Datensätze

                    // Keys in these dictionaries are parameter names such as @id1 and @id2, values
                    // the 16-byte GUIDs; the names are later joined into an IN list and the bytes
                    // bound to them.
                    Dictionary<string, byte[]> missingLocally = new Dictionary<string, byte[]>(); //nur entfernt vorhandene Datensätze

                    List<Guid> overwriteLocal = new List<Guid>(); // lokal zu überschreibende Datensätze
                    List<Guid> overwriteRemote = new List<Guid>(); // entfernt zu überschreibende Datensätze

                    Dictionary<string, byte[]> toLoadLocally = new Dictionary<string, byte[]>(); //aus der entfernten Datenbank zu übernehmende Datensätze
                    Dictionary<string, byte[]> toStoreRemotely = new Dictionary<string, byte[]>(); //in die entfernte Datenbank zu übertragende Datensätze

                    //Records, welche auf anderer Seite gelöscht wurden, aber hier noch gefunden werden können, muss auf das Löschen hier vorbereitet werden.
                    Dictionary<string, byte[]> toRemoveLocally = new Dictionary<string, byte[]>(); //lokale Datensätze zu löschen.

                    //entfernte Datenbank nach Kundenstamm fragen
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `guid` FROM `customer` WHERE deleted = 1", remote))
                    using (MySqlConnector.MySqlDataReader resultset = query.ExecuteReader())
                    {
                        // Parameter numbering starts at @id1.
                        int x = 0;
                        while (resultset.Read())
                        {
                            //GUID holen
                            x++;
                            byte[] Id = new byte[16];
                            resultset.GetBytes(resultset.GetOrdinal("guid"), 0, Id, 0, 16);
                            // Example: three remotely deleted rows give @id1, @id2 and @id3, and
                            // the DELETE below reads WHERE guid IN (@id1,@id2,@id3) with the bytes
                            // bound to those names.
                            toRemoveLocally.Add("@id" + x, Id);
                        }
                        resultset.Close();
                    }

                    if (toRemoveLocally.Count > 0)
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("DELETE FROM `customer` WHERE guid IN (" + string.Join(",", toRemoveLocally.Keys.Select(x => x).ToArray()) + ")", connection))
                        {
                            //Query-Parameter bestücken
                            foreach (KeyValuePair<string, byte[]> o in toRemoveLocally)
                                query.Parameters.AddWithValue(o.Key, o.Value);
                            Manager.DatabaseQuery(null, query);
                            query.Prepare();

                            // The rows are removed physically from the local table, not flagged as
                            // deleted.
                            query.ExecuteNonQuery();
                            //Datensätze werden automatisch beim nächsten zugriff nachgeladen
                        }

                    //lokale und entfernte Datenbank nach Timestamps fragen
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `customer`", connection))
                    using (MySqlConnector.MySqlDataReader resultset = query.ExecuteReader())
                    {
                        while (resultset.Read())
                        {
                            //GUID holen
                            byte[] Id = new byte[16];
                            resultset.GetBytes(resultset.GetOrdinal("guid"), 0, Id, 0, 16);
                            Guid ID = new Guid(Id);

                            // Soft-deleted local rows are included, so a local delete with its
                            // newer timestamp can be pushed to the remote row.
                            localRecords.Add(ID, resultset.GetDateTime("tstamp"));
                        }
                        resultset.Close();
                    }
                    using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `customer` WHERE deleted = 0", remote))
                    using (MySqlConnector.MySqlDataReader resultset = query.ExecuteReader())
                    {
                        while (resultset.Read())
                        {
                            //GUID holen
                            byte[] Id = new byte[16];
                            resultset.GetBytes(resultset.GetOrdinal("guid"), 0, Id, 0, 16);
                            Guid ID = new Guid(Id);

                            remoteRecords.Add(ID, resultset.GetDateTime("tstamp"));
                        }
                        resultset.Close();
                    }


                    //vergleichen
                    int i = 0;
                    // Rows found only locally go to missingRemotely; for rows on both sides the
                    // later tstamp wins, e.g. local 10:05 against remote 10:00 puts the row into
                    // overwriteRemote and the reverse into overwriteLocal, while equal timestamps
                    // are left alone.
                    foreach (Guid key in localRecords.Keys)
                    {
                        if (!remoteRecords.ContainsKey(key))
                        {
                            //remote fehlt, entfernt hinzufügen
                            i++;
                            missingRemotely.Add("@id" + i.ToString(), key.ToByteArray());
                        }
                        else if (remoteRecords[key] < localRecords[key])
                        {
                            //remote älter, remote überschreiben
                            overwriteRemote.Add(key);
                        }
                        else if (remoteRecords[key] > localRecords[key])
                        {
                            //lokal übernehmen, lokal überschreiben
                            overwriteLocal.Add(key);
                        }
                    }
                    // The counter restarts because missingLocally is a separate dictionary with
                    // its own @id names.
                    i = 0;
                    // Only presence matters here, since rows on both sides were already classified
                    // in the first loop.
                    foreach (Guid key in remoteRecords.Keys)
                    {
                        if (!localRecords.ContainsKey(key))
                        {
                            //lokal fehlt, lokal hinzufügen
                            i++;
                            missingLocally.Add("@id" + i.ToString(), key.ToByteArray());
                        }
                    }

                    // j runs on across both sources so the names stay unique in the merged
                    // dictionary: with two missing and one outdated row, toLoadLocally gets @id1
                    // and @id2 from missingLocally and @id3 from overwriteLocal.
                    int j = 0;
                    foreach (KeyValuePair<string, byte[]> a in missingLocally)
                    {
                        j++;
                        toLoadLocally.Add("@id" + j.ToString(), a.Value);
                    }
                    foreach (Guid overwrite in overwriteLocal)
                    {
                        j++;
                        toLoadLocally.Add("@id" + j.ToString(), overwrite.ToByteArray());
                    }
                    // Same merging for the upload side, restarting at @id1.
                    j = 0;
                    foreach (KeyValuePair<string, byte[]> d in missingRemotely)
                    {
                        j++;
                        toStoreRemotely.Add("@id" + j.ToString(), d.Value);
                    }
                    foreach (Guid overwrite in overwriteRemote)
                    {
                        j++;
                        toStoreRemotely.Add("@id" + j.ToString(), overwrite.ToByteArray());
                    }

                    //Gesamtanzahl notieren
                    uint progressMessages = (uint)(toLoadLocally.Count + toStoreRemotely.Count);
                    // Total work is the number of rows to download plus rows to upload; each
                    // processed row advances progressCurrent by one.
                    uint progressCurrent = 0;
                    Global.ProgressForm.ProgressCallback("Kundenstamm sync", progressMessages, progressCurrent, false);

                    //mit entfernter Datenbank sync
                    if (toLoadLocally.Count > 0)
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `customer`.* FROM `customer` WHERE guid IN (" + string.Join(",", toLoadLocally.Keys.Select(x => x).ToArray()) + ")", remote))
                        {
                            //Query-Parameter bestücken
                            foreach (KeyValuePair<string, byte[]> o in toLoadLocally)
                                query.Parameters.AddWithValue(o.Key, o.Value);
                            // Fetches all rows to download in one query over the remote
                            // connection; the IN list names come from the keys of toLoadLocally.
                            Manager.DatabaseQuery(null, query);
                            using (MySqlConnector.MySqlDataReader resultset = query.ExecuteReader())
                            {
                                while (resultset.Read())
                                {
                                    //GUID holen
                                    byte[] Id = new byte[16];
                                    resultset.GetBytes(resultset.GetOrdinal("guid"), 0, Id, 0, 16);
                                    Guid ID = new Guid(Id);

                                    //ist der Datensatz neu?
                                    bool newRecord = false;
                                    // A row counts as new when its GUID is among missingLocally,
                                    // compared byte by byte; otherwise it came from overwriteLocal
                                    // and is updated in place.
                                    foreach (byte[] checkRecord in missingLocally.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(Id, checkRecord))
                                        {
                                            newRecord = true;
                                            break;
                                        }
                                    }

                                    //Datensatz anlegen
                                    using (MySqlConnector.MySqlCommand query2 = new MySqlConnector.MySqlCommand(newRecord ? "INSERT INTO `customer` SET " +
                                            "discount = @discount, " +
                                            "automatic_billing = @automatic_billing, " +
                                            "automatic_billing_day = @automatic_billing_day, " +
                                            "local_reference = @local_reference, " +
                                            "number_formatted = @number_formatted, " +
                                            "may_buy_on_credit = @may_buy_on_credit, " +
                                            "group_bills_by_month = @groupBillsByMonth, " +
                                            "group_bills_by_reference = @groupBillsByReference, " +
                                            "parent_guid = @parent, " +
                                            "number_offset = @number_offset, " +
                                            "crdate = @crdate, " +
                                            "number = @number, " +
                                            "first_name = @first_name, " +
                                            "last_name = @last_name," +
                                            "company_name = @company_name," +
                                            "title = @title, " +
                                            "address_1 = @address_1, " +
                                            "address_2 = @address_2, " +
                                            "zipcode = @zipcode, " +
                                            "city = @city, " +
                                            "country = @country, " +
                                            "email = @email, " +
                                            "phone = @phone, " +
                                            "password = @password, " +
                                            "disabled = @disabled, " +
                                            "service_pin = @service_pin, " +
                                            "service_pin_required = @service_pin_required, " +
                                            "tstamp = @tstamp, " +
                                            "pw_reset_requested = @pw_reset_requested, " +
                                            "steuer_nummer = @steuer_nummer," +
                                            "steuer_id = @steuer_id," +
                                            "idcard_guid = @idcard_guid," +
                                            "ignore_invoice = @ignore_invoice," +
                                            "inherit_discount = @inherit_discount," +
                                            "uuid = @uuid, " +
                                            "guid = @guid" :
                                            //Datensatz aktualisieren
                                            "UPDATE `customer` SET " +
                                            "deleted = @deleted," +
                                            "discount = @discount, " +
                                            "automatic_billing = @automatic_billing, " +
                                            "automatic_billing_day = @automatic_billing_day, " +
                                            "local_reference = @local_reference, " +
                                            "number_formatted = @number_formatted, " +
                                            "may_buy_on_credit = @may_buy_on_credit, " +
                                            "group_bills_by_month = @groupBillsByMonth, " +
                                            "group_bills_by_reference = @groupBillsByReference, " +
                                            "parent_guid = @parent, " +
                                            "number_offset = @number_offset, " +
                                            "crdate = @crdate, " +
                                            "number = @number, " +
                                            "first_name = @first_name, " +
                                            "last_name = @last_name," +
                                            "company_name = @company_name," +
                                            "title = @title, " +
                                            "address_1 = @address_1, " +
                                            "address_2 = @address_2, " +
                                            "zipcode = @zipcode, " +
                                            "city = @city, " +
                                            "country = @country, " +
                                            "email = @email, " +
                                            "phone = @phone, " +
                                            "password = @password, " +
                                            "disabled = @disabled, " +
                                            "service_pin = @service_pin, " +
                                            "service_pin_required = @service_pin_required, " +
                                            "tstamp = @tstamp, " +
                                            "pw_reset_requested = @pw_reset_requested, " +
                                            "steuer_nummer = @steuer_nummer," +
                                            "steuer_id = @steuer_id," +
                                            "idcard_guid = @idcard_guid," +
                                            "ignore_invoice = @ignore_invoice," +
                                            "inherit_discount = @inherit_discount," +
                                            "uuid = @uuid " +
                                            "WHERE guid = @guid", connection))
                                    {
                                        // Progress advances before the write, so the counter
                                        // reflects rows started.
                                        progressCurrent++;
                                        Global.ProgressForm.ProgressCallback("Kundenstamm sync", progressMessages, progressCurrent, false);

                                        // The raw 16 bytes read above are bound as the guid, used
                                        // as the inserted value or in the UPDATE's WHERE clause.
                                        query2.Parameters.AddWithValue("@guid", Id);

                                        // Copying the source tstamp instead of using NOW() leaves
                                        // both sides with the same timestamp, so the next
                                        // comparison treats the row as in sync.
                                        query2.Parameters.AddWithValue("@tstamp", resultset.GetDateTime("tstamp"));
                                        try
                                        {
                                            // If crdate cannot be read, the row's tstamp is used
                                            // as creation date.
                                            query2.Parameters.AddWithValue("@crdate", resultset.GetDateTime("crdate"));
                                        }
                                        catch { query2.Parameters.AddWithValue("@crdate", resultset.GetDateTime("tstamp")); }
                                        query2.Parameters.AddWithValue("@deleted", resultset.GetUInt16("deleted"));
                                        query2.Parameters.AddWithValue("@discount", resultset.GetDecimal("discount"));
                                        query2.Parameters.AddWithValue("@automatic_billing", resultset.GetUInt32("automatic_billing"));
                                        query2.Parameters.AddWithValue("@automatic_billing_day", resultset.GetUInt32("automatic_billing_day"));
                                        query2.Parameters.AddWithValue("@local_reference", resultset.GetString("local_reference"));
                                        query2.Parameters.AddWithValue("@number_formatted", resultset.GetString("number_formatted"));
                                        query2.Parameters.AddWithValue("@may_buy_on_credit", resultset.GetUInt16("may_buy_on_credit"));
                                        query2.Parameters.AddWithValue("@groupBillsByMonth", resultset.GetUInt16("group_bills_by_month"));
                                        query2.Parameters.AddWithValue("@groupBillsByReference", resultset.GetUInt16("group_bills_by_reference"));
                                        // A NULL parent_guid is sent on as NULL.
                                        if (resultset.IsDBNull(resultset.GetOrdinal("parent_guid")))
                                            query2.Parameters.AddWithValue("@parent", null);
                                        else
                                        {
                                            byte[] parent = new byte[16];
                                            resultset.GetBytes(resultset.GetOrdinal("parent_guid"), 0, parent, 0, 16);
                                            query2.Parameters.AddWithValue("@parent", parent);
                                        }
                                        query2.Parameters.AddWithValue("@number_offset", resultset.GetUInt64("number_offset"));
                                        query2.Parameters.AddWithValue("@number", resultset.GetUInt32("number"));
                                        query2.Parameters.AddWithValue("@first_name", resultset.GetString("first_name"));
                                        query2.Parameters.AddWithValue("@last_name", resultset.GetString("last_name"));
                                        query2.Parameters.AddWithValue("@company_name", resultset.GetString("company_name"));
                                        query2.Parameters.AddWithValue("@title", resultset.GetString("title"));
                                        query2.Parameters.AddWithValue("@address_1", resultset.GetString("address_1"));
                                        query2.Parameters.AddWithValue("@address_2", resultset.GetString("address_2"));
                                        query2.Parameters.AddWithValue("@zipcode", resultset.GetString("zipcode"));
                                        query2.Parameters.AddWithValue("@city", resultset.GetString("city"));
                                        query2.Parameters.AddWithValue("@country", resultset.GetString("country"));
                                        query2.Parameters.AddWithValue("@email", resultset.GetString("email"));
                                        query2.Parameters.AddWithValue("@phone", resultset.GetString("phone"));
                                        query2.Parameters.AddWithValue("@password", resultset.GetString("password"));
                                        query2.Parameters.AddWithValue("@disabled", resultset.GetByte("disabled"));
                                        query2.Parameters.AddWithValue("@service_pin", resultset.GetString("service_pin"));
                                        query2.Parameters.AddWithValue("@service_pin_required", resultset.GetByte("service_pin_required"));
                                        query2.Parameters.AddWithValue("@pw_reset_requested", resultset.GetByte("pw_reset_requested"));
                                        query2.Parameters.AddWithValue("@steuer_nummer", resultset.GetString("steuer_nummer"));
                                        query2.Parameters.AddWithValue("@steuer_id", resultset.GetString("steuer_id"));
                                        if (resultset.IsDBNull(resultset.GetOrdinal("idcard_guid")))
                                            query2.Parameters.AddWithValue("@idcard_guid", null);
                                        else
                                        {
                                            byte[] idCard = new byte[16];
                                            resultset.GetBytes(resultset.GetOrdinal("idcard_guid"), 0, idCard, 0, 16);
                                            query2.Parameters.AddWithValue("@idcard_guid", idCard);
                                        }
                                        query2.Parameters.AddWithValue("@ignore_invoice", resultset.GetByte("ignore_invoice"));
                                        query2.Parameters.AddWithValue("@inherit_discount", resultset.GetByte("inherit_discount"));
                                        query2.Parameters.AddWithValue("@uuid", resultset.GetString("uuid"));

                                        Manager.DatabaseQuery(null, query2);
                                        query2.Prepare();
                                        // Each row is written with its own statement while the
                                        // remote reader stays open on its own connection;
                                        // NachId(ID, true) then re-parses the new local row into
                                        // the cached instance.
                                        query2.ExecuteNonQuery();

                                        //lokalen Cache aktualisieren
                                        NachId(ID, true);
                                    }
                                }
                                resultset.Close();
                            }
                        }
                    if (toStoreRemotely.Count > 0)
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT `customer`.* FROM `customer` WHERE guid IN (" + string.Join(",", toStoreRemotely.Keys.Select(x => x.ToString()).ToArray()) + ")", connection))
                        {
                            //Query-Parameter bestücken
                            foreach (KeyValuePair<string, byte[]> o in toStoreRemotely)
                                query.Parameters.AddWithValue(o.Key, o.Value);
                            // Upload side: the local rows named in toStoreRemotely are read and
                            // written to the remote database with the same INSERT or UPDATE
                            // choice, deciding newness against missingRemotely.
                            Manager.DatabaseQuery(null, query);
                            query.Prepare();
                            using (MySqlConnector.MySqlDataReader resultset = query.ExecuteReader())
                            {
                                while (resultset.Read())
                                {
                                    //GUID holen
                                    byte[] Id = new byte[16];
                                    resultset.GetBytes(resultset.GetOrdinal("guid"), 0, Id, 0, 16);
                                    Guid ID = new Guid(Id);

                                    //ist der Datensatz neu?
                                    bool newRecord = false;
                                    foreach (byte[] checkRecord in missingRemotely.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(Id, checkRecord))
                                        {
                                            newRecord = true;
                                            break;
                                        }
                                    }

                                    //Datensatz anlegen
                                    using (MySqlConnector.MySqlCommand query2 = new MySqlConnector.MySqlCommand(newRecord ? "INSERT INTO `customer` SET " +
                                            "deleted = @deleted," +
                                            "discount = @discount, " +
                                            "automatic_billing = @automatic_billing, " +
                                            "automatic_billing_day = @automatic_billing_day, " +
                                            "local_reference = @local_reference, " +
                                            "number_formatted = @number_formatted, " +
                                            "may_buy_on_credit = @may_buy_on_credit, " +
                                            "group_bills_by_month = @groupBillsByMonth, " +
                                            "group_bills_by_reference = @groupBillsByReference, " +
                                            "parent_guid = @parent, " +
                                            "number_offset = @number_offset, " +
                                            "crdate = @crdate, " +
                                            "number = @number, " +
                                            "first_name = @first_name, " +
                                            "last_name = @last_name," +
                                            "company_name = @company_name," +
                                            "title = @title, " +
                                            "address_1 = @address_1, " +
                                            "address_2 = @address_2, " +
                                            "zipcode = @zipcode, " +
                                            "city = @city, " +
                                            "country = @country, " +
                                            "email = @email, " +
                                            "phone = @phone, " +
                                            "password = @password, " +
                                            "disabled = @disabled, " +
                                            "service_pin = @service_pin, " +
                                            "service_pin_required = @service_pin_required, " +
                                            "tstamp = @tstamp, " +
                                            "pw_reset_requested = @pw_reset_requested, " +
                                            "steuer_nummer = @steuer_nummer," +
                                            "steuer_id = @steuer_id," +
                                            "idcard_guid = @idcard_guid," +
                                            "ignore_invoice = @ignore_invoice," +
                                            "inherit_discount = @inherit_discount," +
                                            "uuid = @uuid, " +
                                            "guid = @guid" :
                                            //Datensatz aktualisieren
                                            "UPDATE `customer` SET " +
                                            "deleted = @deleted," +
                                            "discount = @discount, " +
                                            "automatic_billing = @automatic_billing, " +
                                            "automatic_billing_day = @automatic_billing_day, " +
                                            "local_reference = @local_reference, " +
                                            "number_formatted = @number_formatted, " +
                                            "may_buy_on_credit = @may_buy_on_credit, " +
                                            "group_bills_by_month = @groupBillsByMonth, " +
                                            "group_bills_by_reference = @groupBillsByReference, " +
                                            "parent_guid = @parent, " +
                                            "number_offset = @number_offset, " +
                                            "crdate = @crdate, " +
                                            "number = @number, " +
                                            "first_name = @first_name, " +
                                            "last_name = @last_name," +
                                            "company_name = @company_name," +
                                            "title = @title, " +
                                            "address_1 = @address_1, " +
                                            "address_2 = @address_2, " +
                                            "zipcode = @zipcode, " +
                                            "city = @city, " +
                                            "country = @country, " +
                                            "email = @email, " +
                                            "phone = @phone, " +
                                            "password = @password, " +
                                            "disabled = @disabled, " +
                                            "service_pin = @service_pin, " +
                                            "service_pin_required = @service_pin_required, " +
                                            "tstamp = @tstamp, " +
                                            "pw_reset_requested = @pw_reset_requested, " +
                                            "steuer_nummer = @steuer_nummer," +
                                            "steuer_id = @steuer_id," +
                                            "idcard_guid = @idcard_guid," +
                                            "ignore_invoice = @ignore_invoice," +
                                            "inherit_discount = @inherit_discount," +
                                            "uuid = @uuid " +
                                            "WHERE    guid = @guid", remote))
                                    { 
                                        progressCurrent++;
                                        Global.ProgressForm.ProgressCallback("Kundenstamm sync", progressMessages, progressCurrent, false);

                                        query2.Parameters.AddWithValue("@guid", Id);

                                        // The local tstamp travels with the row, so afterwards the
                                        // remote timestamp equals the local one.
                                        query2.Parameters.AddWithValue("@tstamp", resultset.GetDateTime("tstamp"));
                                        try
                                        {
                                            query2.Parameters.AddWithValue("@crdate", resultset.GetDateTime("crdate"));
                                        }
                                        catch { query2.Parameters.AddWithValue("@crdate", resultset.GetDateTime("tstamp")); }
                                        // Locally soft-deleted rows carry deleted = 1 here, which
                                        // is how a local delete reaches the remote table.
                                        query2.Parameters.AddWithValue("@deleted", resultset.GetUInt16("deleted"));
                                        query2.Parameters.AddWithValue("@discount", resultset.GetDecimal("discount"));
                                        query2.Parameters.AddWithValue("@automatic_billing", resultset.GetUInt32("automatic_billing"));
                                        query2.Parameters.AddWithValue("@automatic_billing_day", resultset.GetUInt32("automatic_billing_day"));
                                        query2.Parameters.AddWithValue("@local_reference", resultset.GetString("local_reference"));
                                        query2.Parameters.AddWithValue("@number_formatted", resultset.GetString("number_formatted"));
                                        query2.Parameters.AddWithValue("@may_buy_on_credit", resultset.GetUInt16("may_buy_on_credit"));
                                        query2.Parameters.AddWithValue("@groupBillsByMonth", resultset.GetUInt16("group_bills_by_month"));
                                        query2.Parameters.AddWithValue("@groupBillsByReference", resultset.GetUInt16("group_bills_by_reference"));
                                        if (resultset.IsDBNull(resultset.GetOrdinal("parent_guid")))
                                            query2.Parameters.AddWithValue("@parent", null);
                                        else
                                        {
                                            byte[] parent = new byte[16];
                                            resultset.GetBytes(resultset.GetOrdinal("parent_guid"), 0, parent, 0, 16);
                                            query2.Parameters.AddWithValue("@parent", parent);
                                        }
                                        query2.Parameters.AddWithValue("@number_offset", resultset.GetUInt64("number_offset"));
                                        query2.Parameters.AddWithValue("@number", resultset.GetUInt32("number"));
                                        query2.Parameters.AddWithValue("@first_name", resultset.GetString("first_name"));
                                        query2.Parameters.AddWithValue("@last_name", resultset.GetString("last_name"));
                                        query2.Parameters.AddWithValue("@company_name", resultset.GetString("company_name"));
                                        query2.Parameters.AddWithValue("@title", resultset.GetString("title"));
                                        query2.Parameters.AddWithValue("@address_1", resultset.GetString("address_1"));
                                        query2.Parameters.AddWithValue("@address_2", resultset.GetString("address_2"));
                                        query2.Parameters.AddWithValue("@zipcode", resultset.GetString("zipcode"));
                                        query2.Parameters.AddWithValue("@city", resultset.GetString("city"));
                                        query2.Parameters.AddWithValue("@country", resultset.GetString("country"));
                                        query2.Parameters.AddWithValue("@email", resultset.GetString("email"));
                                        query2.Parameters.AddWithValue("@phone", resultset.GetString("phone"));
                                        query2.Parameters.AddWithValue("@password", resultset.GetString("password"));
                                        query2.Parameters.AddWithValue("@disabled", resultset.GetByte("disabled"));
                                        query2.Parameters.AddWithValue("@service_pin", resultset.GetString("service_pin"));
                                        query2.Parameters.AddWithValue("@service_pin_required", resultset.GetByte("service_pin_required"));
                                        query2.Parameters.AddWithValue("@pw_reset_requested", resultset.GetByte("pw_reset_requested"));
                                        query2.Parameters.AddWithValue("@steuer_nummer", resultset.GetString("steuer_nummer"));
                                        query2.Parameters.AddWithValue("@steuer_id", resultset.GetString("steuer_id"));
                                        if (resultset.IsDBNull(resultset.GetOrdinal("idcard_guid")))
                                            query2.Parameters.AddWithValue("@idcard_guid", null);
                                        else
                                        {
                                            byte[] idCard = new byte[16];
                                            resultset.GetBytes(resultset.GetOrdinal("idcard_guid"), 0, idCard, 0, 16);
                                            query2.Parameters.AddWithValue("@idcard_guid", idCard);
                                        }
                                        query2.Parameters.AddWithValue("@ignore_invoice", resultset.GetByte("ignore_invoice"));
                                        query2.Parameters.AddWithValue("@inherit_discount", resultset.GetByte("inherit_discount"));
                                        query2.Parameters.AddWithValue("@uuid", resultset.GetString("uuid"));

                                        Manager.DatabaseQuery(null, query2);
                                        query2.Prepare();
                                        // No cache refresh happens on this side, since the local
                                        // row was the source.
                                        query2.ExecuteNonQuery();
                                    }
                                }
                                resultset.Close();
                            }
                        }
                }
                // Reached only when every step ran without an exception; the empty message marks
                // success.
                Global.SyncResult.Kunde = true;
                Global.SyncResult.KundeMessage = "";
            }
            catch (Exception exception)
            {
                // Any exception stops the rest of the sync at that point; statements that already
                // ran are not rolled back by this code.
                Global.SyncResult.Kunde = false;
                Global.SyncResult.KundeMessage = exception.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.Kunde:Sync", "Fehler bei der Datenbankabfrage", exception, Valnezo.Log.Type.Warning);
            }
            Manager.Syncing = Syncing = false;
        }

        #endregion

        /// <summary>
        /// Draws random GUIDs until one is not present in the local customer table, counting
        /// deleted rows too because the query has no deleted filter. Collisions between random
        /// GUIDs are extremely unlikely, so the loop normally runs once.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid i;
                using (var connection = Manager.NewConnection)
                {
                    do
                    {
                        i = Guid.NewGuid();
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `customer` WHERE `guid` = @guid", connection))
                        {
                            query.Parameters.AddWithValue("@guid", i.ToByteArray());
                            query.Prepare();
                            // MySQL returns COUNT(*) as a 64-bit integer, which is why the scalar
                            // is cast to long.
                            Manager.DatabaseQuery(null, query);
                            //falls COUNT = 0
                            if ((long)query.ExecuteScalar() == 0) return i;
                        }
                    } while (true);
                }
            }
        }
        
        /// <summary>
        /// Inserts a new customer into the local database with a fresh number, formatted number and
        /// GUID and returns it loaded through NachId. The password column gets a fixed literal with
        /// a reset flagged, no service PIN is required and no ID scan is linked. On failure the
        /// user is asked whether to retry: Retry repeats the whole attempt with a new number and
        /// GUID, Cancel ends it and null is returned. Inside this static method the parameters
        /// shadow the instance properties of the same names, so Title, Email and the like refer to
        /// the arguments.
        /// </summary>
        public static Kunde Create(string Title, string FirstName, string LastName, string CompanyName, string Adress1, string Adress2, string Country, string Zip, string City, string Phone, string Email, bool Disabled, bool MayBuyOnCredit, Guid Parent, decimal Discount, int BillingInterval, int BillingValue, string LocalReference, bool GroupBillsByMonth, bool GroupBillsByReference, string Uuid, string Steuernummer, string SteuerID, bool IgnoreInvoice, bool InheritDiscount)
        {
            // The loop repeats while neither flag is set; the non-short-circuit & gives the same
            // result as && here.
            bool success = false;
            bool abort = false;
            Kunde insertedCustomer = null;
            do
            {
                try
                {

                    //lokale Datenbank
                    using (var connection = Manager.NewConnection)
                    {
                        if (connection != null)
                        {
                            //Nummer bestimmen
                            uint nummer = NächsteKundenNummer;

                            // tstamp and crdate are set to NOW(), so the new row exists only
                            // locally until the next Sync uploads it as missing remotely.
                            using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("INSERT INTO `customer` SET " +
                            "`tstamp` = NOW(), " +
                            "`crdate` = NOW(), " +
                            "discount = @discount, " +
                            "automatic_billing = @automatic_billing, " +
                            "automatic_billing_day = @automatic_billing_day, " +
                            "may_buy_on_credit = @maybuyoncredit, " +
                            "group_bills_by_month = @groupBillsByMonth, " +
                            "group_bills_by_reference = @groupBillsByReference, " +
                            "parent_guid = @parent, " +
                            "`number` = @number, " +
                            "`first_name` = @first_name, " +
                            "`last_name` = @last_name, " +
                            "`company_name` = @company_name, " +
                            "`title` = @title, " +
                            "`address_1` = @address_1, " +
                            "`address_2` = @address_2, " +
                            "`zipcode` = @zipcode, " +
                            "`city` = @city, " +
                            "`country` = @country, " +
                            "`email` = @email, " +
                            "`phone` = @phone, `password` = '$$$', " +
                            "`disabled` = @disabled, " +
                            "`service_pin` = '', " +
                            "`service_pin_required` = 0, " +
                            "`pw_reset_requested` = 1," +
                            "`number_formatted`=@number_formatted," +
                            "`number_offset`=@number_offset, " +
                            "steuer_nummer = @steuer_nummer," +
                            "steuer_id = @steuer_id," +
                            "idcard_guid = @idcard_guid," +
                            "ignore_invoice = @ignore_invoice," +
                            "inherit_discount = @inherit_discount," +
                            "uuid=@uuid, " +
                            "`guid` = @guid", connection))
                            {
                                // NumberGenerator supplies both the formatted customer number and
                                // the offset stored with it.
                                NumberGenerator.NumberScheme nummerFormatted = NumberGenerator.GenerateNewCustomer();
                                // The GUID is chosen on the client and checked against the local
                                // table first; it is kept so the record can be fetched back after
                                // the INSERT.
                                var customerId = FreeGuid;
                                query.Parameters.AddWithValue("@guid", customerId.ToByteArray());
                                query.Parameters.AddWithValue("@number_offset", nummerFormatted.Offset);
                                query.Parameters.AddWithValue("@number_formatted", nummerFormatted.Formatted);
                                query.Parameters.AddWithValue("@local_reference", LocalReference);
                                query.Parameters.AddWithValue("@discount", Discount);
                                query.Parameters.AddWithValue("@automatic_billing", BillingInterval);
                                // Negative billing values are clamped: -2 becomes 0, while 5 stays
                                // 5.
                                query.Parameters.AddWithValue("@automatic_billing_day", Math.Max(0, BillingValue));
                                query.Parameters.AddWithValue("@maybuyoncredit", MayBuyOnCredit ? 1 : 0);
                                query.Parameters.AddWithValue("@groupBillsByMonth", GroupBillsByMonth ? 1 : 0);
                                query.Parameters.AddWithValue("@groupBillsByReference", GroupBillsByReference ? 1 : 0);
                                query.Parameters.AddWithValue("@parent", Parent.ToByteArray());
                                query.Parameters.AddWithValue("@number", nummer);
                                query.Parameters.AddWithValue("@first_name", FirstName);
                                query.Parameters.AddWithValue("@last_name", LastName);
                                query.Parameters.AddWithValue("@company_name", CompanyName);
                                query.Parameters.AddWithValue("@title", Title);
                                query.Parameters.AddWithValue("@address_1", Adress1);
                                query.Parameters.AddWithValue("@address_2", Adress2);
                                query.Parameters.AddWithValue("@zipcode", Zip);
                                query.Parameters.AddWithValue("@city", City);
                                query.Parameters.AddWithValue("@country", Country);
                                query.Parameters.AddWithValue("@email", Email);
                                query.Parameters.AddWithValue("@phone", Phone);
                                query.Parameters.AddWithValue("@disabled", Disabled ? 1 : 0);
                                query.Parameters.AddWithValue("@uuid", Uuid);
                                query.Parameters.AddWithValue("@steuer_nummer", Steuernummer);
                                query.Parameters.AddWithValue("@steuer_id", SteuerID);
                                // Bound as NULL so a new customer has no ID scan; ParseFromResult
                                // maps that to Guid.Empty.
                                query.Parameters.AddWithValue("@idcard_guid", null);
                                query.Parameters.AddWithValue("@ignore_invoice", IgnoreInvoice ? 1 : 0);
                                query.Parameters.AddWithValue("@inherit_discount", InheritDiscount ? 1 : 0);

                                query.Prepare();
                                Manager.DatabaseQuery(null, query);
                                query.ExecuteNonQuery();
                                // success is set right after the INSERT, so the loop ends even if
                                // the following NachId returns null.
                                success = true;

                                insertedCustomer = NachId(customerId);
                            }
                        }
                        else
                        {
                            // A missing connection is turned into an exception so that it reaches
                            // the retry dialog below.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(connection);
                    }
                }
                catch (Exception err)
                {
                    // Without an owner form the dialog includes the error text; with one it only
                    // asks whether to retry. Cancel sets abort, Retry leaves both flags false and
                    // the loop runs again.
                    abort = Global.CurrentForm == null ?
                        (MessageBox.Show("Fehler beim anlegen des Nutzers.\n\n" + err.Message + "\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel) :
                        (MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Nutzers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel);
                }
            } while (!success & !abort);
            // Null after Cancel, otherwise the freshly loaded customer.
            return insertedCustomer;
        }

        /// <summary>
        /// Gets the Warenkorb records that Warenkorb.ByCustomer returns for this customer's Id and
        /// yields their distinct, non-blank Reference values, sorted with the default string
        /// comparison.
        /// </summary>
        public string[] AlleReferenzen
        {
            get
            {
                List<string> result = new List<string>();
                GuidRecordCollection<Warenkorb> invoices = Warenkorb.ByCustomer(this.Id.Value);
                foreach (Warenkorb invoice in invoices.Values)
                {
                    // Contains on the list keeps the first occurrence of each reference; the check
                    // is linear, so cost grows quadratically with the number of distinct
                    // references.
                    if (!result.Contains(invoice.Reference) && !String.IsNullOrWhiteSpace(invoice.Reference))
                        result.Add(invoice.Reference);
                }
                result.Sort();
                return result.ToArray();
            }
        }
        /// <summary>
        /// Like AlleReferenzen, limited to records created after the moment exactly three months
        /// before now.
        /// </summary>
        public string[] ReferenzenDerLetztenDreiMonate
        {
            get
            {
                List<string> result = new List<string>();
                GuidRecordCollection<Warenkorb> invoices = Warenkorb.ByCustomer(this.Id.Value);
                // AddMonths clamps to the last valid day: called on 31 May it yields 28 February,
                // or 29 in a leap year, at the same time of day.
                var earlierDate = DateTime.Now.AddMonths(-3);
                foreach (Warenkorb invoice in invoices.Values)
                {
                    if (!result.Contains(invoice.Reference) && !String.IsNullOrWhiteSpace(invoice.Reference) && (invoice.CreateDate > earlierDate))
                        result.Add(invoice.Reference);
                }
                result.Sort();
                return result.ToArray();
            }
        }
        /// <summary>
        /// Same filter as ReferenzenDerLetztenDreiMonate, collecting the Kennzeichen values instead
        /// of Reference.
        /// </summary>
        public string[] KennzeichenDerLetztenDreiMonate
        {
            get
            {
                List<string> result = new List<string>();
                GuidRecordCollection<Warenkorb> invoices = Warenkorb.ByCustomer(this.Id.Value);
                var earlierDate = DateTime.Now.AddMonths(-3);
                foreach (Warenkorb invoice in invoices.Values)
                {
                    if (!result.Contains(invoice.Kennzeichen) && !String.IsNullOrWhiteSpace(invoice.Kennzeichen) && (invoice.CreateDate > earlierDate))
                        result.Add(invoice.Kennzeichen);
                }
                result.Sort();
                return result.ToArray();
            }
        }
        
         
        /// <summary>
        /// Next customer number: one more than the larger of the highest stored number and
        /// Terminal.customerNumberOffset, or offset plus one for an empty table. The MAX covers
        /// deleted rows as well, so numbers of deleted customers are not handed out again.
        /// </summary>
        public static uint NächsteKundenNummer
        {
            get
            {
                uint returnCode = 0;
                try
                {
                    using (var connection = Manager.NewConnection)
                    {
                        using (MySqlConnector.MySqlCommand query = new MySqlConnector.MySqlCommand("SELECT MAX(`number`) FROM `customer`", connection))
                        {
                            query.Prepare();
                            var rowResult = query.ExecuteScalar();
                            // Example: highest number 1041 with offset 1000 gives 1042; highest
                            // number 500 with offset 1000 gives 1001; no rows at all also give
                            // 1001.
                            returnCode = (rowResult is DBNull ? Terminal.customerNumberOffset : Math.Max((uint)rowResult, Terminal.customerNumberOffset)) + 1;
                        }
                        Manager.Release(connection);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including a missing connection, is rethrown as a general
                    // exception carrying the original message; in ParseFromResult it ends in the
                    // outer catch and drops the row, in Create it leads to the retry dialog.
                    throw new Exception("Konnte keine Verbindung zum lokalen Datenbankserver herstellen:\r\n\\n" + e.Message);
                }
                return returnCode;
            }
        }
        /// <summary>
        /// Returns true when no PIN is required or when pin equals the stored PIN exactly; e.g.
        /// with a required stored "1234", "1234" passes while " 1234" and null fail.
        /// </summary>
        public bool PrüfeServicePin(string pin)
        {
            return !servicePinRequired || servicePin == pin;
        }
        /// <summary>
        /// Decided by the topmost ancestor alone, so every customer of one tree gets the same
        /// answer; false when that ancestor cannot be loaded.
        /// </summary>
        public bool RechnungskaufMöglich
        {
            get
            {
                //egal, ob ich selbst den Kunde verwende oder untergeordnete Kunden damit einkaufen, der oberste übergeordneter Kunde muss Rechnungskauf erlauben.
                Kunde top = ÜbergeordneterKunde();
                return top != null && top.MayBuyOnCredit;
            }
        }

        // ReSharper disable once InconsistentNaming
        public bool HatOffeneRechnungen
        { get { return OffeneRechnungen.Count > 0; } }
        /// <summary>
        /// Unpaid Warenkorb records for every customer in this customer's tree, from the topmost
        /// ancestor down, as returned by Warenkorb.UnbezahlteFürKunde; HatOffeneRechnungen runs
        /// this full lookup just to test the count.
        /// </summary>
        public GuidRecordCollection<Warenkorb> OffeneRechnungen
        {
            get
            {
                List<Guid> subCustomerIds = new List<Guid>();
                // UntergeordneteKunden() uses cached instances and issues one child query per node
                // of the tree.
                foreach (KeyValuePair<Guid, Kunde> record in this.UntergeordneteKunden())
                {
                    subCustomerIds.Add(record.Key);
                }
                return Warenkorb.UnbezahlteFürKunde(subCustomerIds);
            }
        }

        /// <summary>
        /// Holds the two address lines of a Kunde and applies the owner's rules: changes to a
        /// deleted owner throw, and changes while tracking is on mark the owner changed, so Save
        /// writes address_1 and address_2.
        /// </summary>
        public class AdresszeilenCollection
        {
            private readonly Kunde parent;
            private string line1;
            private string line2;

            public string Line1
            {
                get { return line1; }
                set
                {
                    if (parent.Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                    line1 = value;
                    if (parent.TrackChanges) parent.ChangesMade = true;
                }
            }
            public string Line2
            {
                get { return line2; }
                set
                {
                    if (parent.Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                    line2 = value;
                    if (parent.TrackChanges) parent.ChangesMade = true;
                }
            }
            /// <summary>
            /// The owner is fixed at construction; Kunde creates one instance per record in its
            /// constructor and Dispose sets the reference to null.
            /// </summary>
            public AdresszeilenCollection(Kunde parent)
            {
                this.parent = parent;
            }
            /// <summary>
            /// Joins both lines with a single space, so two empty lines give a lone space.
            /// </summary>
            public override string ToString()
            { return line1 + " " + line2; }
        }

    /// <summary>
    /// Static guard for Sync, shared by all callers; being public, it lets other code see whether a
    /// customer sync is running.
    /// </summary>
    public static bool Syncing = false;
    }
}
