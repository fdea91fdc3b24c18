/*
 * Maps rows of the local feiertage table to Feiertag objects and keeps them in a static cache
 * keyed by guid, so repeated loads of one guid return and refresh the same object. NachId and Alle
 * read rows through ParseFromResult, property setters mark changes that Save writes back by
 * OriginalId, and Delete flags the row on the remote server before removing it locally. Sync
 * reconciles the local table with the remote one by comparing per-row tstamp values, pulling newer
 * or remote-only rows down and pushing newer or local-only rows up. Create inserts a new row under
 * a guid from FreeGuid and asks the user to retry when that fails.
 */
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Valnezo.Log;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
	/// <summary>
	/// Outside derived classes, instances come from ParseFromResult through the protected
	/// constructor; new rows are added with the static Create, not by constructing an object.
	/// </summary>
	public class Feiertag : DatabaseTable, IDisposable, IRecord
	{
		/// <summary>
		/// Set for the whole of Sync and checked at its start, so a Sync call made while another is
		/// running returns at once; it is reset after success and after a caught failure alike.
		/// </summary>
		public static Boolean Syncing = false;
		/// <summary>
		/// The name of the MySQL table used for the holidays
		/// </summary>
		public new const string TableName = "feiertage";
		/// <summary>
		/// Holds one object per guid loaded so far; ParseFromResult fills and refreshes it under a
		/// lock on the dictionary itself, and Delete removes the entry of a deleted row.
		/// </summary>
		protected static Dictionary<Guid, Feiertag> Cache = new Dictionary<Guid, Feiertag>();

		#region lokal
		/// <summary>
		/// Nullable so that Dispose can clear the identity of a deleted or released record.
		/// </summary>
		private Guid? id;
		#endregion

		#region lokal
		private DateTime date;
		#endregion

		#region lokal
		private String name;
		#endregion

		#region lokal
		private Boolean typ1;
		#endregion

		#region lokal
		private Boolean typ2;
		#endregion

		/// <summary>
		/// Set to false to not track changes
		/// </summary>
		public new const Boolean LocalMaster = false, RemoteMaster = false;

		/// <summary>
		/// Starts with TrackChanges off so ParseFromResult can fill the properties without the
		/// object counting as changed; tracking is turned on once loading ends.
		/// </summary>
		protected Feiertag() {
			TrackChanges = false;
		}

		/// <summary>
		/// Runs the same clearing as Dispose when the object is collected without having been
		/// disposed.
		/// </summary>
		~Feiertag() {
			Dispose(false);
		}

		/// <summary>
		/// SuppressFinalize keeps the finalizer from running the clearing a second time.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
		/// <summary>
		/// Clears identity, name and timestamp once; the disposed flag turns any later call into a
		/// no-op.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!this.disposed) {
				if (disposing) {
					// Free other state (managed objects).
				}
				// Free your own state (unmanaged objects).
				// Set large fields to null.
				bool wasDeleted = Deleted;
				// Deleted is cleared for a moment because the Id and Name setters throw on a
				// deleted record, and it is restored afterwards so a deleted record still reports
				// itself as deleted.
				Deleted = false;

				OriginalId = Id = null;
				Name = null;
				Timestamp = null;
				TrackChanges = false;
				ChangesMade = false;
				disposed = true;
				Deleted = wasDeleted;
			}
		}

		#region Getters and Setters
		/// <summary>
		/// Every setter in this region follows the same rule: it throws RecordDeletedException once
		/// Deleted is set, and it sets ChangesMade only while TrackChanges is on, which is what
		/// makes Save write anything.
		/// </summary>
		public Guid? Id {
			get {
				return id;
			}
			set {
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				this.id = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		/// <summary>
		/// The guid the row was loaded with; Save, Delete and Reload address the row by this value,
		/// so changing Id alone does not move the stored row.
		/// </summary>
		protected Guid? OriginalId {
			get;
			set;
		}
		/// <summary>
		/// Set only while parsing a row; DateTime.MinValue when the crdate column cannot be read.
		/// </summary>
		public DateTime? CreateDate { get; private set; }
		public DateTime Date {
			get {
				return date;
			}
			set {
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				this.date = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		public String Name {
			get {
				return name;
			}
			set {
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				this.name = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		public Boolean Typ1 {
			get {
				return typ1;
			}
			set {
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				this.typ1 = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		public Boolean Typ2 {
			get {
				return typ2;
			}
			set {
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				this.typ2 = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		#endregion

		#region "static" functions (remote manipulation)
		/// <summary>
		/// Retrieve the record record by its ID from the local database
		/// </summary>
		/// <param name="id">The unique identifier of the record</param>
		/// <returns>An object of the desired record</returns>
		public static Feiertag NachId(Guid id) {
			return NachId(id, false);
		}

		/// <summary>
		/// Retrieve the record record by its ID from the local database
		/// </summary>
		/// <param name="id">The unique identifier of the record</param>
		/// <param name="forceReload">Enforce reload from the database</param>
		/// <returns>An object of the desired record</returns>
		public static Feiertag NachId(Guid id, bool forceReload) {
			// A cached object is returned without touching the database unless forceReload is set;
			// on a reload ParseFromResult refreshes that same object, so references held elsewhere
			// see the new values.
			if (Cache.ContainsKey(id) && !forceReload) return Cache[id];

			using (MySqlConnection Connection = Manager.NewConnection) {
				if (Connection != null) {

					using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE guid = @id", Connection)) {
						// Guids are stored as the 16 bytes of Guid.ToByteArray and rebuilt with
						// new Guid(byte[]) when read, so writing and reading use the same byte
						// order.
						command.Parameters.AddWithValue("@id", id.ToByteArray());

						Manager.DatabaseQuery(null, command);
						command.Prepare();
						try {
							using (MySqlDataReader result = command.ExecuteReader()) {
								while (result.Read()) {
									// Returns the first matching row; null comes back when no row
									// matches, the connection is missing or the query throws.
									return ParseFromResult(result);
								}
							}
						} catch (Exception e) {
							// Query errors are logged as warnings and end in a null result rather
							// than an exception.
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(Connection);
			}
			return null;
		}

		/// <summary>
		/// Retrieve all records from the database
		/// </summary>
		/// <returns>List with all records</returns>
		public static GuidRecordCollection<Feiertag> Alle() {
			return Alle(false);
		}

		/// <summary>
		/// Retrieve all records from the database
		/// </summary>
		/// <param name="ForceReload">Enforce reload from the database</param>
		/// <returns>List with all records</returns>
		public static GuidRecordCollection<Feiertag> Alle(bool forceReload) {
			GuidRecordCollection<Feiertag> list = new GuidRecordCollection<Feiertag>();
			
			using (MySqlConnection Connection = Manager.NewConnection) {
				if (Connection != null) {
					using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + TableName + "`", Connection)) {

						Manager.DatabaseQuery(null, command);
						try {
							using (MySqlDataReader result = command.ExecuteReader()) {
								while (result.Read()) {
									byte[] d = new byte[16];
									result.GetBytes(result.GetOrdinal("guid"), 0, d, 0, 16);
									Guid id = new Guid(d);
									// A guid already in the cache reuses that object as it is,
									// without reading the row's columns, so its values stay as
									// last loaded; with forceReload every row is parsed again into
									// its cached object.
									if (!Cache.ContainsKey(id) | forceReload) {
										list.Add(id, ParseFromResult(result));
									} else {
										list.Add(id, Cache[id]);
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

			// On a query error the rows read up to that point are returned; with no connection the
			// list is empty.
			return list;
        }

        /// <summary>
        /// Matches on date and name together; a failure or a missing connection gives false, the
        /// same answer as no match.
        /// </summary>
        public static bool Exists(DateTime date, string name)
        {
            using (MySqlConnection Connection = Manager.NewConnection)
            {
                if (Connection != null)
                {
                    using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `date` = @date AND name = @name", Connection))
                    {
                        command.Parameters.AddWithValue("@date", date);
                        command.Parameters.AddWithValue("@name", name);

                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            // COUNT(*) comes back as a 64-bit integer, hence the cast to long; one
                            // or more matching rows give true.
                            return (long)command.ExecuteScalar() > 0;
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
            return false;
        }

        public static void Purge()
        {
            using (MySqlConnection Connection = Manager.NewConnection)
            {
                if (Connection != null)
                {
                    // Empties the local table only; the static Cache is left as it is, so objects
                    // loaded before still answer from it in NachId.
                    using (MySqlCommand command = new MySqlCommand("TRUNCATE `" + TableName + "`", Connection))
                    {

                        Manager.DatabaseQuery(null, command);
                        command.Prepare();
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
                        }
                    }
                }
                Manager.Release(Connection);
            }
        }

		/// <summary>
		/// Called with the reader positioned on a row; the lock keeps the lookup-or-add on Cache
		/// and the filling of the shared object together when several threads load the same guid.
		/// </summary>
		protected static Feiertag ParseFromResult(MySqlDataReader result) {
			lock (Cache) {
				try {
					Feiertag feiertag;

					byte[] d = new byte[16];
					result.GetBytes(result.GetOrdinal("guid"), 0, d, 0, 16);
					Guid id = new Guid(d);
					// An existing object is reused so every holder of it sees the reloaded values;
					// tracking is switched off first so the setters below do not mark it as
					// changed.
					if (Cache.ContainsKey(id)) {
						feiertag = Cache[id];
						feiertag.TrackChanges = false;
						feiertag.ChangesMade = false;
					} else {
						feiertag = new Feiertag();
						Cache.Add(id, feiertag);
					}


					feiertag.OriginalId = feiertag.Id = id;


					// Legacy Datenbankimporte
					try {
						// Each column is read in its own try, so a row lacking a column or holding
						// an unreadable value still loads with the fallback from the catch instead
						// of failing as a whole.
						feiertag.CreateDate = result.GetDateTime("crdate");
					} catch {
						feiertag.CreateDate = DateTime.MinValue;
					}

					try {
						feiertag.Date = result.GetDateTime("date");
					} catch {
						feiertag.Date = DateTime.MinValue;
					}

					try {
						// A name that cannot be read becomes FEIERTAG ID# followed by the guid.
						feiertag.Name = result.GetString("name") ?? "FEIERTAG ID#" + feiertag.Id.ToString();
					} catch {
						feiertag.Name = "FEIERTAG ID#" + feiertag.Id.ToString();
					}

					try {
						feiertag.Timestamp = result.GetDateTime("tstamp");
					} catch {
						feiertag.Timestamp = null;
					}

					try {
						// Any non-zero value counts as true, e.g. 1 or 2 give true and 0 gives
						// false.
						feiertag.Typ1 = result.GetUInt16("typ1") > 0;
					} catch {
						feiertag.Typ1 = false;
					}

					try {
						feiertag.Typ2 = result.GetUInt16("typ2") > 0;
					} catch {
						feiertag.Typ2 = false;
					}

					// From here on, setter calls mark the object as changed, so Save has something
					// to write.
					feiertag.TrackChanges = true;

					// End of legacy database import

					return feiertag;
				} catch (Exception e) {
					// Reached when the guid column cannot be read or a setter throws; the caller
					// then gets null.
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
					return null;
				}
			}
		}

		/// <summary>
		/// Save the current class record in the corresponding database
		/// </summary>
		public void Save() {
			// Nothing is written unless a setter ran while tracking was on; ChangesMade is cleared
			// only after the UPDATE succeeds, so a failed save is tried again on the next call.
			if (ChangesMade) {
				using (MySqlConnection Connection = Manager.NewConnection) {
					if (Connection != null) {

						// tstamp = NOW() makes the local row newer than its remote copy, which is
						// how Sync later picks it for upload; the row is found by OriginalId and
						// the guid column itself is not rewritten.
						using (MySqlCommand command = new MySqlCommand("UPDATE `" + TableName + "` SET date = @date, name = @name, typ1 = @typ1, typ2 = @typ2, tstamp = NOW() WHERE guid = @oid", Connection)) {
							command.Parameters.AddWithValue("@date", Date);
                            command.Parameters.AddWithValue("@name", name);
							command.Parameters.AddWithValue("@typ1", typ1?1:0);
							command.Parameters.AddWithValue("@typ2", typ2 ? 1 : 0);


							command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

							Manager.DatabaseQuery(this, command);
							command.Prepare();
							try {
								command.ExecuteNonQuery();
								ChangesMade = false;
							} catch (Exception e) {
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
							}
						}
					}
					Manager.Release(Connection);
				}
			}
		}

		/// <summary>
		/// Delete this record from the database
		/// </summary>
		public void Delete() {
			bool remoteFlagged = false;
			// The row is first flagged on the remote server rather than removed there, so that
			// each client's Sync finds it through its deleted = 1 query and deletes its own local
			// copy.
			using (MySqlConnection Connection = RemoteDatabase.Manager.NewConnection) {
				if (Connection != null) {

					using (MySqlCommand command = new MySqlCommand("UPDATE `" + Tables.Feiertag.TableName + "` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE guid = @oid", Connection)) {
						command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

						Manager.DatabaseQuery(this, command);
						command.Prepare();
						try {
							command.ExecuteNonQuery();
							remoteFlagged = true;
						} catch (Exception e) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(Connection);
			}
			// The local row is deleted only if the server update succeeded, and the cache entry,
			// the Deleted flag and Dispose follow only if the local delete succeeded.
			using (MySqlConnection Connection = Manager.NewConnection) {
				if (Connection != null && remoteFlagged) {
					using (MySqlCommand command = new MySqlCommand("DELETE FROM `" + Tables.Feiertag.TableName + "` WHERE guid = @oid", Connection)) {
						command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

						Manager.DatabaseQuery(this, command);
						command.Prepare();
						try {
							command.ExecuteNonQuery();

							// Dispose clears OriginalId afterwards, so the cache entry has to be
							// removed before it runs.
							if (Cache.ContainsKey(OriginalId.Value)) Cache.Remove(OriginalId.Value);
							this.Deleted = true;

							Dispose();
						} catch (Exception e) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(Connection);
			}
		}

		/// <summary>
		/// Reload this record from the local database.
		/// </summary>
		public void Reload() {
			// NachId reloads into the cached object for this guid, so this instance is refreshed
			// only if it is the one held in Cache; the returned object is not used here.
			if (OriginalId != null) {
				// Reload the object from the database.
				Feiertag.NachId((Guid)OriginalId, true);
			}
		}

		/// <summary>
		/// Get a new GUID which is not yet used in the table.
		/// </summary>
		public static Guid FreeGuid {
			// Draws random guids until one has no row in the local table; only the local table is
			// checked, and each try costs one COUNT query.
			get {
				Guid protoGuid; 
				using (MySqlConnection Connection = Manager.NewConnection) {
					while (true) {
						protoGuid = Guid.NewGuid();
						using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `guid` = @guid", Connection)) {
							command.Parameters.AddWithValue("@guid", protoGuid.ToByteArray());

							command.Prepare();
							Manager.DatabaseQuery(null, command);

							if ((long)command.ExecuteScalar() == 0) {
								return protoGuid;
							}
						}
					}
				}
			}
		}

        #endregion
        #region Sync Functions (remote v local)
        public static void Sync()
        {
			// Returns at once while a sync of this table runs or the manager has syncing paused;
			// both flags are then set so other code sees the sync in progress.
			if (Syncing || Manager.PauseSync) return;
			Manager.Syncing = Syncing =  true;

			// Progress shows 0 of 0 until the number of rows to copy is known.
			Global.ProgressForm.ProgressCallback("Feiertage sync", 0, 0);

			try {
				using (MySqlConnection LocalConnection = Manager.NewConnection) {
					using (MySqlConnection RemoteConnection = RemoteDatabase.Manager.NewConnection) {
						// Fetch all synchronization info from the local and remote databases.
						#region Lade Synchronisation Informationen
						Dictionary<Guid, DateTime> ListLocal = new Dictionary<Guid, DateTime>();
						Dictionary<Guid, DateTime> ListRemote = new Dictionary<Guid, DateTime>();
						// These dictionaries map generated parameter names like @id1 to raw guid
						// bytes, so the guids can be bound one by one into an IN (...) list.
						Dictionary<string, byte[]> ListDelLocal = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> ListDelRemote = new Dictionary<string, byte[]>();
						List<Guid> changedLocal = new List<Guid>();
						List<Guid> changedRemote = new List<Guid>();


						Dictionary<string, byte[]> localDeletions = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> remoteDeletions = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> remoteDeleted = new Dictionary<string, byte[]>();

						// Rows flagged deleted on the server are removed locally first; this has
						// to come before the local listing, or those rows would look local-only
						// and be inserted on the server again.
						using (MySqlCommand remoteSyncCommand = new MySqlCommand("SELECT `guid` FROM `" + TableName + "` WHERE deleted = 1", RemoteConnection)) {
							using (MySqlDataReader remoteSyncResult = remoteSyncCommand.ExecuteReader()) {

								int i = 0;
								while (remoteSyncResult.Read()) {
									i++;
									byte[] d = new byte[16];
									remoteSyncResult.GetBytes(remoteSyncResult.GetOrdinal("guid"), 0, d, 0, 16);
									// Example: three flagged rows give keys @id1, @id2 and @id3,
									// and the DELETE below becomes guid IN (@id1,@id2,@id3).
									remoteDeleted.Add("@id" + i.ToString(), d);
								}
								remoteSyncResult.Close();
							}
						}

						if (remoteDeleted.Count > 0) {
							using (MySqlCommand local_remotedeletion = new MySqlCommand(
								"DELETE FROM `" + TableName + "` WHERE guid IN (" + string.Join(",", (from x in remoteDeleted.Keys select x).ToArray()) + ")", LocalConnection)) {
								foreach (KeyValuePair<string, byte[]> guid in remoteDeleted) {
									local_remotedeletion.Parameters.AddWithValue(guid.Key, guid.Value);
								}
								Manager.DatabaseQuery(null, local_remotedeletion);
								
								local_remotedeletion.Prepare();
								local_remotedeletion.ExecuteNonQuery();
							}
						}

						// Fetch all syncs on local
						using (MySqlCommand localSyncCommand = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "`", LocalConnection)) {
							using (MySqlDataReader localSyncResult = localSyncCommand.ExecuteReader()) {
								while (localSyncResult.Read()) {
									byte[] d = new byte[16];
									localSyncResult.GetBytes(localSyncResult.GetOrdinal("guid"), 0, d, 0, 16);
									Guid guid = new Guid(d);
									ListLocal.Add(guid, localSyncResult.GetDateTime("tstamp"));
								}
								localSyncResult.Close();
							}
						}

						// Fetch all syncs on remote
						using (MySqlCommand remoteSyncCommand = new MySqlCommand("SELECT `guid`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", RemoteConnection)) {
							using (MySqlDataReader remoteSyncResult = remoteSyncCommand.ExecuteReader()) {
								while (remoteSyncResult.Read()) {
									byte[] d = new byte[16];
									remoteSyncResult.GetBytes(remoteSyncResult.GetOrdinal("guid"), 0, d, 0, 16);
									Guid guid = new Guid(d);
									ListRemote.Add(guid, remoteSyncResult.GetDateTime("tstamp"));
								}
								remoteSyncResult.Close();
							}
						}

						// filter for rows existing on one side only and for changed rows
						int o = 0;
						// Local-only rows go to localDeletions and are inserted on the server
						// later; for rows on both sides the newer tstamp wins: a newer local stamp
						// puts the guid in changedRemote for upload, a newer remote one in
						// changedLocal for download, and equal stamps need nothing.
						foreach (Guid guid in ListLocal.Keys) {
							if (!ListRemote.ContainsKey(guid)) { // row exists on local only - new on local.
								o++;
								localDeletions.Add("@id" + o.ToString(), guid.ToByteArray());
							} else if (ListRemote[guid] < ListLocal[guid]) // row changed locally - up
								changedRemote.Add(guid);
							else if (ListRemote[guid] > ListLocal[guid])// row changed remotely - down
								changedLocal.Add(guid);
						}
						o = 0;
						// Remote-only rows go to remoteDeletions and are inserted locally during
						// the downsync.
						foreach (Guid guid in ListRemote.Keys) {
							if (!ListLocal.ContainsKey(guid)) { // row exists on remote only - new on remote.
								o++;
								remoteDeletions.Add("@id" + o.ToString(), guid.ToByteArray());
							}
						}

						// Numbering continues across both loops so the combined list gets unique
						// names, e.g. two remote-only rows and one changed row give @id1, @id2 and
						// @id3 in ListDelLocal.
						int j = 0;
						foreach (KeyValuePair<string, byte[]> guid in remoteDeletions) {
							j++;
							ListDelLocal.Add("@id" + j.ToString(), guid.Value);
						}
						foreach (Guid guid in changedLocal) {
							j++;
							ListDelLocal.Add("@id" + j.ToString(), guid.ToByteArray());
						}

						j = 0;
						foreach (KeyValuePair<string, byte[]> guid in localDeletions) {
							j++;
							ListDelRemote.Add("@id" + j.ToString(), guid.Value);
						}
						foreach (Guid guid in changedRemote) {
							j++;
							ListDelRemote.Add("@id" + j.ToString(), guid.ToByteArray());
						}
						#endregion

						// The maximum counts the guids to copy in both directions; progress moves
						// by one per row written.
						uint progressmax = (uint)(ListDelLocal.Count + ListDelRemote.Count);
						uint progress = 0;

						Global.ProgressForm.ProgressCallback("Feiertage sync", progressmax, 0);

						#region copy remote to local (downsync)
						// Remote rows in ListDelLocal are copied into the local table with their
						// remote tstamp, so both sides carry the same stamp and the next sync sees
						// no difference.
						if (ListDelLocal.Count > 0) {
							using (MySqlCommand command = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE guid IN (" +
																	   string.Join(",", (from x in ListDelLocal.Keys select x).ToArray()) + ")", RemoteConnection)) {
								foreach (KeyValuePair<string, byte[]> guid in ListDelLocal) {
									command.Parameters.AddWithValue(guid.Key, guid.Value);
								}
								Manager.DatabaseQuery(null, command);

								using (MySqlDataReader result = command.ExecuteReader()) {
									while (result.Read()) {
										byte[] d = new byte[16];
										result.GetBytes(result.GetOrdinal("guid"), 0, d, 0, 16);
										Guid guid = new Guid(d);
										bool AddDatabase = false;
										// A guid found in remoteDeletions has no local row yet and
										// is inserted; any other guid came from changedLocal and
										// is updated.
										foreach (byte[] checkByte in remoteDeletions.Values) {
											if (ByteArrayCompare(d, checkByte)) {
												AddDatabase = true;
												break;
											}
										}
										using (MySqlCommand local_command = new MySqlCommand(AddDatabase ?
											"INSERT INTO `feiertage` SET name = @name,typ1 = @typ1, typ2 = @typ2, date = @date, tstamp = @tstamp, `crdate`=@crdate, guid = @guid"

											: "UPDATE `feiertage` SET name = @name,typ1 = @typ1, typ2 = @typ2, date = @date, `crdate`=@crdate,tstamp = @tstamp WHERE guid = @guid", LocalConnection)) {
											progress++;
											Global.ProgressForm.ProgressCallback("Feiertage sync", progressmax, progress);
											local_command.Parameters.AddWithValue("@guid", d);
											local_command.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
											local_command.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
											local_command.Parameters.AddWithValue("@name", result.GetString("name"));
											local_command.Parameters.AddWithValue("@date", result.GetDateTime("date"));
											local_command.Parameters.AddWithValue("@typ1", result.GetUInt16("typ1"));
											local_command.Parameters.AddWithValue("@typ2", result.GetUInt16("typ2"));
											Manager.DatabaseQuery(null, local_command);
											local_command.Prepare();
											local_command.ExecuteNonQuery();

											// Reloads the row into its cached object so objects
											// already handed out show the downloaded values.
											NachId(guid, true);
										}
									}
									result.Close();
								}
							}
						}
						#endregion

						#region copy local to remote (upsync)
						// Mirror of the downsync: local rows in ListDelRemote are written to the
						// server, inserted when they came from localDeletions and updated
						// otherwise, again carrying the local tstamp across.
						if (ListDelRemote.Count > 0) {
							using (MySqlCommand command = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE guid IN (" +
																		   string.Join(",", (from x in ListDelRemote.Keys select x.ToString()).ToArray()) + ")", LocalConnection)) {
								foreach (KeyValuePair<string, byte[]> guid in ListDelRemote) {
									command.Parameters.AddWithValue(guid.Key, guid.Value);
								}
								Manager.DatabaseQuery(null, command);
								command.Prepare();
								using (MySqlDataReader result = command.ExecuteReader()) {

									while (result.Read()) {
										byte[] d = new byte[16];
										result.GetBytes(result.GetOrdinal("guid"), 0, d, 0, 16);
										Guid guid = new Guid(d);
										bool AddDatabase = false;
										foreach (byte[] checkByte in localDeletions.Values) {
											if (ByteArrayCompare(d, checkByte)) {
												AddDatabase = true;
												break;
											}
										}
										using (MySqlCommand remote_command = new MySqlCommand(AddDatabase ?
											"INSERT INTO `feiertage` SET name = @name,typ1 = @typ1, typ2 = @typ2, date = @date, `crdate`=@crdate,tstamp = @tstamp, guid = @guid"

										   : "UPDATE `feiertage` SET name = @name,typ1 = @typ1, typ2 = @typ2, date = @date, `crdate`=@crdate,tstamp = @tstamp WHERE    guid = @guid", RemoteConnection)) {
											progress++;
											Global.ProgressForm.ProgressCallback("Feiertage sync", progressmax, progress);
											remote_command.Parameters.AddWithValue("@guid", d);
											remote_command.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
											remote_command.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
											remote_command.Parameters.AddWithValue("@name", result.GetString("name"));
											remote_command.Parameters.AddWithValue("@typ1", result.GetUInt16("typ1"));
											remote_command.Parameters.AddWithValue("@typ2", result.GetUInt16("typ2"));
											remote_command.Parameters.AddWithValue("@date", result.GetDateTime("date"));
											Manager.DatabaseQuery(null, remote_command);
											remote_command.Prepare();
											remote_command.ExecuteNonQuery();
										}
									}

									result.Close();
								}
							}
						}
						#endregion
						
}
				}
				// Any exception above ends the whole sync; rows copied before it stay copied, and
				// the failure is recorded in SyncResult and the log instead of being rethrown.
				Global.SyncResult.Feiertag = true;
				Global.SyncResult.FeiertagMessage = "";
			} catch (Exception e) {
				Global.SyncResult.Feiertag = false;
				Global.SyncResult.FeiertagMessage = e.Message;
				Log.Manager.Add("Valnezo.LocalDatabase.Tables.Feiertag:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
			}
			// Reset in both outcomes so the next Sync call can run.
			Manager.Syncing = Syncing =  false;
		}
        #endregion
        #region Funktionen für die Auftragserstellung

        /// <summary>
        /// Keeps trying until the INSERT succeeds or the user picks Cancel in the retry dialog;
        /// returns true only after a successful insert.
        /// </summary>
        public static bool Create(String Name, DateTime date, Boolean typ1, Boolean typ2) {
			bool createComplete = false;
			bool cancel = false;

			while (!createComplete && !cancel) {
				try {
					using (MySqlConnection Connection = Manager.NewConnection) {
						if (Connection != null) {

							using (MySqlCommand command = new MySqlCommand("INSERT INTO `" + Tables.Feiertag.TableName + "` SET `name` = @name, `typ1` = @typ1, `typ2` = @typ2, `date` = @date, `guid` = @guid, `crdate` = NOW()", Connection)) {
								// Each attempt asks FreeGuid for a guid unused in the local table;
								// crdate is set by the server with NOW().
								command.Parameters.AddWithValue("@guid", Tables.Feiertag.FreeGuid.ToByteArray());
								command.Parameters.AddWithValue("@typ1", typ1 ? 1 : 0);
								command.Parameters.AddWithValue("@typ2", typ2 ? 1 : 0);
								command.Parameters.AddWithValue("@name", Name);
								command.Parameters.AddWithValue("@date", date);

								command.Prepare();
								Manager.DatabaseQuery(null, command);

								command.ExecuteNonQuery();
								createComplete = true;
							}
						}
						Manager.Release(Connection);
						// A missing connection is turned into an exception after release so it
						// reaches the same retry dialog as a failed insert.
						if (Connection == null) throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank");
					}
				} catch {
					// The dialog is owned by Global.CurrentForm when one is set and is shown
					// without an owner otherwise.
					if (Global.CurrentForm == null) 
						cancel = MessageBox.Show("Fehler beim anlegen der Gruppe.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
					else
						cancel = MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Gruppe.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
				}
			}

			// The new row is not put into Cache here; it becomes an object only once NachId or
			// Alle reads it.
			if (cancel) return false;

			return true;

		}
        
		#endregion
	}
}
