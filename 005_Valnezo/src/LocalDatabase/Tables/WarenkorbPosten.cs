/*
 * Maps rows of the local `cart_items` table to `WarenkorbPosten` objects and keeps one shared
 * instance per guid in a static cache, so every lookup of the same row returns the same object.
 * `ById`, `NachWarenkorb` and `All` read rows and pass each one to `ParseFromResult`, which fills
 * or refreshes the cached instance. Property setters mark the record as changed, and `Save` writes
 * those changes back with a fresh `tstamp`. `Delete` flags the row on the remote database before
 * removing it locally, and `Sync` reconciles the local and remote tables by guid and `tstamp`. The
 * `Create` overloads insert new rows behind a retry dialog, and `NächsteCodeNummer` picks the next
 * code number.
 */
using MySqlConnector;
using static Valnezo.Configuration;
using s2industries.ZUGFeRD;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance stands for one row of `cart_items`. Instances are built only by
    /// `ParseFromResult` through the protected constructor, so callers get them from the static
    /// lookups or from `Create`. `Deleted`, `TrackChanges`, `ChangesMade` and `Timestamp` come from
    /// `DatabaseTable`; every setter here and the `Save`/`Delete`/`Dispose` logic depend on them.
    /// </summary>
    public class WarenkorbPosten : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Used in every statement built with string interpolation. The INSERT and UPDATE texts
        /// inside `Sync` spell out `cart_items` literally, so renaming the table means changing
        /// those strings as well.
        /// </summary>
        public const string TableName = "cart_items";

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// The current key. `Save` compares it with `OriginalId` to detect a renamed row, and the
        /// UPDATE locates the row through `OriginalId`, not this value.
        /// </summary>
        private Guid? id;
        private Guid? cart;
        private Guid? productId;
        private String productName;
        private Boolean discountable;
        private Decimal amount;
        private String einheit;
        private UInt32? portionen;
        private Boolean atOnce;
        private Boolean variable;
        private Decimal water;
        Boolean verzoegerer;
        /// <summary>
        /// Nullable, unlike `einzelpreis`. A NULL or unreadable `price` column is kept as null and
        /// written back as NULL by `Save`.
        /// </summary>
        private Decimal? preis;
        private Decimal einzelpreis;
        private Decimal steuersatz;
        private Decimal staffelpreis;
        /// <summary>
        /// Nullable, but `ParseFromResult` falls back to zero rather than null when the column
        /// cannot be read. Because of that, a loaded record normally holds a value here.
        /// </summary>
        private Decimal? staffelmenge;
        private Guid? baseItem;
        private Decimal? discount;
        private Boolean zws;
        /// <summary>
        /// Raw bytes of the `code` blob column. `ParseFromResult` turns a NULL column into an empty
        /// array, so a loaded record never holds null here, although `Dispose` sets it to null.
        /// </summary>
        private Byte[] code;
        /// <summary>
        /// Mirrors `code_number`. The `Create` overloads insert 0. `NächsteCodeNummer` computes
        /// candidate values by querying this column across the table.
        /// </summary>
        private UInt64? codeNumber;
        private String abholbeleg;
        private String abholschein;
        /// <summary>
        /// Keys of `Dokument` records. `Guid.Empty` means no document: the read-only `Dokument`
        /// properties return null for it, and `Save` writes it as NULL.
        /// </summary>
        private Guid abholbelegA4PdfGuid;
        private Guid abholbelegA4HtmlGuid;
        private Guid abholbelegBonHtmlGuid;

        /// <summary>
        /// These three fields map to `mixed_tstamp`, `mixed` and `mixed_remaining`. When a column
        /// cannot be read, the fallbacks are `DateTime.MinValue`, `MixedState.Undefined` and -1.
        /// </summary>
        private DateTime mixedTimestamp;
        private MixedState mixed;
        private decimal mixedRemaining;

        /// <summary>
        /// Stored as its unsigned integer value in `quantity_code`. An unreadable value loads as
        /// `QuantityCodes.Unknown`.
        /// </summary>
        private QuantityCodes quantity_code;

        /// <summary>
        /// Every setter in this class follows the same pattern: it throws `RecordDeletedException`
        /// once `Deleted` is set, then flags `ChangesMade` only while `TrackChanges` is on.
        /// `ParseFromResult` turns tracking off while it fills a record, so loading never marks it
        /// dirty, and `Save` does nothing unless a later set happened.
        /// </summary>
        public Guid? Id
        {
            get { return id; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// The key the row has in the database. `Save` and `Delete` address the row with it. `Save`
        /// updates it to `Id` after a successful write, so a change of `Id` is applied as a rename
        /// of the row's guid.
        /// </summary>
        protected Guid? OriginalId { get; set; }

        /// <summary>
        /// Has only a private setter and is filled from `crdate` in `ParseFromResult`;
        /// `DateTime.MinValue` means the column could not be read.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        public Guid? Cart
        {
            get { return cart; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                cart = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Guid? ProductId
        {
            get { return productId; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                productId = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public String ProductName
        {
            get { return productName; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                productName = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Boolean Discountable
        {
            get { return discountable; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                discountable = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal Amount
        {
            get { return amount; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                amount = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public String Einheit
        {
            get { return einheit; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                einheit = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public UInt32? Portionen
        {
            get { return portionen; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                portionen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Boolean AtOnce
        {
            get { return atOnce; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                atOnce = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Boolean Variable
        {
            get { return variable; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                variable = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal Water
        {
            get { return water; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                water = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Boolean Verzoegerer
        {
            get { return verzoegerer; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                verzoegerer = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Loaded from `price`. A failed read, including a NULL column, yields null instead of
        /// zero, so `Save` sends NULL back rather than inventing a price.
        /// </summary>
        public Decimal? Preis
        {
            get { return preis; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                preis = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal Einzelpreis
        {
            get { return einzelpreis; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                einzelpreis = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal Steuersatz
        {
            get { return steuersatz; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                steuersatz = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal Staffelpreis
        {
            get { return staffelpreis; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                staffelpreis = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// When the column can't be read, it loads as `Decimal.Zero`. `Sync` copies it between
        /// databases without any null handling.
        /// </summary>
        public Decimal? Staffelmenge
        {
            get { return staffelmenge; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                staffelmenge = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Guid? BaseItem
        {
            get { return baseItem; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                baseItem = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Decimal? Discount
        {
            get { return discount; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                discount = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Boolean Zws
        {
            get { return zws; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                zws = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Assigning a new array replaces the reference; the bytes are not copied. `Save` writes
        /// the current array as a blob of its exact length, and a null array is written as an empty
        /// blob through its catch branch.
        /// </summary>
        public Byte[] Code
        {
            get { return code; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                code = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Null when `code_number` can't be read as an unsigned 64-bit value; `Save` writes null as
        /// NULL.
        /// </summary>
        public UInt64? CodeNumber
        {
            get { return codeNumber; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                codeNumber = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public String Abholbeleg
        {
            get { return abholbeleg; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                abholbeleg = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public String Abholschein
        {
            get { return abholschein; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                abholschein = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Set these document keys to `Guid.Empty` to detach a document. The row then stores NULL,
        /// and the matching `Dokument` property returns null.
        /// </summary>
        public Guid AbholbelegA4PdfGuid
        {
            get { return abholbelegA4PdfGuid; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                abholbelegA4PdfGuid = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Guid AbholbelegA4HtmlGuid
        {
            get { return abholbelegA4HtmlGuid; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                abholbelegA4HtmlGuid = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public Guid AbholbelegBonHtmlGuid
        {
            get { return abholbelegBonHtmlGuid; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                abholbelegBonHtmlGuid = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Falls back to `DateTime.MinValue` on load. `Sync` uses the same fallback when it cannot
        /// read the source value.
        /// </summary>
        public DateTime MixedTimestamp
        {
            get { return mixedTimestamp; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixedTimestamp = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public MixedState Mixed
        {
            get { return mixed; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixed = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// -1 is the value set when `mixed_remaining` cannot be read, so it can appear on loaded
        /// records alongside real quantities.
        /// </summary>
        public decimal MixedRemaining
        {
            get { return mixedRemaining; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixedRemaining = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Cast to `uint` in `Save` and read back with `GetUInt32`, so enum values must fit the
        /// unsigned column.
        /// </summary>
        public QuantityCodes Quantity_code
        {
            get { return quantity_code; }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                quantity_code = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Each access runs a fresh `Dokument.NachId` lookup and nothing is cached here. For
        /// example, with `AbholbelegA4PdfGuid` equal to `Guid.Empty` the result is null without any
        /// lookup.
        /// </summary>
        public Dokument AbholbelegA4Pdf { get { return AbholbelegA4PdfGuid == Guid.Empty ? null : Dokument.NachId(AbholbelegA4PdfGuid); } }
        public Dokument AbholbelegA4Html { get { return AbholbelegA4HtmlGuid == Guid.Empty ? null : Dokument.NachId(AbholbelegA4HtmlGuid); } }
        public Dokument AbholbelegBonHtml { get { return AbholbelegBonHtmlGuid == Guid.Empty ? null : Dokument.NachId(AbholbelegBonHtmlGuid); } }

        /// <summary>
        /// Shared by all callers and keyed by row guid. `ParseFromResult` adds entries and
        /// refreshes them under a lock on this dictionary. `Save` re-keys an entry after a guid
        /// change, and `Delete` removes it.
        /// </summary>
        protected static Dictionary<Guid, WarenkorbPosten> Cache = new Dictionary<Guid, WarenkorbPosten>();
        /// <summary>
        /// Set by each `Create` overload to the record it just inserted and reloaded. Its value is
        /// what `Create` returns on success.
        /// </summary>
        public static WarenkorbPosten LastInserted { get; private set; } = null;

        /// <summary>
        /// Persisted as its numeric value in the `mixed` column. `Undefined` (0) doubles as the
        /// fallback when the column cannot be read.
        /// </summary>
        public enum MixedState : uint
        {
            Undefined = 0,
            No = 1,
            Partial = 2,
            Completed = 3
        }

        /// <summary>
        /// Tracking starts off so that the property assignments made while `ParseFromResult` fills
        /// the object do not count as changes.
        /// </summary>
        protected WarenkorbPosten()
        {
            TrackChanges = false;
        }

        private Boolean disposed = false;

        /// <summary>
        /// Runs only when `Dispose()` was never called, because `Dispose()` suppresses
        /// finalization.
        /// </summary>
        ~WarenkorbPosten()
        {
            Dispose(false);
        }

        /// <summary>
        /// Called by `Delete` after a successful local delete. Disposing is one-shot: the
        /// `disposed` flag makes further calls no-ops.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the key, cart, product, code and price fields and turns tracking off. `disposing`
        /// adds no managed cleanup, so both the finalizer path and the explicit path do the same
        /// work.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                // `Deleted` is lowered for the duration because every property setter throws on a
                // deleted record. Without this step, disposing a record right after `Delete` set
                // `Deleted` would throw. The original flag is restored at the end.
                Boolean deleted = Deleted;
                Deleted = false;

                OriginalId = Id = null;
                Cart = null;
                ProductId = null;
                BaseItem = null;
                CodeNumber = null;
                Code = null;
                // Both nullable decimals end up at zero here, not null.
                Discount = Preis = 0;
                Variable = Zws = AtOnce = false;
                Timestamp = null;

                // These two lines run after the property assignments above. Turning tracking off
                // and resetting `ChangesMade` undoes the dirty flag those setters may have raised,
                // so a disposed record never looks unsaved.
                TrackChanges = false;
                ChangesMade = false;

                disposed = true;
                Deleted = deleted;
            }
        }

        /// <summary>
        /// A cache hit returns the shared instance without touching the database.
        /// </summary>
        public static WarenkorbPosten ById(Guid id)
        {
            return ById(id, false);
        }

        /// <summary>
        /// With `forceReload` set, the row is read again and `ParseFromResult` overwrites the
        /// existing cached instance in place. Every holder of that object sees the new values.
        /// Returns null when no row matches or the query fails; failures are only reported through
        /// `Global.Error`.
        /// </summary>
        public static WarenkorbPosten ById(Guid id, Boolean forceReload)
        {
            // Without `forceReload`, a cached record is returned as is, even if the database row
            // has changed since it was loaded.
            if (Cache.ContainsKey(id) && !forceReload)
                return Cache[id];

            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT * FROM `{TableName}` WHERE guid = @id", sql))
                    {
                        // Guids are stored as 16-byte binary values in the layout of
                        // `Guid.ToByteArray`. Rows are read back with `new Guid(byte[])`, which
                        // reverses that layout, so the same conversion must be used on every key
                        // column.
                        sqlCommand.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            using (MySqlDataReader result = sqlCommand.ExecuteReader())
                            {
                                // Only the first matching row is used, since `guid` identifies one
                                // row. The early return leaves the `using` blocks and skips the
                                // `Manager.Release` call below.
                                while (result.Read())
                                {
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                // Reached when no row was found, when the query failed, or when no connection was
                // available.
                Manager.Release(sql);
            }

            return null;
        }

        /// <summary>
        /// Collects all items of one cart, keyed by item guid. Returns an empty collection when
        /// nothing matches or the query fails.
        /// </summary>
        public static GuidRecordCollection<WarenkorbPosten> NachWarenkorb(Guid nummer)
        {
            var result = new GuidRecordCollection<WarenkorbPosten>();
            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT * FROM `{TableName}` WHERE cart_guid = @nummer", sql))
                    {
                        sqlCommand.Parameters.AddWithValue("@nummer", nummer.ToByteArray());

                        Manager.DatabaseQuery(null, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            using (MySqlDataReader reader = sqlCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    byte[] value = new byte[16];
                                    reader.GetBytes(reader.GetOrdinal("guid"), 0, value, 0, 16);
                                    Guid gKey = new Guid(value);
                                    // Already cached items are returned as they are in memory
                                    // without being refreshed from this row. Only unknown guids go
                                    // through `ParseFromResult`, which also adds them to the
                                    // cache.
                                    if (!Cache.ContainsKey(gKey))
                                        result.Add(gKey, WarenkorbPosten.ParseFromResult(reader));
                                    else
                                        result.Add(gKey, Cache[gKey]);
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }

            return result;
        }

        public static GuidRecordCollection<WarenkorbPosten> All()
        {
            return All(false);
        }

        /// <summary>
        /// Loads every row of the table. `forceReload` decides whether cached instances are
        /// refreshed from the database or returned unchanged.
        /// </summary>
        public static GuidRecordCollection<WarenkorbPosten> All(Boolean forceReload)
        {
            var result = new GuidRecordCollection<WarenkorbPosten>();
            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT * FROM `{TableName}`", sql))
                    {
                        Manager.DatabaseQuery(null, sqlCommand);
                        try
                        {
                            using (MySqlDataReader reader = sqlCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    byte[] value = new byte[16];
                                    reader.GetBytes(reader.GetOrdinal("guid"), 0, value, 0, 16);
                                    Guid gKey = new Guid(value);
                                    // The non-short-circuit `|` evaluates both operands, which
                                    // gives the same result as `||` here. A row is parsed again
                                    // when it is not cached or when a reload was requested, and
                                    // that overwrites the cached instance in place.
                                    if (!Cache.ContainsKey(gKey) | forceReload)
                                        result.Add(gKey, WarenkorbPosten.ParseFromResult(reader));
                                    else
                                        result.Add(gKey, Cache[gKey]);
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }

            return result;
        }

        /// <summary>
        /// Empties the local table with `TRUNCATE`; errors are only reported. The in-memory `Cache`
        /// keeps its entries, so `ById` can still return records whose rows no longer exist.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"TRUNCATE `{TableName}`", sql))
                    {
                        Manager.DatabaseQuery(null, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            sqlCommand.ExecuteNonQuery();
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
        }

        /// <summary>
        /// Builds or refreshes the record for the current reader row. An existing cached instance
        /// is reused, so references held elsewhere stay valid and see the new data. Any unexpected
        /// exception is reported and yields null. Most columns are read in their own try/catch with
        /// a fallback value, so one bad column does not stop the others from loading.
        /// </summary>
        protected static WarenkorbPosten ParseFromResult(MySqlDataReader result)
        {
            // The lock covers both the cache lookup and the insert. Without it, two readers could
            // each create an instance for the same guid, and the second `Cache.Add` would throw.
            lock (Cache)
            {
                try
                {
                    byte[] value = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, value, 0, 16);
                    Guid gKey = new Guid(value);

                    WarenkorbPosten rec;
                    // A cached record is reloaded with tracking off and `ChangesMade` reset. Any
                    // unsaved edits on that object are overwritten by the database values.
                    if (Cache.ContainsKey(gKey))
                    {
                        rec = Cache[gKey];
                        rec.TrackChanges = false;
                        rec.ChangesMade = false;
                    }
                    else
                    {
                        rec = new WarenkorbPosten();
                        Cache.Add(gKey, rec);
                    }

                    // The key is assigned after the cache lookup, so a previously renamed but
                    // unsaved `Id` is reset to the stored guid.
                    rec.Id = rec.OriginalId = gKey;

                    // NULL guid columns become `Guid.Empty` here, not null. The nullable
                    // properties therefore hold a value after loading even when the database
                    // stored NULL.
                    if (result.IsDBNull(result.GetOrdinal("product_guid")))
                    {
                        rec.productId = Guid.Empty;
                    }
                    else
                    {
                        byte[] productGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("product_guid"), 0, productGuid, 0, 16);
                        rec.productId = new Guid(productGuid);
                    }

                    // Some reads in this method use property setters and others write backing
                    // fields directly. Both are safe while tracking is off, because neither raises
                    // `ChangesMade`.
                    try { rec.CreateDate = result.GetDateTime("crdate"); } catch { rec.CreateDate = DateTime.MinValue; }

                    if (result.IsDBNull(result.GetOrdinal("cart_guid")))
                    {
                        rec.cart = Guid.Empty;
                    }
                    else
                    {
                        byte[] CartGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("cart_guid"), 0, CartGuid, 0, 16);
                        rec.cart = new Guid(CartGuid);
                    }
                    try { rec.ProductName = result.GetString("product_name"); } catch { rec.ProductName = ""; }
                    try { rec.Discountable = result.GetUInt16("discountable") > 0; } catch { rec.Discountable = false; }
                    try { rec.Amount = result.GetDecimal("amount"); } catch { rec.Amount = Decimal.Zero; }
                    try { rec.Einheit = result.GetString("einheit"); } catch { rec.Einheit = ""; }
                    try { rec.Portionen = result.GetUInt32("portionen"); } catch { rec.Portionen = null; }
                    try { rec.AtOnce = result.GetUInt16("at_once") > 0; } catch { rec.AtOnce = false; }
                    try { rec.Variable = result.GetUInt16("variable") > 0; } catch { rec.Variable = false; }
                    try { rec.Water = result.GetDecimal("water"); } catch { rec.Water = Decimal.Zero; }
                    try { rec.Verzoegerer = result.GetUInt16("verzoegerer") > 0; } catch { rec.Verzoegerer = false; }
                    try { rec.Preis = result.GetDecimal("price"); } catch { rec.Preis = null; }
                    try { rec.Einzelpreis = result.GetDecimal("einzelpreis"); } catch { rec.Einzelpreis = Decimal.Zero; }
                    try { rec.Steuersatz = result.GetDecimal("steuersatz"); } catch { rec.Steuersatz = Decimal.Zero; }
                    try { rec.Staffelpreis = result.GetDecimal("staffelpreis"); } catch { rec.Staffelpreis = Decimal.Zero; }
                    // A NULL `staffelmenge` lands in the catch and becomes zero, unlike `price`
                    // and `discount`, whose fallback is null.
                    try { rec.Staffelmenge = result.GetDecimal("staffelmenge"); } catch { rec.Staffelmenge = Decimal.Zero; }

                    if (result.IsDBNull(result.GetOrdinal("base_item_guid")))
                    {
                        rec.baseItem = Guid.Empty;
                    }
                    else
                    {
                        byte[] baseItemGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("base_item_guid"), 0, baseItemGuid, 0, 16);
                        rec.baseItem = new Guid(baseItemGuid);
                    }
                    try { rec.Discount = result.GetDecimal("discount"); } catch { rec.Discount = null; }
                    try { rec.Zws = result.GetUInt16("zws") > 0; } catch { rec.Zws = false; }
                    try { rec.Timestamp = result.GetDateTime("tstamp"); } catch { rec.Timestamp = null; }
                    try { rec.CodeNumber = result.GetUInt64("code_number"); } catch { rec.CodeNumber = null; }
                    try
                    {
                        if (result.IsDBNull(result.GetOrdinal("code")))
                        {
                            // A NULL blob and a read failure both end as an empty array, so
                            // `Code.Length` can be used without a null check on loaded records.
                            rec.Code = new Byte[0];
                        }
                        else
                        {
                            // Passing a null buffer makes `GetBytes` return the field's total
                            // length without copying. The second call then copies exactly that
                            // many bytes. For example, a 48-byte blob gives length 48, an array of
                            // 48, and one copy of 48 bytes.
                            long length = result.GetBytes(result.GetOrdinal("code"), 0, null, 0, Int32.MaxValue);
                            rec.Code = new Byte[length];
                            result.GetBytes(result.GetOrdinal("code"), 0, rec.Code, 0, (Int32)length);
                        }
                    }
                    catch { rec.Code = new Byte[0]; }
                    try { rec.Abholbeleg = result.GetString("abholbeleg");  } catch { rec.Abholbeleg = null; }
                    try { rec.Abholschein = result.GetString("abholschein"); } catch { rec.Abholschein = null; }

                    if (result.IsDBNull(result.GetOrdinal("abholbeleg_a4_pdf")))
                    {
                        rec.abholbelegA4PdfGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] CartGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("abholbeleg_a4_pdf"), 0, CartGuid, 0, 16);
                        rec.abholbelegA4PdfGuid = new Guid(CartGuid);
                    }

                    if (result.IsDBNull(result.GetOrdinal("abholbeleg_a4_html")))
                    {
                        rec.abholbelegA4HtmlGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] CartGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("abholbeleg_a4_html"), 0, CartGuid, 0, 16);
                        rec.abholbelegA4HtmlGuid = new Guid(CartGuid);
                    }

                    if (result.IsDBNull(result.GetOrdinal("abholbeleg_bon_html")))
                    {
                        rec.abholbelegBonHtmlGuid = Guid.Empty;
                    }
                    else
                    {
                        byte[] CartGuid = new byte[16];
                        result.GetBytes(result.GetOrdinal("abholbeleg_bon_html"), 0, CartGuid, 0, 16);
                        rec.abholbelegBonHtmlGuid = new Guid(CartGuid);
                    }

                    // An unknown numeric value is still cast to `MixedState` without error, so
                    // values outside the four named members can appear.
                    try { rec.Mixed = (MixedState)result.GetUInt32("mixed"); } catch { rec.Mixed = MixedState.Undefined; }
                    try { rec.MixedTimestamp = result.GetDateTime("mixed_tstamp"); } catch { rec.MixedTimestamp = DateTime.MinValue; }
                    try { rec.MixedRemaining = result.GetDecimal("mixed_remaining"); } catch { rec.MixedRemaining = -1; }

                    try { rec.Quantity_code = (QuantityCodes)result.GetUInt32("quantity_code"); } catch { rec.Quantity_code = QuantityCodes.Unknown; }

                    // Tracking is switched on only after all fields are filled. From here on, any
                    // property set marks the record for `Save`.
                    rec.TrackChanges = true;
                    return rec;
                }
                catch (Exception err)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                }
                // Reached only after an exception was reported. Callers such as `ById` then return
                // null.
                return null;
            }
        }

        /// <summary>
        /// Writes every column of the row back with one UPDATE and sets `tstamp` to the current
        /// time. That newer timestamp is what makes `Sync` push the row to the remote database.
        /// Does nothing when `ChangesMade` is false. On failure, the error is only reported and
        /// `ChangesMade` stays set, so a later `Save` tries again.
        /// </summary>
        public void Save()
        {
            if (!ChangesMade) return;
            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"UPDATE `{TableName}` SET " +
                        "cart_guid = @cart, " +
                        "product_guid = @product, " +
                        "amount = @amount, " +
                        "portionen = @portionen, " +
                        "at_once = @at_once, " +
                        "variable = @variable, " +
                        "price = @price, " +
                        "base_item_guid = @base_item, " +
                        "discount = @discount, " +
                        "zws = @zws, " +
                        "code = @code, " +
                        "code_number = @code_number, " +
                        "abholbeleg = @abholbeleg, " +
                        "abholschein = @abholschein, " +
                        "water = @water, " +
                        "verzoegerer = @verzoegerer, " +
                        "product_name = @product_name, " +
                        "discountable = @discountable, " +
                        "einzelpreis = @einzelpreis, " +
                        "steuersatz = @steuersatz, " +
                        "staffelpreis = @staffelpreis, " +
                        "staffelmenge = @staffelmenge, " +
                        "einheit = @einheit, " +
                        "`abholbeleg_a4_pdf`=@abholbeleg_a4_pdf, " +
                        "`abholbeleg_a4_html`=@abholbeleg_a4_html, " +
                        "`abholbeleg_bon_html`=@abholbeleg_bon_html, " +
                        "`mixed`=@mixed, " +
                        "`mixed_tstamp`=@mixed_tstamp, " +
                        "`mixed_remaining`=@mixed_remaining, " +
                        "`quantity_code` = @quantity_code, " +
                        "tstamp = NOW() " +
                        "WHERE guid = @oid",
                        sql))
                    {
                        sqlCommand.Parameters.AddWithValue("@cart", Cart?.ToByteArray());
                        // `ProductId` must hold a value here. `ParseFromResult` guarantees that by
                        // loading NULL as `Guid.Empty`, but a record whose `ProductId` was set to
                        // null would throw at this point.
                        sqlCommand.Parameters.AddWithValue("@product", ProductId.Value.ToByteArray());
                        sqlCommand.Parameters.AddWithValue("@amount", Amount);
                        sqlCommand.Parameters.AddWithValue("@portionen", Portionen);
                        sqlCommand.Parameters.AddWithValue("@at_once", (AtOnce ? 1 : 0));
                        sqlCommand.Parameters.AddWithValue("@variable", (Variable ? 1 : 0));
                        sqlCommand.Parameters.AddWithValue("@price", Preis);
                        sqlCommand.Parameters.AddWithValue("@base_item", BaseItem?.ToByteArray());
                        sqlCommand.Parameters.AddWithValue("@discount", Discount);
                        sqlCommand.Parameters.AddWithValue("@zws", (Zws ? 1 : 0));
                        sqlCommand.Parameters.AddWithValue("@code_number", CodeNumber);
                        sqlCommand.Parameters.AddWithValue("@quantity_code", (uint)quantity_code);
                        try
                        {
                            // If `Code` is null, reading `Length` throws and the catch binds an
                            // empty blob instead. A null code is therefore stored as zero bytes,
                            // not NULL.
                            sqlCommand.Parameters.Add("@code", MySqlDbType.Blob, Code.Length).Value = Code;
                        }
                        catch
                        {
                            sqlCommand.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new Byte[0];
                        }
                        sqlCommand.Parameters.AddWithValue("@abholbeleg", Abholbeleg);
                        sqlCommand.Parameters.AddWithValue("@abholschein", Abholschein);
                        sqlCommand.Parameters.AddWithValue("@water", Water);
                        sqlCommand.Parameters.AddWithValue("@verzoegerer", Verzoegerer);
                        sqlCommand.Parameters.AddWithValue("@product_name", ProductName);
                        sqlCommand.Parameters.AddWithValue("@discountable", Discountable);
                        sqlCommand.Parameters.AddWithValue("@einzelpreis", Einzelpreis);
                        sqlCommand.Parameters.AddWithValue("@steuersatz", Steuersatz);
                        sqlCommand.Parameters.AddWithValue("@staffelpreis", Staffelpreis);
                        sqlCommand.Parameters.AddWithValue("@staffelmenge", Staffelmenge);
                        sqlCommand.Parameters.AddWithValue("@einheit", Einheit);
                        // `Guid.Empty` is translated to NULL, matching how `ParseFromResult` turns
                        // NULL back into `Guid.Empty`.
                        sqlCommand.Parameters.AddWithValue("@abholbeleg_a4_pdf", (AbholbelegA4PdfGuid == Guid.Empty ? null : AbholbelegA4PdfGuid.ToByteArray()));
                        sqlCommand.Parameters.AddWithValue("@abholbeleg_a4_html", (AbholbelegA4HtmlGuid == Guid.Empty ? null : AbholbelegA4HtmlGuid.ToByteArray()));
                        sqlCommand.Parameters.AddWithValue("@abholbeleg_bon_html", (AbholbelegBonHtmlGuid == Guid.Empty ? null : AbholbelegBonHtmlGuid.ToByteArray()));

                        sqlCommand.Parameters.AddWithValue("@mixed", (uint)Mixed);
                        sqlCommand.Parameters.AddWithValue("@mixed_tstamp", MixedTimestamp);
                        sqlCommand.Parameters.AddWithValue("@mixed_remaining", MixedRemaining);

                        // The WHERE clause uses the stored key, so changing `Id` followed by
                        // `Save` rewrites the row's guid. The `guid` column itself is not in the
                        // SET list above.
                        sqlCommand.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());
                        Manager.DatabaseQuery(this, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            sqlCommand.ExecuteNonQuery();
                            // After a successful rename, the cache entry moves from the old key to
                            // the new one, and `OriginalId` catches up so the next `Save`
                            // addresses the renamed row. If `Id` now equals another cached key,
                            // `Cache.Add` throws inside this try and the error is only reported.
                            if (OriginalId != Id)
                            {
                                Cache.Remove(OriginalId.Value);
                                Cache.Add(Id.Value, this);
                                OriginalId = Id;
                            }
                            ChangesMade = false;
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
        }

        /// <summary>
        /// Deletes in two stages. First the remote row is flagged with `deleted = 1` and its
        /// `tstamp` is zeroed. Only if that succeeds is the local row removed. If the remote step
        /// fails, the method returns and leaves the local row, the cache entry and the object
        /// untouched.
        /// </summary>
        public void Delete()
        {
            bool remoteDone = false;
            using (MySqlConnection sql = RemoteDatabase.Manager.NewConnection)
            {
                if (sql != null)
                {
                    // Flagging the remote row instead of removing it lets `Sync` on other machines
                    // find it through `deleted = 1` and remove their local copies.
                    using (MySqlCommand sqlCommand = new MySqlCommand($"UPDATE `{TableName}` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", sql))
                    {
                        sqlCommand.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());
                        Manager.DatabaseQuery(this, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            sqlCommand.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
            // An unreachable remote database therefore blocks local deletion completely.
            if (!remoteDone)
            {
                return;
            }

            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand($"DELETE FROM `{TableName}` WHERE guid = @oid", sql))
                    {
                        sqlCommand.Parameters.AddWithValue("@oid", OriginalId?.ToByteArray());
                        Manager.DatabaseQuery(this, sqlCommand);
                        sqlCommand.Prepare();

                        try
                        {
                            sqlCommand.ExecuteNonQuery();
                            // After the local DELETE, the record leaves the cache and is marked
                            // deleted. From then on, its setters throw, and `Dispose` clears its
                            // fields.
                            if (Cache.ContainsKey(OriginalId.Value))
                                Cache.Remove(OriginalId.Value);
                            Deleted = true;
                            Dispose();
                        }
                        catch (Exception err)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", err.Message);
                        }
                    }
                }
                Manager.Release(sql);
            }
        }

        /// <summary>
        /// Delegates to `ById` with `forceReload`. Because `ParseFromResult` updates the cached
        /// instance in place, this object is refreshed only if it is the instance held in the
        /// cache. A record with no `OriginalId` is left alone.
        /// </summary>
        public void Reload()
        {
            if (OriginalId != null)
                ById(OriginalId.Value, true);
        }

        /// <summary>
        /// Guards against overlapping runs of `Sync`. It is reset at the end of `Sync` whether the
        /// run succeeded or not.
        /// </summary>
        public static bool Syncing = false;
        /// <summary>
        /// Brings the local and remote tables in line. Rows flagged deleted remotely are removed
        /// locally. Timestamps are compared per guid. Rows are then copied in both directions, with
        /// INSERT for rows missing on one side and UPDATE for rows that are newer on the other.
        /// Returns at once if a sync is already running or `Manager.PauseSync` is set. Any
        /// exception aborts the remaining steps and is recorded in `Global.SyncResult`.
        /// </summary>
        public static void Sync()
        {
            // Checking `Syncing` and setting it are separate steps with no lock between them.
            if (Syncing || Manager.PauseSync)
                return;
            Manager.Syncing = Syncing = true;

            Global.ProgressForm.ProgressCallback("Warenkorb Posten sync", 0, 0, false);

            try
            {
                using (MySqlConnection localSql = Manager.NewConnection)
                using (MySqlConnection remoteSql = RemoteDatabase.Manager.NewConnection)
                {
                    Dictionary<Guid, DateTime> localData = new Dictionary<Guid, DateTime>();
                    Dictionary<Guid, DateTime> remoteData = new Dictionary<Guid, DateTime>();

                    // Each `Dictionary<String, Byte[]>` pairs a parameter name such as `@id1` with
                    // a 16-byte guid. The names are joined into an `IN (...)` list, and each pair
                    // is added as a command parameter, so every query here stays parameterized
                    // however many guids it holds.
                    Dictionary<String, Byte[]> createRemote = new Dictionary<String, Byte[]>();
                    Dictionary<String, Byte[]> createLocal = new Dictionary<String, Byte[]>();
                    List<Guid> updateRemoteData = new List<Guid>();
                    List<Guid> updateLocalData = new List<Guid>();

                    Dictionary<String, Byte[]> localUpdate = new Dictionary<String, Byte[]>();
                    Dictionary<String, Byte[]> remoteUpdate = new Dictionary<String, Byte[]>();
                    Dictionary<String, Byte[]> remoteDelete = new Dictionary<String, Byte[]>();

                    /** Remote löschen **/
                    using (MySqlCommand deletedSqlCommand = new MySqlCommand($"SELECT `guid` FROM `{TableName}` WHERE deleted = 1", remoteSql))
                    {
                        // `Int32.MaxValue` effectively removes the command timeout, so large
                        // tables don't abort the sync.
                        deletedSqlCommand.CommandTimeout = Int32.MaxValue;
                        using (MySqlDataReader deletedResult = deletedSqlCommand.ExecuteReader())
                        {
                            Int32 row = 0;
                            while (deletedResult.Read())
                            {
                                row++;
                                byte[] guidData = new byte[16];
                                deletedResult.GetBytes(deletedResult.GetOrdinal("guid"), 0, guidData, 0, 16);
                                remoteDelete.Add("@id" + row, guidData);
                            }
                            deletedResult.Close();
                        }
                    }
                    // With two flagged rows, for example, the statement becomes `DELETE ... WHERE
                    // guid IN (@id1,@id2)` with one parameter per guid. The step is skipped when
                    // the list is empty, because `IN ()` is not valid SQL.
                    if (remoteDelete.Count > 0)
                    {
                        using (MySqlCommand updateDeleteCommand = new MySqlCommand($"DELETE FROM `{TableName}` WHERE guid IN (" + String.Join(",", remoteDelete.Keys.Select(x => x).ToArray()) + ")", localSql))
                        {
                            foreach (KeyValuePair<string, byte[]> kvp in remoteDelete)
                            {
                                updateDeleteCommand.Parameters.AddWithValue(kvp.Key, kvp.Value);
                            }
                            Manager.DatabaseQuery(null, updateDeleteCommand);
                            updateDeleteCommand.Prepare();
                            updateDeleteCommand.ExecuteNonQuery();
                        }
                    }

                    /** tstamps holen **/
                    using (MySqlCommand localCommand = new MySqlCommand($"SELECT `guid`, `tstamp` FROM `{TableName}`", localSql))
                    {
                        localCommand.CommandTimeout = Int32.MaxValue;
                        using (MySqlDataReader localResult = localCommand.ExecuteReader())
                        {
                            while (localResult.Read())
                            {
                                byte[] guidData = new byte[16];
                                localResult.GetBytes(localResult.GetOrdinal("guid"), 0, guidData, 0, 16);
                                Guid guid = new Guid(guidData);
                                localData.Add(guid, localResult.GetDateTime("tstamp"));
                            }
                            localResult.Close();
                        }
                    }

                    // Remote rows flagged deleted are left out, so they never count as remote-only
                    // rows and are not copied back into the local table.
                    using (MySqlCommand remoteCommand = new MySqlCommand($"SELECT `guid`, `tstamp` FROM `{TableName}` WHERE deleted = 0", remoteSql))
                    {
                        remoteCommand.CommandTimeout = Int32.MaxValue;
                        using (MySqlDataReader remoteResult = remoteCommand.ExecuteReader())
                        {
                            while (remoteResult.Read())
                            {
                                byte[] guidData = new byte[16];
                                remoteResult.GetBytes(remoteResult.GetOrdinal("guid"), 0, guidData, 0, 16);
                                Guid guid = new Guid(guidData);
                                remoteData.Add(guid, remoteResult.GetDateTime("tstamp"));
                            }
                            remoteResult.Close();
                        }
                    }

                    /** Sources bestimmen **/
                    Int32 key = 0;
                    // Rows only present locally go to localUpdate and are later inserted remotely.
                    // For rows present on both sides, a newer local timestamp is collected in
                    // updateRemoteData and a newer remote one in updateLocalData; equal
                    // timestamps are left alone.
                    foreach (Guid gKey in localData.Keys)
                    {
                        if (!remoteData.ContainsKey(gKey))
                        {
                            key++;
                            localUpdate.Add("@id" + key, gKey.ToByteArray());
                        }
                        else if (remoteData[gKey] < localData[gKey])
                        {
                            updateRemoteData.Add(gKey);
                        }
                        else if (remoteData[gKey] > localData[gKey])
                        {
                            updateLocalData.Add(gKey);
                        }
                    }
                    // The counter restarts so that remote-only guids get their own `@id1`, `@id2`,
                    // ... names.
                    key = 0;
                    foreach (Guid gKey in remoteData.Keys)
                    {
                        if (!localData.ContainsKey(gKey))
                        {
                            key++;
                            remoteUpdate.Add("@id" + key, gKey.ToByteArray());
                        }
                    }

                    /** Lokale Datensätze aktualisieren **/
                    Int32 i = 0;
                    // `createLocal` first takes the remote-only guids and then the guids whose
                    // remote copy is newer, with one continuous numbering. For example, 3
                    // remote-only and 2 newer-remote guids give keys `@id1` to `@id5`.
                    // `createRemote` is built the same way from the local side.
                    foreach (KeyValuePair<String, Byte[]> kvp in remoteUpdate)
                    {
                        i++;
                        createLocal.Add("@id" + i, kvp.Value);
                    }
                    foreach (Guid remoteGuids in updateLocalData)
                    {
                        i++;
                        createLocal.Add("@id" + i, remoteGuids.ToByteArray());
                    }
                    i = 0;
                    foreach (KeyValuePair<String, Byte[]> kvp in localUpdate)
                    {
                        i++;
                        createRemote.Add("@id" + i, kvp.Value);
                    }
                    foreach (Guid localGuids in updateRemoteData)
                    {
                        i++;
                        createRemote.Add("@id" + i, localGuids.ToByteArray());
                    }

                    // The progress total is every row to be copied in either direction. `gCount`
                    // goes up once per row written.
                    uint gSum = (uint)(createLocal.Count + createRemote.Count);
                    uint gCount = 0;
                    Global.ProgressForm.ProgressCallback("Warenkorb Posten sync", gSum, gCount, false);

                    if (createLocal.Count > 0)
                    {
                        // Fetches the full remote rows for all guids in `createLocal` with one
                        // query.
                        using (MySqlCommand remoteCommand = new MySqlCommand($"SELECT `{TableName}`.* FROM `{TableName}` WHERE guid IN (" + String.Join(",", createLocal.Keys.Select(x => x).ToArray()) + ")", remoteSql))
                        {
                            foreach (KeyValuePair<string, byte[]> kvp in createLocal)
                            {
                                remoteCommand.Parameters.AddWithValue(kvp.Key, kvp.Value);
                            }
                            Manager.DatabaseQuery(null, remoteCommand);
                            remoteCommand.CommandTimeout = Int32.MaxValue;
                            using (MySqlDataReader remoteResult = remoteCommand.ExecuteReader())
                            {
                                while (remoteResult.Read())
                                {
                                    byte[] guidData = new byte[16];
                                    remoteResult.GetBytes(remoteResult.GetOrdinal("guid"), 0, guidData, 0, 16);
                                    Guid guid = new Guid(guidData);
                                    // A guid found in `remoteUpdate` does not exist locally yet,
                                    // so it takes the INSERT branch. All other guids already exist
                                    // locally and are overwritten with UPDATE.
                                    Boolean tried = false;
                                    foreach (Byte[] oldGuid in remoteUpdate.Values)
                                    {
                                        if (ByteArrayCompare(guidData, oldGuid))
                                        {
                                            tried = true;
                                            break;
                                        }
                                    }
                                    // Both statements copy `crdate` and `tstamp` from the remote
                                    // row. After the write, both sides carry the same timestamp,
                                    // so the next `Sync` treats the row as equal and leaves it
                                    // alone.
                                    using (MySqlCommand updateLocalCommand = new MySqlCommand(tried ?
                                        "INSERT INTO `cart_items` SET cart_guid = @cart, product_guid = @product_guid, amount = @amount, portionen = @portionen, at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, zws = @zws, code = @code, code_number = @code_number, abholbeleg = @abholbeleg, abholschein = @abholschein, water = @water, verzoegerer = @verzoegerer, product_name = @product_name, discountable = @discountable, einzelpreis = @einzelpreis, steuersatz = @steuersatz, staffelpreis = @staffelpreis, staffelmenge = @staffelmenge, einheit = @einheit, `abholbeleg_a4_pdf`=@abholbeleg_a4_pdf, `abholbeleg_a4_html`=@abholbeleg_a4_html, `abholbeleg_bon_html`=@abholbeleg_bon_html, `mixed`=@mixed, `mixed_tstamp`=@mixed_tstamp, `mixed_remaining`=@mixed_remaining, `quantity_code`=@quantity_code, tstamp = @tstamp, `crdate`=@crdate, guid = @guid" :
                                        "UPDATE `cart_items` SET cart_guid = @cart, product_guid = @product_guid, amount = @amount, portionen = @portionen, at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, zws = @zws, code = @code, code_number = @code_number, abholbeleg = @abholbeleg, abholschein = @abholschein, water = @water, verzoegerer = @verzoegerer, product_name = @product_name, discountable = @discountable, einzelpreis = @einzelpreis, steuersatz = @steuersatz, staffelpreis = @staffelpreis, staffelmenge = @staffelmenge, einheit = @einheit, `abholbeleg_a4_pdf`=@abholbeleg_a4_pdf, `abholbeleg_a4_html`=@abholbeleg_a4_html, `abholbeleg_bon_html`=@abholbeleg_bon_html, `mixed`=@mixed, `mixed_tstamp`=@mixed_tstamp, `mixed_remaining`=@mixed_remaining, `quantity_code`=@quantity_code, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid", localSql))
                                    {
                                        gCount++;
                                        Global.ProgressForm.ProgressCallback("Warenkorb Posten sync", gSum, gCount, false);
                                        updateLocalCommand.Parameters.AddWithValue("@guid", guidData);
                                        updateLocalCommand.Parameters.AddWithValue("@crdate", remoteResult.GetDateTime("crdate"));
                                        // The remote values are bound as they are read. Only the
                                        // nullable guid columns, `portionen`, `price`, `discount`,
                                        // `code_number`, `code` and `mixed_tstamp` have NULL or
                                        // failure handling.
                                        updateLocalCommand.Parameters.AddWithValue("@tstamp", remoteResult.GetDateTime("tstamp"));
                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("cart_guid")))
                                            updateLocalCommand.Parameters.AddWithValue("@cart", null);
                                        else
                                        {
                                            byte[] cartGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("cart_guid"), 0, cartGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@cart", cartGuid);
                                        }
                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("product_guid")))
                                            updateLocalCommand.Parameters.AddWithValue("@product_guid", null);
                                        else
                                        {
                                            byte[] productGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("product_guid"), 0, productGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@product_guid", productGuid);
                                        }
                                        updateLocalCommand.Parameters.AddWithValue("@amount", remoteResult.GetDecimal("amount"));
                                        // A NULL `portionen` makes `GetUInt32` throw, and the
                                        // catch binds NULL instead, which keeps the column NULL on
                                        // the local side.
                                        try
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@portionen", remoteResult.GetUInt32("portionen"));
                                        }
                                        catch
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@portionen", null);
                                        }
                                        updateLocalCommand.Parameters.AddWithValue("@at_once", remoteResult.GetUInt16("at_once"));
                                        updateLocalCommand.Parameters.AddWithValue("@variable", remoteResult.GetUInt16("variable"));
                                        try
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@price", remoteResult.GetDecimal("price"));
                                        }
                                        catch
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@price", null);
                                        }
                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("base_item_guid")))
                                            updateLocalCommand.Parameters.AddWithValue("@base_item", null);
                                        else
                                        {
                                            byte[] baseItemGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("base_item_guid"), 0, baseItemGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@base_item", baseItemGuid);
                                        }
                                        try
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@discount", remoteResult.GetDecimal("discount"));
                                        }
                                        catch
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@discount", null);
                                        }
                                        updateLocalCommand.Parameters.AddWithValue("@zws", remoteResult.GetUInt16("zws"));
                                        try
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@code_number", remoteResult.GetUInt64("code_number"));
                                        }
                                        catch
                                        {
                                            updateLocalCommand.Parameters.AddWithValue("@code_number", null);
                                        }
                                        // The blob length is queried first with a null buffer and
                                        // then copied in full. If that fails, an empty blob is
                                        // written.
                                        try
                                        {
                                            long length = remoteResult.GetBytes(remoteResult.GetOrdinal("code"), 0, null, 0, Int32.MaxValue);
                                            byte[] code = new byte[length];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("code"), 0, code, 0, (Int32)length);
                                            updateLocalCommand.Parameters.Add("@code", MySqlDbType.Blob, (Int32)length).Value = code;
                                        }
                                        catch
                                        {
                                            updateLocalCommand.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new Byte[0];
                                        }
                                        updateLocalCommand.Parameters.AddWithValue("@abholbeleg", remoteResult.GetString("abholbeleg"));
                                        updateLocalCommand.Parameters.AddWithValue("@abholschein", remoteResult.GetString("abholschein"));
                                        updateLocalCommand.Parameters.AddWithValue("@water", remoteResult.GetDecimal("water"));
                                        updateLocalCommand.Parameters.AddWithValue("@verzoegerer", remoteResult.GetUInt16("verzoegerer"));
                                        updateLocalCommand.Parameters.AddWithValue("@product_name", remoteResult.GetString("product_name"));
                                        updateLocalCommand.Parameters.AddWithValue("@discountable", remoteResult.GetUInt16("discountable"));
                                        updateLocalCommand.Parameters.AddWithValue("@einzelpreis", remoteResult.GetDecimal("einzelpreis"));
                                        updateLocalCommand.Parameters.AddWithValue("@steuersatz", remoteResult.GetDecimal("steuersatz"));
                                        updateLocalCommand.Parameters.AddWithValue("@staffelpreis", remoteResult.GetDecimal("staffelpreis"));
                                        updateLocalCommand.Parameters.AddWithValue("@staffelmenge", remoteResult.GetDecimal("staffelmenge"));
                                        updateLocalCommand.Parameters.AddWithValue("@einheit", remoteResult.GetString("einheit"));

                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("abholbeleg_a4_pdf")))
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_a4_pdf", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("abholbeleg_a4_pdf"), 0, CartGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_a4_pdf", CartGuid);
                                        }

                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("abholbeleg_a4_html")))
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_a4_html", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("abholbeleg_a4_html"), 0, CartGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_a4_html", CartGuid);
                                        }

                                        if (remoteResult.IsDBNull(remoteResult.GetOrdinal("abholbeleg_bon_html")))
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_bon_html", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            remoteResult.GetBytes(remoteResult.GetOrdinal("abholbeleg_bon_html"), 0, CartGuid, 0, 16);
                                            updateLocalCommand.Parameters.AddWithValue("@abholbeleg_bon_html", CartGuid);
                                        }

                                        updateLocalCommand.Parameters.AddWithValue("@mixed", remoteResult.GetUInt32("mixed"));
                                        try { updateLocalCommand.Parameters.AddWithValue("@mixed_tstamp", remoteResult.GetDateTime("mixed_tstamp")); } catch { updateLocalCommand.Parameters.AddWithValue("@mixed_tstamp", DateTime.MinValue); }
                                        updateLocalCommand.Parameters.AddWithValue("@mixed_remaining", remoteResult.GetDecimal("mixed_remaining"));

                                        updateLocalCommand.Parameters.AddWithValue("@quantity_code", remoteResult.GetUInt32("quantity_code"));

                                        Manager.DatabaseQuery(null, updateLocalCommand);
                                        updateLocalCommand.Prepare();
                                        updateLocalCommand.ExecuteNonQuery();
                                        // Reloads the row into the cache, so any in-memory
                                        // instance of this guid reflects the values just synced.
                                        ById(guid, true);
                                    }
                                }
                                remoteResult.Close();
                            }
                        }
                    }

                    /** Remote Datensätze aktualisieren **/
                    if (createRemote.Count > 0)
                    {
                        // Fetches the full local rows for all guids in `createRemote` with one
                        // query on the local connection.
                        using (MySqlCommand localCommand = new MySqlCommand($"SELECT `{TableName}`.* FROM `{TableName}` WHERE guid IN (" + String.Join(",", createRemote.Keys.Select(x => x.ToString()).ToArray()) + ")", localSql))
                        {
                            foreach (KeyValuePair<string, byte[]> kvp in createRemote)
                            {
                                localCommand.Parameters.AddWithValue(kvp.Key, kvp.Value);
                            }
                            Manager.DatabaseQuery(null, localCommand);
                            localCommand.Prepare();
                            localCommand.CommandTimeout = Int32.MaxValue;
                            using (MySqlDataReader localResult = localCommand.ExecuteReader())
                            {
                                while (localResult.Read())
                                {
                                    byte[] guidData = new byte[16];
                                    localResult.GetBytes(localResult.GetOrdinal("guid"), 0, guidData, 0, 16);
                                    Guid guid = new Guid(guidData);
                                    Boolean tried = false;
                                    foreach (Byte[] oldGuid in localUpdate.Values)
                                    {
                                        if (ByteArrayCompare(guidData, oldGuid))
                                        {
                                            tried = true;
                                            break;
                                        }
                                    }
                                    // The INSERT branch also records `created_by` and `created_on`
                                    // remotely, and the UPDATE branch records `changed_by` and
                                    // `changed_on`. The source `tstamp` is copied as in the other
                                    // direction, so both sides end up equal.
                                    using (MySqlCommand updateRemoteCommand = new MySqlCommand(tried ?
                                        "INSERT INTO `cart_items` SET cart_guid = @cart, product_guid = @product_guid, amount = @amount, portionen = @portionen, at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, zws = @zws, code = @code, code_number = @code_number, abholbeleg = @abholbeleg, abholschein = @abholschein, water = @water, verzoegerer = @verzoegerer, product_name = @product_name, discountable = @discountable, einzelpreis = @einzelpreis, steuersatz = @steuersatz, staffelpreis = @staffelpreis, staffelmenge = @staffelmenge, einheit = @einheit, `abholbeleg_a4_pdf`=@abholbeleg_a4_pdf, `abholbeleg_a4_html`=@abholbeleg_a4_html, `abholbeleg_bon_html`=@abholbeleg_bon_html, `mixed`=@mixed, `mixed_tstamp`=@mixed_tstamp, `mixed_remaining`=@mixed_remaining, `quantity_code`=@quantity_code, `created_by`=@machine, `created_on`=NOW(), `crdate`=@crdate,tstamp = @tstamp, guid = @guid" :
                                        "UPDATE `cart_items` SET cart_guid = @cart, product_guid = @product_guid, amount = @amount, portionen = @portionen, at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, zws = @zws, code = @code, code_number = @code_number, abholbeleg = @abholbeleg, abholschein = @abholschein, water = @water, verzoegerer = @verzoegerer, product_name = @product_name, discountable = @discountable, einzelpreis = @einzelpreis, steuersatz = @steuersatz, staffelpreis = @staffelpreis, staffelmenge = @staffelmenge, einheit = @einheit, `abholbeleg_a4_pdf`=@abholbeleg_a4_pdf, `abholbeleg_a4_html`=@abholbeleg_a4_html, `abholbeleg_bon_html`=@abholbeleg_bon_html, `mixed`=@mixed, `mixed_tstamp`=@mixed_tstamp, `mixed_remaining`=@mixed_remaining, `quantity_code`=@quantity_code, `changed_by`=@machine, `changed_on`=NOW(), `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid", remoteSql))
                                    {
                                        gCount++;
                                        Global.ProgressForm.ProgressCallback("Warenkorb Posten sync", gSum, gCount, false);

                                        updateRemoteCommand.Parameters.AddWithValue("@guid", guidData);
                                        // The machine name of this computer is what goes into the
                                        // `created_by` or `changed_by` column.
                                        updateRemoteCommand.Parameters.AddWithValue("@machine", System.Environment.MachineName);
                                        updateRemoteCommand.Parameters.AddWithValue("@crdate", localResult.GetDateTime("crdate"));
                                        updateRemoteCommand.Parameters.AddWithValue("@tstamp", localResult.GetDateTime("tstamp"));
                                        if (localResult.IsDBNull(localResult.GetOrdinal("cart_guid")))
                                            updateRemoteCommand.Parameters.AddWithValue("@cart", null);
                                        else
                                        {
                                            byte[] cartGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("cart_guid"), 0, cartGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@cart", cartGuid);
                                        }
                                        if (localResult.IsDBNull(localResult.GetOrdinal("product_guid")))
                                            updateRemoteCommand.Parameters.AddWithValue("@product_guid", null);
                                        else
                                        {
                                            byte[] productGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("product_guid"), 0, productGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@product_guid", productGuid);
                                        }
                                        updateRemoteCommand.Parameters.AddWithValue("@amount", localResult.GetDecimal("amount"));
                                        try
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@portionen", localResult.GetUInt32("portionen"));
                                        }
                                        catch
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@portionen", null);
                                        }
                                        updateRemoteCommand.Parameters.AddWithValue("@at_once", localResult.GetUInt16("at_once"));
                                        updateRemoteCommand.Parameters.AddWithValue("@variable", localResult.GetUInt16("variable"));
                                        try
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@price", localResult.GetDecimal("price"));
                                        }
                                        catch
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@price", null);
                                        }
                                        if (localResult.IsDBNull(localResult.GetOrdinal("base_item_guid")))
                                            updateRemoteCommand.Parameters.AddWithValue("@base_item", null);
                                        else
                                        {
                                            byte[] baseItemGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("base_item_guid"), 0, baseItemGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@base_item", baseItemGuid);
                                        }
                                        try
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@discount", localResult.GetDecimal("discount"));
                                        }
                                        catch
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@discount", null);
                                        }
                                        updateRemoteCommand.Parameters.AddWithValue("@zws", localResult.GetUInt16("zws"));
                                        try
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@code_number", localResult.GetUInt64("code_number"));
                                        }
                                        catch
                                        {
                                            updateRemoteCommand.Parameters.AddWithValue("@code_number", null);
                                        }
                                        // Unlike the local-copy path, this path checks for a NULL
                                        // blob explicitly before reading its length. A NULL and a
                                        // read failure both end up as an empty blob remotely.
                                        try
                                        {
                                            if (localResult.IsDBNull(localResult.GetOrdinal("code")))
                                            {
                                                updateRemoteCommand.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new Byte[0];
                                            }
                                            else
                                            {
                                                long length = localResult.GetBytes(localResult.GetOrdinal("code"), 0, null, 0, Int32.MaxValue);
                                                byte[] code = new byte[length];
                                                localResult.GetBytes(localResult.GetOrdinal("code"), 0, code, 0, (Int32)length);
                                                updateRemoteCommand.Parameters.Add("@code", MySqlDbType.Blob, (Int32)length).Value = code;
                                            }
                                        }
                                        catch
                                        {
                                            updateRemoteCommand.Parameters.Add("@code", MySqlDbType.Blob, 0).Value = new Byte[0];
                                        }
                                        updateRemoteCommand.Parameters.AddWithValue("@abholbeleg", localResult.GetString("abholbeleg"));
                                        updateRemoteCommand.Parameters.AddWithValue("@abholschein", localResult.GetString("abholschein"));
                                        updateRemoteCommand.Parameters.AddWithValue("@water", localResult.GetDecimal("water"));
                                        updateRemoteCommand.Parameters.AddWithValue("@verzoegerer", localResult.GetUInt16("verzoegerer"));
                                        updateRemoteCommand.Parameters.AddWithValue("@product_name", localResult.GetString("product_name"));
                                        updateRemoteCommand.Parameters.AddWithValue("@discountable", localResult.GetUInt16("discountable"));
                                        updateRemoteCommand.Parameters.AddWithValue("@einzelpreis", localResult.GetDecimal("einzelpreis"));
                                        updateRemoteCommand.Parameters.AddWithValue("@steuersatz", localResult.GetDecimal("steuersatz"));
                                        updateRemoteCommand.Parameters.AddWithValue("@staffelpreis", localResult.GetDecimal("staffelpreis"));
                                        updateRemoteCommand.Parameters.AddWithValue("@staffelmenge", localResult.GetDecimal("staffelmenge"));
                                        updateRemoteCommand.Parameters.AddWithValue("@einheit", localResult.GetString("einheit"));

                                        if (localResult.IsDBNull(localResult.GetOrdinal("abholbeleg_a4_pdf")))
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_a4_pdf", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("abholbeleg_a4_pdf"), 0, CartGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_a4_pdf", CartGuid);
                                        }

                                        if (localResult.IsDBNull(localResult.GetOrdinal("abholbeleg_a4_html")))
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_a4_html", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("abholbeleg_a4_html"), 0, CartGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_a4_html", CartGuid);
                                        }

                                        if (localResult.IsDBNull(localResult.GetOrdinal("abholbeleg_bon_html")))
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_bon_html", null);
                                        else
                                        {
                                            byte[] CartGuid = new byte[16];
                                            localResult.GetBytes(localResult.GetOrdinal("abholbeleg_bon_html"), 0, CartGuid, 0, 16);
                                            updateRemoteCommand.Parameters.AddWithValue("@abholbeleg_bon_html", CartGuid);
                                        }

                                        updateRemoteCommand.Parameters.AddWithValue("@mixed", localResult.GetUInt32("mixed"));
                                        try { updateRemoteCommand.Parameters.AddWithValue("@mixed_tstamp", localResult.GetDateTime("mixed_tstamp")); } catch { updateRemoteCommand.Parameters.AddWithValue("@mixed_tstamp", DateTime.MinValue); }
                                        updateRemoteCommand.Parameters.AddWithValue("@mixed_remaining", localResult.GetDecimal("mixed_remaining"));

                                        updateRemoteCommand.Parameters.AddWithValue("@quantity_code", localResult.GetUInt32("quantity_code"));

                                        Manager.DatabaseQuery(null, updateRemoteCommand);
                                        updateRemoteCommand.Prepare();
                                        updateRemoteCommand.ExecuteNonQuery();
                                    }
                                }
                                localResult.Close();
                            }
                        }
                    }
                }
                // Reached only when every step ran without an exception. An empty message marks a
                // clean run.
                Global.SyncResult.WarenkorbPosten = true;
                Global.SyncResult.WarenkorbPostenMessage = "";
            }
            catch (Exception err)
            {
                // Records the first exception's message. Rows already written before the failure
                // stay written, and the next `Sync` picks up the rest through the timestamp
                // comparison.
                Global.SyncResult.WarenkorbPosten = false;
                Global.SyncResult.WarenkorbPostenMessage = err.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.WarenkorbPosten:Sync", "Fehler bei der Datenbankabfrage", err, Log.Type.Warning);
            }
            // Runs after both the success and the failure path, so a failed sync never blocks
            // later ones.
            Manager.Syncing = Syncing = false;
        }

        /// <summary>
        /// Generates random guids until one is not present in the local table. Each read runs a
        /// query per candidate. The check covers only the local table, and a row with the same guid
        /// could still be inserted between this check and the caller's INSERT.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                using (MySqlConnection sql = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid guid = Guid.NewGuid();
                        using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT COUNT(*) FROM `{TableName}` WHERE `guid` = @guid", sql))
                        {
                            sqlCommand.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            sqlCommand.Prepare();
                            Manager.DatabaseQuery(null, sqlCommand);
                            if ((long)sqlCommand.ExecuteScalar() == 0)
                                return guid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an item with product guid and pricing flags, then loads it through `ById` so it
        /// enters the cache. Any exception shows a Retry/Cancel dialog: Retry repeats the whole
        /// attempt with a new guid, and Cancel returns null. `code_number` starts at 0 and `code`
        /// at NULL.
        /// </summary>
        public static WarenkorbPosten Create(Guid? Cart, Guid Product, Decimal Amount, UInt32? Portionen, Boolean AtOnce, Boolean Variable, Decimal? Preis, Guid? BaseItem, Decimal? Discount, Boolean Zws)
        {
            Boolean success = false;
            Boolean cancel = false;

            do
            {
                try
                {
                    using (MySqlConnection sql = Manager.NewConnection)
                    {
                        if (sql != null)
                        {
                            using (MySqlCommand sqlCommand = new MySqlCommand(
                                 $"INSERT INTO `{TableName}` SET cart_guid = @cart_guid, product_guid = @product_guid, amount = @amount, portionen = @portionen, " +
                                 $"at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, " +
                                 $"zws = @zws, code_number = 0, code = NULL, tstamp = NOW(), `guid` = @guid, `crdate` = NOW()", sql))
                            {
                                // Despite its name, `cartGuid` holds the new item's own key. The
                                // cart's key is the `Cart` parameter.
                                Guid cartGuid = FreeGuid;
                                sqlCommand.Parameters.AddWithValue("@guid", cartGuid.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@cart_guid", Cart?.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@product_guid", Product.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@amount", Amount);
                                sqlCommand.Parameters.AddWithValue("@portionen", Portionen);
                                sqlCommand.Parameters.AddWithValue("@at_once", (AtOnce ? 1 : 0));
                                sqlCommand.Parameters.AddWithValue("@variable", (Variable ? 1 : 0));
                                sqlCommand.Parameters.AddWithValue("@price", Preis);
                                sqlCommand.Parameters.AddWithValue("@base_item", BaseItem?.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@discount", Discount);
                                sqlCommand.Parameters.AddWithValue("@zws", (Zws ? 1 : 0));
                                sqlCommand.Prepare();
                                Manager.DatabaseQuery(null, sqlCommand);
                                sqlCommand.ExecuteNonQuery();
                                // The row is reloaded rather than built in memory, so the returned
                                // record carries database defaults such as `crdate` and `tstamp`.
                                // If the reload fails, `ById` returns null and `LastInserted`
                                // becomes null while `success` is still set.
                                LastInserted = WarenkorbPosten.ById(cartGuid);
                                success = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(sql);
                    }
                }
                catch
                {
                    // The dialog is owned by `Global.CurrentForm` when one exists. Choosing Retry
                    // leaves `cancel` false and, since `success` is still false, the loop runs
                    // again.
                    cancel = (Global.CurrentForm == null
                            ? MessageBox.Show("Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                                "Fehler", MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Exclamation) == DialogResult.Cancel
                            : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                                "Fehler", MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Exclamation) == DialogResult.Cancel);
                }
            } while (!success && !cancel);

            // Reached only after the user chose Cancel. `LastInserted` keeps the value from an
            // earlier `Create`, but null is returned.
            if (cancel)
            {
                return null;
            }
            return LastInserted;
        }

        /// <summary>
        /// Inserts a free-text item: it has only a name, amount and price, with no product guid, no
        /// portions and all flags zero. It uses the same retry dialog as the other overloads.
        /// </summary>
        public static WarenkorbPosten Create(Guid? Cart, string Product, Decimal Amount, Decimal? Preis)
        {
            Boolean success = false;
            Boolean cancel = false;

            do
            {
                try
                {
                    using (MySqlConnection sql = Manager.NewConnection)
                    {
                        if (sql != null)
                        {
                            using (MySqlCommand sqlCommand = new MySqlCommand(
                                 $"INSERT INTO `{TableName}` SET cart_guid = @cart_guid, product_guid = @product_guid, product_name = @product_name, amount = @amount, portionen = @portionen, " +
                                 $"at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, " +
                                 $"zws = @zws, code_number = 0, code = NULL, tstamp = NOW(), `guid` = @guid, `crdate` = NOW()", sql))
                            {
                                Guid cartGuid = FreeGuid;
                                sqlCommand.Parameters.AddWithValue("@guid", cartGuid.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@cart_guid", Cart?.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@product_guid", null);
                                sqlCommand.Parameters.AddWithValue("@product_name", Product);
                                sqlCommand.Parameters.AddWithValue("@amount", Amount);
                                sqlCommand.Parameters.AddWithValue("@portionen", null);
                                sqlCommand.Parameters.AddWithValue("@at_once", 0);
                                sqlCommand.Parameters.AddWithValue("@variable", 0);
                                sqlCommand.Parameters.AddWithValue("@price", Preis);
                                // This overload stores the bytes of `Guid.Empty` in
                                // `base_item_guid` rather than NULL. The first overload writes
                                // NULL when `BaseItem` is null.
                                sqlCommand.Parameters.AddWithValue("@base_item", Guid.Empty.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@discount", null);
                                sqlCommand.Parameters.AddWithValue("@zws", 0);
                                sqlCommand.Prepare();
                                Manager.DatabaseQuery(null, sqlCommand);
                                sqlCommand.ExecuteNonQuery();
                                LastInserted = WarenkorbPosten.ById(cartGuid);
                                success = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(sql);
                    }
                }
                catch
                {
                    cancel = (Global.CurrentForm == null
                        ? MessageBox.Show("Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                            "Fehler", MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Exclamation) == DialogResult.Cancel
                        : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                            "Fehler", MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Exclamation) == DialogResult.Cancel);
                }
            } while (!success && !cancel);

            if (cancel)
            {
                return null;
            }
            return LastInserted;
        }

        /// <summary>
        /// Same as the free-text overload, but also stores `einzelpreis` and `einheit`, which the
        /// other two overloads leave at their column defaults.
        /// </summary>
        public static WarenkorbPosten Create(Guid? Cart, String Product, Decimal Amount, Decimal? Preis, Decimal Einzelpreis, String Einheit)
        {
            Boolean success = false;
            Boolean cancel = false;

            do
            {
                try
                {
                    using (MySqlConnection sql = Manager.NewConnection)
                    {
                        if (sql != null)
                        {
                            using (MySqlCommand sqlCommand = new MySqlCommand(
                                 $"INSERT INTO `{TableName}` SET cart_guid = @cart_guid, product_guid = @product_guid, product_name = @product_name, amount = @amount, portionen = @portionen, " +
                                 $"at_once = @at_once, variable = @variable, price = @price, base_item_guid = @base_item, discount = @discount, einzelpreis = @einzelpreis, einheit = @einheit, " +
                                 $"zws = @zws, code_number = 0, code = NULL, tstamp = NOW(), `guid` = @guid, `crdate` = NOW()", sql))
                            {
                                Guid cartGuid = FreeGuid;
                                sqlCommand.Parameters.AddWithValue("@guid", cartGuid.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@cart_guid", Cart?.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@product_guid", null);
                                sqlCommand.Parameters.AddWithValue("@product_name", Product);
                                sqlCommand.Parameters.AddWithValue("@amount", Amount);
                                sqlCommand.Parameters.AddWithValue("@portionen", null);
                                sqlCommand.Parameters.AddWithValue("@at_once", 0);
                                sqlCommand.Parameters.AddWithValue("@variable", 0);
                                sqlCommand.Parameters.AddWithValue("@price", Preis);
                                sqlCommand.Parameters.AddWithValue("@einzelpreis", Einzelpreis);
                                sqlCommand.Parameters.AddWithValue("@einheit", Einheit);
                                sqlCommand.Parameters.AddWithValue("@base_item", Guid.Empty.ToByteArray());
                                sqlCommand.Parameters.AddWithValue("@discount", null);
                                sqlCommand.Parameters.AddWithValue("@zws", 0);
                                sqlCommand.Prepare();
                                Manager.DatabaseQuery(null, sqlCommand);
                                sqlCommand.ExecuteNonQuery();
                                LastInserted = WarenkorbPosten.ById(cartGuid);
                                success = true;
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(sql);
                    }
                }
                catch
                {
                    cancel = (Global.CurrentForm == null
                        ? MessageBox.Show("Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                            "Fehler", MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Exclamation) == DialogResult.Cancel
                        : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Warenkorb-Postens.\n\nErneut versuchen?",
                            "Fehler", MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Exclamation) == DialogResult.Cancel);
                }
            } while (!success && !cancel);

            if (cancel)
            {
                return null;
            }
            return LastInserted;
        }

        /// <summary>
        /// Returns a code number that is either random and unused, or one past the current maximum,
        /// depending on `Core.randomCodeNumber`. The values 7777, 8888 and 9999 are never returned.
        /// If no connection is available, the result is 0.
        /// </summary>
        public static UInt64 NächsteCodeNummer()
        {
            using (MySqlConnection sql = Manager.NewConnection)
            {
                if (sql != null)
                {
                    // In random mode, candidates are drawn until one is neither present in
                    // `code_number` nor one of the three excluded values.
                    if (Core.randomCodeNumber)
                    {
                        Random random = new Random();
                        Boolean gotNumber = false;
                        UInt32 result;
                        do
                        {
                            // `rnd1` ranges over 0 to 2^30−1. Shifting it left by 2 and OR-ing in
                            // `rnd2` (0–3) yields any 32-bit value. For example, `rnd1` = 1000 and
                            // `rnd2` = 2 give 1000 × 4 + 2 = 4002.
                            UInt32 rnd1 = (UInt32)random.Next((1 << 30));
                            UInt32 rnd2 = (UInt32)random.Next(4);
                            result = ((rnd1 << 2) | rnd2);

                            using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT COUNT(*) FROM `{TableName}` WHERE code_number = @code_number", sql))
                            {
                                sqlCommand.Prepare();
                                sqlCommand.Parameters.AddWithValue("@code_number", result);

                                Object sqlResult = sqlCommand.ExecuteScalar();
                                // Here `gotNumber` means the number is already taken: a count
                                // above zero repeats the loop, and zero or NULL ends it.
                                if (sqlResult.GetType() == typeof(DBNull) || ((Int64)sqlResult) == 0)
                                    gotNumber = false;
                                else gotNumber = true;
                            }
                            // The excluded values are forced to count as taken, so the loop draws
                            // again.
                            if (result == 7777)
                                gotNumber = true;
                            if (result == 8888)
                                gotNumber = true;
                            if (result == 9999)
                                gotNumber = true;
                        }
                        while (gotNumber);

                        return result;
                    }
                    else
                        using (MySqlCommand sqlCommand = new MySqlCommand($"SELECT MAX(code_number) FROM `{TableName}`", sql))
                        {
                            // `MAX` over an empty table returns NULL, which takes the offset
                            // branch.
                            Object sqlResult = sqlCommand.ExecuteScalar();
                            // With an empty table, the terminal's offset is returned as it is,
                            // without the excluded-value checks below.
                            if (sqlResult.GetType() == typeof(DBNull))
                            {
                                return Terminal.codeNumberOffset;
                            }
                            else
                            {
                                // The next number is the current maximum plus one, but never below
                                // the terminal offset. For example, a maximum of 41 with an offset
                                // of 100 gives 100, and a maximum of 7776 with an offset of 1
                                // gives 7777, which the check below bumps to 7778. The checks run
                                // in ascending order and each bump adds only one, so a bumped
                                // value cannot land on a later excluded value.
                                UInt64 result = Math.Max(((UInt64)sqlResult) + 1, Terminal.codeNumberOffset);

                                if (result == 7777)
                                    result++;
                                if (result == 8888)
                                    result++;
                                if (result == 9999)
                                    result++;

                                return result;
                            }
                        }
                }
                Manager.Release(sql);
            }

            // Reached only when `Manager.NewConnection` returned null.
            return 0;
        }
    }
}
