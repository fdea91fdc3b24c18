/*
 * Maps rows of the remote MySQL table machine_messages_email_recipients to objects that hold a
 * name, an e-mail address and a set of boolean flags, each stored as an integer column. NachId and
 * Alle take a connection from Manager, run a SELECT and turn each row into an object through
 * ParseFromResult. ParseFromResult fills the object with change tracking off and switches tracking
 * on at the end, so from then on every property setter marks the record as changed. Save writes an
 * UPDATE only when a change was marked, keyed on the id the row was loaded with. Reload re-reads
 * that row, Delete removes it and disposes the object, and the static Create inserts a new row,
 * asking the user whether to retry after each failure.
 */
using Valnezo.LocalDatabase;

namespace Valnezo.RemoteDatabase.Tables
{
	using MySqlConnector;
	using System;
	using System.CodeDom;
	using System.Data.Common;
	using System.Windows.Forms;

	/// <summary>
	/// One object stands for one row. Instances are only built inside this class or a subclass,
	/// because the constructor is protected. Change tracking comes from DatabaseTable and depends
	/// on TrackChanges being false while a row is loaded and true afterwards.
	/// </summary>
	public class MachineMessagesEmailRecipients : DatabaseTable, IDisposable, IRecord
	{		
		/// <summary>
		/// Table name held as a constant, while the SQL strings below spell the table out
		/// literally, so renaming the table means editing both.
		/// </summary>
		public const string TableName = "machine_messages_email_recipients";

		/// <summary>
		/// Backing field for Name. Save and Reload use it directly, bypassing the setter and its
		/// change flag.
		/// </summary>
		private string name;

		private string email;

		/// <summary>
		/// Every underscore-prefixed flag field below has a public property of the same name
		/// without the underscore. Each one is loaded from a column of that name, written back as 1
		/// or 0, and copied directly by Reload so that no change gets marked.
		/// </summary>
		private bool _zuschlag1_min;

		private bool _zuschlag2_min;

		private bool _zuschlag3_min;

		private bool _zuschlag4_min;

		private bool _silo1_min;

		private bool _silo1_max;

		private bool _silo2_min;

		private bool _silo2_max;

		private bool _not_aus;

		private bool _phasenwaechter;

		private bool _dosierzeit;

		private bool _laufzeitfehler_verschluss;

		private bool _fehler_sd_karte;

		private bool _schalter_handmischer;

		private bool _schalter_hand_silo1;

		private bool _schalter_hand_silo2;

		private bool _wartung_faellig;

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

		/// <summary>
		/// Set once Dispose(bool) has run, so a second Dispose call, or the finalizer after an
		/// explicit Dispose, does nothing.
		/// </summary>
		private bool disposed = false;

		
		/// <summary>
		/// Starts with tracking off so that the assignments ParseFromResult makes while filling the
		/// object do not set ChangesMade.
		/// </summary>
		protected MachineMessagesEmailRecipients() : base()
		{
			TrackChanges = false;
		}

		
		/// <summary>
		/// Finalizer path. It passes false, and because Dispose(bool) does the same work either
		/// way, the fields are also cleared when the object is collected.
		/// </summary>
		~MachineMessagesEmailRecipients()
		{
			Dispose(false);
		}

		
		/// <summary>
		/// Clears the record, then suppresses the finalizer so the cleanup does not run a second
		/// time during garbage collection.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		
		/// <summary>
		/// The disposing branch is empty, so both the explicit and the finalizer path just reset
		/// the fields below. Afterwards the object has no ids, so a later Save or Delete no longer
		/// refers to the loaded row.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Verwalteten Status (verwaltete Objekte) bereinigen
				}

				// Nicht verwaltete Ressourcen (nicht verwaltete Objekte) bereinigen und Finalizer unten überschreiben.
				// Große Felder auf NULL setzen.

				OriginalId = Id = null;
				// These go through the property setters, which may set ChangesMade while tracking
				// is still on. That is why ChangesMade is reset below, after these assignments.
				Name = EMail = null;
				Timestamp = null;
				// Turning tracking off and clearing ChangesMade here means that later setter calls
				// mark nothing, and Save returns at once on a disposed record.
				TrackChanges = false;
				ChangesMade = false;

