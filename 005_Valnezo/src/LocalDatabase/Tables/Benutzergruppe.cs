/*
 * Maps the local `groups` table to in-memory group records, each holding a name and a long set of
 * boolean permission flags, and keeps that table in step with the remote database. Every load goes
 * through ParseFromResult, which reuses one instance per guid from the static Cache. As a result
 * NachId, Alle, Reload, Create and Sync all hand out and refresh the same objects. Setters refuse
 * changes once Deleted is set, and they raise ChangesMade only while TrackChanges is on; loading
 * switches TrackChanges off. Save writes the flags back as 1 or 0 only when ChangesMade is set.
 * Delete marks the row on the remote side before removing it locally, and Sync uses those marks
 * and tstamp comparisons to copy newer rows in both directions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Valnezo.Log;
using Valnezo.RemoteDatabase;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// One instance stands for one row of the groups table, identified by a 16-byte guid. The
    /// constructor is protected, so code outside the class gets instances from NachId, Alle or
    /// Create. Each of these ends in ParseFromResult, which either builds a new instance or refills
    /// the cached one for that guid. Change tracking (TrackChanges, ChangesMade), Deleted and
    /// Timestamp come from DatabaseTable. This class only reads and sets them, in the order its
    /// setters, loader and Save need.
    /// </summary>
    public class Benutzergruppe : DatabaseTable, IDisposable, IRecord
    {
        /// <summary>
        /// Used when building the SQL in NachId, Alle, Purge, FreeGuid and most of Sync. Save,
        /// Delete and Create write `groups` literally, and so does the column prefix in the Sync
        /// fetch queries. Renaming the table therefore means changing both this constant and those
        /// literal strings.
        /// </summary>
        public const string TableName = "groups";

        /// <summary>
        /// Holds one shared instance per guid for the whole process, so two lookups of the same
        /// group return the same object, and a reload changes it in place for every holder. Entries
        /// are added only by ParseFromResult, under a lock on this dictionary. Entries leave only
        /// through Delete, after the local row is gone; Dispose and Purge leave the dictionary as
        /// it is.
        /// </summary>
        protected static Dictionary<Guid, Benutzergruppe> Cache = new Dictionary<Guid, Benutzergruppe>();

        /// <summary>
        /// Sync sets this to true at the start of a run and back to false at the end, together with
        /// Manager.Syncing. A second Sync call made while one is running sees true and returns at
        /// once. The reset happens after the try/catch, so a run that failed and logged its error
        /// still clears the flag.
        /// </summary>
        public static bool Syncing = false;

        #region Lokaler Server
        /// <summary>
        /// Lokaler Server muss Datensätze senden und darf keine empfangen.
        /// </summary>
        public const bool LocalMaster = false;
        #endregion

        #region Remote-Server
        /// <summary>
        /// Remote-Server muss Datensätze senden und darf keine empfangen.
        /// </summary>
        public const bool RemoteMaster = false;
        #endregion

        #region interne Variablen
        /// <summary>
        /// Makes the reset in Dispose(bool) run only once. A second Dispose call, or the finalizer
        /// after an explicit Dispose, finds this true and does nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Stays null until ParseFromResult assigns the row's guid through the Id setter. Dispose
        /// sets it back to null.
        /// </summary>
        private Guid? id = null;
        /// <summary>
        /// Stays null on a fresh instance until ParseFromResult fills it, either from the name
        /// column or with the "GROUP ID#" fallback. Dispose clears it again.
        /// </summary>
        private string name;
        /// <summary>
        /// Backing fields for all permission flags. Each starts as false, and ParseFromResult sets
        /// each from its column. Save reads most of them through their properties but reads the
        /// four can fields directly; the getters only return the field, so the value written is the
        /// same either way.
        /// </summary>
        private bool frontendKasse, frontendAdministration, frontendSammelrechnungen, frontendKioskbelege, kundenLesen, kundenSchreiben, kassenbuchLesen, kassenbuchSchreiben, kassenbuchLöschen, kassenbuchExport,
            rechnungenLesen, rechnungenLöschen, rechnungenExport, produkteLesen, produkteSchreiben, produkteLöschen, produkteSortierung, produkteAdditivpreise, produktkategorienLesen,
            produktkategorienSchreiben, produktkategorienLöschen, rabattsätzeLesen, rabattsätzeSchreiben, rabattsätzeLöschen, betonsortenLesen, betonsortenSchreiben, betonsortenLöschen,
            komponentenLesen, komponentenSchreiben, komponentenLöschen, anlagenkonfigurationLesen, anlagenkonfigurationSchreiben, benutzerLesen, benutzerSchreiben, benutzerLöschen,
            benutzergruppenLesen, benutzergruppenSchreiben, benutzergruppenLöschen, feiertageLesen, feiertageSchreiben, feiertageLöschen, gebührenLesen, gebührenSchreiben, gebührenLöschen,
            barzahlungsartenLesen, barzahlungsartenSchreiben, barzahlungsartenLöschen, unternehmenLesen, unternehmenSchreiben, synchronisationLesen, synchronisationSchreiben, nummerierungLesen,
            nummerierungSchreiben, kioskmodusLesen, exportLesen, exportSchreiben, anlageLesen, anlageSchreiben, zvtLesen, zvtSchreiben, rfidLesen, rfidSchreiben, druckeinstellungenLesen,
            druckeinstellungenSchreiben, experteneinstellungenLesen, experteneinstellungenSchreiben, canEinstellungen, canKunden, canProdukte, canKasse, logsLesen, logsSchreiben, logsLöschen,
            eCBelegeLesen, backupsLesen, backupsSchreiben, backupsLöschen, backupsWiederherstellen, anlagenStatusLesen, statistikLesen, mischprotokollLesen, fehlerprotokollLesen,
            kommunikationseinstellungenLesen, kommunikationseinstellungenSchreiben;
        #endregion

        #region Konstruktoren / Destruktor
        /// <summary>
        /// Protected. Instances come from ParseFromResult, which adds each new one to Cache right
        /// after constructing it.
        /// </summary>
        protected Benutzergruppe() : base()
        {
            // Keeps the assignments made while a row is being loaded from counting as user
            // changes. ParseFromResult switches tracking on only after every column has been
            // copied in.
            TrackChanges = false;
        }

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalization.
        /// Passing false skips the managed branch, but the reset of Id, Name and Timestamp still
        /// runs.
        /// </summary>
        ~Benutzergruppe()
        {
            // Finalizer calls Dispose
            Dispose(false);
        }

        /// <summary>
        /// Delete calls this right after it has removed the row locally and set Deleted. Callers
        /// can also use it to clear an instance they no longer need.
        /// </summary>
        public void Dispose() {
            // dispose managed and unmanaged objects
            Dispose(true);
            // tell garbarge collector to not call finalizer
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt verbundene Ressourcen frei.
        /// </summary>
        /// <param name="disposing">Gibt an, ob die Objekte ebenfalls freigegeben werden sollen.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards the reset so that repeated Dispose calls, or the finalizer after Dispose,
            // cannot clear the object twice.
            if (!disposed)
            {
                // The disposing branch is empty, so explicit disposal and finalization do the same
                // reset below.
                if (disposing)
                {
                    // dispose managed objects
                }

                // The Id and Name setters throw RecordDeletedException while Deleted is true, and
                // Delete sets Deleted just before it calls Dispose. The flag is saved here so it
                // can be lifted for the reset and restored afterwards.
                bool wasDeleted = Deleted;
                // With Deleted lifted, the assignments below pass the setters' guard instead of
                // throwing.
                Deleted = false;
                // Clears both ids, so the Benutzer property returns null and Reload does nothing
                // afterwards. Save and Delete, which read OriginalId.Value, would throw
                // InvalidOperationException on a disposed instance.
                Id = OriginalId = null;
                Name = null;
                Timestamp = null;
                // The Id and Name assignments above may already have set ChangesMade, if tracking
                // was on. Turning tracking off and then clearing ChangesMade leaves a disposed
                // instance with no pending changes, so Save would skip it.
                TrackChanges = false;
                ChangesMade = false;
                disposed = true;
                // Restores the Deleted value saved at the start. An instance that Delete disposed
                // stays marked deleted and keeps rejecting writes.
                Deleted = wasDeleted;
            }
        }
        #endregion

        #region Variablen und Eigenschaften
        /// <summary>
        /// Globale ID des Datensatzes.
        /// </summary>
        public Guid? Id
        {
            // Callers may change Id, but Save, Delete, Reload and the Benutzer property all use
            // OriginalId. A new Id alone therefore never moves the stored row; the UPDATE in Save
            // still targets the guid the row was loaded with.
            get { return id; }
            set {
                // Delete sets Deleted once the local row is gone, so a later write throws here
                // rather than changing a record that no longer exists. ParseFromResult also
                // assigns Id, so reloading a cached instance that is still marked deleted would
                // fail in this check.
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                id = value;
                // ChangesMade is raised on every assignment while tracking is on, even if the
                // value does not change. Assigning a group its current Id therefore still makes
                // the next Save send the full UPDATE.
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// ID des Datensatzes vor den letzten Änderungen (oder vor dem letzten Synchronisationsvorgang).
        /// </summary>
        protected Guid? OriginalId { get; set; }

        /// <summary>
        /// Datum der Erstellung des Datensatzes
        /// </summary>
        public DateTime? CreateDate { get; private set; }

        /// <summary>
        /// Name der Gruppe.
        /// </summary>
        public string Name {
            // A loaded group never has a null name. When reading the name column throws, for
            // example on a NULL value, ParseFromResult stores "GROUP ID#" followed by the guid
            // text instead. The name becomes null again only through Dispose.
            get { return name; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                // Save binds this field as @name, and Sync copies the remote or local name column
                // with GetString. A name changed here reaches the other database only after Save
                // has moved tstamp forward.
                name = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
            }

        /// <summary>
        /// Zugriff auf die Frontends Kasse.
        /// </summary>
        public bool FrontendKasse {
            // Backed by the FrontendKasse column. ParseFromResult reads it with GetUInt16 and
            // treats any value above 0 as true, so a stored 1 and a stored 2 both load as true.
            // Save writes true back as 1.
            get { return frontendKasse; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                frontendKasse = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
            }

        /// <summary>
        /// Zugriff auf die Frontends Administration.
        /// </summary>
        public bool FrontendAdministration {
            // Read from FrontendAdministration and bound in Save as @FrontendAdministration. If
            // that column is missing or unreadable, its own catch in ParseFromResult sets false,
            // and the other flags still load.
            get { return frontendAdministration; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                frontendAdministration = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
            }

        /// <summary>
        /// Zugriff auf die Frontends Sammelrechnungen.
        /// </summary>
        public bool FrontendSammelrechnungen {
            // Sync copies the raw FrontendSammelrechnungen number between the databases. A stored
            // 2 stays 2 on the other side, while a local Save of the same group would turn it into
            // 1.
            get { return frontendSammelrechnungen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                frontendSammelrechnungen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Zugriff auf die Frontends Kioskbelege.
        /// </summary>
        public bool FrontendKioskbelege {
            // Create does not name FrontendKioskbelege in its INSERT; only the four can columns
            // get an explicit 0 there. After Create, this flag shows whatever the row holds when
            // NachId reads it back.
            get { return frontendKioskbelege; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                frontendKioskbelege = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kunden lesen bzw. gespeichert?
        /// </summary>
        public bool KundenLesen {
            // Setting KundenLesen on a record whose Deleted flag is set throws
            // RecordDeletedException before the field changes. The in-memory value stays as it
            // was.
            get { return kundenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kundenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kunden schreiben bzw. gespeichert?
        /// </summary>
        public bool KundenSchreiben {
            // Changing KundenSchreiben on a loaded group, for example false to true, sets
            // ChangesMade. That is the only condition Save checks, so the next Save sends the full
            // UPDATE with every flag, not just this one.
            get { return kundenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kundenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kassenbuch lesen bzw. gespeichert?
        /// </summary>
        public bool KassenbuchLesen {
            // KassenbuchLesen is loaded from the column of the same name. A value of 0 gives
            // false, and 1 or more gives true.
            get { return kassenbuchLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kassenbuchLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kassenbuch schreiben bzw. gespeichert?
        /// </summary>
        public bool KassenbuchSchreiben {
            // A reload of this group through NachId with forceReload, Reload, or the local-update
            // path of Sync overwrites KassenbuchSchreiben from the database. ParseFromResult also
            // clears ChangesMade, so an unsaved change here is lost at that point.
            get { return kassenbuchSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kassenbuchSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kassenbuch löschen bzw. gespeichert?
        /// </summary>
        public bool KassenbuchLöschen {
            // Dispose resets only the ids, Name and Timestamp. KassenbuchLöschen and the other
            // flags keep their last values on a disposed instance.
            get { return kassenbuchLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kassenbuchLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kassenbuch exprtieren bzw. gespeichert?
        /// </summary>
        public bool KassenbuchExport {
            // KassenbuchExport is written by Save as @KassenbuchExport (1 or 0). Sync passes the
            // source row's raw GetUInt16 value to the other database's UPDATE or INSERT.
            get { return kassenbuchExport; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kassenbuchExport = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rechnung lesen bzw. gespeichert?
        /// </summary>
        public bool RechnungenLesen {
            // Loaded with its own try/catch, so a NULL in RechnungenLesen gives false without
            // affecting the flags read after it.
            get { return rechnungenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rechnungenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rechnung löschen bzw. gespeichert?
        /// </summary>
        public bool RechnungenLöschen {
            // The setter guard means RechnungenLöschen cannot be changed on an instance that
            // Delete has already removed locally; the attempt throws RecordDeletedException.
            get { return rechnungenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rechnungenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rechnung exportieren bzw. gespeichert?
        /// </summary>
        public bool RechnungenExport {
            // The RechnungenExport column appears in the UPDATE of Save and in both INSERT and
            // UPDATE statements of Sync. Adding or renaming the column means editing all five SQL
            // texts and the matching parameter lines.
            get { return rechnungenExport; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rechnungenExport = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte lesen bzw. gespeichert?
        /// </summary>
        public bool ProdukteLesen {
            // ProdukteLesen counts as a change only while TrackChanges is on. While
            // ParseFromResult fills the instance, tracking is off, so loading a value never marks
            // the record dirty.
            get { return produkteLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produkteLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte Schreiben bzw. gespeichert?
        /// </summary>
        public bool ProdukteSchreiben {
            // ProdukteSchreiben is bound in Save from the property. Because parameters bind by
            // name, the order of the AddWithValue lines does not have to match the column order in
            // the SQL.
            get { return produkteSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produkteSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte löschen bzw. gespeichert?
        /// </summary>
        public bool ProdukteLöschen {
            // A stored ProdukteLöschen value of 5 loads as true and goes back to the local row as
            // 1 on the next Save. In a Sync copy it stays 5, because Sync passes the raw number.
            get { return produkteLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produkteLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte sortieren bzw. gespeichert?
        /// </summary>
        public bool ProdukteSortierung {
            // In Save, the SQL lists ProdukteAdditivpreise before ProdukteSortierung, but the
            // parameters are added in the other order. Named binding keeps each value on its own
            // column.
            get { return produkteSortierung; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produkteSortierung = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte Additivpreise bzw. gespeichert?
        /// </summary>
        public bool ProdukteAdditivpreise {
            // ProdukteAdditivpreise is read from the column of the same name. A failed read leaves
            // false, so a table without that column loads every group with this flag off.
            get { return produkteAdditivpreise; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produkteAdditivpreise = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produktkategorien lesen bzw. gespeichert?
        /// </summary>
        public bool ProduktkategorienLesen {
            // Produktkategorien flags follow the same pattern as the others. The column name
            // equals the property name, and Save writes @ProduktkategorienLesen as 1 or 0.
            get { return produktkategorienLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produktkategorienLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produktkategorien schreiben bzw. gespeichert?
        /// </summary>
        public bool ProduktkategorienSchreiben {
            // Setting ProduktkategorienSchreiben twice to the same value still leaves ChangesMade
            // set after the first assignment. The setters do not compare old and new values.
            get { return produktkategorienSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produktkategorienSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produktkategorien löschen bzw. gespeichert?
        /// </summary>
        public bool ProduktkategorienLöschen {
            // ProduktkategorienLöschen is not set by Create. Only NachId, reading back the
            // inserted row, gives it a value on a new group.
            get { return produktkategorienLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                produktkategorienLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rabattsätze lesen bzw. gespeichert?
        /// </summary>
        public bool RabattsätzeLesen {
            // The column name carries the umlaut (RabattsätzeLesen), and the same spelling is used
            // in every SQL text and parameter name. All of them must change together.
            get { return rabattsätzeLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rabattsätzeLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rabattsätze schreiben bzw. gespeichert?
        /// </summary>
        public bool RabattsätzeSchreiben {
            // Loaded from RabattsätzeSchreiben; any value above 0 gives true.
            get { return rabattsätzeSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rabattsätzeSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Rabattsätze löschen bzw. gespeichert?
        /// </summary>
        public bool RabattsätzeLöschen {
            // When RabattsätzeLöschen changes on a deleted instance, the guard throws first, so
            // neither the field nor ChangesMade changes.
            get { return rabattsätzeLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rabattsätzeLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Betonsorten lesen bzw. gespeichert?
        /// </summary>
        public bool BetonsortenLesen {
            // BetonsortenLesen travels between the databases only as part of a whole row. Sync
            // copies every column of a row whose tstamp is newer, never single flags.
            get { return betonsortenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                betonsortenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Betonsorten schreiben bzw. gespeichert?
        /// </summary>
        public bool BetonsortenSchreiben {
            // Save sends BetonsortenSchreiben along with every other flag whenever ChangesMade is
            // set. Saving after one unrelated change still rewrites this column with the in-memory
            // value.
            get { return betonsortenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                betonsortenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Betonsorten löschen bzw. gespeichert?
        /// </summary>
        public bool BetonsortenLöschen {
            // The BetonsortenLöschen read sits in its own try/catch in ParseFromResult, so if the
            // read fails the flag is false and loading goes on.
            get { return betonsortenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                betonsortenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Komponenten lesen bzw. gespeichert?
        /// </summary>
        public bool KomponentenLesen {
            // KomponentenLesen maps one to one to the column of the same name in the local and
            // remote groups tables.
            get { return komponentenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                komponentenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Komponenten Schreiben bzw. gespeichert?
        /// </summary>
        public bool KomponentenSchreiben {
            // A change to KomponentenSchreiben stays only in memory until Save runs. A Sync before
            // that compares only stored tstamps and does not see it.
            get { return komponentenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                komponentenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Komponenten löschen bzw. gespeichert?
        /// </summary>
        public bool KomponentenLöschen {
            // KomponentenLöschen, like every flag, is converted with "? 1 : 0" in Save. The local
            // column therefore only ever receives 0 or 1 from this class's Save.
            get { return komponentenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                komponentenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Anlagenkonfiguration lesen bzw. gespeichert?
        /// </summary>
        public bool AnlagenkonfigurationLesen {
            // AnlagenkonfigurationLesen is loaded only through ParseFromResult. A value changed
            // directly in the database shows up in memory only after a forced reload, because
            // NachId without forceReload returns the cached instance.
            get { return anlagenkonfigurationLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                anlagenkonfigurationLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Anlagenkonfiguration schreiben bzw. gespeichert?
        /// </summary>
        public bool AnlagenkonfigurationSchreiben {
            // Sync reads AnlagenkonfigurationSchreiben with GetUInt16. If the source table lacks
            // this column, that read throws and ends the whole Sync run in its catch.
            get { return anlagenkonfigurationSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                anlagenkonfigurationSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzer lesen bzw. gespeichert?
        /// </summary>
        public bool BenutzerLesen {
            // BenutzerLesen is read from its own column. The Benutzer property further down uses
            // OriginalId, not this flag.
            get { return benutzerLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzerLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzer schreiben bzw. gespeichert?
        /// </summary>
        public bool BenutzerSchreiben {
            // BenutzerSchreiben is saved as 1 or 0 and compared nowhere in this class. Any check
            // of the flag happens in the code that reads it.
            get { return benutzerSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzerSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzer löschen bzw. gespeichert?
        /// </summary>
        public bool BenutzerLöschen {
            // Once Delete has removed the group, setting BenutzerLöschen throws
            // RecordDeletedException.
            get { return benutzerLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzerLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzergruppe lesen bzw. gespeichert?
        /// </summary>
        public bool BenutzergruppenLesen {
            // The group record carries its own Benutzergruppen rights. These are stored like every
            // other flag, with no special handling here.
            get { return benutzergruppenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzergruppenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzergruppe schreiben bzw. gespeichert?
        /// </summary>
        public bool BenutzergruppenSchreiben {
            // BenutzergruppenSchreiben counts as a change only while tracking is on. Freshly
            // created groups come from NachId, which turns tracking on at the end of parsing.
            get { return benutzergruppenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzergruppenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Benutzergruppe löschen bzw. gespeichert?
        /// </summary>
        public bool BenutzergruppenLöschen {
            // A stored BenutzergruppenLöschen value of 0 gives false. A failed read also gives
            // false, so a missing column and an explicit 0 look the same in memory.
            get { return benutzergruppenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                benutzergruppenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Feiertage lesen bzw. gespeichert?
        /// </summary>
        public bool FeiertageLesen {
            // FeiertageLesen is read and written under the same name in all SQL of this class.
            get { return feiertageLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                feiertageLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Feiertage schreiben bzw. gespeichert?
        /// </summary>
        public bool FeiertageSchreiben {
            // FeiertageSchreiben changes mark the record dirty for Save. After a successful
            // UPDATE, Save clears ChangesMade, so a second Save without changes sends nothing.
            get { return feiertageSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                feiertageSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Feiertage löschen bzw. gespeichert?
        /// </summary>
        public bool FeiertageLöschen {
            // If the UPDATE in Save fails, ChangesMade stays set. A changed FeiertageLöschen value
            // is then sent again on the next Save call.
            get { return feiertageLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                feiertageLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Gebühren lesen bzw. gespeichert?
        /// </summary>
        public bool GebührenLesen {
            // GebührenLesen keeps its umlaut in the column and parameter names. The SQL strings
            // and the AddWithValue names must match exactly.
            get { return gebührenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                gebührenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Gebühren schreiben bzw. gespeichert?
        /// </summary>
        public bool GebührenSchreiben {
            // GebührenSchreiben is loaded with a per-column try/catch; a NULL yields false.
            get { return gebührenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                gebührenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Gebühren löschen bzw. gespeichert?
        /// </summary>
        public bool GebührenLöschen {
            // GebührenLöschen is copied by Sync as the raw unsigned number from the source row.
            get { return gebührenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                gebührenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Barzahlungsarten lesen bzw. gespeichert?
        /// </summary>
        public bool BarzahlungsartenLesen {
            // BarzahlungsartenLesen maps to the column of the same name. Any value above 0 is
            // true.
            get { return barzahlungsartenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                barzahlungsartenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Barzahlungsarten schreiben bzw. gespeichert?
        /// </summary>
        public bool BarzahlungsartenSchreiben {
            // Setting BarzahlungsartenSchreiben on a deleted instance throws. On a live, loaded
            // instance it marks ChangesMade.
            get { return barzahlungsartenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                barzahlungsartenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Barzahlungsarten löschen bzw. gespeichert?
        /// </summary>
        public bool BarzahlungsartenLöschen {
            // BarzahlungsartenLöschen is written in Save as 1 for true and 0 for false.
            get { return barzahlungsartenLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                barzahlungsartenLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Unternehmen lesen bzw. gespeichert?
        /// </summary>
        public bool UnternehmenLesen {
            // UnternehmenLesen is loaded under the same column name. A failed read yields false.
            get { return unternehmenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                unternehmenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Unternehmen Schreiben bzw. gespeichert?
        /// </summary>
        public bool UnternehmenSchreiben {
            // UnternehmenSchreiben belongs to the set of columns that Save, both Sync INSERTs and
            // both Sync UPDATEs all list. A new column needs all five changed.
            get { return unternehmenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                unternehmenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Synchronisation lesen bzw. gespeichert?
        /// </summary>
        public bool SynchronisationLesen {
            // SynchronisationLesen is stored like any other flag. Sync itself neither reads nor
            // checks it before running.
            get { return synchronisationLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                synchronisationLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Synchronisation schreiben bzw. gespeichert?
        /// </summary>
        public bool SynchronisationSchreiben {
            // SynchronisationSchreiben is copied between databases by Sync only when the whole
            // row's tstamp differs.
            get { return synchronisationSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                synchronisationSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Nummerierung lesen bzw. gespeichert?
        /// </summary>
        public bool NummerierungLesen {
            // NummerierungLesen is read from its own column. Any value above 0 gives true.
            get { return nummerierungLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                nummerierungLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Nummerierung schreiben bzw. gespeichert?
        /// </summary>
        public bool NummerierungSchreiben {
            // NummerierungSchreiben changes are tracked only after loading has finished and
            // TrackChanges is back on.
            get { return nummerierungSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                nummerierungSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kioskmodus lesen bzw. gespeichert?
        /// </summary>
        public bool KioskmodusLesen {
            // Only a Lesen flag exists for Kioskmodus. No KioskmodusSchreiben column is read or
            // written anywhere in this class.
            get { return kioskmodusLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kioskmodusLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Export lesen bzw. gespeichert?
        /// </summary>
        public bool ExportLesen {
            // ExportLesen is loaded and saved under that exact column name.
            get { return exportLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                exportLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Export schreiben bzw. gespeichert?
        /// </summary>
        public bool ExportSchreiben {
            // ExportSchreiben is bound in Save as 1 or 0 and copied raw by Sync.
            get { return exportSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                exportSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Anlage lesen bzw. gespeichert?
        /// </summary>
        public bool AnlageLesen {
            // AnlageLesen is read with GetUInt16. For example, a stored 1 gives true and 0 gives
            // false.
            get { return anlageLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                anlageLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Anlage schreiben bzw. gespeichert?
        /// </summary>
        public bool AnlageSchreiben {
            // Changing AnlageSchreiben on an instance marked deleted throws before anything
            // changes.
            get { return anlageSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                anlageSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht ZVT lesen bzw. gespeichert?
        /// </summary>
        public bool ZvtLesen {
            // The column is spelled ZvtLesen, mixed case. The same spelling is used in every SQL
            // text and parameter.
            get { return zvtLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                zvtLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht ZVT schreiben bzw. gespeichert?
        /// </summary>
        public bool ZvtSchreiben {
            // ZvtSchreiben follows the common pattern: its own try/catch on load, a 1/0 parameter
            // on Save.
            get { return zvtSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                zvtSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht RFID lesen bzw. gespeichert?
        /// </summary>
        public bool RfidLesen {
            // RfidLesen maps to the RfidLesen column. A missing value loads as false.
            get { return rfidLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rfidLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht RFID schreiben bzw. gespeichert?
        /// </summary>
        public bool RfidSchreiben {
            // RfidSchreiben changes mark the record dirty only while change tracking is switched
            // on.
            get { return rfidSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                rfidSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Druckeinstellungen lesen bzw. gespeichert?
        /// </summary>
        public bool DruckeinstellungenLesen {
            // DruckeinstellungenLesen is loaded and stored under the same name.
            get { return druckeinstellungenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                druckeinstellungenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Druckeinstellungen schreiben bzw. gespeichert?
        /// </summary>
        public bool DruckeinstellungenSchreiben {
            // DruckeinstellungenSchreiben is copied raw between the databases by Sync.
            get { return druckeinstellungenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                druckeinstellungenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Experteneinstellungen lesen bzw. gespeichert?
        /// </summary>
        public bool ExperteneinstellungenLesen {
            // ExperteneinstellungenLesen is read with GetUInt16; any value above 0 is true.
            get { return experteneinstellungenLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                experteneinstellungenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Experteneinstellungen schreiben bzw. gespeichert?
        /// </summary>
        public bool ExperteneinstellungenSchreiben {
            // ExperteneinstellungenSchreiben is bound in Save like every other flag, as 1 or 0.
            get { return experteneinstellungenSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                experteneinstellungenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Einstellungen bzw. gespeichert?
        /// </summary>
        public bool CanEinstellungen {
            // The column is lowercase canEinstellungen, unlike the capitalised property. Save
            // binds the backing field directly, and Create inserts an explicit 0 for it, so a new
            // group starts with this flag false.
            get { return canEinstellungen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                canEinstellungen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kunden bzw. gespeichert?
        /// </summary>
        public bool CanKunden {
            // Stored in the lowercase canKunden column. Create sets it to 0, and ParseFromResult
            // turns any value above 0 into true.
            get { return canKunden; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                canKunden = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Produkte bzw. gespeichert?
        /// </summary>
        public bool CanProdukte {
            // Stored in the lowercase canProdukte column, which is one of the four columns Create
            // sets explicitly to 0 on insert.
            get { return canProdukte; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                canProdukte = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kasse bzw. gespeichert?
        /// </summary>
        public bool CanKasse {
            // Stored in the lowercase canKasse column. Save binds the canKasse field directly,
            // which returns the same value as this property.
            get { return canKasse; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                canKasse = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Zugriff auf die Historie lesen bzw. gespeichert?
        /// </summary>
        public bool LogsLesen {
            // LogsLesen is loaded from its own column. A failed read gives false.
            get { return logsLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                logsLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Zugriff auf die Historie schreiben bzw. gespeichert?
        /// </summary>
        public bool LogsSchreiben {
            // LogsSchreiben is saved as 1 or 0 and copied raw by Sync.
            get { return logsSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                logsSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Zugriff auf die Historie löschen bzw. gespeichert?
        /// </summary>
        public bool LogsLöschen {
            // Setting LogsLöschen on a deleted instance throws RecordDeletedException.
            get { return logsLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                logsLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht EC-Belege lesen bzw. gespeichert?
        /// </summary>
        public bool ECBelegeLesen {
            // The column is named ECBelegeLesen, while the backing field is eCBelegeLesen. Only
            // the column spelling matters for the SQL.
            get { return eCBelegeLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                eCBelegeLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Backups lesen bzw. gespeichert?
        /// </summary>
        public bool BackupsLesen {
            // BackupsLesen maps to the column of the same name, with the usual value above 0 rule.
            get { return backupsLesen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                backupsLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Backups schreiben bzw. gespeichert?
        /// </summary>
        public bool BackupsSchreiben {
            // BackupsSchreiben changes reach the database only through Save, which stamps tstamp
            // with NOW() so the next Sync pushes the row.
            get { return backupsSchreiben; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                backupsSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Backups löschen bzw. gespeichert?
        /// </summary>
        public bool BackupsLöschen {
            // BackupsLöschen is loaded in its own try/catch and saved as 1 or 0.
            get { return backupsLöschen; }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                backupsLöschen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Backups Wiederherstellen bzw. gespeichert?
        /// </summary>
        public bool BackupsWiederherstellen {
            // BackupsWiederherstellen is the last of the Backups flags read in ParseFromResult. If
            // the read fails it still defaults to false.
            get { return backupsWiederherstellen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                backupsWiederherstellen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Anlagenstatus lesen bzw. gespeichert?
        /// </summary>
        public bool AnlagenStatusLesen {
            // The column is spelled AnlagenStatusLesen, with a capital S, in every SQL text of
            // this class.
            get { return anlagenStatusLesen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                anlagenStatusLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Statistik lesen bzw. gespeichert?
        /// </summary>
        public bool StatistikLesen {
            // StatistikLesen is a read-only right with no matching Schreiben column here.
            get { return statistikLesen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                statistikLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Mischprotokoll lesen bzw. gespeichert?
        /// </summary>
        public bool MischprotokollLesen {
            // MischprotokollLesen is loaded from its own column. Any value above 0 gives true.
            get { return mischprotokollLesen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                mischprotokollLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Fehlerprotokoll lesen bzw. gespeichert?
        /// </summary>
        public bool FehlerprotokollLesen {
            // FehlerprotokollLesen is stored like the other flags and copied raw by Sync.
            get { return fehlerprotokollLesen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                fehlerprotokollLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kommunikationseinstellungen lesen bzw. gespeichert?
        /// </summary>
        public bool KommunikationseinstellungenLesen {
            // KommunikationseinstellungenLesen is read with GetUInt16 and saved as 1 or 0.
            get { return kommunikationseinstellungenLesen; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kommunikationseinstellungenLesen = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Recht Kommunikationseinstellungen schreiben bzw. gespeichert?
        /// </summary>
        public bool KommunikationseinstellungenSchreiben {
            // KommunikationseinstellungenSchreiben is the last column in each SQL text. A new flag
            // added after it needs a comma after this entry in all five statements.
            get { return kommunikationseinstellungenSchreiben; }
            set {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }
                kommunikationseinstellungenSchreiben = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        #endregion

        #region Funktionen
        #region Datensuche
        /// <summary>
        /// Sucht in der lokalen Datenbank nach einem Datensatz.
        /// </summary>
        /// <param name="id">ID des Datensatzes</param>
        /// <returns>Record</returns>
        public static Benutzergruppe NachId(Guid id)
        {
            // Short form of NachId that returns the cached instance when one exists.
            return NachId(id, false);
        }

        /// <summary>
        /// Sucht in der lokalen Datenbank nach einem Datensatz.
        /// </summary>
        /// <param name="id">ID des Datensatzes</param>
        /// <param name="forceReload">Bestehende Objekte neu laden?</param>
        /// <returns>Record</returns>
        public static Benutzergruppe NachId(Guid id, bool forceReload)
        {
            // A cache hit returns the existing instance without touching the database. Values
            // changed in the table by other code stay invisible here until a caller passes
            // forceReload.
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }

            using (MySqlConnection connection = Manager.NewConnection)
            {
                // Without a connection from Manager.NewConnection the query is skipped and the
                // method falls through to return null.
                if (connection != null)
                {
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE guid = @id", connection))
                    {
                        // Binds the guid as the 16 bytes from Guid.ToByteArray. Alle,
                        // ParseFromResult and Sync turn the column back into a Guid with new
                        // Guid(byte[]), which round-trips that same byte order.
                        command.Parameters.AddWithValue("@id", id.ToByteArray());
                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                            {
                                // The loop returns on the first row. With no matching row it ends
                                // without a result, and the method returns null further down.
                                while (result.Read())
                                {
                                    // ParseFromResult refills the cached instance for this guid,
                                    // or creates and caches one. A forced reload therefore updates
                                    // the object that other code already holds.
                                    return ParseFromResult(result);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Query errors are logged as a warning and not rethrown, so callers
                            // see them only as a null result.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            // Reached when the guid has no row, there was no connection, or the query failed. The
            // caller cannot tell these cases apart.
            return null;
        }

        /// <summary>
        /// Holt alle Datensätze aus der lokalen Datenbank.
        /// </summary>
        /// <returns>GuidRecordCollection<Benutzergruppe></returns>
        public static GuidRecordCollection<Benutzergruppe> Alle()
        {
            // Short form of Alle that reuses instances already in the cache.
            return Alle(false);
        }

        /// <summary>
        /// Holt alle Datensätze aus der lokalen Datenbank.
        /// </summary>
        /// <param name="forceReload">Bestehende Objekte neu laden?</param>
        /// <returns>GuidRecordCollection<Benutzergruppe></returns>
        public static GuidRecordCollection<Benutzergruppe> Alle(bool forceReload)
        {
            // Starts empty, so an empty table, a missing connection or a failing query all give an
            // empty collection rather than null.
            GuidRecordCollection<Benutzergruppe> GuidRecordCollection = new GuidRecordCollection<Benutzergruppe>();
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "`", connection))
                    {
                        Manager.DatabaseQuery(null, command);
                        try
                        {
                            using (MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    // Reads the 16-byte guid before parsing, so a cached row can
                                    // be taken from Cache without running ParseFromResult on it.
                                    byte[] buffer = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, buffer, 0, 16);
                                    Guid guid = new Guid(buffer);
                                    // A new guid, or any row when forceReload is set, goes through
                                    // ParseFromResult. That call both fills the instance and adds
                                    // it to Cache.
                                    if (!Cache.ContainsKey(guid) || forceReload)
                                    {
                                        GuidRecordCollection.Add(guid, ParseFromResult(result));
                                    }
                                    else
                                    {
                                        // Without forceReload, a cached group is returned as it is
                                        // in memory, even if the row just read holds newer values.
                                        GuidRecordCollection.Add(guid, Cache[guid]);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // When the reader fails part way, the rows added so far stay in the
                            // collection and the partial result is returned.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            return GuidRecordCollection;
        }

        /// <summary>
        /// Datensätze der Tabelle Benutzer, die im durch Id referenzierten Datensatz von Benutzergruppe verknüpft sind.
        /// </summary>
        public GuidRecordCollection<Benutzer> Benutzer {
            get {
                // Uses OriginalId, the guid the group was loaded with, so changing Id does not
                // change which users are returned. A disposed instance has a null OriginalId and
                // returns null.
                return OriginalId == null ? null : Valnezo.LocalDatabase.Tables.Benutzer.NachBenutzergruppe(OriginalId.Value);
            }
        }
        #endregion

        #region Datensatzverwaltung
        /// <summary>
        /// Leert die Datenbanktabelle.
        /// </summary>
        public static void Purge()
        {
            // Empties only the local table and leaves the remote side and Cache unchanged. A later
            // Sync would find remote rows missing locally and copy them back as new.
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    // TRUNCATE removes every row of the local groups table in one statement; no
                    // WHERE clause applies.
                    using (MySqlCommand command = new MySqlCommand("TRUNCATE `" + TableName + "`", connection))
                    {

                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            // Errors are logged and swallowed, so callers cannot tell whether the
                            // table was emptied.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Verarbeitet das Abfrageergebnis und erstellt einen korrespondierenden Record.
        /// </summary>
        /// <param name="result">Abfrageergebnis.</param>
        /// <returns>Record</returns>
        protected static Benutzergruppe ParseFromResult(MySqlDataReader result)
        {
            // Serialises all parsing. Two loads of the same new guid cannot both construct an
            // instance, and the second Cache.Add cannot throw on a duplicate key.
            lock (Cache)
            {
                try
                {
                    // Reads the 16-byte guid column into a buffer and builds the Guid that keys
                    // Cache.
                    byte[] buffer = new byte[16];
                    result.GetBytes(result.GetOrdinal("guid"), 0, buffer, 0, 16);
                    Guid guid = new Guid(buffer);
                    Benutzergruppe Benutzergruppe;
                    // Reusing the cached instance keeps one object per guid, so any form or list
                    // holding it sees the reloaded values.
                    if (Cache.ContainsKey(guid))
                    {
                        Benutzergruppe = Cache[guid];
                        // Switches tracking off before the assignments below, so that loading a
                        // value does not count as a user change.
                        Benutzergruppe.TrackChanges = false;
                        // Clears any pending change. A reload therefore discards edits that were
                        // not saved yet, and the row's values win.
                        Benutzergruppe.ChangesMade = false;
                    }
                    else
                    {
                        Benutzergruppe = new Benutzergruppe();
                        // Adds the new instance before it is filled. The lock on Cache keeps other
                        // parsers from seeing it half-loaded.
                        Cache.Add(guid, Benutzergruppe);
                    }

                    // Sets both ids to the row's guid, so Save, Delete and Reload target this row.
                    // If the cached instance is still marked deleted, the Id setter throws here,
                    // and the outer catch logs and returns null.
                    Benutzergruppe.Id = Benutzergruppe.OriginalId = guid;

                    // CreateDate has a private setter and is assigned only here. An unreadable
                    // crdate becomes DateTime.MinValue rather than null.
                    try { Benutzergruppe.CreateDate = result.GetDateTime("crdate"); } catch { Benutzergruppe.CreateDate = DateTime.MinValue; }
                    // If reading the name column throws, for example on NULL, the name becomes
                    // "GROUP ID#" plus the guid text, so a loaded group always has a non-null
                    // name.
                    try { Benutzergruppe.Name = result.GetString("name") ?? "GROUP ID#" + Benutzergruppe.Id; } catch { Benutzergruppe.Name = "GROUP ID#" + Benutzergruppe.Id; }
                    // An unreadable tstamp leaves Timestamp null, whereas a bad crdate becomes
                    // MinValue.
                    try { Benutzergruppe.Timestamp = result.GetDateTime("tstamp"); } catch { Benutzergruppe.Timestamp = null; }
                    // Every flag read below follows one rule: GetUInt16 on the named column, then
                    // greater than 0 for true. A read that throws sets false. For example, 0 gives
                    // false, 1 gives true and 3 gives true.
                    try { Benutzergruppe.CanEinstellungen = result.GetUInt16("canEinstellungen") > 0; } catch { Benutzergruppe.CanEinstellungen = false; }
                    try { Benutzergruppe.CanKunden = result.GetUInt16("canKunden") > 0; } catch { Benutzergruppe.CanKunden = false; }
                    try { Benutzergruppe.CanKasse = result.GetUInt16("canKasse") > 0; } catch { Benutzergruppe.CanKasse = false; }
                    try { Benutzergruppe.CanProdukte = result.GetUInt16("canProdukte") > 0; } catch { Benutzergruppe.CanProdukte = false; }
                    // The Frontend flags are read under their capitalised column names. Only the
                    // four can columns are lowercase.
                    try { Benutzergruppe.FrontendAdministration = result.GetUInt16("FrontendAdministration") > 0; } catch { Benutzergruppe.FrontendAdministration = false; }
                    try { Benutzergruppe.FrontendKasse = result.GetUInt16("FrontendKasse") > 0; } catch { Benutzergruppe.FrontendKasse = false; }
                    try { Benutzergruppe.FrontendKioskbelege = result.GetUInt16("FrontendKioskbelege") > 0; } catch { Benutzergruppe.FrontendKioskbelege = false; }
                    try { Benutzergruppe.FrontendSammelrechnungen = result.GetUInt16("FrontendSammelrechnungen") > 0; } catch { Benutzergruppe.FrontendSammelrechnungen = false; }
                    // Each flag has its own try/catch, so one missing or NULL column affects only
                    // that flag and the parse still returns a usable instance.
                    try { Benutzergruppe.KundenLesen = result.GetUInt16("KundenLesen") > 0; } catch { Benutzergruppe.KundenLesen = false; }
                    try { Benutzergruppe.KundenSchreiben = result.GetUInt16("KundenSchreiben") > 0; } catch { Benutzergruppe.KundenSchreiben = false; }
                    try { Benutzergruppe.KassenbuchLesen = result.GetUInt16("KassenbuchLesen") > 0; } catch { Benutzergruppe.KassenbuchLesen = false; }
                    try { Benutzergruppe.KassenbuchSchreiben = result.GetUInt16("KassenbuchSchreiben") > 0; } catch { Benutzergruppe.KassenbuchSchreiben = false; }
                    try { Benutzergruppe.KassenbuchLöschen = result.GetUInt16("KassenbuchLöschen") > 0; } catch { Benutzergruppe.KassenbuchLöschen = false; }
                    try { Benutzergruppe.KassenbuchExport = result.GetUInt16("KassenbuchExport") > 0; } catch { Benutzergruppe.KassenbuchExport = false; }
                    try { Benutzergruppe.RechnungenLesen = result.GetUInt16("RechnungenLesen") > 0; } catch { Benutzergruppe.RechnungenLesen = false; }
                    try { Benutzergruppe.RechnungenLöschen = result.GetUInt16("RechnungenLöschen") > 0; } catch { Benutzergruppe.RechnungenLöschen = false; }
                    try { Benutzergruppe.RechnungenExport = result.GetUInt16("RechnungenExport") > 0; } catch { Benutzergruppe.RechnungenExport = false; }
                    try { Benutzergruppe.ProdukteLesen = result.GetUInt16("ProdukteLesen") > 0; } catch { Benutzergruppe.ProdukteLesen = false; }
                    try { Benutzergruppe.ProdukteSchreiben = result.GetUInt16("ProdukteSchreiben") > 0; } catch { Benutzergruppe.ProdukteSchreiben = false; }
                    try { Benutzergruppe.ProdukteLöschen = result.GetUInt16("ProdukteLöschen") > 0; } catch { Benutzergruppe.ProdukteLöschen = false; }
                    try { Benutzergruppe.ProdukteSortierung = result.GetUInt16("ProdukteSortierung") > 0; } catch { Benutzergruppe.ProdukteSortierung = false; }
                    try { Benutzergruppe.ProdukteAdditivpreise = result.GetUInt16("ProdukteAdditivpreise") > 0; } catch { Benutzergruppe.ProdukteAdditivpreise = false; }
                    try { Benutzergruppe.ProduktkategorienLesen = result.GetUInt16("ProduktkategorienLesen") > 0; } catch { Benutzergruppe.ProduktkategorienLesen = false; }
                    try { Benutzergruppe.ProduktkategorienSchreiben = result.GetUInt16("ProduktkategorienSchreiben") > 0; } catch { Benutzergruppe.ProduktkategorienSchreiben = false; }
                    try { Benutzergruppe.ProduktkategorienLöschen = result.GetUInt16("ProduktkategorienLöschen") > 0; } catch { Benutzergruppe.ProduktkategorienLöschen = false; }
                    try { Benutzergruppe.RabattsätzeLesen = result.GetUInt16("RabattsätzeLesen") > 0; } catch { Benutzergruppe.RabattsätzeLesen = false; }
                    try { Benutzergruppe.RabattsätzeSchreiben = result.GetUInt16("RabattsätzeSchreiben") > 0; } catch { Benutzergruppe.RabattsätzeSchreiben = false; }
                    try { Benutzergruppe.RabattsätzeLöschen = result.GetUInt16("RabattsätzeLöschen") > 0; } catch { Benutzergruppe.RabattsätzeLöschen = false; }
                    try { Benutzergruppe.BetonsortenLesen = result.GetUInt16("BetonsortenLesen") > 0; } catch { Benutzergruppe.BetonsortenLesen = false; }
                    try { Benutzergruppe.BetonsortenSchreiben = result.GetUInt16("BetonsortenSchreiben") > 0; } catch { Benutzergruppe.BetonsortenSchreiben = false; }
                    try { Benutzergruppe.BetonsortenLöschen = result.GetUInt16("BetonsortenLöschen") > 0; } catch { Benutzergruppe.BetonsortenLöschen = false; }
                    try { Benutzergruppe.KomponentenLesen = result.GetUInt16("KomponentenLesen") > 0; } catch { Benutzergruppe.KomponentenLesen = false; }
                    try { Benutzergruppe.KomponentenSchreiben = result.GetUInt16("KomponentenSchreiben") > 0; } catch { Benutzergruppe.KomponentenSchreiben = false; }
                    try { Benutzergruppe.KomponentenLöschen = result.GetUInt16("KomponentenLöschen") > 0; } catch { Benutzergruppe.KomponentenLöschen = false; }
                    try { Benutzergruppe.AnlagenkonfigurationLesen = result.GetUInt16("AnlagenkonfigurationLesen") > 0; } catch { Benutzergruppe.AnlagenkonfigurationLesen = false; }
                    try { Benutzergruppe.AnlagenkonfigurationSchreiben = result.GetUInt16("AnlagenkonfigurationSchreiben") > 0; } catch { Benutzergruppe.AnlagenkonfigurationSchreiben = false; }
                    try { Benutzergruppe.BenutzerLesen = result.GetUInt16("BenutzerLesen") > 0; } catch { Benutzergruppe.BenutzerLesen = false; }
                    try { Benutzergruppe.BenutzerSchreiben = result.GetUInt16("BenutzerSchreiben") > 0; } catch { Benutzergruppe.BenutzerSchreiben = false; }
                    try { Benutzergruppe.BenutzerLöschen = result.GetUInt16("BenutzerLöschen") > 0; } catch { Benutzergruppe.BenutzerLöschen = false; }
                    try { Benutzergruppe.BenutzergruppenLesen = result.GetUInt16("BenutzergruppenLesen") > 0; } catch { Benutzergruppe.BenutzergruppenLesen = false; }
                    try { Benutzergruppe.BenutzergruppenSchreiben = result.GetUInt16("BenutzergruppenSchreiben") > 0; } catch { Benutzergruppe.BenutzergruppenSchreiben = false; }
                    try { Benutzergruppe.BenutzergruppenLöschen = result.GetUInt16("BenutzergruppenLöschen") > 0; } catch { Benutzergruppe.BenutzergruppenLöschen = false; }
                    try { Benutzergruppe.FeiertageLesen = result.GetUInt16("FeiertageLesen") > 0; } catch { Benutzergruppe.FeiertageLesen = false; }
                    try { Benutzergruppe.FeiertageSchreiben = result.GetUInt16("FeiertageSchreiben") > 0; } catch { Benutzergruppe.FeiertageSchreiben = false; }
                    try { Benutzergruppe.FeiertageLöschen = result.GetUInt16("FeiertageLöschen") > 0; } catch { Benutzergruppe.FeiertageLöschen = false; }
                    try { Benutzergruppe.GebührenLesen = result.GetUInt16("GebührenLesen") > 0; } catch { Benutzergruppe.GebührenLesen = false; }
                    try { Benutzergruppe.GebührenSchreiben = result.GetUInt16("GebührenSchreiben") > 0; } catch { Benutzergruppe.GebührenSchreiben = false; }
                    try { Benutzergruppe.GebührenLöschen = result.GetUInt16("GebührenLöschen") > 0; } catch { Benutzergruppe.GebührenLöschen = false; }
                    try { Benutzergruppe.BarzahlungsartenLesen = result.GetUInt16("BarzahlungsartenLesen") > 0; } catch { Benutzergruppe.BarzahlungsartenLesen = false; }
                    try { Benutzergruppe.BarzahlungsartenSchreiben = result.GetUInt16("BarzahlungsartenSchreiben") > 0; } catch { Benutzergruppe.BarzahlungsartenSchreiben = false; }
                    try { Benutzergruppe.BarzahlungsartenLöschen = result.GetUInt16("BarzahlungsartenLöschen") > 0; } catch { Benutzergruppe.BarzahlungsartenLöschen = false; }
                    try { Benutzergruppe.UnternehmenLesen = result.GetUInt16("UnternehmenLesen") > 0; } catch { Benutzergruppe.UnternehmenLesen = false; }
                    try { Benutzergruppe.UnternehmenSchreiben = result.GetUInt16("UnternehmenSchreiben") > 0; } catch { Benutzergruppe.UnternehmenSchreiben = false; }
                    try { Benutzergruppe.SynchronisationLesen = result.GetUInt16("SynchronisationLesen") > 0; } catch { Benutzergruppe.SynchronisationLesen = false; }
                    try { Benutzergruppe.SynchronisationSchreiben = result.GetUInt16("SynchronisationSchreiben") > 0; } catch { Benutzergruppe.SynchronisationSchreiben = false; }
                    try { Benutzergruppe.NummerierungLesen = result.GetUInt16("NummerierungLesen") > 0; } catch { Benutzergruppe.NummerierungLesen = false; }
                    try { Benutzergruppe.NummerierungSchreiben = result.GetUInt16("NummerierungSchreiben") > 0; } catch { Benutzergruppe.NummerierungSchreiben = false; }
                    try { Benutzergruppe.KioskmodusLesen = result.GetUInt16("KioskmodusLesen") > 0; } catch { Benutzergruppe.KioskmodusLesen = false; }
                    try { Benutzergruppe.ExportLesen = result.GetUInt16("ExportLesen") > 0; } catch { Benutzergruppe.ExportLesen = false; }
                    try { Benutzergruppe.ExportSchreiben = result.GetUInt16("ExportSchreiben") > 0; } catch { Benutzergruppe.ExportSchreiben = false; }
                    try { Benutzergruppe.AnlageLesen = result.GetUInt16("AnlageLesen") > 0; } catch { Benutzergruppe.AnlageLesen = false; }
                    try { Benutzergruppe.AnlageSchreiben = result.GetUInt16("AnlageSchreiben") > 0; } catch { Benutzergruppe.AnlageSchreiben = false; }
                    try { Benutzergruppe.ZvtLesen = result.GetUInt16("ZvtLesen") > 0; } catch { Benutzergruppe.ZvtLesen = false; }
                    try { Benutzergruppe.ZvtSchreiben = result.GetUInt16("ZvtSchreiben") > 0; } catch { Benutzergruppe.ZvtSchreiben = false; }
                    try { Benutzergruppe.RfidLesen = result.GetUInt16("RfidLesen") > 0; } catch { Benutzergruppe.RfidLesen = false; }
                    try { Benutzergruppe.RfidSchreiben = result.GetUInt16("RfidSchreiben") > 0; } catch { Benutzergruppe.RfidSchreiben = false; }
                    try { Benutzergruppe.DruckeinstellungenLesen = result.GetUInt16("DruckeinstellungenLesen") > 0; } catch { Benutzergruppe.DruckeinstellungenLesen = false; }
                    try { Benutzergruppe.DruckeinstellungenSchreiben = result.GetUInt16("DruckeinstellungenSchreiben") > 0; } catch { Benutzergruppe.DruckeinstellungenSchreiben = false; }
                    try { Benutzergruppe.ExperteneinstellungenLesen = result.GetUInt16("ExperteneinstellungenLesen") > 0; } catch { Benutzergruppe.ExperteneinstellungenLesen = false; }
                    try { Benutzergruppe.ExperteneinstellungenSchreiben = result.GetUInt16("ExperteneinstellungenSchreiben") > 0; } catch { Benutzergruppe.ExperteneinstellungenSchreiben = false; }
                    try { Benutzergruppe.LogsLesen = result.GetUInt16("LogsLesen") > 0; } catch { Benutzergruppe.LogsLesen = false; }
                    try { Benutzergruppe.LogsSchreiben = result.GetUInt16("LogsSchreiben") > 0; } catch { Benutzergruppe.LogsSchreiben = false; }
                    try { Benutzergruppe.LogsLöschen = result.GetUInt16("LogsLöschen") > 0; } catch { Benutzergruppe.LogsLöschen = false; }
                    try { Benutzergruppe.ECBelegeLesen = result.GetUInt16("ECBelegeLesen") > 0; } catch { Benutzergruppe.ECBelegeLesen = false; }
                    try { Benutzergruppe.BackupsLesen = result.GetUInt16("BackupsLesen") > 0; } catch { Benutzergruppe.BackupsLesen = false; }
                    try { Benutzergruppe.BackupsSchreiben = result.GetUInt16("BackupsSchreiben") > 0; } catch { Benutzergruppe.BackupsSchreiben = false; }
                    try { Benutzergruppe.BackupsLöschen = result.GetUInt16("BackupsLöschen") > 0; } catch { Benutzergruppe.BackupsLöschen = false; }
                    try { Benutzergruppe.BackupsWiederherstellen = result.GetUInt16("BackupsWiederherstellen") > 0; } catch { Benutzergruppe.BackupsWiederherstellen = false; }
                    try { Benutzergruppe.AnlagenStatusLesen = result.GetUInt16("AnlagenStatusLesen") > 0; }
                    catch { Benutzergruppe.AnlagenStatusLesen = false; }
                    try { Benutzergruppe.StatistikLesen = result.GetUInt16("StatistikLesen") > 0; }
                    catch { Benutzergruppe.StatistikLesen = false; }
                    try { Benutzergruppe.MischprotokollLesen = result.GetUInt16("MischprotokollLesen") > 0; }
                    catch { Benutzergruppe.MischprotokollLesen = false; }
                    try { Benutzergruppe.FehlerprotokollLesen = result.GetUInt16("FehlerprotokollLesen") > 0; }
                    catch { Benutzergruppe.FehlerprotokollLesen = false; }
                    try { Benutzergruppe.KommunikationseinstellungenLesen = result.GetUInt16("KommunikationseinstellungenLesen") > 0; }
                    catch { Benutzergruppe.KommunikationseinstellungenLesen = false; }
                    try { Benutzergruppe.KommunikationseinstellungenSchreiben = result.GetUInt16("KommunikationseinstellungenSchreiben") > 0; }
                    catch { Benutzergruppe.KommunikationseinstellungenSchreiben = false; }

                    // Tracking goes back on only after every column has been copied. From here on,
                    // any setter call raises ChangesMade.
                    Benutzergruppe.TrackChanges = true;

                    return Benutzergruppe;
                }
                catch (Exception e)
                {
                    // Reached only when the guid read or the Id assignment fails, since every
                    // other column has its own catch. The caller gets null.
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Speichert den Datensatz in der lokalen Datenbank.
        /// </summary>
        public void Save()
        {
            // Without a tracked change nothing is written, so saving a freshly loaded group costs
            // no database call.
            if (ChangesMade)
            {
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        // Updates every column of the row found by guid, and sets tstamp to the
                        // database's NOW(). That newer timestamp is what makes the next Sync push
                        // this row to the remote side.
                        using (MySqlCommand command = new MySqlCommand(@"
                            UPDATE `groups` SET 
                                name = @name, 
                                canEinstellungen = @canEinstellungen,
                                canKasse = @canKasse, 
                                canProdukte = @canProdukte, 
                                canKunden = @canKunden, 
                                FrontendAdministration = @FrontendAdministration, 
                                FrontendKasse = @FrontendKasse, 
                                FrontendKioskbelege = @FrontendKioskbelege, 
                                FrontendSammelrechnungen = @FrontendSammelrechnungen, 
                                KundenLesen = @KundenLesen, 
                                KundenSchreiben = @KundenSchreiben, 
                                KassenbuchLesen = @KassenbuchLesen, 
                                KassenbuchSchreiben = @KassenbuchSchreiben, 
                                KassenbuchLöschen = @KassenbuchLöschen, 
                                KassenbuchExport = @KassenbuchExport, 
                                RechnungenLesen = @RechnungenLesen, 
                                RechnungenLöschen = @RechnungenLöschen, 
                                RechnungenExport = @RechnungenExport, 
                                ProdukteLesen = @ProdukteLesen, 
                                ProdukteSchreiben = @ProdukteSchreiben, 
                                ProdukteLöschen = @ProdukteLöschen, 
                                ProdukteAdditivpreise = @ProdukteAdditivpreise, 
                                ProdukteSortierung = @ProdukteSortierung, 
                                ProduktkategorienLesen = @ProduktkategorienLesen, 
                                ProduktkategorienSchreiben = @ProduktkategorienSchreiben, 
                                ProduktkategorienLöschen = @ProduktkategorienLöschen, 
                                RabattsätzeLesen = @RabattsätzeLesen, 
                                RabattsätzeSchreiben = @RabattsätzeSchreiben, 
                                RabattsätzeLöschen = @RabattsätzeLöschen, 
                                BetonsortenLesen = @BetonsortenLesen, 
                                BetonsortenSchreiben = @BetonsortenSchreiben, 
                                BetonsortenLöschen = @BetonsortenLöschen, 
                                KomponentenLesen = @KomponentenLesen, 
                                KomponentenSchreiben = @KomponentenSchreiben, 
                                KomponentenLöschen = @KomponentenLöschen, 
                                AnlagenkonfigurationLesen = @AnlagenkonfigurationLesen, 
                                AnlagenkonfigurationSchreiben = @AnlagenkonfigurationSchreiben, 
                                BenutzerLesen = @BenutzerLesen, 
                                BenutzerSchreiben = @BenutzerSchreiben, 
                                BenutzerLöschen = @BenutzerLöschen, 
                                BenutzergruppenLesen = @BenutzergruppenLesen, 
                                BenutzergruppenSchreiben = @BenutzergruppenSchreiben, 
                                BenutzergruppenLöschen = @BenutzergruppenLöschen, 
                                FeiertageLesen = @FeiertageLesen, 
                                FeiertageSchreiben = @FeiertageSchreiben, 
                                FeiertageLöschen = @FeiertageLöschen, 
                                GebührenLesen = @GebührenLesen, 
                                GebührenSchreiben = @GebührenSchreiben, 
                                GebührenLöschen = @GebührenLöschen, 
                                BarzahlungsartenLesen = @BarzahlungsartenLesen, 
                                BarzahlungsartenSchreiben = @BarzahlungsartenSchreiben, 
                                BarzahlungsartenLöschen = @BarzahlungsartenLöschen, 
                                UnternehmenLesen = @UnternehmenLesen, 
                                UnternehmenSchreiben = @UnternehmenSchreiben, 
                                SynchronisationLesen = @SynchronisationLesen, 
                                SynchronisationSchreiben = @SynchronisationSchreiben, 
                                NummerierungLesen = @NummerierungLesen, 
                                NummerierungSchreiben = @NummerierungSchreiben, 
                                KioskmodusLesen = @KioskmodusLesen, 
                                ExportLesen = @ExportLesen, 
                                ExportSchreiben = @ExportSchreiben, 
                                AnlageLesen = @AnlageLesen, 
                                AnlageSchreiben = @AnlageSchreiben, 
                                ZvtLesen = @ZvtLesen, 
                                ZvtSchreiben = @ZvtSchreiben, 
                                RfidLesen = @RfidLesen, 
                                RfidSchreiben = @RfidSchreiben, 
                                DruckeinstellungenLesen = @DruckeinstellungenLesen, 
                                DruckeinstellungenSchreiben = @DruckeinstellungenSchreiben, 
                                ExperteneinstellungenLesen = @ExperteneinstellungenLesen, 
                                ExperteneinstellungenSchreiben = @ExperteneinstellungenSchreiben,
                                LogsLesen = @LogsLesen, 
                                LogsSchreiben = @LogsSchreiben, 
                                LogsLöschen = @LogsLöschen, 
                                ECBelegeLesen = @ECBelegeLesen,
                                BackupsLesen = @BackupsLesen, 
                                BackupsSchreiben = @BackupsSchreiben, 
                                BackupsLöschen = @BackupsLöschen, 
                                BackupsWiederherstellen = @BackupsWiederherstellen,
                                AnlagenStatusLesen = @AnlagenStatusLesen,
                                StatistikLesen = @StatistikLesen,
                                MischprotokollLesen = @MischprotokollLesen,
                                FehlerprotokollLesen = @FehlerprotokollLesen,
                                KommunikationseinstellungenLesen = @KommunikationseinstellungenLesen,
                                KommunikationseinstellungenSchreiben = @KommunikationseinstellungenSchreiben,
                                tstamp = NOW() 
                                WHERE guid = @oid", connection))
                        {
                            // The name is bound as it is. The flags below are turned into 1 or 0
                            // with the ternary.
                            command.Parameters.AddWithValue("@name", name);
                            // The four can values are bound from their backing fields, the rest
                            // through their properties; both give the same values.
                            command.Parameters.AddWithValue("@canEinstellungen", canEinstellungen ? 1 : 0);
                            command.Parameters.AddWithValue("@canKunden", canKunden ? 1 : 0);
                            command.Parameters.AddWithValue("@canKasse", canKasse ? 1 : 0);
                            command.Parameters.AddWithValue("@canProdukte", canProdukte ? 1 : 0);
                            command.Parameters.AddWithValue("@FrontendAdministration", FrontendAdministration ? 1 : 0);
                            command.Parameters.AddWithValue("@FrontendKasse", FrontendKasse ? 1 : 0);
                            command.Parameters.AddWithValue("@FrontendKioskbelege", FrontendKioskbelege ? 1 : 0);
                            command.Parameters.AddWithValue("@FrontendSammelrechnungen", FrontendSammelrechnungen ? 1 : 0);
                            command.Parameters.AddWithValue("@KundenLesen", KundenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@KundenSchreiben", KundenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@KassenbuchLesen", KassenbuchLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@KassenbuchSchreiben", KassenbuchSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@KassenbuchLöschen", KassenbuchLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@KassenbuchExport", KassenbuchExport ? 1 : 0);
                            command.Parameters.AddWithValue("@RechnungenLesen", RechnungenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@RechnungenLöschen", RechnungenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@RechnungenExport", RechnungenExport ? 1 : 0);
                            command.Parameters.AddWithValue("@ProdukteLesen", ProdukteLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ProdukteSchreiben", ProdukteSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@ProdukteLöschen", ProdukteLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@ProdukteAdditivpreise", ProdukteAdditivpreise ? 1 : 0);
                            command.Parameters.AddWithValue("@ProdukteSortierung", ProdukteSortierung ? 1 : 0);
                            command.Parameters.AddWithValue("@ProduktkategorienLesen", ProduktkategorienLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ProduktkategorienSchreiben", ProduktkategorienSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@ProduktkategorienLöschen", ProduktkategorienLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@RabattsätzeLesen", RabattsätzeLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@RabattsätzeSchreiben", RabattsätzeSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@RabattsätzeLöschen", RabattsätzeLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@BetonsortenLesen", BetonsortenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BetonsortenSchreiben", BetonsortenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BetonsortenLöschen", BetonsortenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@KomponentenLesen", KomponentenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@KomponentenSchreiben", KomponentenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@KomponentenLöschen", KomponentenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@AnlagenkonfigurationLesen", AnlagenkonfigurationLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@AnlagenkonfigurationSchreiben", AnlagenkonfigurationSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzerLesen", BenutzerLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzerSchreiben", BenutzerSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzerLöschen", BenutzerLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzergruppenLesen", BenutzergruppenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzergruppenSchreiben", BenutzergruppenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BenutzergruppenLöschen", BenutzergruppenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@FeiertageLesen", FeiertageLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@FeiertageSchreiben", FeiertageSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@FeiertageLöschen", FeiertageLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@GebührenLesen", GebührenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@GebührenSchreiben", GebührenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@GebührenLöschen", GebührenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@BarzahlungsartenLesen", BarzahlungsartenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BarzahlungsartenSchreiben", BarzahlungsartenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BarzahlungsartenLöschen", BarzahlungsartenLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@UnternehmenLesen", UnternehmenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@UnternehmenSchreiben", UnternehmenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@SynchronisationLesen", SynchronisationLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@SynchronisationSchreiben", SynchronisationSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@NummerierungLesen", NummerierungLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@NummerierungSchreiben", NummerierungSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@KioskmodusLesen", KioskmodusLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ExportLesen", ExportLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ExportSchreiben", ExportSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@AnlageLesen", AnlageLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@AnlageSchreiben", AnlageSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@ZvtLesen", ZvtLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ZvtSchreiben", ZvtSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@RfidLesen", RfidLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@RfidSchreiben", RfidSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@DruckeinstellungenLesen", DruckeinstellungenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@DruckeinstellungenSchreiben", DruckeinstellungenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@ExperteneinstellungenLesen", ExperteneinstellungenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@ExperteneinstellungenSchreiben", ExperteneinstellungenSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@LogsLesen", LogsLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@LogsSchreiben", LogsSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@LogsLöschen", LogsLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@ECBelegeLesen", ECBelegeLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BackupsLesen", BackupsLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@BackupsSchreiben", BackupsSchreiben ? 1 : 0);
                            command.Parameters.AddWithValue("@BackupsLöschen", BackupsLöschen ? 1 : 0);
                            command.Parameters.AddWithValue("@BackupsWiederherstellen", BackupsWiederherstellen ? 1 : 0);
                            command.Parameters.AddWithValue("@AnlagenStatusLesen", AnlagenStatusLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@StatistikLesen", StatistikLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@MischprotokollLesen", MischprotokollLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@FehlerprotokollLesen", FehlerprotokollLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@KommunikationseinstellungenLesen", KommunikationseinstellungenLesen ? 1 : 0);
                            command.Parameters.AddWithValue("@KommunikationseinstellungenSchreiben", KommunikationseinstellungenSchreiben ? 1 : 0);
                            // Targets the row by OriginalId, the guid it was loaded with. This
                            // line runs before the try block, so a null OriginalId makes .Value
                            // throw InvalidOperationException straight to the caller.
                            command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                            Manager.DatabaseQuery(this, command);
                            command.Prepare();
                            try
                            {
                                // ChangesMade is cleared only after the UPDATE has run without an
                                // exception. A failed write leaves it set, so the next Save tries
                                // again.
                                command.ExecuteNonQuery();
                                ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                // Write errors are logged as warnings and not rethrown.
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(connection);
                }
            }
        }

        /// <summary>
        /// Löscht den Datensatz aus den Datenbanken.
        /// </summary>
        public void Delete()
        {
            // Becomes true only when the remote UPDATE has run. The local DELETE further down
            // depends on it.
            bool remoteDone = false;
            // The first step uses a connection from the remote database manager, not the local
            // one.
            using (MySqlConnection connection = Valnezo.RemoteDatabase.Manager.NewConnection)
            {
                if (connection != null)
                {
                    // Marks the remote row deleted with a zero tstamp instead of removing it. Sync
                    // later reads remote rows with deleted = 1 and deletes their guids from the
                    // local table, which removes copies still held elsewhere.
                    using (MySqlCommand command = new MySqlCommand(@"UPDATE `groups` SET tstamp = ""0000-00-00 00:00:00"", deleted = 1 WHERE guid = @oid", connection))
                    {
                        // Like Save, this targets OriginalId.Value, which throws if the instance
                        // has no original id.
                        command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            remoteDone = true;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(connection);
            }
            // If the remote mark failed, the local row stays. Deleting it locally alone would
            // leave a remote row with deleted = 0, which the next Sync would find missing locally
            // and insert back.
            if (!remoteDone)
            {
                return;
            }
            using (MySqlConnection connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    // With the remote mark in place, the local row is removed outright.
                    using (MySqlCommand command = new MySqlCommand(@"DELETE FROM `groups` WHERE guid = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                        Manager.DatabaseQuery(this, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                            // Drops the cached instance so later lookups of this guid go to the
                            // database, which no longer has the row.
                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }
                            // Marks the instance deleted before disposing it, so any later write
                            // through a setter throws.
                            Deleted = true;
                            // Dispose clears the ids, Name and Timestamp but keeps Deleted set, as
                            // Dispose(bool) saves and restores it.
                            Dispose();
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
        /// Lädt den Datensatz neu.
        /// </summary>
        public void Reload()
        {
            // Does nothing for an instance without an original id, such as one already disposed.
            if (OriginalId != null)
            {
                // Forces a fresh read. ParseFromResult writes the row into the cached instance for
                // this guid, which is this object when it came from the cache. The returned value
                // is not needed.
                NachId(OriginalId.Value, true);
            }
        }
        #endregion

        #region Synchronisation
        /// <summary>
        /// Vergleicht den lokalen mit dem remote Datenbestand und synchronisiert die Datenbanken.
        /// </summary>
        public static void Sync()
        {
            // Returns at once while a Sync of this table is running, or while Manager.PauseSync is
            // set.
            if (Syncing || Manager.PauseSync) return;

            // Both flags are set before any query runs and reset after the try/catch, whether the
            // run succeeds or fails.
            Manager.Syncing = Syncing = true;
            // Reports the step with a total and position of 0. The real total is sent once the
            // rows to copy are known.
            Global.ProgressForm.ProgressCallback("Benutzergruppen sync", 0, 0, false);
            try
            {
                // Uses one local and one remote connection for the whole run, so the reader on one
                // side and the writes on the other never share a connection.
                using (MySqlConnection local = Manager.NewConnection)
                using (MySqlConnection remote = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    // Guid to tstamp maps for each side; the tstamp comparison decides which side
                    // gets updated.
                    Dictionary<Guid, DateTime> LocalRecords = new Dictionary<Guid, DateTime>();
                    Dictionary<Guid, DateTime> RemoteRecords = new Dictionary<Guid, DateTime>();

                    // Guids present on only one side, keyed "@id1", "@id2" and so on. Their values
                    // mark which fetched rows need an INSERT rather than an UPDATE.
                    Dictionary<string, byte[]> toRemote = new Dictionary<string, byte[]>();
                    Dictionary<string, byte[]> toLocal = new Dictionary<string, byte[]>();
                    // Guids on both sides where the other side has the newer tstamp.
                    List<Guid> updateLocal = new List<Guid>();
                    List<Guid> updateRemote = new List<Guid>();

                    // Parameter name to guid bytes for the two fetch queries. FetchRemote collects
                    // rows to read from remote and write locally, FetchLocal the opposite.
                    Dictionary<string, byte[]> FetchLocal = new Dictionary<string, byte[]>();
                    Dictionary<string, byte[]> FetchRemote = new Dictionary<string, byte[]>();
                    // Guids of remote rows marked deleted = 1, keyed as numbered parameters for
                    // one DELETE ... IN (...) statement.
                    Dictionary<string, byte[]> remove = new Dictionary<string, byte[]>();

                    // ------------ REMOTE ------------
                    using (MySqlCommand command = new MySqlCommand("SELECT `guid` FROM `" + TableName + "` WHERE deleted = 1", remote))
                    {
                        // Numbers the deleted guids from 1. For example, three marked rows give
                        // the keys @id1, @id2 and @id3.
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            int c = 0;
                            while (result.Read())
                            {
                                c++;
                                byte[] buffer = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, buffer, 0, 16);
                                // Stores the raw 16 bytes, which the DELETE binds directly, so no
                                // Guid conversion is needed.
                                remove.Add("@id" + c, buffer);
                            }
                            result.Close();
                        }
                    }
                    // Remote deletions are applied locally before local timestamps are read.
                    // Otherwise such a row would be found only locally, since the remote query
                    // below skips deleted = 1. It would then land in toRemote and be inserted on
                    // the remote side again.
                    if (remove.Count > 0)
                    {
                        // Builds the IN list from the parameter names. For example, three keys
                        // give "WHERE guid IN (@id1,@id2,@id3)", and each name is then bound to
                        // its 16 bytes.
                        using (MySqlCommand command = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE guid IN (" + String.Join(",", remove.Keys.Select(k => k.ToString()).ToArray()) + ")", local))
                        {
                            foreach (KeyValuePair<string, byte[]> item in remove)
                            {
                                command.Parameters.AddWithValue(item.Key, item.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            command.Prepare();
                            command.ExecuteNonQuery();
                        }
                    }

                    // Reads all local guids with their timestamps after the deletions, so removed
                    // rows are already gone from this list.
                    using (MySqlCommand command = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "`", local))
                    {
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                byte[] buffer = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, buffer, 0, 16);
                                Guid guid = new Guid(buffer);
                                // Add throws on a duplicate guid. That would end the whole run
                                // through the outer catch and mark the sync as failed.
                                LocalRecords.Add(guid, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }

                    // The deleted = 0 filter keeps out rows marked by Delete, including their
                    // zero-date tstamp. Those rows never take part in the timestamp comparison.
                    using (MySqlCommand command = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", remote))
                    {
                        using (MySqlDataReader result = command.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                byte[] buffer = new byte[16];
                                result.GetBytes(result.GetOrdinal("guid"), 0, buffer, 0, 16);
                                Guid guid = new Guid(buffer);
                                RemoteRecords.Add(guid, result.GetDateTime("tstamp"));
                            }
                            result.Close();
                        }
                    }

                    // Example: local has A(t=10) and B(t=5), remote has B(t=7) and C(t=3). The
                    // first loop puts A in toRemote as @id1 and B in updateLocal. The next loop
                    // puts C in toLocal as @id1. Equal timestamps go into neither list.
                    int i = 0;
                    foreach (Guid key in LocalRecords.Keys)
                    {
                        // A local guid missing on remote is queued for an INSERT on the remote
                        // side.
                        if (!RemoteRecords.ContainsKey(key))
                        {
                            // not present on remote, so it might be new
                            i++;
                            // The counter i is incremented only for queued guids, so the keys run
                            // from @id1 without gaps.
                            toRemote.Add("@id" + i, key.ToByteArray());
                        }
                        else
                        {
                            // present, but the remote version might be older
                            if (RemoteRecords[key] < LocalRecords[key])
                            {
                                // needs update
                                updateRemote.Add(key);
                            }
                            else if (RemoteRecords[key] > LocalRecords[key])
                            {
                                // local version is out of date and must be updated
                                updateLocal.Add(key);
                            }
                        }
                    }
                    // Resets the counter so toLocal numbers its keys from @id1 on its own.
                    i = 0;
                    foreach (Guid key in RemoteRecords.Keys)
                    {
                        // A remote guid missing locally is queued for an INSERT into the local
                        // table.
                        if (!LocalRecords.ContainsKey(key))
                        {
                            // not present locally, so it might be new
                            i++;
                            toLocal.Add("@id" + i, key.ToByteArray());
                        }
                    }

                    // One counter runs over toLocal and then updateLocal, so names stay unique in
                    // one query. In the example, C becomes @id1 and B becomes @id2 in FetchRemote.
                    int c2 = 0;
                    foreach (KeyValuePair<string, byte[]> pair in toLocal)
                    {
                        c2++;
                        FetchRemote.Add("@id" + c2, pair.Value);
                    }
                    // Guids that exist on both sides but are newer on remote follow after the new
                    // ones in the same parameter list.
                    foreach (Guid guid in updateLocal)
                    {
                        c2++;
                        FetchRemote.Add("@id" + c2, guid.ToByteArray());
                    }
                    // Reset because FetchLocal feeds a separate query with its own parameter
                    // names. In the example, A becomes @id1.
                    c2 = 0;
                    foreach (KeyValuePair<string, byte[]> pair in toRemote)
                    {
                        c2++;
                        FetchLocal.Add("@id" + c2, pair.Value);
                    }
                    // Guids newer locally follow the local-only ones in FetchLocal.
                    foreach (Guid guid in updateRemote)
                    {
                        c2++;
                        FetchLocal.Add("@id" + c2, guid.ToByteArray());
                    }

                    // The total number of rows expected to be copied in both directions; 3 in the
                    // example (C, B and A).
                    uint y = (uint)FetchRemote.Count + (uint)FetchLocal.Count; // muss auf uint gecastet werden! Ansonsten kommt es bei einem negativen Wert zu Exceptions.
                    uint x = 0;
                    // Sends the real total. x grows by one for each row written in either
                    // direction below.
                    Global.ProgressForm.ProgressCallback("Benutzergruppen sync", y, x, false);

                    // get foreign records
                    if (FetchRemote.Count > 0)
                    {
                        // Fetches all rows to copy from remote in one query, with the IN list
                        // built from FetchRemote's keys as in the local DELETE.
                        using (MySqlCommand command = new MySqlCommand("SELECT `groups`.* FROM `" + TableName + "` WHERE guid IN (" + String.Join(",", FetchRemote.Keys.Select(k => k.ToString()).ToArray()) + ")", remote))
                        {
                            foreach (KeyValuePair<string, byte[]> item in FetchRemote)
                            {
                                command.Parameters.AddWithValue(item.Key, item.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            using (MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bin = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bin, 0, 16);
                                    Guid guid = new Guid(bin);

                                    // True when the row's guid is among toLocal's values, meaning
                                    // the guid is missing locally and needs an INSERT. Rows from
                                    // updateLocal are not there and get an UPDATE.
                                    bool exists = false;
                                    // Compares byte arrays with DatabaseTable.ByteArrayCompare
                                    // rather than with ==, which on arrays would only compare
                                    // references.
                                    foreach (byte[] val in toLocal.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(bin, val)) { exists = true; break; };
                                    }

                                    // The INSERT also sets guid, crdate and tstamp from the source
                                    // row. The UPDATE matches on guid. Either way the local row
                                    // ends up with the remote tstamp, so the next Sync sees equal
                                    // times and leaves the row alone.
                                    using (MySqlCommand command2 = new MySqlCommand(exists
                                    ? @"INSERT INTO `" + TableName + @"` SET 
                                                name = @name,
                                                canEinstellungen = @canEinstellungen, 
                                                canKunden = @canKunden, 
                                                canKasse = @canKasse, 
                                                canProdukte = @canProdukte, 
                                                FrontendAdministration = @FrontendAdministration, 
                                                FrontendKasse = @FrontendKasse, 
                                                FrontendKioskbelege = @FrontendKioskbelege, 
                                                FrontendSammelrechnungen = @FrontendSammelrechnungen, 
                                                KundenLesen = @KundenLesen, 
                                                KundenSchreiben = @KundenSchreiben, 
                                                KassenbuchLesen = @KassenbuchLesen, 
                                                KassenbuchSchreiben = @KassenbuchSchreiben, 
                                                KassenbuchLöschen = @KassenbuchLöschen, 
                                                KassenbuchExport = @KassenbuchExport, 
                                                RechnungenLesen = @RechnungenLesen, 
                                                RechnungenLöschen = @RechnungenLöschen, 
                                                RechnungenExport = @RechnungenExport, 
                                                ProdukteLesen = @ProdukteLesen, 
                                                ProdukteSchreiben = @ProdukteSchreiben, 
                                                ProdukteLöschen = @ProdukteLöschen, 
                                                ProdukteAdditivpreise = @ProdukteAdditivpreise, 
                                                ProdukteSortierung = @ProdukteSortierung, 
                                                ProduktkategorienLesen = @ProduktkategorienLesen, 
                                                ProduktkategorienSchreiben = @ProduktkategorienSchreiben, 
                                                ProduktkategorienLöschen = @ProduktkategorienLöschen, 
                                                RabattsätzeLesen = @RabattsätzeLesen, 
                                                RabattsätzeSchreiben = @RabattsätzeSchreiben, 
                                                RabattsätzeLöschen = @RabattsätzeLöschen, 
                                                BetonsortenLesen = @BetonsortenLesen, 
                                                BetonsortenSchreiben = @BetonsortenSchreiben, 
                                                BetonsortenLöschen = @BetonsortenLöschen, 
                                                KomponentenLesen = @KomponentenLesen, 
                                                KomponentenSchreiben = @KomponentenSchreiben, 
                                                KomponentenLöschen = @KomponentenLöschen, 
                                                AnlagenkonfigurationLesen = @AnlagenkonfigurationLesen, 
                                                AnlagenkonfigurationSchreiben = @AnlagenkonfigurationSchreiben, 
                                                BenutzerLesen = @BenutzerLesen, 
                                                BenutzerSchreiben = @BenutzerSchreiben, 
                                                BenutzerLöschen = @BenutzerLöschen, 
                                                BenutzergruppenLesen = @BenutzergruppenLesen, 
                                                BenutzergruppenSchreiben = @BenutzergruppenSchreiben, 
                                                BenutzergruppenLöschen = @BenutzergruppenLöschen, 
                                                FeiertageLesen = @FeiertageLesen, 
                                                FeiertageSchreiben = @FeiertageSchreiben, 
                                                FeiertageLöschen = @FeiertageLöschen, 
                                                GebührenLesen = @GebührenLesen, 
                                                GebührenSchreiben = @GebührenSchreiben, 
                                                GebührenLöschen = @GebührenLöschen, 
                                                BarzahlungsartenLesen = @BarzahlungsartenLesen, 
                                                BarzahlungsartenSchreiben = @BarzahlungsartenSchreiben, 
                                                BarzahlungsartenLöschen = @BarzahlungsartenLöschen, 
                                                UnternehmenLesen = @UnternehmenLesen, 
                                                UnternehmenSchreiben = @UnternehmenSchreiben, 
                                                SynchronisationLesen = @SynchronisationLesen, 
                                                SynchronisationSchreiben = @SynchronisationSchreiben, 
                                                NummerierungLesen = @NummerierungLesen, 
                                                NummerierungSchreiben = @NummerierungSchreiben, 
                                                KioskmodusLesen = @KioskmodusLesen, 
                                                ExportLesen = @ExportLesen, 
                                                ExportSchreiben = @ExportSchreiben, 
                                                AnlageLesen = @AnlageLesen, 
                                                AnlageSchreiben = @AnlageSchreiben, 
                                                ZvtLesen = @ZvtLesen, 
                                                ZvtSchreiben = @ZvtSchreiben, 
                                                RfidLesen = @RfidLesen, 
                                                RfidSchreiben = @RfidSchreiben, 
                                                DruckeinstellungenLesen = @DruckeinstellungenLesen, 
                                                DruckeinstellungenSchreiben = @DruckeinstellungenSchreiben, 
                                                ExperteneinstellungenLesen = @ExperteneinstellungenLesen, 
                                                ExperteneinstellungenSchreiben = @ExperteneinstellungenSchreiben,
                                                LogsLesen = @LogsLesen, 
                                                LogsSchreiben = @LogsSchreiben, 
                                                LogsLöschen = @LogsLöschen, 
                                                ECBelegeLesen = @ECBelegeLesen,
                                BackupsLesen = @BackupsLesen, 
                                BackupsSchreiben = @BackupsSchreiben, 
                                BackupsLöschen = @BackupsLöschen, 
                                BackupsWiederherstellen = @BackupsWiederherstellen,
                                AnlagenStatusLesen = @AnlagenStatusLesen,
                                StatistikLesen = @StatistikLesen,
                                MischprotokollLesen = @MischprotokollLesen,
                                FehlerprotokollLesen = @FehlerprotokollLesen,
                                KommunikationseinstellungenLesen = @KommunikationseinstellungenLesen,
                                KommunikationseinstellungenSchreiben = @KommunikationseinstellungenSchreiben,
                                                tstamp = @tstamp, 
                                                `crdate`=@crdate, 
                                                guid = @guid"
                                    : @"UPDATE `" + TableName + @"` SET 
                                                name = @name,
                                                canEinstellungen = @canEinstellungen, 
                                                canKunden = @canKunden, 
                                                canKasse = @canKasse, 
                                                canProdukte = @canProdukte,
                                                FrontendAdministration = @FrontendAdministration, 
                                                FrontendKasse = @FrontendKasse, 
                                                FrontendKioskbelege = @FrontendKioskbelege, 
                                                FrontendSammelrechnungen = @FrontendSammelrechnungen, 
                                                KundenLesen = @KundenLesen, 
                                                KundenSchreiben = @KundenSchreiben, 
                                                KassenbuchLesen = @KassenbuchLesen, 
                                                KassenbuchSchreiben = @KassenbuchSchreiben, 
                                                KassenbuchLöschen = @KassenbuchLöschen, 
                                                KassenbuchExport = @KassenbuchExport, 
                                                RechnungenLesen = @RechnungenLesen, 
                                                RechnungenLöschen = @RechnungenLöschen, 
                                                RechnungenExport = @RechnungenExport, 
                                                ProdukteLesen = @ProdukteLesen, 
                                                ProdukteSchreiben = @ProdukteSchreiben, 
                                                ProdukteLöschen = @ProdukteLöschen, 
                                                ProdukteAdditivpreise = @ProdukteAdditivpreise, 
                                                ProdukteSortierung = @ProdukteSortierung, 
                                                ProduktkategorienLesen = @ProduktkategorienLesen, 
                                                ProduktkategorienSchreiben = @ProduktkategorienSchreiben, 
                                                ProduktkategorienLöschen = @ProduktkategorienLöschen, 
                                                RabattsätzeLesen = @RabattsätzeLesen, 
                                                RabattsätzeSchreiben = @RabattsätzeSchreiben, 
                                                RabattsätzeLöschen = @RabattsätzeLöschen, 
                                                BetonsortenLesen = @BetonsortenLesen, 
                                                BetonsortenSchreiben = @BetonsortenSchreiben, 
                                                BetonsortenLöschen = @BetonsortenLöschen, 
                                                KomponentenLesen = @KomponentenLesen, 
                                                KomponentenSchreiben = @KomponentenSchreiben, 
                                                KomponentenLöschen = @KomponentenLöschen, 
                                                AnlagenkonfigurationLesen = @AnlagenkonfigurationLesen, 
                                                AnlagenkonfigurationSchreiben = @AnlagenkonfigurationSchreiben, 
                                                BenutzerLesen = @BenutzerLesen, 
                                                BenutzerSchreiben = @BenutzerSchreiben, 
                                                BenutzerLöschen = @BenutzerLöschen, 
                                                BenutzergruppenLesen = @BenutzergruppenLesen, 
                                                BenutzergruppenSchreiben = @BenutzergruppenSchreiben, 
                                                BenutzergruppenLöschen = @BenutzergruppenLöschen, 
                                                FeiertageLesen = @FeiertageLesen, 
                                                FeiertageSchreiben = @FeiertageSchreiben, 
                                                FeiertageLöschen = @FeiertageLöschen, 
                                                GebührenLesen = @GebührenLesen, 
                                                GebührenSchreiben = @GebührenSchreiben, 
                                                GebührenLöschen = @GebührenLöschen, 
                                                BarzahlungsartenLesen = @BarzahlungsartenLesen, 
                                                BarzahlungsartenSchreiben = @BarzahlungsartenSchreiben, 
                                                BarzahlungsartenLöschen = @BarzahlungsartenLöschen, 
                                                UnternehmenLesen = @UnternehmenLesen, 
                                                UnternehmenSchreiben = @UnternehmenSchreiben, 
                                                SynchronisationLesen = @SynchronisationLesen, 
                                                SynchronisationSchreiben = @SynchronisationSchreiben, 
                                                NummerierungLesen = @NummerierungLesen, 
                                                NummerierungSchreiben = @NummerierungSchreiben, 
                                                KioskmodusLesen = @KioskmodusLesen, 
                                                ExportLesen = @ExportLesen, 
                                                ExportSchreiben = @ExportSchreiben, 
                                                AnlageLesen = @AnlageLesen, 
                                                AnlageSchreiben = @AnlageSchreiben, 
                                                ZvtLesen = @ZvtLesen, 
                                                ZvtSchreiben = @ZvtSchreiben, 
                                                RfidLesen = @RfidLesen, 
                                                RfidSchreiben = @RfidSchreiben, 
                                                DruckeinstellungenLesen = @DruckeinstellungenLesen, 
                                                DruckeinstellungenSchreiben = @DruckeinstellungenSchreiben, 
                                                ExperteneinstellungenLesen = @ExperteneinstellungenLesen, 
                                                ExperteneinstellungenSchreiben = @ExperteneinstellungenSchreiben,
                                                LogsLesen = @LogsLesen, 
                                                LogsSchreiben = @LogsSchreiben, 
                                                LogsLöschen = @LogsLöschen, 
                                                ECBelegeLesen = @ECBelegeLesen,
                                BackupsLesen = @BackupsLesen, 
                                BackupsSchreiben = @BackupsSchreiben, 
                                BackupsLöschen = @BackupsLöschen, 
                                BackupsWiederherstellen = @BackupsWiederherstellen,
                                AnlagenStatusLesen = @AnlagenStatusLesen,
                                StatistikLesen = @StatistikLesen,
                                MischprotokollLesen = @MischprotokollLesen,
                                FehlerprotokollLesen = @FehlerprotokollLesen,
                                KommunikationseinstellungenLesen = @KommunikationseinstellungenLesen,
                                KommunikationseinstellungenSchreiben = @KommunikationseinstellungenSchreiben,
                                                tstamp = @tstamp, 
                                                `crdate`=@crdate 
                                             WHERE 
                                                guid = @guid", local))
                                    {
                                        // Counts and reports each row before it is written. When
                                        // the fetch returns fewer rows than were requested, x
                                        // stops short of y.
                                        x++;
                                        Global.ProgressForm.ProgressCallback("Benutzergruppen sync", y, x, false);
                                        command2.Parameters.AddWithValue("@guid", bin);
                                        // Copies crdate and tstamp exactly. Keeping tstamp
                                        // identical on both sides is what marks the row as in
                                        // step.
                                        command2.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        command2.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        command2.Parameters.AddWithValue("@name", result.GetString("name"));
                                        // Flags are passed as the source's raw unsigned numbers,
                                        // not 1/0 values. GetUInt16 throws on a missing column,
                                        // which ends the whole run through the outer catch.
                                        command2.Parameters.AddWithValue("@canEinstellungen", result.GetUInt16("canEinstellungen"));
                                        command2.Parameters.AddWithValue("@canKunden", result.GetUInt16("canKunden"));
                                        command2.Parameters.AddWithValue("@canKasse", result.GetUInt16("canKasse"));
                                        command2.Parameters.AddWithValue("@canProdukte", result.GetUInt16("canProdukte"));
                                        command2.Parameters.AddWithValue("@FrontendAdministration", result.GetUInt16("FrontendAdministration"));
                                        command2.Parameters.AddWithValue("@FrontendKasse", result.GetUInt16("FrontendKasse"));
                                        command2.Parameters.AddWithValue("@FrontendKioskbelege", result.GetUInt16("FrontendKioskbelege"));
                                        command2.Parameters.AddWithValue("@FrontendSammelrechnungen", result.GetUInt16("FrontendSammelrechnungen"));
                                        command2.Parameters.AddWithValue("@KundenLesen", result.GetUInt16("KundenLesen"));
                                        command2.Parameters.AddWithValue("@KundenSchreiben", result.GetUInt16("KundenSchreiben"));
                                        command2.Parameters.AddWithValue("@KassenbuchLesen", result.GetUInt16("KassenbuchLesen"));
                                        command2.Parameters.AddWithValue("@KassenbuchSchreiben", result.GetUInt16("KassenbuchSchreiben"));
                                        command2.Parameters.AddWithValue("@KassenbuchLöschen", result.GetUInt16("KassenbuchLöschen"));
                                        command2.Parameters.AddWithValue("@KassenbuchExport", result.GetUInt16("KassenbuchExport"));
                                        command2.Parameters.AddWithValue("@RechnungenLesen", result.GetUInt16("RechnungenLesen"));
                                        command2.Parameters.AddWithValue("@RechnungenLöschen", result.GetUInt16("RechnungenLöschen"));
                                        command2.Parameters.AddWithValue("@RechnungenExport", result.GetUInt16("RechnungenExport"));
                                        command2.Parameters.AddWithValue("@ProdukteLesen", result.GetUInt16("ProdukteLesen"));
                                        command2.Parameters.AddWithValue("@ProdukteSchreiben", result.GetUInt16("ProdukteSchreiben"));
                                        command2.Parameters.AddWithValue("@ProdukteLöschen", result.GetUInt16("ProdukteLöschen"));
                                        command2.Parameters.AddWithValue("@ProdukteAdditivpreise", result.GetUInt16("ProdukteAdditivpreise"));
                                        command2.Parameters.AddWithValue("@ProdukteSortierung", result.GetUInt16("ProdukteSortierung"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienLesen", result.GetUInt16("ProduktkategorienLesen"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienSchreiben", result.GetUInt16("ProduktkategorienSchreiben"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienLöschen", result.GetUInt16("ProduktkategorienLöschen"));
                                        command2.Parameters.AddWithValue("@RabattsätzeLesen", result.GetUInt16("RabattsätzeLesen"));
                                        command2.Parameters.AddWithValue("@RabattsätzeSchreiben", result.GetUInt16("RabattsätzeSchreiben"));
                                        command2.Parameters.AddWithValue("@RabattsätzeLöschen", result.GetUInt16("RabattsätzeLöschen"));
                                        command2.Parameters.AddWithValue("@BetonsortenLesen", result.GetUInt16("BetonsortenLesen"));
                                        command2.Parameters.AddWithValue("@BetonsortenSchreiben", result.GetUInt16("BetonsortenSchreiben"));
                                        command2.Parameters.AddWithValue("@BetonsortenLöschen", result.GetUInt16("BetonsortenLöschen"));
                                        command2.Parameters.AddWithValue("@KomponentenLesen", result.GetUInt16("KomponentenLesen"));
                                        command2.Parameters.AddWithValue("@KomponentenSchreiben", result.GetUInt16("KomponentenSchreiben"));
                                        command2.Parameters.AddWithValue("@KomponentenLöschen", result.GetUInt16("KomponentenLöschen"));
                                        command2.Parameters.AddWithValue("@AnlagenkonfigurationLesen", result.GetUInt16("AnlagenkonfigurationLesen"));
                                        command2.Parameters.AddWithValue("@AnlagenkonfigurationSchreiben", result.GetUInt16("AnlagenkonfigurationSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzerLesen", result.GetUInt16("BenutzerLesen"));
                                        command2.Parameters.AddWithValue("@BenutzerSchreiben", result.GetUInt16("BenutzerSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzerLöschen", result.GetUInt16("BenutzerLöschen"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenLesen", result.GetUInt16("BenutzergruppenLesen"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenSchreiben", result.GetUInt16("BenutzergruppenSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenLöschen", result.GetUInt16("BenutzergruppenLöschen"));
                                        command2.Parameters.AddWithValue("@FeiertageLesen", result.GetUInt16("FeiertageLesen"));
                                        command2.Parameters.AddWithValue("@FeiertageSchreiben", result.GetUInt16("FeiertageSchreiben"));
                                        command2.Parameters.AddWithValue("@FeiertageLöschen", result.GetUInt16("FeiertageLöschen"));
                                        command2.Parameters.AddWithValue("@GebührenLesen", result.GetUInt16("GebührenLesen"));
                                        command2.Parameters.AddWithValue("@GebührenSchreiben", result.GetUInt16("GebührenSchreiben"));
                                        command2.Parameters.AddWithValue("@GebührenLöschen", result.GetUInt16("GebührenLöschen"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenLesen", result.GetUInt16("BarzahlungsartenLesen"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenSchreiben", result.GetUInt16("BarzahlungsartenSchreiben"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenLöschen", result.GetUInt16("BarzahlungsartenLöschen"));
                                        command2.Parameters.AddWithValue("@UnternehmenLesen", result.GetUInt16("UnternehmenLesen"));
                                        command2.Parameters.AddWithValue("@UnternehmenSchreiben", result.GetUInt16("UnternehmenSchreiben"));
                                        command2.Parameters.AddWithValue("@SynchronisationLesen", result.GetUInt16("SynchronisationLesen"));
                                        command2.Parameters.AddWithValue("@SynchronisationSchreiben", result.GetUInt16("SynchronisationSchreiben"));
                                        command2.Parameters.AddWithValue("@NummerierungLesen", result.GetUInt16("NummerierungLesen"));
                                        command2.Parameters.AddWithValue("@NummerierungSchreiben", result.GetUInt16("NummerierungSchreiben"));
                                        command2.Parameters.AddWithValue("@KioskmodusLesen", result.GetUInt16("KioskmodusLesen"));
                                        command2.Parameters.AddWithValue("@ExportLesen", result.GetUInt16("ExportLesen"));
                                        command2.Parameters.AddWithValue("@ExportSchreiben", result.GetUInt16("ExportSchreiben"));
                                        command2.Parameters.AddWithValue("@AnlageLesen", result.GetUInt16("AnlageLesen"));
                                        command2.Parameters.AddWithValue("@AnlageSchreiben", result.GetUInt16("AnlageSchreiben"));
                                        command2.Parameters.AddWithValue("@ZvtLesen", result.GetUInt16("ZvtLesen"));
                                        command2.Parameters.AddWithValue("@ZvtSchreiben", result.GetUInt16("ZvtSchreiben"));
                                        command2.Parameters.AddWithValue("@RfidLesen", result.GetUInt16("RfidLesen"));
                                        command2.Parameters.AddWithValue("@RfidSchreiben", result.GetUInt16("RfidSchreiben"));
                                        command2.Parameters.AddWithValue("@DruckeinstellungenLesen", result.GetUInt16("DruckeinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@DruckeinstellungenSchreiben", result.GetUInt16("DruckeinstellungenSchreiben"));
                                        command2.Parameters.AddWithValue("@ExperteneinstellungenLesen", result.GetUInt16("ExperteneinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@ExperteneinstellungenSchreiben", result.GetUInt16("ExperteneinstellungenSchreiben"));
                                        command2.Parameters.AddWithValue("@LogsLesen", result.GetUInt16("LogsLesen"));
                                        command2.Parameters.AddWithValue("@LogsSchreiben", result.GetUInt16("LogsSchreiben"));
                                        command2.Parameters.AddWithValue("@LogsLöschen", result.GetUInt16("LogsLöschen"));
                                        command2.Parameters.AddWithValue("@ECBelegeLesen", result.GetUInt16("ECBelegeLesen"));
                                        command2.Parameters.AddWithValue("@BackupsLesen", result.GetUInt16("BackupsLesen"));
                                        command2.Parameters.AddWithValue("@BackupsSchreiben", result.GetUInt16("BackupsSchreiben"));
                                        command2.Parameters.AddWithValue("@BackupsLöschen", result.GetUInt16("BackupsLöschen"));
                                        command2.Parameters.AddWithValue("@BackupsWiederherstellen", result.GetUInt16("BackupsWiederherstellen"));
                                        command2.Parameters.AddWithValue("@AnlagenStatusLesen", result.GetUInt16("AnlagenStatusLesen"));
                                        command2.Parameters.AddWithValue("@StatistikLesen", result.GetUInt16("StatistikLesen"));
                                        command2.Parameters.AddWithValue("@MischprotokollLesen", result.GetUInt16("MischprotokollLesen"));
                                        command2.Parameters.AddWithValue("@FehlerprotokollLesen", result.GetUInt16("FehlerprotokollLesen"));
                                        command2.Parameters.AddWithValue("@KommunikationseinstellungenLesen", result.GetUInt16("KommunikationseinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@KommunikationseinstellungenSchreiben", result.GetUInt16("KommunikationseinstellungenSchreiben"));
                                        Manager.DatabaseQuery(null, command2);
                                        command2.Prepare();
                                        // Writes through the local connection while the reader
                                        // stays open on the remote one.
                                        command2.ExecuteNonQuery();
                                        // Reloads the written row into Cache. Any in-memory
                                        // instance of this group takes the remote values and drops
                                        // unsaved changes, as ParseFromResult clears ChangesMade.
                                        NachId(guid, true);
                                    }
                                }
                                result.Close();
                            }
                        }
                    }

                    // Second direction: rows newer or missing on remote are read locally and
                    // written remotely. No cache reload is needed, since the local rows did not
                    // change.
                    if (FetchLocal.Count > 0)
                    {
                        // The same IN-list query as above, run on the local connection with
                        // FetchLocal's parameter names.
                        using (MySqlCommand command = new MySqlCommand("SELECT `groups`.* FROM `" + TableName + "` WHERE guid IN (" + String.Join(",", FetchLocal.Keys.Select(k => k.ToString()).ToArray()) + ")", local))
                        {
                            foreach (KeyValuePair<string, byte[]> item in FetchLocal)
                            {
                                command.Parameters.AddWithValue(item.Key, item.Value);
                            }
                            Manager.DatabaseQuery(null, command);
                            command.Prepare();
                            using (MySqlDataReader result = command.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    byte[] bin = new byte[16];
                                    result.GetBytes(result.GetOrdinal("guid"), 0, bin, 0, 16);
                                    Guid guid = new Guid(bin);

                                    // True when the guid came from toRemote, so the remote side
                                    // gets an INSERT. Guids from updateRemote get an UPDATE.
                                    bool exists = false;
                                    foreach (byte[] val in toRemote.Values)
                                    {
                                        if (DatabaseTable.ByteArrayCompare(bin, val)) { exists = true; break; };
                                    }

                                    // The statements match the local ones above, but run on the
                                    // remote connection while the local reader stays open.
                                    using (MySqlCommand command2 = new MySqlCommand(exists
                                    ? @"INSERT INTO `" + TableName + @"` SET 
                                                name = @name,
                                                canEinstellungen = @canEinstellungen, 
                                                canKunden = @canKunden, 
                                                canKasse = @canKasse, 
                                                canProdukte = @canProdukte, 
                                                FrontendAdministration = @FrontendAdministration, 
                                                FrontendKasse = @FrontendKasse, 
                                                FrontendKioskbelege = @FrontendKioskbelege, 
                                                FrontendSammelrechnungen = @FrontendSammelrechnungen, 
                                                KundenLesen = @KundenLesen, 
                                                KundenSchreiben = @KundenSchreiben, 
                                                KassenbuchLesen = @KassenbuchLesen, 
                                                KassenbuchSchreiben = @KassenbuchSchreiben, 
                                                KassenbuchLöschen = @KassenbuchLöschen, 
                                                KassenbuchExport = @KassenbuchExport, 
                                                RechnungenLesen = @RechnungenLesen, 
                                                RechnungenLöschen = @RechnungenLöschen, 
                                                RechnungenExport = @RechnungenExport, 
                                                ProdukteLesen = @ProdukteLesen, 
                                                ProdukteSchreiben = @ProdukteSchreiben, 
                                                ProdukteLöschen = @ProdukteLöschen, 
                                                ProdukteAdditivpreise = @ProdukteAdditivpreise, 
                                                ProdukteSortierung = @ProdukteSortierung, 
                                                ProduktkategorienLesen = @ProduktkategorienLesen, 
                                                ProduktkategorienSchreiben = @ProduktkategorienSchreiben, 
                                                ProduktkategorienLöschen = @ProduktkategorienLöschen, 
                                                RabattsätzeLesen = @RabattsätzeLesen, 
                                                RabattsätzeSchreiben = @RabattsätzeSchreiben, 
                                                RabattsätzeLöschen = @RabattsätzeLöschen, 
                                                BetonsortenLesen = @BetonsortenLesen, 
                                                BetonsortenSchreiben = @BetonsortenSchreiben, 
                                                BetonsortenLöschen = @BetonsortenLöschen, 
                                                KomponentenLesen = @KomponentenLesen, 
                                                KomponentenSchreiben = @KomponentenSchreiben, 
                                                KomponentenLöschen = @KomponentenLöschen, 
                                                AnlagenkonfigurationLesen = @AnlagenkonfigurationLesen, 
                                                AnlagenkonfigurationSchreiben = @AnlagenkonfigurationSchreiben, 
                                                BenutzerLesen = @BenutzerLesen, 
                                                BenutzerSchreiben = @BenutzerSchreiben, 
                                                BenutzerLöschen = @BenutzerLöschen, 
                                                BenutzergruppenLesen = @BenutzergruppenLesen, 
                                                BenutzergruppenSchreiben = @BenutzergruppenSchreiben, 
                                                BenutzergruppenLöschen = @BenutzergruppenLöschen, 
                                                FeiertageLesen = @FeiertageLesen, 
                                                FeiertageSchreiben = @FeiertageSchreiben, 
                                                FeiertageLöschen = @FeiertageLöschen, 
                                                GebührenLesen = @GebührenLesen, 
                                                GebührenSchreiben = @GebührenSchreiben, 
                                                GebührenLöschen = @GebührenLöschen, 
                                                BarzahlungsartenLesen = @BarzahlungsartenLesen, 
                                                BarzahlungsartenSchreiben = @BarzahlungsartenSchreiben, 
                                                BarzahlungsartenLöschen = @BarzahlungsartenLöschen, 
                                                UnternehmenLesen = @UnternehmenLesen, 
                                                UnternehmenSchreiben = @UnternehmenSchreiben, 
                                                SynchronisationLesen = @SynchronisationLesen, 
                                                SynchronisationSchreiben = @SynchronisationSchreiben, 
                                                NummerierungLesen = @NummerierungLesen, 
                                                NummerierungSchreiben = @NummerierungSchreiben, 
                                                KioskmodusLesen = @KioskmodusLesen, 
                                                ExportLesen = @ExportLesen, 
                                                ExportSchreiben = @ExportSchreiben, 
                                                AnlageLesen = @AnlageLesen, 
                                                AnlageSchreiben = @AnlageSchreiben, 
                                                ZvtLesen = @ZvtLesen, 
                                                ZvtSchreiben = @ZvtSchreiben, 
                                                RfidLesen = @RfidLesen, 
                                                RfidSchreiben = @RfidSchreiben, 
                                                DruckeinstellungenLesen = @DruckeinstellungenLesen, 
                                                DruckeinstellungenSchreiben = @DruckeinstellungenSchreiben, 
                                                ExperteneinstellungenLesen = @ExperteneinstellungenLesen, 
                                                ExperteneinstellungenSchreiben = @ExperteneinstellungenSchreiben,
                                                LogsLesen = @LogsLesen, 
                                                LogsSchreiben = @LogsSchreiben, 
                                                LogsLöschen = @LogsLöschen, 
                                                ECBelegeLesen = @ECBelegeLesen,
                                BackupsLesen = @BackupsLesen, 
                                BackupsSchreiben = @BackupsSchreiben, 
                                BackupsLöschen = @BackupsLöschen, 
                                BackupsWiederherstellen = @BackupsWiederherstellen,
                                AnlagenStatusLesen = @AnlagenStatusLesen,
                                StatistikLesen = @StatistikLesen,
                                MischprotokollLesen = @MischprotokollLesen,
                                FehlerprotokollLesen = @FehlerprotokollLesen,
                                KommunikationseinstellungenLesen = @KommunikationseinstellungenLesen,
                                KommunikationseinstellungenSchreiben = @KommunikationseinstellungenSchreiben,
                                                tstamp = @tstamp, 
                                                `crdate`=@crdate, 
                                                guid = @guid"
                                    : @"UPDATE `" + TableName + @"` SET 
                                                name = @name,
                                                canEinstellungen = @canEinstellungen, 
                                                canKunden = @canKunden, 
                                                canKasse = @canKasse, 
                                                canProdukte = @canProdukte,
                                                FrontendAdministration = @FrontendAdministration, 
                                                FrontendKasse = @FrontendKasse, 
                                                FrontendKioskbelege = @FrontendKioskbelege, 
                                                FrontendSammelrechnungen = @FrontendSammelrechnungen, 
                                                KundenLesen = @KundenLesen, 
                                                KundenSchreiben = @KundenSchreiben, 
                                                KassenbuchLesen = @KassenbuchLesen, 
                                                KassenbuchSchreiben = @KassenbuchSchreiben, 
                                                KassenbuchLöschen = @KassenbuchLöschen, 
                                                KassenbuchExport = @KassenbuchExport, 
                                                RechnungenLesen = @RechnungenLesen, 
                                                RechnungenLöschen = @RechnungenLöschen, 
                                                RechnungenExport = @RechnungenExport, 
                                                ProdukteLesen = @ProdukteLesen, 
                                                ProdukteSchreiben = @ProdukteSchreiben, 
                                                ProdukteLöschen = @ProdukteLöschen, 
                                                ProdukteAdditivpreise = @ProdukteAdditivpreise, 
                                                ProdukteSortierung = @ProdukteSortierung, 
                                                ProduktkategorienLesen = @ProduktkategorienLesen, 
                                                ProduktkategorienSchreiben = @ProduktkategorienSchreiben, 
                                                ProduktkategorienLöschen = @ProduktkategorienLöschen, 
                                                RabattsätzeLesen = @RabattsätzeLesen, 
                                                RabattsätzeSchreiben = @RabattsätzeSchreiben, 
                                                RabattsätzeLöschen = @RabattsätzeLöschen, 
                                                BetonsortenLesen = @BetonsortenLesen, 
                                                BetonsortenSchreiben = @BetonsortenSchreiben, 
                                                BetonsortenLöschen = @BetonsortenLöschen, 
                                                KomponentenLesen = @KomponentenLesen, 
                                                KomponentenSchreiben = @KomponentenSchreiben, 
                                                KomponentenLöschen = @KomponentenLöschen, 
                                                AnlagenkonfigurationLesen = @AnlagenkonfigurationLesen, 
                                                AnlagenkonfigurationSchreiben = @AnlagenkonfigurationSchreiben, 
                                                BenutzerLesen = @BenutzerLesen, 
                                                BenutzerSchreiben = @BenutzerSchreiben, 
                                                BenutzerLöschen = @BenutzerLöschen, 
                                                BenutzergruppenLesen = @BenutzergruppenLesen, 
                                                BenutzergruppenSchreiben = @BenutzergruppenSchreiben, 
                                                BenutzergruppenLöschen = @BenutzergruppenLöschen, 
                                                FeiertageLesen = @FeiertageLesen, 
                                                FeiertageSchreiben = @FeiertageSchreiben, 
                                                FeiertageLöschen = @FeiertageLöschen, 
                                                GebührenLesen = @GebührenLesen, 
                                                GebührenSchreiben = @GebührenSchreiben, 
                                                GebührenLöschen = @GebührenLöschen, 
                                                BarzahlungsartenLesen = @BarzahlungsartenLesen, 
                                                BarzahlungsartenSchreiben = @BarzahlungsartenSchreiben, 
                                                BarzahlungsartenLöschen = @BarzahlungsartenLöschen, 
                                                UnternehmenLesen = @UnternehmenLesen, 
                                                UnternehmenSchreiben = @UnternehmenSchreiben, 
                                                SynchronisationLesen = @SynchronisationLesen, 
                                                SynchronisationSchreiben = @SynchronisationSchreiben, 
                                                NummerierungLesen = @NummerierungLesen, 
                                                NummerierungSchreiben = @NummerierungSchreiben, 
                                                KioskmodusLesen = @KioskmodusLesen, 
                                                ExportLesen = @ExportLesen, 
                                                ExportSchreiben = @ExportSchreiben, 
                                                AnlageLesen = @AnlageLesen, 
                                                AnlageSchreiben = @AnlageSchreiben, 
                                                ZvtLesen = @ZvtLesen, 
                                                ZvtSchreiben = @ZvtSchreiben, 
                                                RfidLesen = @RfidLesen, 
                                                RfidSchreiben = @RfidSchreiben, 
                                                DruckeinstellungenLesen = @DruckeinstellungenLesen, 
                                                DruckeinstellungenSchreiben = @DruckeinstellungenSchreiben, 
                                                ExperteneinstellungenLesen = @ExperteneinstellungenLesen, 
                                                ExperteneinstellungenSchreiben = @ExperteneinstellungenSchreiben,
                                                LogsLesen = @LogsLesen, 
                                                LogsSchreiben = @LogsSchreiben, 
                                                LogsLöschen = @LogsLöschen, 
                                                ECBelegeLesen = @ECBelegeLesen,
                                BackupsLesen = @BackupsLesen, 
                                BackupsSchreiben = @BackupsSchreiben, 
                                BackupsLöschen = @BackupsLöschen, 
                                BackupsWiederherstellen = @BackupsWiederherstellen,
                                AnlagenStatusLesen = @AnlagenStatusLesen,
                                StatistikLesen = @StatistikLesen,
                                MischprotokollLesen = @MischprotokollLesen,
                                FehlerprotokollLesen = @FehlerprotokollLesen,
                                KommunikationseinstellungenLesen = @KommunikationseinstellungenLesen,
                                KommunikationseinstellungenSchreiben = @KommunikationseinstellungenSchreiben,
                                                tstamp = @tstamp, 
                                                `crdate`=@crdate 
                                             WHERE 
                                                guid = @guid", remote))
                                    {
                                        // Progress continues from the count reached in the first
                                        // direction, so x ends at y when every requested row came
                                        // back.
                                        x++;
                                        Global.ProgressForm.ProgressCallback("Benutzergruppen sync", y, x, false);
                                        command2.Parameters.AddWithValue("@guid", bin);
                                        command2.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                                        // Copying tstamp unchanged to remote makes both sides
                                        // equal for this row, so the next run skips it.
                                        command2.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                                        command2.Parameters.AddWithValue("@name", result.GetString("name"));
                                        command2.Parameters.AddWithValue("@canEinstellungen", result.GetUInt16("canEinstellungen"));
                                        command2.Parameters.AddWithValue("@canKunden", result.GetUInt16("canKunden"));
                                        command2.Parameters.AddWithValue("@canKasse", result.GetUInt16("canKasse"));
                                        command2.Parameters.AddWithValue("@canProdukte", result.GetUInt16("canProdukte"));
                                        command2.Parameters.AddWithValue("@FrontendAdministration", result.GetUInt16("FrontendAdministration"));
                                        command2.Parameters.AddWithValue("@FrontendKasse", result.GetUInt16("FrontendKasse"));
                                        command2.Parameters.AddWithValue("@FrontendKioskbelege", result.GetUInt16("FrontendKioskbelege"));
                                        command2.Parameters.AddWithValue("@FrontendSammelrechnungen", result.GetUInt16("FrontendSammelrechnungen"));
                                        command2.Parameters.AddWithValue("@KundenLesen", result.GetUInt16("KundenLesen"));
                                        command2.Parameters.AddWithValue("@KundenSchreiben", result.GetUInt16("KundenSchreiben"));
                                        command2.Parameters.AddWithValue("@KassenbuchLesen", result.GetUInt16("KassenbuchLesen"));
                                        command2.Parameters.AddWithValue("@KassenbuchSchreiben", result.GetUInt16("KassenbuchSchreiben"));
                                        command2.Parameters.AddWithValue("@KassenbuchLöschen", result.GetUInt16("KassenbuchLöschen"));
                                        command2.Parameters.AddWithValue("@KassenbuchExport", result.GetUInt16("KassenbuchExport"));
                                        command2.Parameters.AddWithValue("@RechnungenLesen", result.GetUInt16("RechnungenLesen"));
                                        command2.Parameters.AddWithValue("@RechnungenLöschen", result.GetUInt16("RechnungenLöschen"));
                                        command2.Parameters.AddWithValue("@RechnungenExport", result.GetUInt16("RechnungenExport"));
                                        command2.Parameters.AddWithValue("@ProdukteLesen", result.GetUInt16("ProdukteLesen"));
                                        command2.Parameters.AddWithValue("@ProdukteSchreiben", result.GetUInt16("ProdukteSchreiben"));
                                        command2.Parameters.AddWithValue("@ProdukteLöschen", result.GetUInt16("ProdukteLöschen"));
                                        command2.Parameters.AddWithValue("@ProdukteAdditivpreise", result.GetUInt16("ProdukteAdditivpreise"));
                                        command2.Parameters.AddWithValue("@ProdukteSortierung", result.GetUInt16("ProdukteSortierung"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienLesen", result.GetUInt16("ProduktkategorienLesen"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienSchreiben", result.GetUInt16("ProduktkategorienSchreiben"));
                                        command2.Parameters.AddWithValue("@ProduktkategorienLöschen", result.GetUInt16("ProduktkategorienLöschen"));
                                        command2.Parameters.AddWithValue("@RabattsätzeLesen", result.GetUInt16("RabattsätzeLesen"));
                                        command2.Parameters.AddWithValue("@RabattsätzeSchreiben", result.GetUInt16("RabattsätzeSchreiben"));
                                        command2.Parameters.AddWithValue("@RabattsätzeLöschen", result.GetUInt16("RabattsätzeLöschen"));
                                        command2.Parameters.AddWithValue("@BetonsortenLesen", result.GetUInt16("BetonsortenLesen"));
                                        command2.Parameters.AddWithValue("@BetonsortenSchreiben", result.GetUInt16("BetonsortenSchreiben"));
                                        command2.Parameters.AddWithValue("@BetonsortenLöschen", result.GetUInt16("BetonsortenLöschen"));
                                        command2.Parameters.AddWithValue("@KomponentenLesen", result.GetUInt16("KomponentenLesen"));
                                        command2.Parameters.AddWithValue("@KomponentenSchreiben", result.GetUInt16("KomponentenSchreiben"));
                                        command2.Parameters.AddWithValue("@KomponentenLöschen", result.GetUInt16("KomponentenLöschen"));
                                        command2.Parameters.AddWithValue("@AnlagenkonfigurationLesen", result.GetUInt16("AnlagenkonfigurationLesen"));
                                        command2.Parameters.AddWithValue("@AnlagenkonfigurationSchreiben", result.GetUInt16("AnlagenkonfigurationSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzerLesen", result.GetUInt16("BenutzerLesen"));
                                        command2.Parameters.AddWithValue("@BenutzerSchreiben", result.GetUInt16("BenutzerSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzerLöschen", result.GetUInt16("BenutzerLöschen"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenLesen", result.GetUInt16("BenutzergruppenLesen"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenSchreiben", result.GetUInt16("BenutzergruppenSchreiben"));
                                        command2.Parameters.AddWithValue("@BenutzergruppenLöschen", result.GetUInt16("BenutzergruppenLöschen"));
                                        command2.Parameters.AddWithValue("@FeiertageLesen", result.GetUInt16("FeiertageLesen"));
                                        command2.Parameters.AddWithValue("@FeiertageSchreiben", result.GetUInt16("FeiertageSchreiben"));
                                        command2.Parameters.AddWithValue("@FeiertageLöschen", result.GetUInt16("FeiertageLöschen"));
                                        command2.Parameters.AddWithValue("@GebührenLesen", result.GetUInt16("GebührenLesen"));
                                        command2.Parameters.AddWithValue("@GebührenSchreiben", result.GetUInt16("GebührenSchreiben"));
                                        command2.Parameters.AddWithValue("@GebührenLöschen", result.GetUInt16("GebührenLöschen"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenLesen", result.GetUInt16("BarzahlungsartenLesen"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenSchreiben", result.GetUInt16("BarzahlungsartenSchreiben"));
                                        command2.Parameters.AddWithValue("@BarzahlungsartenLöschen", result.GetUInt16("BarzahlungsartenLöschen"));
                                        command2.Parameters.AddWithValue("@UnternehmenLesen", result.GetUInt16("UnternehmenLesen"));
                                        command2.Parameters.AddWithValue("@UnternehmenSchreiben", result.GetUInt16("UnternehmenSchreiben"));
                                        command2.Parameters.AddWithValue("@SynchronisationLesen", result.GetUInt16("SynchronisationLesen"));
                                        command2.Parameters.AddWithValue("@SynchronisationSchreiben", result.GetUInt16("SynchronisationSchreiben"));
                                        command2.Parameters.AddWithValue("@NummerierungLesen", result.GetUInt16("NummerierungLesen"));
                                        command2.Parameters.AddWithValue("@NummerierungSchreiben", result.GetUInt16("NummerierungSchreiben"));
                                        command2.Parameters.AddWithValue("@KioskmodusLesen", result.GetUInt16("KioskmodusLesen"));
                                        command2.Parameters.AddWithValue("@ExportLesen", result.GetUInt16("ExportLesen"));
                                        command2.Parameters.AddWithValue("@ExportSchreiben", result.GetUInt16("ExportSchreiben"));
                                        command2.Parameters.AddWithValue("@AnlageLesen", result.GetUInt16("AnlageLesen"));
                                        command2.Parameters.AddWithValue("@AnlageSchreiben", result.GetUInt16("AnlageSchreiben"));
                                        command2.Parameters.AddWithValue("@ZvtLesen", result.GetUInt16("ZvtLesen"));
                                        command2.Parameters.AddWithValue("@ZvtSchreiben", result.GetUInt16("ZvtSchreiben"));
                                        command2.Parameters.AddWithValue("@RfidLesen", result.GetUInt16("RfidLesen"));
                                        command2.Parameters.AddWithValue("@RfidSchreiben", result.GetUInt16("RfidSchreiben"));
                                        command2.Parameters.AddWithValue("@DruckeinstellungenLesen", result.GetUInt16("DruckeinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@DruckeinstellungenSchreiben", result.GetUInt16("DruckeinstellungenSchreiben"));
                                        command2.Parameters.AddWithValue("@ExperteneinstellungenLesen", result.GetUInt16("ExperteneinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@ExperteneinstellungenSchreiben", result.GetUInt16("ExperteneinstellungenSchreiben"));
                                        command2.Parameters.AddWithValue("@LogsLesen", result.GetUInt16("LogsLesen"));
                                        command2.Parameters.AddWithValue("@LogsSchreiben", result.GetUInt16("LogsSchreiben"));
                                        command2.Parameters.AddWithValue("@LogsLöschen", result.GetUInt16("LogsLöschen"));
                                        command2.Parameters.AddWithValue("@ECBelegeLesen", result.GetUInt16("ECBelegeLesen"));
                                        command2.Parameters.AddWithValue("@BackupsLesen", result.GetUInt16("BackupsLesen"));
                                        command2.Parameters.AddWithValue("@BackupsSchreiben", result.GetUInt16("BackupsSchreiben"));
                                        command2.Parameters.AddWithValue("@BackupsLöschen", result.GetUInt16("BackupsLöschen"));
                                        command2.Parameters.AddWithValue("@BackupsWiederherstellen", result.GetUInt16("BackupsWiederherstellen"));
                                        command2.Parameters.AddWithValue("@AnlagenStatusLesen", result.GetUInt16("AnlagenStatusLesen"));
                                        command2.Parameters.AddWithValue("@StatistikLesen", result.GetUInt16("StatistikLesen"));
                                        command2.Parameters.AddWithValue("@MischprotokollLesen", result.GetUInt16("MischprotokollLesen"));
                                        command2.Parameters.AddWithValue("@FehlerprotokollLesen", result.GetUInt16("FehlerprotokollLesen"));
                                        command2.Parameters.AddWithValue("@KommunikationseinstellungenLesen", result.GetUInt16("KommunikationseinstellungenLesen"));
                                        command2.Parameters.AddWithValue("@KommunikationseinstellungenSchreiben", result.GetUInt16("KommunikationseinstellungenSchreiben"));
                                        Manager.DatabaseQuery(null, command2);
                                        command2.Prepare();
                                        // Nothing is written back to Cache here, because only the
                                        // remote table changed.
                                        command2.ExecuteNonQuery();
                                    }
                                }
                                result.Close();
                            }
                        }
                    }
                }
                // Reached only when every step above ran without an exception. Other code can read
                // the outcome from Global.SyncResult.
                Global.SyncResult.Benutzergruppe = true;
                Global.SyncResult.BenutzergruppeMessage = "";
            }
            catch (Exception e)
            {
                // Any error in either direction ends the run here; rows already copied stay
                // copied. The message is stored for Global.SyncResult and also logged as a
                // warning.
                Global.SyncResult.Benutzergruppe = false;
                Global.SyncResult.BenutzergruppeMessage = e.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.Benutzergruppe:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
            }
            // Clears both flags after success or failure, so the next call can run.
            Manager.Syncing = Syncing = false;
        }
        #endregion

        #region Statische Hilfsfunktionen
        /// <summary>
        /// Erstellt eine neue GUID für diese Tabelle.
        /// </summary>
        /// <returns>GUID</returns>
        public static Guid FreeGuid
        {
            // Draws random guids until one is not found in the local table. A single round is the
            // normal case, as a collision with an existing guid is extremely unlikely.
            get {
                using (MySqlConnection connection = Manager.NewConnection)
                {
                    while (true)
                    {
                        Guid guid = Guid.NewGuid();
                        // Checks only the local groups table. Nothing reserves the guid between
                        // this check and the INSERT in Create.
                        using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `guid` = @guid", connection))
                        {
                            command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            // MySQL returns COUNT(*) as a 64-bit integer, so the boxed result is
                            // unboxed as long before comparing with 0.
                            if ((long)command.ExecuteScalar() == 0L)
                            {
                                return guid;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Neuen Datensatz erstellen
        /// <summary>
        /// Erstellt einen neuen Datensatz.
        /// </summary>
        /// <param name="Name">Name.</param>
        /// <returns>Record</returns>
        public static Benutzergruppe Create(string Name)
        {
            // The guid is picked once, before the loop, so every retry inserts under the same
            // guid.
            Guid guid = FreeGuid;
            bool success = false;
            bool aborted = false;
            do
            {
                try
                {
                    using (MySqlConnection connection = Manager.NewConnection)
                    {
                        if (connection != null)
                        {
                            // Sets only name, guid, crdate and the four can columns. Every other
                            // flag column gets whatever the table supplies when a row is inserted
                            // without it.
                            using (MySqlCommand command = new MySqlCommand(@"INSERT INTO `groups` SET `name` = @name, `canEinstellungen` = @canEinstellungen, `canKunden` = @canKunden, `canKasse` = @canKasse, `canProdukte` = @canProdukte, `guid` = @guid, `crdate` = NOW()", connection))
                            {
                                command.Parameters.AddWithValue("@guid", guid.ToByteArray());
                                // The four can flags start as 0, so a new group loads with
                                // CanEinstellungen, CanKunden, CanKasse and CanProdukte all false.
                                command.Parameters.AddWithValue("@canEinstellungen", 0);
                                command.Parameters.AddWithValue("@canKunden", 0);
                                command.Parameters.AddWithValue("@canKasse", 0);
                                command.Parameters.AddWithValue("@name", Name);
                                command.Parameters.AddWithValue("@canProdukte", 0);
                                command.Prepare();
                                Manager.DatabaseQuery(null, command);
                                command.ExecuteNonQuery();
                                // Set only after the INSERT has run, which ends the retry loop.
                                success = true;
                            }
                        }
                        else
                        {
                            // A missing connection is turned into an exception, so it reaches the
                            // same retry dialog as a failed INSERT.
                            throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                        }
                        Manager.Release(connection);
                    }
                }
                catch
                {
                    // Asks the user whether to retry, owned by Global.CurrentForm when one is set.
                    // Retry runs the loop again with the same guid; Cancel sets aborted and ends
                    // it.
                    aborted = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Gruppe.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Gruppe.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
                }
            } while (!success && !aborted);

            // After a cancel the result is null. Otherwise NachId reads the new row, which is not
            // cached yet, so ParseFromResult builds and caches the instance. If that read fails,
            // the result is also null.
            return aborted ? null : NachId(guid);
        }
        #endregion
        #endregion
    }
}
