/*
 * Loads, edits, saves, deletes and creates rows of a MySQL table of SMS recipients. Each row holds
 * a name, a number stored in column sms, and 37 on/off flags. NachId and Alle open a connection
 * from Manager, run a SELECT and turn each row into an object through ParseFromResult, which
 * switches change tracking on only after every field is filled. After that, property setters mark
 * the object as changed. Save writes all columns back with one UPDATE keyed by OriginalId, Reload
 * overwrites the fields from a fresh read, and Delete removes the row and then disposes the
 * object. Create inserts a row from its arguments and keeps asking the user to retry until the
 * insert succeeds or is cancelled.
 */
using System;
using System.Windows.Forms;
using MySqlConnector;
using Valnezo.LocalDatabase;

namespace Valnezo.RemoteDatabase.Tables
{
	/// <summary>
	/// Inherits TrackChanges, ChangesMade, Id, OriginalId and Timestamp from its base type, since
	/// none of them is declared here. The setters in this class use the first two: a property
	/// assignment marks ChangesMade only while TrackChanges is on.
	/// </summary>
	public class MachineMessagesSmsRecipients : DatabaseTable, IDisposable, IRecord
	{
        /// <summary>
        /// The SQL strings in this class spell the table name out literally instead of using this
        /// constant, so renaming the table means changing those strings as well as this value.
        /// </summary>
        public const string TableName = "machine_messages_sms_recipients";
        /// <summary>
        /// Backing field of Name, read from and written to column name. ParseFromResult sets it to
        /// an empty string when that column cannot be read.
        /// </summary>
        private string name;
        /// <summary>
        /// Backing field of Number. It maps to column sms, not to a column called number, in
        /// ParseFromResult, Save and Create alike.
        /// </summary>
        private string number;
        /// <summary>
        /// Each of the 37 flag fields from here on maps to the column with the same name minus the
        /// leading underscore. Save and Create write it as integer 1 or 0, and ParseFromResult
        /// reads it back as true for any value above zero.
        /// </summary>
        private bool _zuschlag1_min;
        private bool _zuschlag2_min;
        private bool _zuschlag3_min;
        private bool _zuschlag4_min;
        /// <summary>
        /// The four silo flags come as min/max pairs per silo, while the four zuschlag flags above
        /// have only a min variant.
        /// </summary>
        private bool _silo1_min;
        private bool _silo1_max;
        private bool _silo2_min;
        private bool _silo2_max;
        /// <summary>
        /// From this field through _wartung_faellig, the flags form the group that Create's
        /// parameter list labels Störungsmeldungen.
        /// </summary>
        private bool _not_aus;
        private bool _phasenwaechter;
        private bool _dosierzeit;
        private bool _laufzeitfehler_verschluss;
        private bool _fehler_sd_karte;
        private bool _schalter_handmischer;
        private bool _schalter_hand_silo1;
        private bool _schalter_hand_silo2;
        private bool _wartung_faellig;
        /// <summary>
        /// From here to the end, the motorschutz and timeout flags form the group that Create's
        /// parameter list labels Fehlermeldungen.
        /// </summary>
        private bool _motorschutz_mischer;
        private bool _motorschutz_verschluss;
        private bool _motorschutz_entleerband;
        private bool _motorschutz_wasser;
        private bool _motorschutz_zuschlag1;
        private bool _motorschutz_zuschlag2;
        private bool _motorschutz_zuschlag3;
        private bool _motorschutz_zuschlag4;
        private bool _motorschutz_schnecke1;
        private bool _motorschutz_ruettler1;
        private bool _motorschutz_schnecke2;
        private bool _motorschutz_ruettler2;
        private bool _motorschutz_additiv1;
        private bool _motorschutz_additiv2;
        private bool _motorschutz_additiv3;
        private bool _motorschutz_additiv4;
        private bool _timeout_dosierung;
        private bool _timeout_verschluss;
        private bool _timeout_auslauf;
        private bool _timeout_sdcard;

        
		#region Dispose stuff

		/// <summary>
		/// Guards Dispose(bool) so its clearing runs once. Any later call, whether from Delete,
		/// user code or the finalizer, then does nothing.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Protected, so instances come from ParseFromResult inside this class or from subclasses.
		/// Tracking starts off so that the many property assignments made while parsing do not
		/// count as edits. ParseFromResult turns tracking on only after the last column is read.
		/// </summary>
		protected MachineMessagesSmsRecipients()
		{
			TrackChanges = false;
		}

		/// <summary>
		/// The finalizer calls Dispose(false). Because the clearing of key and tracking fields sits
		/// outside the disposing check, it runs on this path too, unless Dispose() already ran and
		/// suppressed finalization.
		/// </summary>
		~MachineMessagesSmsRecipients()
		{
			Dispose(false);
		}

		/// <summary>
		/// Runs the clearing with disposing true, then suppresses finalization so the same work is
		/// not repeated later. Delete calls this right after a successful DELETE.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clears the key, number, timestamp and tracking state. Name and the flag fields keep
		/// their values, so a disposed object can still be read but no longer knows which row it
		/// came from.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// Nothing managed is owned by this class, so this branch is empty and both paths
				// do the same work.
				if (disposing)
				{
					// Managed Objects
				}

				// Unmanaged Objects / Properties
				OriginalId = null;
				Id = null;
				// With TrackChanges still on, this assignment goes through the Number setter and
				// raises ChangesMade. The reset of ChangesMade further down clears it again, so
				// the two resets must stay after the property assignments.
				Number = Number = null;
				Timestamp = null;
				// With tracking off, later setter calls no longer mark changes. Save on a disposed
				// record therefore finds ChangesMade false and sends nothing.
				TrackChanges = false;
				ChangesMade = false;