				disposed = true;
			}
		}

		
		/// <summary>
		/// Only this class can set this property. ParseFromResult falls back to DateTime.MinValue
		/// when the crdate column cannot be read, and Reload copies it from the re-read row.
		/// </summary>
		public DateTime? CreateDate { get; private set; }

		
		/// <summary>
		/// Every property below follows this pattern: store the value, then set ChangesMade if
		/// tracking is on. Assigning a value equal to the current one still marks the record as
		/// changed.
		/// </summary>
		public string Name
		{
			get { return name; }
			// Only the ChangesMade flag is raised here. Nothing reaches the database until Save is
			// called.
			set { name = value; if (TrackChanges) ChangesMade = true; }
		}



		public string EMail
		{
			get { return email; }
			set { email = value; if (TrackChanges) ChangesMade = true; }
		}



		/// <summary>
		/// Flag read as true when the column holds a nonzero value. For example, a stored 2 comes
		/// back as true and is written back by Save as 1.
		/// </summary>
		public bool zuschlag1_min
		{
			get { return _zuschlag1_min; }
			set { _zuschlag1_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool zuschlag2_min
		{
			get { return _zuschlag2_min; }
			set { _zuschlag2_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool zuschlag3_min
		{
			get { return _zuschlag3_min; }
			set { _zuschlag3_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool zuschlag4_min
		{
			get { return _zuschlag4_min; }
			set { _zuschlag4_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool silo1_min
		{
			get { return _silo1_min; }
			set { _silo1_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool silo1_max
		{
			get { return _silo1_max; }
			set { _silo1_max = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool silo2_min
		{
			get { return _silo2_min; }
			set { _silo2_min = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool silo2_max
		{
			get { return _silo2_max; }
			set { _silo2_max = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool not_aus
		{
			get { return _not_aus; }
			set { _not_aus = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool phasenwaechter
		{
			get { return _phasenwaechter; }
			set { _phasenwaechter = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool dosierzeit
		{
			get { return _dosierzeit; }
			set { _dosierzeit = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool laufzeitfehler_verschluss
		{
			get { return _laufzeitfehler_verschluss; }
			set { _laufzeitfehler_verschluss = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool fehler_sd_karte
		{
			get { return _fehler_sd_karte; }
			set { _fehler_sd_karte = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool schalter_handmischer
		{
			get { return _schalter_handmischer; }
			set { _schalter_handmischer = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool schalter_hand_silo1
		{
			get { return _schalter_hand_silo1; }
			set { _schalter_hand_silo1 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool schalter_hand_silo2
		{
			get { return _schalter_hand_silo2; }
			set { _schalter_hand_silo2 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool wartung_faellig
		{
			get { return _wartung_faellig; }
			set { _wartung_faellig = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_mischer
		{
			get { return _motorschutz_mischer; }
			set { _motorschutz_mischer = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_verschluss
		{
			get { return _motorschutz_verschluss; }
			set { _motorschutz_verschluss = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_entleerband
		{
			get { return _motorschutz_entleerband; }
			set { _motorschutz_entleerband = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_wasser
		{
			get { return _motorschutz_wasser; }
			set { _motorschutz_wasser = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_zuschlag1
		{
			get { return _motorschutz_zuschlag1; }
			set { _motorschutz_zuschlag1 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_zuschlag2
		{
			get { return _motorschutz_zuschlag2; }
			set { _motorschutz_zuschlag2 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_zuschlag3
		{
			get { return _motorschutz_zuschlag3; }
			set { _motorschutz_zuschlag3 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_zuschlag4
		{
			get { return _motorschutz_zuschlag4; }
			set { _motorschutz_zuschlag4 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_schnecke1
		{
			get { return _motorschutz_schnecke1; }
			set { _motorschutz_schnecke1 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_ruettler1
		{
			get { return _motorschutz_ruettler1; }
			set { _motorschutz_ruettler1 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_schnecke2
		{
			get { return _motorschutz_schnecke2; }
			set { _motorschutz_schnecke2 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_ruettler2
		{
			get { return _motorschutz_ruettler2; }
			set { _motorschutz_ruettler2 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_additiv1
		{
			get { return _motorschutz_additiv1; }
			set { _motorschutz_additiv1 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_additiv2
		{
			get { return _motorschutz_additiv2; }
			set { _motorschutz_additiv2 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_additiv3
		{
			get { return _motorschutz_additiv3; }
			set { _motorschutz_additiv3 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool motorschutz_additiv4
		{
			get { return _motorschutz_additiv4; }
			set { _motorschutz_additiv4 = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool timeout_dosierung
		{
			get { return _timeout_dosierung; }
			set { _timeout_dosierung = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool timeout_verschluss
		{
			get { return _timeout_verschluss; }
			set { _timeout_verschluss = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool timeout_auslauf
		{
			get { return _timeout_auslauf; }
			set { _timeout_auslauf = value; if (TrackChanges) ChangesMade = true; }
		}



		public bool timeout_sdcard
		{
			get { return _timeout_sdcard; }
			set { _timeout_sdcard = value; if (TrackChanges) ChangesMade = true; }
		}



		/// <summary>
		/// Returns the row whose id equals the argument, or null when there is no connection, no
		/// matching row, or a query error. An error is logged as a warning rather than thrown.
		/// </summary>
		public static MachineMessagesEmailRecipients NachId(uint id)
		{
			MachineMessagesEmailRecipients found = null;
			// The using block disposes the connection, and Manager.Release is still called inside
			// it. Both always run once the connection has been obtained.
			using (MySqlConnection conn = Manager.NewConnection)
			{
				// A null connection skips the query entirely, so found stays null and the caller
				// cannot tell this apart from a missing row.
				if (conn != null)
				{
					using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `machine_messages_email_recipients` WHERE id = @id", conn))
					{
						cmd.Parameters.AddWithValue("@id", id);
						// The command is passed to Manager.DatabaseQuery with no record argument
						// before being prepared and executed, the same order Save and Delete use.
						Manager.DatabaseQuery(null, cmd);
#pragma warning disable CA1416 // This call site is reachable on all platforms, but 'MySqlCommand.Prepare()' is unsupported on: 'tvos', 'maccatalyst', 'ios', 'android'
						cmd.Prepare();
#pragma warning restore CA1416
						try
						{
							using (MySqlDataReader result = cmd.ExecuteReader())
							{
								// Takes the first row only, since the filter is on id.
								while (result.Read())
								{
									found = ParseFromResult(result);
									break;
								}
							}
						}
						catch (Exception ex)
						{
							// Errors from executing or reading are logged at WARNING level and
							// swallowed. The method then returns whatever found holds, null if no
							// row had been parsed yet.
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}

			// Callers such as Reload must check for null. ParseFromResult itself can also return
			// null when building the object fails.
			return found;
		}
		
		
		/// <summary>
		/// Loads every row into a RecordCollection keyed by id. On no connection or a query error
		/// the collection is returned empty, or holding the rows read before the error.
		/// </summary>
		public static RecordCollection<MachineMessagesEmailRecipients> Alle()
		{
			RecordCollection<MachineMessagesEmailRecipients> _return = new RecordCollection<MachineMessagesEmailRecipients>();

			using (MySqlConnection conn = Manager.NewConnection)
			{
				if (conn != null)
				{
					using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `machine_messages_email_recipients`", conn))
					{
						Manager.DatabaseQuery(null, cmd);
						try
						{
							using (MySqlDataReader result = cmd.ExecuteReader())
							{
								while (result.Read())
								{
									// The id is read from the row before ParseFromResult runs,
									// because C# evaluates arguments left to right. If that read
									// throws, the loop ends in the catch below and the rows
									// already added are kept.
									_return.Add(result.GetUInt32("id"), ParseFromResult(result));
								}
							}
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}

			// The collection is always returned, never null, even when the connection could not be
			// obtained.
			return _return;
		}
		
		
		/// <summary>
		/// Builds one object from the reader's current row. Each column except id is read inside
		/// its own try block, so a missing or unreadable column gives a default value instead of
		/// failing the whole row.
		/// </summary>
		protected static MachineMessagesEmailRecipients ParseFromResult(MySqlDataReader result)
		{
			try
			{
				// The protected constructor leaves TrackChanges false, so the assignments below do
				// not set ChangesMade.
				MachineMessagesEmailRecipients item = new MachineMessagesEmailRecipients();

				// Both Id and OriginalId get the stored id. Save and Delete address the row
				// through OriginalId, so later changes to Id do not redirect them.
				item.Id = item.OriginalId = result.GetUInt32("id");
				// When crdate cannot be read, CreateDate becomes DateTime.MinValue rather than
				// null, so a missing date is indistinguishable from that value.
				try { item.CreateDate = result.GetDateTime("crdate"); } catch { item.CreateDate = DateTime.MinValue; }
				// String columns fall back to an empty string when unreadable, so a loaded record
				// has a non-null Name and EMail.
				try { item.Name = result.GetString("name"); } catch { item.Name = ""; }
				// Unlike CreateDate, the timestamp falls back to null when the tstamp column
				// cannot be read.
				try { item.Timestamp = result.GetDateTime("tstamp"); } catch { item.Timestamp = null; }
				try { item.EMail = result.GetString("email"); } catch { item.EMail = ""; }
				// Each flag is read as an unsigned 16-bit value and compared with zero. For
				// example, 0 gives false and 1 gives true. Any read that throws leaves the flag
				// false.
				try { item.zuschlag1_min = result.GetUInt16("zuschlag1_min") > 0; } catch { item.zuschlag1_min = false; }
				try { item.zuschlag2_min = result.GetUInt16("zuschlag2_min") > 0; } catch { item.zuschlag2_min = false; }
				try { item.zuschlag3_min = result.GetUInt16("zuschlag3_min") > 0; } catch { item.zuschlag3_min = false; }
				try { item.zuschlag4_min = result.GetUInt16("zuschlag4_min") > 0; } catch { item.zuschlag4_min = false; }
				try { item.silo1_min = result.GetUInt16("silo1_min") > 0; } catch { item.silo1_min = false; }
				try { item.silo1_max = result.GetUInt16("silo1_max") > 0; } catch { item.silo1_max = false; }
				try { item.silo2_min = result.GetUInt16("silo2_min") > 0; } catch { item.silo2_min = false; }
				try { item.silo2_max = result.GetUInt16("silo2_max") > 0; } catch { item.silo2_max = false; }
				try { item.not_aus = result.GetUInt16("not_aus") > 0; } catch { item.not_aus = false; }
				try { item.phasenwaechter = result.GetUInt16("phasenwaechter") > 0; } catch { item.phasenwaechter = false; }
				try { item.dosierzeit = result.GetUInt16("dosierzeit") > 0; } catch { item.dosierzeit = false; }
				try { item.laufzeitfehler_verschluss = result.GetUInt16("laufzeitfehler_verschluss") > 0; } catch { item.laufzeitfehler_verschluss = false; }
				try { item.fehler_sd_karte = result.GetUInt16("fehler_sd_karte") > 0; } catch { item.fehler_sd_karte = false; }
				try { item.schalter_handmischer = result.GetUInt16("schalter_handmischer") > 0; } catch { item.schalter_handmischer = false; }
				try { item.schalter_hand_silo1 = result.GetUInt16("schalter_hand_silo1") > 0; } catch { item.schalter_hand_silo1 = false; }
				try { item.schalter_hand_silo2 = result.GetUInt16("schalter_hand_silo2") > 0; } catch { item.schalter_hand_silo2 = false; }
				try { item.wartung_faellig = result.GetUInt16("wartung_faellig") > 0; } catch { item.wartung_faellig = false; }
				try { item.motorschutz_mischer = result.GetUInt16("motorschutz_mischer") > 0; } catch { item.motorschutz_mischer = false; }
				try { item.motorschutz_verschluss = result.GetUInt16("motorschutz_verschluss") > 0; } catch { item.motorschutz_verschluss = false; }
				try { item.motorschutz_entleerband = result.GetUInt16("motorschutz_entleerband") > 0; } catch { item.motorschutz_entleerband = false; }
				try { item.motorschutz_wasser = result.GetUInt16("motorschutz_wasser") > 0; } catch { item.motorschutz_wasser = false; }
				try { item.motorschutz_zuschlag1 = result.GetUInt16("motorschutz_zuschlag1") > 0; } catch { item.motorschutz_zuschlag1 = false; }
				try { item.motorschutz_zuschlag2 = result.GetUInt16("motorschutz_zuschlag2") > 0; } catch { item.motorschutz_zuschlag2 = false; }
				try { item.motorschutz_zuschlag3 = result.GetUInt16("motorschutz_zuschlag3") > 0; } catch { item.motorschutz_zuschlag3 = false; }
				try { item.motorschutz_zuschlag4 = result.GetUInt16("motorschutz_zuschlag4") > 0; } catch { item.motorschutz_zuschlag4 = false; }
				try { item.motorschutz_schnecke1 = result.GetUInt16("motorschutz_schnecke1") > 0; } catch { item.motorschutz_schnecke1 = false; }
				try { item.motorschutz_ruettler1 = result.GetUInt16("motorschutz_ruettler1") > 0; } catch { item.motorschutz_ruettler1 = false; }
				try { item.motorschutz_schnecke2 = result.GetUInt16("motorschutz_schnecke2") > 0; } catch { item.motorschutz_schnecke2 = false; }
				try { item.motorschutz_ruettler2 = result.GetUInt16("motorschutz_ruettler2") > 0; } catch { item.motorschutz_ruettler2 = false; }
				try { item.motorschutz_additiv1 = result.GetUInt16("motorschutz_additiv1") > 0; } catch { item.motorschutz_additiv1 = false; }
				try { item.motorschutz_additiv2 = result.GetUInt16("motorschutz_additiv2") > 0; } catch { item.motorschutz_additiv2 = false; }
				try { item.motorschutz_additiv3 = result.GetUInt16("motorschutz_additiv3") > 0; } catch { item.motorschutz_additiv3 = false; }
				try { item.motorschutz_additiv4 = result.GetUInt16("motorschutz_additiv4") > 0; } catch { item.motorschutz_additiv4 = false; }
				try { item.timeout_dosierung = result.GetUInt16("timeout_dosierung") > 0; } catch { item.timeout_dosierung = false; }
				try { item.timeout_verschluss = result.GetUInt16("timeout_verschluss") > 0; } catch { item.timeout_verschluss = false; }
				try { item.timeout_auslauf = result.GetUInt16("timeout_auslauf") > 0; } catch { item.timeout_auslauf = false; }
				try { item.timeout_sdcard = result.GetUInt16("timeout_sdcard") > 0; } catch { item.timeout_sdcard = false; }

				// Tracking is switched on only after every field is set, so a freshly loaded
				// record starts with ChangesMade unset and the first setter call after loading
				// marks it.
				item.TrackChanges = true;

				return item;
			}
			catch (Exception ex)
			{
				// Reached only when the id read or the object construction throws. The error is
				// logged and the method returns null.
				Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", ex.Message);
			}

			return null;
		}


		/// <summary>
		/// Writes every editable column back in one UPDATE. It does nothing unless ChangesMade is
		/// set, and it stays silent on no connection or a failed write, apart from logging the
		/// error.
		/// </summary>
		public void Save()
		{
			// A record never changed since it was loaded, reloaded or saved is not written at all,
			// which saves a round trip.
			if (ChangesMade)
			{
				using (MySqlConnection conn = Manager.NewConnection)
				{
					if (conn != null)
					{
						// Neither id nor crdate is in the SET list, so changing Id on the object
						// is never written. tstamp is set by the server with NOW(), and the
						// object's Timestamp stays unchanged until Reload reads it back.
						using (MySqlCommand cmd = new MySqlCommand("UPDATE `machine_messages_email_recipients` SET name = @name, email = @email, zuschlag1_min = @zuschlag1_min, zuschlag2_min = @zuschlag2_min, zuschlag3_min = @zuschlag3_min, zuschlag4_min = @zuschlag4_min, silo1_min = @silo1_min, silo1_max = @silo1_max, silo2_min = @silo2_min, silo2_max = @silo2_max, not_aus = @not_aus, phasenwaechter = @phasenwaechter, dosierzeit = @dosierzeit, laufzeitfehler_verschluss = @laufzeitfehler_verschluss, fehler_sd_karte = @fehler_sd_karte, schalter_handmischer = @schalter_handmischer, schalter_hand_silo1 = @schalter_hand_silo1, schalter_hand_silo2 = @schalter_hand_silo2, wartung_faellig = @wartung_faellig, motorschutz_mischer = @motorschutz_mischer, motorschutz_verschluss = @motorschutz_verschluss, motorschutz_entleerband = @motorschutz_entleerband, motorschutz_wasser = @motorschutz_wasser, motorschutz_zuschlag1 = @motorschutz_zuschlag1, motorschutz_zuschlag2 = @motorschutz_zuschlag2, motorschutz_zuschlag3 = @motorschutz_zuschlag3, motorschutz_zuschlag4 = @motorschutz_zuschlag4, motorschutz_schnecke1 = @motorschutz_schnecke1, motorschutz_ruettler1 = @motorschutz_ruettler1, motorschutz_schnecke2 = @motorschutz_schnecke2, motorschutz_ruettler2 = @motorschutz_ruettler2, motorschutz_additiv1 = @motorschutz_additiv1, motorschutz_additiv2 = @motorschutz_additiv2, motorschutz_additiv3 = @motorschutz_additiv3, motorschutz_additiv4 = @motorschutz_additiv4, timeout_dosierung = @timeout_dosierung, timeout_verschluss = @timeout_verschluss, timeout_auslauf = @timeout_auslauf, timeout_sdcard = @timeout_sdcard, tstamp = NOW() WHERE id = @oid", conn))
						{
							// The backing fields are used directly, so the values are the same
							// ones the properties would return.
							cmd.Parameters.AddWithValue("@name", name);
							cmd.Parameters.AddWithValue("@email", email);
							// Flags are sent as 1 or 0, the form ParseFromResult turns back into
							// booleans by comparing with zero.
							cmd.Parameters.AddWithValue("@zuschlag1_min", zuschlag1_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@zuschlag2_min", zuschlag2_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@zuschlag3_min", zuschlag3_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@zuschlag4_min", zuschlag4_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@silo1_min", silo1_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@silo1_max", silo1_max ? 1 : 0);
							cmd.Parameters.AddWithValue("@silo2_min", silo2_min ? 1 : 0);
							cmd.Parameters.AddWithValue("@silo2_max", silo2_max ? 1 : 0);
							cmd.Parameters.AddWithValue("@not_aus", not_aus ? 1 : 0);
							cmd.Parameters.AddWithValue("@phasenwaechter", phasenwaechter ? 1 : 0);
							cmd.Parameters.AddWithValue("@dosierzeit", dosierzeit ? 1 : 0);
							cmd.Parameters.AddWithValue("@laufzeitfehler_verschluss", laufzeitfehler_verschluss ? 1 : 0);
							cmd.Parameters.AddWithValue("@fehler_sd_karte", fehler_sd_karte ? 1 : 0);
							cmd.Parameters.AddWithValue("@schalter_handmischer", schalter_handmischer ? 1 : 0);
							cmd.Parameters.AddWithValue("@schalter_hand_silo1", schalter_hand_silo1 ? 1 : 0);
							cmd.Parameters.AddWithValue("@schalter_hand_silo2", schalter_hand_silo2 ? 1 : 0);
							cmd.Parameters.AddWithValue("@wartung_faellig", wartung_faellig ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_mischer", motorschutz_mischer ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_verschluss", motorschutz_verschluss ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_entleerband", motorschutz_entleerband ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_wasser", motorschutz_wasser ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_zuschlag1", motorschutz_zuschlag1 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_zuschlag2", motorschutz_zuschlag2 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_zuschlag3", motorschutz_zuschlag3 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_zuschlag4", motorschutz_zuschlag4 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_schnecke1", motorschutz_schnecke1 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_ruettler1", motorschutz_ruettler1 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_schnecke2", motorschutz_schnecke2 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_ruettler2", motorschutz_ruettler2 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_additiv1", motorschutz_additiv1 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_additiv2", motorschutz_additiv2 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_additiv3", motorschutz_additiv3 ? 1 : 0);
							cmd.Parameters.AddWithValue("@motorschutz_additiv4", motorschutz_additiv4 ? 1 : 0);
							cmd.Parameters.AddWithValue("@timeout_dosierung", timeout_dosierung ? 1 : 0);
							cmd.Parameters.AddWithValue("@timeout_verschluss", timeout_verschluss ? 1 : 0);
							cmd.Parameters.AddWithValue("@timeout_auslauf", timeout_auslauf ? 1 : 0);
							cmd.Parameters.AddWithValue("@timeout_sdcard", timeout_sdcard ? 1 : 0);
							// The row is matched by the id it was loaded with. After Dispose,
							// OriginalId is null, and SQL's id = NULL matches no row.
							cmd.Parameters.AddWithValue("@oid", OriginalId);
							Manager.DatabaseQuery(this, cmd);
#pragma warning disable CA1416 // This call site is reachable on all platforms, but 'MySqlCommand.Prepare()' is unsupported on: 'tvos', 'maccatalyst', 'ios', 'android'
							cmd.Prepare();
#pragma warning restore CA1416
							try
							{
								// An UPDATE that matches no row does not throw, so ChangesMade is
								// cleared even if the row no longer exists.
								cmd.ExecuteNonQuery();
								// Cleared only after the statement succeeds. On an exception the
								// flag stays set, so a later Save tries the write again.
								ChangesMade = false;
							}
							catch (Exception ex)
							{
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der Server-Datenbank trat ein Fehler auf", ex.Message);
							}
						}
					}
					Manager.Release(conn);
				}
			}
		}

		/// <summary>
		/// Deletes the row by OriginalId. On success it disposes this object, so it cannot be saved
		/// or deleted against the same row again.
		/// </summary>
		public void Delete()
		{
			using (MySqlConnection conn = Manager.NewConnection)
			{
				if (conn != null)
				{
					// The command is built and executed the same way as in Save, with the record
					// itself passed to Manager.DatabaseQuery.
					using (MySqlCommand cmd = new MySqlCommand("DELETE FROM `machine_messages_email_recipients` WHERE id = @oid", conn))
					{
						cmd.Parameters.AddWithValue("@oid", OriginalId);
						Manager.DatabaseQuery(this, cmd);
#pragma warning disable CA1416 // This call site is reachable on all platforms, but 'MySqlCommand.Prepare()' is unsupported on: 'tvos', 'maccatalyst', 'ios', 'android'
						cmd.Prepare();
#pragma warning restore CA1416
						try
						{
							cmd.ExecuteNonQuery();
							// Dispose runs only after the DELETE succeeded. On failure the object
							// keeps its ids and can be deleted again.
							this.Dispose();
						}
						catch (Exception ex)
						{
							// Errors are logged as a warning and swallowed, so the caller learns
							// nothing about the failure.
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
		}


		/// <summary>
		/// Overwrites this object with the stored row, discarding unsaved edits and clearing
		/// ChangesMade. It does nothing when OriginalId is null or the row cannot be read.
		/// </summary>
		public void Reload()
		{
			// A disposed record has a null OriginalId and is skipped here.
			if (OriginalId.HasValue)
			{
				// The temporary record is disposed when the block ends, which nulls its own
				// fields. The values have already been copied by then, so this object keeps them.
				using (MachineMessagesEmailRecipients r = NachId(OriginalId.Value))
				{
					if (r != null)
					{
						// Id, CreateDate and Timestamp are copied through properties. The
						// remaining values are copied into backing fields, so no setter marks a
						// change.
						Id = r.Id; CreateDate = r.CreateDate; Timestamp = r.Timestamp;
						// Assigning fields instead of the Name and EMail properties avoids setting
						// ChangesMade during the copy.
						name = r.name; email = r.email;
						_zuschlag1_min = r._zuschlag1_min; _zuschlag2_min = r._zuschlag2_min; _zuschlag3_min = r._zuschlag3_min; _zuschlag4_min = r._zuschlag4_min;
						_silo1_min = r._silo1_min; _silo1_max = r._silo1_max; _silo2_min = r._silo2_min; _silo2_max = r._silo2_max;
						_not_aus = r._not_aus; _phasenwaechter = r._phasenwaechter; _dosierzeit = r._dosierzeit;
						_laufzeitfehler_verschluss = r._laufzeitfehler_verschluss; _fehler_sd_karte = r._fehler_sd_karte;
						_schalter_handmischer = r._schalter_handmischer; _schalter_hand_silo1 = r._schalter_hand_silo1; _schalter_hand_silo2 = r._schalter_hand_silo2;
						_wartung_faellig = r._wartung_faellig;
						_motorschutz_mischer = r._motorschutz_mischer; _motorschutz_verschluss = r._motorschutz_verschluss;
						_motorschutz_entleerband = r._motorschutz_entleerband; _motorschutz_wasser = r._motorschutz_wasser;
						_motorschutz_zuschlag1 = r._motorschutz_zuschlag1; _motorschutz_zuschlag2 = r._motorschutz_zuschlag2;
						_motorschutz_zuschlag3 = r._motorschutz_zuschlag3; _motorschutz_zuschlag4 = r._motorschutz_zuschlag4;
						_motorschutz_schnecke1 = r._motorschutz_schnecke1; _motorschutz_ruettler1 = r._motorschutz_ruettler1;
						_motorschutz_schnecke2 = r._motorschutz_schnecke2; _motorschutz_ruettler2 = r._motorschutz_ruettler2;
						_motorschutz_additiv1 = r._motorschutz_additiv1; _motorschutz_additiv2 = r._motorschutz_additiv2;
						_motorschutz_additiv3 = r._motorschutz_additiv3; _motorschutz_additiv4 = r._motorschutz_additiv4;
						_timeout_dosierung = r._timeout_dosierung; _timeout_verschluss = r._timeout_verschluss;
						_timeout_auslauf = r._timeout_auslauf; _timeout_sdcard = r._timeout_sdcard;
						// Reset explicitly, because unsaved edits made before Reload may have set
						// it, and the Id and Timestamp assignments above go through properties.
						ChangesMade = false;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Static insert of a new row from the given values. crdate is set by the server. It
		/// returns true once the insert succeeds and false if the user cancels after a failure. It
		/// does not return the new record or its id.
		/// </summary>
		public static bool Create(string Name, string EMail, bool zuschlag1_min, bool zuschlag2_min, bool zuschlag3_min, bool zuschlag4_min, bool silo1_min, bool silo1_max, bool silo2_min, bool silo2_max, bool not_aus, bool phasenwaechter, bool dosierzeit, bool laufzeitfehler_verschluss, bool fehler_sd_karte, bool schalter_handmischer, bool schalter_hand_silo1, bool schalter_hand_silo2, bool wartung_faellig, bool motorschutz_mischer, bool motorschutz_verschluss, bool motorschutz_entleerband, bool motorschutz_wasser, bool motorschutz_zuschlag1, bool motorschutz_zuschlag2, bool motorschutz_zuschlag3, bool motorschutz_zuschlag4, bool motorschutz_schnecke1, bool motorschutz_ruettler1, bool motorschutz_schnecke2, bool motorschutz_ruettler2, bool motorschutz_additiv1, bool motorschutz_additiv2, bool motorschutz_additiv3, bool motorschutz_additiv4, bool timeout_dosierung, bool timeout_verschluss, bool timeout_auslauf, bool timeout_sdcard)
		{
			bool success = false;
			bool retry;
			bool cancel = false;

			// Loops until the insert succeeds or the user chooses Cancel. Each pass opens a new
			// connection and builds a new command.
			do
			{
				try
				{
					using (MySqlConnection conn = Manager.NewConnection)
					{
						if (conn != null)
						{

							// No id is supplied, so the database assigns it. tstamp is not set
							// here, while Save sets it on every update.
							using (MySqlCommand cmd = new MySqlCommand("INSERT INTO `machine_messages_email_recipients` SET `name` = @name, `email` = @email, zuschlag1_min = @zuschlag1_min, zuschlag2_min = @zuschlag2_min, zuschlag3_min = @zuschlag3_min, zuschlag4_min = @zuschlag4_min, silo1_min = @silo1_min, silo1_max = @silo1_max, silo2_min = @silo2_min, silo2_max = @silo2_max, not_aus = @not_aus, phasenwaechter = @phasenwaechter, dosierzeit = @dosierzeit, laufzeitfehler_verschluss = @laufzeitfehler_verschluss, fehler_sd_karte = @fehler_sd_karte, schalter_handmischer = @schalter_handmischer, schalter_hand_silo1 = @schalter_hand_silo1, schalter_hand_silo2 = @schalter_hand_silo2, wartung_faellig = @wartung_faellig, motorschutz_mischer = @motorschutz_mischer, motorschutz_verschluss = @motorschutz_verschluss, motorschutz_entleerband = @motorschutz_entleerband, motorschutz_wasser = @motorschutz_wasser, motorschutz_zuschlag1 = @motorschutz_zuschlag1, motorschutz_zuschlag2 = @motorschutz_zuschlag2, motorschutz_zuschlag3 = @motorschutz_zuschlag3, motorschutz_zuschlag4 = @motorschutz_zuschlag4, motorschutz_schnecke1 = @motorschutz_schnecke1, motorschutz_ruettler1 = @motorschutz_ruettler1, motorschutz_schnecke2 = @motorschutz_schnecke2, motorschutz_ruettler2 = @motorschutz_ruettler2, motorschutz_additiv1 = @motorschutz_additiv1, motorschutz_additiv2 = @motorschutz_additiv2, motorschutz_additiv3 = @motorschutz_additiv3, motorschutz_additiv4 = @motorschutz_additiv4, timeout_dosierung = @timeout_dosierung, timeout_verschluss = @timeout_verschluss, timeout_auslauf = @timeout_auslauf, timeout_sdcard = @timeout_sdcard, `crdate` = NOW()", conn))
							{
								cmd.Parameters.AddWithValue("@name", Name);
								cmd.Parameters.AddWithValue("@email", EMail);
								// Each flag is sent as 1 or 0. The parameter names shadow the
								// instance properties, but since the method is static the
								// arguments are what is used.
								cmd.Parameters.AddWithValue("@zuschlag1_min", zuschlag1_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@zuschlag2_min", zuschlag2_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@zuschlag3_min", zuschlag3_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@zuschlag4_min", zuschlag4_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@silo1_min", silo1_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@silo1_max", silo1_max ? 1 : 0);
								cmd.Parameters.AddWithValue("@silo2_min", silo2_min ? 1 : 0);
								cmd.Parameters.AddWithValue("@silo2_max", silo2_max ? 1 : 0);
								cmd.Parameters.AddWithValue("@not_aus", not_aus ? 1 : 0);
								cmd.Parameters.AddWithValue("@phasenwaechter", phasenwaechter ? 1 : 0);
								cmd.Parameters.AddWithValue("@dosierzeit", dosierzeit ? 1 : 0);
								cmd.Parameters.AddWithValue("@laufzeitfehler_verschluss", laufzeitfehler_verschluss ? 1 : 0);
								cmd.Parameters.AddWithValue("@fehler_sd_karte", fehler_sd_karte ? 1 : 0);
								cmd.Parameters.AddWithValue("@schalter_handmischer", schalter_handmischer ? 1 : 0);
								cmd.Parameters.AddWithValue("@schalter_hand_silo1", schalter_hand_silo1 ? 1 : 0);
								cmd.Parameters.AddWithValue("@schalter_hand_silo2", schalter_hand_silo2 ? 1 : 0);
								cmd.Parameters.AddWithValue("@wartung_faellig", wartung_faellig ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_mischer", motorschutz_mischer ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_verschluss", motorschutz_verschluss ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_entleerband", motorschutz_entleerband ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_wasser", motorschutz_wasser ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_zuschlag1", motorschutz_zuschlag1 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_zuschlag2", motorschutz_zuschlag2 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_zuschlag3", motorschutz_zuschlag3 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_zuschlag4", motorschutz_zuschlag4 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_schnecke1", motorschutz_schnecke1 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_ruettler1", motorschutz_ruettler1 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_schnecke2", motorschutz_schnecke2 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_ruettler2", motorschutz_ruettler2 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_additiv1", motorschutz_additiv1 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_additiv2", motorschutz_additiv2 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_additiv3", motorschutz_additiv3 ? 1 : 0);
								cmd.Parameters.AddWithValue("@motorschutz_additiv4", motorschutz_additiv4 ? 1 : 0);
								cmd.Parameters.AddWithValue("@timeout_dosierung", timeout_dosierung ? 1 : 0);
								cmd.Parameters.AddWithValue("@timeout_verschluss", timeout_verschluss ? 1 : 0);
								cmd.Parameters.AddWithValue("@timeout_auslauf", timeout_auslauf ? 1 : 0);
								cmd.Parameters.AddWithValue("@timeout_sdcard", timeout_sdcard ? 1 : 0);
#pragma warning disable CA1416 // This call site is reachable on all platforms, but 'MySqlCommand.Prepare()' is unsupported on: 'tvos', 'maccatalyst', 'ios', 'android'
								// Here the command is prepared before being passed to
								// Manager.DatabaseQuery, the reverse of the order in the other
								// methods.
								cmd.Prepare();
#pragma warning restore CA1416

								// success is set only after ExecuteNonQuery returns without an
								// exception.
								Manager.DatabaseQuery(null, cmd);
								cmd.ExecuteNonQuery();
								success = true;
							}
						}
						else
						{
							// A missing connection is turned into an exception so that it reaches
							// the same retry dialog as a failed insert.
							throw new InvalidOperationException("Keine Verbindung zur Server-Datenbank.");
						}
						Manager.Release(conn);
					}
				}
				catch
				{
					// Any exception shows a Retry/Cancel box, owned by Global.CurrentForm when one
					// is set. Only Cancel stops the loop, and the exception itself is neither
					// logged nor shown.
					cancel = (Global.CurrentForm == null ?
						MessageBox.Show("Fehler beim anlegen des Empfängers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) :
						MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Empfängers.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning)) == DialogResult.Cancel;
				}

				// Loops again only after a failure the user chose to retry. For example, a failed
				// first attempt followed by Retry and a successful second attempt leaves success
				// true and cancel false, so the loop ends.
				retry = !success && !cancel;
			}
			while (retry);

			// The result is !cancel, not success: true means the row was inserted, false means the
			// user gave up after a failure.
			return !cancel;
		}
	}
}
