/*
 * Keeps a static cache of Model records read from the local MySQL table and keeps that table in
 * step with a remote copy. ById and All query the local database. Both use ParseFromResult, which
 * reuses any cached instance for an id, so every caller holding that id shares one object that a
 * reload updates in place. Sync compares id and timestamp lists from both databases, copies newer
 * rows across and then deletes local-only rows. Dispose removes an instance from the cache. Save
 * and Delete have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MySqlConnector;
using Valnezo.Log;

namespace Valnezo.LocalDatabase.Tables
{
	/// <summary>
	/// Beschreibt die Tabelle Modelle in der lokalen Datenbank
	/// </summary>
	public class Model : DatabaseTable, IDisposable, IRecord
	{
		/// <summary>
		/// Name der Tabelle in der Datenbank
		/// </summary>
		public new const string TableName = "models";

		public new const bool LocalMaster = false;
		public new const bool RemoteMaster = true;

		/// <summary>
		/// Zwischenspeicher für traditionell abgefragte Datensätze
		/// </summary>
		protected static Dictionary<uint, Model> Cache = new Dictionary<uint, Model>();

		/// <summary>
		/// wahr, während die Tabelle synchronisiert wird
		/// </summary>
		public static bool Syncing = false;


		public string Name { get; private set; }
		public decimal MinimumPortion { get; private set; }
		public decimal MaximumPortion { get; private set; }

		public uint QrCodeVersion { get; private set; }
		public static Model ById(uint id)
		{
			return ById(id, false);
		}
		/// <summary>
		/// A cached instance is returned without a query unless forceReload is true. Otherwise the
		/// first row found is parsed, which also refreshes the cached object, and null is returned
		/// when there is no row or the query throws.
		/// </summary>
		public static Model ById(uint id, bool forceReload)
		{
			// With forceReload the cached object is not replaced, because ParseFromResult
			// overwrites its fields and returns that same instance.
			if (Cache.ContainsKey(id) && ! forceReload) return Cache[id];

			using (MySqlConnection conn = Manager.NewConnection)
			{
				if (conn != null)
				{
					using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "` WHERE id = @id", conn))
					{
						cmd.Parameters.AddWithValue("@id", id);
						Manager.DatabaseQuery(null, cmd);
						cmd.Prepare();
						try
						{
							using (MySqlDataReader result = cmd.ExecuteReader())
							{

								while (result.Read())
								{
									return ParseFromResult(result);

								}
							}
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);

						}
					}
				}
				Manager.Release(conn);
				return null;
			}

		}
		public static RecordCollection<Model> All()
		{
			return All(false);
		}
		/// <summary>
		/// Returns every row of the local table keyed by id. When a query error is logged the
		/// collection may be empty or partly filled.
		/// </summary>
		public static RecordCollection<Model> All(bool forceReload)
		{
			RecordCollection<Model> l = new RecordCollection<Model>();
			using (MySqlConnection conn = Manager.NewConnection)
			{
				if (conn != null)
				{
					using (MySqlCommand cmd = new MySqlCommand("SELECT * FROM `" + TableName + "`", conn))
					{
						Manager.DatabaseQuery(null,cmd);
						try
						{
							using (MySqlDataReader result = cmd.ExecuteReader())
							{
								while (result.Read())
								{
									// The non-short-circuit | still yields "not cached or forced".
									// A cached id is returned as is without reading its row again,
									// so stale cached values stay until a forced reload.
									if (!Cache.ContainsKey(result.GetUInt32("id")) | (forceReload)) l.Add(result.GetUInt32("id"), ParseFromResult(result));
									else l.Add(result.GetUInt32("id"), Cache[result.GetUInt32("id")]);

								}
							}
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);

						}

					}
				}
				Manager.Release(conn);
				return l;
			}
		}

		public static new void Purge()
		{
			using (MySqlConnection conn = Manager.NewConnection)
			{
				if (conn != null)
				{
					// TRUNCATE empties the local table but leaves the static Cache unchanged.
					using (MySqlCommand cmd = new MySqlCommand("TRUNCATE `" + TableName + "`", conn))
					{
						Manager.DatabaseQuery(null, cmd);
						cmd.Prepare();
						try
						{
							cmd.ExecuteNonQuery();
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);

						}
					}
				}
				Manager.Release(conn);
			}

		}

		/// <summary>
		/// Must be called with the reader positioned on a row. It either fills the cached instance
		/// for the row's id or creates one and registers it in the Cache. It returns null only if
		/// reading the id fails.
		/// </summary>
		protected static Model ParseFromResult(MySqlDataReader result)
		{
			lock (Cache)
			{
				try
				{
					Model ret;

					uint id = result.GetUInt32("id");

					if (Cache.ContainsKey(id))
					{
						ret = Cache[id];
						// Change tracking is switched off before the setters run, so reloading
						// from the database does not count as a user edit.
						ret.TrackChanges = false;
						ret.ChangesMade = false;
					}
					else
					{
						ret = new Model();
						Cache.Add(id, ret);
					}


					ret.OriginalId = ret.Id = id;

					// Each column is read in its own try, so a value that cannot be read falls
					// back to a default and the other fields are still filled. For id 7 with an
					// unreadable name the result is "Modell ID#7".
					try { ret.Name = result.GetString("name") ?? "Modell ID#" + ret.Id; }
					catch { ret.Name = "Modell ID#" + ret.Id; }

					try { ret.Timestamp = result.GetDateTime("tstamp"); }
					catch { ret.Timestamp = null; }

					try { ret.MinimumPortion = result.GetDecimal("minimum_portion"); }
					catch { ret.MinimumPortion = (decimal)0.15; }

					try { ret.MaximumPortion = result.GetDecimal("maximum_portion"); }
					catch { ret.MaximumPortion = (decimal)1.2; }

					try { ret.QrCodeVersion = result.GetUInt32("qrcode_version");}
					catch { ret.QrCodeVersion = 1;}

					return ret;
				}
				catch (Exception e)
				{
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
					return null;
				}
			}
		}

		protected Model()
		{
			TrackChanges = false;
		}

		~Model()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
		/// <summary>
		/// The cache entry is removed only when it still points to this instance, so a newer object
		/// cached under the same id stays. The value of Deleted is saved and restored around the
		/// reset, so it survives while the other fields are cleared.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Dispose only the managed objects
				}

				// release only the unmanaged objects
				bool tmpDeleted = this.Deleted;
				if (this.OriginalId != null)
					lock (Cache) { if (Cache.ContainsKey((uint)this.OriginalId) && Cache[(uint)this.OriginalId] == this) Cache.Remove((uint)this.OriginalId); }
				Deleted = false;
				this.OriginalId = this.Id = null;
				this.Name = null;
				this.Timestamp = null;
				this.TrackChanges = false;
				this.ChangesMade = false;
				this.disposed = true;
				Deleted = tmpDeleted;
			}
		}


		public void Save()
		{

		}
		public void Delete()
		{
		}

		/// <summary>
		/// Refreshes this object through a forced ById call. This works because ParseFromResult
		/// writes into the cached instance. The returned value is discarded, so the call has no
		/// effect on an object that is not the cached one for its id.
		/// </summary>
		public void Reload()
		{
			if (OriginalId != null) ById((uint)OriginalId, true);
		}

		/// <summary>
		/// Opens one local and one remote connection and reads id and tstamp from both tables. Each
		/// id is then sorted into a list that decides whether its row is copied down, copied up or
		/// deleted locally. Success or the exception message is stored in Global.SyncResult. The
		/// flags are cleared after the catch, so a later Sync can run even after a failure.
		/// </summary>
		public static new void Sync()
		{
			if (Syncing || Valnezo.LocalDatabase.Manager.PauseSync) return;
			Manager.Syncing = Syncing = true;
			Global.ProgressForm.ProgressCallback("Model sync", 0,0, false);
			try
			{
				using (MySqlConnection conn_l = Valnezo.LocalDatabase.Manager.NewConnection)
				{
					using (MySqlConnection conn_r = Valnezo.RemoteDatabase.Manager.NewConnection)
					{
						Dictionary<uint, DateTime> list_l = new Dictionary<uint, DateTime>();
						Dictionary<uint, DateTime> list_r = new Dictionary<uint, DateTime>();

						List<uint> upload = new List<uint>();
						List<uint> discard = new List<uint>();
						List<uint> download_l = new List<uint>();
						List<uint> download_r = new List<uint>();

						using (MySqlCommand cmd_l = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "`", conn_l))
						{
							using (MySqlDataReader result_l = cmd_l.ExecuteReader())
							{
								while (result_l.Read())
								{
									list_l.Add(result_l.GetUInt32("id"), result_l.GetDateTime("tstamp"));
								}
								result_l.Close();
							}
						}

						using (MySqlCommand cmd_r = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "`", conn_r))
						{
							using (MySqlDataReader result_l = cmd_r.ExecuteReader())
							{
								while (result_l.Read())
								{
									list_r.Add(result_l.GetUInt32("id"), result_l.GetDateTime("tstamp"));
								}
								result_l.Close();
							}
						}
						// Example: local {1: t5, 2: t3} and remote {2: t4, 3: t1}. Id 1 exists
						// only locally and goes to upload. Id 2 is newer remotely and goes to
						// download_l. Id 3 exists only remotely and goes to discard. Equal
						// timestamps go to no list.
						foreach (uint key in list_l.Keys)
						{
							if (!list_r.ContainsKey(key)) upload.Add(key);
							else if (list_r[key] < list_l[key]) download_r.Add(key);
							else if (list_r[key] > list_l[key]) download_l.Add(key);
						}
						foreach (uint key in list_r.Keys)
						{
							if (!list_l.ContainsKey(key)) discard.Add(key);
						}

						/**
						 **		DOWNLOADS
						 **/

						List<uint> ids = new List<uint>();
						ids.AddRange(discard);
						ids.AddRange(download_l);

						List<uint> qtxkunden = new List<uint>();
						qtxkunden.AddRange(download_r);

						// Progress counts only rows copied in either direction. Local deletions
						// jump the counter straight to max_results. In the example max_results is
						// 2.
						uint max_results = (uint)(ids.Count + qtxkunden.Count);
						uint results_processed = 0;
						Global.ProgressForm.ProgressCallback("Model sync", max_results, results_processed, false);

						// Liste an modifizierten oder neuen Datensätzen runterladen
						if (ids.Count > 0)
						{
							using (MySqlCommand cmd_r = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + String.Join(",", ids.Select(x => x.ToString()).ToArray()) + ")", conn_r))
							{
								Valnezo.LocalDatabase.Manager.DatabaseQuery(null, cmd_r);

								using (MySqlDataReader result_r = cmd_r.ExecuteReader())
								{
									// Datensatz soll upgedatet oder neu eingefügt werden?
									while (result_r.Read())
									{
										// Ids in discard have no local row yet, so they get an
										// INSERT that carries the remote id. Others get an UPDATE.
										// After each write, a forced ById refreshes the cached
										// object.
										using (MySqlCommand cmd_l = new MySqlCommand(
											discard.Contains(result_r.GetUInt32("id")) ? "INSERT INTO `" + TableName + "` SET "
											+ "name = @name, "
											+ "tstamp = @tstamp, "
											+ "minimum_portion = @minimum_portion, "
											+ "maximum_portion = @maximum_portion, "
											+ "qrcode_version = @qrcode_version, "
											+ "id = @id"
											:
											"UPDATE `" + TableName + "` SET "
											+ "name = @name, "
											+ "tstamp = @tstamp, "
											+ "minimum_portion = @minimum_portion, "
											+ "maximum_portion = @maximum_portion, "
											+ "qrcode_version = @qrcode_version "
											+ "WHERE id = @id", conn_l))
										{
											results_processed++;
											Global.ProgressForm.ProgressCallback("Model sync", max_results, results_processed, false);
											cmd_l.Parameters.AddWithValue("@id", result_r.GetUInt32("id"));
											cmd_l.Parameters.AddWithValue("@tstamp", result_r.GetDateTime("tstamp"));
											cmd_l.Parameters.AddWithValue("@name", result_r.GetString("name"));
											cmd_l.Parameters.AddWithValue("@minimum_portion", result_r.GetDecimal("minimum_portion"));
											cmd_l.Parameters.AddWithValue("@maximum_portion", result_r.GetDecimal("maximum_portion"));
											cmd_l.Parameters.AddWithValue("@qrcode_version", result_r.GetUInt32("qrcode_version"));
											Valnezo.LocalDatabase.Manager.DatabaseQuery(null, cmd_l);
											cmd_l.Prepare();
											cmd_l.ExecuteNonQuery();
											ById(result_r.GetUInt32("id"), true);
										}
									}
									result_r.Close();
								}
							}
						}

						if (qtxkunden.Count > 0)
						{

							using (MySqlCommand cmd_l = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + String.Join(",", qtxkunden.Select(x => x.ToString()).ToArray()) + ")", conn_l))
							{
								Manager.DatabaseQuery(null, cmd_l);
								using (MySqlDataReader result_l = cmd_l.ExecuteReader())
								{
									while (result_l.Read())
									{
										// Rows whose remote timestamp is older are read from the
										// local table and written to the remote one. Whether an
										// INSERT or an UPDATE is built depends on membership in
										// upload.
										using (MySqlCommand cmd_r = new MySqlCommand(
											upload.Contains(result_l.GetUInt32("id")) ? "INSERT INTO `" + TableName + "` SET "
											+ "name = @name, "
											+ "tstamp = @tstamp, "
											+ "minimum_portion = @minimum_portion, "
											+ "maximum_portion = @maximum_portion, "
											+ "qrcode_version = @qrcode_version "
											+ "id = @id"
											:
											"UPDATE `" + TableName + "` SET "
											+ "name = @name, "
											+ "tstamp = @tstamp, "
											+ "minimum_portion = @minimum_portion, "
											+ "maximum_portion = @maximum_portion, "
											+ "qrcode_version = @qrcode_version "
											+ "WHERE id = @id", conn_r))
										{
											results_processed++;
											Global.ProgressForm.ProgressCallback("Model sync", max_results, results_processed, false);
											cmd_r.Parameters.AddWithValue("@id", result_l.GetUInt32("id"));
											cmd_r.Parameters.AddWithValue("@tstamp", result_l.GetDateTime("tstamp"));
											cmd_r.Parameters.AddWithValue("@name", result_l.GetString("name"));
											cmd_r.Parameters.AddWithValue("@minimum_portion", result_l.GetDecimal("minimum_portion"));
											cmd_r.Parameters.AddWithValue("@maximum_portion", result_l.GetDecimal("maximum_portion"));
											cmd_r.Parameters.AddWithValue("@qrcode_version", result_l.GetUInt32("qrcode_version"));

											Manager.DatabaseQuery(null, cmd_r);
											cmd_r.Prepare();
											cmd_r.ExecuteNonQuery();
										}
									}
									result_l.Close();
								}
							}

						}

						if (upload.Count > 0)
						{
							// Runs after both copy passes and deletes the ids that exist only
							// locally from the local table. Their cache entries are left in place.
							using (MySqlCommand cmd_l = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id IN (" + String.Join(",", upload.Select(x => x.ToString()).ToArray()) + ")", conn_l))
							{
								Valnezo.LocalDatabase.Manager.DatabaseQuery(null, cmd_l);
								cmd_l.ExecuteNonQuery();
								results_processed = max_results;
								Global.ProgressForm.ProgressCallback("Model sync", max_results, results_processed, false);
							}
						}
					}
				}
				Global.SyncResult.Model = true;
				Global.SyncResult.ModelMessage = "";
			}
			catch (Exception e)
			{
				Global.SyncResult.Model = false;
				Global.SyncResult.ModelMessage = e.Message;
				Valnezo.Log.Manager.Add("Valnezo.LocalDatabase.Tables.Kunde:Sync", "Fehler bei der Datenbankabfrage", e, Valnezo.Log.Type.Warning);
			}
			Manager.Syncing = Syncing = false;

		}


	}
}
