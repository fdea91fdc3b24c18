/*
 * Maps rows of the fees table to Gebühren objects and keeps a local and a remote MySQL database in
 * step. ById, All and ByArtikel read rows and pass each one to ParseFromResult, which fills one
 * instance per id held in the static Cache, so repeated loads of an id reuse the same object.
 * Setters refuse changes once a record is marked deleted, and they raise ChangesMade while
 * TrackChanges is on; Save writes the row back only when ChangesMade is set. Sync compares ids and
 * tstamps across both databases, copies missing or newer rows each way, and drops local rows the
 * remote side flags as deleted, the flag Delete sets. Create inserts a row under an unused Guid
 * from FreeGuid and retries for as long as the user chooses Retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySqlConnector;
using System.Windows.Forms;

namespace Valnezo.LocalDatabase.Tables
{
	/// <summary>
	/// One instance stands for one row of the fees table. Values are read through ParseFromResult,
	/// and the class has no public constructor, so new rows come only from Create or Sync.
	/// </summary>
	public class Gebühren : DatabaseTable, IDisposable, IRecord
	{
		#region constants

		/// <summary>
		/// Hides the base constant, and every query here splices it into its SQL on both
		/// connections. ByArtikel also names `fees` literally in its join condition, so that
		/// literal must change together with this value.
		/// </summary>
		public new const string TableName = "fees";
		public new const bool LocalMaster = false;
		public new const bool RemoteMaster = false;

		#endregion

		#region Attributes

		/// <summary>
		/// Null until ParseFromResult assigns the row's id, and null again after Dispose.
		/// </summary>
		private Guid? id = null;
		private decimal percentage = 0;
		private decimal fixedPrice = 0;
		private bool optional = false;
		private bool mengenabhaengig = false;
		private bool saturday = false;
		private bool sunday = false;
		private bool holiday_all = false;
		private bool holiday_typ1 = false;
		private bool holiday_typ2 = false;
		private string name;
		private bool produktBasiert;
		private bool allProducts;

		/// <summary>
		/// The enum comes from the ZUGFeRD library. Its numeric value is stored as an unsigned
		/// integer in column zugferd_quantity_code and cast back on load.
		/// </summary>
		private s2industries.ZUGFeRD.QuantityCodes zugferd_quantity_code;
		/// <summary>
		/// The field starts at 0, but ParseFromResult assigns 1 when the column cannot be read, so
		/// a loaded record never keeps this initial 0 through a read failure.
		/// </summary>
		private decimal zugferd_quantity_value;
		private bool zugferd_handle_as_charge = false;
		private bool zugferd_handle_as_line_item = false;
		private bool zugferd_handle_as_shipping_fee = false;
		#endregion

		#region establishment
		/// <summary>
		/// Tracking starts off so that the assignments ParseFromResult makes while filling a new
		/// instance do not count as edits. ParseFromResult switches tracking on once the fill is
		/// done.
		/// </summary>
		protected Gebühren()
		{
			TrackChanges = false;
		}

		/// <summary>
		/// Runs only when Dispose was never called, because Dispose suppresses finalization. It
		/// resets the same fields as an explicit Dispose.
		/// </summary>
		~Gebühren()
		{
			Dispose(false);
		}
		#endregion

		#region destruction
		/// <summary>
		/// Guards Dispose(bool) so that the reset runs at most once per instance.
		/// </summary>
		private bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Resets the identity (Id, OriginalId), Name, Percentage, Timestamp and the tracking
		/// flags. All other fields keep their values. Both the finalizer and Dispose take the same
		/// path, because the disposing branch does no work of its own.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Free other state (managed objects).
				}

				// The setters throw RecordDeletedException while Deleted is true. Delete sets
				// Deleted before it calls Dispose, so the flag is lifted here and restored at the
				// end. Without this step the first assignment below would throw.
				bool wasDeleted = Deleted;
				Deleted = false;
				OriginalId = Id = null;
				Name = "";
				Percentage = 0;
				Timestamp = null;
				TrackChanges = false;
				ChangesMade = false;
				this.disposed = true;
				Deleted = wasDeleted;
			}
		}
		#endregion

		/// <summary>
		/// Returns the raw name field, so a record whose name was never assigned yields null, and a
		/// disposed record yields "".
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		#region getter / setter

		/// <summary>
		/// Hides the base Id. Like every setter below, it throws once the record is marked deleted
		/// and sets ChangesMade only while TrackChanges is on, so changes made during loading are
		/// not counted.
		/// </summary>
		public new Guid? Id
		{
			get
			{
				return id;
			}

			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				id = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		/// <summary>
		/// Holds the id the record was loaded under. Reload fetches the row again by this value.
		/// </summary>
		protected Guid? OriginalId
		{
			get;
			set;
		}

		/// <summary>
		/// Only ParseFromResult sets this. It becomes DateTime.MinValue when the crdate column
		/// cannot be read.
		/// </summary>
		public DateTime? CreateDate
		{
			get;
			private set;
		}

		/// <summary>
		/// No range check is made here. Save writes the value unchanged to column percentage, and
		/// FixedPrice goes to column fixed in the same way.
		/// </summary>
		public decimal Percentage
		{
			get
			{
				return percentage;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				percentage = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		public decimal FixedPrice
		{
			get
			{
				return fixedPrice;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				fixedPrice = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		/// <summary>
		/// Stored as 1 or 0. The boolean properties down to AllProducts follow the same setter
		/// pattern and the same 0/1 column encoding.
		/// </summary>
		public bool Optional
		{
			get
			{
				return optional;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				optional = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool Mengenabhaengig
		{
			get
			{
				return mengenabhaengig;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				mengenabhaengig = value;
				if (TrackChanges) ChangesMade = true;
			}
		}
		public bool Saturday
		{
			get
			{
				return saturday;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				saturday = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool Sunday
		{
			get
			{
				return sunday;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				sunday = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool HolidayAll
		{
			get
			{
				return holiday_all;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				holiday_all = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool HolidayTyp1
		{
			get
			{
				return holiday_typ1;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				holiday_typ1 = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool HolidayTyp2
		{
			get
			{
				return holiday_typ2;
			}
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				holiday_typ2 = value;
				if (TrackChanges) ChangesMade = true;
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
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				name = value;
				if (TrackChanges) ChangesMade = true;
			}
		}

		public bool ProduktBasiert
		{
			get => produktBasiert;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				produktBasiert = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}

		public bool AllProducts
		{
			get => allProducts;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				allProducts = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}
		/// <summary>
		/// Save and Create write this as (uint) of the enum value, and ParseFromResult casts the
		/// column's UInt32 back to the enum.
		/// </summary>
		public s2industries.ZUGFeRD.QuantityCodes Zugferd_quantity_code 
		{
			get => zugferd_quantity_code;
			set
			{ 
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				zugferd_quantity_code = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}
		public decimal Zugferd_quantity_value
		{
			get => zugferd_quantity_value;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				zugferd_quantity_value = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}
		/// <summary>
		/// This flag and the two that follow are written as 1/0 to columns of the same name, like
		/// the other boolean properties.
		/// </summary>
		public bool Zugferd_handle_as_charge 
		{
			get => zugferd_handle_as_charge;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				zugferd_handle_as_charge = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}
		public bool Zugferd_handle_as_line_item 
		{
			get => zugferd_handle_as_line_item;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				zugferd_handle_as_line_item = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}
		public bool Zugferd_handle_as_shipping_fee 
		{
			get => zugferd_handle_as_shipping_fee;
			set
			{
				if (Deleted) throw new RecordDeletedException("The record, which should be changed is already marked as deleted.");
				zugferd_handle_as_shipping_fee = value;

				if (TrackChanges)
					ChangesMade = true;
			}
		}

		#endregion

		#region static instantiator

		/// <summary>
		/// Shared by all callers and keyed by row id. It holds at most one instance per id, because
		/// ParseFromResult adds an entry only after it has checked that the id is absent.
		/// </summary>
		protected static Dictionary<Guid, Gebühren> Cache = new Dictionary<Guid, Gebühren>();

		public static Gebühren ById(Guid id)
		{
			return ById(id, false);
		}

		/// <summary>
		/// Returns the cached instance without a query unless forceReload is set. Otherwise it
		/// selects the row by the 16-byte Guid form of the id and returns the parsed first row.
		/// Because ParseFromResult refills a cached instance in place, a forced reload updates
		/// every holder of that object. Returns null when no connection is available, when no row
		/// matches, or when the query fails; a failure is logged as a warning.
		/// </summary>
		public static Gebühren ById(Guid id, bool forceReload)
		{
			if (Cache.ContainsKey(id) && !forceReload)
				return Cache[id];

			using (MySqlConnection mySqlConnection = Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					string query = "SELECT * FROM `" + TableName + "` WHERE id = @id";
					using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
					{
						// Guid.ToByteArray yields 16 bytes in the same order that new Guid(byte[])
						// reads back, so this matches how ids are decoded from the id column.
						c.Parameters.AddWithValue("@id", id.ToByteArray());
						Manager.DatabaseQuery(null, c);
						c.Prepare();
						try
						{
							using (MySqlDataReader result = c.ExecuteReader())
							{
								while (result.Read())
								{
									// Only the first matching row is used, because the method
									// returns from inside the loop.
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
				Manager.Release(mySqlConnection);
			}
			return null;
		}

		public static GuidRecordCollection<Gebühren> All()
		{
			return All(false);
		}

		/// <summary>
		/// Reads all rows ordered by name. An id already in Cache gets its existing instance
		/// without re-parsing, so cached objects are not refreshed from this query. If reading
		/// fails partway, the error is logged and the rows collected so far are returned.
		/// </summary>
		public static GuidRecordCollection<Gebühren> All(bool forceReload)
		{
			GuidRecordCollection<Gebühren> ret = new GuidRecordCollection<Gebühren>();
			using (MySqlConnection mySqlConnection = Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					string query = "SELECT * FROM `" + TableName + "` ORDER BY name ASC";
					using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
					{
						Manager.DatabaseQuery(null, c);
						try
						{
							using (MySqlDataReader result = c.ExecuteReader())
							{
								while (result.Read())
								{
									byte[] result_guid = new byte[16];
									// The id column holds the Guid as 16 raw bytes, which are
									// copied into a buffer before the Guid is built.
									result.GetBytes(result.GetOrdinal("id"), 0, result_guid, 0, 16);
									Guid guid = new Guid(result_guid);
									if(!Cache.ContainsKey(guid))
										ret.Add(guid, ParseFromResult(result));
									else
										ret.Add(guid, Cache[guid]);
								}
							}
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(mySqlConnection);
			}
			return ret;
		}

		public static GuidRecordCollection<Gebühren> ByArtikel(Guid id)
		{
			return ByArtikel(id, false);
		}

		/// <summary>
		/// Returns the fees linked to one article through the fees_articles link table, ordered by
		/// name. Cached instances are reused exactly as in All, and an article with no links yields
		/// an empty collection.
		/// </summary>
		public static GuidRecordCollection<Gebühren> ByArtikel(Guid id, bool forceReload)
		{
			GuidRecordCollection<Gebühren> ret = new GuidRecordCollection<Gebühren>();
			using (MySqlConnection mySqlConnection = Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					string query = "SELECT `" + TableName + "`.* FROM `" + TableName + "` INNER JOIN `fees_articles` ON `fees_articles`.fees_guid = `fees`.id WHERE `fees_articles`.articles_guid = @articles_guid ORDER BY `" + TableName + "`.name ASC";
					using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
					{
						c.Parameters.AddWithValue("@articles_guid", id.ToByteArray());
						Manager.DatabaseQuery(null, c);
						try
						{
							using (MySqlDataReader result = c.ExecuteReader())
							{
								while (result.Read())
								{
									byte[] result_guid = new byte[16];
									result.GetBytes(result.GetOrdinal("id"), 0, result_guid, 0, 16);
									Guid guid = new Guid(result_guid);
									if (!Cache.ContainsKey(guid))
										ret.Add(guid, ParseFromResult(result));
									else
										ret.Add(guid, Cache[guid]);
								}
							}
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(mySqlConnection);
			}
			return ret;
		}

		/// <summary>
		/// Empties the local table with TRUNCATE; a failure is logged as a warning. The remote
		/// database is not touched.
		/// </summary>
		public static void Purge()
		{
			using (MySqlConnection mySqlConnection = Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					string query = "TRUNCATE `" + TableName + "`";
					using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
					{
						Manager.DatabaseQuery(null, c);
						c.Prepare();
						try
						{
							c.ExecuteNonQuery();
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(mySqlConnection);
			}
		}

		/// <summary>
		/// Builds or refreshes the instance for the current reader row while holding the Cache
		/// lock. Each column is read inside its own try, so a missing or unreadable column leaves a
		/// default value instead of failing the whole row. Only a failure outside those blocks,
		/// such as reading the id, logs a warning and returns null.
		/// </summary>
		protected static Gebühren ParseFromResult(MySqlDataReader result)
		{
			lock (Cache) // threadsafe single element cache
			{
				try
				{
					Gebühren g;
					byte[] result_guid = new byte[16];
					result.GetBytes(result.GetOrdinal("id"), 0, result_guid, 0, 16);
					Guid guid = new Guid(result_guid);
					// Reusing the cached object means that everyone who holds a reference to it
					// sees the freshly loaded values.
					if (Cache.ContainsKey(guid))
					{
						g = Cache[guid];
						// Tracking is switched off so the assignments below do not set
						// ChangesMade. ChangesMade is cleared, and unsaved edits on the instance
						// are overwritten by the row's values.
						g.TrackChanges = false;
						g.ChangesMade = false;
					}
					else
					{
						g = new Gebühren();
						Cache.Add(guid, g);
					}

					g.Id = guid;
					g.OriginalId = guid;

					try
					{ g.CreateDate = result.GetDateTime("crdate"); }
					catch { g.CreateDate = DateTime.MinValue; }

					try
					{ g.Name = result.GetString("name"); }
					catch { g.Name = ""; }

					try
					{ g.Percentage = result.GetDecimal("percentage"); }
					catch { g.Percentage = 0; }

					try
					{ g.FixedPrice = result.GetDecimal("fixed"); }
					catch { g.FixedPrice = 0; }

					// Boolean columns are read as unsigned integers, and any value above zero
					// counts as true: 1 gives true, 0 gives false.
					try
					{ g.Optional = result.GetUInt16("optional") > 0; }
					catch { g.Optional = false; }

					try
					{ g.Mengenabhaengig = result.GetUInt16("mengenabhaengig") > 0; }
					catch { g.Mengenabhaengig = false; }

					try
					{ g.Saturday = result.GetUInt16("saturday") > 0; }
					catch { g.Saturday = false; }

					try
					{ g.Sunday = result.GetUInt16("sunday") > 0; }
					catch { g.Sunday = false; }

					try
					{ g.HolidayAll = result.GetUInt16("holiday_all") > 0; }
					catch { g.HolidayAll = false; }

					try
					{ g.HolidayTyp1 = result.GetUInt16("holiday_typ1") > 0; }
					catch { g.HolidayTyp1 = false; }

					try
					{ g.HolidayTyp2 = result.GetUInt16("holiday_typ2") > 0; }
					catch { g.HolidayTyp2 = false; }

					try
					{ g.ProduktBasiert = result.GetUInt16("product_based") > 0; }
					catch { g.ProduktBasiert = false; }

					try
					{ g.AllProducts = result.GetUInt16("all_products") > 0; }
					catch { g.AllProducts = false; }

					try
					{ g.Timestamp = result.GetDateTime("tstamp"); }
					catch { g.Timestamp = null; }

					try
					{ g.Zugferd_quantity_code = (s2industries.ZUGFeRD.QuantityCodes) result.GetUInt32("zugferd_quantity_code"); }
					catch { g.Zugferd_quantity_code = default(s2industries.ZUGFeRD.QuantityCodes); }

					try
					{ g.Zugferd_quantity_value = result.GetDecimal("zugferd_quantity_value"); }
					catch { g.Zugferd_quantity_value = 1; }

					try
					{ g.Zugferd_handle_as_charge = result.GetUInt16("zugferd_handle_as_charge") > 0; }
					catch { g.Zugferd_handle_as_charge = false; }

					try
					{ g.Zugferd_handle_as_line_item = result.GetUInt16("zugferd_handle_as_line_item") > 0; }
					catch { g.Zugferd_handle_as_line_item = false; }

					try
					{ g.Zugferd_handle_as_shipping_fee = result.GetUInt16("zugferd_handle_as_shipping_fee") > 0; }
					catch { g.Zugferd_handle_as_shipping_fee = false; }

					// From here on, setter calls mark the record as changed, which Save relies on.
					g.TrackChanges = true;
					return g;
				}
				catch (Exception e)
				{
					Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
					return null;
				}
			}
		}

		#endregion

		#region Check / Save / Delete

		/// <summary>
		/// Writes every field back with an UPDATE by Id, but only when ChangesMade is set. Id must
		/// not be null, because Id.Value throws InvalidOperationException on an empty Guid?.
		/// Setting tstamp to NOW() usually makes the local row later than the remote copy, so the
		/// next Sync lists it in localNewer and pushes it. ChangesMade is cleared only after the
		/// statement succeeds, so a failed save is tried again on the next call.
		/// </summary>
		public void Save()
		{
			if (ChangesMade)
			{
				using (MySqlConnection mySqlConnection = Manager.NewConnection)
				{
					if (mySqlConnection is not null)
					{
						string query = "UPDATE `" + TableName + "` SET name = @name, percentage = @percentage, fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = NOW() WHERE id = @id";
						using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
						{
							c.Parameters.AddWithValue("@id", Id.Value.ToByteArray());
							c.Parameters.AddWithValue("@name", name);
							c.Parameters.AddWithValue("@percentage", percentage);
							c.Parameters.AddWithValue("@fixed", fixedPrice);
							c.Parameters.AddWithValue("@optional", optional ? 1 : 0);
							c.Parameters.AddWithValue("@mengenabhaengig", mengenabhaengig ? 1 : 0);
							c.Parameters.AddWithValue("@saturday", saturday ? 1 : 0);
							c.Parameters.AddWithValue("@sunday", sunday ? 1 : 0);
							c.Parameters.AddWithValue("@holiday_all", holiday_all ? 1 : 0);
							c.Parameters.AddWithValue("@holiday_typ1", holiday_typ1 ? 1 : 0);
							c.Parameters.AddWithValue("@holiday_typ2", holiday_typ2 ? 1 : 0);
							c.Parameters.AddWithValue("@product_based", produktBasiert ? 1 : 0);
							c.Parameters.AddWithValue("@all_products", allProducts ? 1 : 0);
							c.Parameters.AddWithValue("@zugferd_quantity_code", (uint) Zugferd_quantity_code);
							c.Parameters.AddWithValue("@zugferd_quantity_value", Zugferd_quantity_value);
							c.Parameters.AddWithValue("@zugferd_handle_as_charge", Zugferd_handle_as_charge ? 1 : 0);
							c.Parameters.AddWithValue("@zugferd_handle_as_line_item", Zugferd_handle_as_line_item ? 1 : 0);
							c.Parameters.AddWithValue("@zugferd_handle_as_shipping_fee", Zugferd_handle_as_shipping_fee ? 1 : 0);
							Manager.DatabaseQuery(this, c);
							c.Prepare();

							try
							{
								c.ExecuteNonQuery();
								ChangesMade = false;
							}
							catch (Exception e)
							{
								Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
							}
						}
					}
					Manager.Release(mySqlConnection);
				}
			}
		}

		/// <summary>
		/// The remote row is not removed but flagged deleted, and its tstamp is set to zero. The
		/// next Sync of any client reads the flag and deletes its own local copy. Only if that
		/// succeeded, the local row is then deleted and the instance is dropped from Cache and
		/// disposed. If the local delete fails, the record stays usable and cached, while the
		/// remote flag is already set.
		/// </summary>
		public void Delete()
		{
			bool remoteDone = false;
			using (MySqlConnection mySqlConnection = RemoteDatabase.Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					// A remote row flagged here is excluded from Sync's remote tstamp query, and
					// its id is gathered into the list of local deletions.
					string remoteQuery = "UPDATE `" + TableName + "` SET deleted = 1, tstamp = \"0000-00-00 00:00:00\" WHERE id = @oid";
					using (MySqlCommand c = new MySqlCommand(remoteQuery, mySqlConnection))
					{
						c.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, c);
						c.Prepare();

						try
						{
							c.ExecuteNonQuery();
							remoteDone = true;
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der entfernten Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(mySqlConnection);
			}
			// When the remote flag could not be set, the local row, the Cache entry and the
			// instance stay untouched, so Delete can simply be called again.
			if (!remoteDone)
			{
				return;
			}

			using (MySqlConnection mySqlConnection = Manager.NewConnection)
			{
				if (mySqlConnection is not null)
				{
					string localQuery = "DELETE FROM `" + TableName + "` WHERE id = @oid";
					using (MySqlCommand c = new MySqlCommand(localQuery, mySqlConnection))
					{
						c.Parameters.AddWithValue("@oid", Id.Value.ToByteArray());
						Manager.DatabaseQuery(this, c);
						c.Prepare();

						try
						{
							c.ExecuteNonQuery();
							// Removing the entry first means a later ById for this id queries the
							// database instead of returning this disposed object.
							if (Cache.ContainsKey(Id.Value))
								Cache.Remove(Id.Value);
							// From this point every setter throws. Dispose lifts the flag only
							// long enough to clear Id, Name and the other reset fields.
							Deleted = true;
							Dispose();
						}
						catch (Exception e)
						{
							Global.Error(null, ErrorLevel.WARNING, "Beim Abfragen der lokalen Datenbank trat ein Fehler auf", e.Message);
						}
					}
				}
				Manager.Release(mySqlConnection);
			}
		}

		/// <summary>
		/// Discards ById's return value. This works because ParseFromResult refills the Cache
		/// instance for the id in place. If this object is not the cached one, a different instance
		/// receives the values and this one stays unchanged.
		/// </summary>
		public void Reload()
		{
			if(OriginalId is not null)
				ById(OriginalId.Value, true);
		}
		#endregion

		#region sync

		/// <summary>
		/// Static guard so that only one Sync of this table runs at a time. It is cleared after the
		/// try/catch, whether or not the sync succeeded.
		/// </summary>
		public static bool Syncing = false;

		/// <summary>
		/// Runs in four steps on one local and one remote connection. It first deletes local rows
		/// the remote side flags as deleted, then collects id→tstamp maps from both sides, then
		/// sorts each id into new or newer on one side, and finally copies whole rows remote→local,
		/// then local→remote. An exception at any step aborts the rest, and the rows already
		/// written stay written.
		/// </summary>
		public static void Sync()
		{
			// Returns at once when a sync is already running or the Manager has paused syncing.
			if (Syncing || Manager.PauseSync) return;
			Manager.Syncing = Syncing = true;
			// Shows the step with a zero total before the number of rows to copy is known.
			Global.ProgressForm.ProgressCallback("Gebühren sync", 0, 0, false);
			try
			{
				using (MySqlConnection localConnection = Manager.NewConnection)
				using (MySqlConnection remoteConnection = RemoteDatabase.Manager.NewConnection)
				{
					// The maps are keyed by Guid and hold tstamps. The *NewData maps are keyed by
					// SQL parameter name, and the *Newer lists hold ids present on both sides.
					Dictionary<Guid, DateTime> localData = new Dictionary<Guid, DateTime>();
					Dictionary<Guid, DateTime> remoteData = new Dictionary<Guid, DateTime>();
					Dictionary<string, byte[]> localNewData = new Dictionary<string, byte[]>();
					Dictionary<string, byte[]> remoteNewData = new Dictionary<string, byte[]>();
					List<Guid> localNewer = new List<Guid>();
					List<Guid> remoteNewer = new List<Guid>();

					// Maps generated parameter names "@id1", "@id2", … to the raw ids of remote
					// rows flagged as deleted.
					Dictionary<string, byte[]> l1 = new Dictionary<string, byte[]>();
					using (MySqlCommand c = new MySqlCommand("SELECT `id` FROM `" + TableName + "` WHERE deleted = 1", remoteConnection))
					using (MySqlDataReader r = c.ExecuteReader())
					{
						int deletedCounter = 0;
						while(r.Read())
						{
							deletedCounter++;
							byte[] r1 = new byte[16];
							r.GetBytes(r.GetOrdinal("id"), 0, r1, 0, 16);
							l1.Add("@id" + deletedCounter, r1);
						}
						r.Close();
					}
					// The parameter names are joined into the IN list. With three deleted ids the
					// statement reads "DELETE … WHERE id IN (@id1,@id2,@id3)". Removing the
					// matching Cache entries afterwards, under the lock, makes later loads query
					// the database again.
					if(l1.Count > 0)
						using (MySqlCommand c = new MySqlCommand("DELETE FROM `" + TableName + "` WHERE id IN (" + string.Join(",", l1.Keys.Select(x => x).ToArray()) + ")", localConnection))
						{
							foreach(KeyValuePair<string, byte[]> kv in l1)
								c.Parameters.AddWithValue(kv.Key, kv.Value);
							Manager.DatabaseQuery(null, c);
							c.Prepare();
							c.ExecuteNonQuery();
							lock (Cache)
								foreach (byte[] deletedId in l1.Values)
									Cache.Remove(new Guid(deletedId));
						}

					// Reads every local row without a deleted filter, because the flagged rows
					// were already removed above.
					using (MySqlCommand c = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "`", localConnection))
					using (MySqlDataReader r = c.ExecuteReader())
					{
						while (r.Read())
						{
							byte[] r1 = new byte[16];
							r.GetBytes(r.GetOrdinal("id"), 0, r1, 0, 16);
							Guid g1 = new Guid(r1);
							localData.Add(g1, r.GetDateTime("tstamp"));
						}
						r.Close();
					}

					// Rows flagged as deleted on the remote side are left out, so they are neither
					// pulled back nor compared.
					using (MySqlCommand c = new MySqlCommand("SELECT `id`, `tstamp` FROM `" + TableName + "` WHERE deleted = 0", remoteConnection))
					using (MySqlDataReader r = c.ExecuteReader())
					{
						while (r.Read())
						{
							byte[] r1 = new byte[16];
							r.GetBytes(r.GetOrdinal("id"), 0, r1, 0, 16);
							Guid g2 = new Guid(r1);
							remoteData.Add(g2, r.GetDateTime("tstamp"));
						}
						r.Close();
					}

					// analyse changes
					int counter = 0;

					#region remote new
					// Sorts each local id. An id missing remotely goes to remoteNewData to be
					// inserted there; a later local tstamp goes to localNewer; a later remote
					// tstamp goes to remoteNewer. Equal tstamps need no copy. Example: local A at
					// 10:00 and remote A at 10:05 puts A into remoteNewer, and an id B that exists
					// only locally becomes "@id1" in remoteNewData.
					foreach (Guid l in localData.Keys)
					{
						if (!remoteData.ContainsKey(l))
						{
							counter++;
							remoteNewData.Add("@id" + counter, l.ToByteArray());
							continue;
						}
						if (remoteData[l] < localData[l])
						{
							localNewer.Add(l);
							continue;
						}
						if (remoteData[l] > localData[l])
						{
							remoteNewer.Add(l);
							continue;
						}
					}

					counter = 0;
					// Ids that exist only remotely go to localNewData, which means they must be
					// inserted locally.
					foreach (Guid r in remoteData.Keys)
					{
						if (!localData.ContainsKey(r))
						{
							counter++;
							localNewData.Add("@id" + counter, r.ToByteArray());
							continue;
						}
					}
					#endregion

					// sync remote
					#region Remote sync
					counter = 0;
					// The ids to pull into the local database: the remote-only ids followed by the
					// ids newer on the remote side, renumbered in one sequence. With two new ids
					// and one newer id the names are @id1, @id2, @id3.
					Dictionary<string, byte[]> syncList = new Dictionary<string, byte[]>();
					foreach (KeyValuePair<string, byte[]> kv in localNewData)
					{
						counter++;
						syncList.Add("@id" + counter, kv.Value);
					}
					foreach (Guid newer in remoteNewer)
					{
						counter++;
						syncList.Add("@id" + counter, newer.ToByteArray());
					}
					counter = 0;
					// The ids to push to the remote database, built the same way from
					// remoteNewData and localNewer.
					Dictionary<string, byte[]> syncList2 = new Dictionary<string, byte[]>();
					foreach (KeyValuePair<string, byte[]> kv in remoteNewData)
					{
						counter++;
						syncList2.Add("@id" + counter, kv.Value);
					}
					foreach (Guid newer in localNewer)
					{
						counter++;
						syncList2.Add("@id" + counter, newer.ToByteArray());
					}
					// The progress total counts one step per row to copy in either direction. Each
					// INSERT or UPDATE below advances numCurrent by one.
					uint numTotal = (uint) (syncList.Count + syncList2.Count);
					uint numCurrent = 0;
					Global.ProgressForm.ProgressCallback("Gebühren sync", numTotal, numCurrent, false);
					// Fetches the remote rows to pull. Each row is copied into the local table,
					// including its own tstamp and crdate, so both sides hold equal tstamps
					// afterwards and the row is not copied again on the next run.
					if (syncList.Count > 0)
						using (MySqlCommand q = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", syncList.Keys.Select(x => x).ToArray()) + ")", remoteConnection))
						{
							foreach (KeyValuePair<string, byte[]> kv in syncList)
								q.Parameters.AddWithValue(kv.Key, kv.Value);
							Manager.DatabaseQuery(null, q);
							using (MySqlDataReader r = q.ExecuteReader())
							{
								while (r.Read())
								{
									byte[] result_guid = new byte[16];
									r.GetBytes(r.GetOrdinal("id"), 0, result_guid, 0, 16);
									Guid g1 = new Guid(result_guid);

									// A row is inserted only if its id was remote-only; ids that
									// were merely newer on the remote side are updated in place.
									// The check is a linear scan over localNewData.
									bool isNewRecord = false;
									foreach (byte[] v in localNewData.Values)
										if (ByteArrayCompare(result_guid, v))
										{
											isNewRecord = true;
											break;
										}
									using (MySqlCommand c = new MySqlCommand(isNewRecord ? "INSERT INTO `" + TableName + "` SET name = @name,percentage = @percentage,fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
										: "UPDATE `" + TableName + "` SET name = @name,percentage = @percentage,fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", localConnection))
									{
										numCurrent++;
										Global.ProgressForm.ProgressCallback("Gebühren sync", numTotal, numCurrent, false);
										c.Parameters.AddWithValue("@id", result_guid);
										c.Parameters.AddWithValue("@crdate", r.GetDateTime("crdate"));
										c.Parameters.AddWithValue("@tstamp", r.GetDateTime("tstamp"));
										c.Parameters.AddWithValue("@name", r.GetString("name"));
										c.Parameters.AddWithValue("@percentage", r.GetDecimal("percentage"));
										c.Parameters.AddWithValue("@fixed", r.GetDecimal("fixed"));
										c.Parameters.AddWithValue("@optional", r.GetUInt16("optional"));
										c.Parameters.AddWithValue("@mengenabhaengig", r.GetUInt16("mengenabhaengig"));
										c.Parameters.AddWithValue("@saturday", r.GetUInt16("saturday"));
										c.Parameters.AddWithValue("@sunday", r.GetUInt16("sunday"));
										c.Parameters.AddWithValue("@holiday_all", r.GetUInt16("holiday_all"));
										c.Parameters.AddWithValue("@holiday_typ1", r.GetUInt16("holiday_typ1"));
										c.Parameters.AddWithValue("@holiday_typ2", r.GetUInt16("holiday_typ2"));
										c.Parameters.AddWithValue("@product_based", r.GetUInt16("product_based"));
										c.Parameters.AddWithValue("@all_products", r.GetUInt16("all_products"));
										c.Parameters.AddWithValue("@zugferd_quantity_code", r.GetUInt32("zugferd_quantity_code"));
										c.Parameters.AddWithValue("@zugferd_quantity_value", r.GetDecimal("zugferd_quantity_value"));
										c.Parameters.AddWithValue("@zugferd_handle_as_charge", r.GetUInt16("zugferd_handle_as_charge"));
										c.Parameters.AddWithValue("@zugferd_handle_as_line_item", r.GetUInt16("zugferd_handle_as_line_item"));
										c.Parameters.AddWithValue("@zugferd_handle_as_shipping_fee", r.GetUInt16("zugferd_handle_as_shipping_fee"));
										Manager.DatabaseQuery(null, c);
										c.Prepare();
										c.ExecuteNonQuery();

										// Refreshes a cached instance so that open references show
										// the pulled values. Reload reads the row back through a
										// separate local connection.
										if (Cache.ContainsKey(g1))
											Cache[g1].Reload();
									}
								}
								r.Close();
							}
						}
					#endregion

					// sync locally
					#region local sync
					if (syncList2.Count > 0)
						using (MySqlCommand q = new MySqlCommand("SELECT `" + TableName + "`.* FROM `" + TableName + "` WHERE id IN (" + string.Join(",", syncList2.Keys.Select(x => x.ToString()).ToArray()) + ")", localConnection))
						{
							// Pushes the local rows in syncList2 to the remote table in the same
							// way: an INSERT for ids the remote side lacks, an UPDATE for ids
							// newer locally. The local tstamp and crdate are copied as they are.
							foreach (KeyValuePair<string, byte[]> kv in syncList2)
								q.Parameters.AddWithValue(kv.Key, kv.Value);
							Manager.DatabaseQuery(null, q);
							q.Prepare();

							using (MySqlDataReader r = q.ExecuteReader())
							{
								while (r.Read())
								{
									byte[] result_guid = new byte[16];
									r.GetBytes(r.GetOrdinal("id"), 0, result_guid, 0, 16);
									Guid g1 = new Guid(result_guid);

									bool isNewRecord = false;
									foreach (byte[] v in remoteNewData.Values)
										if (ByteArrayCompare(result_guid, v))
										{
											isNewRecord = true;
											break;
										}
									using (MySqlCommand c = new MySqlCommand(isNewRecord ? "INSERT INTO `" + TableName + "` SET name = @name,percentage = @percentage,fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = @tstamp, `crdate`=@crdate, `id`=@id"
										: "UPDATE `" + TableName + "` SET name = @name,percentage = @percentage,fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = @tstamp, `crdate`=@crdate WHERE id = @id", remoteConnection))
										{
											numCurrent++;
											Global.ProgressForm.ProgressCallback("Gebühren sync", numTotal, numCurrent, false);
											c.Parameters.AddWithValue("@id", result_guid);
											c.Parameters.AddWithValue("@crdate", r.GetDateTime("crdate"));
											c.Parameters.AddWithValue("@tstamp", r.GetDateTime("tstamp"));
											c.Parameters.AddWithValue("@name", r.GetString("name"));
											c.Parameters.AddWithValue("@percentage", r.GetDecimal("percentage"));
											c.Parameters.AddWithValue("@fixed", r.GetDecimal("fixed"));
											c.Parameters.AddWithValue("@optional", r.GetUInt16("optional"));
											c.Parameters.AddWithValue("@mengenabhaengig", r.GetUInt16("mengenabhaengig"));
											c.Parameters.AddWithValue("@saturday", r.GetUInt16("saturday"));
											c.Parameters.AddWithValue("@sunday", r.GetUInt16("sunday"));
											c.Parameters.AddWithValue("@holiday_all", r.GetUInt16("holiday_all"));
											c.Parameters.AddWithValue("@holiday_typ1", r.GetUInt16("holiday_typ1"));
											c.Parameters.AddWithValue("@holiday_typ2", r.GetUInt16("holiday_typ2"));
											c.Parameters.AddWithValue("@product_based", r.GetUInt16("product_based"));
											c.Parameters.AddWithValue("@all_products", r.GetUInt16("all_products"));
											c.Parameters.AddWithValue("@zugferd_quantity_code", r.GetUInt32("zugferd_quantity_code"));
											c.Parameters.AddWithValue("@zugferd_quantity_value", r.GetDecimal("zugferd_quantity_value"));
											c.Parameters.AddWithValue("@zugferd_handle_as_charge", r.GetUInt16("zugferd_handle_as_charge"));
											c.Parameters.AddWithValue("@zugferd_handle_as_line_item", r.GetUInt16("zugferd_handle_as_line_item"));
											c.Parameters.AddWithValue("@zugferd_handle_as_shipping_fee", r.GetUInt16("zugferd_handle_as_shipping_fee"));
											Manager.DatabaseQuery(null, c);
											c.Prepare();
											c.ExecuteNonQuery();
										}
								}
								r.Close();
							}
						}
					#endregion
				}

				// Reports success only when every step above finished without an exception.
				Global.SyncResult.Gebühren = true;
				Global.SyncResult.GebührenMessage = "";
			}
			catch (Exception e)
			{
				// The error message is kept for the caller and logged as a warning. Any writes
				// done before the failure are not rolled back.
				Global.SyncResult.Gebühren = false;
				Global.SyncResult.GebührenMessage = e.Message;
				Log.Manager.Add("Valnezo.LocalDatabase.Tables.Gebühren:Sync", "Fehler bei der Datenbankabfrage", e, Log.Type.Warning);
			}
			// Cleared outside the try/catch, so a failed sync does not block the next one.
			Manager.Syncing = Syncing = false;
		}

		#endregion

		#region static create / delete


		/// <summary>
		/// Draws random Guids until one has no matching row in the local table. Only the local
		/// table is checked. Each time the property is read, a new query runs and a different id
		/// results.
		/// </summary>
		public static Guid FreeGuid
		{
			get
			{
				Guid ret;
				using (MySqlConnection mySqlConnection = Manager.NewConnection)
				{
					do
					{
						ret = Guid.NewGuid();
						using (MySqlCommand c = new MySqlCommand("SELECT COUNT(*) FROM `" + TableName + "` WHERE `id` = @guid", mySqlConnection))
						{
							c.Parameters.AddWithValue("@guid", ret.ToByteArray());
							c.Prepare();
							Manager.DatabaseQuery(null, c);
							if ((long)c.ExecuteScalar() == 0)
								return ret;
						}
					} while (true);
				}
			}
		}

		/// <summary>
		/// Inserts one row under a fresh id with tstamp and crdate set to NOW(). Any failure,
		/// including a missing connection, shows a Retry/Cancel dialog: Retry runs the whole insert
		/// again with a new id, and Cancel ends the loop. Returns true on success and false on
		/// Cancel. The new id is not returned and no instance is cached, so callers load the row
		/// afterwards, for example through All.
		/// </summary>
		public static bool Create(string Name, decimal Percentage, decimal FixedPrice, bool Optional, bool Mengenabhaengig, bool Saturday, bool Sunday, bool HolidayAll, bool HolidayTyp1, bool HolidayTyp2, bool ProduktBasiert, bool AllProducts, s2industries.ZUGFeRD.QuantityCodes Zugferd_quantity_code, decimal Zugferd_quantity_value, bool Zugferd_handle_as_charge, bool Zugferd_handle_as_line_item, bool Zugferd_handle_as_shipping_fee)
		{
			bool success = false;
			bool denied = false;
			do
			{
				try
				{
					using (MySqlConnection mySqlConnection = Manager.NewConnection)
					{
						if (mySqlConnection is not null)
						{
							string query = "INSERT INTO `" + TableName + "` SET id = @id, name = @name, percentage = @percentage, fixed = @fixed, optional = @optional, mengenabhaengig = @mengenabhaengig, saturday = @saturday, sunday = @sunday, holiday_all = @holiday_all, holiday_typ1 = @holiday_typ1, holiday_typ2 = @holiday_typ2, product_based = @product_based, all_products = @all_products, zugferd_quantity_code = @zugferd_quantity_code, zugferd_quantity_value = @zugferd_quantity_value, zugferd_handle_as_charge = @zugferd_handle_as_charge, zugferd_handle_as_line_item = @zugferd_handle_as_line_item, zugferd_handle_as_shipping_fee = @zugferd_handle_as_shipping_fee, tstamp = NOW(), crdate = NOW()";
							using (MySqlCommand c = new MySqlCommand(query, mySqlConnection))
							{
								// FreeGuid is read once per attempt, so each retry inserts under a
								// newly checked id.
								c.Parameters.AddWithValue("@id", FreeGuid.ToByteArray());
								c.Parameters.AddWithValue("@name", Name);
								c.Parameters.AddWithValue("@percentage", Percentage);
								c.Parameters.AddWithValue("@fixed", FixedPrice);
								c.Parameters.AddWithValue("@optional", Optional ? 1 : 0);
								c.Parameters.AddWithValue("@mengenabhaengig", Mengenabhaengig ? 1 : 0);
								c.Parameters.AddWithValue("@saturday", Saturday ? 1 : 0);
								c.Parameters.AddWithValue("@sunday", Sunday ? 1 : 0);
								c.Parameters.AddWithValue("@holiday_all", HolidayAll ? 1 : 0);
								c.Parameters.AddWithValue("@holiday_typ1", HolidayTyp1 ? 1 : 0);
								c.Parameters.AddWithValue("@holiday_typ2", HolidayTyp2 ? 1 : 0);
								c.Parameters.AddWithValue("@product_based", ProduktBasiert ? 1 : 0);
								c.Parameters.AddWithValue("@all_products", AllProducts ? 1 : 0);
								c.Parameters.AddWithValue("@zugferd_quantity_code", (uint) Zugferd_quantity_code);
								c.Parameters.AddWithValue("@zugferd_quantity_value", Zugferd_quantity_value);
								c.Parameters.AddWithValue("@zugferd_handle_as_charge", Zugferd_handle_as_charge ? 1 : 0);
								c.Parameters.AddWithValue("@zugferd_handle_as_line_item", Zugferd_handle_as_line_item ? 1 : 0);
								c.Parameters.AddWithValue("@zugferd_handle_as_shipping_fee", Zugferd_handle_as_shipping_fee ? 1 : 0);
								c.Prepare();
								Manager.DatabaseQuery(null, c);

								c.ExecuteNonQuery();

								success = true;
							}
						}
						else
						{
							// Thrown so that a missing connection reaches the same retry dialog as
							// a failed insert.
							throw new InvalidOperationException("Keine Verbindung zur lokalen Datenbank.");
						}
						Manager.Release(mySqlConnection);
					}
				}
				catch
				{
					// The dialog is owned by the current form when one exists. Only Cancel sets
					// denied; Retry leaves both flags false, so the loop runs again.
					denied = ((Global.CurrentForm == null)
									? MessageBox.Show("Fehler beim anlegen des Gebührenes." +
														"\n\nErneut versuchen?",
														"Fehler",
														MessageBoxButtons.RetryCancel,
														MessageBoxIcon.Exclamation) == DialogResult.Cancel
									: MessageBox.Show(Global.CurrentForm,
														"Fehler beim anlegen des Gebührenes." +
														"\n\nErneut versuchen?",
														"Fehler",
														MessageBoxButtons.RetryCancel,
														MessageBoxIcon.Exclamation) == DialogResult.Cancel);
				}
			} while (!success && !denied);
			if (denied) return false;
			else return true;
		}

		#endregion
	}
}
