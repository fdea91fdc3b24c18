/*
 * Maps rows of the components table in the local MySQL database to Komponente objects and keeps
 * that table in step with the same table in a remote database. Loading goes through
 * ParseFromResult, which keeps one shared instance per id in a static cache, so ById, All and
 * Reload hand out or refresh the same object rather than new copies. Property setters flag
 * ChangesMade once TrackChanges is on, and Save writes the row back only then, stamping it with
 * the current time. Sync first drops locally every row the remote has marked deleted, then
 * compares per-row timestamps on both sides and copies the newer row across. Delete marks the
 * remote row before it removes the local one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using MySqlConnector;

namespace Valnezo.LocalDatabase.Tables
{
  public class Komponente : DatabaseTable, IDisposable, IRecord
  {
    /// <summary>
    /// Set for the whole run of Sync; a call that finds it true returns at once without syncing.
    /// </summary>
    public static bool Syncing = false;

    public const string TableName = "components";

    /// <summary>
    /// Stored as a number in the preis_art column; ParseFromResult falls back to kg when that
    /// column cannot be read.
    /// </summary>
    public enum PreisType : uint
    {
      None = 0,
      kg = 1,
      m3 = 2,
      // The same prices under the names the sale and office screens use; both bill these per kg.
      je_Kg = kg, Volume = kg,
    }  

    /// <summary>
    /// Stored as a number in the art column; ParseFromResult falls back to Zuschlagstoff when that
    /// column cannot be read.
    /// </summary>
    public enum KomponenteArt : uint
    {
      None = 0,
      Wasser = 1,
      Bindemittel = 2,
      Zuschlagstoff = 3,
      Additiv = 4,
      // The same kinds under the names the plant and recipe screens use.
      Silo = Bindemittel, Zement = Bindemittel, Bunker = Zuschlagstoff, ADDITIV = Additiv, Zusatzmittel = Additiv,
    }

    /// <summary>
    /// One object per id, shared by all loads: ParseFromResult adds each new id and refills the
    /// existing object for a known one, and Delete removes the entry. Purge does not touch it.
    /// </summary>
    protected static Dictionary<Guid, Komponente> Cache = new Dictionary<Guid, Komponente>();

    #region Instance Variables

    private Guid? id;
    private decimal dichte;
    private decimal preis;
    private Komponente.PreisType preisArt;
    private decimal sensorOffset;
    private decimal sensorIncrement;
    private String name;
    private Komponente.KomponenteArt art;

    public const bool LocalMaster = false;
    public const bool RemoteMaster = false;

    #endregion

    #region Instance Methods

    /// <summary>
    /// Instances come only from ParseFromResult. Change tracking stays off until every field has
    /// been filled, so loading alone never marks a record as changed.
    /// </summary>
    protected Komponente()
    {
      this.TrackChanges = false;
    }

    /// <summary>
    /// Clears the fields the same way Dispose() does, but with disposing false.
    /// </summary>
    ~Komponente()
    {
      this.Dispose(false);
    }

    #endregion

    #region IDisposable

    private bool disposed = false;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs its reset only once; later calls find disposed set and do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
        }

        // Deleted is cleared for the reset because every setter below throws
        // RecordDeletedException on a deleted record. It is restored at the end, so a record
        // disposed by Delete still reads as deleted.
        bool deleted = this.Deleted;

        this.Deleted = false;

        this.OriginalId = null;

        this.Id = null;
        this.Name = ""; 
        this.Dichte = 0; 
        this.Timestamp = null;

        // With tracking off and ChangesMade cleared, a later Save on the emptied object writes
        // nothing.
        this.TrackChanges = false;
        this.ChangesMade = false;

        this.disposed = true;

        this.Deleted = deleted;
      }
    }

    #endregion

    #region IRecord

    public override string ToString()
    {
      return this.name;
    }

    /// <summary>
    /// Records with the same id get the same hash, whatever their other fields hold.
    /// </summary>
    public override int GetHashCode()
    {
      return this.id.Value.GetHashCode();
    }

    #endregion

    #region Table fields

    /// <summary>
    /// id
    /// </summary>
    public Guid? Id
    {
      get
      {
        return this.id;
      }
      // Like every table-field setter below, it refuses changes once Deleted is set and marks the
      // record as changed only while TrackChanges is on, that is, after loading has finished.
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.id = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    /// <summary>
    /// The id as read from the database. The local delete and Reload look the row up by this value,
    /// not by Id.
    /// </summary>
    protected Guid? OriginalId
    {
      get;
      set;
    }

    /// <summary>
    /// Filled from crdate by ParseFromResult, or DateTime.MinValue when that column cannot be read.
    /// </summary>
    public DateTime? CreateDate
    {
      get;
      private set;
    }

    /// <summary>
    /// Dichte
    /// </summary>
    public decimal Dichte
    {
      get
      {
        return this.dichte;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.dichte = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    /// <summary>
    /// Preis pro Einheit
    /// </summary>
    public decimal Preis
    {
      get
      {
        return this.preis;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.preis = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    /// <summary>
    /// Preis pro kg oder m3
    /// </summary>
    public Komponente.PreisType PreisArt
    {
      get
      {
        return this.preisArt;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.preisArt = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    public decimal SensorOffset
    {
      get
      {
        return this.sensorOffset;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.sensorOffset = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    public decimal SensorIncrement
    {
      get
      {
        return this.sensorIncrement;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.sensorIncrement = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    public String Name
    {
      get
      {
        return this.name;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.name = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }

    /// <summary>
    /// Komponenten Kategorie
    /// </summary>
    public Komponente.KomponenteArt Art
    {
      get
      {
        return this.art;
      }
      set
      {
        if (this.Deleted)
        {
          throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
        }

        this.art = value;

        if (this.TrackChanges)
        {
          this.ChangesMade = true;
        }
      }
    }
    #endregion
    #region Load

    public static Komponente ById(Guid id)
    {
      return Komponente.ById(id, false);
    }



    /// <summary>
    /// On a cache hit the stored object is returned without a query unless forceReload is set.
    /// Otherwise the row is read and parsed, which also refreshes or adds the cache entry. The
    /// result is null when no row matches, the connection is null or the query fails; a failure is
    /// reported as a warning.
    /// </summary>
    public static Komponente ById(Guid id, bool forceReload)
    {
      if (Komponente.Cache.ContainsKey(id) && !forceReload)
      {
        return Komponente.Cache[id];
      }
      else
      {
        using (MySqlConnection connection = Manager.NewConnection)
        {
          if (connection != null)
          {
            using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + Komponente.TableName + "` WHERE id = @id", connection))
            {
              // Ids are stored as the 16 bytes from Guid.ToByteArray, so lookups bind the same
              // byte form.
              command.Parameters.AddWithValue("@id", id.ToByteArray());
              Manager.DatabaseQuery(null, command);
              command.Prepare();

              try
              {
                using (MySqlDataReader result = command.ExecuteReader())
                {
                  // Ids are unique, so the first row is parsed and returned straight away.
                  while (result.Read())
                  {
                    return Komponente.ParseFromResult(result);
                  }
                }
              }
              catch (Exception exception)
              {
                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
              }
            }
          }

          Manager.Release(connection);
        }

        return null;
      }
    }

    public static GuidRecordCollection<Komponente> All()
    {
      return Komponente.All(false);
    }

    /// <summary>
    /// Rows come back in name order. An id already in the cache reuses the cached object as it is,
    /// without refreshing it from the row; only unknown ids are parsed into new objects. If the
    /// query fails, the collection keeps the rows read so far.
    /// </summary>
    public static GuidRecordCollection<Komponente> All(bool forceReload)
    {
      GuidRecordCollection<Komponente> collection = new GuidRecordCollection<Komponente>();

      using (MySqlConnection connection = Manager.NewConnection)
      {
        if (connection != null)
        {
          using (MySqlCommand command = new MySqlCommand("SELECT * FROM `" + Komponente.TableName + "` ORDER BY name ASC", connection))
          {
            Manager.DatabaseQuery(null, command);

            try
            {
              using (MySqlDataReader result = command.ExecuteReader())
              {
                while (result.Read())
                {
                  // The id is read by hand here so the cache can be checked before the row is
                  // parsed.
                  Byte[] buffer = new Byte[16];
                  result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);
                  Guid id = new Guid(buffer);

                  if (!Komponente.Cache.ContainsKey(id))
                  {
                    collection.Add(id, Komponente.ParseFromResult(result));
                  }
                  else
                  {
                    collection.Add(id, Komponente.Cache[id]);
                  }
                }
              }
            }
            catch (Exception exception)
            {
              Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
            }
          }
        }

        Manager.Release(connection);
      }

      return collection;
    }

    /// <summary>
    /// Empties the local table with TRUNCATE. Cached objects stay in Cache, so ById without
    /// forceReload still returns them.
    /// </summary>
    public static void Purge()
    {
      using (MySqlConnection connection = Manager.NewConnection)
      {
        if (connection != null)
        {
          using (MySqlCommand command = new MySqlCommand("TRUNCATE `" + Komponente.TableName + "`", connection))
          {
            Manager.DatabaseQuery(null, command);
            command.Prepare();

            try
            {
              command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
              Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
            }
          }
        }

        Manager.Release(connection);
      }
    }

    /// <summary>
    /// Locks Cache so that two loads of the same id cannot both add it. For a known id the cached
    /// object is refilled in place, so every holder sees the new values. Tracking is off while the
    /// fields are filled and is switched on at the end.
    /// </summary>
    protected static Komponente ParseFromResult(MySqlDataReader result)
    {
      lock (Cache)
      {
        try
        {
          Komponente komponente;

          Byte[] buffer = new Byte[16];
          result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);
          Guid id = new Guid(buffer);

          if (Komponente.Cache.ContainsKey(id))
          {
            komponente = Komponente.Cache[id];

            komponente.TrackChanges = false;
            komponente.ChangesMade = false;
          }
          else
          {
            komponente = new Komponente();

            Komponente.Cache.Add(id, komponente);
          }

          komponente.Id = id;
          komponente.OriginalId = id;
                    
          // Each column is read on its own. A missing or unreadable column falls back to a default
          // instead of failing the whole record: MinValue, empty text, 0, kg, Zuschlagstoff or
          // null.
          try { komponente.CreateDate = result.GetDateTime("crdate"); } catch { komponente.CreateDate = System.DateTime.MinValue; }          
          try { komponente.Name = result.GetString("name"); } catch { komponente.Name = ""; }
          try { komponente.Dichte = result.GetDecimal("dichte");  } catch { komponente.Dichte = 0; }
          try { komponente.SensorOffset = result.GetDecimal("sensor_offset"); } catch { komponente.SensorOffset = 0; }
          try { komponente.SensorIncrement = result.GetDecimal("sensor_increment"); } catch { komponente.SensorIncrement = 0; }
          try { komponente.Preis = result.GetDecimal("preis"); } catch { komponente.Preis = 0; }
          // The number is cast straight to the enum, so an unknown value gives an enum value with
          // no name rather than an error.
          try { komponente.PreisArt = (Komponente.PreisType)result.GetUInt16("preis_art"); } catch { komponente.PreisArt = PreisType.kg; }

          object o = result.GetValue(result.GetOrdinal("art"));
          try { komponente.Art = (Komponente.KomponenteArt)result.GetUInt16("art"); } catch { komponente.Art = KomponenteArt.Zuschlagstoff; }
          try { komponente.Timestamp = result.GetDateTime("tstamp"); } catch { komponente.Timestamp = null; }

          komponente.TrackChanges = true;

          return komponente;
        }
        catch (Exception exception)
        {
          // Only errors outside the per-column guards land here, such as a missing id column; the
          // caller then gets null.
          Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
          return null;
        }
      }
    }

    #endregion
    #region Save

    /// <summary>
    /// Does nothing unless a setter has changed something since loading or since the last
    /// successful save.
    /// </summary>
    public void Save()
    {

      if (this.ChangesMade)
      {
        using (MySqlConnection connection = Manager.NewConnection)
        {
          if (connection != null)
          {
            // tstamp = NOW() makes the local row newer than its remote copy, so the next Sync
            // pushes it to the remote. Only an UPDATE is issued here; a row that is missing from
            // the table is not created.
            using (MySqlCommand command = new MySqlCommand("UPDATE `" + Komponente.TableName + "` SET name = @name, dichte = @dichte, preis = @preis, sensor_offset = @sensor_offset, sensor_increment = @sensor_increment, preis_art = @preis_art, art = @art, tstamp = NOW() WHERE id = @id", connection))
            {
              command.Parameters.AddWithValue("@id", this.Id.Value.ToByteArray());
              command.Parameters.AddWithValue("@name", this.name);
              command.Parameters.AddWithValue("@dichte", this.dichte);
              command.Parameters.AddWithValue("@preis", this.preis);
              command.Parameters.AddWithValue("@sensor_offset", this.sensorOffset);
              command.Parameters.AddWithValue("@sensor_increment", this.sensorIncrement);
              // Enums are written as their numbers.
              command.Parameters.AddWithValue("@preis_art", (UInt32)this.preisArt);
              command.Parameters.AddWithValue("@art", (UInt32)this.art);

              Manager.DatabaseQuery(this, command);

              command.Prepare();

              try
              {
                command.ExecuteNonQuery();
                // The flag is cleared only after success, so a failed save keeps it set and can be
                // retried.
                this.ChangesMade = false;
              }
              catch (Exception exception)
              {
                Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
              }
            }
          }

          Manager.Release(connection);
        }
      }
    }


    #endregion
    #region Delete

    /// <summary>
    /// Works in two steps. It marks the row deleted on the remote database, and only if that
    /// succeeded does it remove the row from the local table and the cache. If the remote step
    /// fails, nothing changes locally and the error is reported.
    /// </summary>
    public void Delete()
    {
      bool remoteDone = false;
      using (MySqlConnection connection = RemoteDatabase.Manager.NewConnection)
      {
        if (connection != null)
        {
          // The remote row is kept with deleted = 1 so that Sync can find it and drop the local
          // copy; its tstamp is set to the zero date.
          using (MySqlCommand command = new MySqlCommand("UPDATE `" + Komponente.TableName + "` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid", connection))
          {
            command.Parameters.AddWithValue("@oid", this.Id.Value.ToByteArray());


            Manager.DatabaseQuery(this, command);

            command.Prepare();

            try
            {
              command.ExecuteNonQuery();
              remoteDone = true;
            }
            catch (Exception exception)
            {
              Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", exception.Message);
            }
          }
        }

        Manager.Release(connection);
      }
      if (!remoteDone)
      {
        return;
      }

      using (MySqlConnection connection = Manager.NewConnection)
      {
        if (connection != null)
        {
          using (MySqlCommand command = new MySqlCommand("DELETE FROM `" + Komponente.TableName + "` WHERE id = @oid", connection))
          {
            command.Parameters.AddWithValue("@oid", this.OriginalId.Value.ToByteArray());

            Manager.DatabaseQuery(this, command);

            command.Prepare();

            try
            {
              command.ExecuteNonQuery();

              if (Komponente.Cache.ContainsKey(this.OriginalId.Value))
              {
                Komponente.Cache.Remove(this.OriginalId.Value);
              }

              // Deleted is set before Dispose, so the emptied object keeps refusing changes.
              this.Deleted = true;
              this.Dispose();
            }
            catch (Exception exception)
            {
              Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", exception.Message);
            }
          }
        }

        Manager.Release(connection);
      }
    }

    #endregion

    /// <summary>
    /// ById with forceReload re-parses the row, and ParseFromResult writes the values into the
    /// cached object for this id. Nothing happens without OriginalId.
    /// </summary>
    public void Reload()
    {
      if (this.OriginalId.HasValue)
      {
        Komponente.ById(this.OriginalId.Value, true);
      }
    }

    #region Sync

    public static void Sync()
    {
      // Skips the run when this table is already syncing or Manager.PauseSync is set.
      if (Komponente.Syncing || Manager.PauseSync)
      {
        return;
      }

      Manager.Syncing = Komponente.Syncing = true;

      // Shows progress with zero totals until the number of rows to copy is known.
      Global.ProgressForm.ProgressCallback("Komponente sync", 0, 0, false);

      try
      {
        using (MySqlConnection localConnection = Manager.NewConnection)
        {
          using (MySqlConnection remoteConnection = RemoteDatabase.Manager.NewConnection)
          {
            Dictionary<Guid?, DateTime> localTstamps = new Dictionary<Guid?, DateTime>();
            Dictionary<Guid?, DateTime> remoteTstamps = new Dictionary<Guid?, DateTime>();

            Dictionary<String, Byte[]> localMissing = new Dictionary<String, Byte[]>();
            Dictionary<String, Byte[]> remoteMissing = new Dictionary<String, Byte[]>();

            List<Guid?> localOutdated = new List<Guid?>();
            List<Guid?> remoteOutdated = new List<Guid?>();

            Dictionary<String, Byte[]> remoteInsert = new Dictionary<String, Byte[]>();
            Dictionary<String, Byte[]> remoteUpdate = new Dictionary<String, Byte[]>();
            Dictionary<String, Byte[]> localInsert = new Dictionary<String, Byte[]>();

            #region get deletes

            // Parameter names @id1, @id2 and so on are built in read order. Two deleted rows
            // therefore give DELETE ... IN (@id1,@id2), with the id bytes bound to each name.
            Dictionary<String, Byte[]> deleted = new Dictionary<String, Byte[]>();

            using (MySqlCommand command = new MySqlCommand("SELECT `id` FROM `" + Komponente.TableName + "` WHERE deleted = 1", remoteConnection))
            {
              using (MySqlDataReader result = command.ExecuteReader())
              {
                Int32 count = 0;
                while (result.Read())
                {
                  count++;

                  Byte[] buffer = new Byte[16];
                  result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);

                  deleted.Add("@id" + count, buffer);
                }

                result.Close();
              }
            }

            // This runs before the timestamps are read. The remote timestamp query skips deleted
            // rows, so a local copy left in place would be counted as missing on the remote and
            // written back.
            if (deleted.Count > 0)
            {
              using (MySqlCommand command = new MySqlCommand("DELETE FROM `" + Komponente.TableName + "` WHERE id IN (" + String.Join(",", deleted.Keys.Select(x => x).ToArray()) + ")", localConnection))
              {
                foreach (KeyValuePair<String, Byte[]> item in deleted)
                {
                  command.Parameters.AddWithValue(item.Key, item.Value);
                }

                Manager.DatabaseQuery(null, command);

                command.Prepare();
                command.ExecuteNonQuery();
              }
            }

            #endregion

            #region Get Timestamps

            // Every local row is read, because the local table has no deleted filter here.
            using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + Komponente.TableName + "`", localConnection))
            {
              using (MySqlDataReader result = command.ExecuteReader())
              {
                while (result.Read())
                {
                  Byte[] buffer = new Byte[16];
                  result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);
                  Guid id = new Guid(buffer);

                  localTstamps.Add(id, result.GetDateTime("tstamp"));
                }

                result.Close();
              }
            }

            using (MySqlCommand command = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + Komponente.TableName + "` WHERE deleted = 0", remoteConnection))
            {
              using (MySqlDataReader result = command.ExecuteReader())
              {
                while (result.Read())
                {
                  Byte[] buffer = new Byte[16];
                  result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);
                  Guid id = new Guid(buffer);

                  remoteTstamps.Add(id, result.GetDateTime("tstamp"));
                }

                result.Close();
              }
            }

            #endregion

            #region compare remote and local entries

            // Equal timestamps put an id in no list. localOutdated collects ids whose local row is
            // newer, and remoteOutdated collects ids whose remote row is newer; the lists built
            // next route them.
            Int32 position = 0;

            foreach (Guid id in localTstamps.Keys)
            {
              if (!remoteTstamps.ContainsKey(id))
              {
                //Not found on remote
                position++;
                remoteMissing.Add("@id" + position, id.ToByteArray());
              }
              else
              {
                if (remoteTstamps[id] < localTstamps[id])
                {
                  //found on remote, but remote is outdated
                  localOutdated.Add(id);
                }
                else if (remoteTstamps[id] > localTstamps[id])
                {
                  //found on remote, but local is outdated
                  remoteOutdated.Add(id);
                }
              }
            }

            position = 0;

            foreach (Guid id in remoteTstamps.Keys)
            {
              if (!localTstamps.ContainsKey(id))
              {
                //Not found locally
                position++;
                localMissing.Add("@id" + position, id.ToByteArray());
              }
            }

            // remoteInsert gathers the ids whose remote row is copied into the local table: rows
            // absent locally, then rows newer on the remote. position keeps counting across both
            // loops so the names stay unique. With two missing ids and one newer id, the names are
            // @id1, @id2 and @id3.
            position = 0;
            foreach (KeyValuePair<String, Byte[]> item in localMissing)
            {
              position++;

              remoteInsert.Add("@id" + position, item.Value);
            }

            foreach (Guid id in remoteOutdated)
            {
              position++;

              remoteInsert.Add("@id" + position, id.ToByteArray());
            }

            // localInsert is the mirror: rows absent on the remote, then rows newer locally, all
            // copied from the local table to the remote.
            position = 0;
            foreach (KeyValuePair<String, Byte[]> item in remoteMissing)
            {
              position++;

              localInsert.Add("@id" + position, item.Value);
            }

            foreach (Guid id in localOutdated)
            {
              position++;

              localInsert.Add("@id" + position, id.ToByteArray());
            }
            // The progress total is the number of rows to copy in both directions, and each
            // written row adds one step.
            UInt32 maxProgessCount = (UInt32)(remoteInsert.Count + localInsert.Count);
            UInt32 actProgressCount = 0;

            Global.ProgressForm.ProgressCallback("Komponente sync", maxProgessCount, actProgressCount, false);

            if (remoteInsert.Count > 0)
            {
              using (MySqlCommand command = new MySqlCommand("SELECT `components`.* FROM `components` WHERE id IN (" + String.Join(",", remoteInsert.Keys.Select(x => x).ToArray()) + ")", remoteConnection))
              {
                foreach (KeyValuePair<String, Byte[]> item in remoteInsert)
                {
                  command.Parameters.AddWithValue(item.Key, item.Value);
                }

                Manager.DatabaseQuery(null, command);

                using (MySqlDataReader result = command.ExecuteReader())
                {
                  while (result.Read())
                  {
                    Byte[] buffer = new Byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);

                    Guid id = new Guid(buffer);

                    bool insert = false;

                    // A row that was absent locally needs an INSERT that sets id as a column. Any
                    // other row needs an UPDATE matched by id. The test checks the row id against
                    // the byte arrays in localMissing.
                    foreach (Byte[] temp in localMissing.Values)
                    {
                      if (Komponente.ByteArrayCompare(buffer, temp))
                      {
                        insert = true;
                        break;
                      }
                    }

                    // Both statements share the SET list; INSERT adds id to that list, while
                    // UPDATE uses it in WHERE. tstamp and crdate are copied unchanged, so both
                    // sides end with equal timestamps and the next Sync sees the row as current.
                    using (MySqlCommand update = new MySqlCommand((insert ? "INSERT INTO" : "UPDATE") + " `" + Komponente.TableName + "` SET name = @name, dichte = @dichte, preis = @preis, sensor_offset = @sensor_offset, sensor_increment = @sensor_increment, preis_art = @preis_art, art = @art, tstamp = @tstamp, `crdate`=@crdate" + (insert ? ", `id`=@id" : " WHERE id = @id"), localConnection))
                    {
                      actProgressCount++;
                      Global.ProgressForm.ProgressCallback("Komponente sync", maxProgessCount, actProgressCount, false);

                      update.Parameters.AddWithValue("@id", buffer);
                      update.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                      update.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                      update.Parameters.AddWithValue("@name", result.GetString("name"));
                      update.Parameters.AddWithValue("@dichte", result.GetDecimal("dichte"));
                      update.Parameters.AddWithValue("@preis", result.GetDecimal("preis"));
                      update.Parameters.AddWithValue("@sensor_offset", result.GetDecimal("sensor_offset"));
                      update.Parameters.AddWithValue("@sensor_increment", result.GetDecimal("sensor_increment"));
                      update.Parameters.AddWithValue("@preis_art", result.GetUInt16("preis_art"));
                      update.Parameters.AddWithValue("@art", result.GetUInt16("art"));

                      Manager.DatabaseQuery(null, update);

                      update.Prepare();
                      update.ExecuteNonQuery();

                      // A cached object for this id is re-read so that it shows the copied values.
                      if(Komponente.Cache.ContainsKey(id))
                      {
                        Komponente.Cache[id].Reload();
                      }
                    }
                  }

                  result.Close();
                }
              }
            }

            // Mirrors the block above from local to remote, with the INSERT-or-UPDATE choice made
            // against remoteMissing. The local data does not change here, so no cached object is
            // reloaded.
            if (localInsert.Count > 0)
            {
              using (MySqlCommand command = new MySqlCommand("SELECT `components`.* FROM `components` WHERE id IN (" + String.Join(",", localInsert.Keys.Select(x => x.ToString()).ToArray()) + ")", localConnection))
              {
                foreach (KeyValuePair<String, Byte[]> item in localInsert)
                {
                  command.Parameters.AddWithValue(item.Key, item.Value);
                }

                Manager.DatabaseQuery(null, command);
                command.Prepare();

                using (MySqlDataReader result = command.ExecuteReader())
                {
                  while (result.Read())
                  {
                    Byte[] buffer = new Byte[16];
                    result.GetBytes(result.GetOrdinal("id"), 0, buffer, 0, 16);
                    Guid id = new Guid(buffer);

                    bool insert = false;

                    foreach (Byte[] temp in remoteMissing.Values)
                    {
                      if (Komponente.ByteArrayCompare(buffer, temp))
                      {
                        insert = true;
                        break;
                      }
                    }

                    using (MySqlCommand update = new MySqlCommand((insert ? "INSERT INTO" : "UPDATE") + " `" + Komponente.TableName + "` SET name = @name, dichte = @dichte, preis = @preis, sensor_offset = @sensor_offset, sensor_increment = @sensor_increment, preis_art = @preis_art, art = @art, tstamp = @tstamp, `crdate`=@crdate" + (insert ? ", `id`=@id" : " WHERE id = @id"), remoteConnection))
                    {
                      actProgressCount++;
                      Global.ProgressForm.ProgressCallback("Komponente sync", maxProgessCount, actProgressCount, false);

                      update.Parameters.AddWithValue("@id", buffer);
                      update.Parameters.AddWithValue("@crdate", result.GetDateTime("crdate"));
                      update.Parameters.AddWithValue("@tstamp", result.GetDateTime("tstamp"));
                      update.Parameters.AddWithValue("@name", result.GetString("name"));
                      update.Parameters.AddWithValue("@dichte", result.GetDecimal("dichte"));
                      update.Parameters.AddWithValue("@preis", result.GetDecimal("preis"));
                      update.Parameters.AddWithValue("@sensor_offset", result.GetDecimal("sensor_offset"));
                      update.Parameters.AddWithValue("@sensor_increment", result.GetDecimal("sensor_increment"));
                      update.Parameters.AddWithValue("@preis_art", result.GetUInt16("preis_art"));
                      update.Parameters.AddWithValue("@art", result.GetUInt16("art"));

                      Manager.DatabaseQuery(null, update);

                      update.Prepare();
                      update.ExecuteNonQuery();

                    }
                  }

                  result.Close();
                }
              }
            }

            #endregion

          }
        }
        // Reached only when every step above has run without an exception.
        Global.SyncResult.Komponente = true;
        Global.SyncResult.KomponenteMessage = "";
      }
      catch (Exception exception)
      {
        // Any exception, such as a lost connection, ends the whole sync here. Rows copied before
        // it stay copied, and the message is stored in SyncResult and logged.
        Global.SyncResult.Komponente = false;
        Global.SyncResult.KomponenteMessage = exception.Message;
        Log.Manager.Add(System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.ToString() + ":" + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Fehler bei der Datenbankabfrage", exception, Log.Type.Warning);
      }

      // Reached on both paths, because the catch above takes every exception, so the flags never
      // stay set after a run.
      Manager.Syncing = Komponente.Syncing = false;
    }

    #endregion

    /// <summary>
    /// Draws random Guids until one has no row in the local table, then returns it. The remote
    /// table is not checked.
    /// </summary>
    public static Guid FreeGuid
    {
      get
      {
        using (MySqlConnection connection = Manager.NewConnection)
        {
          while (true)
          {
            Guid random = Guid.NewGuid();

            using (MySqlCommand command = new MySqlCommand("SELECT COUNT(*) FROM `components` WHERE `id` = @guid", connection))
            {
              command.Parameters.AddWithValue("@guid", random.ToByteArray());
              command.Prepare();
              Manager.DatabaseQuery(null, command);

              // COUNT(*) comes back as a 64-bit integer, hence the Int64 cast.
              if ((System.Int64)command.ExecuteScalar() == 0)
              {
                return random;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Inserts a new row with a fresh id and the given values, with tstamp and crdate set to the
    /// current time. Any failure, including a missing connection, asks the user whether to retry:
    /// Retry loops again and Cancel returns false. The result is true once the row is inserted. The
    /// new record is not put into the cache; it appears there when it is loaded.
    /// </summary>
    public static bool Create(String Name, decimal Dichte, decimal Preis, decimal SensorOffset, decimal SensorIncrement, Komponente.PreisType PreisArt, Komponente.KomponenteArt Art)
    {
      bool success = false;
      bool cancel = false;

      while (!success && !cancel)
      {
        try
        {
          using (MySqlConnection connection = Manager.NewConnection)
          {
            if (connection != null)
            {
              using (MySqlCommand command = new MySqlCommand("INSERT INTO `components` SET id = @id, name = @name, dichte = @dichte, preis = @preis, sensor_offset = @sensor_offset, sensor_increment = @sensor_increment, preis_art = @preis_art, art = @art, tstamp = NOW(), crdate = NOW()", connection))
              {
                // FreeGuid is read on every attempt, so a retry uses a new id.
                command.Parameters.AddWithValue("@id", Komponente.FreeGuid.ToByteArray());
                command.Parameters.AddWithValue("@name", Name);
                command.Parameters.AddWithValue("@dichte", Dichte);
                command.Parameters.AddWithValue("@preis", Preis);
                command.Parameters.AddWithValue("@sensor_offset", SensorOffset);
                command.Parameters.AddWithValue("@sensor_increment", SensorIncrement);
                command.Parameters.AddWithValue("@preis_art", (UInt32)PreisArt);
                command.Parameters.AddWithValue("@art", (UInt32)Art);
                command.Prepare();

                Manager.DatabaseQuery(null, command);

                command.ExecuteNonQuery();
                success = true;
              }
            }
            else
            {
              // Thrown so that the catch below shows the retry dialog.
              throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
            }

            Manager.Release(connection);
          }
        }
        catch
        {
          // The dialog is owned by the current form when there is one; otherwise it is shown
          // without an owner.
          cancel = Global.CurrentForm == null ? MessageBox.Show("Fehler beim anlegen der Komponente.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Cancel : MessageBox.Show(Global.CurrentForm, "Fehler beim anlegen der Komponente.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Cancel;          
        }
      }


      if (cancel)
      {
        return false;
      }

      return true;
    }
  }
}
