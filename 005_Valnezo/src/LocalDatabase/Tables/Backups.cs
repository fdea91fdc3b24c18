/*
 * Maps rows of the `backups` table in the local MySQL database to shared, cached record objects.
 * It also provides lookup, listing, insert, update, delete and truncate operations on that table.
 * All loaded records pass through ParseFromResult, which keeps one instance per GUID in the static
 * Cache, so NachId, Alle and Reload hand out and refresh the same objects. Property setters mark
 * ChangesMade only while TrackChanges is on, and Save writes only when that flag is set. Delete
 * removes the row, drops the record from Cache and disposes it, after which every setter throws
 * RecordDeletedException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Valnezo.LocalDatabase.Tables
{
    /// <summary>
    /// Each instance stands for one `backups` row. Ids are stored in the database as the 16 bytes
    /// from Guid.ToByteArray and are read back with new Guid(byte[]), which gives the same value.
    /// </summary>
    public class Backups
        : DatabaseTable, IDisposable, IRecord
    {
        public const string TableName = "backups";

        private Guid? id = null;
        
        private string filename = null;
        
        private string name = null;
        
        private string type = null;

        private bool disposed = false;

        /// <summary>
        /// Protected, so instances come only from ParseFromResult. Change tracking starts off so
        /// that filling the fields does not count as an edit.
        /// </summary>
        protected Backups()
        {
            TrackChanges = false;
        }

        ~Backups()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the field values but keeps the Deleted flag as it was. Deleted is set to false
        /// first because the Id, Filename and Type setters throw on a deleted record. Deleted is
        /// then restored, so a record disposed by Delete still rejects later changes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed ressources
                }

                var deleteState = Deleted;
                Deleted = false;

                OriginalId = Id = null;
                Filename = Type = null;
                Timestamp = null;

                TrackChanges = false;
                ChangesMade = false;
                disposed = true;

                Deleted = deleteState;
            }
        }

        public Guid? Id
        {
            get
            {
                return id;
            }
            set
            {
                // Every setter refuses changes once Delete has succeeded. ChangesMade is only
                // raised while TrackChanges is true, so loading values in ParseFromResult does not
                // make a record dirty.
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                id = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }

        /// <summary>
        /// The id the row was loaded with. Save and Delete locate the row by this value, so
        /// changing Id never alters which row they touch.
        /// </summary>
        protected Guid? OriginalId { get; set; }

        public DateTime? CreateDate { get; private set; }
        
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                filename = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }
        
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                name = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }
        
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                if (Deleted)
                {
                    throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
                }

                type = value;

                if (TrackChanges)
                {
                    ChangesMade = true;
                }
            }
        }
        
        /// <summary>
        /// One shared instance per GUID across all callers, so an edit made through one reference
        /// is seen by every other holder of that record. ParseFromResult adds to it under a lock,
        /// and Delete removes from it.
        /// </summary>
        protected static Dictionary<Guid, Backups> Cache = new Dictionary<Guid, Backups>();

        public static Backups NachId(Guid id)
        {
            return NachId(id, false);
        }

        /// <summary>
        /// A cache hit returns the existing object unless forceReload is set. Otherwise the first
        /// row read is parsed, which also refreshes or creates the cached instance. Null is
        /// returned when there is no connection, no matching row or a query error; errors are only
        /// logged.
        /// </summary>
        public static Backups NachId(Guid id, bool forceReload)
        {
            if (Cache.ContainsKey(id) && !forceReload)
            {
                return Cache[id];
            }
            else
            {
                using (var connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        using (var command = new MySqlConnector.MySqlCommand("SELECT * FROM `backups` WHERE id = @id", connection))
                        {
                            command.Parameters.AddWithValue("@id", id.ToByteArray());

                            Manager.DatabaseQuery(null, command);
                            command.Prepare();

                            try
                            {
                                using (var result = command.ExecuteReader())
                                {
                                    while (result.Read())
                                    {
                                        // Returns on the first row. With id as the key there is at
                                        // most one match.
                                        return ParseFromResult(result);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }

                    Manager.Release(connection);
                }

                return null;
            }
        }

        public static GuidRecordCollection<Backups>  Alle()
		{
			return Alle(false);
		}
		/// <summary>
		/// Builds a fresh collection on each call, but the record objects in it are the cached
		/// ones. A cached record is reused without re-reading the row unless forceReload is set, so
		/// it keeps any unsaved edits. On an error the rows read so far are returned.
		/// </summary>
		public static GuidRecordCollection<Backups> Alle(bool forceReload)
		{
			GuidRecordCollection<Backups> records = new GuidRecordCollection<Backups>();

			using (var connection = Manager.NewConnection)
			{
				if (connection != null)
				{
					using (var command = new MySqlConnector.MySqlCommand("SELECT * FROM `backups`", connection))
					{
						Manager.DatabaseQuery(null, command);

						try
						{
							using (var result = command.ExecuteReader())
							{
								while (result.Read())
								{
									byte[] guid = new byte[16];
									// The id is read here before parsing only to check the cache.
									// ParseFromResult reads it again on its own.
									result.GetBytes(result.GetOrdinal("id"), 0, guid, 0, 16);
									Guid id = new Guid(guid);

									if (!Cache.ContainsKey(id) || forceReload)
									{
										records.Add(id, ParseFromResult(result));
									}
									else
									{
										records.Add(id, Cache[id]);
									}
								}
							}
						}
						catch (Exception ex)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
						}
					}
				}

				Manager.Release(connection);
			}

			return records;
		}

		/// <summary>
		/// Truncates the whole table. Errors are logged and not thrown.
		/// </summary>
		public static void Purge()
		{
			using (var connection = Manager.NewConnection)
			{
				if (connection != null)
				{
					using (var command = new MySqlConnector.MySqlCommand("TRUNCATE `backups`", connection))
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

				Manager.Release(connection);
			}
		}
		
        /// <summary>
        /// If the GUID is already cached, the same object is updated in place; otherwise a new one
        /// is created and added to Cache. Tracking is switched off while fields are assigned, then
        /// back on, so the freshly loaded record starts clean. Any failure is logged and null is
        /// returned.
        /// </summary>
        protected static Backups ParseFromResult(MySqlConnector.MySqlDataReader result)
        {
            lock (Cache)
            {
                try
                {
                    Backups record;

                    byte[] guid = new byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, guid, 0, 16);
                    
                    Guid id = new Guid(guid);

                    if (Cache.ContainsKey(id))
                    {
                        record = Cache[id];

                        record.TrackChanges = false;
                        record.ChangesMade = false;
                    }
                    else
                    {
                        record = new Backups();
                        Cache.Add(id, record);
                    }

                    record.Id = record.OriginalId = id;
                    
                    // Each column is read on its own, so one unreadable column does not discard
                    // the row. Fallbacks are CreateDate = DateTime.MinValue, Type and Filename =
                    // "", and Name and Timestamp = null.
                    try { record.CreateDate = result.GetDateTime("crdate"); }
                    catch { record.CreateDate = DateTime.MinValue; }
                    
                    try { record.Type = result.GetString("type"); }
                    catch { record.Type = ""; }
                    
                    try { record.Filename = result.GetString("filename"); }
                    catch { record.Filename = ""; }
                    
                    try { record.Name = result.GetString("name"); }
                    catch { record.Name = null; }
                    
                    try { record.Timestamp = result.GetDateTime("tstamp"); }
                    catch { record.Timestamp = null; }

                    record.TrackChanges = true;
                    return record;
                }
                catch (Exception ex)
                {
                    Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Does nothing unless a setter ran while tracking was on. The row's tstamp is set by the
        /// server with NOW(), and the in-memory Timestamp is not updated here; Reload re-reads it.
        /// ChangesMade is cleared only after the UPDATE succeeds, so a failed save can be tried
        /// again.
        /// </summary>
        public void Save()
        {
            if (ChangesMade)
            {
                using (var connection = Manager.NewConnection)
                {
                    if (connection != null)
                    {
                        using (var command = new MySqlConnector.MySqlCommand("UPDATE `backups` SET type = @type, name = @name, filename = @filename, tstamp = NOW() WHERE id = @oid", connection))
                        {
                            command.Parameters.AddWithValue("@type", type);
                            command.Parameters.AddWithValue("@filename", filename);
                            command.Parameters.AddWithValue("@name", name);
                            // OriginalId.Value throws InvalidOperationException if OriginalId is
                            // null. Records loaded through ParseFromResult always have it set.
                            command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());
                            
                            Manager.DatabaseQuery(this, command);
                            command.Prepare();

                            try
                            {
                                command.ExecuteNonQuery();
                                ChangesMade = false;
                            }
                            catch (Exception ex)
                            {
                                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                            }
                        }
                    }

                    Manager.Release(connection);
                }
            }
        }
        
        /// <summary>
        /// The cache entry is removed, Deleted is set and Dispose is called only after the DELETE
        /// succeeds. On a failure the record stays cached and editable, and the error is only
        /// logged.
        /// </summary>
        public void Delete()
        {
            using (var connection = Manager.NewConnection)
            {
                if (connection != null)
                {
                    using (var command = new MySqlConnector.MySqlCommand("DELETE FROM `backups` WHERE id = @oid", connection))
                    {
                        command.Parameters.AddWithValue("@oid", OriginalId.Value.ToByteArray());

                        Manager.DatabaseQuery(this, command);
                        command.Prepare();

                        try
                        {
                            command.ExecuteNonQuery();

                            if (Cache.ContainsKey(OriginalId.Value))
                            {
                                Cache.Remove(OriginalId.Value);
                            }

                            Deleted = true;
                            // Dispose runs after Deleted is true, and it keeps that flag, so the
                            // disposed object keeps rejecting changes.
                            this.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", ex.Message);
                        }
                    }
                }

                Manager.Release(connection);
            }
        }

        /// <summary>
        /// Re-reads the row via NachId with forceReload. When this object is the cached instance
        /// for its id, ParseFromResult updates it in place; the returned reference is not used.
        /// </summary>
        public void Reload()
        {
            if (OriginalId != null)
            {
                NachId(OriginalId.Value, true);
            }
        }
        
        /// <summary>
        /// Draws random GUIDs until one has no matching row and returns it. The cast to Int64
        /// matches MySQL returning COUNT(*) as a 64-bit value. The connection is used without a
        /// null check.
        /// </summary>
        public static Guid FreeGuid
        {
            get
            {
                using (var connection = Manager.NewConnection)
                {
                    for (;;)
                    {
                        var id = Guid.NewGuid();

                        using (var command = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `backups` WHERE `id` = @id", connection))
                        {
                            command.Parameters.AddWithValue("@id", id.ToByteArray());
                            command.Prepare();

                            Manager.DatabaseQuery(null, command);

                            if ((Int64)command.ExecuteScalar() == 0)
                            {
                                return id;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new row with a GUID from FreeGuid and a server-set crdate, and puts nothing
        /// into Cache. It returns true after a successful insert and also when no connection was
        /// available. On an exception the user is asked to retry. Retry runs the loop again, while
        /// Cancel sets retry to true, which ends the loop and makes the method return false.
        /// </summary>
        public static bool Create(string Filename, string Type, string Name)
        {
            var success = false;
            var retry = false;

            do
            {
                try
                {
                    using (var connection = Manager.NewConnection)
                    {
                        if (connection != null)
                        {
                            using (var command = new MySqlConnector.MySqlCommand("INSERT INTO `backups` SET `filename` = @filename, `type` = @type, `name` = @name, `id` = @id, `crdate` = NOW()", connection))
                            {
                                // FreeGuid opens its own connection, so the id check and this
                                // INSERT run on separate connections.
                                command.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
                                command.Parameters.AddWithValue("@filename", Filename);
                                command.Parameters.AddWithValue("@type", Type);
                                command.Parameters.AddWithValue("@name", Name);

                                command.Prepare();

                                Manager.DatabaseQuery(null, command);
                                command.ExecuteNonQuery();
                                success = true;
                            }
                        }
                        else
                        {
                            // Without a connection the loop ends and nothing is inserted.
                            success = true;
                        }

                        Manager.Release(connection);
                    }
                }
                catch
                {
                    // The dialog is owned by Global.CurrentForm when one is set. Only a Cancel
                    // answer stops the loop.
                    retry = (Global.CurrentForm == null ?
                        (System.Windows.Forms.MessageBox.Show("Fehler beim anlegen des Backup-Datensatzes.\n\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                        :
                        (System.Windows.Forms.MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen des Backup-Datensatzes.\n\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel));
                }
            }
            while (!success && !retry);

            if (retry)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
