/*
 * Keeps rows of the local beton_extended_component table as cached record objects and keeps that
 * table in step with the remote server's copy. The loaders NachId, NachRezept and Alle pass each
 * reader position to ParseFromResult, which fills the one instance per id held in the static
 * Cache, so lookups of an id share one object while it stays cached. Property setters flag unsaved
 * changes, Save writes them back with a fresh tstamp, and Delete marks the row deleted remotely
 * before removing it locally. Sync compares the tstamp values of both tables and copies whole rows
 * toward the side that is older, and Create inserts rows under a GUID not yet used locally.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using Valnezo.Log;
using Valnezo.LocalDatabase.Tables;
using MySqlConnector;
using System.Data;

namespace Valnezo.LocalDatabase.Tables
{
	/// <summary>
	/// One instance stands for one row, keyed by its binary 16-byte id; instances are made only
	/// through ParseFromResult, which registers them in Cache.
	/// </summary>
	public class ExtendedBetonComponent : DatabaseTable, IDisposable, IRecord
	{
		public const string TableName = "beton_extended_component";
		/// <summary>
		/// Shared by NachId, NachRezept, Alle, ParseFromResult and Delete; ParseFromResult
		/// refreshes an existing entry in place instead of replacing it, so references held by
		/// callers see reloaded values.
		/// </summary>
		protected static Dictionary<Guid, ExtendedBetonComponent> Cache = new Dictionary<Guid, ExtendedBetonComponent>() { };
		/// <summary>
		/// Set while Sync runs so that a second call returns at once instead of starting an
		/// overlapping sync.
		/// </summary>
		public static bool Syncing = false;

		// Database columns
		private Guid? id = null;
		/// <summary>
		/// Parent and component are stored as 16-byte binary GUIDs; a NULL column is loaded as
		/// Guid.Empty.
		/// </summary>
		private Guid parent = Guid.Empty;
		private Guid component = Guid.Empty;
		/// <summary>
		/// Loaded with GetUInt16 and created from a ushort, so values read from the database stay
		/// within 0 to 65535.
		/// </summary>
		private uint sorting = 0;
		private decimal amount = 0;
		private bool seperate = false;



		/// <summary>
		/// Record which cannot be created or deleted
		/// </summary>
		public const bool LocalMaster = false;

		/// <summary>
		/// Record which cannot be created or deleted
		/// </summary>
		public const bool RemoteMaster = false;


		#region Constructor & Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		protected ExtendedBetonComponent() {
			// Tracking starts off so the property assignments made while ParseFromResult fills the
			// record do not mark it as changed; ParseFromResult switches it on at the end.
			TrackChanges = false;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~ExtendedBetonComponent() {
			// Runs the same field reset as Dispose, since Dispose(bool) does the same work whether
			// or not disposing is true.
			Dispose(false);
		}

		#endregion

		#region IDisposable Support
		private bool disposed = false; // To detect redundant calls

		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the object
		/// </summary>
		/// <param name="disposing">Set to true, to remove the object from the cache</param>
		protected virtual void Dispose(bool disposing) {
			// The disposed flag makes repeated calls, including the finalizer after a manual
			// Dispose, do nothing.
			if (!disposed) {
				if (disposing) {}

				// Every property setter throws RecordDeletedException while Deleted is true, so
				// the flag is cleared for the reset and restored at the end; a record removed by
				// Delete keeps reporting Deleted after it has been disposed.
				bool deleted = Deleted;
				Deleted = false;

				// Clears both ids, so after disposal OriginalId has no value and any later Save or
				// Delete call cannot address a row.
				id = OriginalId = null;
				Parent = Component = Guid.Empty;

				Timestamp = null;
				Sorting = 0;
				Amount = 0;

				// Tracking is switched off before ChangesMade is cleared, so the reset does not
				// leave the record marked as changed.
				TrackChanges = false;
				ChangesMade = false;

				disposed = true;
				Deleted = deleted;
			}
		}
		#endregion




		#region Properties

		/// <summary>
		/// The UUID of the record
		/// </summary>
		public Guid? Id {
			// Every setter below follows the same rule: it throws once the record is marked
			// deleted, and it sets ChangesMade only while TrackChanges is on, which
			// ParseFromResult turns on only after it has loaded the row.
			get {
				return id;
			}
			// Save uses OriginalId in its WHERE clause and does not put the id column in its SET
			// list, so assigning a new Id here does not change the stored row's key.
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				id = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}

		/// <summary>
		/// The original index (if Index was being changed)
		/// </summary>
		protected Guid? OriginalId { get; set; }

		/// <summary>
		/// Timestamp of when this record was created
		/// </summary>
		public DateTime? CreateDate { get; private set; } = null;

		/// <summary>
		/// The recipe this entry belongs to; NachRezept selects rows by this column.
		/// </summary>
		public Guid Parent {
			get {
				return parent;
			}
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				parent = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}

		public Guid Component {
			get {
				return component;
			}
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				component = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}

		/// <summary>
		/// Defines the order of a recipe's entries, since NachRezept sorts by this column.
		/// </summary>
		public uint Sorting {
			get {
				return sorting;
			}
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				sorting = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}

		public decimal Amount {
			get {
				return amount;
			}
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				amount = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}

		public bool Seperate {
			get {
				return seperate;
			}
			set {
				if (Deleted) { throw new RecordDeletedException("The record, which should be changed is already marked as deleted."); }
				seperate = value;
				if (TrackChanges) { ChangesMade = true; }
			}
		}
		#endregion




		#region Static functions

		/// <summary>
		/// Returns a new instanc. based on the database row referenced by the Id
		/// </summary>
		/// <param name="id"></param>
		public static ExtendedBetonComponent NachId(Guid id) {
			// Uses a cached instance if one exists; no database query runs in that case.
			return NachId(id, false);
		}

		/// <summary>
		/// Returns a new instanc. based on the database row referenced by the Id
		/// </summary>
		/// <param name="id"></param>
		/// <param name="forceReload">If a already existing instance should be updated, or a cache object returned</param>
		public static ExtendedBetonComponent NachId(Guid id, bool forceReload) {
			// With forceReload the row is read again and ParseFromResult writes it into the
			// existing cached object, which discards that object's unsaved changes; Reload relies
			// on this.
			if (Cache.ContainsKey(id) && !forceReload) {
				return Cache[id];
			} else {
				using (MySqlConnection conn = Manager.NewConnection) {
					if (conn != null) {
						using (MySqlCommand query = new MySqlCommand("SELECT * FROM `"+TableName+"` WHERE id = @id", conn)) {
							query.Parameters.AddWithValue("@id", id.ToByteArray());
							Manager.DatabaseQuery(null, query);
							query.Prepare();

							try {
								using (MySqlDataReader result = query.ExecuteReader()) {
									// Only the first row is used because the method returns inside
									// the loop; the id is the key, so one row at most is expected.
									while (result.Read()) {
										return ParseFromResult(result);
									}
								}
							} catch (Exception ex) {
								// Errors are logged as warnings and the method falls through to
								// return null, so callers get null both for a missing row and for
								// a failed query.
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
							}
						}
					}
					Manager.Release(conn);
				}
				// Also reached when no connection could be opened.
				return null;
			}
		}

		/// <summary>
		/// Returns a collection with all records of the given recipe within the local database
		/// </summary>
		public static GuidRecordCollection<ExtendedBetonComponent> NachRezept(Guid Rezept) {
			// Returns an empty collection when there is no connection or the query fails, because
			// the error is only logged.
			var result = new GuidRecordCollection<ExtendedBetonComponent>();

			using (MySqlConnection conn = Manager.NewConnection) {
				if (conn != null) {
					using (MySqlCommand query = new MySqlCommand("SELECT * FROM `"+TableName+"` WHERE parent = @parent ORDER BY sorting", conn)) {
						query.Parameters.AddWithValue("@parent", Rezept.ToByteArray());
						Manager.DatabaseQuery(null, query);
						query.Prepare();

						try {
							using (MySqlDataReader reader = query.ExecuteReader()) {
								while (reader.Read()) {
									byte[] tmpCId = new byte[16];
									reader.GetBytes(reader.GetOrdinal("id"), 0, tmpCId, 0, 16);
									var id = new Guid(tmpCId);
									// Cached entries are reused without re-reading the row, so a
									// cached record with unsaved changes keeps them; only ids not
									// yet cached are parsed and added to Cache.
									if (!Cache.ContainsKey(id)) {
										result.Add(id, ParseFromResult(reader));
									} else {
										result.Add(id, Cache[id]);
									}
								}
							}
						} catch (Exception ex) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
			return result;
		}

		/// <summary>
		/// Returns a collection with all records within the local database
		/// </summary>
		public static GuidRecordCollection<ExtendedBetonComponent> Alle() {
			// Without reload, cached records are returned as they are in memory, and only uncached
			// rows are parsed from the database.
			return Alle(false);
		}

		/// <summary>
		/// Returns a collection with all records within the local database
		/// </summary>
		public static GuidRecordCollection<ExtendedBetonComponent> Alle(bool forceReload) {
			var result = new GuidRecordCollection<ExtendedBetonComponent>();

			using (MySqlConnection conn = Manager.NewConnection) {
				if (conn != null) {
					using (MySqlCommand query = new MySqlCommand("SELECT * FROM `"+TableName+"`", conn)) {
						Manager.DatabaseQuery(null, query);

						try {
							using (MySqlDataReader reader = query.ExecuteReader()) {
								while (reader.Read()) {
									byte[] tmpCId = new byte[16];
									reader.GetBytes(reader.GetOrdinal("id"), 0, tmpCId, 0, 16);
									var id = new Guid(tmpCId);
									// With forceReload set, every row is parsed again into its
									// cached instance; otherwise only ids missing from Cache are
									// parsed.
									if (!Cache.ContainsKey(id) | forceReload) {
										result.Add(id, ParseFromResult(reader));
									} else {
										result.Add(id, Cache[id]);
									}
								}
							}
						} catch (Exception ex) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
			return result;
		}

		/// <summary>
		/// Empties the table
		/// </summary>
		public static void Purge() {
			// Removes every row from the local table; the remote table and the instances in Cache
			// are not changed here.
			using (MySqlConnection conn = Manager.NewConnection) {
				if (conn != null) {
					using (MySqlCommand query = new MySqlCommand("TRUNCATE `"+TableName+"`", conn)) {
						Manager.DatabaseQuery(null, query);
						query.Prepare();
						try {
							query.ExecuteNonQuery();
						} catch (Exception ex) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
		}


		/// <summary>
		/// Returns a new instance from the database result
		/// </summary>
		/// <param name="result"></param>
		protected static ExtendedBetonComponent ParseFromResult(MySqlDataReader result) {
			// The lock keeps the check of Cache, the insertion and the filling of one record from
			// interleaving with another parse.
			lock (Cache) {
				try {
					ExtendedBetonComponent record;

					byte[] tmpCId = new byte[16];
					result.GetBytes(result.GetOrdinal("id"), 0, tmpCId, 0, 16);
					var id = new Guid(tmpCId);

					// An existing instance is refilled in place and its tracking is switched off
					// first, so the assignments below neither raise ChangesMade nor create a
					// second object for the same id.
					if (Cache.ContainsKey(id)) {
						record = Cache[id];
						record.TrackChanges = false;
						record.ChangesMade = false;
					} else {
						record = new ExtendedBetonComponent();
						Cache.Add(id, record);
					}

					// Id and OriginalId start equal; Save and Delete address the row through
					// OriginalId.
					record.Id = record.OriginalId = id;
					// Each column is read on its own with a fallback, so a missing or unreadable
					// value gives a default (MinValue, 0, false, null) instead of failing the
					// whole record.
					try { record.CreateDate = result.GetDateTime("crdate"); } catch { record.CreateDate = DateTime.MinValue; }
					try { record.Sorting = result.GetUInt16("sorting"); } catch { record.Sorting = 0; }
					// The column is read as a number and any value above zero counts as true; for
					// example 1 gives true and 0 gives false.
					try {record.Seperate = (result.GetUInt16("seperate") > 0); } catch { record.Seperate = false; }
					try { record.Amount = result.GetDecimal("amount"); } catch { record.Amount = 0; }
					try { record.Timestamp = result.GetDateTime("tstamp"); } catch { record.Timestamp = null; }
					// A NULL reference column becomes Guid.Empty instead of an exception from
					// GetBytes.
					if (result.IsDBNull(result.GetOrdinal("parent"))) {
						record.Parent = Guid.Empty;
					} else {
						byte[] tmpP = new byte[16];
						result.GetBytes(result.GetOrdinal("parent"), 0, tmpP, 0, 16);
						record.Parent = new Guid(tmpP);
					}
					if (result.IsDBNull(result.GetOrdinal("component"))) {
						record.Component = Guid.Empty;
					} else {
						byte[] tmpC = new byte[16];
						result.GetBytes(result.GetOrdinal("component"), 0, tmpC, 0, 16);
						record.Component = new Guid(tmpC);
					}
					// Tracking is switched on only after every field has been set, so the record
					// starts without pending changes.
					record.TrackChanges = true;
					return record;
				} catch (Exception ex) {
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
					return null;
				}
			}
		}

		#endregion Static functions

		#region Functions

		/// <summary>
		/// Saves the current instance, if any changes were made
		/// </summary>
		public void Save() {
			// Without pending changes no connection is opened.
			if (ChangesMade) {
				using (MySqlConnection conn = Manager.NewConnection) {
					if (conn != null) {
						using (MySqlCommand query = new MySqlCommand("UPDATE `"+TableName+@"`"+
								" SET parent = @parent,"+
								" component = @component,"+
								" amount = @amount,"+
								" sorting = @sorting,"+
								" seperate = @seperate,"+
								" tstamp = NOW()"+
								" WHERE id = @oid",
						conn)) {
							// Values come from the backing fields, so the row receives exactly
							// what the setters stored.
							query.Parameters.AddWithValue("@amount", amount);
							query.Parameters.AddWithValue("@component", component.ToByteArray());
							query.Parameters.AddWithValue("@parent", parent.ToByteArray());
							query.Parameters.AddWithValue("@sorting", sorting);
							query.Parameters.AddWithValue("@seperate", seperate);
							// OriginalId must have a value here; on a disposed record it is null
							// and .Value throws InvalidOperationException.
							query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

							Manager.DatabaseQuery(this, query);
							query.Prepare();

							try {
								query.ExecuteNonQuery();
								// Cleared only after the statement succeeds, so a failed save
								// leaves the record marked as changed for a later attempt.
								ChangesMade = false;
							} catch (Exception ex) {
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
							}
						}
					}
					Manager.Release(conn);
				}
			}
		}

		/// <summary>
		/// Deletes the current row
		/// </summary>
		public void Delete() {
			// The row is first marked deleted on the server, with tstamp zeroed, so the next Sync
			// removes it on other clients too. Only if that succeeded is it deleted from the
			// local table.
			bool remoteDone = false;
			using (MySqlConnection conn = RemoteDatabase.Manager.NewConnection) {
				if (conn != null) {
					using (MySqlCommand query = new MySqlCommand("UPDATE `"+TableName+"`"+
							" SET tstamp = \"0000-00-00 00:00:00\", deleted = 1"+
							" WHERE id = @oid",
					conn)) {
						// The row is addressed by OriginalId, the id under which it was loaded.
						query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

						Manager.DatabaseQuery(this, query);
						query.Prepare();

						try {
							query.ExecuteNonQuery();
							remoteDone = true;
						} catch (Exception ex) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
			// When the server could not be updated, the local row, the Cache entry and the record
			// object all stay untouched.
			if (!remoteDone) {
				return;
			}

			using (MySqlConnection conn = Manager.NewConnection) {
				if (conn != null) {
					using (MySqlCommand query = new MySqlCommand("DELETE FROM `"+TableName+"`"+
							" WHERE id = @oid",
					conn)) {
						query.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

						Manager.DatabaseQuery(this, query);
						query.Prepare();

						try {
							query.ExecuteNonQuery();
							// Removing the cache entry means a later NachId for this id builds a
							// new instance instead of returning this one.
							if (Cache.ContainsKey(OriginalId.Value)) { Cache.Remove(OriginalId.Value); }
							Deleted = true;
							// Deleted is set before Dispose, so the disposed object still reports
							// itself as deleted and its setters keep throwing.
							Dispose();
						} catch (Exception ex) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(conn);
			}
		}

		/// <summary>
		/// Resets any unsaved changes
		/// </summary>
		public void Reload() {
			// NachId with forceReload refills the cached instance for this id, which is this
			// object unless Delete removed it; if the row no longer exists, nothing changes.
			if (OriginalId != null) { NachId(OriginalId.Value, true); }
		}

		/// <summary>
		/// Loads and syncs database columns with the server
		/// </summary>
		public static void Sync() {
            // Skips the run when this table is already syncing or when the Manager has paused
            // syncing.
            if (Syncing) return;
            if (Manager.PauseSync) return;
            Manager.Syncing = Syncing = true;


            Global.ProgressForm.ProgressCallback("ExtendedBetonComponent sync", 0, 0, false);

            try {
                using (MySqlConnection localConnection = Manager.NewConnection)
				using (MySqlConnection remoteConnection = RemoteDatabase.Manager.NewConnection) {
					var localTable = new Dictionary<Guid, DateTime>();
					var remoteTable = new Dictionary<Guid, DateTime>();

					// IN lists use named parameters @id1, @id2 and so on; each dictionary maps a
					// parameter name to a 16-byte id, so its keys can be joined straight into the
					// SQL text.
					var localDownloads = new Dictionary<string, byte[]>();
					var localUploads = new Dictionary<string, byte[]>();
					var localCreates = new List<Guid>();
					var localDeletes = new List<Guid>();
					var remoteLoads = new Dictionary<string, byte[]>();
					var remoteModified = new Dictionary<string, byte[]>();
					var remoteDeleted = new Dictionary<string, byte[]>();

					Guid mysqlId;
					int i;
					uint progressMax, progress;

					//Check for records which need to be deleted
					i = 0;
					// Rows marked deleted on the server are read first and removed locally before
					// the local ids are listed, so they are not then seen as local-only rows and
					// sent back to the server.
					using (MySqlCommand remoteQuery = new MySqlCommand(
							"SELECT `id` FROM `"+TableName+"` WHERE deleted = 1",
					remoteConnection)) {
						using (MySqlDataReader remoteResult = remoteQuery.ExecuteReader()) {
							while (remoteResult.Read()) {
								i++;
								byte[] tmpId = new byte[16];
								remoteResult.GetBytes(remoteResult.GetOrdinal("id"), 0, tmpId, 0, 16);
								remoteDeleted.Add("@id"+i,tmpId);
							}
							remoteResult.Close();
						}
					}

					// Skipped when the list is empty, because an empty IN () list is not valid
					// SQL.
					if (remoteDeleted.Count > 0) {
						using (MySqlCommand localQuery = new MySqlCommand(
								"DELETE FROM `"+TableName+"` WHERE id IN (" + string.Join(",", remoteDeleted.Keys.Select(x => x).ToArray()) + ")",
						localConnection)) {
							foreach (var param in remoteDeleted) {
								localQuery.Parameters.AddWithValue(param.Key, param.Value);
							}
							Manager.DatabaseQuery(null, localQuery);
							localQuery.Prepare();
							localQuery.ExecuteNonQuery();
						}
					}

					using (MySqlCommand localQuery = new MySqlCommand(
							"SELECT `id`, `tstamp` FROM `"+TableName+"`",
					localConnection)) {
						using (MySqlDataReader localResult = localQuery.ExecuteReader()) {
							while (localResult.Read()) {
								byte[] tmpId = new byte[16];
								localResult.GetBytes(localResult.GetOrdinal("id"), 0, tmpId, 0, 16);
								mysqlId = new Guid(tmpId);
								localTable.Add(mysqlId, localResult.GetDateTime("tstamp"));
							}
							localResult.Close();
						}
					}
					// Rows marked deleted on the server are left out, so only live remote rows are
					// compared.
					using (MySqlCommand remoteQuery = new MySqlCommand(
							"SELECT `id`, `tstamp` FROM `"+TableName+"` WHERE deleted = 0",
					remoteConnection)) {
						using (MySqlDataReader remoteResult = remoteQuery.ExecuteReader()) {
							while (remoteResult.Read()) {
								byte[] tmpId = new byte[16];
								remoteResult.GetBytes(remoteResult.GetOrdinal("id"), 0, tmpId, 0, 16);
								mysqlId = new Guid(tmpId);
								remoteTable.Add(mysqlId, remoteResult.GetDateTime("tstamp"));
							}
							remoteResult.Close();
						}
					}

					i = 0;
					// Sorts each local id by comparing timestamps. An id missing remotely goes to
					// localDownloads and is later inserted on the server. If remote tstamp is
					// older (say 10:00 remote and 10:05 local) the id goes to localCreates and the
					// server row is updated. If remote tstamp is newer the id goes to localDeletes
					// and the local row is updated from the server. Equal timestamps mean no
					// transfer.
					foreach (var id in localTable.Keys) {
						if (!remoteTable.ContainsKey(id)) {
							// Need to be created remotely
							i++;
							localDownloads.Add("@id"+i, id.ToByteArray());
						} else {
							if (remoteTable[id] < localTable[id]) {
								// Need to be uploaded to remote table
								localCreates.Add(id);
							} else if (remoteTable[id] > localTable[id]) {
								// Need to be downloaded from remote table
								localDeletes.Add(id);
							}
						}
					}

					i = 0;
					// Ids that exist only on the server are collected for a local insert.
					foreach (var id in remoteTable.Keys) {
						if (!localTable.ContainsKey(id)) {
							// Need to be downloaded
							i++;
							remoteLoads.Add("@id"+i, id.ToByteArray());
						}
					}

					// The two download sets are merged with fresh numbering so parameter names
					// stay unique; for example two ids in remoteLoads become @id1 and @id2 and one
					// id in localDeletes becomes @id3.
					i = 0;
					foreach(var pair in remoteLoads) {
						i ++;
						remoteModified.Add("@id"+i,pair.Value);
					}
					foreach(var pair in localDeletes) {
						i ++;
						remoteModified.Add("@id"+i,pair.ToByteArray());
					}
					// The same merge for uploads: ids missing on the server first, then ids that
					// are newer locally.
					i = 0;
					foreach(var pair in localDownloads) {
						i ++;
						localUploads.Add("@id"+i,pair.Value);
					}
					foreach(var pair in localCreates) {
						i ++;
						localUploads.Add("@id"+i,pair.ToByteArray());
					}
					

					// The progress maximum is the number of rows to transfer in both directions;
					// each transferred row advances progress by one.
					progressMax = (uint)(remoteModified.Count+localUploads.Count);
					progress = 0;
					Global.ProgressForm.ProgressCallback("ExtendedBetonComponent sync", progressMax, progress, false);

					// Download from remote and apply locally
					if (remoteModified.Count > 0) {
						using (MySqlCommand remoteQuery = new MySqlCommand(
								"SELECT `"+TableName+"`.* FROM `"+TableName+"` WHERE id IN (" + string.Join(",", remoteModified.Keys.Select(x => x).ToArray()) + ")",
						remoteConnection)) {
							foreach (var param in remoteModified) {
								remoteQuery.Parameters.AddWithValue(param.Key, param.Value);
							}
							Manager.DatabaseQuery(null, remoteQuery);
							using (MySqlDataReader remoteResult = remoteQuery.ExecuteReader()) {
								while (remoteResult.Read()) {
									byte[] tmpId = new byte[16];
									remoteResult.GetBytes(remoteResult.GetOrdinal("id"), 0, tmpId, 0, 16);
									mysqlId = new Guid(tmpId);

									bool isNew = false;
									foreach(var a in remoteLoads.Values) {
										// A row counts as new only if its id came from
										// remoteLoads, that is it does not exist locally; ids from
										// localDeletes already exist there and get an UPDATE.
										if (ByteArrayCompare(tmpId,a)) {
											isNew = true;
											break;
										}
									}

									using (MySqlCommand localQuery = new MySqlCommand(isNew ?
												"INSERT INTO `"+TableName+"` SET seperate = @seperate,sorting = @sorting,amount = @amount,parent = @parent,component = @component, tstamp = @tstamp, `crdate`=@crdate, id = @id" :
												"UPDATE `"+TableName+"` SET seperate = @seperate,sorting = @sorting,amount = @amount,parent = @parent,component = @component, `crdate`=@crdate,tstamp = @tstamp WHERE id = @id", localConnection)) {
										progress++;
										Global.ProgressForm.ProgressCallback("ExtendedBetonComponent sync", progressMax, progress, false);
										localQuery.Parameters.AddWithValue("@id",tmpId);
										// Non primary table content
										localQuery.Parameters.AddWithValue("@crdate",remoteResult.GetDateTime("crdate"));
										// The remote tstamp is copied unchanged, so afterwards
										// both sides hold the same timestamp and the next Sync
										// finds nothing to do for this row.
										localQuery.Parameters.AddWithValue("@tstamp",remoteResult.GetDateTime("tstamp"));
										localQuery.Parameters.AddWithValue("@sorting",remoteResult.GetUInt16("sorting"));
										localQuery.Parameters.AddWithValue("@seperate",remoteResult.GetUInt16("seperate"));
										localQuery.Parameters.AddWithValue("@amount",remoteResult.GetDecimal("amount"));
										if (remoteResult.IsDBNull(remoteResult.GetOrdinal("parent"))) {
											// A NULL remote reference is written as NULL locally
											// instead of an empty GUID.
											localQuery.Parameters.AddWithValue("@parent",null);
										} else {
											byte[] refId = new byte[16];
											remoteResult.GetBytes(remoteResult.GetOrdinal("parent"), 0, refId, 0, 16);
											localQuery.Parameters.AddWithValue("@parent",refId);
										}
										if (remoteResult.IsDBNull(remoteResult.GetOrdinal("component"))) {
											localQuery.Parameters.AddWithValue("@component",null);
										} else {
											byte[] refId = new byte[16];
											remoteResult.GetBytes(remoteResult.GetOrdinal("component"), 0, refId, 0, 16);
											localQuery.Parameters.AddWithValue("@component",refId);
										}
										Manager.DatabaseQuery(null, localQuery);
										localQuery.Prepare();
										localQuery.ExecuteNonQuery();
										// The row is read back with forceReload so a cached
										// instance picks up the downloaded values, replacing any
										// unsaved edits it held.
										NachId(mysqlId, true);
									}
								}
								remoteResult.Close();
							}
						}
					}

					// Upload local changes to remote
					if (localUploads.Count > 0) {
						using (MySqlCommand localQuery = new MySqlCommand(
								"SELECT `"+TableName+"`.* FROM `"+TableName+"` WHERE id IN (" + string.Join(",", localUploads.Keys.Select(x => x.ToString()).ToArray()) + ")",
						localConnection)) {
							foreach (var param in localUploads) {
								localQuery.Parameters.AddWithValue(param.Key, param.Value);
							}
							Manager.DatabaseQuery(null, localQuery);
							localQuery.Prepare();
							using (MySqlDataReader localResult = localQuery.ExecuteReader()) {
								while (localResult.Read()) {
									byte[] tmpId = new byte[16];
									localResult.GetBytes(localResult.GetOrdinal("id"), 0, tmpId, 0, 16);
									mysqlId = new Guid(tmpId);

									bool isNew = false;
									// A row is inserted on the server only if its id came from
									// localDownloads, that is it is missing remotely; the others
									// replace the existing server row.
									foreach(var a in localDownloads.Values) {
										if (ByteArrayCompare(tmpId,a)) {
											isNew = true;
											break;
										}
									}

									using (MySqlCommand remoteQuery = new MySqlCommand(isNew ? 
												"INSERT INTO `"+TableName+"` SET seperate = @seperate,sorting = @sorting,amount = @amount,parent = @parent,component = @component, `crdate`=@crdate,tstamp = @tstamp, id = @id" :
												"UPDATE `"+TableName+"` SET seperate = @seperate,sorting = @sorting,amount = @amount,parent = @parent,component = @component, `crdate`=@crdate,tstamp = @tstamp WHERE "+
												"    id = @id", remoteConnection)) {
										progress++;
										Global.ProgressForm.ProgressCallback("ExtendedBetonComponent sync", progressMax, progress, false);
										remoteQuery.Parameters.AddWithValue("@id",tmpId);
										// Non primary table content
										remoteQuery.Parameters.AddWithValue("@crdate",localResult.GetDateTime("crdate"));
										// The local tstamp is sent unchanged, so both copies end
										// up with equal timestamps.
										remoteQuery.Parameters.AddWithValue("@tstamp",localResult.GetDateTime("tstamp"));
										remoteQuery.Parameters.AddWithValue("@sorting",localResult.GetUInt16("sorting"));
										remoteQuery.Parameters.AddWithValue("@seperate",localResult.GetUInt16("seperate"));
										remoteQuery.Parameters.AddWithValue("@amount",localResult.GetDecimal("amount"));
										if (localResult.IsDBNull(localResult.GetOrdinal("parent"))) {
											remoteQuery.Parameters.AddWithValue("@parent",null);
										} else {
											byte[] refId = new byte[16];
											localResult.GetBytes(localResult.GetOrdinal("parent"), 0, refId, 0, 16);
											remoteQuery.Parameters.AddWithValue("@parent",refId);
										}
										if (localResult.IsDBNull(localResult.GetOrdinal("component"))) {
											remoteQuery.Parameters.AddWithValue("@component",null);
										} else {
											byte[] refId = new byte[16];
											localResult.GetBytes(localResult.GetOrdinal("component"), 0, refId, 0, 16);
											remoteQuery.Parameters.AddWithValue("@component",refId);
										}
										Manager.DatabaseQuery(null, remoteQuery);
										remoteQuery.Prepare();
										remoteQuery.ExecuteNonQuery();
									}
								}
								localResult.Close();
							}
						}
					}
				}
                // Success and failure are reported through Global.SyncResult; on failure the
                // message of the exception is stored, and transfers completed before the failure
                // are not rolled back.
                Global.SyncResult.ExtendedBetonComponent = true;
                Global.SyncResult.ExtendedBetonComponentMessage = "";
            } catch (Exception ex) {
                Global.SyncResult.ExtendedBetonComponent = false;
                Global.SyncResult.ExtendedBetonComponentMessage = ex.Message;
				Log.Manager.Add("Valnezo.LocalDatabase.Tables.ExtendedBetonComponent:Sync","Fehler bei der Datenbankabfrage",ex,Log.Type.Warning);
            }

			Manager.Syncing = Syncing = false;
		}

		/// <summary>
		/// Returns a free randomly generated GUID
		/// </summary>
		public static Guid FreeGuid {
			// Draws random GUIDs until one is not present as an id in the local table; it opens
			// its own connection, separate from the caller's.
			get {
				Guid guid;
				using (MySqlConnection conn = Manager.NewConnection) {
					while(true) {
						guid = Guid.NewGuid();
						using (MySqlCommand query = new MySqlCommand("SELECT COUNT(*) FROM `"+TableName+"` WHERE `id` = @id", conn)) {
							query.Parameters.AddWithValue("@id", guid.ToByteArray());
							query.Prepare();
							Manager.DatabaseQuery(null, query);
							// COUNT(*) comes back as a long, so the cast matches the type returned
							// by the provider.
							if ((long)query.ExecuteScalar() == 0) break;
						}
					}
				}
				return guid;
			}
		}

		/// <summary>
		/// Inserts one row and returns true, or returns false when the user cancels after a
		/// failure; the new id is neither returned nor added to Cache, so callers reload, for
		/// example with NachRezept, to see the record.
		/// </summary>
		public static bool Create(Guid Parent, Guid Component, decimal Amount, ushort Sorting, bool Seperate) {
			bool success = false;
			bool abort = false;
			do {
				try {
					using (MySqlConnection conn = Manager.NewConnection) {
						if (conn != null) {
							using (MySqlCommand query = new MySqlCommand(
									"INSERT INTO `"+TableName+"` SET `parent` = @parent, `component` = @component, `amount` = @amount, `sorting` = @sorting, `seperate` = @seperate, `id` = @id, `crdate` = NOW()",
							conn)) {
								// A fresh GUID is chosen on each attempt, so a retry never reuses
								// the id of the failed insert.
								query.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
								query.Parameters.AddWithValue("@parent", Parent.ToByteArray());
								query.Parameters.AddWithValue("@component", Component.ToByteArray());
								query.Parameters.AddWithValue("@amount", Amount);
								query.Parameters.AddWithValue("@sorting", Sorting);
								// The flag is stored as 1 or 0, matching the numeric read in
								// ParseFromResult where any value above zero means true.
								query.Parameters.AddWithValue("@seperate", (Seperate ? 1 : 0));
								query.Prepare();

								Manager.DatabaseQuery(null, query);

								query.ExecuteNonQuery();
								success = true;
							}
						} else {
							// A missing connection is raised as an exception so that it reaches
							// the same retry prompt as a failed insert.
							throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
						}
						Manager.Release(conn);
					}
				} catch {
					// Any failure asks the user to retry; Retry runs the loop again and Cancel
					// sets abort, which ends the loop and makes the method return false. The
					// dialog is owned by Global.CurrentForm when one is set.
					abort = (Global.CurrentForm == null ?
						MessageBox.Show("Fehler beim anlegen der Rezeptzutat.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation)
						:MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Rezeptzutat.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation)
					) == DialogResult.Cancel;
				}
			} while (!success && !abort);
			if (abort) { return false; }
			return true;
		}
		#endregion Functions
	}
}
