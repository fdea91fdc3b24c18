/*
 * Maps rows of the local `discounts_articles` table, each linking an article id to a discount id,
 * onto cached objects and keeps that table in step with the same table in a remote database. Reads
 * go through ParseFromResult, which keeps one instance per id in the static Cache and refreshes it
 * in place, so ById, All and Reload hand out shared objects. Property setters flag ChangesMade
 * once tracking is on, and Save writes such changes back with a fresh timestamp. Delete first
 * flags the row as deleted remotely and removes it locally only when that worked. Sync drops the
 * remotely flagged rows, then copies missing or newer rows each way by comparing timestamps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using Valnezo;
using Valnezo.Log;
using static Valnezo.Configuration;

namespace Valnezo.LocalDatabase.Tables
{
	/// <summary>
	/// Ids and both link columns are stored as 16-byte binary values made by Guid.ToByteArray and
	/// read back with new Guid(byte[]).
	/// </summary>
	public class RabattsatzArtikel : DatabaseTable, IDisposable, IRecord
	{
		public const string TableName = "discounts_articles";

		/// <summary>
		/// One shared instance per id. Entries are added only in ParseFromResult, under a lock on
		/// this dictionary. They are removed by Delete, by Sync for remotely deleted rows, or all
		/// at once by the static Delete.
		/// </summary>
		protected static Dictionary<Guid, RabattsatzArtikel> Cache = new Dictionary<Guid,RabattsatzArtikel>();
		/// <summary>
		/// Set while Sync runs, so a second call during a sync returns at once. It is reset after
		/// the try/catch, so it is cleared even when the sync fails.
		/// </summary>
		public static bool Syncing = false;

		public Guid? Id
		{
			get { return id; }
			// Throws once the record is marked deleted. The change flag is set only while
			// TrackChanges is on; ParseFromResult switches tracking off while filling fields, so
			// loading a row does not count as a change.
			set
			{
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

				id = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		private Guid? id = null;

		/// <summary>
		/// Id as last read from the database; Reload looks the row up by this value.
		/// </summary>
		protected Guid? OriginalId { get; set; } = null;
		/// <summary>
		/// Filled only when parsing, so Save never writes it.
		/// </summary>
		public DateTime? CreateDate { get; private set; } = null;
		public Guid? Artikel
		{
			get { return artikel; }
			// Same deleted check and change tracking as Id.
			set
			{
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

				artikel = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		private Guid? artikel = null;

		public Guid? Rabatt
		{
			get { return rabatt; }
			// Same deleted check and change tracking as Id.
			set
			{
				if (Deleted)
					throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");

				rabatt = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		private Guid? rabatt = null;

		public const bool LocalMaster = false;
		public const bool RemoteMaster = false;

		/// <summary>
		/// Protected, so instances come from ParseFromResult. Tracking starts off and is switched
		/// on after the fields are filled.
		/// </summary>
		protected RabattsatzArtikel() : base()
		{
			TrackChanges = false;
		}

		~RabattsatzArtikel()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
				}

				// Deleted is lowered for a moment because the Id setter throws on a deleted
				// record. It is restored at the end, so a record disposed by Delete stays marked
				// deleted and rejects later changes.
				bool d = Deleted;
				Deleted = false;
				OriginalId = null;
				Id = null;
				Timestamp = null;
				// Id = null above may set ChangesMade while tracking is still on, so tracking is
				// turned off and the flag cleared after it.
				TrackChanges = false;
				ChangesMade = false;
				disposed = true;
				Deleted = d;
			}
		}

		/// <summary>
		/// Get record by primary key id
		/// </summary>
		/// <param name="id">Primrary key to search for</param>
		/// <returns>RabattsatzArtikel instance, null on failure</returns>
		public static RabattsatzArtikel ById(Guid id)
		{
			return ById(id, false);
		}

		/// <summary>
		/// Get record by primary key id
		/// </summary>
		/// <param name="id">Primrary key to search for</param>
		/// <param name="forceReload">Force table fields reload, even on cache hit</param>
		/// <returns>RabattsatzArtikel instance, null on failure</returns>
		public static RabattsatzArtikel ById(Guid id, bool forceReload)
		{
			// A cache hit returns the shared instance without a query. With forceReload the row is
			// read again, and ParseFromResult overwrites the fields of that same cached instance.
			if (Cache.ContainsKey(id) && !forceReload)
				return Cache[id];

			using (MySqlConnection db = Manager.NewConnection)
			{
				if (db != null)
				{
					using (MySqlCommand sql = new MySqlCommand(@"SELECT * FROM `discounts_articles` WHERE id = @id", db))
					{
						sql.Parameters.AddWithValue("@id", id.ToByteArray());
						Manager.DatabaseQuery(null, sql);
						sql.Prepare();
						try
						{
							// Only the first row is parsed and returned. If no row matches, the
							// loop never runs and the method falls through to return null; errors
							// are logged and also give null.
							using (MySqlDataReader result = sql.ExecuteReader())
								while (result.Read())
									return RabattsatzArtikel.ParseFromResult(result);
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db);
			}
			return null;
		}

		/// <summary>
		/// Get all records
		/// </summary>
		/// <returns>Collection of RabattsatzArtikel instances, empty on failure</returns>
		public static GuidRecordCollection<RabattsatzArtikel> All()
		{
			return All(false);
		}

		/// <summary>
		/// Get all records
		/// </summary>
		/// <param name="forceReload">Force table fields reload, even on cache hit</param>
		/// <returns>Collection of RabattsatzArtikel instances, empty on failure</returns>
		public static GuidRecordCollection<RabattsatzArtikel> All(bool forceReload)
		{
			var results = new GuidRecordCollection<RabattsatzArtikel>();

			using (MySqlConnection db = Manager.NewConnection)
			{
				if (db != null)
				{
					using (MySqlCommand sql = new MySqlCommand(@"SELECT * FROM `discounts_articles` ORDER BY name ASC", db))
					{
						Manager.DatabaseQuery(null, sql);
						try
						{
							using (MySqlDataReader result = sql.ExecuteReader())
								while (result.Read())
								{
									byte[] thisId = new byte[16];
									result.GetBytes(result.GetOrdinal("id"), 0, thisId, 0, 16);
									Guid key = new Guid(thisId);

									// Rows whose id is already cached reuse that instance as it
									// is, without refreshing its fields from this row. Other rows
									// are parsed, which also adds them to the cache.
									if (!Cache.ContainsKey(key))
									{
										results.Add(key, ParseFromResult(result));
									}
									else
									{
										results.Add(key, Cache[key]);
									}
								}
						}
						catch (Exception ex)
						{
							// On an error the rows gathered so far are returned.
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db);
			}

			return results;
		}

		/// <summary>
		/// Delete all records in local database
		/// </summary>
		public static void Purge()
		{
			using (MySqlConnection db = Manager.NewConnection)
			{
				if (db != null)
				{
					// Empties only the local table; the Cache keeps its instances.
					using (MySqlCommand sql = new MySqlCommand(@"TRUNCATE `discounts_articles`", db))
					{
						Manager.DatabaseQuery(null, sql);
						sql.Prepare();
						try
						{
							sql.ExecuteNonQuery();
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db);
			}
		}

		/// <summary>
		/// Parse a RabattsatzArtikel instance from given result
		/// </summary>
		/// <param name="result">MySqlDataReader result containins record fields</param>
		/// <returns>RabattsatzArtikel instance, null on failure</returns>
		protected static RabattsatzArtikel ParseFromResult(MySqlDataReader result)
		{
			// The lock makes the lookup and the Add one step, so two readers parsing the same id
			// share one instance.
			lock (Cache)
				try
				{
					RabattsatzArtikel rabattsatzArtikel;
					byte[] thisId = new byte[16];
					result.GetBytes(result.GetOrdinal("id"), 0, thisId, 0, 16);
					Guid key = new Guid(thisId);
					if (Cache.ContainsKey(key))
					{
						rabattsatzArtikel = Cache[key];
						// Tracking is switched off on a reused instance so the setter calls below
						// don't flag it as changed. Any unsaved change flag is dropped because the
						// fields are overwritten.
						rabattsatzArtikel.TrackChanges = false;
						rabattsatzArtikel.ChangesMade = false;
					}
					else
					{
						rabattsatzArtikel = new RabattsatzArtikel();
						Cache.Add(key, rabattsatzArtikel);
					}

					rabattsatzArtikel.Id = key;
					rabattsatzArtikel.OriginalId = key;
					// A missing or unreadable link column becomes Guid.Empty instead of failing
					// the whole parse. The 16-byte buffer filled from the id is reused for both
					// columns.
					try
					{
						result.GetBytes(result.GetOrdinal("articles_guid"), 0, thisId, 0, 16);
						rabattsatzArtikel.Artikel = new Guid(thisId);
					}
					catch { rabattsatzArtikel.Artikel = System.Guid.Empty; }
					try
					{
						result.GetBytes(result.GetOrdinal("discounts_guid"), 0, thisId, 0, 16);
						rabattsatzArtikel.Rabatt = new Guid(thisId);
					}
					catch { rabattsatzArtikel.Rabatt = System.Guid.Empty; }
					// A failed read gives DateTime.MinValue for the creation date but null for the
					// timestamp.
					try { rabattsatzArtikel.CreateDate = result.GetDateTime("crdate"); }
					catch { rabattsatzArtikel.CreateDate = DateTime.MinValue; }
					try { rabattsatzArtikel.Timestamp = result.GetDateTime("tstamp"); }
					catch { rabattsatzArtikel.Timestamp = null; }

					// From here on, setter calls mark the record as changed for Save.
					rabattsatzArtikel.TrackChanges = true;

					return rabattsatzArtikel;
				}
				catch (Exception ex)
				{
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
					return null;
				}
		}

		/// <summary>
		/// Save changes to local database
		/// </summary>
		public void Save()
		{
			// Does nothing unless a setter ran while tracking was on.
			if (ChangesMade)
			{
				using (MySqlConnection db = Manager.NewConnection)
				{
					if (db != null)
					{
						// tstamp = NOW() gives the local row a newer timestamp than the remote
						// copy, which is how Sync later sees it as changed and pushes it.
						using (MySqlCommand sql = new MySqlCommand(@"UPDATE `discounts_articles` SET articles_guid = @articles_guid, discounts_guid = @discounts_guid, tstamp = NOW() WHERE id = @id", db))
						{
							// Id, Artikel and Rabatt must hold values; .Value on a null Nullable
							// throws InvalidOperationException before any query runs.
							sql.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
							sql.Parameters.AddWithValue("@articles_guid", Artikel.Value.ToByteArray());
							sql.Parameters.AddWithValue("@discounts_guid", Rabatt.Value.ToByteArray());
							Manager.DatabaseQuery(this, sql);
							sql.Prepare();
							try
							{
								sql.ExecuteNonQuery();
								// The flag is cleared only on success, so a failed update is tried
								// again by the next Save.
								ChangesMade = false;
							}
							catch (Exception ex)
							{
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
							}
						}
					}
					Manager.Release(db);
				}
			}
		}

		/// <summary>
		/// Mark record as deleted in remote database and delete it from local database
		/// </summary>
		public void Delete()
		{
			bool remoteDone = false;
			using (MySqlConnection db_remote = RemoteDatabase.Manager.NewConnection)
			{
				if (db_remote != null)
				{
					// The remote row is kept but flagged deleted = 1 with a zeroed timestamp. Sync
					// reads these flags and removes the matching local rows, and its remote index
					// skips them.
					using (MySqlCommand sql_remote = new MySqlCommand("UPDATE `discounts_articles` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid", db_remote))
					{
						sql_remote.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, sql_remote);
						sql_remote.Prepare();
						try
						{
							sql_remote.ExecuteNonQuery();
							remoteDone = true;
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db_remote);
			}
			// The local row is deleted only when the remote update succeeded; otherwise it stays
			// in both tables.
			if (!remoteDone)
			{
				return;
			}
			using (MySqlConnection db = Manager.NewConnection)
			{
				if (db != null)
				{
					using (MySqlCommand sql = new MySqlCommand("DELETE FROM `discounts_articles` WHERE id = @oid", db))
					{
						sql.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, sql);
						sql.Prepare();
						try
						{
							sql.ExecuteNonQuery();
							if (Cache.ContainsKey(Id.Value)) Cache.Remove(Id.Value);

							// After the local delete the instance leaves the cache and is marked
							// deleted, then disposed, which clears Id. Its setters throw from then
							// on.
							Deleted = true;
							Dispose();
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db);
			}
		}

		/// <summary>
		/// Delete record from database
		/// </summary>
		/// <param name="Artikel">Value for `articles_guid`</param>
		/// <param name="Rabatt">Value for `discounts_guid`</param>
		public static void Delete(Guid Artikel, Guid Rabatt)
		{
			bool remoteDone = false;
			using (MySqlConnection db_remote = RemoteDatabase.Manager.NewConnection)
			{
				if (db_remote != null)
				{
					// Matches on the article/discount pair, so every row with that pair is
					// flagged, not just one.
					using (MySqlCommand sql_remote = new MySqlCommand("UPDATE `discounts_articles` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE articles_guid = @articles_guid AND discounts_guid = @discounts_guid", db_remote))
					{
						sql_remote.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
						sql_remote.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
						Manager.DatabaseQuery(null, sql_remote);
						sql_remote.Prepare();
						try
						{
							sql_remote.ExecuteNonQuery();
							remoteDone = true;
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db_remote);
			}
			if (!remoteDone)
			{
				return;
			}
			using (MySqlConnection db = Manager.NewConnection)
			{
				if (db != null)
				{
					using (MySqlCommand sql = new MySqlCommand("DELETE FROM `discounts_articles` WHERE articles_guid = @articles_guid AND discounts_guid = @discounts_guid", db))
					{
						sql.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
						sql.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
						Manager.DatabaseQuery(null, sql);
						sql.Prepare();
						try
						{
							sql.ExecuteNonQuery();
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}
				Manager.Release(db);
			}
			// This runs only when the remote step succeeded. The ids of the removed rows are not
			// known here, so the whole cache is dropped and later reads build fresh instances.
			Cache.Clear();
		}

		/// <summary>
		/// Reload record from database
		/// </summary>
		public void Reload()
		{
			// Works through ById with forceReload, which overwrites this same cached instance, so
			// the returned reference is not needed. Without an OriginalId nothing happens.
			if (OriginalId.HasValue) ById(OriginalId.Value, true);
		}

		/// <summary>
		/// Synchronize local database with remote
		/// </summary>
		public static void Sync()
		{
			// Returns at once while this table's sync is running or Manager.PauseSync is set.
			if (Syncing || Manager.PauseSync) return;

			Manager.Syncing = Syncing = true;
			Global.ProgressForm.ProgressCallback("RabattsatzArtikel sync", 0, 0, false);

			// SYNC START
			try
			{
				using (MySqlConnection db = Manager.NewConnection)
				{
					using (MySqlConnection db_remote = RemoteDatabase.Manager.NewConnection)
					{
						// remoteIndex_Local holds id and tstamp of every local row;
						// remoteIndex_Remote holds the same for remote rows not flagged deleted.
						Dictionary<Guid, DateTime> remoteIndex_Local = new Dictionary<Guid, DateTime>();
						Dictionary<Guid, DateTime> remoteIndex_Remote = new Dictionary<Guid, DateTime>();

						// The add queues map parameter names such as @id1 to raw id bytes, and the
						// update lists hold ids. Each direction's queue merges both, so one IN
						// query fetches them all.
						Dictionary<string, byte[]> ToLocalAdd = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> ToRemoteAdd = new Dictionary<string, byte[]>();
						List<Guid> ToLocalUpdate = new List<Guid>();
						List<Guid> ToRemoteUpdate = new List<Guid>();
						Dictionary<string, byte[]> ToLocalQueue = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> ToRemoteQueue = new Dictionary<string, byte[]>();

						Dictionary<string, byte[]> cloudDeleteQueue = new Dictionary<string, byte[]>();

						// First step: collect the remote ids flagged deleted, named @id1, @id2 and
						// so on for the IN list below.
						using (MySqlCommand getDeletedRemote = new MySqlCommand($"SELECT `id` FROM `{TableName}` WHERE deleted = 1", db_remote))
						using (MySqlDataReader getDeletedRemoteResult = getDeletedRemote.ExecuteReader())
						{
							int i = 0;
							while (getDeletedRemoteResult.Read())
							{
								i++;
								byte[] thisUpdateId = new byte[16];
								getDeletedRemoteResult.GetBytes(getDeletedRemoteResult.GetOrdinal("id"), 0, thisUpdateId, 0, 16);
								cloudDeleteQueue.Add($"@id{i}", thisUpdateId);
							}

							getDeletedRemoteResult.Close();
						}

						if (cloudDeleteQueue.Count > 0)
						{
							// The IN list holds only parameter names; the id bytes are bound as
							// parameters. The deleted rows also leave the cache, so no old
							// instance is handed out.
							using (MySqlCommand removeFromCloud = new MySqlCommand($"DELETE FROM `{TableName}` WHERE id IN ({string.Join(",", cloudDeleteQueue.Keys.Select(x => x).ToArray())})", db))
							{
								foreach (KeyValuePair<string, byte[]> kvp in cloudDeleteQueue)
									removeFromCloud.Parameters.AddWithValue(kvp.Key, kvp.Value);
								Manager.DatabaseQuery(null, removeFromCloud);
								removeFromCloud.Prepare();
								removeFromCloud.ExecuteNonQuery();
								foreach (byte[] deletedId in cloudDeleteQueue.Values)
									Cache.Remove(new Guid(deletedId));
							}
						}

						// The local index is read after the deletions, so remotely deleted rows no
						// longer show up as local-only rows and are not pushed back.
						using (MySqlCommand getLocalIndex = new MySqlCommand($"SELECT `id`, `tstamp` FROM `{TableName}`", db))
						using (MySqlDataReader getLocalIndexResult = getLocalIndex.ExecuteReader())
						{
							while (getLocalIndexResult.Read())
							{
								byte[] thisId = new byte[16];
								getLocalIndexResult.GetBytes(getLocalIndexResult.GetOrdinal("id"), 0, thisId, 0, 16);
								Guid thisGuid = new Guid(thisId);

								remoteIndex_Local.Add(thisGuid, getLocalIndexResult.GetDateTime("tstamp"));
							}

							getLocalIndexResult.Close();
						}

						using (MySqlCommand getRemoteIndex = new MySqlCommand($"SELECT `id`, `tstamp` FROM `{TableName}` WHERE deleted = 0", db_remote))
						using (MySqlDataReader getRemoteIndexResult = getRemoteIndex.ExecuteReader())
						{
							while (getRemoteIndexResult.Read())
							{
								byte[] thisId = new byte[16];
								getRemoteIndexResult.GetBytes(getRemoteIndexResult.GetOrdinal("id"), 0, thisId, 0, 16);
								Guid thisGuid = new Guid(thisId);

								remoteIndex_Remote.Add(thisGuid, getRemoteIndexResult.GetDateTime("tstamp"));
							}

							getRemoteIndexResult.Close();
						}



						// Check for local changes
						int i2 = 0;
						// Each local id lands in one bucket. If it is absent remotely, it is added
						// to the remote table. If the local tstamp is newer, the remote row is
						// updated; if the remote one is newer, the local row is updated. Equal
						// timestamps do nothing. For example, local 10:05 against remote 10:00
						// goes to ToRemoteUpdate.
						foreach (Guid thisGuid in remoteIndex_Local.Keys)
						{
							if (!remoteIndex_Remote.ContainsKey(thisGuid))
							{
								// Check against all-records-available-condition (local)
								i2++;
								ToRemoteAdd.Add("@id" + i2.ToString(), thisGuid.ToByteArray());
							}
							else if (remoteIndex_Remote[thisGuid] < remoteIndex_Local[thisGuid])
				{
					// Update needed on remote <-
					ToRemoteUpdate.Add(thisGuid);
				}
							else if (remoteIndex_Remote[thisGuid] > remoteIndex_Local[thisGuid])
				{
					// Update needed on local ->
					ToLocalUpdate.Add(thisGuid);
				}
						}

						// Check for remote changes
						i2 = 0;
						// Only ids missing locally are taken here; remote ids that also exist
						// locally were sorted above.
						foreach (Guid thisGuid in remoteIndex_Remote.Keys)
						{
							if (!remoteIndex_Local.ContainsKey(thisGuid))
							{
								// Check against all-records-available-condition (remote)
								i2++;
								ToLocalAdd.Add("@id" + i2.ToString(), thisGuid.ToByteArray());
							}
						}



						// Get Updates from remote
						int i3 = 0;
						// Adds and updates are renumbered into one queue per direction. With 2
						// local adds and 1 local update, ToLocalQueue gets @id1 and @id2 for the
						// adds and @id3 for the update. The counter restarts for the remote queue.
						foreach (KeyValuePair<string, byte[]> kvp in ToLocalAdd) { i3++; ToLocalQueue.Add(("@id" + (i3.ToString())), kvp.Value); }
						foreach (Guid thisGuid in ToLocalUpdate) { i3++; ToLocalQueue.Add(("@id" + (i3.ToString())), thisGuid.ToByteArray()); }
						i3 = 0;
						foreach (KeyValuePair<string, byte[]> kvp in ToRemoteAdd) { i3++; ToRemoteQueue.Add(("@id" + (i3.ToString())), kvp.Value); }
						foreach (Guid thisGuid in ToRemoteUpdate) { i3++; ToRemoteQueue.Add(("@id" + (i3.ToString())), thisGuid.ToByteArray()); }
						// Total number of rows to copy, used as the progress maximum; each written
						// row advances SyncProgress by one.
						uint SyncProgressProcess = (uint)(ToLocalQueue.Count + ToRemoteQueue.Count);
						uint SyncProgress = 0;
						Global.ProgressForm.ProgressCallback("RabattsatzArtikel sync", SyncProgressProcess, SyncProgress, false);
						if (ToLocalQueue.Count > 0)
						{
							// Fetches the full remote rows for all queued ids in one query. Each
							// row is then written to the local table over the separate db
							// connection while the reader stays open on db_remote.
							using (MySqlCommand getUpdates = new MySqlCommand($"SELECT `discounts_articles`.* FROM `{TableName}` WHERE id IN ({string.Join(",", ToLocalQueue.Keys.Select(x => x).ToArray())})", db_remote))
							{
								foreach (KeyValuePair<string, byte[]> kvp in ToLocalQueue)
									getUpdates.Parameters.AddWithValue(kvp.Key, kvp.Value);
								Manager.DatabaseQuery(null, getUpdates);
								using (MySqlDataReader getUpdatesResult = getUpdates.ExecuteReader())
								{
									while (getUpdatesResult.Read())
									{
										byte[] thisUpdateId = new byte[16];
										getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("id"), 0, thisUpdateId, 0, 16);
										Guid thisGuid = new Guid(thisUpdateId);

										// Set command type
										bool newRecod = false;
										// A row is inserted if its id is among the local adds,
										// found by comparing bytes one entry at a time; otherwise
										// the existing local row is updated.
										foreach (byte[] b in ToLocalAdd.Values) if (ByteArrayCompare(thisUpdateId, b)) { newRecod = true; break; }
										using (MySqlCommand sqlCommand = new MySqlCommand(newRecod
											? $"INSERT INTO `{TableName}` SET articles_guid = @articles_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
											: $"UPDATE `{TableName}` SET articles_guid = @articles_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", db))
										{
											SyncProgress++;
											Global.ProgressForm.ProgressCallback("RabattsatzArtikel sync", SyncProgressProcess, SyncProgress, false);
											sqlCommand.Parameters.AddWithValue("@id", thisUpdateId);
											// crdate and tstamp are copied from the source row,
											// not set to NOW(). Both sides then end with equal
											// timestamps, and the next Sync leaves the row alone.
											sqlCommand.Parameters.AddWithValue("@crdate", getUpdatesResult.GetDateTime("crdate"));
											sqlCommand.Parameters.AddWithValue("@tstamp", getUpdatesResult.GetDateTime("tstamp"));
											// A NULL link column is written as a null parameter;
											// otherwise its 16 bytes are copied as read.
											if (getUpdatesResult.IsDBNull(getUpdatesResult.GetOrdinal("articles_guid"))) sqlCommand.Parameters.AddWithValue("@articles_guid", null); else
											{
												byte[] @thisarticles_guid = new byte[16];
												getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("articles_guid"), 0, @thisarticles_guid, 0, 16);
												sqlCommand.Parameters.AddWithValue("@articles_guid", @thisarticles_guid);
											}
											if (getUpdatesResult.IsDBNull(getUpdatesResult.GetOrdinal("discounts_guid"))) sqlCommand.Parameters.AddWithValue("@discounts_guid", null); else
											{
												byte[] @thisdiscounts_guid = new byte[16];
												getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("discounts_guid"), 0, @thisdiscounts_guid, 0, 16);
												sqlCommand.Parameters.AddWithValue("@discounts_guid", @thisdiscounts_guid);
											}

											Manager.DatabaseQuery(null, sqlCommand);
											sqlCommand.Prepare();
											sqlCommand.ExecuteNonQuery();

											// A cached instance is refreshed in place, so objects
											// already handed out show the synced values.
											if (Cache.ContainsKey(thisGuid))
											{
												Cache[thisGuid].Reload();
											}
										}
									}

									getUpdatesResult.Close();
								}
							}
						}

						if (ToRemoteQueue.Count > 0)
						{
							// Mirror of the block above: full local rows are read and inserted or
							// updated over the remote connection. The cache is not touched because
							// the local rows do not change.
							using (MySqlCommand getUpdates = new MySqlCommand($"SELECT `discounts_articles`.* FROM `{TableName}` WHERE id IN ({string.Join(",", ToRemoteQueue.Keys.Select(x => x.ToString()).ToArray())})", db))
							{
								foreach (KeyValuePair<string, byte[]> kvp in ToRemoteQueue)
									getUpdates.Parameters.AddWithValue(kvp.Key, kvp.Value);
								Manager.DatabaseQuery(null, getUpdates);
								getUpdates.Prepare();
								using (MySqlDataReader getUpdatesResult = getUpdates.ExecuteReader())
								{
									while (getUpdatesResult.Read())
									{
										byte[] thisUpdateId = new byte[16];
										getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("id"), 0, thisUpdateId, 0, 16);
										Guid thisGuid = new Guid(thisUpdateId);


										// Set command type
										bool newRecod = false;
										// ToRemoteAdd decides between INSERT and UPDATE, the same
										// way ToLocalAdd does for the local side.
										foreach (byte[] b in ToRemoteAdd.Values) if (ByteArrayCompare(thisUpdateId, b)) { newRecod = true; break; }
										using (MySqlCommand sqlCommand = new MySqlCommand(newRecod
											? $"INSERT INTO `{TableName}` SET articles_guid = @articles_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
											: $"UPDATE `{TableName}` SET articles_guid = @articles_guid,discounts_guid = @discounts_guid,tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", db_remote))
										{
											SyncProgress++;
											Global.ProgressForm.ProgressCallback("RabattsatzArtikel sync", SyncProgressProcess, SyncProgress, false);
											sqlCommand.Parameters.AddWithValue("@id", thisUpdateId);
											sqlCommand.Parameters.AddWithValue("@crdate", getUpdatesResult.GetDateTime("crdate"));
											sqlCommand.Parameters.AddWithValue("@tstamp", getUpdatesResult.GetDateTime("tstamp"));
											if (getUpdatesResult.IsDBNull(getUpdatesResult.GetOrdinal("articles_guid"))) sqlCommand.Parameters.AddWithValue("@articles_guid", null); else
											{
												byte[] @thisarticles_guid = new byte[16];
												getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("articles_guid"), 0, @thisarticles_guid, 0, 16);
												sqlCommand.Parameters.AddWithValue("@articles_guid", @thisarticles_guid);
											}
											if (getUpdatesResult.IsDBNull(getUpdatesResult.GetOrdinal("discounts_guid"))) sqlCommand.Parameters.AddWithValue("@discounts_guid", null); else
											{
												byte[] @thisdiscounts_guid = new byte[16];
												getUpdatesResult.GetBytes(getUpdatesResult.GetOrdinal("discounts_guid"), 0, @thisdiscounts_guid, 0, 16);
												sqlCommand.Parameters.AddWithValue("@discounts_guid", @thisdiscounts_guid);
											}

											Manager.DatabaseQuery(null, sqlCommand);
											sqlCommand.Prepare();
											sqlCommand.ExecuteNonQuery();
										}
									}

									getUpdatesResult.Close();
								}
							}
						}
					}
				}
				// Reached only if no step threw. Any exception skips the remaining steps; its
				// message is stored in Global.SyncResult and logged.
				Global.SyncResult.RabattsatzArtikel = true;
				Global.SyncResult.RabattsatzArtikelMessage = "";
			}
			catch (Exception ex)
			{
				Global.SyncResult.RabattsatzArtikel = false;
				Global.SyncResult.RabattsatzArtikelMessage = ex.Message;
				Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.RabattsatzArtikel:Sync", "Fehler bei der Datenbankabfrage", ex, Valnezo.Log.Type.Warning);
			}
			// SYNC END

			Manager.Syncing = Syncing = false;
		}

		/// <summary>
		/// Find free GUID in table
		/// </summary>
		/// <returns>A UUID that is not set in table</returns>
		public static Guid FreeGuid
		{
			get
			{
				Guid guid;
				using (MySqlConnection db = Manager.NewConnection)
				{
					// Draws random Guids until one has no row in the local table; the remote table
					// is not checked. A match on an existing id only costs one more query.
					while (true)
					{
						guid = Guid.NewGuid();
						using (MySqlCommand check = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `id` = @guid", db))
						{
							check.Parameters.AddWithValue("@guid", guid.ToByteArray());
							check.Prepare();
							Manager.DatabaseQuery(null, check);
							if ((long)check.ExecuteScalar() == 0) break;
						}
					}
				}

				return guid;
			}
		}

		/// <summary>
		/// Create a new entry in database
		/// </summary>
		/// <param name="Artikel">Value for `articles_guid`</param>
		/// <param name="Rabatt">Value for `discounts_guid`</param>
		/// <returns>Result of operation</returns>
		public static bool Create(Guid Artikel, Guid Rabatt)
		{
			bool OK = false;
			bool Cancel = false;
			// Loops until the insert succeeds or the user picks Cancel in the retry dialog. Any
			// exception, a missing connection included, leads to that dialog.
			do
			{
				try
				{
					using (MySqlConnection db = Manager.NewConnection)
					{
						if (db != null)
						{
							using (MySqlCommand create = new MySqlCommand($"INSERT INTO `discounts_articles` SET id = @id, articles_guid = @articles_guid, discounts_guid = @discounts_guid", db))
							{
								// The id comes from FreeGuid, which opens its own connection. The
								// new row is not put in the Cache, and this statement sets no
								// crdate or tstamp.
								create.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
								create.Parameters.AddWithValue("@articles_guid", Artikel.ToByteArray());
								create.Parameters.AddWithValue("@discounts_guid", Rabatt.ToByteArray());
								create.Prepare();
								Manager.DatabaseQuery(null, create);
								create.ExecuteNonQuery();
								OK = true;
							}
						}
						else
							throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
						Manager.Release(db);
					}
				}
				catch
				{
					Cancel = System.Windows.Forms.MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des RabattsatzArtikeles.\n\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel;
				}
			} while (!OK && !Cancel);
			// False only when the user cancelled; a successful insert returns true.
			if (Cancel) return false;
			return true;
		}
	}
}
