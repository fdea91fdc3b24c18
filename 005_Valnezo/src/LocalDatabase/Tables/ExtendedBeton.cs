/*
 * Maps rows of the `beton_extended` table in a local MySQL database to cached objects keyed by
 * Guid, and keeps that table matched with the same table in a remote database. Loads go through
 * NachId or Alle into ParseFromResult, which fills the single shared instance per id in Cache, so
 * every holder of a recipe object sees a reload. Property setters raise ChangesMade once
 * TrackChanges is on, and Save writes those changes back, keyed by the id the row was loaded with.
 * Sync first removes locally the rows the remote marks deleted, then compares per-row tstamp
 * values on both sides and copies the newer row across. The derived properties at the end combine
 * the recipe's component rows with each component's kind and the plant configuration.
 */
using MySqlConnector;
using static Valnezo.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// Deleted, Timestamp, TrackChanges and ChangesMade used throughout come from DatabaseTable.
    /// Because the constructor is protected, outside code gets instances only through NachId, Alle
    /// and Create, all of which end in ParseFromResult.
    /// </summary>
    public class ExtendedBeton : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Holds one instance per row id, shared by all callers. ParseFromResult adds and refreshes
        /// entries under a lock on this dictionary, Save re-keys an entry after an id change, and
        /// Delete removes it. NachId and Alle answer from here without querying again unless
        /// forceReload is set.
        /// </summary>
        protected static Dictionary<Guid, ExtendedBeton> Cache = new Dictionary<Guid, ExtendedBeton>();
        /// <summary>
        /// Delete and Sync build their SQL from this constant, while NachId, Alle, Purge, Save,
        /// FreeGuid and Create spell the table name out literally, so a rename has to touch both.
        /// </summary>
        public const string TableName = "beton_extended";

        /// <summary>
        /// Soll bei diesem Datensatz die lokale Datenbank die führende sein? true = ja, false = nein
        /// </summary>
        public const bool LocalMaster = false;
        /// <summary>
        /// Soll bei diesem Datensatz die entfernte Datenbank die führende sein? true = ja, false = nein
        /// </summary>
        public const bool RemoteMaster = false;

        /// <summary>
        /// Null until ParseFromResult fills it; it may differ from OriginalId between a change to
        /// Id and the next successful Save.
        /// </summary>
        private Guid? id = null;
        private string name = null;
        /// <summary>
        /// Declared as uint, but ParseFromResult and Sync read the column with GetUInt16, so loaded
        /// values stay within 0 to 65535.
        /// </summary>
        private uint weight = 0;
        private ushort sieblinie = 0;
        private ushort konsistenzklasse = 0;
        private ushort wasserverbrauch = 0;
        /// <summary>
        /// Held as a decimal, but ParseFromResult and Sync read the column with GetUInt16, so
        /// loaded values are always whole numbers.
        /// </summary>
        private decimal mixtime = 0;
        private decimal maxMixvolume = 0;
        private bool additive_forced = false;
        private string compressiveStrengthClass = null;
        private string exposureClass = null;
        private string consistencyClass = null;
        private string typeOfUse = null;
        private string chlorideClass = null;
        private string strengthDevelopment = null;
        private string humidityClass = null;
        private string cementType = null;
        private string largestGrain = null;
        private string waterCementValue = null;

        /// <summary>
        /// Makes Dispose(bool) run its reset only once, whether it is reached from Dispose() or
        /// from the finalizer.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// TrackChanges stays false so the setter calls in ParseFromResult do not flag the fresh
        /// object as changed; ParseFromResult switches tracking on once all fields are filled.
        /// </summary>
        protected ExtendedBeton() : base()
        {
            TrackChanges = false;
        }
        /// <summary>
        /// Runs only if Dispose() was never called, since Dispose() suppresses finalization; it
        /// performs the same field reset.
        /// </summary>
        ~ExtendedBeton()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            // Both paths do the same work here, because Dispose(bool) ignores its disposing
            // argument.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears identity and tracking state so a disposed object no longer looks like a loaded
        /// row. It does not remove the object from Cache; Delete does that itself before calling
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The Id and Name setters throw RecordDeletedException while Deleted is true, and
                // Delete sets Deleted before calling Dispose. The flag is therefore saved, cleared
                // for the reset, and restored at the end.
                bool d = this.Deleted;
                this.Deleted = false;
                // OriginalId is cleared along with Id, so later calls to Save, Delete or Reload on
                // this object find no id. Save and Delete would fail at OriginalId.Value, and
                // Reload would do nothing.
                this.OriginalId = this.Id = null;
                Name = null;
                Timestamp = null;
                // Tracking is switched off before ChangesMade is cleared, so nothing during the
                // reset can set the flag again.
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                this.Deleted = d;
            }
        }

        public override string ToString()
        {
            // Returns the name field directly, so it is null after Dispose or for an object whose
            // name was never loaded.
            return name;
        }

        /// <summary>
        /// Every settable column property follows this pattern: it throws RecordDeletedException
        /// once Deleted is set, stores the value, and marks ChangesMade only while TrackChanges is
        /// on. Changing Id is allowed, and Save then moves the row from OriginalId to the new id.
        /// </summary>
        public Guid? Id
        {
            get { return id; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } id = value; if (TrackChanges) { ChangesMade = true; } }
        }
        /// <summary>
        /// The id the row had when last loaded or saved. Save, Delete and Reload locate the
        /// database row by this value rather than by Id.
        /// </summary>
        protected Guid? OriginalId { get; set; }

        /// <summary>
        /// Set only by ParseFromResult; it becomes DateTime.MinValue when the crdate column cannot
        /// be read as a date.
        /// </summary>
        public DateTime? CreateDate { get; private set; } = null;
        public string Name
        {
            get { return name; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } name = value; if (TrackChanges) { ChangesMade = true; } }
        }
        public uint Weight
        {
            get { return weight; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } weight = value; if (TrackChanges) { ChangesMade = true; } }
        }

        public ushort Sieblinie
        {
            get { return sieblinie; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } sieblinie = value; if (TrackChanges) { ChangesMade = true; } }
        }

        public ushort Konsistenzklasse
        {
            get { return konsistenzklasse; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } konsistenzklasse = value; if (TrackChanges) { ChangesMade = true; } }
        }

        public ushort Wasserverbrauch
        {
            get { return wasserverbrauch; }
            set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } wasserverbrauch = value; if (TrackChanges) { ChangesMade = true; } }
        }

        /// <summary>
        /// ParseFromResult fills this from an integer read of the mixtime column, and Create takes
        /// it as a uint.
        /// </summary>
        public decimal Mixtime { get => mixtime; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } mixtime = value; if (TrackChanges) { ChangesMade = true; } } }

        public decimal MaxMixvolume { get => maxMixvolume; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } maxMixvolume = value; if (TrackChanges) { ChangesMade = true; } } }

        /// <summary>
        /// Loaded as true whenever the stored integer is greater than zero.
        /// VerzögererWeightBySelection uses it to count every additive regardless of the plant's
        /// selection.
        /// </summary>
        public bool Additive_forced { get => additive_forced; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } additive_forced = value; if (TrackChanges) { ChangesMade = true; } } }

        public string CompressiveStrengthClass { get => compressiveStrengthClass; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } compressiveStrengthClass = value; if (TrackChanges) { ChangesMade = true; } } }

        public string ExposureClass { get => exposureClass; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } exposureClass = value; if (TrackChanges) { ChangesMade = true; } } }

        public string ConsistencyClass { get => consistencyClass; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } consistencyClass = value; if (TrackChanges) { ChangesMade = true; } } }

        public string TypeOfUse { get => typeOfUse; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } typeOfUse = value; if (TrackChanges) { ChangesMade = true; } } }

        public string ChlorideClass { get => chlorideClass; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } chlorideClass = value; if (TrackChanges) { ChangesMade = true; } } }

        public string StrengthDevelopment { get => strengthDevelopment; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } strengthDevelopment = value; if (TrackChanges) { ChangesMade = true; } } }

        public string HumidityClass { get => humidityClass; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } humidityClass = value; if (TrackChanges) { ChangesMade = true; } } }

        public string CementType { get => cementType; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } cementType = value; if (TrackChanges) { ChangesMade = true; } } }

        public string LargestGrain { get => largestGrain; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } largestGrain = value; if (TrackChanges) { ChangesMade = true; } } }

        public string WaterCementValue { get => waterCementValue; set { if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); } waterCementValue = value; if (TrackChanges) { ChangesMade = true; } } }

        /// <summary>
        /// Shortcut that returns the cached instance when one exists.
        /// </summary>
        public static ExtendedBeton NachId(Guid id)
        {
            return NachId(id, false);
        }
        /// <summary>
        /// Returns the cached object unless forceReload is set. Otherwise it queries the row by its
        /// 16-byte Guid.ToByteArray form and hands it to ParseFromResult, which refreshes the
        /// existing instance in place. It returns null when no connection is available, no row
        /// matches, or the query fails; a failure is reported as a warning rather than thrown.
        /// </summary>
        public static ExtendedBeton NachId(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && !forceReload) return Cache[id];
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand databaseCommand = new MySqlCommand("SELECT * FROM `beton_extended` WHERE id = @id", connection))
                    {
                        // The id column is compared as raw bytes, so the Guid must be sent in the
                        // same byte order that the readers below use when they rebuild Guids with
                        // new Guid(byte[]).
                        databaseCommand.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, databaseCommand);
                        databaseCommand.Prepare();
                        try
                        {
                            using (MySqlDataReader results = databaseCommand.ExecuteReader())
                            {
                                // Only the first row is used, because the loop returns on its
                                // first pass.
                                while (results.Read())
                                {
                                    return ParseFromResult(results);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            return null;
        }
        public static GuidRecordCollection<ExtendedBeton> Alle()
        {
            return Alle(false);
        }
        /// <summary>
        /// Reads every row, but only parses the rows that are not yet cached, or every row when
        /// forceReload is true. Cached rows are added as they are, with no refresh of their fields.
        /// If the query fails, the list gathered so far is returned after a warning.
        /// </summary>
        public static GuidRecordCollection<ExtendedBeton> Alle(bool forceReload)
        {
            GuidRecordCollection<ExtendedBeton> liste = new GuidRecordCollection<ExtendedBeton>();
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand databaseCommand = new MySqlCommand("SELECT * FROM `beton_extended`", connection))
                    {
                        Manager.DatabaseQuery(null, databaseCommand);
                        try
                        {
                            using (MySqlDataReader results = databaseCommand.ExecuteReader())
                            {
                                while (results.Read())
                                {
                                    byte[] ID = new byte[16];
                                    results.GetBytes(results.GetOrdinal("id"), 0, ID, 0, 16);
                                    Guid g = new Guid(ID);
                                    // The non-short-circuit | evaluates both sides; the result
                                    // matches ||. Example: a cached id with forceReload false goes
                                    // to the else branch and reuses the cached object.
                                    if (!Cache.ContainsKey(g) | forceReload)
                                    {
                                        liste.Add(g, ParseFromResult(results));
                                    }
                                    else
                                    {
                                        liste.Add(g, Cache[g]);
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
                Manager.Release(connection);
            }
            return liste;
        }

        /// <summary>
        /// Empties the local table with TRUNCATE. Cache is left untouched, so NachId without
        /// forceReload can still return objects for rows that no longer exist.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand databaseCommand = new MySqlCommand("TRUNCATE `beton_extended`", connection))
                    {
                        Manager.DatabaseQuery(null, databaseCommand);
                        databaseCommand.Prepare();
                        try
                        {
                            databaseCommand.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Hides the base class method of the same name. The whole fill runs under a lock on Cache,
        /// so two readers cannot both create an instance for the same id. Each column is read in
        /// its own try block, and an unreadable column falls back to a default (empty string, zero,
        /// false, MinValue or null) instead of failing the whole row.
        /// </summary>
        protected static new ExtendedBeton ParseFromResult(MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {
                    ExtendedBeton adresse;

                    byte[] ID = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, ID, 0, 16);
                    Guid guid = new Guid(ID);
                    // A cached instance is refilled rather than replaced, so references held
                    // elsewhere see the new values. Tracking is switched off first so the setter
                    // calls below do not mark it changed. If that instance is marked Deleted, the
                    // first setter throws, and the outer catch logs a warning and returns null.
                    if (Cache.ContainsKey(guid))
                    {
                        adresse = Cache[guid];
                        adresse.TrackChanges = false;
                        adresse.ChangesMade = false;
                    }
                    else
                    {
                        adresse = new ExtendedBeton();
                        Cache.Add(guid, adresse);
                    }
                    // Id and OriginalId start equal, so Save keeps the row in place until the
                    // caller changes Id.
                    adresse.Id = adresse.OriginalId = guid;
                    try
                    {
                        adresse.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    { adresse.CreateDate = DateTime.MinValue; }
                    try
                    { adresse.Name = (result.GetString("name") ?? string.Empty); }
                    catch { adresse.Name = string.Empty; }
                    // Weight is read as a 16-bit value, so a stored weight above 65535 fails the
                    // read and falls back to 0.
                    try { adresse.Weight = result.GetUInt16("weight"); } catch { adresse.Weight = 0; }
                    try
                    {
                        adresse.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        adresse.Timestamp = null;
                    }
                    try { adresse.Sieblinie = result.GetUInt16("sieblinie"); } catch { adresse.Sieblinie = 0; }
                    try { adresse.Konsistenzklasse = result.GetUInt16("konsistenzklasse"); } catch { adresse.Konsistenzklasse = 0; }
                    try { adresse.Wasserverbrauch = result.GetUInt16("wasserverbrauch"); } catch { adresse.Wasserverbrauch = 0; }
                    try { adresse.Mixtime = result.GetUInt16("mixtime"); } catch { adresse.Mixtime = decimal.Zero; }
                    try { adresse.MaxMixvolume = result.GetDecimal("max_mixvolume"); } catch { adresse.MaxMixvolume = decimal.Zero; }
                    // The column is read as an integer. Example: a stored 1 gives true and a
                    // stored 0 gives false.
                    try { adresse.Additive_forced = result.GetUInt16("additive_forced") > 0; } catch { adresse.Additive_forced = false; }
                    try { adresse.CompressiveStrengthClass = result.GetString("compressive_strength_class"); } catch { adresse.CompressiveStrengthClass = ""; }
                    try { adresse.ExposureClass = result.GetString("exposure_class"); } catch { adresse.ExposureClass = ""; }
                    try { adresse.ConsistencyClass = result.GetString("consistency_class"); } catch { adresse.ConsistencyClass = ""; }
                    try { adresse.TypeOfUse = result.GetString("type_of_use"); } catch { adresse.TypeOfUse = ""; }
                    try { adresse.ChlorideClass = result.GetString("chloride_class"); } catch { adresse.ChlorideClass = ""; }
                    try { adresse.StrengthDevelopment = result.GetString("strength_development"); } catch { adresse.StrengthDevelopment = ""; }
                    try { adresse.HumidityClass = result.GetString("humidity_class"); } catch { adresse.HumidityClass = ""; }
                    try { adresse.CementType = result.GetString("cement_type"); } catch { adresse.CementType = ""; }
                    try { adresse.LargestGrain = result.GetString("largest_grain"); } catch { adresse.LargestGrain = ""; }
                    try { adresse.WaterCementValue = result.GetString("water_cement_value"); } catch { adresse.WaterCementValue = ""; }

                    // Tracking is switched on only after every field is filled, so later setter
                    // calls from callers are what set ChangesMade.
                    adresse.TrackChanges = true; return adresse;
                }
                catch (Exception e)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Does nothing unless a setter changed something since the last load or save. Id and
        /// OriginalId must both have a value, because .Value is read outside the try block. The
        /// UPDATE sets tstamp to NOW(), which makes the local row newer than the remote copy so
        /// that the next Sync pushes it out.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        // The WHERE clause uses @oid (the id as loaded) while SET writes @id,
                        // which lets a changed Id rename the row in one statement.
                        using (MySqlCommand databaseCommand = new MySqlCommand("UPDATE `beton_extended` SET id = @id, name = @name, weight = @weight, sieblinie = @sieblinie,konsistenzklasse = @konsistenzklasse,wasserverbrauch = @wasserverbrauch,mixtime = @mixtime, max_mixvolume = @max_mixvolume, additive_forced = @additive_forced, compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,tstamp = NOW() WHERE id = @oid", connection))
                        {
                            databaseCommand.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
                            databaseCommand.Parameters.AddWithValue("@name", Name);
                            databaseCommand.Parameters.AddWithValue("@weight", Weight);
                            databaseCommand.Parameters.AddWithValue("@sieblinie", Sieblinie);
                            databaseCommand.Parameters.AddWithValue("@konsistenzklasse", Konsistenzklasse);
                            databaseCommand.Parameters.AddWithValue("@wasserverbrauch", Wasserverbrauch);
                            databaseCommand.Parameters.AddWithValue("@mixtime", Mixtime);
                            databaseCommand.Parameters.AddWithValue("@max_mixvolume", MaxMixvolume);
                            databaseCommand.Parameters.AddWithValue("@additive_forced", Additive_forced);
                            databaseCommand.Parameters.AddWithValue("@compressive_strength_class", CompressiveStrengthClass);
                            databaseCommand.Parameters.AddWithValue("@exposure_class", ExposureClass);
                            databaseCommand.Parameters.AddWithValue("@consistency_class", ConsistencyClass);
                            databaseCommand.Parameters.AddWithValue("@type_of_use", TypeOfUse);
                            databaseCommand.Parameters.AddWithValue("@chloride_class", ChlorideClass);
                            databaseCommand.Parameters.AddWithValue("@strength_development", StrengthDevelopment);
                            databaseCommand.Parameters.AddWithValue("@humidity_class", HumidityClass);
                            databaseCommand.Parameters.AddWithValue("@cement_type", CementType);
                            // These two parameters read the backing fields directly; the values
                            // match the property getters.
                            databaseCommand.Parameters.AddWithValue("@largest_grain", largestGrain);
                            databaseCommand.Parameters.AddWithValue("@water_cement_value", waterCementValue);
                            databaseCommand.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, databaseCommand);
                            databaseCommand.Prepare();
                            try
                            {
                                databaseCommand.ExecuteNonQuery();
                                // After a rename, the cache entry is moved to the new key.
                                // Example: loaded as A and changed to B gives an UPDATE ... WHERE
                                // id = A, then Cache[A] is removed and Cache[B] is set to this
                                // object. If B is already cached, Cache.Add throws, the catch logs
                                // a warning, and ChangesMade stays true.
                                if (OriginalId != Id)
                                {
                                    Cache.Remove(OriginalId.Value);
                                    Cache.Add(Id.Value, this);
                                    OriginalId = Id;
                                }
                                ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(connection);
                }
            }
        }
        /// <summary>
        /// Removes the recipe on both sides. The remote row is only marked as deleted, so other
        /// copies can drop it during their own Sync. Only then is the local row removed for good.
        /// </summary>
        public void Delete()
        {
            bool remoteDone = false;
            using (MySqlConnection sqlRemote = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (sqlRemote != null)
                {
                    using (MySqlCommand databaseCommands = new MySqlCommand("UPDATE `" + TableName + "` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE id = @oid", sqlRemote))
                    {
                        databaseCommands.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        // The remote command is passed to the local Manager.DatabaseQuery, the
                        // same helper used for local commands.
                        Manager.DatabaseQuery(this, databaseCommands);
                        databaseCommands.Prepare();
                        try
                        {
                            databaseCommands.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                // A failure on the remote side is reported, and the local delete below is then
                // skipped.
                Manager.Release(sqlRemote);
            }
            // Stops here so the local row is kept whenever the remote mark did not succeed.
            if (!remoteDone)
            {
                return;
            }

            using (MySqlConnection sqlLocal = Manager.NewConnection)
            {
                if (sqlLocal != null)
                {
                    using (MySqlCommand databaseCommand = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id = @oid", sqlLocal))
                    {
                        databaseCommand.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, databaseCommand);
                        databaseCommand.Prepare();
                        try
                        {
                            databaseCommand.ExecuteNonQuery();
                            // The cache entry is removed before Dispose, because Dispose clears
                            // OriginalId and the key would be lost afterwards.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            // Deleted is set before Dispose; from then on every setter throws, and
                            // Dispose restores this flag after its own reset.
                            this.Deleted = true;
                            this.Dispose();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(sqlLocal);
            }
        }
        /// <summary>
        /// Forces a fresh read of this row. Because ParseFromResult refills the cached instance,
        /// this object's fields are updated in place when it is the cached one. After Dispose,
        /// OriginalId is null and nothing happens.
        /// </summary>
        public void Reload()
        {
            if (OriginalId != null) NachId(OriginalId.Value, true);
        }

        /// <summary>
        /// Runs one two-way synchronisation of this table between the local and remote database. It
        /// returns at once if syncing is paused or this table's sync is already running. The flags
        /// are checked and set without a lock. Any exception aborts the rest of the run, is
        /// recorded in Global.SyncResult and the log, and Syncing is still reset at the end.
        /// </summary>
        public static void Sync()
        {
            if (Manager.PauseSync || Syncing) return;

            Manager.Syncing = Syncing = true;
            Global.ProgressForm.ProgressCallback("ExtendedBeton sync", 0, 0, false);

            try
            {
                using (MySqlConnection sqlLocal = Manager.NewConnection)
                {
                    using (MySqlConnection sqlRemote = Valnezo.RemoteDatabase.Manager.NewConnection)
                    {
                        // localList and remoteList map each id to its tstamp. The string-keyed
                        // dictionaries map SQL parameter names such as @id1 to 16-byte ids, so
                        // they can be bound directly into IN (...) lists.
                        Dictionary<Guid, DateTime> localList = new Dictionary<Guid, DateTime>();
                        Dictionary<Guid, DateTime> remoteList = new Dictionary<Guid, DateTime>();
                        Dictionary<string, byte[]> updateOnLocal = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> insertOnLocal = new Dictionary<string, byte[]>();
                        // The id lists are named from the remote's point of view, but used as
                        // follows: updateOnLocal holds ids that exist only locally (inserted on
                        // the remote), updateOnRemote holds ids where the local copy is newer
                        // (updated on the remote), and insertOnRemote holds ids where the remote
                        // copy is newer (updated locally).
                        List<Guid> updateOnRemote = new List<Guid>();
                        List<Guid> insertOnRemote = new List<Guid>();
                        Dictionary<string, byte[]> pullDataFromRemote = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> pullDataFromLocal = new Dictionary<string, byte[]>();
                        Dictionary<string, byte[]> updateCacheFromRemote = new Dictionary<string, byte[]>();

                        int helper = 0;

                        #region Get deleted records
                        // This step runs before the id lists are read. Rows the remote marks
                        // deleted are removed locally first, so they never appear in localList and
                        // are not pushed back to the remote as local-only rows.
                        using (MySqlCommand sqlCommand = new MySqlCommand("SELECT `id` FROM `" + TableName + "` WHERE deleted = 1", sqlRemote))
                        {
                            using (MySqlDataReader resultLocal = sqlCommand.ExecuteReader())
                            {
                                helper = 0;
                                while (resultLocal.Read())
                                {
                                    helper++;
                                    byte[] ID = new byte[16];
                                    resultLocal.GetBytes(resultLocal.GetOrdinal("id"), 0, ID, 0, 16);
                                    updateCacheFromRemote.Add("@id" + helper, ID);
                                }
                                resultLocal.Close();
                            }
                        }
                        if (updateCacheFromRemote.Count > 0)
                        {
                            // Builds one DELETE with a named parameter per id. Example: two
                            // deleted ids give WHERE id IN (@id1,@id2), with each name bound to
                            // its byte array in the loop below. This deletes only rows; Cache
                            // entries for them are left as they are.
                            using (MySqlCommand databaseCommand = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id IN (" + string.Join(",", updateCacheFromRemote.Keys.Select(x => x).ToArray()) + ")", sqlLocal))
                            {
                                foreach (KeyValuePair<string, byte[]> data in updateCacheFromRemote)
                                {
                                    databaseCommand.Parameters.AddWithValue(data.Key, data.Value);
                                }
                                Manager.DatabaseQuery(null, databaseCommand);
                                databaseCommand.Prepare();
                                databaseCommand.ExecuteNonQuery();
                            }
                        }
                        #endregion
                        // Get the list of id's from database
                        using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "`", sqlLocal))
                        {
                            using (MySqlDataReader resultLocal = command.ExecuteReader())
                            {
                                while (resultLocal.Read())
                                {
                                    byte[] ID = new byte[16];
                                    resultLocal.GetBytes(resultLocal.GetOrdinal("id"), 0, ID, 0, 16);
                                    Guid g = new Guid(ID);
                                    // Dictionary.Add throws on a repeated id, which would abort
                                    // the whole sync through the outer catch.
                                    localList.Add(g, resultLocal.GetDateTime("tstamp"));
                                }
                                resultLocal.Close();
                            }
                        }

                        // Remote rows marked deleted are left out, so a row deleted remotely is
                        // never treated as something to copy in either direction.
                        using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", sqlRemote))
                        {
                            using (MySqlDataReader resultRemote = command.ExecuteReader())
                            {
                                while (resultRemote.Read())
                                {
                                    byte[] ID = new byte[16];
                                    resultRemote.GetBytes(resultRemote.GetOrdinal("id"), 0, ID, 0, 16);
                                    Guid g = new Guid(ID);
                                    remoteList.Add(g, resultRemote.GetDateTime("tstamp"));
                                }
                                resultRemote.Close();
                            }
                        }
                        helper = 0;
                        // Look for data, which is to update or to insert on the remote
                        foreach (Guid g in localList.Keys)
                        {
                            if (!remoteList.ContainsKey(g))
                            {
                                helper++;
                                updateOnLocal.Add("@id" + helper, g.ToByteArray());
                            }
                            else
                            {
                                if (remoteList[g] < localList[g])
                                {
                                    updateOnRemote.Add(g);
                                }
                                else if (remoteList[g] > localList[g])
                                {
                                    insertOnRemote.Add(g);
                                }
                            }
                        }
                        helper = 0;
                        // Look for data, which is to update or to insert on the local
                        foreach (Guid g in remoteList.Keys)
                        {
                            if (!localList.ContainsKey(g))
                            {
                                helper++;
                                insertOnLocal.Add("@id" + helper, g.ToByteArray());
                            }
                        }

                        helper = 0;
                        // Pull remote data
                        foreach (KeyValuePair<string, byte[]> p in insertOnLocal)
                        {
                            helper++;
                            pullDataFromRemote.Add("@id" + helper, p.Value);
                        }
                        foreach (Guid p in insertOnRemote)
                        {
                            helper++;
                            pullDataFromRemote.Add("@id" + helper, p.ToByteArray());
                        }

                        helper = 0;
                        // Pull local data
                        foreach (KeyValuePair<string, byte[]> p in updateOnLocal)
                        {
                            helper++;
                            pullDataFromLocal.Add("@id" + helper, p.Value);
                        }
                        foreach (Guid p in updateOnRemote)
                        {
                            helper++;
                            pullDataFromLocal.Add("@id" + helper, p.ToByteArray());
                        }
                        int done = 0;
                        // The progress total counts every row to copy in either direction; done
                        // rises by one per row written, on both passes.
                        int all = pullDataFromRemote.Count + pullDataFromLocal.Count;
                        Global.ProgressForm.ProgressCallback("ExtendedBeton sync", (uint)all, (uint)done, false);
                        // insert ad update to local database
                        if (pullDataFromRemote.Count > 0)
                        {
                            // Fetches all remote rows that must be inserted or refreshed locally,
                            // in one query.
                            using (MySqlCommand databaseCommand = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", pullDataFromRemote.Keys.Select(x => x).ToArray()) + ")", sqlRemote))
                            {
                                foreach (KeyValuePair<string, byte[]> data in pullDataFromRemote)
                                {
                                    databaseCommand.Parameters.AddWithValue(data.Key, data.Value);
                                }
                                Manager.DatabaseQuery(null, databaseCommand);
                                using (MySqlDataReader results = databaseCommand.ExecuteReader())
                                {
                                    while (results.Read())
                                    {
                                        byte[] ID = new byte[16];
                                        results.GetBytes(results.GetOrdinal("id"), 0, ID, 0, 16);
                                        Guid g = new Guid(ID);
                                        bool insert = false;
                                        // A row is inserted when its id came from insertOnLocal
                                        // (missing locally); otherwise it came from insertOnRemote
                                        // and updates the existing local row.
                                        foreach (byte[] b in insertOnLocal.Values)
                                        {
                                            if (ByteArrayCompare(ID, b))
                                            {
                                                insert = true;
                                                break;
                                            }
                                        }
                                        // The statement uses INSERT ... SET, or UPDATE ... WHERE
                                        // id = @id, from one shared column list. The insert
                                        // variant appends id to SET instead of a WHERE clause.
                                        using (MySqlCommand localTableCommand = new MySqlCommand((insert ? "INSERT INTO" : "UPDATE") + " `" + TableName + "` SET  name = @name, weight = @weight, sieblinie = @sieblinie, konsistenzklasse = @konsistenzklasse, wasserverbrauch = @wasserverbrauch, mixtime = @mixtime, max_mixvolume = @max_mixvolume, additive_forced = @additive_forced, compressive_strength_class = @compressive_strength_class, exposure_class = @exposure_class, consistency_class = @consistency_class, type_of_use = @type_of_use, chloride_class = @chloride_class, strength_development = @strength_development, humidity_class = @humidity_class, cement_type = @cement_type, largest_grain = @largest_grain, water_cement_value = @water_cement_value, tstamp = @tstamp, `crdate`=@crdate" + (insert ? ", id = @id" : " WHERE id = @id"), sqlLocal))
                                        {
                                            done++;
                                            Global.ProgressForm.ProgressCallback("ExtendedBeton sync", (uint)all, (uint)done, false);
                                            localTableCommand.Parameters.AddWithValue("@id", ID);
                                            localTableCommand.Parameters.AddWithValue("@crdate", results.GetDateTime("crdate"));
                                            localTableCommand.Parameters.AddWithValue("@name", results.GetString("name"));
                                            localTableCommand.Parameters.AddWithValue("@weight", results.GetUInt16("weight"));
                                            localTableCommand.Parameters.AddWithValue("@sieblinie", results.GetUInt16("sieblinie"));
                                            localTableCommand.Parameters.AddWithValue("@konsistenzklasse", results.GetUInt16("konsistenzklasse"));
                                            localTableCommand.Parameters.AddWithValue("@wasserverbrauch", results.GetUInt16("wasserverbrauch"));
                                            localTableCommand.Parameters.AddWithValue("@mixtime", results.GetUInt16("mixtime"));
                                            localTableCommand.Parameters.AddWithValue("@max_mixvolume", results.GetDecimal("max_mixvolume"));
                                            localTableCommand.Parameters.AddWithValue("@additive_forced", results.GetUInt16("additive_forced"));
                                            localTableCommand.Parameters.AddWithValue("@compressive_strength_class", results.GetString("compressive_strength_class"));
                                            localTableCommand.Parameters.AddWithValue("@exposure_class", results.GetString("exposure_class"));
                                            localTableCommand.Parameters.AddWithValue("@consistency_class", results.GetString("consistency_class"));
                                            localTableCommand.Parameters.AddWithValue("@type_of_use", results.GetString("type_of_use"));
                                            localTableCommand.Parameters.AddWithValue("@chloride_class", results.GetString("chloride_class"));
                                            localTableCommand.Parameters.AddWithValue("@strength_development", results.GetString("strength_development"));
                                            localTableCommand.Parameters.AddWithValue("@humidity_class", results.GetString("humidity_class"));
                                            localTableCommand.Parameters.AddWithValue("@cement_type", results.GetString("cement_type"));
                                            localTableCommand.Parameters.AddWithValue("@largest_grain", results.GetString("largest_grain"));
                                            localTableCommand.Parameters.AddWithValue("@water_cement_value", results.GetString("water_cement_value"));
                                            // The remote tstamp is copied verbatim, not set to
                                            // NOW(). Both sides then carry the same timestamp, and
                                            // the next Sync sees nothing to do for this row.
                                            localTableCommand.Parameters.AddWithValue("@tstamp", results.GetDateTime("tstamp"));
                                            Manager.DatabaseQuery(null, localTableCommand);
                                            localTableCommand.Prepare();
                                            localTableCommand.ExecuteNonQuery();
                                            // Refreshes the cached object from the row just
                                            // written, so in-memory recipes match the pulled data.
                                            NachId(g, true);
                                        }
                                    }
                                    results.Close();
                                }
                            }
                        }
                        if (pullDataFromLocal.Count > 0)
                        {
                            // Fetches all local rows that must be inserted or refreshed on the
                            // remote, in one query against the local connection.
                            using (MySqlCommand databaseCommand = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", pullDataFromLocal.Keys.Select(x => x.ToString()).ToArray()) + ")", sqlLocal))
                            {
                                foreach (KeyValuePair<string, byte[]> data in pullDataFromLocal)
                                {
                                    databaseCommand.Parameters.AddWithValue(data.Key, data.Value);
                                }
                                Manager.DatabaseQuery(null, databaseCommand);
                                databaseCommand.Prepare();
                                using (MySqlDataReader results = databaseCommand.ExecuteReader())
                                {
                                    while (results.Read())
                                    {
                                        byte[] ID = new byte[16];
                                        results.GetBytes(results.GetOrdinal("id"), 0, ID, 0, 16);
                                        Guid g = new Guid(ID);
                                        bool insert = false;
                                        // A row is inserted remotely when its id came from
                                        // updateOnLocal (only present locally); otherwise it
                                        // updates the remote copy that was older.
                                        foreach (byte[] b in updateOnLocal.Values)
                                        {
                                            if (ByteArrayCompare(ID, b))
                                            {
                                                insert = true;
                                                break;
                                            }
                                        }
                                        using (MySqlCommand remoteTableCommand = new MySqlCommand((insert ? "INSERT INTO" : "UPDATE") + " `" + TableName + "` SET  name = @name, weight = @weight, sieblinie = @sieblinie, konsistenzklasse = @konsistenzklasse, wasserverbrauch = @wasserverbrauch, mixtime = @mixtime, max_mixvolume = @max_mixvolume, additive_forced = @additive_forced, compressive_strength_class = @compressive_strength_class, exposure_class = @exposure_class, consistency_class = @consistency_class, type_of_use = @type_of_use, chloride_class = @chloride_class, strength_development = @strength_development, humidity_class = @humidity_class, cement_type = @cement_type, largest_grain = @largest_grain, water_cement_value = @water_cement_value, `crdate`=@crdate, tstamp = @tstamp" + (insert ? ", id = @id" : " WHERE    id = @id"), sqlRemote))
                                        {
                                            done++;
                                            Global.ProgressForm.ProgressCallback("ExtendedBeton sync", (uint)all, (uint)done, false);
                                            remoteTableCommand.Parameters.AddWithValue("@id", ID);
                                            remoteTableCommand.Parameters.AddWithValue("@crdate", results.GetDateTime("crdate"));
                                            remoteTableCommand.Parameters.AddWithValue("@name", results.GetString("name"));
                                            remoteTableCommand.Parameters.AddWithValue("@weight", results.GetUInt16("weight"));
                                            remoteTableCommand.Parameters.AddWithValue("@sieblinie", results.GetUInt16("sieblinie"));
                                            remoteTableCommand.Parameters.AddWithValue("@konsistenzklasse", results.GetUInt16("konsistenzklasse"));
                                            remoteTableCommand.Parameters.AddWithValue("@wasserverbrauch", results.GetUInt16("wasserverbrauch"));
                                            remoteTableCommand.Parameters.AddWithValue("@mixtime", results.GetUInt16("mixtime"));
                                            remoteTableCommand.Parameters.AddWithValue("@max_mixvolume", results.GetDecimal("max_mixvolume"));
                                            remoteTableCommand.Parameters.AddWithValue("@additive_forced", results.GetUInt16("additive_forced"));
                                            remoteTableCommand.Parameters.AddWithValue("@compressive_strength_class", results.GetString("compressive_strength_class"));
                                            remoteTableCommand.Parameters.AddWithValue("@exposure_class", results.GetString("exposure_class"));
                                            remoteTableCommand.Parameters.AddWithValue("@consistency_class", results.GetString("consistency_class"));
                                            remoteTableCommand.Parameters.AddWithValue("@type_of_use", results.GetString("type_of_use"));
                                            remoteTableCommand.Parameters.AddWithValue("@chloride_class", results.GetString("chloride_class"));
                                            remoteTableCommand.Parameters.AddWithValue("@strength_development", results.GetString("strength_development"));
                                            remoteTableCommand.Parameters.AddWithValue("@humidity_class", results.GetString("humidity_class"));
                                            remoteTableCommand.Parameters.AddWithValue("@cement_type", results.GetString("cement_type"));
                                            remoteTableCommand.Parameters.AddWithValue("@largest_grain", results.GetString("largest_grain"));
                                            remoteTableCommand.Parameters.AddWithValue("@water_cement_value", results.GetString("water_cement_value"));
                                            // As in the pull pass, the local tstamp is carried
                                            // over unchanged so both sides end with matching
                                            // timestamps. Nothing is reloaded into Cache here,
                                            // because the local data did not change.
                                            remoteTableCommand.Parameters.AddWithValue("@tstamp", results.GetDateTime("tstamp"));
                                            Manager.DatabaseQuery(null, remoteTableCommand);
                                            remoteTableCommand.Prepare();
                                            remoteTableCommand.ExecuteNonQuery();
                                        }
                                    }
                                    results.Close();
                                }
                            }
                        }
                    }
                }
                // Reached only when every step above completed without an exception.
                Global.SyncResult.ExtendedBeton = true;
                Global.SyncResult.ExtendedBetonMessage = "";
            }
            catch (Exception e)
            {
                Global.SyncResult.ExtendedBeton = false;
                Global.SyncResult.ExtendedBetonMessage = e.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.ExtendedBeton:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }
            // Placed after the try/catch, so both flags are cleared whether the run succeeded or
            // failed.
            Manager.Syncing = Syncing = false;
        }
        /// <summary>
        /// Gibt ein GUID zurück, welches noch nicht von der Datenbank belegt ist.
        /// </summary>
        public static Guid FreeGuid
        {
            // Draws random Guids until one is not yet used as an id in the local table. Only the
            // local table is checked, not the remote. COUNT(*) comes back as a 64-bit integer,
            // hence the cast to long.
            get
            {
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid g = Guid.NewGuid();
                        using (MySqlCommand databaseQuery = new MySqlCommand("SELECT COUNT(*) FROM `beton_extended` WHERE `id` = @id", connection))
                        {
                            databaseQuery.Parameters.AddWithValue("@id", g.ToByteArray());
                            databaseQuery.Prepare();
                            Manager.DatabaseQuery(null, databaseQuery);
                            if ((long)databaseQuery.ExecuteScalar() == 0)
                            {
                                return g;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the object most recently created by Create; it is shared across all callers.
        /// </summary>
        public static ExtendedBeton LastInserted { get; private set; } = null;

        /// <summary>
        /// Inserts a row with a fresh id from FreeGuid, setting both tstamp and crdate to NOW();
        /// columns not named in the INSERT get whatever the table supplies. The new row is then
        /// loaded through NachId, which caches it. If no connection is available, nothing is
        /// inserted and the previous LastInserted is returned.
        /// </summary>
        public static ExtendedBeton Create(string Name, uint Weight, uint Sieblinie, uint Konsistenzklasse, uint Wasserverbrauch, uint Mixtime, bool AdditiveForced)
        {
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand databaseQuery = new MySqlCommand("INSERT INTO `beton_extended` SET `tstamp`=NOW(),name = @name, weight = @weight, sieblinie = @sieblinie,konsistenzklasse = @konsistenzklasse,wasserverbrauch = @wasserverbrauch,mixtime = @mixtime, additive_forced = @additive_forced, `id` = @id, `crdate` = NOW()", connection))
                    {
                        byte[] g = FreeGuid.ToByteArray();
                        databaseQuery.Parameters.AddWithValue("@id", g);
                        databaseQuery.Parameters.AddWithValue("@name", Name);
                        databaseQuery.Parameters.AddWithValue("@weight", Weight);
                        databaseQuery.Parameters.AddWithValue("@sieblinie", Sieblinie);
                        databaseQuery.Parameters.AddWithValue("@konsistenzklasse", Konsistenzklasse);
                        databaseQuery.Parameters.AddWithValue("@wasserverbrauch", Wasserverbrauch);
                        databaseQuery.Parameters.AddWithValue("@mixtime", Mixtime);
                        databaseQuery.Parameters.AddWithValue("@additive_forced", AdditiveForced);
                        databaseQuery.Prepare();
                        Manager.DatabaseQuery(null, databaseQuery);
                        databaseQuery.ExecuteNonQuery();
                        // NachId without forceReload is enough here, because the new id cannot
                        // already be in Cache when FreeGuid checked that it was unused.
                        LastInserted = NachId(new Guid(g));
                    }
                }
                Manager.Release(connection);
            }
            return LastInserted;
        }


        /// <summary>
        /// One line of a mix produced by GetReciept. Order is the component's 1-based position in
        /// the recipe enumeration.
        /// </summary>
        public class Component
        {
            public string Name;
            public string Label;
            public decimal Amount;
            public string Unit;
            public byte Order;
        }
        /// <summary>
        /// Wasser-Zement-Wert des Rezepts
        /// </summary>
        public decimal WasserZementWert
        {
            // Divides the summed water amount by the summed binder amount over the recipe's
            // components. Example: water 180 and binder 360 give 0.5. It returns 0 when there is
            // no binder, or as soon as any component id cannot be resolved.
            get
            {
                decimal bindemittel = 0, wasser = 0;
                foreach (KeyValuePair<Guid, ExtendedBetonComponent> komponente in ExtendedBetonComponent.NachRezept(Id.Value))
                {
                    Komponente k = Komponente.ById(komponente.Value.Component);
                    // A single unresolvable component makes the whole ratio 0 rather than skipping
                    // that entry, unlike WaterWeight and the additive sums, which skip it.
                    if (k == null) return decimal.Zero;
                    if (k.Art == Komponente.KomponenteArt.Wasser)
                    {
                        wasser += komponente.Value.Amount;
                    }
                    else if (k.Art == Komponente.KomponenteArt.Bindemittel)
                    {
                        bindemittel += komponente.Value.Amount;
                    }
                }
                if (bindemittel > decimal.Zero) return wasser / bindemittel;
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Liefert eine Meldung, ob das Rezept gemischt werden kann
        /// </summary>
        public string Status
        {
            // Checks each recipe component against the plant configuration read from
            // Anlagenkonfiguration.Values. It returns the first failure found, and "ok" for an
            // empty recipe or when everything matches.
            get
            {
                Dictionary<string, Anlagenkonfiguration.Item> komponenten = Anlagenkonfiguration.Values;
                foreach (KeyValuePair<Guid, ExtendedBetonComponent> rezeptKomponente in ExtendedBetonComponent.NachRezept(Id.Value))
                {
                    Komponente komponente = Komponente.ById(rezeptKomponente.Value.Component);
                    if (komponente == null)
                    {
                        return "ungültige Komponente";
                    }
                    switch (komponente.Art)
                    {
                        // Water is always accepted, and kinds not listed in this switch are
                        // accepted as well.
                        case Komponente.KomponenteArt.Wasser: break;
                        case Komponente.KomponenteArt.Bindemittel:
                            // A binder must match the id of one of the four filled "silo" slots.
                            // Example: a binder held only in slot 3 passes, because that
                            // comparison is false and the whole conjunction is false.
                            if (
                                (komponenten["silo"].Item1 == null || komponenten["silo"].Item1.Id != komponente.Id) && (komponenten["silo"].Item2 == null || komponenten["silo"].Item2.Id != komponente.Id) && (komponenten["silo"].Item3 == null || komponenten["silo"].Item3.Id != komponente.Id) && (komponenten["silo"].Item4 == null || komponenten["silo"].Item4.Id != komponente.Id)
                                ) return "nicht mischbar";
                            break;
                        case Komponente.KomponenteArt.Additiv:
                            // An additive must match one of the five "additiv" slots.
                            if (
                                (komponenten["additiv"].Item1 == null || komponenten["additiv"].Item1.Id != komponente.Id) && (komponenten["additiv"].Item2 == null || komponenten["additiv"].Item2.Id != komponente.Id) && (komponenten["additiv"].Item3 == null || komponenten["additiv"].Item3.Id != komponente.Id) && (komponenten["additiv"].Item4 == null || komponenten["additiv"].Item4.Id != komponente.Id) && (komponenten["additiv"].Item5 == null || komponenten["additiv"].Item5.Id != komponente.Id)
                                ) return "nicht mischbar";
                            break;
                        case Komponente.KomponenteArt.Zuschlagstoff:
                            // An aggregate must match one of the six "bunker" slots.
                            if (
                                (komponenten["bunker"].Item1 == null || komponenten["bunker"].Item1.Id != komponente.Id) && (komponenten["bunker"].Item2 == null || komponenten["bunker"].Item2.Id != komponente.Id) && (komponenten["bunker"].Item3 == null || komponenten["bunker"].Item3.Id != komponente.Id) && (komponenten["bunker"].Item4 == null || komponenten["bunker"].Item4.Id != komponente.Id) && (komponenten["bunker"].Item5 == null || komponenten["bunker"].Item5.Id != komponente.Id) && (komponenten["bunker"].Item6 == null || komponenten["bunker"].Item6.Id != komponente.Id)
                                ) return "nicht mischbar";
                            break;
                    }
                }
                return "ok";
            }
        }

        /// <summary>
        /// Gibt das Gewicht des Wassers im Rezept zurück
        /// </summary>
        public decimal WaterWeight
        {
            // Sums the amounts of all water components. Entries whose component cannot be resolved
            // are skipped, so the result is 0 for a recipe without water.
            get
            {
                decimal gewicht = 0;
                foreach (KeyValuePair<Guid, ExtendedBetonComponent> d in ExtendedBetonComponent.NachRezept(Id.Value))
                {
                    Komponente k = Komponente.ById(d.Value.Component);
                    if (k != null && k.Art == Komponente.KomponenteArt.Wasser)
                    {
                        gewicht += d.Value.Amount;
                    }
                }
                return gewicht;
            }
        }
        /// <summary>
        /// Gibt die Summe der Verzögerer im Rezept zurück
        /// </summary>
        public decimal VerzögererWeight
        {
            // Sums the amounts of every component of kind Additiv, regardless of which additives
            // the plant has.
            get
            {
                decimal gewicht = 0;
                foreach (KeyValuePair<Guid, ExtendedBetonComponent> d in ExtendedBetonComponent.NachRezept(Id.Value))
                {
                    Komponente k = Komponente.ById(d.Value.Component);
                    if (k != null && k.Art == Komponente.KomponenteArt.Additiv)
                    {
                        gewicht += d.Value.Amount;
                    }
                }
                return gewicht;
            }
        }
        /// <summary>
        /// Gibt die Summe der Verzögerer im Rezept zurück. Diese Methode wertet die Anlagenvorgaben mit aus.
        /// </summary>
        public decimal VerzögererWeightBySelection(List<Komponente> komponenten)
        {
            // Like VerzögererWeight, but an additive counts only if it is in the given list,
            // unless Additive_forced makes every additive count. Membership uses List.Contains, so
            // it depends on how Komponente compares for equality.
            decimal gewicht = 0;
            foreach (KeyValuePair<Guid, ExtendedBetonComponent> d in ExtendedBetonComponent.NachRezept(Id.Value))
            {
                Komponente k = Komponente.ById(d.Value.Component);
                if (k != null && k.Art == Komponente.KomponenteArt.Additiv)
                {
                    if (Additive_forced || komponenten.Contains(k))
                    {
                        gewicht += d.Value.Amount;
                    }
                }
            }
            return gewicht;
        }

        /// <summary>
        /// Gibt die Rezeptur zurück
        /// </summary>
        /// <param name="Water">Korrigierter Wasseranteil im Rezept in l</param>
        /// <param name="additive">Liste von Zusatzmitteln, welche in der Anlage vorhanden sind</param>
        public List<Component> GetReciept(decimal Water, List<Guid> additive)
        {
            // Builds the mix lines in recipe order. Additives appear only when their id is in the
            // given list, water is scaled by the correction, and every other resolved component is
            // copied as it is. All units are "kg".
            List<Component> mischung = new List<Component>();
            byte row = 0;
            foreach (KeyValuePair<Guid, ExtendedBetonComponent> rezeptKomponente in ExtendedBetonComponent.NachRezept(Id.Value))
            {
                // row advances for every entry, including ones skipped below, so Order can have
                // gaps. Example: an unresolvable second entry gives orders 1 and 3. Being a byte,
                // it wraps to 0 after 255 entries.
                row++;
                Komponente komponente = Komponente.ById(rezeptKomponente.Value.Component);
                if (komponente != null)
                {
                    switch (komponente.Art)
                    {
                        case Komponente.KomponenteArt.Additiv:
                            if (additive.Contains(komponente.Id.Value)) mischung.Add(new Component() { Name = komponente.Name, Label = komponente.Name, Amount = rezeptKomponente.Value.Amount, Unit = "kg", Order = row });
                            break;
                        case Komponente.KomponenteArt.Wasser:
                            // The correction is applied in thousandths. Example: an amount of 150
                            // with Water = 20 gives 150 × (1 + 0.02) = 153.
                            mischung.Add(new Component() { Name = komponente.Name, Label = komponente.Name, Amount = rezeptKomponente.Value.Amount * (decimal.One + (Water / 1000)), Unit = "kg", Order = row });
                            break;
                        default:
                            mischung.Add(new Component() { Name = komponente.Name, Label = komponente.Name, Amount = rezeptKomponente.Value.Amount, Unit = "kg", Order = row });
                            break;
                    }
                }
            }
            return mischung;
        }

        /// <summary>
        /// Re-entry guard for Sync, shared by all callers. It is set together with Manager.Syncing
        /// at the start of a run and cleared at the end.
        /// </summary>
        public static bool Syncing = false;
    }
}
