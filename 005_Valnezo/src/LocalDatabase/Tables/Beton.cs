/*
 * Maps rows of the local `beton` table to Beton records, each holding a name, weight, mix time,
 * ten numbered component slots (amount, name, label, order) and a set of class strings. Loading
 * goes through ParseFromResult, which keeps one shared instance per guid in the static Cache, so
 * NachId, Alle, Reload and Create hand out and refresh the same objects. Property setters refuse
 * changes once Deleted is set and flag ChangesMade while TrackChanges is on, and Save writes only
 * flagged records. Sync reconciles the local table with the remote one by tstamp, and GetReciept
 * turns the slots into a sorted recipe list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// A record type derived from DatabaseTable and disposable. Instances are created only inside
    /// this class, by ParseFromResult, because the constructor is protected. Disposing clears the
    /// identity fields of the object without touching the stored row; Delete removes the row and
    /// then disposes the object. Each instance is meant to be the single in-memory copy of its
    /// guid, held in the static Cache, so edits made through one reference are visible through
    /// every other reference to the same record.
    /// </summary>
    public class Beton : DatabaseTable, System.IDisposable, IRecord
    {
        #region constants
        /// <summary>
        /// Name of the table that backs this record; each SQL statement in the class addresses the
        /// same `beton` table by a literal name.
        /// </summary>
        public const string TableName = "beton";
        #endregion

        #region fields
        /// <summary>
        /// Current guid of the record; null before ParseFromResult fills it and after Dispose. Save
        /// writes this value into the guid column, while OriginalId keeps the key the row is
        /// currently stored under, so the two differ only between a change of Id and the next
        /// successful Save.
        /// </summary>
        private System.Guid? id = null;
        private string name = null;
        /// <summary>
        /// Held as uint, but ParseFromResult and Sync read the column with GetUInt16, so values
        /// loaded from a table row fall between 0 and 65535 even though the setter and Create
        /// accept larger numbers.
        /// </summary>
        private uint weight = 0;
        /// <summary>
        /// Raw amounts for the ten slots. GetReciept casts them to decimal unchanged; only
        /// WaterWeight and VerzögererWeight divide slot 3 and slot 5 by 10 before returning them.
        /// </summary>
        private ushort component1 = 0, component2 = 0, component3 = 0, component4 = 0, component5 = 0, component6 = 0, component7 = 0, component8 = 0, component9 = 0, component10 = 0;
        /// <summary>
        /// decimal here, but loaded with GetUInt16 and copied by Sync with GetUInt16, so any value
        /// that comes from a table row is a whole number between 0 and 65535.
        /// </summary>
        private decimal mixtime = 0;
        /// <summary>
        /// Display names of the slots. ParseFromResult falls back to an empty string when a column
        /// cannot be read, and AddComponent uses the name as the label when the label is blank.
        /// </summary>
        private string component1name = null, component2name = null, component3name = null, component4name = null, component5name = null, component6name = null, component7name = null, component8name = null, component9name = null, component10name = null;
        /// <summary>
        /// Optional labels per slot. AddComponent puts the label into the recipe when it has
        /// visible text and otherwise repeats the slot's name.
        /// </summary>
        private string component1label = null, component2label = null, component3label = null, component4label = null, component5label = null, component6label = null, component7label = null, component8label = null, component9label = null, component10label = null;
        /// <summary>
        /// Sort keys per slot and the number of slots in use. On a failed read the orders default
        /// to their slot number, 1 to 10, and componentcount to 5, so GetReciept then shows slots 1
        /// to 5 in slot order.
        /// </summary>
        private byte component1order = 0, component2order = 0, component3order = 0, component4order = 0, component5order = 0, component6order = 0, component7order = 0, component8order = 0, component9order = 0, component10order = 0, componentcount = 0;
        /// <summary>
        /// This and the following nine fields are plain strings, one column each. They default to
        /// an empty string when a column cannot be read and are saved, created and synced without
        /// any conversion.
        /// </summary>
        private string compressiveStrengthClass=null;
        private string exposureClass=null;
        private string consistencyClass=null;
        private string typeOfUse=null;
        private string chlorideClass=null;
        private string strengthDevelopment=null;
        private string humidityClass=null;
        private string cementType=null;
        private string largestGrain=null;
        private string waterCementValue=null;
        #endregion

        #region constructors
        /// <summary>
        /// Protected, so records are created only through ParseFromResult, which then puts each new
        /// instance into Cache before filling it.
        /// </summary>
        protected Beton()
        {
            // Off while the object is being filled, so that ParseFromResult's many setter calls do
            // not flag ChangesMade; ParseFromResult turns tracking on only after the last column
            // has been assigned.
            TrackChanges = false;
        }
        /// <summary>
        /// Runs the reset with disposing set to false when Dispose() was never called; Dispose()
        /// suppresses this finalizer so the reset does not run twice.
        /// </summary>
        ~Beton()
        {
            Dispose(false);
        }
        #endregion

        #region destructors
        /// <summary>
        /// Makes disposal idempotent: the first call runs the reset block and sets it, and every
        /// later call, from Dispose() or from the finalizer, skips the block.
        /// </summary>
        private bool disposed = false;
        public void Dispose()
        {
            // Dispose of resources held by this instance.
            Dispose(true);

            // Suppress finalization of this disposed instance.
            System.GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Guard against repeated disposal; without it a second call would run the setters
            // again on an already cleared record.
            if (!disposed)
            {
                // The record holds no disposable members, so this branch is empty and both the
                // explicit and the finalizer path run the same reset below.
                if (disposing)
                {
                }
                // Deleted is saved and cleared first because the Id and Name setters throw
                // RecordDeletedException while it is set. It is restored at the end, so a record
                // disposed by Delete still reports Deleted and keeps refusing writes afterwards.
                bool deleted = base.Deleted;
                base.Deleted = false;
                // OriginalId receives the result of the Id assignment, so both end up null. The Id
                // setter may set ChangesMade here while tracking is still on, which is why
                // ChangesMade is cleared a few steps later.
                this.OriginalId = this.Id = null;
                this.Name = null;
                this.Timestamp = null;
                // Tracking is switched off and ChangesMade cleared only after the setters ran, so
                // a disposed record never looks dirty to Save even if TrackChanges was on when
                // disposal started.
                base.TrackChanges = false;
                base.ChangesMade = false;
                this.disposed = true;
                base.Deleted = deleted;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the name field as it stands: null for a disposed instance and an empty string
        /// when ParseFromResult could not read the name column.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
        #endregion

        #region properties
        /// <summary>
        /// Each settable property in this class follows the same pattern: refuse the write with
        /// RecordDeletedException once Deleted is set, store the value, then set ChangesMade only
        /// while TrackChanges is on. ChangesMade is set even when the new value equals the old one,
        /// so assigning the same value still makes the next Save run its UPDATE.
        /// </summary>
        public System.Guid? Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                // Changing Id renames the record: Save then writes the new guid into the row found
                // under OriginalId and moves the Cache entry from the old key to the new one.
                this.id = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Guid the row is stored under in the table. Save, Delete and Reload address the row
        /// through it; Save and Delete read .Value, so it must have a value before they run. Save
        /// copies Id into it after a successful UPDATE.
        /// </summary>
        protected System.Guid? OriginalId
        {
            get;
            set;
        }
        /// <summary>
        /// Set only by ParseFromResult from the crdate column, with DateTime.MinValue when the
        /// column cannot be read. Save does not write it back; Create lets the server set crdate
        /// and Sync copies it between the tables.
        /// </summary>
        public System.DateTime? CreateDate
        {
            get;
            private set;
        }
        /// <summary>
        /// Also the text ToString returns. Save writes it to the name column; ParseFromResult
        /// replaces a null column value with an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// The setter accepts the full uint range, while loading reads the column through
        /// GetUInt16.
        /// </summary>
        public uint Weight
        {
            get
            {
                return this.weight;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.weight = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Slot amounts 1 to 10 use the same guarded setter. Only two slots have a fixed role in
        /// this class: slot 3 is treated as water in litres, and slot 5 is the slot AddComponent
        /// zeroes when Verzögerer is false.
        /// </summary>
        public ushort Component1
        {
            get
            {
                return this.component1;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component1 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component2
        {
            get
            {
                return this.component2;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component2 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Read by WaterWeight, divided by 10, and by AddComponent at position 3, where the raw
        /// amount is multiplied by 1 + Water/1000 and given the unit "l".
        /// </summary>
        public ushort Component3
        {
            get
            {
                return this.component3;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component3 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component4
        {
            get
            {
                return this.component4;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component4 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Read by VerzögererWeight, divided by 10, and by AddComponent at position 5, where it is
        /// set to zero unless the caller passes Verzögerer as true.
        /// </summary>
        public ushort Component5
        {
            get
            {
                return this.component5;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component5 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component6
        {
            get
            {
                return this.component6;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component6 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component7
        {
            get
            {
                return this.component7;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component7 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component8
        {
            get
            {
                return this.component8;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component8 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component9
        {
            get
            {
                return this.component9;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component9 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public ushort Component10
        {
            get
            {
                return this.component10;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component10 = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Written to and read from the mixtime column; no method in this class uses it in a
        /// calculation.
        /// </summary>
        public decimal Mixtime
        {
            get
            {
                return this.mixtime;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.mixtime = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Slot names 1 to 10. GetReciept copies them into Component.Name and also uses them as the
        /// label when the slot's own label is blank.
        /// </summary>
        public string Component1Name
        {
            get
            {
                return this.component1name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component1name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component2Name
        {
            get
            {
                return this.component2name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component2name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component3Name
        {
            get
            {
                return this.component3name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component3name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component4Name
        {
            get
            {
                return this.component4name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component4name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component5Name
        {
            get
            {
                return this.component5name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component5name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component6Name
        {
            get
            {
                return this.component6name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component6name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component7Name
        {
            get
            {
                return this.component7name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component7name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component8Name
        {
            get
            {
                return this.component8name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component8name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component9Name
        {
            get
            {
                return this.component9name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component9name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component10Name
        {
            get
            {
                return this.component10name;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component10name = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Slot labels 1 to 10. A null, empty or whitespace label is replaced by the slot's name in
        /// AddComponent, so the recipe always has a label when the name has one.
        /// </summary>
        public string Component1Label
        {
            get
            {
                return this.component1label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component1label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component2Label
        {
            get
            {
                return this.component2label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component2label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component3Label
        {
            get
            {
                return this.component3label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component3label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component4Label
        {
            get
            {
                return this.component4label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component4label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component5Label
        {
            get
            {
                return this.component5label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component5label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component6Label
        {
            get
            {
                return this.component6label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component6label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component7Label
        {
            get
            {
                return this.component7label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component7label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component8Label
        {
            get
            {
                return this.component8label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component8label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component9Label
        {
            get
            {
                return this.component9label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component9label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string Component10Label
        {
            get
            {
                return this.component10label;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component10label = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Slot sort keys 1 to 10. With hideEmpty set, GetReciept lists components from the lowest
        /// Order upward; equal orders keep slot order.
        /// </summary>
        public byte Component1Order
        {
            get
            {
                return this.component1order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component1order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component2Order
        {
            get
            {
                return this.component2order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component2order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component3Order
        {
            get
            {
                return this.component3order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component3order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component4Order
        {
            get
            {
                return this.component4order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component4order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component5Order
        {
            get
            {
                return this.component5order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component5order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component6Order
        {
            get
            {
                return this.component6order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component6order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component7Order
        {
            get
            {
                return this.component7order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component7order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component8Order
        {
            get
            {
                return this.component8order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component8order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component9Order
        {
            get
            {
                return this.component9order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component9order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public byte Component10Order
        {
            get
            {
                return this.component10order;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.component10order = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Number of leading slots GetReciept looks at: a value of 3 uses slots 1 to 3 only, 0
        /// gives an empty recipe, and any value of 10 or more behaves like 10.
        /// </summary>
        public byte ComponentCount
        {
            get
            {
                return this.componentcount;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.componentcount = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// This property and the following class strings through WaterCementValue are kept as text;
        /// Save, Create and Sync copy them column by column without parsing.
        /// </summary>
        public string CompressiveStrengthClass
        {
            get
            {
                return this.compressiveStrengthClass;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.compressiveStrengthClass = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string ExposureClass
        {
            get
            {
                return this.exposureClass;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.exposureClass = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string ConsistencyClass
        {
            get
            {
                return this.consistencyClass;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.consistencyClass = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string TypeOfUse
        {
            get
            {
                return this.typeOfUse;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.typeOfUse = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string ChlorideClass
        {
            get
            {
                return this.chlorideClass;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.chlorideClass = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string StrengthDevelopment
        {
            get
            {
                return this.strengthDevelopment;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.strengthDevelopment = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string HumidityClass
        {
            get
            {
                return this.humidityClass;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.humidityClass = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string CementType
        {
            get
            {
                return this.cementType;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.cementType = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        public string LargestGrain
        {
            get
            {
                return this.largestGrain;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.largestGrain = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        /// <summary>
        /// Stored as a string; WaterWeight derives from slot 3, not from this value.
        /// </summary>
        public string WaterCementValue
        {
            get
            {
                return this.waterCementValue;
            }
            set
            {
                if (this.Deleted)
                {
                    throw new Valnezo.LocalDatabase.RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                this.waterCementValue = value;
                if (this.TrackChanges)
                {
                    this.ChangesMade = true;
                }
            }
        }
        #endregion

        #region static

        /// <summary>
        /// Identity map from guid to the one Beton instance loaded for it. ParseFromResult adds new
        /// guids and refreshes existing entries in place, Save moves an entry when Id changes, and
        /// Delete removes the entry. Code holding a Beton therefore sees the values of any later
        /// forced load of the same guid.
        /// </summary>
        protected static System.Collections.Generic.Dictionary<System.Guid, Beton> Cache = new Dictionary<Guid, Beton>();

        public const bool LocalMaster = false;
        public const bool RemoteMaster = false;

        /// <summary>
        /// Raised for the duration of Sync so that a second call returns at once instead of
        /// starting a parallel reconciliation.
        /// </summary>
        public static bool Syncing = false;

        /// <summary>
        /// Cached lookup: the same as NachId(id, false), so an instance already in Cache is
        /// returned without any query.
        /// </summary>
        public static Beton NachId(System.Guid id)
        {
            return Beton.NachId(id, false);
        }
        /// <summary>
        /// Returns the cached instance when present unless forceReload is set; otherwise queries
        /// the row by guid and lets ParseFromResult fill and cache the instance. Returns null when
        /// no connection is available, no row matches, or the query throws; failures are reported
        /// through Global.Error as a warning rather than rethrown.
        /// </summary>
        public static Beton NachId(System.Guid id, bool forceReload)
        {
            // A cache hit returns the in-memory object as it is, including any unsaved edits, and
            // never touches the database.
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }
            // Manager.NewConnection may yield null; in that case the query is skipped and the
            // method ends with null.
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT * FROM `beton` WHERE guid = @id", connection))
                    {
                        // Guids are stored as 16-byte binary. ToByteArray produces the same byte
                        // layout that new Guid(byte[]) reads back in ParseFromResult, so the
                        // lookup key and the parsed guid match.
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                // The loop returns on the first row it reads; an empty result
                                // skips the body and leads to the final return null.
                                while (result.Read())
                                {
                                    return Beton.ParseFromResult(result);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Errors during the read are reported as a warning and swallowed, so
                            // callers see only a null result.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            return null;
        }
        /// <summary>
        /// Same as Alle(false): rows whose guid is already cached are returned as their cached
        /// instances without re-parsing.
        /// </summary>
        public static GuidRecordCollection<Beton> Alle()
        {
            return Beton.Alle(false);
        }
        /// <summary>
        /// Builds a collection keyed by guid over every row of the table. Guids not yet cached, or
        /// all of them when forceReload is set, are parsed through ParseFromResult; cached ones
        /// reuse the existing instance, so its in-memory values, including unsaved edits, win over
        /// the row. On an error the rows read so far stay in the collection and it is returned as
        /// it is.
        /// </summary>
        public static GuidRecordCollection<Beton> Alle(bool forceReload)
        {
            GuidRecordCollection<Beton> collection = new GuidRecordCollection<Beton>();
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT * FROM `beton`", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        try
                        {
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // The guid is read here only to choose between cache and
                                    // parse; ParseFromResult reads the same column again from the
                                    // current row.
                                    byte[] guid_binary = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                    var guid = new Guid(guid_binary);
                                    // With forceReload every row goes through ParseFromResult,
                                    // which still updates the cached instances in place rather
                                    // than creating new objects.
                                    if (!Cache.ContainsKey(guid) || forceReload)
                                    {
                                        
                                        // If ParseFromResult fails it returns null, and that null
                                        // is stored in the collection under this guid.
                                        collection.Add(guid, Beton.ParseFromResult(result));
                                    }
                                    else
                                    {
                                        // Reuses the cached object; the row's current column
                                        // values are not applied to it in this branch.
                                        collection.Add(guid, Beton.Cache[guid]);
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            return collection;
        }
        /// <summary>
        /// Empties the local table with TRUNCATE through the local connection, so the remote table
        /// is unaffected; errors are only reported as a warning, not thrown.
        /// </summary>
        public static void Purge()
        {
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("TRUNCATE `beton`", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (System.Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
        }
        /// <summary>
        /// Turns the current reader row into the Beton for its guid, reusing the cached instance so
        /// every holder sees the refreshed values. Each column is read in its own try block, so a
        /// missing or unreadable column falls back to a default instead of failing the whole row:
        /// empty string for text, 0 for amounts, the slot number for orders, 5 for ComponentCount.
        /// Returns null only when something outside those blocks throws.
        /// </summary>
        protected static Beton ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            // Locking the dictionary itself serialises the check-then-add on Cache, so two threads
            // parsing the same guid end up with one shared instance.
            lock (Cache)
            {
                try
                {
                    Beton thisItem;

                    // The guid column holds exactly 16 bytes, read into a fresh buffer that new
                    // Guid turns back into the key used for Cache.
                    byte[] guid_binary = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                    var guid = new Guid(guid_binary);

                    if (Beton.Cache.ContainsKey(guid))
                    {
                        thisItem = Beton.Cache[guid];
                        // Tracking is switched off and ChangesMade cleared before refilling, so
                        // loading the row does not leave the record flagged for Save; any unsaved
                        // edits on this cached instance are overwritten by the row's values.
                        thisItem.TrackChanges = false;
                        thisItem.ChangesMade = false;
                    }
                    else
                    {
                        // A new instance starts with tracking off from the constructor. It is
                        // added to Cache before its fields are filled, so it is already the shared
                        // instance for this guid.
                        thisItem = new Beton();
                        Cache.Add(guid, thisItem);
                    }

                    // Both keys are set to the row's guid, so a reload also discards any pending
                    // change of Id. If the cached instance is marked Deleted, this setter throws
                    // and the outer catch returns null.
                    thisItem.Id = thisItem.OriginalId = guid;
                    try
                    {
                        thisItem.CreateDate = result.GetDateTime("crdate");
                    }
                    catch
                    {
                        // DateTime.MinValue marks an unreadable crdate, where an absent value
                        // would otherwise be null.
                        thisItem.CreateDate = DateTime.MinValue;
                    }
                    try
                    {
                        // The null-coalescing keeps Name non-null for a readable null column, and
                        // the catch gives the same empty string when the read fails.
                        thisItem.Name = result.GetString("name") ?? string.Empty;
                    }
                    catch
                    {
                        thisItem.Name = string.Empty;
                    }
                    try
                    {
                        // The uint property is filled from a 16-bit read, so the loaded weight
                        // lies between 0 and 65535.
                        thisItem.Weight = result.GetUInt16("weight");
                    }
                    catch
                    {
                        thisItem.Weight = 0;
                    }
                    try
                    {
                        // Timestamp belongs to the base class; it stays null when tstamp cannot be
                        // read.
                        thisItem.Timestamp = result.GetDateTime("tstamp");
                    }
                    catch
                    {
                        thisItem.Timestamp = null;
                    }



                    try
                    {
                        thisItem.Component1 = result.GetUInt16("component1");
                    }
                    catch
                    {
                        // Amount fallbacks are 0, so an unreadable slot disappears from GetReciept
                        // when hideEmpty is true.
                        thisItem.Component1 = 0;
                    }
                    try
                    {
                        thisItem.Component2 = result.GetUInt16("component2");
                    }
                    catch
                    {
                        thisItem.Component2 = 0;
                    }
                    try
                    {
                        thisItem.Component3 = result.GetUInt16("component3");
                    }
                    catch
                    {
                        thisItem.Component3 = 0;
                    }
                    try
                    {
                        thisItem.Component4 = result.GetUInt16("component4");
                    }
                    catch
                    {
                        thisItem.Component4 = 0;
                    }
                    try
                    {
                        thisItem.Component5 = result.GetUInt16("component5");
                    }
                    catch
                    {
                        thisItem.Component5 = 0;
                    }
                    try
                    {
                        thisItem.Component6 = result.GetUInt16("component6");
                    }
                    catch
                    {
                        thisItem.Component6 = 0;
                    }
                    try
                    {
                        thisItem.Component7 = result.GetUInt16("component7");
                    }
                    catch
                    {
                        thisItem.Component7 = 0;
                    }
                    try
                    {
                        thisItem.Component8 = result.GetUInt16("component8");
                    }
                    catch
                    {
                        thisItem.Component8 = 0;
                    }
                    try
                    {
                        thisItem.Component9 = result.GetUInt16("component9");
                    }
                    catch
                    {
                        thisItem.Component9 = 0;
                    }
                    try
                    {
                        thisItem.Component10 = result.GetUInt16("component10");
                    }
                    catch
                    {
                        thisItem.Component10 = 0;
                    }

                    // Read after the ten amounts; the order of these blocks does not matter
                    // because each assignment is independent.
                    try
                    {
                        thisItem.ComponentCount = result.GetByte("component_count");
                    }
                    catch
                    {
                        // The fallback is 5 rather than 0: with an unreadable component_count,
                        // GetReciept still lists slots 1 to 5.
                        thisItem.ComponentCount = 5;
                    }

                    try
                    {
                        // Mix time arrives as a 16-bit integer and is widened to decimal, so a
                        // stored 90 becomes 90m.
                        thisItem.Mixtime = result.GetUInt16("mixtime");
                    }
                    catch
                    {
                        thisItem.Mixtime = 0;
                    }


                    try
                    {
                        // Names and labels fall back to an empty string, which AddComponent later
                        // treats as blank when choosing the label.
                        thisItem.Component1Name = result.GetString("component1_name");
                    }
                    catch
                    {
                        thisItem.Component1Name = "";
                    }
                    try
                    {
                        thisItem.Component2Name = result.GetString("component2_name");
                    }
                    catch
                    {
                        thisItem.Component2Name = "";
                    }
                    try
                    {
                        thisItem.Component3Name = result.GetString("component3_name");
                    }
                    catch
                    {
                        thisItem.Component3Name = "";
                    }
                    try
                    {
                        thisItem.Component4Name = result.GetString("component4_name");
                    }
                    catch
                    {
                        thisItem.Component4Name = "";
                    }
                    try
                    {
                        thisItem.Component5Name = result.GetString("component5_name");
                    }
                    catch
                    {
                        thisItem.Component5Name = "";
                    }
                    try
                    {
                        thisItem.Component6Name = result.GetString("component6_name");
                    }
                    catch
                    {
                        thisItem.Component6Name = "";
                    }
                    try
                    {
                        thisItem.Component7Name = result.GetString("component7_name");
                    }
                    catch
                    {
                        thisItem.Component7Name = "";
                    }
                    try
                    {
                        thisItem.Component8Name = result.GetString("component8_name");
                    }
                    catch
                    {
                        thisItem.Component8Name = "";
                    }
                    try
                    {
                        thisItem.Component9Name = result.GetString("component9_name");
                    }
                    catch
                    {
                        thisItem.Component9Name = "";
                    }
                    try
                    {
                        thisItem.Component10Name = result.GetString("component10_name");
                    }
                    catch
                    {
                        thisItem.Component10Name = "";
                    }

                    try
                    {
                        thisItem.Component1Label = result.GetString("component1_label");
                    }
                    catch
                    {
                        thisItem.Component1Label = "";
                    }
                    try
                    {
                        thisItem.Component2Label = result.GetString("component2_label");
                    }
                    catch
                    {
                        thisItem.Component2Label = "";
                    }
                    try
                    {
                        thisItem.Component3Label = result.GetString("component3_label");
                    }
                    catch
                    {
                        thisItem.Component3Label = "";
                    }
                    try
                    {
                        thisItem.Component4Label = result.GetString("component4_label");
                    }
                    catch
                    {
                        thisItem.Component4Label = "";
                    }
                    try
                    {
                        thisItem.Component5Label = result.GetString("component5_label");
                    }
                    catch
                    {
                        thisItem.Component5Label = "";
                    }
                    try
                    {
                        thisItem.Component6Label = result.GetString("component6_label");
                    }
                    catch
                    {
                        thisItem.Component6Label = "";
                    }
                    try
                    {
                        thisItem.Component7Label = result.GetString("component7_label");
                    }
                    catch
                    {
                        thisItem.Component7Label = "";
                    }
                    try
                    {
                        thisItem.Component8Label = result.GetString("component8_label");
                    }
                    catch
                    {
                        thisItem.Component8Label = "";
                    }
                    try
                    {
                        thisItem.Component9Label = result.GetString("component9_label");
                    }
                    catch
                    {
                        thisItem.Component9Label = "";
                    }
                    try
                    {
                        thisItem.Component10Label = result.GetString("component10_label");
                    }
                    catch
                    {
                        thisItem.Component10Label = "";
                    }

                    try
                    {
                        thisItem.Component1Order = result.GetByte("component1_order");
                    }
                    catch
                    {
                        // Order fallbacks equal the slot number, so with every order column
                        // unreadable GetReciept's sort keeps slot order 1, 2, 3 and so on.
                        thisItem.Component1Order = 1;
                    }
                    try
                    {
                        thisItem.Component2Order = result.GetByte("component2_order");
                    }
                    catch
                    {
                        thisItem.Component2Order = 2;
                    }
                    try
                    {
                        thisItem.Component3Order = result.GetByte("component3_order");
                    }
                    catch
                    {
                        thisItem.Component3Order = 3;
                    }
                    try
                    {
                        thisItem.Component4Order = result.GetByte("component4_order");
                    }
                    catch
                    {
                        thisItem.Component4Order = 4;
                    }
                    try
                    {
                        thisItem.Component5Order = result.GetByte("component5_order");
                    }
                    catch
                    {
                        thisItem.Component5Order = 5;
                    }
                    try
                    {
                        thisItem.Component6Order = result.GetByte("component6_order");
                    }
                    catch
                    {
                        thisItem.Component6Order = 6;
                    }
                    try
                    {
                        thisItem.Component7Order = result.GetByte("component7_order");
                    }
                    catch
                    {
                        thisItem.Component7Order = 7;
                    }
                    try
                    {
                        thisItem.Component8Order = result.GetByte("component8_order");
                    }
                    catch
                    {
                        thisItem.Component8Order = 8;
                    }
                    try
                    {
                        thisItem.Component9Order = result.GetByte("component9_order");
                    }
                    catch
                    {
                        thisItem.Component9Order = 9;
                    }
                    try
                    {
                        thisItem.Component10Order = result.GetByte("component10_order");
                    }
                    catch
                    {
                        thisItem.Component10Order = 10;
                    }

                    // Class strings fall back to an empty string, so a loaded record never holds
                    // null in these properties.
                    try
                    {
                        thisItem.CompressiveStrengthClass = result.GetString("compressive_strength_class");
                    }
                    catch
                    {
                        thisItem.CompressiveStrengthClass = "";
                    }
                    try
                    {
                        thisItem.ExposureClass = result.GetString("exposure_class");
                    }
                    catch
                    {
                        thisItem.ExposureClass = "";
                    }
                    try
                    {
                        thisItem.ConsistencyClass = result.GetString("consistency_class");
                    }
                    catch
                    {
                        thisItem.ConsistencyClass = "";
                    }
                    try
                    {
                        thisItem.TypeOfUse = result.GetString("type_of_use");
                    }
                    catch
                    {
                        thisItem.TypeOfUse = "";
                    }
                    try
                    {
                        thisItem.ChlorideClass = result.GetString("chloride_class");
                    }
                    catch
                    {
                        thisItem.ChlorideClass = "";
                    }
                    try
                    {
                        thisItem.StrengthDevelopment = result.GetString("strength_development");
                    }
                    catch
                    {
                        thisItem.StrengthDevelopment = "";
                    }
                    try
                    {
                        thisItem.HumidityClass = result.GetString("humidity_class");
                    }
                    catch
                    {
                        thisItem.HumidityClass = "";
                    }
                    try
                    {
                        thisItem.CementType = result.GetString("cement_type");
                    }
                    catch
                    {
                        thisItem.CementType = "";
                    }
                    try
                    {
                        thisItem.LargestGrain = result.GetString("largest_grain");
                    }
                    catch
                    {
                        thisItem.LargestGrain = "";
                    }
                    try
                    {
                        thisItem.WaterCementValue = result.GetString("water_cement_value");
                    }
                    catch
                    {
                        thisItem.WaterCementValue = "";
                    }
                    // Tracking is enabled only once every column has been assigned, so from here
                    // on each setter call marks ChangesMade.
                    thisItem.TrackChanges = true;
                    return thisItem;
                }
                catch (System.Exception e)
                {
                    // Reached when an exception escapes the per-column blocks, for example while
                    // reading the guid column or from a setter throwing on a deleted record; the
                    // caller receives null.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                }
                return null;
            }

        }
        #endregion

        #region methods
        /// <summary>
        /// Writes all fields back with one UPDATE, but only when ChangesMade is set. The row is
        /// located by OriginalId while guid is set from Id, so a changed Id renames the row; tstamp
        /// is set by the server to NOW(), which makes the local row newer than the remote copy at
        /// the next Sync. Both Id and OriginalId must have values, since .Value is read on each.
        /// </summary>
        public void Save()
        {
            // A clean record returns at once without opening a connection, so calling Save freely
            // costs nothing.
            if (this.ChangesMade)
            {
                using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("UPDATE `beton` SET guid = @id, name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, tstamp = NOW() WHERE guid = @oid", connection))
                        {
                            // The new key is bound as @id and the current key as @oid, so the
                            // WHERE clause still finds the row after a change of Id.
                            command.Parameters.AddWithValue("@id", this.Id.Value.ToByteArray());
                            command.Parameters.AddWithValue("@name", this.Name);
                            command.Parameters.AddWithValue("@weight", this.Weight);
                            command.Parameters.AddWithValue("@component1", this.Component1);
                            command.Parameters.AddWithValue("@component2", this.Component2);
                            command.Parameters.AddWithValue("@component3", this.Component3);
                            command.Parameters.AddWithValue("@component4", this.Component4);
                            command.Parameters.AddWithValue("@component5", this.Component5);
                            command.Parameters.AddWithValue("@component6", this.Component6);
                            command.Parameters.AddWithValue("@component7", this.Component7);
                            command.Parameters.AddWithValue("@component8", this.Component8);
                            command.Parameters.AddWithValue("@component9", this.Component9);
                            command.Parameters.AddWithValue("@component10", this.Component10);
                            command.Parameters.AddWithValue("@mixtime", this.Mixtime);
                            command.Parameters.AddWithValue("@component_count", this.ComponentCount);
                            command.Parameters.AddWithValue("@component1_name", this.Component1Name);
                            command.Parameters.AddWithValue("@component2_name", this.Component2Name);
                            command.Parameters.AddWithValue("@component3_name", this.Component3Name);
                            command.Parameters.AddWithValue("@component4_name", this.Component4Name);
                            command.Parameters.AddWithValue("@component5_name", this.Component5Name);
                            command.Parameters.AddWithValue("@component6_name", this.Component6Name);
                            command.Parameters.AddWithValue("@component7_name", this.Component7Name);
                            command.Parameters.AddWithValue("@component8_name", this.Component8Name);
                            command.Parameters.AddWithValue("@component9_name", this.Component9Name);
                            command.Parameters.AddWithValue("@component10_name", this.Component10Name);
                            command.Parameters.AddWithValue("@component1_order", this.Component1Order);
                            command.Parameters.AddWithValue("@component2_order", this.Component2Order);
                            command.Parameters.AddWithValue("@component3_order", this.Component3Order);
                            command.Parameters.AddWithValue("@component4_order", this.Component4Order);
                            command.Parameters.AddWithValue("@component5_order", this.Component5Order);
                            command.Parameters.AddWithValue("@component6_order", this.Component6Order);
                            command.Parameters.AddWithValue("@component7_order", this.Component7Order);
                            command.Parameters.AddWithValue("@component8_order", this.Component8Order);
                            command.Parameters.AddWithValue("@component9_order", this.Component9Order);
                            command.Parameters.AddWithValue("@component10_order", this.Component10Order);
                            command.Parameters.AddWithValue("@component1_label", this.Component1Label);
                            command.Parameters.AddWithValue("@component2_label", this.Component2Label);
                            command.Parameters.AddWithValue("@component3_label", this.Component3Label);
                            command.Parameters.AddWithValue("@component4_label", this.Component4Label);
                            command.Parameters.AddWithValue("@component5_label", this.Component5Label);
                            command.Parameters.AddWithValue("@component6_label", this.Component6Label);
                            command.Parameters.AddWithValue("@component7_label", this.Component7Label);
                            command.Parameters.AddWithValue("@component8_label", this.Component8Label);
                            command.Parameters.AddWithValue("@component9_label", this.Component9Label);
                            command.Parameters.AddWithValue("@component10_label", this.Component10Label);
                            command.Parameters.AddWithValue("@compressive_strength_class", this.CompressiveStrengthClass);
                            command.Parameters.AddWithValue("@exposure_class", this.ExposureClass);
                            command.Parameters.AddWithValue("@consistency_class", this.ConsistencyClass);
                            command.Parameters.AddWithValue("@type_of_use", this.TypeOfUse);
                            command.Parameters.AddWithValue("@chloride_class", this.ChlorideClass);
                            command.Parameters.AddWithValue("@strength_development", this.StrengthDevelopment);
                            command.Parameters.AddWithValue("@humidity_class", this.HumidityClass);
                            command.Parameters.AddWithValue("@cement_type", this.CementType);
                            command.Parameters.AddWithValue("@largest_grain", this.LargestGrain);
                            command.Parameters.AddWithValue("@water_cement_value", this.WaterCementValue);
                            command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, command);
                            command.Prepare();
                            try
                            {
                                command.ExecuteNonQuery();
                                // After a successful UPDATE the cache entry follows the new key.
                                // Example: OriginalId G1 and Id G2 give Cache[G1] removed,
                                // Cache[G2] set to this object, and OriginalId set to G2, so later
                                // saves address the renamed row.
                                if (this.OriginalId != this.Id)
                                {
                                    Beton.Cache.Remove(this.OriginalId.Value);
                                    Beton.Cache.Add(this.Id.Value, this);
                                    this.OriginalId = this.Id;
                                }
                                // Cleared only on success; a failed UPDATE lands in the catch,
                                // leaves ChangesMade set, and a later Save sends the same values
                                // again.
                                base.ChangesMade = false;
                            }
                            catch (System.Exception e)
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
        /// Two-step delete: first mark the row deleted in the remote database, and only when that
        /// succeeds remove it locally. The remote mark is what Sync uses to delete the local copies
        /// on every client, and it keeps the row out of the remote list that Sync downloads from.
        /// If the remote step fails, nothing changes locally and the record stays usable.
        /// </summary>
        public void Delete()
        {
            // Set only after the remote UPDATE ran without an exception; it decides whether the
            // local delete happens.
            bool remoteMarked = false;
            // This connection comes from the remote manager, unlike the local connections used
            // everywhere else in the class apart from Sync.
            using (MySqlConnector.MySqlConnection connection = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (connection != null)
                {
                    // The remote row is kept with deleted = 1 and tstamp set to the zero date
                    // rather than removed, so Sync on other clients can still find it.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("UPDATE `beton` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            remoteMarked = true;
                        }
                        catch (System.Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            // Without a confirmed remote mark the local row, the cache entry and the object stay
            // as they were.
            if (!remoteMarked)
            {
                return;
            }
            using (MySqlConnector.MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    // The local copy is removed outright; only the remote table keeps a deletion
                    // marker.
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("DELETE FROM `beton` WHERE guid = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            // The cache entry is dropped before Deleted is set and Dispose runs,
                            // so later NachId calls for this guid query the table and find no row.
                            if (Beton.Cache.ContainsKey(this.OriginalId.Value))
                            {
                                Beton.Cache.Remove(this.OriginalId.Value);
                            }
                            // Set before Dispose, which saves and restores the flag, so the
                            // disposed object keeps refusing every property write.
                            base.Deleted = true;
                            this.Dispose();
                        }
                        catch (System.Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
        }
        /// <summary>
        /// Re-reads the row under OriginalId with forceReload. ParseFromResult refreshes the cached
        /// instance for that guid in place, so when this object is that instance its fields are
        /// overwritten and ChangesMade cleared; the returned reference is not used. Without an
        /// OriginalId nothing happens.
        /// </summary>
        public void Reload()
        {
            if (this.OriginalId.HasValue)
            {
                Beton.NachId(this.OriginalId.Value, true);
            }
        }
        /// <summary>
        /// Two-way reconciliation of the local and remote `beton` tables, guided by the tstamp
        /// column. Order: remove locally what the remote marks deleted, collect guid and tstamp on
        /// both sides, split them into local-only, remote-only and newer-on-one-side sets, then
        /// download and upload whole rows. Rows with equal timestamps are skipped. The outcome is
        /// recorded in Global.SyncResult, and any exception ends the run and is logged.
        /// </summary>
        public static void Sync()
        {
            // Returns immediately while another Beton sync runs or while the manager pauses
            // syncing.
            if (Beton.Syncing || Manager.PauseSync)
                return;
            // Both flags are raised before any work and lowered after the catch, so they are reset
            // whether the run finishes or throws.
            Manager.Syncing = Beton.Syncing = true;
            
            // A zero total and zero progress announce the phase before the lists are counted.
            Global.ProgressForm.ProgressCallback("Beton sync", 0, 0, false);
            try
            {
                // guid to tstamp maps of both tables; they drive every later decision about what
                // to copy.
                Dictionary<System.Guid, System.DateTime> remoteGuids = new Dictionary<System.Guid, System.DateTime>();
                Dictionary<System.Guid, System.DateTime> localGuids = new Dictionary<System.Guid, System.DateTime>();
                // Keyed by parameter names @id1, @id2 and so on, so the keys can be joined into an
                // IN list and bound as parameters one by one.
                Dictionary<string, byte[]> localOnly = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> remoteOnly = new Dictionary<string, byte[]>();
                // updatedLocal holds guids whose local tstamp is newer and must be uploaded;
                // updatedRemote holds those whose remote tstamp is newer and must be downloaded.
                List<Guid> updatedRemote = new List<Guid>(), updatedLocal = new List<Guid>();

                using (MySqlConnector.MySqlConnection localConnection = Manager.NewConnection)
                {
                    using (MySqlConnector.MySqlConnection remoteConnection = Valnezo.RemoteDatabase.Manager.NewConnection)
                    {
                        //In der remoteDB gelöschte Datensätze aus der lokalen DB löschen
                        using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("SELECT `guid` FROM `beton` WHERE deleted = 1", remoteConnection))
                        {
                            // Collects the guids of remote rows marked deleted, naming parameters
                            // from @id1 upward.
                            using (MySqlConnector.MySqlDataReader result = command.ExecuteReader())
                            {
                                var i = 0;
                                Dictionary<string, byte[]> guidsToBeDeleted = new Dictionary<string, byte[]>();
                                while (result.Read())
                                {
                                    i++;
                                    byte[] guid_binary = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                    guidsToBeDeleted.Add($"@id{i}", guid_binary);
                                }
                                // The list is complete once the reader is closed; the DELETE below
                                // runs on the local connection.
                                result.Close();
                                // With no deleted remote rows the DELETE is skipped, since an
                                // empty IN list would not be valid SQL.
                                if (guidsToBeDeleted.Count > 0)
                                {
                                    // One DELETE with a parameter per guid: three deleted guids
                                    // give `guid IN (@id1,@id2,@id3)`. Removing the local rows
                                    // here also keeps them out of localGuids below, so they are
                                    // not uploaded again as local-only rows.
                                    using (MySqlConnector.MySqlCommand command1 = new MySqlConnector.MySqlCommand($"DELETE FROM `beton` WHERE guid IN ({string.Join(",",guidsToBeDeleted.Keys.Select(x => x).ToArray())})", localConnection))
                                    {
                                        foreach (var kv in guidsToBeDeleted)
                                        {
                                            command1.Parameters.AddWithValue(kv.Key, kv.Value);
                                        }
                                        Manager.DatabaseQuery(null, command1);
                                        command1.Prepare();
                                        command1.ExecuteNonQuery();
                                    }
                                }

                            }

                        }
                        // Every local row is listed; this query has no deleted filter.
                        using (MySqlConnector.MySqlCommand command0 = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `beton`", localConnection))
                        {
                            using (MySqlConnector.MySqlDataReader result0 = command0.ExecuteReader())
                            {
                                while (result0.Read())
                                {
                                    byte[] guid_binary = new byte[16];
                                    result0.GetBytes(result0.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                    var guid = new Guid(guid_binary);
                                    // Dictionary.Add throws on a repeated guid, which ends the
                                    // sync through the outer catch.
                                    localGuids.Add(guid, result0.GetDateTime("tstamp"));

                                }
                                result0.Close();
                            }
                        }
                        // Remote rows marked deleted are excluded, so they count neither as
                        // remote-only nor as newer.
                        using (MySqlConnector.MySqlCommand command0 = new MySqlConnector.MySqlCommand("SELECT `guid`, `tstamp` FROM `beton` WHERE deleted = 0", remoteConnection))
                        {
                            using (MySqlConnector.MySqlDataReader result0 = command0.ExecuteReader())
                            {
                                while (result0.Read())
                                {
                                    byte[] guid_binary = new byte[16];
                                    result0.GetBytes(result0.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                    var guid = new Guid(guid_binary);
                                    remoteGuids.Add(guid, result0.GetDateTime("tstamp"));

                                }
                                result0.Close();
                            }
                        }
                        // Example: local {A 10:00, B 12:00, C 09:00} and remote {A 10:00, B 11:00,
                        // C 11:00, D 08:00}. A is equal and skipped, B goes to updatedLocal, C to
                        // updatedRemote; a local guid with no remote entry would go to localOnly
                        // as @id1, @id2 and so on.
                        var i0 = 0;
                        foreach (var localGuid in localGuids.Keys)
                        {
                            if (!remoteGuids.ContainsKey(localGuid))
                            {
                                i0++;
                                localOnly.Add($"@id{i0}", localGuid.ToByteArray());
                            }
                            else if (remoteGuids[localGuid] < localGuids[localGuid])
                            {
                                // Local copy is newer, so the local row will overwrite the remote
                                // one.
                                updatedLocal.Add(localGuid);
                            }
                            else if (remoteGuids[localGuid] > localGuids[localGuid])
                            {
                                // Remote copy is newer, so the remote row will overwrite the local
                                // one.
                                updatedRemote.Add(localGuid);
                            }
                        }

                       

                        // The counter restarts so remote-only parameter names again begin at @id1;
                        // in the example D becomes remoteOnly[@id1].
                        i0 = 0;
                        foreach (var remoteGuid in remoteGuids.Keys)
                        {
                            if (!localGuids.ContainsKey(remoteGuid))
                            {
                                i0++;
                                remoteOnly.Add($"@id{i0}", remoteGuid.ToByteArray());
                            }
                        }

                        // The download list merges remote-only and remote-newer guids under fresh
                        // names, in the example {@id1: D, @id2: C}. The source dictionaries keep
                        // their own numbering and are later used only to test membership.
                        var j = 0;
                        Dictionary<string, byte[]> downloadList = new Dictionary<string, byte[]>();
                        foreach (var kv in remoteOnly)
                        {
                            j++;
                            downloadList.Add($"@id{j}", kv.Value);
                        }
                        foreach (var item in updatedRemote)
                        {
                            j++;
                            downloadList.Add($"@id{j}", item.ToByteArray());
                        }
                        // The upload list is built the same way from local-only and local-newer
                        // guids; in the example it is {@id1: B}.
                        j = 0;
                        Dictionary<string, byte[]> uploadList = new Dictionary<string, byte[]>();
                        foreach (var kv in localOnly)
                        {
                            j++;
                            uploadList.Add($"@id{j}", kv.Value);
                        }
                        foreach (var item in updatedLocal)
                        {
                            j++;
                            uploadList.Add($"@id{j}", item.ToByteArray());
                        }

                        // Each downloaded or uploaded row advances progress by one; the example
                        // gives a maximum of 3.
                        var progressMax = (uint)(downloadList.Count + uploadList.Count);
                        var progress = (uint)0;
                        Global.ProgressForm.ProgressCallback("Beton sync", progressMax, progress, false);

                        if (downloadList.Count > 0)
                        {
                            // Fetches the full remote rows for every guid in the download list
                            // with one parameterised IN query.
                            using (var command = new MySqlConnector.MySqlCommand($"SELECT `beton`.* FROM `beton` WHERE guid IN ({string.Join(",", downloadList.Keys.Select(x=>x).ToArray())})", remoteConnection))
                            {
                                foreach (var kv in downloadList)
                                {
                                    command.Parameters.AddWithValue(kv.Key, kv.Value);
                                }
                                Manager.DatabaseQuery(null, command);

                                using (var reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        byte[] guid_binary = new byte[16];
                                        reader.GetBytes(reader.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                        var guid = new Guid(guid_binary);

                                        // notInsert becomes true when the guid is one of the
                                        // remote-only guids, and then the INSERT text is chosen;
                                        // otherwise the UPDATE text is used for a row that already
                                        // exists locally. Membership is tested on the raw 16 bytes
                                        // with ByteArrayCompare.
                                        bool notInsert = false;
                                        foreach (var item in remoteOnly.Values)
                                        {
                                            if (ByteArrayCompare(guid_binary, item))
                                            {
                                                notInsert = true;
                                                break;
                                            }
                                        }

                                        // Both statements copy tstamp and crdate from the remote
                                        // row instead of using NOW(), so afterwards the two
                                        // timestamps match and the next Sync treats the row as up
                                        // to date.
                                        var c = notInsert
                                            ? $"INSERT INTO `beton` SET name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, tstamp = @tstamp, `crdate`=@crdate, guid = @guid"
                                            : $"UPDATE `beton` SET name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid";
                                        progress++;
                                        Global.ProgressForm.ProgressCallback("Beton sync", progressMax, progress, false);
                                        using (MySqlConnector.MySqlCommand command2 = new MySqlConnector.MySqlCommand(c, localConnection))
                                        {
                                            command2.Parameters.AddWithValue("@guid", guid_binary);
                                            // Values are read straight from the reader with typed
                                            // getters; unlike ParseFromResult there are no
                                            // fallbacks, so an unreadable column throws and ends
                                            // the sync.
                                            command2.Parameters.AddWithValue("@crdate", reader.GetDateTime("crdate"));


                                            command2.Parameters.AddWithValue("@name", reader.GetString("name"));
                                            command2.Parameters.AddWithValue("@weight", reader.GetUInt16("weight"));
                                            command2.Parameters.AddWithValue("@component1", reader.GetUInt16("component1"));
                                            command2.Parameters.AddWithValue("@component2", reader.GetUInt16("component2"));
                                            command2.Parameters.AddWithValue("@component3", reader.GetUInt16("component3"));
                                            command2.Parameters.AddWithValue("@component4", reader.GetUInt16("component4"));
                                            command2.Parameters.AddWithValue("@component5", reader.GetUInt16("component5"));
                                            command2.Parameters.AddWithValue("@component6", reader.GetUInt16("component6"));
                                            command2.Parameters.AddWithValue("@component7", reader.GetUInt16("component7"));
                                            command2.Parameters.AddWithValue("@component8", reader.GetUInt16("component8"));
                                            command2.Parameters.AddWithValue("@component9", reader.GetUInt16("component9"));
                                            command2.Parameters.AddWithValue("@component10", reader.GetUInt16("component10"));
                                            command2.Parameters.AddWithValue("@mixtime", reader.GetUInt16("mixtime"));
                                            command2.Parameters.AddWithValue("@component_count", reader.GetByte("component_count"));
                                            command2.Parameters.AddWithValue("@component1_name", reader.GetString("component1_name"));
                                            command2.Parameters.AddWithValue("@component2_name", reader.GetString("component2_name"));
                                            command2.Parameters.AddWithValue("@component3_name", reader.GetString("component3_name"));
                                            command2.Parameters.AddWithValue("@component4_name", reader.GetString("component4_name"));
                                            command2.Parameters.AddWithValue("@component5_name", reader.GetString("component5_name"));
                                            command2.Parameters.AddWithValue("@component6_name", reader.GetString("component6_name"));
                                            command2.Parameters.AddWithValue("@component7_name", reader.GetString("component7_name"));
                                            command2.Parameters.AddWithValue("@component8_name", reader.GetString("component8_name"));
                                            command2.Parameters.AddWithValue("@component9_name", reader.GetString("component9_name"));
                                            command2.Parameters.AddWithValue("@component10_name", reader.GetString("component10_name"));
                                            command2.Parameters.AddWithValue("@component1_order", reader.GetByte("component1_order"));
                                            command2.Parameters.AddWithValue("@component2_order", reader.GetByte("component2_order"));
                                            command2.Parameters.AddWithValue("@component3_order", reader.GetByte("component3_order"));
                                            command2.Parameters.AddWithValue("@component4_order", reader.GetByte("component4_order"));
                                            command2.Parameters.AddWithValue("@component5_order", reader.GetByte("component5_order"));
                                            command2.Parameters.AddWithValue("@component6_order", reader.GetByte("component6_order"));
                                            command2.Parameters.AddWithValue("@component7_order", reader.GetByte("component7_order"));
                                            command2.Parameters.AddWithValue("@component8_order", reader.GetByte("component8_order"));
                                            command2.Parameters.AddWithValue("@component9_order", reader.GetByte("component9_order"));
                                            command2.Parameters.AddWithValue("@component10_order", reader.GetByte("component10_order"));
                                            command2.Parameters.AddWithValue("@component1_label", reader.GetString("component1_label"));
                                            command2.Parameters.AddWithValue("@component2_label", reader.GetString("component2_label"));
                                            command2.Parameters.AddWithValue("@component3_label", reader.GetString("component3_label"));
                                            command2.Parameters.AddWithValue("@component4_label", reader.GetString("component4_label"));
                                            command2.Parameters.AddWithValue("@component5_label", reader.GetString("component5_label"));
                                            command2.Parameters.AddWithValue("@component6_label", reader.GetString("component6_label"));
                                            command2.Parameters.AddWithValue("@component7_label", reader.GetString("component7_label"));
                                            command2.Parameters.AddWithValue("@component8_label", reader.GetString("component8_label"));
                                            command2.Parameters.AddWithValue("@component9_label", reader.GetString("component9_label"));
                                            command2.Parameters.AddWithValue("@component10_label", reader.GetString("component10_label"));
                                            command2.Parameters.AddWithValue("@compressive_strength_class", reader.GetString("compressive_strength_class"));
                                            command2.Parameters.AddWithValue("@exposure_class", reader.GetString("exposure_class"));
                                            command2.Parameters.AddWithValue("@consistency_class", reader.GetString("consistency_class"));
                                            command2.Parameters.AddWithValue("@type_of_use", reader.GetString("type_of_use"));
                                            command2.Parameters.AddWithValue("@chloride_class", reader.GetString("chloride_class"));
                                            command2.Parameters.AddWithValue("@strength_development", reader.GetString("strength_development"));
                                            command2.Parameters.AddWithValue("@humidity_class", reader.GetString("humidity_class"));
                                            command2.Parameters.AddWithValue("@cement_type", reader.GetString("cement_type"));
                                            command2.Parameters.AddWithValue("@largest_grain", reader.GetString("largest_grain"));
                                            command2.Parameters.AddWithValue("@water_cement_value", reader.GetString("water_cement_value"));
                                            command2.Parameters.AddWithValue("@tstamp", reader.GetDateTime("tstamp"));
                                            Manager.DatabaseQuery(null, command2);
                                            command2.Prepare();
                                            command2.ExecuteNonQuery();
                                            // Reloads with forceReload so the cached instance, if
                                            // any, takes the downloaded values and loses its
                                            // ChangesMade flag; a guid not yet cached gets a new
                                            // cached instance.
                                            Beton.NachId(guid, true);
                                        }
                                    }
                                    reader.Close();
                                }
                            }
                        }

                        if (uploadList.Count > 0)
                        {
                            // Same pattern in the other direction: full local rows for the upload
                            // list, read on the local connection.
                            using (var command = new MySqlConnector.MySqlCommand($"SELECT `beton`.* FROM `beton` WHERE guid IN ({string.Join(",", uploadList.Keys.Select(x => x.ToString()).ToArray())})", localConnection))
                            {
                                foreach (var kv in uploadList)
                                {
                                    command.Parameters.AddWithValue(kv.Key, kv.Value);
                                }

                                Manager.DatabaseQuery(null, command);
                                command.Prepare();
                                using (var reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        byte[] guid_binary = new byte[16];
                                        reader.GetBytes(reader.GetOrdinal("guid"), 0, guid_binary, 0, 16);
                                        var oguid = new Guid(guid_binary);

                                        // Here notInsert is true for local-only guids, which are
                                        // inserted into the remote table; local-newer guids update
                                        // the existing remote row.
                                        bool notInsert = false;
                                        foreach (var item in localOnly.Values)
                                        {
                                            if (ByteArrayCompare(guid_binary, item))
                                            {
                                                notInsert = true;
                                                break;
                                            }
                                        }

                                        var c = notInsert
                                            ? $"INSERT INTO `beton` SET name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, `crdate`=@crdate,tstamp = @tstamp, guid = @guid"
                                            : $"UPDATE `beton` SET name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid";

                                        progress++;
                                        Global.ProgressForm.ProgressCallback("Beton sync", progressMax, progress, false);

                                        // Written through the remote connection. No cache reload
                                        // follows, because the local row already holds these
                                        // values.
                                        using (MySqlConnector.MySqlCommand command2 = new MySqlConnector.MySqlCommand(c, remoteConnection))
                                        {

                                            command2.Parameters.AddWithValue("@guid", guid_binary);
                                            command2.Parameters.AddWithValue("@crdate", reader.GetDateTime("crdate"));

                                            command2.Parameters.AddWithValue("@name", reader.GetString("name"));
                                            command2.Parameters.AddWithValue("@weight", reader.GetUInt16("weight"));
                                            command2.Parameters.AddWithValue("@component1", reader.GetUInt16("component1"));
                                            command2.Parameters.AddWithValue("@component2", reader.GetUInt16("component2"));
                                            command2.Parameters.AddWithValue("@component3", reader.GetUInt16("component3"));
                                            command2.Parameters.AddWithValue("@component4", reader.GetUInt16("component4"));
                                            command2.Parameters.AddWithValue("@component5", reader.GetUInt16("component5"));
                                            command2.Parameters.AddWithValue("@component6", reader.GetUInt16("component6"));
                                            command2.Parameters.AddWithValue("@component7", reader.GetUInt16("component7"));
                                            command2.Parameters.AddWithValue("@component8", reader.GetUInt16("component8"));
                                            command2.Parameters.AddWithValue("@component9", reader.GetUInt16("component9"));
                                            command2.Parameters.AddWithValue("@component10", reader.GetUInt16("component10"));
                                            command2.Parameters.AddWithValue("@mixtime", reader.GetUInt16("mixtime"));
                                            command2.Parameters.AddWithValue("@component_count", reader.GetByte("component_count"));
                                            command2.Parameters.AddWithValue("@component1_name", reader.GetString("component1_name"));
                                            command2.Parameters.AddWithValue("@component2_name", reader.GetString("component2_name"));
                                            command2.Parameters.AddWithValue("@component3_name", reader.GetString("component3_name"));
                                            command2.Parameters.AddWithValue("@component4_name", reader.GetString("component4_name"));
                                            command2.Parameters.AddWithValue("@component5_name", reader.GetString("component5_name"));
                                            command2.Parameters.AddWithValue("@component6_name", reader.GetString("component6_name"));
                                            command2.Parameters.AddWithValue("@component7_name", reader.GetString("component7_name"));
                                            command2.Parameters.AddWithValue("@component8_name", reader.GetString("component8_name"));
                                            command2.Parameters.AddWithValue("@component9_name", reader.GetString("component9_name"));
                                            command2.Parameters.AddWithValue("@component10_name", reader.GetString("component10_name"));
                                            command2.Parameters.AddWithValue("@component1_order", reader.GetByte("component1_order"));
                                            command2.Parameters.AddWithValue("@component2_order", reader.GetByte("component2_order"));
                                            command2.Parameters.AddWithValue("@component3_order", reader.GetByte("component3_order"));
                                            command2.Parameters.AddWithValue("@component4_order", reader.GetByte("component4_order"));
                                            command2.Parameters.AddWithValue("@component5_order", reader.GetByte("component5_order"));
                                            command2.Parameters.AddWithValue("@component6_order", reader.GetByte("component6_order"));
                                            command2.Parameters.AddWithValue("@component7_order", reader.GetByte("component7_order"));
                                            command2.Parameters.AddWithValue("@component8_order", reader.GetByte("component8_order"));
                                            command2.Parameters.AddWithValue("@component9_order", reader.GetByte("component9_order"));
                                            command2.Parameters.AddWithValue("@component10_order", reader.GetByte("component10_order"));
                                            command2.Parameters.AddWithValue("@component1_label", reader.GetString("component1_label"));
                                            command2.Parameters.AddWithValue("@component2_label", reader.GetString("component2_label"));
                                            command2.Parameters.AddWithValue("@component3_label", reader.GetString("component3_label"));
                                            command2.Parameters.AddWithValue("@component4_label", reader.GetString("component4_label"));
                                            command2.Parameters.AddWithValue("@component5_label", reader.GetString("component5_label"));
                                            command2.Parameters.AddWithValue("@component6_label", reader.GetString("component6_label"));
                                            command2.Parameters.AddWithValue("@component7_label", reader.GetString("component7_label"));
                                            command2.Parameters.AddWithValue("@component8_label", reader.GetString("component8_label"));
                                            command2.Parameters.AddWithValue("@component9_label", reader.GetString("component9_label"));
                                            command2.Parameters.AddWithValue("@component10_label", reader.GetString("component10_label"));
                                            command2.Parameters.AddWithValue("@compressive_strength_class", reader.GetString("compressive_strength_class"));
                                            command2.Parameters.AddWithValue("@exposure_class", reader.GetString("exposure_class"));
                                            command2.Parameters.AddWithValue("@consistency_class", reader.GetString("consistency_class"));
                                            command2.Parameters.AddWithValue("@type_of_use", reader.GetString("type_of_use"));
                                            command2.Parameters.AddWithValue("@chloride_class", reader.GetString("chloride_class"));
                                            command2.Parameters.AddWithValue("@strength_development", reader.GetString("strength_development"));
                                            command2.Parameters.AddWithValue("@humidity_class", reader.GetString("humidity_class"));
                                            command2.Parameters.AddWithValue("@cement_type", reader.GetString("cement_type"));
                                            command2.Parameters.AddWithValue("@largest_grain", reader.GetString("largest_grain"));
                                            command2.Parameters.AddWithValue("@water_cement_value", reader.GetString("water_cement_value"));
                                            // Sending the local tstamp leaves both sides equal
                                            // after the upload, so the row is skipped by the next
                                            // comparison.
                                            command2.Parameters.AddWithValue("@tstamp", reader.GetDateTime("tstamp"));
                                            Manager.DatabaseQuery(null, command2);
                                            command2.Prepare();
                                            command2.ExecuteNonQuery();
                                        }
                                    }
                                    reader.Close();
                                }
                            }
                        }

                    }
                }
                // Reached only when every step above finished without an exception.
                Global.SyncResult.Beton = true;
                Global.SyncResult.BetonMessage = "";

            }
            catch (System.Exception e)
            {
                // Any failure, including one part-way through copying rows, marks the Beton sync
                // as failed; rows copied before the failure stay copied, and the next run compares
                // timestamps again.
                Global.SyncResult.Beton = false;
                Global.SyncResult.BetonMessage = e.Message;
                Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.Beton:Sync", "Fehler bei der Datenbankabfrage", e, Valnezo.Log.Type.Warning);
            }
            Manager.Syncing = Beton.Syncing = false;
        }

        /// <summary>
        /// Draws random guids until one has no row in the local table and returns it. Only the
        /// local table is checked, with one COUNT(*) query per attempt; the loop has no upper bound
        /// but normally ends on the first attempt.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                Guid result;
                using (var connection = Valnezo.LocalDatabase.Manager.NewConnection)
                {

                    while (true)
                    {
                        Guid guid = Guid.NewGuid();
                        using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand($"SELECT COUNT(*) FROM `beton` WHERE `guid` = @guid", connection))
                        {
                            command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            command.Prepare();
                            Valnezo.LocalDatabase.Manager.DatabaseQuery(null, command);
                            // COUNT(*) comes back as a 64-bit integer, hence the cast to long; 0
                            // means the guid is unused locally.
                            if (((long)command.ExecuteScalar()) == 0)
                            {
                                result = guid;
                                break;
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Holds the record loaded after the latest successful Create; it is static and therefore
        /// shared by all callers.
        /// </summary>
        public static Beton LastInserted
        {
            get;
            private set;
        }
        = null;

        /// <summary>
        /// Inserts a new row with a fresh guid from FreeGuid, crdate and tstamp set to NOW(), and
        /// every field taken from the arguments, which are passed to the server unchanged. After
        /// the insert the row is loaded through NachId, which caches it, and that instance is
        /// stored in LastInserted and returned. Without a connection no insert happens and the
        /// earlier LastInserted is returned.
        /// </summary>
        public static Beton Create(
            string Name,
            uint Weight,
            uint ComponentCount,
            uint Component1,
            uint Component2,
            uint Component3,
            uint Component4,
            uint Component5,
            uint Component6,
            uint Component7,
            uint Component8,
            uint Component9,
            uint Component10,
            string Component1Name,
            string Component2Name,
            string Component3Name,
            string Component4Name,
            string Component5Name,
            string Component6Name,
            string Component7Name,
            string Component8Name,
            string Component9Name,
            string Component10Name,
            string Component1Label,
            string Component2Label,
            string Component3Label,
            string Component4Label,
            string Component5Label,
            string Component6Label,
            string Component7Label,
            string Component8Label,
            string Component9Label,
            string Component10Label,
            uint Component1Order,
            uint Component2Order,
            uint Component3Order,
            uint Component4Order,
            uint Component5Order,
            uint Component6Order,
            uint Component7Order,
            uint Component8Order,
            uint Component9Order,
            uint Component10Order,
            uint Mixtime,
            string CompressiveStrengthClass,
            string ExposureClass,
            string ConsistencyClass,
            string TypeOfUse,
            string ChlorideClass,
            string StrengthDevelopment,
            string HumidityClass,
            string CementType,
            string LargestGrain,
            string WaterCementValue
        )
        {
            using (var connection = Valnezo.LocalDatabase.Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlConnector.MySqlCommand command = new MySqlConnector.MySqlCommand("INSERT INTO `beton` SET `tstamp`=NOW(),name = @name, weight = @weight, component1_label = @component1_label,component2_label = @component2_label,component3_label = @component3_label,component4_label = @component4_label,component5_label = @component5_label,component6_label = @component6_label,component7_label = @component7_label,component8_label = @component8_label,component9_label = @component9_label,component10_label = @component10_label,compressive_strength_class = @compressive_strength_class,exposure_class = @exposure_class,consistency_class = @consistency_class,type_of_use = @type_of_use,chloride_class = @chloride_class,strength_development = @strength_development,humidity_class = @humidity_class,cement_type = @cement_type,largest_grain = @largest_grain,water_cement_value = @water_cement_value,component1 = @component1, component2 = @component2, component3 = @component3, component4 = @component4, component5 = @component5, component6 = @component6, component7 = @component7, component8 = @component8, component9 = @component9, component10 = @component10, mixtime = @mixtime, component1_name = @component1_name, component2_name = @component2_name, component3_name = @component3_name, component4_name = @component4_name, component5_name = @component5_name, component6_name = @component6_name, component7_name = @component7_name, component8_name = @component8_name, component9_name = @component9_name, component10_name = @component10_name, component1_order = @component1_order, component2_order = @component2_order, component3_order = @component3_order, component4_order = @component4_order, component5_order = @component5_order, component6_order = @component6_order, component7_order = @component7_order, component8_order = @component8_order, component9_order = @component9_order, component10_order = @component10_order, component_count = @component_count, `guid` = @guid, `crdate` = NOW()", connection))
                    {
                        // FreeGuid opens its own connection for the uniqueness check; the byte
                        // form is kept so the row can be looked up again after the insert.
                        var guid = FreeGuid.ToByteArray();
                        command.Parameters.AddWithValue("@guid", guid);
                        command.Parameters.AddWithValue("@name", Name);
                        command.Parameters.AddWithValue("@weight", Weight);
                        command.Parameters.AddWithValue("@component1", Component1);
                        command.Parameters.AddWithValue("@component2", Component2);
                        command.Parameters.AddWithValue("@component3", Component3);
                        command.Parameters.AddWithValue("@component4", Component4);
                        command.Parameters.AddWithValue("@component5", Component5);
                        command.Parameters.AddWithValue("@component6", Component6);
                        command.Parameters.AddWithValue("@component7", Component7);
                        command.Parameters.AddWithValue("@component8", Component8);
                        command.Parameters.AddWithValue("@component9", Component9);
                        command.Parameters.AddWithValue("@component10", Component10);
                        command.Parameters.AddWithValue("@mixtime", Mixtime);
                        command.Parameters.AddWithValue("@component_count", ComponentCount);
                        command.Parameters.AddWithValue("@component1_name", Component1Name);
                        command.Parameters.AddWithValue("@component2_name", Component2Name);
                        command.Parameters.AddWithValue("@component3_name", Component3Name);
                        command.Parameters.AddWithValue("@component4_name", Component4Name);
                        command.Parameters.AddWithValue("@component5_name", Component5Name);
                        command.Parameters.AddWithValue("@component6_name", Component6Name);
                        command.Parameters.AddWithValue("@component7_name", Component7Name);
                        command.Parameters.AddWithValue("@component8_name", Component8Name);
                        command.Parameters.AddWithValue("@component9_name", Component9Name);
                        command.Parameters.AddWithValue("@component10_name", Component10Name);
                        command.Parameters.AddWithValue("@component1_order", Component1Order);
                        command.Parameters.AddWithValue("@component2_order", Component2Order);
                        command.Parameters.AddWithValue("@component3_order", Component3Order);
                        command.Parameters.AddWithValue("@component4_order", Component4Order);
                        command.Parameters.AddWithValue("@component5_order", Component5Order);
                        command.Parameters.AddWithValue("@component6_order", Component6Order);
                        command.Parameters.AddWithValue("@component7_order", Component7Order);
                        command.Parameters.AddWithValue("@component8_order", Component8Order);
                        command.Parameters.AddWithValue("@component9_order", Component9Order);
                        command.Parameters.AddWithValue("@component10_order", Component10Order);
                        command.Parameters.AddWithValue("@component1_label", Component1Label);
                        command.Parameters.AddWithValue("@component2_label", Component2Label);
                        command.Parameters.AddWithValue("@component3_label", Component3Label);
                        command.Parameters.AddWithValue("@component4_label", Component4Label);
                        command.Parameters.AddWithValue("@component5_label", Component5Label);
                        command.Parameters.AddWithValue("@component6_label", Component6Label);
                        command.Parameters.AddWithValue("@component7_label", Component7Label);
                        command.Parameters.AddWithValue("@component8_label", Component8Label);
                        command.Parameters.AddWithValue("@component9_label", Component9Label);
                        command.Parameters.AddWithValue("@component10_label", Component10Label);
                        command.Parameters.AddWithValue("@compressive_strength_class", CompressiveStrengthClass);
                        command.Parameters.AddWithValue("@exposure_class", ExposureClass);
                        command.Parameters.AddWithValue("@consistency_class", ConsistencyClass);
                        command.Parameters.AddWithValue("@type_of_use", TypeOfUse);
                        command.Parameters.AddWithValue("@chloride_class", ChlorideClass);
                        command.Parameters.AddWithValue("@strength_development", StrengthDevelopment);
                        command.Parameters.AddWithValue("@humidity_class", HumidityClass);
                        command.Parameters.AddWithValue("@cement_type", CementType);
                        command.Parameters.AddWithValue("@largest_grain", LargestGrain);
                        command.Parameters.AddWithValue("@water_cement_value", WaterCementValue);
                        command.Prepare();
                        Valnezo.LocalDatabase.Manager.DatabaseQuery(null, command);
                        // An exception from the insert is not caught here and propagates to the
                        // caller.
                        command.ExecuteNonQuery();
                        // NachId finds no cached entry for a brand-new guid, so it queries the row
                        // just inserted and caches it.
                        LastInserted = NachId(new Guid(guid));
                    }
                }
                Valnezo.LocalDatabase.Manager.Release(connection);
            }
            return LastInserted;
        }

        /// <summary>
        /// Slot 3 amount divided by 10 in decimal arithmetic: Component3 = 1755 gives 175.5.
        /// </summary>
        public decimal WaterWeight
        {
            get
            {
                return (decimal)Component3 / (decimal)10;
            }
        }

        /// <summary>
        /// Slot 5 amount divided by 10: Component5 = 42 gives 4.2.
        /// </summary>
        public decimal VerzögererWeight
        {
            get
            {
                return (decimal)Component5 / (decimal)10;
            }
        }

        /// <summary>
        /// One line of a recipe as built by AddComponent: display name, label (falling back to
        /// Name), amount, unit ("l" or "kg") and the sort key copied from the slot's order.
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
        /// Builds the recipe for the first ComponentCount slots. Water is applied to slot 3 and
        /// Verzögerer decides whether slot 5 counts, as AddComponent shows. With hideEmpty true,
        /// zero amounts are dropped and the result is sorted by Order; with false, every slot up to
        /// ComponentCount is kept, zeros included, in slot order without sorting.
        /// </summary>
        public List<Component> GetReciept(decimal Water, bool Verzögerer, bool hideEmpty=true)
        {
            List<Component> list = new List<Component>();
            // Each line adds slot n only when ComponentCount is at least n, so ComponentCount 0
            // gives an empty list.
            if (this.ComponentCount > 0) AddComponent(1, this.Component1Name,this.Component1Label, (decimal)this.Component1, this.Component1Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 1) AddComponent(2, this.Component2Name, this.Component2Label, (decimal)this.Component2, this.Component2Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 2) AddComponent(3, this.Component3Name, this.Component3Label, (decimal)this.Component3, this.Component3Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 3) AddComponent(4, this.Component4Name, this.Component4Label, (decimal)this.Component4, this.Component4Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 4) AddComponent(5, this.Component5Name, this.Component5Label, (decimal)this.Component5, this.Component5Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 5) AddComponent(6, this.Component6Name, this.Component6Label, (decimal)this.Component6, this.Component6Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 6) AddComponent(7, this.Component7Name, this.Component7Label, (decimal)this.Component7, this.Component7Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 7) AddComponent(8, this.Component8Name, this.Component8Label, (decimal)this.Component8, this.Component8Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 8) AddComponent(9, this.Component9Name, this.Component9Label, (decimal)this.Component9, this.Component9Order, Water, Verzögerer, hideEmpty, ref list);
            if (this.ComponentCount > 9) AddComponent(10, this.Component10Name, this.Component10Label, (decimal)this.Component10, this.Component10Order, Water, Verzögerer, hideEmpty, ref list);
            // Selection sort: repeatedly take the first element with the smallest Order and move
            // it to l2. The strict comparison keeps earlier slots first on ties. Example: orders
            // 3, 1, 2 for slots 1, 2, 3 give slots 2, 3, 1.
            if (hideEmpty)
            {
                var l2 = new List<Component>();
                while (list.Count>0)
                {
                    Component qw = null;
                    foreach (var i in list)
                    {
                        if (qw == null || qw.Order > i.Order) qw = i;
                    }
                    l2.Add(qw);
                    // Remove matches by reference because Component does not override Equals, so
                    // exactly the picked entry leaves the list.
                    list.Remove(qw);
                }
                return l2;
            }
            else return list;
        }
        /// <summary>
        /// Applies the per-slot rules and appends one Component to the list passed by ref; the list
        /// is extended in place, not replaced.
        /// </summary>
        private void AddComponent(int pos,string Name,string Label, decimal Amount, byte Order, decimal Water, bool Verzögerer, bool HideEmpty, ref List<Component> result)
        {
            // Slot 5 is zeroed first when Verzögerer is false, so the empty check below drops it
            // when HideEmpty is set and otherwise lists it with amount 0.
            if (pos == 5 && !Verzögerer) Amount = 0;
            // Skipping happens before the water scaling; a zero slot 3 would stay zero after
            // scaling anyway.
            if (Amount == 0 && HideEmpty) return;
            // Slot 3 is multiplied by 1 + Water/1000: Amount 1755 with Water 20 gives 1755 × 1.02
            // = 1790.1, and a negative Water lowers it. The raw slot value is scaled, not the
            // divided value WaterWeight returns.
            if(pos == 3 && Water != 0M) Amount *= 1M + Water/1000M;
            // Unit is litres for slot 3 and kilograms for every other slot; a null, empty or
            // whitespace label is replaced by Name.
            result.Add(new Component() { Name = Name, Label= string.IsNullOrWhiteSpace(Label)?Name:Label, Amount = Amount, Order=Order, Unit = pos==3?"l":"kg" });
        }
        #endregion
    }
}