				// Set last, so the clearing above has finished before further calls are turned
				// away.
				disposed = true;
			}                      
		}
		#endregion

		#region properties
		/// <summary>
		/// Has a private setter and is filled only by ParseFromResult and Reload. It becomes
		/// DateTime.MinValue when column crdate cannot be read. Neither Save nor Create passes it:
		/// Create lets the server fill crdate with NOW().
		/// </summary>
		public DateTime? CreateDate { get; private set; }
		
		/// <summary>
		/// Like every property below, the setter marks ChangesMade whenever tracking is on, even if
		/// the value does not change. For example, setting Name to "A" on a record already named
		/// "A" still makes the next Save send a full UPDATE.
		/// </summary>
		public String Name
		{
            get
            {
                return name;
            }
            set
			{
                name = value;
				if (TrackChanges)
					ChangesMade = true;
			}
		}

        public String Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// First of the four zuschlag min flags. These correspond to the group Create labels
        /// Zuschläge, and each is written to the column of the same name.
        /// </summary>
        public bool zuschlag1_min
        {
            get
            {
                return _zuschlag1_min;
            }
            set
            {
                _zuschlag1_min = value;
                if(TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool zuschlag2_min
        {
            get
            {
                return _zuschlag2_min;
            }
            set
            {
                _zuschlag2_min = value;
                if(TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool zuschlag3_min
        {
            get
            {
                return _zuschlag3_min;
            }
            set
            {
                _zuschlag3_min = value;
                if(TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool zuschlag4_min
        {
            get
            {
                return _zuschlag4_min;
            }
            set
            {
                _zuschlag4_min = value;
                if(TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// First of the four silo flags. They map to columns silo1_min, silo1_max, silo2_min and
        /// silo2_max, in the order of Create's Silos parameters.
        /// </summary>
        public bool silo1_min
        {
            get
            {
                return _silo1_min;
            }
            set
            {
                _silo1_min = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool silo1_max
        {
            get
            {
                return _silo1_max;
            }
            set
            {
                _silo1_max = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool silo2_min
        {
            get
            {
                return _silo2_min;
            }
            set
            {
                _silo2_min = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool silo2_max
        {
            get
            {
                return _silo2_max;
            }
            set
            {
                _silo2_max = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Follows the same pattern as every flag: the backing field changes, and ChangesMade is
        /// set only while TrackChanges is on.
        /// </summary>
        public bool not_aus
        {
            get
            {
                return _not_aus;
            }
            set
            {
                _not_aus = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool phasenwaechter
        {
            get
            {
                return _phasenwaechter;
            }
            set
            {
                _phasenwaechter = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool dosierzeit
        {
            get
            {
                return _dosierzeit;
            }
            set
            {
                _dosierzeit = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool laufzeitfehler_verschluss
        {
            get
            {
                return _laufzeitfehler_verschluss;
            }
            set
            {
                _laufzeitfehler_verschluss = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool fehler_sd_karte
        {
            get
            {
                return _fehler_sd_karte;
            }
            set
            {
                _fehler_sd_karte = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool schalter_handmischer
        {
            get
            {
                return _schalter_handmischer;
            }
            set
            {
                _schalter_handmischer = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool schalter_hand_silo1
        {
            get
            {
                return _schalter_hand_silo1;
            }
            set
            {
                _schalter_hand_silo1 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool schalter_hand_silo2
        {
            get
            {
                return _schalter_hand_silo2;
            }
            set
            {
                _schalter_hand_silo2 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool wartung_faellig
        {
            get
            {
                return _wartung_faellig;
            }
            set
            {
                _wartung_faellig = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// First of the motorschutz flags, covering sixteen columns from motorschutz_mischer to
        /// motorschutz_additiv4, all written by Save in one statement.
        /// </summary>
        public bool motorschutz_mischer
        {
            get
            {
                return _motorschutz_mischer;
            }
            set
            {
                _motorschutz_mischer = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_verschluss
        {
            get
            {
                return _motorschutz_verschluss;
            }
            set
            {
                _motorschutz_verschluss = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_entleerband
        {
            get
            {
                return _motorschutz_entleerband;
            }
            set
            {
                _motorschutz_entleerband = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_wasser
        {
            get
            {
                return _motorschutz_wasser;
            }
            set
            {
                _motorschutz_wasser = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_zuschlag1
        {
            get
            {
                return _motorschutz_zuschlag1;
            }
            set
            {
                _motorschutz_zuschlag1 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_zuschlag2
        {
            get
            {
                return _motorschutz_zuschlag2;
            }
            set
            {
                _motorschutz_zuschlag2 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_zuschlag3
        {
            get
            {
                return _motorschutz_zuschlag3;
            }
            set
            {
                _motorschutz_zuschlag3 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_zuschlag4
        {
            get
            {
                return _motorschutz_zuschlag4;
            }
            set
            {
                _motorschutz_zuschlag4 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_schnecke1
        {
            get
            {
                return _motorschutz_schnecke1;
            }
            set
            {
                _motorschutz_schnecke1 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_ruettler1
        {
            get
            {
                return _motorschutz_ruettler1;
            }
            set
            {
                _motorschutz_ruettler1 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_schnecke2
        {
            get
            {
                return _motorschutz_schnecke2;
            }
            set
            {
                _motorschutz_schnecke2 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_ruettler2
        {
            get
            {
                return _motorschutz_ruettler2;
            }
            set
            {
                _motorschutz_ruettler2 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_additiv1
        {
            get
            {
                return _motorschutz_additiv1;
            }
            set
            {
                _motorschutz_additiv1 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_additiv2
        {
            get
            {
                return _motorschutz_additiv2;
            }
            set
            {
                _motorschutz_additiv2 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool motorschutz_additiv3
        {
            get
            {
                return _motorschutz_additiv3;
            }
            set
            {
                _motorschutz_additiv3 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        public bool motorschutz_additiv4
        {
            get
            {
                return _motorschutz_additiv4;
            }
            set
            {
                _motorschutz_additiv4 = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// First of the four timeout flags that close the list of columns in Save and Create.
        /// </summary>
        public bool timeout_dosierung
        {
            get
            {
                return _timeout_dosierung;
            }
            set
            {
                _timeout_dosierung = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool timeout_verschluss
        {
            get
            {
                return _timeout_verschluss;
            }
            set
            {
                _timeout_verschluss = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }


        public bool timeout_auslauf
        {
            get
            {
                return _timeout_auslauf;
            }
            set
            {
                _timeout_auslauf = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        /// <summary>
        /// Last flag. A new flag needs matching changes here, in ParseFromResult, Save, Reload and
        /// Create, or it will be lost on one of those paths.
        /// </summary>
        public bool timeout_sdcard
        {
            get
            {
                return _timeout_sdcard;
            }
            set
            {
                _timeout_sdcard = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Findet einen Datensatz anhand einer id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static MachineMessagesSmsRecipients NachId(uint id)
		{
			// Stays null unless a row is read and parsed, so null is what callers get when there
			// is no connection, no matching row, or an error.
			MachineMessagesSmsRecipients found = null;
			// The using disposes the connection when the block ends. Manager.Release is called
			// just before that on every path, including when the connection is null.
			using (MySqlConnection myLink = Manager.NewConnection)
			{
				// With no connection, no query runs and the method returns null.
				if (myLink != null)
				{       
					using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `machine_messages_sms_recipients` WHERE id = @id", myLink))
					{
						// The id is bound as a parameter rather than pasted into the SQL text.
						cmd.Parameters.AddWithValue("@id", id);
						// Passes null where Save and Delete pass the record itself, since no
						// instance exists yet when looking up by id.
						Manager.DatabaseQuery(null, cmd);
	                    // Prepare sits outside the try, so an exception thrown here reaches the
	                    // caller instead of being logged like one from ExecuteReader.
	                    cmd.Prepare();

	                    try
	                    {
	                        using (MySqlDataReader result = cmd.ExecuteReader())
	                        {
	                            // The first row is taken at once, and an id matches at most one
	                            // row.
	                            while (result.Read())
	                            {
	                                // ParseFromResult returns null when it cannot build a record,
	                                // for example when the id column cannot be read. In that case
	                                // found stays null even though a row matched.
	                                found = ParseFromResult(result);
	                                break;
	                            }
	                        }
	                    }
	                    catch (Exception e)
	                    {
	                        // The exception is logged as a warning with its message and not
	                        // rethrown, so callers see only the null result.
	                        Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", e.Message);
	                    }
	                }
				}
				// Runs whether or not the query succeeded, since the try/catch above keeps
				// execution errors from leaving this block.
				Manager.Release(myLink);
			}
			// found stays null on no connection, no matching row, or an error.
			return found;
		}

        /// <summary>
        /// gibt alle datensätze zurück
        /// </summary>
        /// <returns></returns>
        public static RecordCollection<MachineMessagesSmsRecipients> Alle()
        {
            // Created before connecting, so callers always get a collection object. It is empty
            // when there is no connection or when the query fails before the first row.
            RecordCollection<MachineMessagesSmsRecipients> all = new RecordCollection<MachineMessagesSmsRecipients>();                      

            using (MySqlConnection myLink = Manager.NewConnection)
            {
                if (myLink != null)
                {
                    // No WHERE and no ORDER BY clause, so every row comes back in the order the
                    // server returns them.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `machine_messages_sms_recipients`", myLink))
                    {
                        // Unlike NachId, this method does not call Prepare before executing.
                        Manager.DatabaseQuery(null, cmd);

                        try
                        {
                            using (MySqlDataReader result = cmd.ExecuteReader())
                            {
                                // If reading fails partway through, the catch below keeps the rows
                                // already added. The caller then gets a partial collection with no
                                // sign that it is incomplete.
                                while (result.Read())
                                {
                                    // The key is read from column id here, separately from the
                                    // read inside ParseFromResult, so each row's id is read twice.
                                    all.Add(result.GetUInt32("id"), ParseFromResult(result));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Logged and swallowed, as in NachId. Manager.Release below still
                            // runs.
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(myLink);
            }

            return all;
        }

        /// <summary>
        /// erstellt einen Datensatz aus der aktuellen Ergebniszeile
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected static MachineMessagesSmsRecipients ParseFromResult(MySqlDataReader result)
        {
            // Each column read below has its own try, so this outer catch handles only what
            // escapes them, in practice the read of column id.
            try
            {
                // The protected constructor leaves TrackChanges off, so the property assignments
                // below do not mark the record as changed.
                MachineMessagesSmsRecipients record = new MachineMessagesSmsRecipients();

                // primary key                
                record.Id = record.OriginalId = result.GetUInt32("id");
                
                // creation date
                try {
                    // A failed crdate read gives DateTime.MinValue rather than null, so every
                    // parsed record has a CreateDate. An unreadable column then looks the same as
                    // a stored minimum date.
                    record.CreateDate = result.GetDateTime("crdate");
                } catch {
                    record.CreateDate = DateTime.MinValue;
                }

                // Name
                try {
                    // If the read throws, for example on a NULL or missing column, the catch
                    // stores an empty string instead. The record is still built with the remaining
                    // columns.
                    record.Name = result.GetString("name");
                } catch {
                    record.Name = "";
                }

                // timestamp
                try {
                    // Unlike CreateDate, an unreadable tstamp leaves Timestamp null, so callers
                    // can tell a missing timestamp apart.
                    record.Timestamp = result.GetDateTime("tstamp");
                } catch {
                    record.Timestamp = null;
                }

                // sms
                try
                {
                    // The number comes from column sms, and an empty string replaces it when the
                    // read throws.
                    record.Number = result.GetString("sms");
                }
                catch
                {
                    record.Number = "";
                }

                // Zuschlag 1 min
                try
                {
                    // A stored 1 gives true, 0 gives false, and any other positive value such as 5
                    // also gives true. A value that GetUInt16 cannot deliver falls to the catch
                    // and becomes false. Every flag below is read the same way.
                    record.zuschlag1_min = result.GetUInt16("zuschlag1_min") > 0;
                }
                catch
                {
                    record.zuschlag1_min = false;
                }

                // Zuschlag 2 min
                try
                {
                    record.zuschlag2_min = result.GetUInt16("zuschlag2_min") > 0;
                }
                catch
                {
                    record.zuschlag2_min = false;
                }

                // Zuschlag 3 min
                try
                {
                    record.zuschlag3_min = result.GetUInt16("zuschlag3_min") > 0;
                }
                catch
                {
                    record.zuschlag3_min = false;
                }

                // Zuschlag 4 min
                try
                {
                    record.zuschlag4_min = result.GetUInt16("zuschlag4_min") > 0;
                }
                catch
                {
                    record.zuschlag4_min = false;
                }

                // Silo 1 min
                try
                {
                    // Each flag has its own try, so one unreadable flag column turns only that
                    // flag false instead of discarding the whole record.
                    record.silo1_min = result.GetUInt16("silo1_min") > 0;
                }
                catch
                {
                    record.silo1_min = false;
                }

                // Silo 1 Max
                try
                {
                    record.silo1_max = result.GetUInt16("silo1_max") > 0;
                }
                catch
                {
                    record.silo1_max = false;
                }

                // Silo 2 min
                try
                {
                    record.silo2_min = result.GetUInt16("silo2_min") > 0;
                }
                catch
                {
                    record.silo2_min = false;
                }

                // Silo 2 max
                try
                {
                    record.silo2_max = result.GetUInt16("silo2_max") > 0;
                }
                catch
                {
                    record.silo2_max = false;
                }

                // not aus
                try
                {
                    // As with the other flags, a read that throws leaves not_aus false, which
                    // cannot be told apart from a stored 0.
                    record.not_aus = result.GetUInt16("not_aus") > 0;
                }
                catch
                {
                    record.not_aus = false;
                }

                // phasenwaechter
                try
                {
                    record.phasenwaechter = result.GetUInt16("phasenwaechter") > 0;
                }
                catch
                {
                    record.phasenwaechter = false;
                }

                // dosierzeit
                try
                {
                    record.dosierzeit = result.GetUInt16("dosierzeit") > 0;
                }
                catch
                {
                    record.dosierzeit = false;
                }

                // laufzeitfehler verschluss
                try
                {
                    record.laufzeitfehler_verschluss = result.GetUInt16("laufzeitfehler_verschluss") > 0;
                }
                catch
                {
                    record.laufzeitfehler_verschluss = false;
                }

                // fehler_sd_karte
                try
                {
                    record.fehler_sd_karte = result.GetUInt16("fehler_sd_karte") > 0;
                }
                catch
                {
                    record.fehler_sd_karte = false;
                }

                // schalter_handmischer
                try
                {
                    record.schalter_handmischer = result.GetUInt16("schalter_handmischer") > 0;
                }
                catch
                {
                    record.schalter_handmischer = false;
                }

                // schalter_hand_silo1
                try
                {
                    record.schalter_hand_silo1 = result.GetUInt16("schalter_hand_silo1") > 0;
                }
                catch
                {
                    record.schalter_hand_silo1 = false;
                }

                // schalter_hand_silo2
                try
                {
                    record.schalter_hand_silo2 = result.GetUInt16("schalter_hand_silo2") > 0;
                }
                catch
                {
                    record.schalter_hand_silo2 = false;
                }

                // wartung_faellig
                try
                {
                    record.wartung_faellig = result.GetUInt16("wartung_faellig") > 0;
                }
                catch
                {
                    record.wartung_faellig = false;
                }

                // motorschutz_mischer
                try
                {
                    // Same read-or-false pattern. From the next block on the per-flag labels stop,
                    // but each block still handles exactly one column.
                    record.motorschutz_mischer = result.GetUInt16("motorschutz_mischer") > 0;
                }
                catch
                {
                    record.motorschutz_mischer = false;
                }

                try
                {
                    record.motorschutz_verschluss = result.GetUInt16("motorschutz_verschluss") > 0;
                }
                catch
                {
                    record.motorschutz_verschluss = false;
                }

                try
                {
                    record.motorschutz_entleerband = result.GetUInt16("motorschutz_entleerband") > 0;
                }
                catch
                {
                    record.motorschutz_entleerband = false;
                }

                try
                {
                    record.motorschutz_wasser = result.GetUInt16("motorschutz_wasser") > 0;
                }
                catch
                {
                    record.motorschutz_wasser = false;
                }

                try
                {
                    record.motorschutz_zuschlag1 = result.GetUInt16("motorschutz_zuschlag1") > 0;
                }
                catch
                {
                    record.motorschutz_zuschlag1 = false;
                }

                try
                {
                    record.motorschutz_zuschlag2 = result.GetUInt16("motorschutz_zuschlag2") > 0;
                }
                catch
                {
                    record.motorschutz_zuschlag2 = false;
                }


                try
                {
                    record.motorschutz_zuschlag3 = result.GetUInt16("motorschutz_zuschlag3") > 0;
                }
                catch
                {
                    record.motorschutz_zuschlag3 = false;
                }


                try
                {
                    record.motorschutz_zuschlag4 = result.GetUInt16("motorschutz_zuschlag4") > 0;
                }
                catch
                {
                    record.motorschutz_zuschlag4 = false;
                }


                try
                {
                    record.motorschutz_schnecke1 = result.GetUInt16("motorschutz_schnecke1") > 0;
                }
                catch
                {
                    record.motorschutz_schnecke1 = false;
                }

                try
                {
                    record.motorschutz_ruettler1 = result.GetUInt16("motorschutz_ruettler1") > 0;
                }
                catch
                {
                    record.motorschutz_ruettler1 = false;
                }

                try
                {
                    record.motorschutz_schnecke2 = result.GetUInt16("motorschutz_schnecke2") > 0;
                }
                catch
                {
                    record.motorschutz_schnecke2 = false;
                }

                try
                {
                    record.motorschutz_ruettler2 = result.GetUInt16("motorschutz_ruettler2") > 0;
                }
                catch
                {
                    record.motorschutz_ruettler2 = false;
                }

                try
                {
                    record.motorschutz_additiv1 = result.GetUInt16("motorschutz_additiv1") > 0;
                }
                catch
                {
                    record.motorschutz_additiv1 = false;
                }

                try
                {
                    record.motorschutz_additiv2 = result.GetUInt16("motorschutz_additiv2") > 0;
                }
                catch
                {
                    record.motorschutz_additiv2 = false;
                }

                try
                {
                    record.motorschutz_additiv3 = result.GetUInt16("motorschutz_additiv3") > 0;
                }
                catch
                {
                    record.motorschutz_additiv3 = false;
                }
                try
                {
                    record.motorschutz_additiv4 = result.GetUInt16("motorschutz_additiv4") > 0;
                }
                catch
                {
                    record.motorschutz_additiv4 = false;
                }

                // The four timeout columns are read last, matching the order in which Save and
                // Create write them.
                try
                {
                    record.timeout_dosierung = result.GetUInt16("timeout_dosierung") > 0;
                }
                catch
                {
                    record.timeout_dosierung = false;
                }

                try
                {
                    record.timeout_verschluss = result.GetUInt16("timeout_verschluss") > 0;
                }
                catch
                {
                    record.timeout_verschluss = false;
                }

                try
                {
                    record.timeout_auslauf = result.GetUInt16("timeout_auslauf") > 0;
                }
                catch
                {
                    record.timeout_auslauf = false;
                }

                try
                {
                    record.timeout_sdcard = result.GetUInt16("timeout_sdcard") > 0;
                }
                catch
                {
                    record.timeout_sdcard = false;
                }

                // Tracking is switched on only after every field is filled, so none of the
                // assignments above counted as edits. Only changes made by callers from now on
                // mark the record for Save.
                record.TrackChanges = true;
                return record;
            }
            catch (Exception e)
            {
                // Reached mainly when the id read fails. The warning is logged and null is
                // returned, which NachId turns into a not-found result.
                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", e.Message);
                return null;
            }
        }

        /// <summary>
        /// speichert die Änderungen
        /// </summary>
        public void Save()
        {
            // Without a prior tracked edit, Save sends nothing. If there is no connection, nothing
            // is sent either and ChangesMade stays true, so a later Save tries again.
            if (ChangesMade)
            {
                using (MySqlConnection myLink = Manager.NewConnection)
                {
                    if (myLink != null)
                    {
                        // Writes every column on each save, not only the edited ones. Column
                        // tstamp is set by the server with NOW(), while id and crdate are left
                        // untouched.
                        using (MySqlCommand cmd = new MySqlCommand("UPDATE `machine_messages_sms_recipients` SET name = @name, sms = @sms, zuschlag1_min = @zuschlag1_min, zuschlag2_min = @zuschlag2_min, zuschlag3_min = @zuschlag3_min, zuschlag4_min = @zuschlag4_min, silo1_min = @silo1_min, silo1_max = @silo1_max, silo2_min = @silo2_min, silo2_max = @silo2_max, not_aus = @not_aus, phasenwaechter = @phasenwaechter, dosierzeit = @dosierzeit, laufzeitfehler_verschluss = @laufzeitfehler_verschluss, fehler_sd_karte = @fehler_sd_karte, schalter_handmischer = @schalter_handmischer, schalter_hand_silo1 = @schalter_hand_silo1, schalter_hand_silo2 = @schalter_hand_silo2, wartung_faellig = @wartung_faellig, motorschutz_mischer = @motorschutz_mischer, motorschutz_verschluss = @motorschutz_verschluss, motorschutz_entleerband = @motorschutz_entleerband, motorschutz_wasser = @motorschutz_wasser, motorschutz_zuschlag1 = @motorschutz_zuschlag1, motorschutz_zuschlag2 = @motorschutz_zuschlag2, motorschutz_zuschlag3 = @motorschutz_zuschlag3, motorschutz_zuschlag4 = @motorschutz_zuschlag4, motorschutz_schnecke1 = @motorschutz_schnecke1, motorschutz_ruettler1 = @motorschutz_ruettler1, motorschutz_schnecke2 = @motorschutz_schnecke2, motorschutz_ruettler2 = @motorschutz_ruettler2, motorschutz_additiv1 = @motorschutz_additiv1, motorschutz_additiv2 = @motorschutz_additiv2, motorschutz_additiv3 = @motorschutz_additiv3, motorschutz_additiv4 = @motorschutz_additiv4, timeout_dosierung = @timeout_dosierung, timeout_verschluss = @timeout_verschluss, timeout_auslauf = @timeout_auslauf, timeout_sdcard = @timeout_sdcard, tstamp = NOW() WHERE id = @oid", myLink))
                        {
                            // Name and number are passed from their backing fields, which hold the
                            // same values the Name and Number getters return.
                            cmd.Parameters.AddWithValue("@name", name);
                            cmd.Parameters.AddWithValue("@sms", number);
                            // Each flag becomes integer 1 or 0, the form ParseFromResult reads
                            // back as above-zero or zero.
                            cmd.Parameters.AddWithValue("@zuschlag1_min", (zuschlag1_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@zuschlag2_min", (zuschlag2_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@zuschlag3_min", (zuschlag3_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@zuschlag4_min", (zuschlag4_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@silo1_min", (silo1_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@silo1_max", (silo1_max) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@silo2_min", (silo2_min) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@silo2_max", (silo2_max) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@not_aus", (not_aus) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@phasenwaechter", (phasenwaechter) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@dosierzeit", (dosierzeit) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@laufzeitfehler_verschluss", (laufzeitfehler_verschluss) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@fehler_sd_karte", (fehler_sd_karte) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@schalter_handmischer", (schalter_handmischer) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@schalter_hand_silo1", (schalter_hand_silo1) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@schalter_hand_silo2", (schalter_hand_silo2) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@wartung_faellig", (wartung_faellig) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_mischer", (motorschutz_mischer) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_verschluss", (motorschutz_verschluss) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_entleerband", (motorschutz_entleerband) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_wasser", (motorschutz_wasser) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_zuschlag1", (motorschutz_zuschlag1) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_zuschlag2", (motorschutz_zuschlag2) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_zuschlag3", (motorschutz_zuschlag3) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_zuschlag4", (motorschutz_zuschlag4) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_schnecke1", (motorschutz_schnecke1) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_ruettler1", (motorschutz_ruettler1) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_schnecke2", (motorschutz_schnecke2) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_ruettler2", (motorschutz_ruettler2) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_additiv1", (motorschutz_additiv1) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_additiv2", (motorschutz_additiv2) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_additiv3", (motorschutz_additiv3) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@motorschutz_additiv4", (motorschutz_additiv4) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@timeout_dosierung", (timeout_dosierung) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@timeout_verschluss", (timeout_verschluss) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@timeout_auslauf", (timeout_auslauf) ? 1 : 0);
                            cmd.Parameters.AddWithValue("@timeout_sdcard", (timeout_sdcard) ? 1 : 0);

                            // The row is chosen by OriginalId, the id it was loaded with. A change
                            // to Id therefore neither moves the update to another row nor gets
                            // written, since id is not in the SET list.
                            cmd.Parameters.AddWithValue("@oid", OriginalId);
                            // Passes the record itself, where the lookups pass null.
                            Manager.DatabaseQuery(this, cmd);
                            // As in NachId, Prepare is outside the try, so an exception from it
                            // reaches the caller.
                            cmd.Prepare();
                            try
                            {
                                // The affected-row count is not checked, so an UPDATE that matches
                                // no row still counts as success and clears ChangesMade.
                                cmd.ExecuteNonQuery();
                                // Cleared only after the statement runs without an exception. On
                                // failure the record stays marked and the next Save retries the
                                // full UPDATE. The local Timestamp keeps its old value until
                                // Reload.
                                ChangesMade = false;
                            }
                            catch (Exception e)
                            {
                                // The exception is logged and not rethrown, so callers learn of a
                                // failed save only through ChangesMade still being true.
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", e.Message);
                            }
                        }
                    }
                    Manager.Release(myLink);
                }
            }
        }

		/// <summary>
		/// löscht den eintrag
		/// </summary>
		public void Delete()
		{
			// With no connection, nothing is deleted and the object is not disposed.
			using (MySqlConnection myLink = Manager.NewConnection)
			{
				if (myLink != null)
				{
					using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `machine_messages_sms_recipients` WHERE id = @oid", myLink))
					{
						// Deletes by OriginalId, the id loaded from the database, not by a
						// possibly changed Id.
						cmd.Parameters.AddWithValue("@oid", OriginalId);
						// The record itself is passed, as in Save.
						Manager.DatabaseQuery(this, cmd);
	                    cmd.Prepare();
	                    try
	                    {
	                        // As in Save, the affected-row count is not checked, so a DELETE that
	                        // matches no row still leads to Dispose.
	                        cmd.ExecuteNonQuery();
	                        // Runs only after the DELETE executed. Dispose clears OriginalId and
	                        // switches tracking off, so later Save and Reload calls on this object
	                        // do nothing.
	                        Dispose();
	                    }
	                    catch (Exception e)
	                    {
	                        // On failure the exception is logged and the object is not disposed,
	                        // so it still holds its OriginalId and a later Delete can try again.
	                        Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
	                    }
					}
				}
				Manager.Release(myLink);
			}
		}

		/// <summary>
		/// lädt den eintrag neu
		/// </summary>
		public void Reload()
		{
			// A record without OriginalId, such as one disposed after Delete, is left untouched.
			if (OriginalId != null)
			{
				// NachId opens its own connection and returns a separate object whose values are
				// copied into this one below.
				MachineMessagesSmsRecipients fresh = NachId(OriginalId.Value);
				// If the row is gone or the read failed, this record keeps its current values,
				// including edits not yet saved, and ChangesMade stays as it was.
				if (fresh != null)
				{
					// Resets Id to the stored id, undoing any local change to Id. OriginalId is
					// not reassigned because it already equals the id that was looked up.
					Id = fresh.Id;
					Timestamp = fresh.Timestamp;
					// CreateDate can be set here because its private setter is accessible inside
					// the class.
					CreateDate = fresh.CreateDate;
					// The fields are written directly rather than through the setters, so none of
					// these copies raises ChangesMade on its own.
					name = fresh.name;
					number = fresh.number;
					_zuschlag1_min = fresh._zuschlag1_min;
					_zuschlag2_min = fresh._zuschlag2_min;
					_zuschlag3_min = fresh._zuschlag3_min;
					_zuschlag4_min = fresh._zuschlag4_min;
					_silo1_min = fresh._silo1_min;
					_silo1_max = fresh._silo1_max;
					_silo2_min = fresh._silo2_min;
					_silo2_max = fresh._silo2_max;
					_not_aus = fresh._not_aus;
					_phasenwaechter = fresh._phasenwaechter;
					_dosierzeit = fresh._dosierzeit;
					_laufzeitfehler_verschluss = fresh._laufzeitfehler_verschluss;
					_fehler_sd_karte = fresh._fehler_sd_karte;
					_schalter_handmischer = fresh._schalter_handmischer;
					_schalter_hand_silo1 = fresh._schalter_hand_silo1;
					_schalter_hand_silo2 = fresh._schalter_hand_silo2;
					_wartung_faellig = fresh._wartung_faellig;
					_motorschutz_mischer = fresh._motorschutz_mischer;
					_motorschutz_verschluss = fresh._motorschutz_verschluss;
					_motorschutz_entleerband = fresh._motorschutz_entleerband;
					_motorschutz_wasser = fresh._motorschutz_wasser;
					_motorschutz_zuschlag1 = fresh._motorschutz_zuschlag1;
					_motorschutz_zuschlag2 = fresh._motorschutz_zuschlag2;
					_motorschutz_zuschlag3 = fresh._motorschutz_zuschlag3;
					_motorschutz_zuschlag4 = fresh._motorschutz_zuschlag4;
					_motorschutz_schnecke1 = fresh._motorschutz_schnecke1;
					_motorschutz_ruettler1 = fresh._motorschutz_ruettler1;
					_motorschutz_schnecke2 = fresh._motorschutz_schnecke2;
					_motorschutz_ruettler2 = fresh._motorschutz_ruettler2;
					_motorschutz_additiv1 = fresh._motorschutz_additiv1;
					_motorschutz_additiv2 = fresh._motorschutz_additiv2;
					_motorschutz_additiv3 = fresh._motorschutz_additiv3;
					_motorschutz_additiv4 = fresh._motorschutz_additiv4;
					_timeout_dosierung = fresh._timeout_dosierung;
					_timeout_verschluss = fresh._timeout_verschluss;
					_timeout_auslauf = fresh._timeout_auslauf;
					_timeout_sdcard = fresh._timeout_sdcard;
					// Reset after all copies, so any edits made before Reload are discarded and
					// the record counts as matching the database.
					ChangesMade = false;
				}
			}
		}

        /// <summary>
        /// Erstellt einen Datensatz
        /// </summary>
        /// <returns></returns>
        public static bool Create(
            string Name,
            string Number,

            // Zuschläge
            bool zuschlag1_min,
            bool zuschlag2_min,
            bool zuschlag3_min,
            bool zuschlag4_min,

            // Silos
            bool silo1_min,
            bool silo1_max,
            bool silo2_min,
            bool silo2_max,

            // Störungsmeldungen
            bool not_aus,
            bool phasenwaechter,
            bool dosierzeit,
            bool laufzeitfehler_verschluss,
            bool fehler_sd_karte,
            bool schalter_handmischer,
            bool schalter_hand_silo1,
            bool schalter_hand_silo2,
            bool wartung_faellig,

            // Fehlermeldungen
            bool motorschutz_mischer,
            bool motorschutz_verschluss,
            bool motorschutz_entleerband,
            bool motorschutz_wasser,
            bool motorschutz_zuschlag1,
            bool motorschutz_zuschlag2,
            bool motorschutz_zuschlag3,
            bool motorschutz_zuschlag4,
            bool motorschutz_schnecke1,
            bool motorschutz_ruettler1,
            bool motorschutz_schnecke2,
            bool motorschutz_ruettler2,
            bool motorschutz_additiv1,
            bool motorschutz_additiv2,
            bool motorschutz_additiv3,
            bool motorschutz_additiv4,
            bool timeout_dosierung,
            bool timeout_verschluss,
            bool timeout_auslauf,
            bool timeout_sdcard
            )
        {
            // Set only after ExecuteNonQuery returns. Together with doAbort below, it ends the
            // retry loop.
            bool insertDone = false;
            // Set only when the user picks Cancel in the error dialog.
            bool doAbort = false;
            // Each pass opens a new connection and rebuilds the command, so a retry repeats the
            // whole insert from scratch.
            do
            {
                try
                {
                    // A failure anywhere inside this block, including the thrown no-connection
                    // error below, lands in the catch and shows the retry dialog.
                    using (MySqlConnection myLink = Manager.NewConnection)
                    {
                        if (myLink != null)
                        {
                            // Uses MySQL's INSERT ... SET form. Column crdate is filled by the
                            // server with NOW(). Neither id nor tstamp is given a value here.
                            using (MySqlCommand cmd = new MySqlCommand("INSERT INTO `machine_messages_sms_recipients` SET `name` = @name, `sms` = @sms, zuschlag1_min = @zuschlag1_min, zuschlag2_min = @zuschlag2_min, zuschlag3_min = @zuschlag3_min, zuschlag4_min = @zuschlag4_min, silo1_min = @silo1_min, silo1_max = @silo1_max, silo2_min = @silo2_min, silo2_max = @silo2_max, not_aus = @not_aus, phasenwaechter = @phasenwaechter, dosierzeit = @dosierzeit, laufzeitfehler_verschluss = @laufzeitfehler_verschluss, fehler_sd_karte = @fehler_sd_karte, schalter_handmischer = @schalter_handmischer, schalter_hand_silo1 = @schalter_hand_silo1, schalter_hand_silo2 = @schalter_hand_silo2, wartung_faellig = @wartung_faellig, motorschutz_mischer = @motorschutz_mischer, motorschutz_verschluss = @motorschutz_verschluss, motorschutz_entleerband = @motorschutz_entleerband, motorschutz_wasser = @motorschutz_wasser, motorschutz_zuschlag1 = @motorschutz_zuschlag1, motorschutz_zuschlag2 = @motorschutz_zuschlag2, motorschutz_zuschlag3 = @motorschutz_zuschlag3, motorschutz_zuschlag4 = @motorschutz_zuschlag4, motorschutz_schnecke1 = @motorschutz_schnecke1, motorschutz_ruettler1 = @motorschutz_ruettler1, motorschutz_schnecke2 = @motorschutz_schnecke2, motorschutz_ruettler2 = @motorschutz_ruettler2, motorschutz_additiv1 = @motorschutz_additiv1, motorschutz_additiv2 = @motorschutz_additiv2, motorschutz_additiv3 = @motorschutz_additiv3, motorschutz_additiv4 = @motorschutz_additiv4, timeout_dosierung = @timeout_dosierung, timeout_verschluss = @timeout_verschluss, timeout_auslauf = @timeout_auslauf, timeout_sdcard = @timeout_sdcard, `crdate` = NOW()", myLink))
                            {
                                // Name and Number here are this static method's arguments, not the
                                // instance properties of the same name.
                                cmd.Parameters.AddWithValue("@name", Name);
                                cmd.Parameters.AddWithValue("@sms", Number);
                                // Flags are converted to 1 or 0 in the same way as in Save, so
                                // rows created here read back through ParseFromResult unchanged.
                                cmd.Parameters.AddWithValue("@zuschlag1_min", (zuschlag1_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@zuschlag2_min", (zuschlag2_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@zuschlag3_min", (zuschlag3_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@zuschlag4_min", (zuschlag4_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@silo1_min", (silo1_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@silo1_max", (silo1_max) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@silo2_min", (silo2_min) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@silo2_max", (silo2_max) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@not_aus", (not_aus) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@phasenwaechter", (phasenwaechter) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@dosierzeit", (dosierzeit) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@laufzeitfehler_verschluss", (laufzeitfehler_verschluss) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@fehler_sd_karte", (fehler_sd_karte) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@schalter_handmischer", (schalter_handmischer) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@schalter_hand_silo1", (schalter_hand_silo1) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@schalter_hand_silo2", (schalter_hand_silo2) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@wartung_faellig", (wartung_faellig) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_mischer", (motorschutz_mischer) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_verschluss", (motorschutz_verschluss) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_entleerband", (motorschutz_entleerband) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_wasser", (motorschutz_wasser) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_zuschlag1", (motorschutz_zuschlag1) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_zuschlag2", (motorschutz_zuschlag2) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_zuschlag3", (motorschutz_zuschlag3) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_zuschlag4", (motorschutz_zuschlag4) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_schnecke1", (motorschutz_schnecke1) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_ruettler1", (motorschutz_ruettler1) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_schnecke2", (motorschutz_schnecke2) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_ruettler2", (motorschutz_ruettler2) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_additiv1", (motorschutz_additiv1) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_additiv2", (motorschutz_additiv2) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_additiv3", (motorschutz_additiv3) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@motorschutz_additiv4", (motorschutz_additiv4) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@timeout_dosierung", (timeout_dosierung) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@timeout_verschluss", (timeout_verschluss) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@timeout_auslauf", (timeout_auslauf) ? 1 : 0);
                                cmd.Parameters.AddWithValue("@timeout_sdcard", (timeout_sdcard) ? 1 : 0);

                                // Unlike the other methods, Prepare runs before DatabaseQuery
                                // here, and both sit inside the try, so their errors also lead to
                                // the retry dialog.
                                cmd.Prepare();
                                // Passes null, since no record instance exists for the row being
                                // inserted.
                                Manager.DatabaseQuery(null, cmd);
                                cmd.ExecuteNonQuery();
                                // The method returns only this success state and does not read
                                // back the new row's id. Callers must load the row again, for
                                // example through Alle, to get an object for it.
                                insertDone = true;
                            }
                        }
                        // Runs before the null check, so Release is called with a null connection
                        // too, as in the other methods.
                        Manager.Release(myLink);
                        // With no connection, nothing was inserted. Throwing sends control to the
                        // catch so the user is offered a retry, instead of the loop ending
                        // silently.
                        if (myLink == null)
                            throw new InvalidOperationException("Keine Verbindung zur Server-Datenbank");
                    }
                }
                catch
                {
                    // Catches every exception type. With no current form, the dialog is shown
                    // without an owner window.
                    if (Global.CurrentForm == null)
                    {
                        // Any answer other than Cancel leaves doAbort false, so the loop repeats.
                        // The dialog is modal and blocks this thread until the user answers.
                        if (MessageBox.Show("Fehler beim anlegen des Empfängers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                            doAbort = true;
                    }
                    else
                    {
                        // With a current form, the same dialog is shown with that form as its
                        // owner window.
                        if (MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Empfängers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                            doAbort = true;
                    }
                }
            }
            while (!insertDone && !doAbort);


            // Reached only after the loop has ended, so doAbort true means the user cancelled and
            // no row was inserted.
            if (doAbort)
                return false;

            // Reached only when insertDone is true, meaning ExecuteNonQuery returned on some
            // attempt. For example, a failed first attempt followed by Retry and a successful
            // second attempt returns true here.
            return true;
		}
		#endregion
	}
}
