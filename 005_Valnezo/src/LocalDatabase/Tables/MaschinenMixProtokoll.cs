/*
 * Maps rows of the machine_mix_protocol table to shared in-memory MaschinenMixProtokoll objects
 * and keeps the local copy of that table in step with the remote database. The lookups NachId,
 * Alle and ByCode open a local connection, run a SELECT and pass each row to ParseFromResult.
 * ParseFromResult fills either a new instance or the one already held in the static Cache under
 * that id, so all callers share one object per id. Property setters refuse writes once Deleted is
 * set and raise ChangesMade only while TrackChanges is on; ParseFromResult turns tracking off
 * while loading and back on at the end. Sync compares id and tstamp pairs from both databases,
 * copies missing or newer rows in both directions and deletes rows that exist only locally, with
 * Syncing preventing overlapping runs.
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
    /// One row of the mix protocol table. Because the constructor is protected, code outside
    /// derived types gets instances only from ParseFromResult, through NachId, Alle or ByCode. Each
    /// database id maps to a single instance kept in Cache.
    /// </summary>
    public class MaschinenMixProtokoll : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Table name as a constant; the SQL strings in this class write the table name out in full
        /// instead of building it from this constant.
        /// </summary>
        public const string TableName = "machine_mix_protocol";

        /* Repository for the cached items */
        protected static Dictionary<ulong, MaschinenMixProtokoll> Cache = new();
        /// <summary>
        /// Raised for the whole of Sync and checked when Sync starts, so a call made while a run is
        /// in progress returns at once. It is lowered again after Sync's catch block, whether the
        /// run succeeded or failed.
        /// </summary>
        public static bool Syncing = false;

        /// <summary>
        /// Backing field of Id. OriginalId keeps the key the row was loaded with, and Reload looks
        /// the row up by that key even if Id has been reassigned since.
        /// </summary>
        private ulong id;

        /// <summary>
        /// Filled from terminal_id. If the column is NULL or cannot be read as an unsigned 32-bit
        /// value, ParseFromResult stores 0.
        /// </summary>
        private uint terminalId;

        /// <summary>
        /// Filled from customer_number. ParseFromResult stores string.Empty rather than null when
        /// the column is NULL or unreadable.
        /// </summary>
        private string customerNumber;

        /// <summary>
        /// Filled from the cart_id column in ParseFromResult. No other column feeds this field
        /// anywhere in this class.
        /// </summary>
        private string deliveryNumber;

        /// <summary>
        /// Used by ToString and matched by ByCode's WHERE clause. Alle's GROUP BY also works on the
        /// same column, so this is the value records are listed and grouped by.
        /// </summary>
        private uint codeNumber;

        /// <summary>
        /// The three volume fields are read and stored independently. Nothing in this class checks
        /// how VolumeTotal, VolumeMixed and VolumeRemaining relate to one another.
        /// </summary>
        private decimal volumeTotal;

        private decimal volumeMixed;

        private decimal volumeRemaining;

        /// <summary>
        /// Both mixture counters are unsigned 32-bit and default to 0 when their column cannot be
        /// read. No ordering between MixtureCurrent and MixturesTotal is enforced here.
        /// </summary>
        private uint mixturesTotal;

        private uint mixtureCurrent;

        /// <summary>
        /// Filled from recipe_name, with string.Empty when the column is NULL or missing.
        /// </summary>
        private string recipeName;

        /// <summary>
        /// Read as an unsigned 32-bit integer from the mixtime column, with 0 as the fallback. This
        /// class does not fix the unit.
        /// </summary>
        private uint mixtime;

        /// <summary>
        /// Six ingredient slots follow, each with a Name, Soll, Ist and Feuchte field. They map one
        /// to one to the columns ingridientN_name, _soll, _ist and _feuchte. The spelling in the
        /// column names is part of the SQL here, so renaming a field does not rename the column it
        /// is read from.
        /// </summary>
        private string ingridient1Name;

        private decimal ingridient1Soll;

        private decimal ingridient1Ist;

        private decimal ingridient1Feuchte;

        private string ingridient2Name;

        private decimal ingridient2Soll;

        private decimal ingridient2Ist;

        private decimal ingridient2Feuchte;

        private string ingridient3Name;

        private decimal ingridient3Soll;

        private decimal ingridient3Ist;

        private decimal ingridient3Feuchte;

        private string ingridient4Name;

        private decimal ingridient4Soll;

        private decimal ingridient4Ist;

        private decimal ingridient4Feuchte;

        private string ingridient5Name;

        private decimal ingridient5Soll;

        private decimal ingridient5Ist;

        private decimal ingridient5Feuchte;

        private string ingridient6Name;

        private decimal ingridient6Soll;

        private decimal ingridient6Ist;

        private decimal ingridient6Feuchte;

        /// <summary>
        /// Two silo slots follow, each with Name, Soll and Ist. Unlike the ingredient slots they
        /// have no Feuchte value, and their columns are silo1_* and silo2_*.
        /// </summary>
        private string silo1Name;

        private decimal silo1Soll;

        private decimal silo1Ist;

        private string silo2Name;

        private decimal silo2Soll;

        private decimal silo2Ist;

        /// <summary>
        /// A single water slot with Name, Soll and Ist, mapped to wasser_name, wasser_soll and
        /// wasser_ist.
        /// </summary>
        private string wasserName;

        private decimal wasserSoll;

        private decimal wasserIst;

        /// <summary>
        /// Five additive slots follow, each with Name, Soll and Ist, mapped to the additivN_name,
        /// additivN_soll and additivN_ist columns.
        /// </summary>
        private string additiv1Name;

        private decimal additiv1Soll;

        private decimal additiv1Ist;

        private string additiv2Name;

        private decimal additiv2Soll;

        private decimal additiv2Ist;

        private string additiv3Name;

        private decimal additiv3Soll;

        private decimal additiv3Ist;

        private string additiv4Name;

        private decimal additiv4Soll;

        private decimal additiv4Ist;

        private string additiv5Name;

        private decimal additiv5Soll;

        private decimal additiv5Ist;

        /// <summary>
        /// Declared nullable, but ParseFromResult stores Guid.Empty rather than null for a NULL
        /// cart_item_guid. Code that tests a loaded record for a missing value should therefore
        /// check for Guid.Empty as well as null.
        /// </summary>
        private Guid? cartItemGuid;

        public const bool LocalMaster = false;

        public const bool RemoteMaster = true;

        /* Internal methods and stuff */

       #region Dispose methods

        protected MaschinenMixProtokoll(){
            // Starts with tracking off, so the property writes ParseFromResult makes while filling
            // a fresh instance do not mark it as changed. ParseFromResult turns tracking on only
            // after every column has been set.
            TrackChanges = false;
        }

        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose suppresses finalization. It
        /// passes false so the disposing branch, which would handle managed state, is skipped on
        /// the finalizer thread.
        /// </summary>
        ~MaschinenMixProtokoll(){
            Dispose(false);
        }

        #pragma warning disable IDE1006
        /// <summary>
        /// Makes Dispose(bool) idempotent: once set, later calls from Dispose or the finalizer find
        /// it true and do nothing.
        /// </summary>
        private bool disposed = false;
        #pragma warning restore IDE1006

        /// <summary>
        /// Public entry point. SuppressFinalize after Dispose(true) keeps the finalizer from
        /// repeating the same reset later.
        /// </summary>
        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resets the record state held by the base class: Timestamp is cleared, change tracking is
        /// switched off and pending changes are dropped. The disposing branch is empty, so explicit
        /// disposal and finalization do the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing){
            if(!disposed){
                if(disposing){
                }

                // Deleted is saved and cleared before the resets and put back right after. The
                // resets therefore run on a record that is not marked deleted, while disposal
                // leaves the record's deleted flag exactly as it found it.
                bool d = Deleted;
                Deleted = false;

                Timestamp = null;
                TrackChanges = false;
                ChangesMade = false;

                Deleted = d;
                disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Represents the record by its code number alone, so two records with the same code print
        /// identically. For example, CodeNumber 4711 yields "4711".
        /// </summary>
        public override string ToString()
        {
            return CodeNumber.ToString();
        }

        /// <summary>
        ///     The primary key for the entry
        /// </summary>
        public ulong Id{
            get => id;
            set{
                // Every setter in this class follows this pattern. The write is refused with
                // RecordDeletedException once Deleted is set, then the value is stored, and
                // ChangesMade is raised only while TrackChanges is on. Because the check comes
                // first, a rejected write leaves both the field and ChangesMade untouched.
                if(Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                id = value;
                if(TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        /// Set together with Id in ParseFromResult and never by the Id setter, so it keeps the
        /// database key after Id is reassigned. Reload looks the row up by this value.
        /// </summary>
        protected ulong OriginalId { get; set; }
        /// <summary>
        /// Written only by ParseFromResult, from crdate. An unreadable or NULL crdate becomes
        /// DateTime.MinValue, so null here means ParseFromResult has not yet run on this instance.
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        /// <summary>
        ///     ID des Terminals
        /// </summary>
        public uint TerminalId
        {
            get => terminalId;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                terminalId = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Kundennummer des Lkw-Wäschers
        /// </summary>
        public string CustomerNumber
        {
            get => customerNumber;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                // This setter accepts null; only ParseFromResult replaces a missing database value
                // with string.Empty.
                customerNumber = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Lieferscheinnummer
        /// </summary>
        public string DeliveryNumber
        {
            get => deliveryNumber;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                deliveryNumber = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Code Number des Lkw-Wäschers
        /// </summary>
        public uint CodeNumber
        {
            get => codeNumber;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                // Changing the code number in memory does not move the record between ByCode
                // results. Those are built from the stored code_number column, not from cached
                // objects.
                codeNumber = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Gesamtvolumen des Mischvorgangs
        /// </summary>
        public decimal VolumeTotal
        {
            get => volumeTotal;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                // No range check is made here or in the other decimal setters. Negative or
                // fractional values are stored as given.
                volumeTotal = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Bereits geleistetes Mischvolumen
        /// </summary>
        public decimal VolumeMixed
        {
            get => volumeMixed;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                volumeMixed = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Restmenge des Gesamtvolumens
        /// </summary>
        public decimal VolumeRemaining
        {
            get => volumeRemaining;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                volumeRemaining = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Mischungen
        /// </summary>
        public uint MixturesTotal
        {
            get => mixturesTotal;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixturesTotal = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Aktuelle Mischung
        /// </summary>
        public uint MixtureCurrent
        {
            get => mixtureCurrent;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixtureCurrent = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Name des Mixer-Rezepts
        /// </summary>
        public string RecipeName
        {
            get => recipeName;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                recipeName = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Mischzeit
        /// </summary>
        public uint Mixtime
        {
            get => mixtime;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                mixtime = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Name des 1. Ingridients
        /// </summary>
        public string Ingridient1Name
        {
            get => ingridient1Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient1Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient1Soll
        {
            // The Soll, Ist and Feuchte setters of each slot are independent. Setting one neither
            // checks nor updates the others of the same slot.
            get => ingridient1Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient1Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient1Ist
        {
            get => ingridient1Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient1Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient1Feuchte
        {
            get => ingridient1Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient1Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Name
        /// </summary>
        public string Ingridient2Name
        {
            get => ingridient2Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient2Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient2Soll
        {
            get => ingridient2Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient2Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient2Ist
        {
            get => ingridient2Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient2Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient2Feuchte
        {
            get => ingridient2Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient2Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Name
        /// </summary>
        public string Ingridient3Name
        {
            get => ingridient3Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient3Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient3Soll
        {
            get => ingridient3Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient3Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient3Ist
        {
            get => ingridient3Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient3Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient3Feuchte
        {
            get => ingridient3Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient3Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Name
        /// </summary>
        public string Ingridient4Name
        {
            get => ingridient4Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient4Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient4Soll
        {
            get => ingridient4Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient4Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient4Ist
        {
            get => ingridient4Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient4Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient4Feuchte
        {
            get => ingridient4Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient4Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Name
        /// </summary>
        public string Ingridient5Name
        {
            get => ingridient5Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient5Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient5Soll
        {
            get => ingridient5Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient5Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient5Ist
        {
            get => ingridient5Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient5Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient5Feuchte
        {
            get => ingridient5Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient5Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Name
        /// </summary>
        public string Ingridient6Name
        {
            get => ingridient6Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient6Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Soll
        /// </summary>
        public decimal Ingridient6Soll
        {
            get => ingridient6Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient6Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Ist
        /// </summary>
        public decimal Ingridient6Ist
        {
            get => ingridient6Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient6Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Ingrdient Feuchte
        /// </summary>
        public decimal Ingridient6Feuchte
        {
            get => ingridient6Feuchte;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                ingridient6Feuchte = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 1 Name
        /// </summary>
        public string Silo1Name
        {
            get => silo1Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo1Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 1 Soll
        /// </summary>
        public decimal Silo1Soll
        {
            get => silo1Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo1Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 1 Ist
        /// </summary>
        public decimal Silo1Ist
        {
            get => silo1Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo1Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 2 Name
        /// </summary>
        public string Silo2Name
        {
            get => silo2Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo2Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 2 Soll
        /// </summary>
        public decimal Silo2Soll
        {
            get => silo2Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo2Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Zement 2 Ist
        /// </summary>
        public decimal Silo2Ist
        {
            get => silo2Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                silo2Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Wasser Name
        /// </summary>
        public string WasserName
        {
            get => wasserName;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                wasserName = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Wasser Soll
        /// </summary>
        public decimal WasserSoll
        {
            get => wasserSoll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                wasserSoll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Wasser Ist
        /// </summary>
        public decimal WasserIst
        {
            get => wasserIst;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                wasserIst = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 1 Name
        /// </summary>
        public string Additiv1Name
        {
            get => additiv1Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv1Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 1 Soll
        /// </summary>
        public decimal Additiv1Soll
        {
            get => additiv1Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv1Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 1 Ist
        /// </summary>
        public decimal Additiv1Ist
        {
            get => additiv1Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv1Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 2 Name
        /// </summary>
        public string Additiv2Name
        {
            get => additiv2Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv2Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 2 Soll
        /// </summary>
        public decimal Additiv2Soll
        {
            get => additiv2Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv2Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 2 Ist
        /// </summary>
        public decimal Additiv2Ist
        {
            get => additiv2Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv2Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 3 Name
        /// </summary>
        public string Additiv3Name
        {
            get => additiv3Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv3Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 3 Soll
        /// </summary>
        public decimal Additiv3Soll
        {
            get => additiv3Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv3Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 3 Ist
        /// </summary>
        public decimal Additiv3Ist
        {
            get => additiv3Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv3Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 4 Name
        /// </summary>
        public string Additiv4Name
        {
            get => additiv4Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv4Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 4 Soll
        /// </summary>
        public decimal Additiv4Soll
        {
            get => additiv4Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv4Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 4 Ist
        /// </summary>
        public decimal Additiv4Ist
        {
            get => additiv4Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv4Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 5 Name
        /// </summary>
        public string Additiv5Name
        {
            get => additiv5Name;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv5Name = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 5 Soll
        /// </summary>
        public decimal Additiv5Soll
        {
            get => additiv5Soll;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv5Soll = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Additiv 5 Ist
        /// </summary>
        public decimal Additiv5Ist
        {
            get => additiv5Ist;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                additiv5Ist = value;
                if (TrackChanges) ChangesMade = true;
            }
        }

        /// <summary>
        ///     Lkw Wäsche GUID
        /// </summary>
        public Guid? CartItemGuid
        {
            get => cartItemGuid;
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                // Null is accepted here, although ParseFromResult itself stores Guid.Empty rather
                // than null for a record loaded from the database.
                cartItemGuid = value;
                if (TrackChanges) ChangesMade = true;
            }
        }
        /* Static stuff, that does not work with instances */

        #region Static methods

        public static MaschinenMixProtokoll NachId(ulong id)
        {
            // Cache-first lookup. It returns the shared cached instance when one exists and
            // queries the local database only when the id is not yet cached.
            return NachId(id, false);
        }

        /// <summary>
        /// Returns the record with the given id, or null when no row matches, no connection is
        /// available or the query fails. With forceReload the row is read again, and
        /// ParseFromResult refills the existing cached instance in place, so references handed out
        /// earlier see the new values.
        /// </summary>
        public static MaschinenMixProtokoll NachId(ulong id, bool forceReload)
        {
            // Check, if the requested object is already loaded.
            // If this is the case, than we will not load it from
            // local database, because the cached version is up-to-date.
            if (Cache.ContainsKey(id) && !forceReload) return Cache[id];

            // The connection comes from the local Manager. A null connection skips the query
            // entirely, and the method then returns null.
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    // The id is bound as a parameter rather than joined into the SQL text.
                    using (MySqlCommand command = new("SELECT * FROM `machine_mix_protocol` WHERE id = @id", conn))
                    {
                        command.Parameters.AddWithValue("@id", id);
                        // Every command in this class is passed to Manager.DatabaseQuery before it
                        // is executed.
                        Manager.DatabaseQuery(null, command);

                        // Prepare is called after the parameter has been bound, and ExecuteReader
                        // below runs the prepared statement.
                        command.Prepare();

                        // At most one row is expected. The first row read is parsed and returned
                        // from inside the loop, and an empty result falls through to null.
                        // Exceptions from the reader are logged as warnings and not passed on to
                        // the caller.
                        try
                        {
                            using MySqlDataReader result = command.ExecuteReader();
                            while (result.Read()) return ParseFromResult(result);
                        }
                        catch (Exception ex)
                        {
                            // Only ex.Message goes to the error report, so the exception type and
                            // stack trace are not part of it.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }
                // Reached when the connection was null, when no row matched or after the query
                // threw.
                Manager.Release(conn);
            }
            // A single null covers three cases: no matching row, no connection and a failed query.
            // Callers cannot tell them apart from the result.
            return null;
        }

        /// <summary>
        /// Lists records without forcing a reload. Ids already in Cache come back as the cached
        /// instances, with their in-memory values unchanged.
        /// </summary>
        public static LargeRecordCollection<MaschinenMixProtokoll> Alle()
        {
            return Alle(false);
        }

        /// <summary>
        /// Builds a LargeRecordCollection keyed by id from the rows of the grouped query. If no
        /// connection is available, the collection comes back empty. If reading fails partway, the
        /// rows gathered before the failure are returned.
        /// </summary>
        public static LargeRecordCollection<MaschinenMixProtokoll> Alle(bool forceReload)
        {
            LargeRecordCollection<MaschinenMixProtokoll> objects = new();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    // GROUP BY code_number makes MySQL return one row per distinct code number, so
                    // protocol rows that share a code are represented by a single record here. The
                    // server decides which row of a group it returns, and the groups are ordered
                    // newest crdate first. ByCode returns every row of one code.
                    using (MySqlCommand command =
                        new("SELECT * FROM `machine_mix_protocol` GROUP BY code_number ORDER BY crdate DESC", conn))
                    {
                        Manager.DatabaseQuery(null, command);

                        try
                        {
                            using MySqlDataReader result = command.ExecuteReader();
                            while (result.Read())
                            {
                                // The id is read before anything else so the cache can be checked
                                // without parsing the remaining columns.
                                ulong id = result.GetUInt64("id");

                                // The non-short-circuit | evaluates both sides but gives the same
                                // result as ||. The row is parsed when the id is not cached or a
                                // reload is forced; otherwise the cached instance is reused
                                // without reading the other columns. For example, with id 7 cached
                                // and forceReload false, Cache[7] is added unchanged; with
                                // forceReload true, ParseFromResult refills that same instance. A
                                // failed parse adds null under that id.
                                if (!Cache.ContainsKey(id) | forceReload)
                                    objects.Add(id, ParseFromResult(result));
                                else
                                    objects.Add(id, Cache[id]);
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
            return objects;
        }

        /// <summary>
        /// Lists the rows of one code number without forcing a reload, so cached instances are
        /// reused as they are.
        /// </summary>
        public static LargeRecordCollection<MaschinenMixProtokoll> ByCode(ulong code)
        {
            return ByCode(code, false);
        }

        /// <summary>
        /// Returns every row whose code_number equals code, newest crdate first and without
        /// grouping. An unknown code, a missing connection or a failed query all yield an empty or
        /// partial collection instead of an exception.
        /// </summary>
        public static LargeRecordCollection<MaschinenMixProtokoll> ByCode(ulong code, bool forceReload)
        {
            LargeRecordCollection<MaschinenMixProtokoll> objects = new();
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand command =
                        new("SELECT * FROM `machine_mix_protocol` WHERE code_number = @code_number ORDER BY crdate DESC", conn))
                    {
                        // The code is bound as a parameter. Each matching row then goes through
                        // the same cache check as in Alle.
                        command.Parameters.AddWithValue("@code_number", code);
                        Manager.DatabaseQuery(null, command);

                        command.Prepare();

                        try
                        {
                            using MySqlDataReader result = command.ExecuteReader();
                            while (result.Read())
                            {
                                ulong id = result.GetUInt64("id");

                                // Same reuse rule as in Alle: a cached instance is returned
                                // without refreshing its values unless forceReload is set.
                                if (!Cache.ContainsKey(id) | forceReload)
                                    objects.Add(id, ParseFromResult(result));
                                else
                                    objects.Add(id, Cache[id]);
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
            return objects;
        }

        /// <summary>
        /// Empties the local table with TRUNCATE and logs any error instead of throwing. The remote
        /// table and the in-memory Cache are not touched, so NachId without forceReload still
        /// returns instances cached before the purge. The next Sync finds every remote row missing
        /// locally and inserts all of them again.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnection conn = Manager.NewConnection)
            {
                if (conn != null)
                {
                    using (MySqlCommand command =
                           new("TRUNCATE `machine_mix_protocol`", conn))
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
        #endregion

        #region ParseFromResult

        /// <summary>
        /// Turns the reader's current row into a MaschinenMixProtokoll, or returns null if a step
        /// outside the per-column guards fails. The lock on Cache lets only one thread parse at a
        /// time, so two threads cannot both add the same id. Each column is read in its own try
        /// block, so a missing, NULL or mistyped column sets only that property to its default (0,
        /// string.Empty, MinValue or null) instead of failing the whole row.
        /// </summary>
        protected static MaschinenMixProtokoll ParseFromResult(MySqlDataReader result)
        {
            // lock for thread save calls
            lock (Cache)
            {
                try
                {
                    MaschinenMixProtokoll obj;
                    // The id is read without a guard. If it cannot be read, the outer catch logs
                    // the error and returns null, and nothing is added to the cache.
                    ulong id = result.GetUInt64("id");

                    // Check, if the object is already in cache. If yes,
                    // update the existing object to make sure all instances
                    // of the object are also up-to-date.
                    if (Cache.ContainsKey(id))
                    {
                        // On a cache hit, tracking is switched off before refilling, so the column
                        // writes below do not raise ChangesMade, and pending changes are cleared.
                        // Unsaved edits made through any reference to this shared instance are
                        // overwritten by the database values.
                        obj = Cache[id];
                        obj.TrackChanges = false;
                        obj.ChangesMade = false;
                    }
                    else
                    {
                        // A new instance starts with tracking off from the constructor. It is
                        // added to Cache before its columns are filled, so later lookups of this
                        // id find this object.
                        obj = new MaschinenMixProtokoll();
                        Cache.Add(id, obj);
                    }

                    // Id and OriginalId receive the same value. If the cached instance is marked
                    // Deleted, the Id setter throws RecordDeletedException; the outer catch
                    // handles it and the method returns null.
                    obj.Id = obj.OriginalId = id;
                    {
                        try
                        {
                            // A NULL or missing crdate makes GetDateTime throw. The catch then
                            // stores DateTime.MinValue, not null.
                            obj.CreateDate = result.GetDateTime("crdate");
                        }
                        catch
                        {
                            obj.CreateDate = DateTime.MinValue;
                        }
                    }

                    {
                        try
                        {
                            // Timestamp falls back to null, unlike CreateDate, which falls back to
                            // DateTime.MinValue.
                            obj.Timestamp = result.GetDateTime("tstamp");
                        }
                        catch
                        {
                            obj.Timestamp = null;
                        }
                    }
                    {
                        try
                        {
                            // The unsigned getters throw for NULL or for values that do not fit 32
                            // bits, and 0 is stored instead.
                            obj.TerminalId = result.GetUInt32("terminal_id");
                        }
                        catch
                        {
                            obj.TerminalId = 0;
                        }
                    }

                    {
                        try
                        {
                            // GetString throws on a NULL column, so the empty-string fallback
                            // usually comes from the catch. The ?? operator also covers a null
                            // return.
                            obj.CustomerNumber = result.GetString("customer_number") ?? string.Empty;
                        }
                        catch
                        {
                            obj.CustomerNumber = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            // DeliveryNumber is filled from the cart_id column.
                            obj.DeliveryNumber = result.GetString("cart_id") ?? string.Empty;
                        }
                        catch
                        {
                            obj.DeliveryNumber = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            // A CodeNumber of 0 can mean either a stored 0 or a column that could
                            // not be read; the two cases look the same afterwards.
                            obj.CodeNumber = result.GetUInt32("code_number");
                        }
                        catch
                        {
                            obj.CodeNumber = 0;
                        }
                    }

                    {
                        try
                        {
                            // Decimal columns fall back to 0 in the same way. From here on, every
                            // name column falls back to string.Empty and every numeric column to
                            // 0.
                            obj.VolumeTotal = result.GetDecimal("volume_total");
                        }
                        catch
                        {
                            obj.VolumeTotal = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.VolumeMixed = result.GetDecimal("volume_mixed");
                        }
                        catch
                        {
                            obj.VolumeMixed = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.VolumeRemaining = result.GetDecimal("volume_remaining");
                        }
                        catch
                        {
                            obj.VolumeRemaining = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.MixturesTotal = result.GetUInt32("mixtures_total");
                        }
                        catch
                        {
                            obj.MixturesTotal = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.MixtureCurrent = result.GetUInt32("mixture_current");
                        }
                        catch
                        {
                            obj.MixtureCurrent = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.RecipeName = result.GetString("recipe_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.RecipeName = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Mixtime = result.GetUInt32("mixtime");
                        }
                        catch
                        {
                            obj.Mixtime = 0;
                        }
                    }

                    {
                        try
                        {
                            // The ingredient, silo, water and additive blocks below repeat one
                            // pattern per column. Adding a column to the table means adding a
                            // field, a property and a block here, and also adding it to both SQL
                            // texts and both parameter lists in Sync.
                            obj.Ingridient1Name = result.GetString("ingridient1_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient1Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient1Soll = result.GetDecimal("ingridient1_soll");
                        }
                        catch
                        {
                            obj.Ingridient1Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient1Ist = result.GetDecimal("ingridient1_ist");
                        }
                        catch
                        {
                            obj.Ingridient1Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient1Feuchte = result.GetDecimal("ingridient1_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient1Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient2Name = result.GetString("ingridient2_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient2Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient2Soll = result.GetDecimal("ingridient2_soll");
                        }
                        catch
                        {
                            obj.Ingridient2Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient2Ist = result.GetDecimal("ingridient2_ist");
                        }
                        catch
                        {
                            obj.Ingridient2Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient2Feuchte = result.GetDecimal("ingridient2_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient2Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient3Name = result.GetString("ingridient3_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient3Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient3Soll = result.GetDecimal("ingridient3_soll");
                        }
                        catch
                        {
                            obj.Ingridient3Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient3Ist = result.GetDecimal("ingridient3_ist");
                        }
                        catch
                        {
                            obj.Ingridient3Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient3Feuchte = result.GetDecimal("ingridient3_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient3Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient4Name = result.GetString("ingridient4_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient4Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient4Soll = result.GetDecimal("ingridient4_soll");
                        }
                        catch
                        {
                            obj.Ingridient4Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient4Ist = result.GetDecimal("ingridient4_ist");
                        }
                        catch
                        {
                            obj.Ingridient4Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient4Feuchte = result.GetDecimal("ingridient4_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient4Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient5Name = result.GetString("ingridient5_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient5Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient5Soll = result.GetDecimal("ingridient5_soll");
                        }
                        catch
                        {
                            obj.Ingridient5Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient5Ist = result.GetDecimal("ingridient5_ist");
                        }
                        catch
                        {
                            obj.Ingridient5Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient5Feuchte = result.GetDecimal("ingridient5_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient5Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient6Name = result.GetString("ingridient6_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Ingridient6Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient6Soll = result.GetDecimal("ingridient6_soll");
                        }
                        catch
                        {
                            obj.Ingridient6Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient6Ist = result.GetDecimal("ingridient6_ist");
                        }
                        catch
                        {
                            obj.Ingridient6Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Ingridient6Feuchte = result.GetDecimal("ingridient6_feuchte");
                        }
                        catch
                        {
                            obj.Ingridient6Feuchte = 0;
                        }
                    }

                    {
                        try
                        {
                            // The silo blocks read only name, soll and ist; no feuchte column is
                            // read for silos.
                            obj.Silo1Name = result.GetString("silo1_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Silo1Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Silo1Soll = result.GetDecimal("silo1_soll");
                        }
                        catch
                        {
                            obj.Silo1Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Silo1Ist = result.GetDecimal("silo1_ist");
                        }
                        catch
                        {
                            obj.Silo1Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Silo2Name = result.GetString("silo2_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Silo2Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Silo2Soll = result.GetDecimal("silo2_soll");
                        }
                        catch
                        {
                            obj.Silo2Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Silo2Ist = result.GetDecimal("silo2_ist");
                        }
                        catch
                        {
                            obj.Silo2Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            // The water columns follow the same name, soll and ist pattern with
                            // the wasser_ prefix.
                            obj.WasserName = result.GetString("wasser_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.WasserName = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.WasserSoll = result.GetDecimal("wasser_soll");
                        }
                        catch
                        {
                            obj.WasserSoll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.WasserIst = result.GetDecimal("wasser_ist");
                        }
                        catch
                        {
                            obj.WasserIst = 0;
                        }
                    }

                    {
                        try
                        {
                            // The five additive slots follow, each read as name, soll and ist with
                            // the same fallbacks.
                            obj.Additiv1Name = result.GetString("additiv1_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Additiv1Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv1Soll = result.GetDecimal("additiv1_soll");
                        }
                        catch
                        {
                            obj.Additiv1Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv1Ist = result.GetDecimal("additiv1_ist");
                        }
                        catch
                        {
                            obj.Additiv1Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv2Name = result.GetString("additiv2_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Additiv2Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv2Soll = result.GetDecimal("additiv2_soll");
                        }
                        catch
                        {
                            obj.Additiv2Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv2Ist = result.GetDecimal("additiv2_ist");
                        }
                        catch
                        {
                            obj.Additiv2Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv3Name = result.GetString("additiv3_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Additiv3Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv3Soll = result.GetDecimal("additiv3_soll");
                        }
                        catch
                        {
                            obj.Additiv3Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv3Ist = result.GetDecimal("additiv3_ist");
                        }
                        catch
                        {
                            obj.Additiv3Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv4Name = result.GetString("additiv4_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Additiv4Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv4Soll = result.GetDecimal("additiv4_soll");
                        }
                        catch
                        {
                            obj.Additiv4Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv4Ist = result.GetDecimal("additiv4_ist");
                        }
                        catch
                        {
                            obj.Additiv4Ist = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv5Name = result.GetString("additiv5_name") ?? string.Empty;
                        }
                        catch
                        {
                            obj.Additiv5Name = string.Empty;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv5Soll = result.GetDecimal("additiv5_soll");
                        }
                        catch
                        {
                            obj.Additiv5Soll = 0;
                        }
                    }

                    {
                        try
                        {
                            obj.Additiv5Ist = result.GetDecimal("additiv5_ist");
                        }
                        catch
                        {
                            obj.Additiv5Ist = 0;
                        }
                    }

                    {
                        // cart_item_guid is read as raw bytes rather than through a typed getter.
                        // NULL becomes Guid.Empty; otherwise the value is copied into a 16-byte
                        // array and turned into a Guid. This block has no try of its own, so a
                        // missing column makes GetOrdinal throw, and the outer catch returns null.
                        if (result.IsDBNull(result.GetOrdinal("cart_item_guid")))
                            obj.CartItemGuid = Guid.Empty;
                        else
                        {
                            // If the stored value is shorter than 16 bytes, GetBytes copies fewer
                            // bytes and the rest of the array stays zero.
                            byte[] bytes = new byte[16];
                            result.GetBytes(result.GetOrdinal("cart_item_guid"), 0, bytes, 0, 16);
                            // The Guid byte-array constructor reads its first three groups in
                            // little-endian order. Sync copies these bytes between the databases
                            // unchanged, so both sides yield the same Guid here.
                            obj.CartItemGuid = new Guid(bytes);
                        }
                    }

                    // Tracking is switched on only after every column has been set. A freshly
                    // loaded record therefore starts with ChangesMade false, and only later
                    // property writes mark it as changed.
                    obj.TrackChanges = true;

                    return obj;
                }
                catch (Exception ex)
                {
                    // The error is logged as a warning and null is returned. Alle and ByCode add
                    // that null to their collections, and NachId passes it on to its caller.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }
        #endregion

        #region Instance methods

        /// <summary>
        /// Re-reads the row stored under OriginalId. ParseFromResult refills the cached instance,
        /// so this object is refreshed in place when it is the one held in Cache. The returned
        /// instance is discarded, and a missing row leaves this object unchanged.
        /// </summary>
        public void Reload()
        {
            NachId(OriginalId, true);
        }

        public void Save()
        {
        }

        public void Delete()
        {
        }

        #endregion

        /// <summary>
        /// Reconciles the machine_mix_protocol table between the local and remote databases, using
        /// only id and tstamp. Rows that exist only remotely are inserted locally, and rows newer
        /// on one side overwrite the older copy on the other. Rows that exist only locally are
        /// deleted locally, and rows with equal timestamps are left alone. Progress goes to
        /// Global.ProgressForm and the outcome to Global.SyncResult; exceptions never leave the
        /// method. The new modifier hides a base Sync of the same name, so the compile-time type a
        /// call names decides which one runs.
        /// </summary>
        public static new void Sync()
        {
            // Do not sync if currently is a sync in progress
            if (Syncing) return;
            // or if it should not be done now
            if (Manager.PauseSync) return;

            // Both this table's flag and the manager-wide Manager.Syncing are raised here, and
            // both are lowered together at the end of the method.
            Syncing = Manager.Syncing = true;

            // The first progress report shows 0 of 0, because the totals are not known until both
            // id lists have been compared.
            Global.ProgressForm.ProgressCallback("Mischprotokoll sync", 0, 0, false);

            // Everything up to the local delete runs inside one try block. The first statement
            // that throws ends the whole run: writes already executed stay in place and the
            // remaining rows are skipped.
            try
            {
                // Open database connections
                using (MySqlConnection local = Manager.NewConnection)
                using (MySqlConnection remote = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    // Ids in local database
                    Dictionary<uint, DateTime> local_ids = new();

                    // Ids in remote database
                    Dictionary<uint, DateTime> remote_ids = new();

                    // IDs, die nur lokal vorliegen (diese werden lokal gelöscht)
                    List<uint> shouldBeWrittenRemove = new();

                    // IDs, die nur remote vorliegen (diese müssen lokal neu angelegt werden
                    List<uint> shouldBeWrittenLocal = new();

                    // IDs, die lokal neuer sind. Sollten sie auf remote geschrieben werden
                    List<uint> neuerLokal = new();

                    // IDs, die remote neuer sind
                    List<uint> neuerRemote = new();

                    // IDs, die geschrieben werden müssen (von lokal nach remote)
                    List<uint> shouldBeWritten = new();

                    // shouldBeRead collects ids copied from remote to local, and shouldBeWritten
                    // collects ids copied from local to remote.
                    List<uint> shouldBeRead = new();

                    // Fetch ids from local database
                    using (MySqlCommand command = new("SELECT `id`, `tstamp` FROM `machine_mix_protocol`", local))
                    using (MySqlDataReader result = command.ExecuteReader())
                    {
                        while (result.Read()) local_ids.Add(result.GetUInt32("id"), result.GetDateTime("tstamp"));
                        // Ids are read as unsigned 32-bit values, and tstamp must not be NULL,
                        // otherwise GetDateTime throws and the sync ends in the catch. A duplicate
                        // id would make Dictionary.Add throw in the same way. The explicit Close
                        // frees the connection for its next command, since a MySQL connection can
                        // have only one open reader at a time.
                        result.Close();
                    }

                    // Fetch ids from remote database
                    using (MySqlCommand command = new("SELECT `id`, `tstamp` FROM `machine_mix_protocol`", remote))
                    using (MySqlDataReader result = command.ExecuteReader())
                    {
                        while (result.Read()) remote_ids.Add(result.GetUInt32("id"), result.GetDateTime("tstamp"));
                        // The same snapshot is taken on the remote connection. Both snapshots are
                        // complete before anything is written, so the whole run works from these
                        // timestamps even if rows change meanwhile.
                        result.Close();
                    }

                    // Each local id is classified. An id missing remotely goes to
                    // shouldBeWrittenRemove, one with an older remote tstamp to neuerLokal, and
                    // one with a newer remote tstamp to neuerRemote. Equal timestamps fail all
                    // three tests and the row is skipped. Example: local {1: 10:00, 2: 10:00, 3:
                    // 09:00} against remote {2: 11:00, 3: 08:00, 4: 12:00} puts 1 in
                    // shouldBeWrittenRemove, 2 in neuerRemote and 3 in neuerLokal.
                    foreach (uint local_id in local_ids.Keys)
                        if (!remote_ids.ContainsKey(local_id))
                            shouldBeWrittenRemove.Add(local_id);
                        else if (remote_ids[local_id] < local_ids[local_id])
                            neuerLokal.Add(local_id);
                        else if (remote_ids[local_id] > local_ids[local_id]) neuerRemote.Add(local_id);

                    // A second pass finds ids present only remotely. In the example above that is
                    // id 4, which goes to shouldBeWrittenLocal.
                    foreach (uint remote_id in remote_ids.Keys)
                        if (!local_ids.ContainsKey(remote_id))
                            shouldBeWrittenLocal.Add(remote_id);

                    // Missing and remotely newer ids are fetched together in one remote query. In
                    // the example, shouldBeRead becomes [4, 2] and shouldBeWritten becomes [3].
                    shouldBeRead.AddRange(shouldBeWrittenLocal);
                    shouldBeRead.AddRange(neuerRemote);

                    shouldBeWritten.AddRange(neuerLokal);

                    // The progress total counts copied rows only: in the example it is 2 + 1 = 3.
                    // Deleting local-only rows does not add to it; instead, the counter jumps
                    // straight to the total after the delete.
                    uint totalWrites = (uint)(shouldBeRead.Count + shouldBeWritten.Count);
                    uint currentWrites = 0;

                    // The second report gives the real total with zero rows done, before any
                    // copying starts.
                    Global.ProgressForm.ProgressCallback("Mischprotokoll sync", totalWrites, currentWrites, false);

                    // Remote-Datensätze in die lokale Datenbank schreiben
                    if (shouldBeRead.Count > 0)
                        using (MySqlCommand commandRemote =
                               new("SELECT `machine_mix_protocol`.* FROM `machine_mix_protocol` WHERE id IN (" + string.Join(",", shouldBeRead.ToArray().Select(x => x.ToString())) + ")", remote))
                        {
                            // The Count check around this block keeps an empty id list from
                            // producing IN (), which MySQL rejects as a syntax error. The ids are
                            // joined straight into the SQL text; with [4, 2] the query ends in
                            // WHERE id IN (4,2).
                            Manager.DatabaseQuery(null, commandRemote);
                            // This reader stays open on the remote connection while every write
                            // goes to the local one. That is why the two directions need separate
                            // connections.
                            using (MySqlDataReader row = commandRemote.ExecuteReader())
                            {
                                while (row.Read())
                                {
                                    // An id that exists only remotely gets the INSERT text, which
                                    // sets id explicitly so the local row keeps the remote key. An
                                    // id already present locally gets the UPDATE text, keyed by
                                    // that id. Both texts assign the same columns, including
                                    // tstamp and crdate from the remote row, so afterwards both
                                    // sides report equal timestamps and the next run skips the
                                    // row.
                                    using (MySqlCommand updateCommand = new((shouldBeWrittenLocal.Contains(row.GetUInt32("id"))) ? 
                                        //CREATE
                                        @"
INSERT INTO 
    `machine_mix_protocol` 
SET 
    tstamp = @tstamp,
    crdate = @crdate,
    terminal_id = @terminal_id,
    customer_number = @customer_number,
    cart_id = @cart_id,
    code_number = @code_number,
    volume_total = @volume_total,
    volume_mixed = @volume_mixed,
    volume_remaining = @volume_remaining,
    mixtures_total = @mixtures_total,
    mixture_current = @mixture_current,
    recipe_name = @recipe_name,
    mixtime = @mixtime,
    ingridient1_name = @ingridient1_name,
    ingridient1_soll = @ingridient1_soll,
    ingridient1_ist = @ingridient1_ist,
    ingridient1_feuchte = @ingridient1_feuchte,
    ingridient2_name = @ingridient2_name,
    ingridient2_soll = @ingridient2_soll,
    ingridient2_ist = @ingridient2_ist,
    ingridient2_feuchte = @ingridient2_feuchte,
    ingridient3_name = @ingridient3_name,
    ingridient3_soll = @ingridient3_soll,
    ingridient3_ist = @ingridient3_ist,
    ingridient3_feuchte = @ingridient3_feuchte,
    ingridient4_name = @ingridient4_name,
    ingridient4_soll = @ingridient4_soll,
    ingridient4_ist = @ingridient4_ist,
    ingridient4_feuchte = @ingridient4_feuchte,
    ingridient5_name = @ingridient5_name,
    ingridient5_soll = @ingridient5_soll,
    ingridient5_ist = @ingridient5_ist,
    ingridient5_feuchte = @ingridient5_feuchte,
    ingridient6_name = @ingridient6_name,
    ingridient6_soll = @ingridient6_soll,
    ingridient6_ist = @ingridient6_ist,
    ingridient6_feuchte = @ingridient6_feuchte,
    silo1_name = @silo1_name,
    silo1_soll = @silo1_soll,
    silo1_ist = @silo1_ist,
    silo2_name = @silo2_name,
    silo2_soll = @silo2_soll,
    silo2_ist = @silo2_ist,
    wasser_name = @wasser_name,
    wasser_soll = @wasser_soll,
    wasser_ist = @wasser_ist,
    additiv1_name = @additiv1_name,
    additiv1_soll = @additiv1_soll,
    additiv1_ist = @additiv1_ist,
    additiv2_name = @additiv2_name,
    additiv2_soll = @additiv2_soll,
    additiv2_ist = @additiv2_ist,
    additiv3_name = @additiv3_name,
    additiv3_soll = @additiv3_soll,
    additiv3_ist = @additiv3_ist,
    additiv4_name = @additiv4_name,
    additiv4_soll = @additiv4_soll,
    additiv4_ist = @additiv4_ist,
    additiv5_name = @additiv5_name,
    additiv5_soll = @additiv5_soll,
    additiv5_ist = @additiv5_ist,
    cart_item_guid = @cart_item_guid,
    id = @id" : 
                                        //UPDATE
                                        @"
UPDATE 
    `machine_mix_protocol` 
SET 
    tstamp = @tstamp,
    crdate = @crdate,
    terminal_id = @terminal_id,
    customer_number = @customer_number,
    cart_id = @cart_id,
    code_number = @code_number,
    volume_total = @volume_total,
    volume_mixed = @volume_mixed,
    volume_remaining = @volume_remaining,
    mixtures_total = @mixtures_total,
    mixture_current = @mixture_current,
    recipe_name = @recipe_name,
    mixtime = @mixtime,
    ingridient1_name = @ingridient1_name,
    ingridient1_soll = @ingridient1_soll,
    ingridient1_ist = @ingridient1_ist,
    ingridient1_feuchte = @ingridient1_feuchte,
    ingridient2_name = @ingridient2_name,
    ingridient2_soll = @ingridient2_soll,
    ingridient2_ist = @ingridient2_ist,
    ingridient2_feuchte = @ingridient2_feuchte,
    ingridient3_name = @ingridient3_name,
    ingridient3_soll = @ingridient3_soll,
    ingridient3_ist = @ingridient3_ist,
    ingridient3_feuchte = @ingridient3_feuchte,
    ingridient4_name = @ingridient4_name,
    ingridient4_soll = @ingridient4_soll,
    ingridient4_ist = @ingridient4_ist,
    ingridient4_feuchte = @ingridient4_feuchte,
    ingridient5_name = @ingridient5_name,
    ingridient5_soll = @ingridient5_soll,
    ingridient5_ist = @ingridient5_ist,
    ingridient5_feuchte = @ingridient5_feuchte,
    ingridient6_name = @ingridient6_name,
    ingridient6_soll = @ingridient6_soll,
    ingridient6_ist = @ingridient6_ist,
    ingridient6_feuchte = @ingridient6_feuchte,
    silo1_name = @silo1_name,
    silo1_soll = @silo1_soll,
    silo1_ist = @silo1_ist,
    silo2_name = @silo2_name,
    silo2_soll = @silo2_soll,
    silo2_ist = @silo2_ist,
    wasser_name = @wasser_name,
    wasser_soll = @wasser_soll,
    wasser_ist = @wasser_ist,
    additiv1_name = @additiv1_name,
    additiv1_soll = @additiv1_soll,
    additiv1_ist = @additiv1_ist,
    additiv2_name = @additiv2_name,
    additiv2_soll = @additiv2_soll,
    additiv2_ist = @additiv2_ist,
    additiv3_name = @additiv3_name,
    additiv3_soll = @additiv3_soll,
    additiv3_ist = @additiv3_ist,
    additiv4_name = @additiv4_name,
    additiv4_soll = @additiv4_soll,
    additiv4_ist = @additiv4_ist,
    additiv5_name = @additiv5_name,
    additiv5_soll = @additiv5_soll,
    additiv5_ist = @additiv5_ist,
    cart_item_guid = @cart_item_guid
WHERE
    id = @id
", local))
                                    {
                                        // Progress moves on per row before the statement runs, so
                                        // the last report can show a row as done whose write then
                                        // throws.
                                        currentWrites++;
                                        Global.ProgressForm.ProgressCallback("Mischprotokoll sync", totalWrites, currentWrites, false);
                                        // Each value is taken straight from the remote row with a
                                        // typed getter. A NULL in any of these columns makes the
                                        // getter throw and ends the sync, unlike ParseFromResult,
                                        // which substitutes defaults.
                                        updateCommand.Parameters.AddWithValue("@tstamp", row.GetDateTime("tstamp"));
                                        updateCommand.Parameters.AddWithValue("@crdate", row.GetDateTime("crdate"));
                                        updateCommand.Parameters.AddWithValue("@terminal_id", row.GetUInt32("terminal_id"));
                                        updateCommand.Parameters.AddWithValue("@customer_number", row.GetString("customer_number"));
                                        updateCommand.Parameters.AddWithValue("@cart_id", row.GetString("cart_id"));
                                        updateCommand.Parameters.AddWithValue("@code_number", row.GetUInt32("code_number"));
                                        updateCommand.Parameters.AddWithValue("@volume_total", row.GetDecimal("volume_total"));
                                        updateCommand.Parameters.AddWithValue("@volume_mixed", row.GetDecimal("volume_mixed"));
                                        updateCommand.Parameters.AddWithValue("@volume_remaining", row.GetDecimal("volume_remaining"));
                                        updateCommand.Parameters.AddWithValue("@mixtures_total", row.GetUInt32("mixtures_total"));
                                        updateCommand.Parameters.AddWithValue("@mixture_current", row.GetUInt32("mixture_current"));
                                        updateCommand.Parameters.AddWithValue("@recipe_name", row.GetString("recipe_name"));
                                        updateCommand.Parameters.AddWithValue("@mixtime", row.GetUInt32("mixtime"));
                                        // Every @name used in the SQL above needs a matching
                                        // AddWithValue here. A column added to one of the two SQL
                                        // texts without a parameter makes the statement fail when
                                        // it runs.
                                        updateCommand.Parameters.AddWithValue("@ingridient1_name", row.GetString("ingridient1_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_soll", row.GetDecimal("ingridient1_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_ist", row.GetDecimal("ingridient1_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_feuchte", row.GetDecimal("ingridient1_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_name", row.GetString("ingridient2_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_soll", row.GetDecimal("ingridient2_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_ist", row.GetDecimal("ingridient2_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_feuchte", row.GetDecimal("ingridient2_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_name", row.GetString("ingridient3_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_soll", row.GetDecimal("ingridient3_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_ist", row.GetDecimal("ingridient3_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_feuchte", row.GetDecimal("ingridient3_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_name", row.GetString("ingridient4_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_soll", row.GetDecimal("ingridient4_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_ist", row.GetDecimal("ingridient4_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_feuchte", row.GetDecimal("ingridient4_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_name", row.GetString("ingridient5_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_soll", row.GetDecimal("ingridient5_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_ist", row.GetDecimal("ingridient5_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_feuchte", row.GetDecimal("ingridient5_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_name", row.GetString("ingridient6_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_soll", row.GetDecimal("ingridient6_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_ist", row.GetDecimal("ingridient6_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_feuchte", row.GetDecimal("ingridient6_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@silo1_name", row.GetString("silo1_name"));
                                        updateCommand.Parameters.AddWithValue("@silo1_soll", row.GetDecimal("silo1_soll"));
                                        updateCommand.Parameters.AddWithValue("@silo1_ist", row.GetDecimal("silo1_ist"));
                                        updateCommand.Parameters.AddWithValue("@silo2_name", row.GetString("silo2_name"));
                                        updateCommand.Parameters.AddWithValue("@silo2_soll", row.GetDecimal("silo2_soll"));
                                        updateCommand.Parameters.AddWithValue("@silo2_ist", row.GetDecimal("silo2_ist"));
                                        updateCommand.Parameters.AddWithValue("@wasser_name", row.GetString("wasser_name"));
                                        updateCommand.Parameters.AddWithValue("@wasser_soll", row.GetDecimal("wasser_soll"));
                                        updateCommand.Parameters.AddWithValue("@wasser_ist", row.GetDecimal("wasser_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_name", row.GetString("additiv1_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_soll", row.GetDecimal("additiv1_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_ist", row.GetDecimal("additiv1_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_name", row.GetString("additiv2_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_soll", row.GetDecimal("additiv2_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_ist", row.GetDecimal("additiv2_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_name", row.GetString("additiv3_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_soll", row.GetDecimal("additiv3_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_ist", row.GetDecimal("additiv3_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_name", row.GetString("additiv4_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_soll", row.GetDecimal("additiv4_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_ist", row.GetDecimal("additiv4_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_name", row.GetString("additiv5_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_soll", row.GetDecimal("additiv5_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_ist", row.GetDecimal("additiv5_ist"));
                                        // A NULL cart_item_guid is passed on as DBNull. Otherwise
                                        // the 16 raw bytes are copied unchanged, so no Guid
                                        // conversion happens during sync.
                                        if (row.IsDBNull(row.GetOrdinal("cart_item_guid")))
                                            updateCommand.Parameters.AddWithValue("@cart_item_guid", DBNull.Value);
                                        else
                                        {
                                            byte[] bytes = new byte[16];
                                            row.GetBytes(row.GetOrdinal("cart_item_guid"), 0, bytes, 0, 16);
                                            updateCommand.Parameters.AddWithValue("@cart_item_guid", bytes);
                                        }
                                        // The id is added last. In the UPDATE text it is the WHERE
                                        // key; in the INSERT text it is the explicit key of the
                                        // new row.
                                        updateCommand.Parameters.AddWithValue("@id", row.GetUInt32("id"));
                                        Manager.DatabaseQuery(null, updateCommand);
                                        updateCommand.Prepare();
                                        // This statement runs on the local connection. The forced
                                        // NachId that follows opens its own connection through
                                        // Manager.NewConnection, because this method's connection
                                        // is not passed to it, and it refills the cached instance
                                        // from the row just written.
                                        updateCommand.ExecuteNonQuery();

                                        // Force an update in the loaded - a load after this point
                                        // will result in an updated record.
                                        NachId(row.GetUInt64("id"), true);
                                    }
                                }
                                // The reader is closed explicitly before its using block ends, as
                                // with the snapshot readers.
                                row.Close();
                            }
                        }

                    // Lokale Datensätze in die remote Datenbank schreiben
                    if (shouldBeWritten.Count > 0)
                        using (MySqlCommand commandLocal = new("SELECT `machine_mix_protocol`.* FROM `machine_mix_protocol` WHERE id IN (" + string.Join(",", shouldBeWritten.ToArray().Select(x => x.ToString())) + ")",
                                   local))
                        {
                            // This is the reverse direction: rows newer locally are read over the
                            // local connection and written over the remote one. The same Count
                            // check keeps the IN list non-empty; with shouldBeWritten [3] the
                            // query ends in WHERE id IN (3).
                            Manager.DatabaseQuery(null, commandLocal);
                            using (MySqlDataReader row = commandLocal.ExecuteReader())
                            {
                                while (row.Read())
                                {
                                    // INSERT is chosen when the id is in shouldBeWrittenRemove;
                                    // otherwise the UPDATE text rewrites the remote row that has
                                    // the same id.
                                    using (MySqlCommand updateCommand = new((shouldBeWrittenRemove.Contains(row.GetUInt32("id"))) ?
                                        //CREATE
                                        @"
INSERT INTO 
    `machine_mix_protocol` 
SET 
    tstamp = @tstamp,
    crdate = @crdate,
    terminal_id = @terminal_id,
    customer_number = @customer_number,
    cart_id = @cart_id,
    code_number = @code_number,
    volume_total = @volume_total,
    volume_mixed = @volume_mixed,
    volume_remaining = @volume_remaining,
    mixtures_total = @mixtures_total,
    mixture_current = @mixture_current,
    recipe_name = @recipe_name,
    mixtime = @mixtime,
    ingridient1_name = @ingridient1_name,
    ingridient1_soll = @ingridient1_soll,
    ingridient1_ist = @ingridient1_ist,
    ingridient1_feuchte = @ingridient1_feuchte,
    ingridient2_name = @ingridient2_name,
    ingridient2_soll = @ingridient2_soll,
    ingridient2_ist = @ingridient2_ist,
    ingridient2_feuchte = @ingridient2_feuchte,
    ingridient3_name = @ingridient3_name,
    ingridient3_soll = @ingridient3_soll,
    ingridient3_ist = @ingridient3_ist,
    ingridient3_feuchte = @ingridient3_feuchte,
    ingridient4_name = @ingridient4_name,
    ingridient4_soll = @ingridient4_soll,
    ingridient4_ist = @ingridient4_ist,
    ingridient4_feuchte = @ingridient4_feuchte,
    ingridient5_name = @ingridient5_name,
    ingridient5_soll = @ingridient5_soll,
    ingridient5_ist = @ingridient5_ist,
    ingridient5_feuchte = @ingridient5_feuchte,
    ingridient6_name = @ingridient6_name,
    ingridient6_soll = @ingridient6_soll,
    ingridient6_ist = @ingridient6_ist,
    ingridient6_feuchte = @ingridient6_feuchte,
    silo1_name = @silo1_name,
    silo1_soll = @silo1_soll,
    silo1_ist = @silo1_ist,
    silo2_name = @silo2_name,
    silo2_soll = @silo2_soll,
    silo2_ist = @silo2_ist,
    wasser_name = @wasser_name,
    wasser_soll = @wasser_soll,
    wasser_ist = @wasser_ist,
    additiv1_name = @additiv1_name,
    additiv1_soll = @additiv1_soll,
    additiv1_ist = @additiv1_ist,
    additiv2_name = @additiv2_name,
    additiv2_soll = @additiv2_soll,
    additiv2_ist = @additiv2_ist,
    additiv3_name = @additiv3_name,
    additiv3_soll = @additiv3_soll,
    additiv3_ist = @additiv3_ist,
    additiv4_name = @additiv4_name,
    additiv4_soll = @additiv4_soll,
    additiv4_ist = @additiv4_ist,
    additiv5_name = @additiv5_name,
    additiv5_soll = @additiv5_soll,
    additiv5_ist = @additiv5_ist,
    cart_item_guid = @cart_item_guid,
    id = @id" : 
                                        //UPDATE
                                        @"
UPDATE 
    `machine_mix_protocol` 
SET 
    tstamp = @tstamp,
    crdate = @crdate,
    terminal_id = @terminal_id,
    customer_number = @customer_number,
    cart_id = @cart_id,
    code_number = @code_number,
    volume_total = @volume_total,
    volume_mixed = @volume_mixed,
    volume_remaining = @volume_remaining,
    mixtures_total = @mixtures_total,
    mixture_current = @mixture_current,
    recipe_name = @recipe_name,
    mixtime = @mixtime,
    ingridient1_name = @ingridient1_name,
    ingridient1_soll = @ingridient1_soll,
    ingridient1_ist = @ingridient1_ist,
    ingridient1_feuchte = @ingridient1_feuchte,
    ingridient2_name = @ingridient2_name,
    ingridient2_soll = @ingridient2_soll,
    ingridient2_ist = @ingridient2_ist,
    ingridient2_feuchte = @ingridient2_feuchte,
    ingridient3_name = @ingridient3_name,
    ingridient3_soll = @ingridient3_soll,
    ingridient3_ist = @ingridient3_ist,
    ingridient3_feuchte = @ingridient3_feuchte,
    ingridient4_name = @ingridient4_name,
    ingridient4_soll = @ingridient4_soll,
    ingridient4_ist = @ingridient4_ist,
    ingridient4_feuchte = @ingridient4_feuchte,
    ingridient5_name = @ingridient5_name,
    ingridient5_soll = @ingridient5_soll,
    ingridient5_ist = @ingridient5_ist,
    ingridient5_feuchte = @ingridient5_feuchte,
    ingridient6_name = @ingridient6_name,
    ingridient6_soll = @ingridient6_soll,
    ingridient6_ist = @ingridient6_ist,
    ingridient6_feuchte = @ingridient6_feuchte,
    silo1_name = @silo1_name,
    silo1_soll = @silo1_soll,
    silo1_ist = @silo1_ist,
    silo2_name = @silo2_name,
    silo2_soll = @silo2_soll,
    silo2_ist = @silo2_ist,
    wasser_name = @wasser_name,
    wasser_soll = @wasser_soll,
    wasser_ist = @wasser_ist,
    additiv1_name = @additiv1_name,
    additiv1_soll = @additiv1_soll,
    additiv1_ist = @additiv1_ist,
    additiv2_name = @additiv2_name,
    additiv2_soll = @additiv2_soll,
    additiv2_ist = @additiv2_ist,
    additiv3_name = @additiv3_name,
    additiv3_soll = @additiv3_soll,
    additiv3_ist = @additiv3_ist,
    additiv4_name = @additiv4_name,
    additiv4_soll = @additiv4_soll,
    additiv4_ist = @additiv4_ist,
    additiv5_name = @additiv5_name,
    additiv5_soll = @additiv5_soll,
    additiv5_ist = @additiv5_ist,
    cart_item_guid = @cart_item_guid
WHERE
    id = @id
", remote))
                                    {
                                        // Progress is advanced per pushed row, continuing from the
                                        // count reached by the local copy loop.
                                        currentWrites++;
                                        Global.ProgressForm.ProgressCallback("Mischprotokoll sync", totalWrites, currentWrites, false);
                                        // Values are copied from the local row exactly as in the
                                        // other direction. tstamp travels with the data, so both
                                        // sides end with equal timestamps and the row is skipped
                                        // next time.
                                        updateCommand.Parameters.AddWithValue("@tstamp", row.GetDateTime("tstamp"));
                                        updateCommand.Parameters.AddWithValue("@crdate", row.GetDateTime("crdate"));
                                        updateCommand.Parameters.AddWithValue("@terminal_id", row.GetUInt32("terminal_id"));
                                        updateCommand.Parameters.AddWithValue("@customer_number", row.GetString("customer_number"));
                                        updateCommand.Parameters.AddWithValue("@cart_id", row.GetString("cart_id"));
                                        updateCommand.Parameters.AddWithValue("@code_number", row.GetUInt32("code_number"));
                                        updateCommand.Parameters.AddWithValue("@volume_total", row.GetDecimal("volume_total"));
                                        updateCommand.Parameters.AddWithValue("@volume_mixed", row.GetDecimal("volume_mixed"));
                                        updateCommand.Parameters.AddWithValue("@volume_remaining", row.GetDecimal("volume_remaining"));
                                        updateCommand.Parameters.AddWithValue("@mixtures_total", row.GetUInt32("mixtures_total"));
                                        updateCommand.Parameters.AddWithValue("@mixture_current", row.GetUInt32("mixture_current"));
                                        updateCommand.Parameters.AddWithValue("@recipe_name", row.GetString("recipe_name"));
                                        updateCommand.Parameters.AddWithValue("@mixtime", row.GetUInt32("mixtime"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_name", row.GetString("ingridient1_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_soll", row.GetDecimal("ingridient1_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_ist", row.GetDecimal("ingridient1_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient1_feuchte", row.GetDecimal("ingridient1_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_name", row.GetString("ingridient2_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_soll", row.GetDecimal("ingridient2_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_ist", row.GetDecimal("ingridient2_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient2_feuchte", row.GetDecimal("ingridient2_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_name", row.GetString("ingridient3_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_soll", row.GetDecimal("ingridient3_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_ist", row.GetDecimal("ingridient3_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient3_feuchte", row.GetDecimal("ingridient3_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_name", row.GetString("ingridient4_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_soll", row.GetDecimal("ingridient4_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_ist", row.GetDecimal("ingridient4_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient4_feuchte", row.GetDecimal("ingridient4_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_name", row.GetString("ingridient5_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_soll", row.GetDecimal("ingridient5_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_ist", row.GetDecimal("ingridient5_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient5_feuchte", row.GetDecimal("ingridient5_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_name", row.GetString("ingridient6_name"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_soll", row.GetDecimal("ingridient6_soll"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_ist", row.GetDecimal("ingridient6_ist"));
                                        updateCommand.Parameters.AddWithValue("@ingridient6_feuchte", row.GetDecimal("ingridient6_feuchte"));
                                        updateCommand.Parameters.AddWithValue("@silo1_name", row.GetString("silo1_name"));
                                        updateCommand.Parameters.AddWithValue("@silo1_soll", row.GetDecimal("silo1_soll"));
                                        updateCommand.Parameters.AddWithValue("@silo1_ist", row.GetDecimal("silo1_ist"));
                                        updateCommand.Parameters.AddWithValue("@silo2_name", row.GetString("silo2_name"));
                                        updateCommand.Parameters.AddWithValue("@silo2_soll", row.GetDecimal("silo2_soll"));
                                        updateCommand.Parameters.AddWithValue("@silo2_ist", row.GetDecimal("silo2_ist"));
                                        updateCommand.Parameters.AddWithValue("@wasser_name", row.GetString("wasser_name"));
                                        updateCommand.Parameters.AddWithValue("@wasser_soll", row.GetDecimal("wasser_soll"));
                                        updateCommand.Parameters.AddWithValue("@wasser_ist", row.GetDecimal("wasser_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_name", row.GetString("additiv1_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_soll", row.GetDecimal("additiv1_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv1_ist", row.GetDecimal("additiv1_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_name", row.GetString("additiv2_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_soll", row.GetDecimal("additiv2_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv2_ist", row.GetDecimal("additiv2_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_name", row.GetString("additiv3_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_soll", row.GetDecimal("additiv3_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv3_ist", row.GetDecimal("additiv3_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_name", row.GetString("additiv4_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_soll", row.GetDecimal("additiv4_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv4_ist", row.GetDecimal("additiv4_ist"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_name", row.GetString("additiv5_name"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_soll", row.GetDecimal("additiv5_soll"));
                                        updateCommand.Parameters.AddWithValue("@additiv5_ist", row.GetDecimal("additiv5_ist"));
                                        // cart_item_guid is handled as in the other direction:
                                        // DBNull for NULL, otherwise 16 raw bytes.
                                        if (row.IsDBNull(row.GetOrdinal("cart_item_guid")))
                                            updateCommand.Parameters.AddWithValue("@cart_item_guid", DBNull.Value);
                                        else
                                        {
                                            byte[] bytes = new byte[16];
                                            row.GetBytes(row.GetOrdinal("cart_item_guid"), 0, bytes, 0, 16);
                                            updateCommand.Parameters.AddWithValue("@cart_item_guid", bytes);
                                        }
                                        updateCommand.Parameters.AddWithValue("@id", row.GetUInt32("id"));
                                        Manager.DatabaseQuery(null, updateCommand);
                                        updateCommand.Prepare();
                                        updateCommand.ExecuteNonQuery();
                                    }
                                }
                                // The local reader is closed before the delete below reuses the
                                // local connection.
                                row.Close();
                            }
                        }

                    // Ids seen only locally are removed from the local table with one DELETE,
                    // after both copy passes. The Count check again keeps the IN list non-empty.
                    // Instances for these ids that are already in Cache stay there.
                    if (shouldBeWrittenRemove.Count > 0)
                        using (MySqlCommand deleteCommand =
                               new("DELETE FROM `machine_mix_protocol` WHERE id IN (" + string.Join(",", shouldBeWrittenRemove.ToArray().Select(x => x.ToString())) + ")", local))
                        {
                            // Example: shouldBeWrittenRemove [1] deletes with WHERE id IN (1).
                            Manager.DatabaseQuery(null, deleteCommand);
                            deleteCommand.ExecuteNonQuery();

                            // The counter jumps to the total because deletes are not counted. When
                            // nothing is deleted, the last report is the one from the final copied
                            // row.
                            currentWrites = totalWrites;
                            Global.ProgressForm.ProgressCallback("Mischprotokoll sync", totalWrites, currentWrites, false);
                        }
                }

                // Reached only when every step above ran without throwing; the empty message marks
                // success for this table.
                Global.SyncResult.MaschinenMixProtokoll = true;
                Global.SyncResult.MaschinenMixProtokollMessage = "";
            }
            catch (Exception ex)
            {
                // Failure is recorded for this table alone. The exception message goes into
                // SyncResult, and the full exception is logged as a warning.
                Global.SyncResult.MaschinenMixProtokoll = false;
                Global.SyncResult.MaschinenMixProtokollMessage = ex.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.MaschinenMixProtokoll:Sync", "Fehler bei der Datenbankabfrage", ex, Valnezo.Log.Type.Warning);
            }

            // Runs after success and after the catch alike, since the catch handles every
            // Exception. The early returns at the top leave both flags as they were.
            Syncing = Manager.Syncing = false;
        }
    }
}
