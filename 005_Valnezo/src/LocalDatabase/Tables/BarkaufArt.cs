/*
 * Mirrors rows of the payment_pseudo_method table as BarkaufArt objects and keeps the local MySQL
 * table in step with the remote one. Loading goes through NachId and Alle into ParseFromResult,
 * which stores every parsed row in the static Cache, so each id maps to one shared instance that
 * later loads update in place. Setters flag ChangesMade only while TrackChanges is on, and Save
 * writes those edits back; Create inserts a row and then loads it through NachId. Delete
 * soft-deletes the remote row before removing the local one, and Sync compares id and timestamp
 * sets of both databases to pull, push, insert or purge rows. Most database failures are caught
 * and logged rather than thrown, while Create asks the user whether to retry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using Valnezo.RemoteDatabase;
using System.Windows.Forms;
using System.Linq;

namespace Valnezo.LocalDatabase.Tables {
	/// <summary>
	/// One instance per row id, shared through Cache; fields are filled by ParseFromResult and
	/// written back by Save.
	/// </summary>
	public class BarkaufArt : DatabaseTable, IDisposable, IRecord {
		public const string TableName = "payment_pseudo_method";
		public const bool LocalMaster = false;
		public const bool RemoteMaster = false;

		#region variables
		/// <summary>
		/// Null only before the first load and after Dispose; Save and Delete call Id.Value and
		/// would throw InvalidOperationException on null.
		/// </summary>
		private Guid? id;
		/// <summary>
		/// Backing fields are written directly by ParseFromResult so that loading never raises
		/// ChangesMade.
		/// </summary>
		private string name;
		private string document_title;
		#endregion
		#region attributes
		public Guid? Id {
			get { return id; }
			set {
				// Edits to a deleted record are refused, which is why Dispose briefly clears
				// Deleted before it resets Id.
				if(Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				id = value;
				// TrackChanges is off while a row is being parsed, so only edits made after
				// loading mark the record for Save.
				if(TrackChanges) ChangesMade = true;
			}
		}
		/// <summary>
		/// Id as last read from the database; Delete uses it to remove the Cache entry and Reload
		/// uses it to fetch the row again.
		/// </summary>
		protected Guid? OriginalId { get; set; }
		public DateTime? CreateDate { get; private set; }
		public string Name {
            get
            {
                return name;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                name = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        public string DocumentTitle {
            get
            {
                return document_title;
            }
            set
            {
                if (Deleted)
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                document_title = value;
                if (TrackChanges)
                    ChangesMade = true;
            }
        }
        #endregion

        #region construct / destruct / dispose
        /// <summary>
        /// Instances come only from ParseFromResult, which keeps tracking off until all columns are
        /// copied in.
        /// </summary>
        protected BarkaufArt() {
			this.TrackChanges = false;
		}
		~BarkaufArt() {
			Dispose(false);
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private bool disposed = false;
		/// <summary>
		/// No resources are released; disposal clears the record's identity so a disposed or
		/// deleted object no longer points at a row.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if(!disposed) {
				if(disposing) {
					//local managed ressources
				}
				//unmanaged

				bool deleted = Deleted;
				Deleted = false;
				Id = null;
				OriginalId = null;
				CreateDate = null;
				Deleted = deleted;
			}
		}
		#endregion

		#region static methods
		/// <summary>
		/// Gets an instance of BarkaufArt by Guid
		/// </summary>
		/// <param name="id">Id of the desired BarkaufArt</param>
		/// <returns>Either an instance of BarkaufArt or null, if the Id is unknown.</returns>
		public static BarkaufArt NachId(Guid id) {
			return NachId(id, false);
		}
		/// <summary>
		/// With forceReload true the row is read again and parsed into the existing cached
		/// instance, so every holder of that object sees the fresh values.
		/// </summary>
		public static BarkaufArt NachId(Guid id, bool forceReload) {
			// A cache hit skips the database entirely; an id that was never loaded always causes a
			// query.
			if(Cache.ContainsKey(id) && !forceReload) return Cache[id];
			using(MySqlConnection connection = Manager.NewConnection) {
				if(connection != null) {
					const string CommandString = "SELECT * FROM `" + TableName + "` WHERE id = @id";
					using(MySqlCommand command = new MySqlCommand(CommandString, connection)) {
						// Ids are stored as the 16 bytes of Guid.ToByteArray, the same layout that
						// new Guid(byte[]) reads back everywhere in this class.
						command.Parameters.AddWithValue("@id", id.ToByteArray());
						Manager.DatabaseQuery(null, command);
						command.Prepare();
						try {
							using MySqlDataReader result = command.ExecuteReader();
							// Only the first row is used, since the query matches on the id.
							while(result.Read()) {
								return ParseFromResult(result);
							}
						} catch(Exception e) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(connection);
			}
			// Reached when no connection is available, the id has no row, or the query failed and
			// was logged.
			return null;
		}

		public static GuidRecordCollection<BarkaufArt> Alle() { return Alle(false); }

		/// <summary>
		/// Rows whose id is already cached are added as the existing instance without re-parsing,
		/// so their field values are not refreshed from this read.
		/// </summary>
		public static GuidRecordCollection<BarkaufArt> Alle(bool forceReload) {
			GuidRecordCollection<BarkaufArt> result = new GuidRecordCollection<BarkaufArt>();
			using(MySqlConnection connection = Manager.NewConnection) {
				if(connection != null) {
					const string CommandString = "SELECT * FROM `" + TableName + "`";
					using(MySqlCommand command = new MySqlCommand(CommandString, connection)) {
						Manager.DatabaseQuery(null, command);
						try {
							using MySqlDataReader recordSet = command.ExecuteReader();
							while(recordSet.Read()) {
								byte[] guidData = new byte[16];
								recordSet.GetBytes(recordSet.GetOrdinal("id"), 0, guidData, 0, 16);
								Guid i = new Guid(guidData);
								if(!Cache.ContainsKey(i)) {
									result.Add(i, ParseFromResult(recordSet));
								} else {
									result.Add(i, Cache[i]);
								}
							}
						} catch(Exception e) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
                }
				Manager.Release(connection);
			}
			return result;
		}

		/// <summary>
		/// Remove all records from the local table
		/// </summary>
		public static void Purge() {
			using(MySqlConnection connection = Manager.NewConnection) {
				if(connection != null) {
					string commandString = "TRUNCATE `" + TableName + "`";
					using(MySqlCommand command = new MySqlCommand(commandString, connection)) {
						Manager.DatabaseQuery(null, command);
						command.Prepare();
						try {
							command.ExecuteNonQuery();
						} catch(Exception e) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(connection);
			}
		}

		/// <summary>
		/// Callers must have the reader positioned on a row. The whole parse runs under a lock on
		/// Cache so two readers cannot add the same id twice.
		/// </summary>
		protected static BarkaufArt ParseFromResult(MySqlDataReader result) {
			lock(Cache) {
				try {
					byte[] guidData = new byte[16];
					result.GetBytes(result.GetOrdinal("id"), 0, guidData, 0, 16);
					Guid id = new Guid(guidData);

					BarkaufArt entty;
					// A cached instance is reused and updated in place; tracking and the change
					// flag are cleared so the copied values are not seen as user edits.
					if(Cache.ContainsKey((Guid)id)) {
						entty = Cache[id];
						entty.TrackChanges = false;
						entty.ChangesMade = false;
					} else {
						// New instances start with TrackChanges false from the constructor and are
						// cached before their fields are filled.
						entty = new BarkaufArt();
						Cache.Add(id, entty);
					}
					entty.Id = id;
					entty.OriginalId = id;
					// A column that is missing or cannot be read as text falls back to an empty
					// string instead of failing the whole row.
					try {
						entty.name = result.GetString("name");
					} catch {
						entty.name = "";
					}
					try {
						entty.document_title = result.GetString("document_title");
					} catch {
						entty.document_title = "";
					}
					// Unreadable dates, such as a NULL column, leave the timestamps null.
					try {
						entty.CreateDate = result.GetDateTime("crdate");
					} catch {
						entty.CreateDate = null;
					}
					try {
						entty.Timestamp = result.GetDateTime("tstamp");
					} catch {
						entty.Timestamp = null;
					}
					// From here on, setter calls mark the record as changed.
					entty.TrackChanges = true;
					return entty;
				}catch(Exception e) {
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
				}
				return null;
			}
		}
		#endregion

		#region DatabaseTable implementation
		/// <summary>
		/// Does nothing unless a setter changed a value since the last load or save. tstamp is set
		/// to NOW() so the next Sync sees this row as newer than the remote copy.
		/// </summary>
		public void Save() {
			if(ChangesMade) {
				using(MySqlConnection connection = Manager.NewConnection) {
					if(connection != null) {
						const string CommandString = @"
                            UPDATE `" + TableName + $@"` SET 
                                tstamp = NOW(), 
                                name = @name, 
                                document_title = @document_title
                            WHERE 
                                {nameof(id)} = @oid";
						using(MySqlCommand command = new MySqlCommand(CommandString, connection)) {
							command.Parameters.AddWithValue("@name", Name);
							command.Parameters.AddWithValue("@document_title", DocumentTitle);
							// The row is matched by the current Id value.
							command.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
							Manager.DatabaseQuery(this, command);
							command.Prepare();
							try {
								command.ExecuteNonQuery();
								// The flag is cleared only after a successful write, so a failed
								// save can be tried again.
								ChangesMade = false;
							} catch(Exception exception) {
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
							}
						}
					}
					Manager.Release(connection);
				}
			}
		}

		/// <summary>
		/// Deletes in two stages: the remote row is only marked deleted, and the local row and
		/// cache entry are removed only if that remote step succeeded.
		/// </summary>
		public void Delete() {
			bool remoteDone = false;
			//delete on the remote database
			using(MySqlConnection connection = Valnezo.RemoteDatabase.Manager.NewConnection) {
				if(connection != null) {
					// The zeroed timestamp is the marker that Sync's first step looks for on the
					// remote side to purge the row from other local databases.
					const string CommandString = "UPDATE `" + TableName + "` SET tstamp = \"0000-00-00 00:00:00\", deleted = 1 WHERE " + "id" + " = @oid";
					using(MySqlCommand command = new MySqlCommand(CommandString, connection)) {
						command.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, command);
						command.Prepare();
						try {
							command.ExecuteNonQuery();
							remoteDone = true;
						} catch(Exception exception) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", exception.Message);
						}
					}
				}
				Manager.Release(connection);
			}
			// If the remote update failed, the local row, cache entry and object stay untouched,
			// so the record still exists everywhere.
			if(!remoteDone) return;
			using(MySqlConnection connection = Manager.NewConnection) {
				if(connection != null) {
					const string CommandString = "DELETE FROM `" + TableName + "` WHERE " + "id" + " = @oid";
					using(MySqlCommand command = new MySqlCommand(CommandString, connection)) {
						command.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, command);
						command.Prepare();
						try {
							_ = command.ExecuteNonQuery();
							if(Cache.ContainsKey(OriginalId.Value)) Cache.Remove(OriginalId.Value);
							// Deleted is set before Dispose, so further property edits on this
							// object throw RecordDeletedException.
							Deleted = true;
							Dispose();
						} catch(Exception exception) {
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
						}
					}
				}
				Manager.Release(connection);
			}
		}

		/// <summary>
		/// Refreshes this object only through the cache: NachId parses into the instance Cache
		/// holds for OriginalId, which is this object when it came from a load.
		/// </summary>
		public void Reload() {
			if(OriginalId == null) return;
			NachId(OriginalId.Value, true);
		}

		/// <summary>
		/// Runs one two-way sync pass; the static Syncing flag and Manager.PauseSync keep passes
		/// from overlapping or starting while paused.
		/// </summary>
		public static void Sync() {
            if(Syncing || Manager.PauseSync) return;
            else Manager.Syncing = Syncing = true;
			Global.ProgressForm.ProgressCallback("BarkaufArte sync", 0, 0);
			try {
				using(MySqlConnection localConnection = Manager.NewConnection) {
					using(MySqlConnection remoteConnection = Valnezo.RemoteDatabase.Manager.NewConnection) {
						// id to tstamp maps of both sides; their comparison decides which rows are
						// pulled, pushed, inserted or updated.
						Dictionary<Guid, DateTime> localEntrys = new Dictionary<Guid, DateTime>();
						Dictionary<Guid, DateTime> remoteEntrys = new Dictionary<Guid, DateTime>();

						// Parameter name to id bytes maps; the names @id1, @id2 and so on are
						// placed into IN lists, so each map numbers its own keys from 1.
						Dictionary<string, byte[]> insertId = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> deleteId = new Dictionary<string, byte[]>();
						List<Guid> updateRemoteId = new List<Guid>();
						List<Guid> updateLocalId = new List<Guid>();

						Dictionary<string, byte[]> updateOnlineId = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> updateLocalIdDb = new Dictionary<string, byte[]>();
						Dictionary<string, byte[]> deletedRemoteIds = new Dictionary<string, byte[]>();
						{
							string commandString = "SELECT `id` FROM `"  + TableName + "` WHERE tstamp = '0000-00-00 00:00:00'";
							using(MySqlCommand command = new MySqlCommand(commandString, remoteConnection)) {
								using(MySqlDataReader recordSet = command.ExecuteReader()) {
									int deletedIndex = 0;
									while(recordSet.Read()) {
										deletedIndex++;
										byte[] guidData = new byte[16];
										recordSet.GetBytes(recordSet.GetOrdinal("id"), 0, guidData, 0, 16);
										deletedRemoteIds.Add("@id" + deletedIndex, guidData);
									}
									recordSet.Close();
								}
							}
							if(deletedRemoteIds.Count > 0) {
								string commandParameter = string.Join(",", deletedRemoteIds.Keys.Select(x => x).ToArray());
								commandString = "DELETE FROM `"  + TableName + "` WHERE id IN (" + commandParameter + ")";
								using(MySqlCommand command = new MySqlCommand(commandString, localConnection)) {
									foreach(KeyValuePair<string, byte[]> data in deletedRemoteIds) {
										command.Parameters.AddWithValue(data.Key, data.Value);
									}
									Manager.DatabaseQuery(null, command);
									command.Prepare();
									_ = command.ExecuteNonQuery();
								}
							}
						}
						//get ids and timestamps from local database
						{
							// Dictionary.Add throws on a repeated id, which would end the pass
							// through the catch below.
							string commandString = "SELECT `id`, `tstamp` FROM `" + TableName + "`";
							using(MySqlCommand command = new MySqlCommand(commandString, localConnection)) {
								using(MySqlDataReader recordSet = command.ExecuteReader()) {
									while(recordSet.Read()) {
										byte[] guidData = new byte[16];
										recordSet.GetBytes(recordSet.GetOrdinal("id"), 0, guidData, 0, 16);
										Guid id = new Guid(guidData);
										localEntrys.Add(id, recordSet.GetDateTime("tstamp"));
									}
									recordSet.Close();
								}
							}
						}

						//get ids and timestamps from remote database
						{
							// Rows marked deleted remotely are left out, so they are neither
							// pulled nor counted as present remotely.
							string commandString = "SELECT `id`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0";
							using(MySqlCommand command = new MySqlCommand(commandString, remoteConnection)) {
								using(MySqlDataReader recordSet = command.ExecuteReader()) {
									while(recordSet.Read()) {
										byte[] guidData = new byte[16];
										recordSet.GetBytes(recordSet.GetOrdinal("id"), 0, guidData, 0, 16);
										Guid id = new Guid(guidData);
										remoteEntrys.Add(id, recordSet.GetDateTime("tstamp"));
									}
									recordSet.Close();
								}
							}
						}

						//compare sets to build lists for next action
						int index = 0;
						// Local-only ids go to insertId, local-newer ids to updateRemoteId and
						// remote-newer ids to updateLocalId; equal timestamps need no action.
						foreach(Guid id in localEntrys.Keys) {
							if(!remoteEntrys.ContainsKey(id)) {
								index++;
								insertId.Add("@id" + index, id.ToByteArray());
							} else if(remoteEntrys[id] < localEntrys[id]) {
								updateRemoteId.Add(id);
							} else if(remoteEntrys[id] > localEntrys[id]) {
								updateLocalId.Add(id);
							}
						}

						index = 0;
						// Remote-only ids land in deleteId; despite the name, these rows are later
						// inserted into the local table.
						foreach(Guid id in remoteEntrys.Keys) {
							if(!localEntrys.ContainsKey(id)) {
								index++;
								deleteId.Add("@id" + index, id.ToByteArray());
							}
						}

						int i = 0;

						//add entries missing locally to update local
						foreach(KeyValuePair<string, byte[]> id in deleteId) {
							i++;
							updateOnlineId.Add("@id" + i, id.Value);
						}
						foreach(Guid id in updateLocalId) {
							i++;
							updateOnlineId.Add("@id" + i, id.ToByteArray());
						}

						i = 0;

						//add entries missing online to update remote
						foreach(KeyValuePair<string, byte[]> id in insertId) {
							i++;
							updateLocalIdDb.Add("@id" + i, id.Value);
						}
						foreach(Guid id in updateRemoteId) {
							i++;
							updateLocalIdDb.Add("@id" + i, id.ToByteArray());
						}

						// The total over both directions drives the progress bar; each written row
						// advances updateCurrent by one.
						uint updateCount = (uint)(updateOnlineId.Count + updateLocalIdDb.Count);
						uint updateCurrent = 0;

						Global.ProgressForm.ProgressCallback("BarkaufArte sync", updateCount, updateCurrent);

						//update local db from remote records
						if(updateOnlineId.Count > 0) {
							// Rows are read from the remote table and written into the local one.
							string commandString = "SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", updateOnlineId.Keys.Select(x => x).ToArray()) + ")";
							using(MySqlCommand command = new MySqlCommand(commandString, remoteConnection)) {
								//setup parameters
								foreach(KeyValuePair<string, byte[]> item in updateOnlineId) {
									command.Parameters.AddWithValue(item.Key, item.Value);
								}
								Manager.DatabaseQuery(null, command);
								command.Prepare();
								using(MySqlDataReader localRecordSet = command.ExecuteReader()) {
									while(localRecordSet.Read()) {
										//get the id to distinguish between local and remote
										byte[] guidData = new byte[16];
										localRecordSet.GetBytes(localRecordSet.GetOrdinal("id"), 0, guidData, 0, 16);
										Guid id = new Guid(guidData);

										bool localDelete = false;
										//detect if the current record has to be inserted
										foreach(byte[] item in deleteId.Values) {
											if(ByteArrayCompare(guidData, item)) {
												localDelete = true;
												break;
											}
										}

										string remoteInsert = @"
                                                INSERT INTO `"  + TableName + $@"` SET 
                                                    name = @name,
                                                    document_title = @document_title,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id";
										const string remoteUpdate = @"
                                                UPDATE `"  + TableName + $@"` SET 
                                                    name = @name,
                                                    document_title = @document_title,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id";
										using(MySqlCommand remoteCommand = new MySqlCommand(localDelete ? remoteInsert : remoteUpdate, localConnection)) {

											updateCurrent++;
											Global.ProgressForm.ProgressCallback("BarkaufArte sync", updateCount, updateCurrent);

											remoteCommand.Parameters.AddWithValue("@id", guidData);
											remoteCommand.Parameters.AddWithValue("@crdate", localRecordSet.GetDateTime("crdate"));
											// The remote tstamp is copied unchanged, so both sides
											// compare as equal on the next pass.
											remoteCommand.Parameters.AddWithValue("@tstamp", localRecordSet.GetDateTime("tstamp"));
											remoteCommand.Parameters.AddWithValue("@name", localRecordSet.GetString("name"));
											remoteCommand.Parameters.AddWithValue("@document_title", localRecordSet.GetString("document_title"));
											Manager.DatabaseQuery(null, remoteCommand);
											remoteCommand.Prepare();
											remoteCommand.ExecuteNonQuery();

											// Cached objects are refreshed after their row changed
											// locally, so open instances show the pulled values.
											if(Cache.ContainsKey(id)) Cache[id].Reload();
                                        }
									
								    }
									localRecordSet.Close();
								}
							}
						}


						// Rows are read from the local table and written into the remote one.
						if(updateLocalIdDb.Count > 0) {
							//read local records for update
							string commandString = "SELECT `"  + TableName + "`.* FROM `"  + TableName + "` WHERE id IN (" + string.Join(",", updateLocalIdDb.Keys.Select(x => x.ToString()).ToArray()) + ")";
							using(MySqlCommand command = new MySqlCommand(commandString, localConnection)) {
								//setup parameters
								foreach(KeyValuePair<string, byte[]> item in updateLocalIdDb) {
									command.Parameters.AddWithValue(item.Key, item.Value);
								}
								Manager.DatabaseQuery(null, command);
								command.Prepare();
								using(MySqlDataReader recordSet = command.ExecuteReader()) {
									while(recordSet.Read()) {
										//get the id to distinguish between local and remote
										byte[] guidData = new byte[16];
										recordSet.GetBytes(recordSet.GetOrdinal("id"), 0, guidData, 0, 16);
										Guid id = new Guid(guidData);

										bool remoteDelete = false;
										//detect if the current record has to be inserted
										foreach(byte[] item in insertId.Values) {
											if(ByteArrayCompare(guidData, item)) {
												remoteDelete = true;
												break;
											}
										}

										string localInesert = @"
                                                INSERT INTO `"  + TableName + $@"` SET 
                                                    name = @name,
                                                    document_title = @document_title,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp, 
                                                    id = @id";
										const string localUpdate = @"
                                                UPDATE `"  + TableName + $@"` SET 
                                                    name = @name,
                                                    document_title = @document_title,
                                                    `crdate`=@crdate, 
                                                    tstamp = @tstamp
                                                WHERE
                                                    id = @id";
										using(MySqlCommand remoteCommand = new MySqlCommand(remoteDelete ? localInesert : localUpdate, remoteConnection)) {

											updateCurrent++;
											Global.ProgressForm.ProgressCallback("BarkaufArte sync", updateCount, updateCurrent);

											remoteCommand.Parameters.AddWithValue("@id", guidData);
											// The local tstamp is kept as is, so the pushed row
											// matches its local source and is skipped on the next
											// pass.
											remoteCommand.Parameters.AddWithValue("@tstamp", recordSet.GetDateTime("tstamp"));
											remoteCommand.Parameters.AddWithValue("@crdate", recordSet.GetDateTime("crdate"));
											remoteCommand.Parameters.AddWithValue("@name", recordSet.GetString("name"));
											remoteCommand.Parameters.AddWithValue("@document_title", recordSet.GetString("document_title"));
											Manager.DatabaseQuery(null, remoteCommand);
											remoteCommand.Prepare();
											remoteCommand.ExecuteNonQuery();

                                        }
									}
                                    recordSet.Close();
								}

							}
						}
					}
				}
				// Success is recorded only when every step ran without an exception.
				Global.SyncResult.BarkaufArt = true;
				Global.SyncResult.BarkaufArtMessage = "";
			} catch(Exception ex) {
				Global.SyncResult.BarkaufArt = false;
				Global.SyncResult.BarkaufArtMessage = ex.Message;
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.BarkaufArt:Sync", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
			}
            // Both flags are reset on every path, since the catch above does not rethrow.
            Manager.Syncing = Syncing = false;
        }
        #endregion


        /// <summary>
        /// Inserts a new local row and returns it loaded through NachId, which also puts it in
        /// Cache. The new row reaches the remote table on the next Sync as a local-only id.
        /// </summary>
        public static BarkaufArt Create(string Name, string DocumentTitle)
        {
            bool success = false;
            bool error = false;
            BarkaufArt result = null;
            // Repeats until the insert succeeds or the user picks Cancel; every Retry runs the
            // whole attempt again with a new id.
            do
            {
            try
            {
                using (MySqlConnection connection = Valnezo.LocalDatabase.Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        // The id is taken from EnsureNonExistingId for this table before the
                        // insert, so the INSERT supplies its own primary key.
                        Guid newId = EnsureNonExistingId(TableName);
                        const string CommandString = @"
                                INSERT INTO `"  + TableName + @"` SET
                                    " + nameof(id) + @" = @id,
                                    `tstamp` = NOW(), 
                                    `crdate` = @crdate, 
                                    name = @name, 
                                    document_title = @document_title";
                        using (MySqlCommand command = new MySqlCommand(CommandString, connection))
                        {
                            // The creation time is taken from the local clock, while tstamp uses
                            // the database server's NOW().
                            command.Parameters.AddWithValue("@crdate", DateTime.Now);
                            NumberGenerator.NumberScheme OrderNr = NumberGenerator.GenerateNewOrder();
                            command.Parameters.AddWithValue("@name", Name);
                            command.Parameters.AddWithValue("@document_title", DocumentTitle);

                            command.Parameters.AddWithValue("@id", newId.ToByteArray());
                            command.Prepare();
                            Manager.DatabaseQuery(null, command);
                            _ = command.ExecuteNonQuery();
                            success = true;
                            // The insert already counts as a success here; if the load fails, null
                            // is returned without another attempt.
                            result = NachId(newId);
                        }
                    }
                    else
                        throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
                    Manager.Release(connection);
                }
            }
            catch (Exception ex)
            {
                Log.Manager.Add("Valnezo.LocalDatabase.Tables.BarkaufArt:Create", "Fehler bei der Datenbankabfrage", ex, Log.Type.Warning);
                // The prompt is owned by the current form when one is set; Cancel sets error and
                // ends the loop, leaving result null.
                error = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen des BarkaufArts.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel : MessageBox.Show((IWin32Window)Global.CurrentForm, "Fehler beim anlegen des BarkaufArts.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
            }
            } while(!success && !error);
            return result;
        }

        /// <summary>
        /// Shared by all instances and by every static method; ParseFromResult adds entries under a
        /// lock on it, and Delete removes them.
        /// </summary>
        protected static Dictionary<Guid, BarkaufArt> Cache = new Dictionary<Guid, BarkaufArt>();
        /// <summary>
        /// Guards Sync against a second concurrent pass; it is set and cleared together with
        /// Manager.Syncing.
        /// </summary>
        public static bool Syncing = false;
    }
}
