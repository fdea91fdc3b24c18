/*
 * Pulls one terminal's settings from a remote MySQL database into the static `Configuration`
 * sections, then reconciles the additive price settings with the database in whichever direction
 * is newer. The terminal row is joined with its model row and read field by field. The key file,
 * logo and receipt texts are copied only when `force` is set or the row's `tstamp` is later than
 * the last one seen. Most other fields are copied on every call, and the print section also
 * depends on `print_migrated` and the `Configuration.Sync` flags. After that reader is closed, the
 * same connection is reused to compare timestamps in the `settings` table and then either pull
 * values from it or push local values to it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Valnezo;
using Microsoft.Web.WebView2.Core;
using System.Resources;
using Log = Valnezo.Log;
using RemoteDatabase = Valnezo.RemoteDatabase;

namespace BRANELOR.Kasse
{
    public static partial class Program
	{
		/// <summary>
		/// Reads the terminal settings and, optionally, the additive settings, writing them
		/// straight into shared static configuration with no return value. Passing `force` true
		/// only bypasses the timestamp check that guards the key file, logo, header and footer.
		/// Every other field is refreshed on each call anyway. Errors are logged, not thrown, so
		/// callers cannot tell a partial update from a complete one.
		/// </summary>
		public static void SyncTerminalSettings(bool force = false)
		{
			// Any exception that is not caught locally ends here, for example a NULL or mistyped
			// column read by a plain `GetString` or `GetInt16` call. Configuration fields assigned
			// before that point keep their new values, and the fields after it keep their old
			// ones.
			try
			{
				Log.Manager.Add(nameof(Program) + ".Main", "Try to fetch terminal information from remote database", Log.Type.info);

				// On the normal path the connection is handed back with `Release` near the end of
				// this block. If an exception escapes to the outer catch, `Release` is skipped and
				// only the `using` disposal runs.
				using (var connection = RemoteDatabase.Manager.NewConnection)
				{
					// Because of the INNER JOIN, a terminal whose `model_id` has no matching
					// `models` row returns no rows, and nothing in the loop runs. If several rows
					// did come back, each would overwrite the same settings and the last one would
					// win.
					var cmdText = "SELECT terminal.*, models.name AS model_name, models.minimum_portion, models.maximum_portion, models.qrcode_version, models.baender FROM terminal INNER JOIN models ON models.id = terminal.model_id WHERE terminal.id = @terminalId";
					Log.Manager.Add(nameof(Program) + ".Main", "RSQL: " + cmdText + " (terminalId = " + Configuration.Terminal.terminalId.ToString() + ")", Log.Type.debug);

					using (var command = new MySqlConnector.MySqlCommand(cmdText, connection))
					{
						command.Parameters.AddWithValue("@terminalId", Configuration.Terminal.terminalId);

						using (var reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								// Stays `DateTime.MinValue` when `tstamp` cannot be read, for
								// example when it is NULL. That value is never later than the
								// stored version, so without `force` the guarded block below is
								// then skipped.
								var newVersion = DateTime.MinValue;

								try
								{
									newVersion = reader.GetDateTime("tstamp");
								} catch(Exception)
								{

								}

								// For example, if the stored version is 10:00 and the row says
								// 10:05, the block runs and stores 10:05, and the next call skips
								// it until the row changes again. With `force` and an unreadable
								// stamp, the stored version is reset to `MinValue`.
								if (force || newVersion > Configuration.Core.lastTerminalVersion)
								{
									Log.Manager.Add(nameof(Program) + ".Main", "Remote database contains a newer recordset", Log.Type.info);

									// The version is recorded before the key file and logo are
									// read, so a failed read below still counts this row version
									// as synced and will not be retried without `force`.
									Configuration.Core.lastTerminalVersion = newVersion;

									// Defaults to an empty array, so a failed read replaces any
									// earlier key file with zero bytes.
									var keyFileBytes = new byte[0];
									try
									{
										// Calling `GetBytes` with a null buffer returns the
										// column's total length, and the second call copies that
										// many bytes. For example, a 512-byte blob gives
										// `bufferSize` 512 and one full copy. A NULL column throws
										// here and is logged.
										var bufferSize = reader.GetBytes(reader.GetOrdinal("keyfile"), 0, null, 0, Int32.MaxValue);
										var buffer = new byte[bufferSize];
										reader.GetBytes(reader.GetOrdinal("keyfile"), 0, buffer, 0, (Int32)bufferSize);
										keyFileBytes = buffer;
									} catch (Exception ex)
									{
										Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal keyfile", ex, Log.Type.error);
									}

									Configuration.Terminal.keyFile = keyFileBytes;

									// Logo and receipt texts are synced only when text syncing is
									// enabled locally. Otherwise the locally stored values stay as
									// they are.
									if (Configuration.Sync.syncTexts)
									{
										Image logoImage = null;
										try
										{
											var bufferSize = reader.GetBytes(reader.GetOrdinal("logo"), 0, null, 0, Int32.MaxValue);
											var buffer = new byte[bufferSize];
											reader.GetBytes(reader.GetOrdinal("logo"), 0, buffer, 0, (Int32)bufferSize);
											// The stream is left open. `Image.FromStream` needs
											// its source stream for as long as the image is in
											// use.
											var stream = new MemoryStream(buffer);
											logoImage = Image.FromStream(stream);
										} catch (Exception ex)
										{
											Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal logo image", ex, Log.Type.error);
										}
										// `logoImage` is still null here if the read or the decode
										// failed, and that null is passed on for conversion.
										Configuration.Print.logo = Global.ToBase64(logoImage);

										// Starts empty, so a NULL or unreadable header clears the
										// stored header text instead of keeping the old one.
										string kopftext = "";
										try
										{
											kopftext = reader.GetString("header_text");
										} catch (Exception ex)
										{
											Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal reciept header text", ex, Log.Type.error);
										}
										Configuration.Print.kopftext = kopftext;

										string fusstext = "";
										try
										{
											fusstext = reader.GetString("footer_text");
										} catch (Exception ex)
										{
											Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal reciept footer textile", ex, Log.Type.error);
										}
										Configuration.Print.fusstext = fusstext;
									}
								}

								// Read for every row regardless of the version check. A failed
								// read stores an empty model name.
								string terminalModel = "";
								try
								{
									terminalModel = reader.GetString("model_name");
								} catch (Exception ex)
								{
									Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal model name", ex, Log.Type.error);
								}

								// From here on, reads have no local try. A NULL or type mismatch
								// in any of these columns jumps to the outer catch and leaves the
								// remaining settings unchanged.
								Configuration.Terminal.terminalModel = terminalModel;
								Configuration.Terminal.terminalName = reader.GetString("name");
								// The unsigned value is cast to `int`. In the default unchecked
								// context, values above `int.MaxValue` wrap to negative numbers,
								// for example 3000000000 becomes -1294967296.
								Configuration.Terminal.modelId = (int)reader.GetUInt32("model_id");
								Configuration.Terminal.qrcodeVersion = (int)reader.GetUInt32("qrcode_version");
								Configuration.Terminal.orderNumberOffset = (UInt64)reader.GetUInt32("number_offset");
								Configuration.Terminal.orderNumberFormat = reader.GetString("number_format");
								Configuration.Terminal.deliveryNumberOffset = (UInt32)reader.GetUInt32("delivery_offset");
								Configuration.Terminal.deliveryNumberFormat = reader.GetString("delivery_format");
								Configuration.Terminal.customerNumberOffset = (UInt32)reader.GetUInt32("customer_offset");
								Configuration.Terminal.customerNumberFormat = reader.GetString("customer_format");

								Configuration.Terminal.standortnummer = (int)reader.GetUInt16("terminal_number");
								Configuration.Terminal.baender = reader.GetInt32("baender");
								Configuration.Terminal.codeNumberOffset = reader.GetUInt64("code_number_offset");
								Configuration.Terminal.validHours = reader.GetInt32("code_valid_hours");
								// Flags are stored as numbers, and any value above zero counts as
								// enabled.
								Configuration.Terminal.lokaleReferenzInKundennummer = reader.GetUInt16("lokaleReferenzInKundennummer") > 0;
								Configuration.Terminal.ValidTimeInQrCode = reader.GetUInt16("code_valid_hours_qrcode") > 0;

								// The same `name` column fills both the terminal name and this
								// division name.
								Configuration.Core.DevisionName = reader.GetString("name");
								Configuration.Core.DevisionAdress = reader.GetString("address");
								Configuration.Core.DevisionStreet = reader.GetString("street");
								Configuration.Core.DevisionNumber = reader.GetString("number");
								// Reading through `GetValue` and `ToString` accepts either a
								// numeric or a text zip column. A NULL yields `DBNull`, whose
								// `ToString` is an empty string.
								var zipObject = reader.GetValue(reader.GetOrdinal("zip"));
								Configuration.Core.DevisionZip = zipObject.ToString() ;
								Configuration.Core.DevisionCity = reader.GetString("city");
								Configuration.Core.DevisionUstid = reader.GetString("ustid");

								// Invariant culture keeps the decimal separator a dot whatever the
								// Windows locale is, so 52.52 is stored as "52.52" and not
								// "52,52".
								Configuration.Core.DevisionLat = reader.GetDecimal("latitude").ToString(System.Globalization.CultureInfo.InvariantCulture);
								Configuration.Core.DevisionLon = reader.GetDecimal("longitude").ToString(System.Globalization.CultureInfo.InvariantCulture);
								// These e-invoice values are copied as they stand, with no NULL
								// checks. A NULL in any of them aborts every later assignment,
								// including the whole print section.
								Configuration.Core.ERechnungBT34Val = reader.GetString("ERechnungBT34Val"); 
								Configuration.Core.ERechnungBT32 = reader.GetString("ERechnungBT32");
								Configuration.Core.ERechnungBT34 = reader.GetInt32("ERechnungBT34");
								Configuration.Core.ERechnungBG16 = reader.GetString("ERechnungBG16"); 
								Configuration.Core.ERechnungBG16Val = reader.GetDecimal("ERechnungBG16Val");
								Configuration.Core.ERechnungBG6Name = reader.GetString("ERechnungBG6Name"); 
								Configuration.Core.ERechnungBG6OrgUnit = reader.GetString("ERechnungBG6OrgUnit");
								Configuration.Core.ERechnungBG6EMail = reader.GetString("ERechnungBG6EMail");
								Configuration.Core.ERechnungBG6Phone = reader.GetString("ERechnungBG6Phone");
								Configuration.Core.ERechnungBG6Fax = reader.GetString("ERechnungBG6Fax");
								Configuration.Core.ERechnungCurrencyCode = reader.GetInt32("ERechnungCurrencyCode");
								Configuration.Core.ERechnungSepaName = reader.GetString("ERechnungSepaName");
								Configuration.Core.ERechnungSepaIban = reader.GetString("ERechnungSepaIban");
								Configuration.Core.ERechnungSepaBic = reader.GetString("ERechnungSepaBic");

								// Print settings are taken from the row only when it is flagged as
								// migrated. Otherwise the local print configuration is left
								// untouched. This block is not tied to the version check and runs
								// on every sync.
								if (reader.GetInt16("print_migrated") > 0)
								{
									if (Configuration.Sync.syncDrucker)
									{
										Configuration.Print.Lieferscheine.Enabled = (int)reader.GetInt16("print_lieferschein_enabled");
										Configuration.Print.Lieferscheine.Format = (int)reader.GetInt16("print_lieferschein_format");
										Configuration.Print.Lieferscheine.Copies = (int)reader.GetInt16("print_lieferschein_copy_count");
										Configuration.Print.Lieferscheine.EnableEmail = reader.GetInt16("print_lieferschein_mail_enabled") > 0;
										Configuration.Print.Lieferscheine.EmailFormat = (int)reader.GetInt16("print_lieferschein_mail_format");

										Configuration.Print.Abholbelege.Format = (int)reader.GetInt16("print_abholbelege_format");
										Configuration.Print.Abholbelege.Copies = (int)reader.GetInt16("print_abholbelege_copy_count");
										Configuration.Print.Abholbelege.EnableEmail = reader.GetInt16("print_abholbelege_mail_enabled") > 0;
										Configuration.Print.Abholbelege.EmailFormat = (int)reader.GetInt16("print_abholbelege_mail_format");

										Configuration.Print.Sammelrechnung.Copies = (int)reader.GetInt16("print_sammelrechnung_copy_count");

										Configuration.Print.Common.PrintName = reader.GetInt32("print_common_print_name");
										// A negative value acts as "keep the local setting". For
										// example, `print_delay` -1 leaves the delay alone, while
										// 0 sets it to 0. For the flag columns, 1 means true and
										// any other non-negative value means false.
										if (reader.GetInt32("print_delay") >= 0) Configuration.Print.PrintDelay = reader.GetInt32("print_delay");
										if (reader.GetInt32("print_use_printhtml") >= 0) Configuration.Print.UsePrintHtml = (reader.GetInt32("print_use_printhtml") == 1);
									}

									if (Configuration.Sync.syncTexts)
									{
										if (reader.GetInt32("print_fulldate") >= 0) Configuration.Print.PrintFullDate = (reader.GetInt32("print_fulldate") == 1);
										if (reader.GetInt32("print_payment_notice") >= 0) Configuration.Print.PrintPaymentNotice = (reader.GetInt32("print_payment_notice") == 1);
										if (reader.GetInt32("print_delivery_timetable") >= 0) Configuration.Print.PrintDeliveryTimeTable = (reader.GetInt32("print_delivery_timetable") == 1);
										if (reader.GetInt32("print_sender_field") >= 0) Configuration.Print.PrintSenderField = (reader.GetInt32("print_sender_field") == 1);
										if (reader.GetInt32("print_certification_notice") >= 0) Configuration.Print.PrintCertificationNotice = (reader.GetInt32("print_certification_notice") == 1);
										// This is the only text column here that is checked for
										// NULL first. A NULL in the other `GetString` columns of
										// this block throws and ends the sync.
										if (reader.IsDBNull(reader.GetOrdinal("certification_notice")) == false) Configuration.Print.CertificationNotice = reader.GetString("certification_notice");

										Configuration.Print.Sammelrechnung.PrintFusstext = reader.GetInt16("print_sammelrechnung_print_fusstext") > 0;
										Configuration.Print.Sammelrechnung.PrintFusslogo = reader.GetInt16("print_sammelrechnung_print_fusslogo") > 0;
										Configuration.Print.Sammelrechnung.PrintKopftext = reader.GetInt16("print_sammelrechnung_print_kopftext") > 0;
										Configuration.Print.Sammelrechnung.PrintKopflogo = reader.GetInt16("print_sammelrechnung_print_kopflogo") > 0;

										Configuration.Print.Sammelrechnung.Fusstext = reader.GetString("print_sammelrechnung_fusstext");
										Configuration.Print.Sammelrechnung.Kopftext = reader.GetString("print_sammelrechnung_kopftext");

										Configuration.Print.Abholbelege.PrintFusstext = reader.GetInt16("print_abholbelege_print_fusstext") > 0;
										Configuration.Print.Abholbelege.PrintFusslogo = reader.GetInt16("print_abholbelege_print_fusslogo") > 0;
										Configuration.Print.Abholbelege.PrintKopftext = reader.GetInt16("print_abholbelege_print_kopftext") > 0;
										Configuration.Print.Abholbelege.PrintKopflogo = reader.GetInt16("print_abholbelege_print_kopflogo") > 0;
										Configuration.Print.Abholbelege.PrintMixture = reader.GetInt16("print_abholbelege_print_mixture") > 0;
										Configuration.Print.Abholbelege.PrintData = reader.GetInt16("print_abholbelege_print_data") > 0;
										Configuration.Print.Abholbelege.PrintConcreteData = reader.GetInt16("print_abholbelege_print_concrete_data") > 0;

										Configuration.Print.Abholbelege.Fusstext = reader.GetString("print_abholbelege_fusstext");
										Configuration.Print.Abholbelege.Kopftext = reader.GetString("print_abholbelege_kopftext");

										Configuration.Print.Lieferscheine.PrintFusstext = reader.GetInt16("print_lieferschein_print_fusstext") > 0;
										Configuration.Print.Lieferscheine.PrintFusslogo = reader.GetInt16("print_lieferschein_print_fusslogo") > 0;
										Configuration.Print.Lieferscheine.PrintKopftext = reader.GetInt16("print_lieferschein_print_kopftext") > 0;
										Configuration.Print.Lieferscheine.PrintKopflogo = reader.GetInt16("print_lieferschein_print_kopflogo") > 0;

										Configuration.Print.Lieferscheine.Fusstext = reader.GetString("print_lieferschein_fusstext");
										Configuration.Print.Lieferscheine.Kopftext = reader.GetString("print_lieferschein_kopftext");

										Configuration.Print.Lieferscheine.CustomTextColumns = (int)reader.GetInt16("print_lieferschein_customtext_columns");
										// Widths and heights arrive as 16-bit integers and are
										// widened to `decimal`, so only whole numbers can come
										// from the database.
										Configuration.Print.Lieferscheine.CustomTextColumn1Width = (decimal)reader.GetInt16("print_lieferschein_customtext_column1_width");
										Configuration.Print.Lieferscheine.CustomTextColumn1UseImage = reader.GetInt16("print_lieferschein_customtext_column1_type_image") > 0;
										Configuration.Print.Lieferscheine.CustomTextColumn1Image = reader.GetString("print_lieferschein_customtext_column1_image");
										Configuration.Print.Lieferscheine.CustomTextColumn1ImageHeight = (decimal)reader.GetInt16("print_lieferschein_customtext_column1_image_height");
										Configuration.Print.Lieferscheine.CustomTextColumn1UseText = reader.GetInt16("print_lieferschein_customtext_column1_type_text") > 0;
										Configuration.Print.Lieferscheine.CustomTextColumn1Text = reader.GetString("print_lieferschein_customtext_column1_text");
										Configuration.Print.Lieferscheine.CustomTextColumn2Width = (decimal)reader.GetInt16("print_lieferschein_customtext_column2_width");
										Configuration.Print.Lieferscheine.CustomTextColumn2UseImage = reader.GetInt16("print_lieferschein_customtext_column2_type_image") > 0;
										Configuration.Print.Lieferscheine.CustomTextColumn2Image = reader.GetString("print_lieferschein_customtext_column2_image");
										Configuration.Print.Lieferscheine.CustomTextColumn2ImageHeight = (decimal)reader.GetInt16("print_lieferschein_customtext_column2_image_height");
										Configuration.Print.Lieferscheine.CustomTextColumn2UseText = reader.GetInt16("print_lieferschein_customtext_column2_type_text") > 0;
										Configuration.Print.Lieferscheine.CustomTextColumn2Text = reader.GetString("print_lieferschein_customtext_column2_text");

										Configuration.Print.Abholbelege.CustomTextColumns = (int)reader.GetInt16("print_abholbelege_customtext_columns");
										Configuration.Print.Abholbelege.CustomTextColumn1Width = (decimal)reader.GetInt16("print_abholbelege_customtext_column1_width");
										Configuration.Print.Abholbelege.CustomTextColumn1UseImage = reader.GetInt16("print_abholbelege_customtext_column1_type_image") > 0;
										Configuration.Print.Abholbelege.CustomTextColumn1Image = reader.GetString("print_abholbelege_customtext_column1_image");
										Configuration.Print.Abholbelege.CustomTextColumn1ImageHeight = (decimal)reader.GetInt16("print_abholbelege_customtext_column1_image_height");
										Configuration.Print.Abholbelege.CustomTextColumn1UseText = reader.GetInt16("print_abholbelege_customtext_column1_type_text") > 0;
										Configuration.Print.Abholbelege.CustomTextColumn1Text = reader.GetString("print_abholbelege_customtext_column1_text");
										Configuration.Print.Abholbelege.CustomTextColumn2Width = (decimal)reader.GetInt16("print_abholbelege_customtext_column2_width");
										Configuration.Print.Abholbelege.CustomTextColumn2UseImage = reader.GetInt16("print_abholbelege_customtext_column2_type_image") > 0;
										Configuration.Print.Abholbelege.CustomTextColumn2Image = reader.GetString("print_abholbelege_customtext_column2_image");
										Configuration.Print.Abholbelege.CustomTextColumn2ImageHeight = (decimal)reader.GetInt16("print_abholbelege_customtext_column2_image_height");
										Configuration.Print.Abholbelege.CustomTextColumn2UseText = reader.GetInt16("print_abholbelege_customtext_column2_type_text") > 0;
										Configuration.Print.Abholbelege.CustomTextColumn2Text = reader.GetString("print_abholbelege_customtext_column2_text");

										Configuration.Print.Sammelrechnung.CustomTextColumns = (int)reader.GetInt16("print_sammelrechnung_customtext_columns");
										Configuration.Print.Sammelrechnung.CustomTextColumn1Width = (decimal)reader.GetInt16("print_sammelrechnung_customtext_column1_width");
										Configuration.Print.Sammelrechnung.CustomTextColumn1UseImage = reader.GetInt16("print_sammelrechnung_customtext_column1_type_image") > 0;
										Configuration.Print.Sammelrechnung.CustomTextColumn1Image = reader.GetString("print_sammelrechnung_customtext_column1_image");
										Configuration.Print.Sammelrechnung.CustomTextColumn1ImageHeight = (decimal)reader.GetInt16("print_sammelrechnung_customtext_column1_image_height");
										Configuration.Print.Sammelrechnung.CustomTextColumn1UseText = reader.GetInt16("print_sammelrechnung_customtext_column1_type_text") > 0;
										Configuration.Print.Sammelrechnung.CustomTextColumn1Text = reader.GetString("print_sammelrechnung_customtext_column1_text");
										Configuration.Print.Sammelrechnung.CustomTextColumn2Width = (decimal)reader.GetInt16("print_sammelrechnung_customtext_column2_width");
										Configuration.Print.Sammelrechnung.CustomTextColumn2UseImage = reader.GetInt16("print_sammelrechnung_customtext_column2_type_image") > 0;
										Configuration.Print.Sammelrechnung.CustomTextColumn2Image = reader.GetString("print_sammelrechnung_customtext_column2_image");
										Configuration.Print.Sammelrechnung.CustomTextColumn2ImageHeight = (decimal)reader.GetInt16("print_sammelrechnung_customtext_column2_image_height");
										Configuration.Print.Sammelrechnung.CustomTextColumn2UseText = reader.GetInt16("print_sammelrechnung_customtext_column2_type_text") > 0;
										Configuration.Print.Sammelrechnung.CustomTextColumn2Text = reader.GetString("print_sammelrechnung_customtext_column2_text");

										// Reads the same `logo` column a second time, this time
										// for `Print.Common.Logo`. Unlike the read above, this one
										// depends only on `print_migrated` and text syncing, not
										// on the version check.
										Image logoImage = null;
										try
										{
											var bufferSize = reader.GetBytes(reader.GetOrdinal("logo"), 0, null, 0, Int32.MaxValue);
											var buffer = new byte[bufferSize];
											reader.GetBytes(reader.GetOrdinal("logo"), 0, buffer, 0, (Int32)bufferSize);
											var stream = new MemoryStream(buffer);
											logoImage = Image.FromStream(stream);
										} catch (Exception ex)
										{
											Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal logo image", ex, Log.Type.error);
										}
										Configuration.Print.Common.Logo = Global.ToBase64(logoImage);
									}
								}
							}
							// The reader must be closed before another command runs on this
							// connection, because MySqlConnector allows only one open reader per
							// connection.
							reader.Close();
						}
					}
					// Compares the remote `additiv_tstamp` with the local one. A later remote
					// stamp pulls unit and price into local settings. An earlier one pushes the
					// local unit, price and stamp to the table. Equal stamps do nothing.
					if (Configuration.Sync.syncAdditivPreis)
					{
						// Failures in the additive sync are swallowed without logging, and control
						// still continues to `Release` the connection.
						try
						{
							// Stays `MinValue` when no `additiv_tstamp` row exists or it does not
							// parse. Then any local stamp later than `MinValue` takes the push
							// branch and creates the remote rows.
							var tstamp = DateTime.MinValue;
							using (var command = new MySqlConnector.MySqlCommand("SELECT * FROM settings WHERE name = @name", connection))
							{
								command.Parameters.AddWithValue("@name", "additiv_tstamp");
								command.Prepare();
								RemoteDatabase.Manager.DatabaseQuery(null, command);
								using (var reader = command.ExecuteReader())
								{
									while (reader.Read())
									{
										try
										{
											// `DateTime.Parse` uses the current culture, matching
											// how the push branch writes the stamp with
											// `ToString()`. Both sides therefore have to run under
											// compatible culture settings.
											tstamp = DateTime.Parse(reader.GetString("value"));
										} catch
										{

										}
									}
									reader.Close();
								}
							}
							// When the remote stamp is later, the local unit and price are
							// overwritten and the local stamp is advanced to match.
							if (tstamp > Configuration.Terminal.additivTimestamp)
							{
								using (var command = new MySqlConnector.MySqlCommand("SELECT * FROM settings WHERE name = @name", connection))
								{
									command.Parameters.AddWithValue("@name", "additiv_unit");
									command.Prepare();
									RemoteDatabase.Manager.DatabaseQuery(null, command);
									using (var reader = command.ExecuteReader())
									{
										while (reader.Read())
										{
											try
											{
												// An empty catch keeps the previous local unit when
												// the value cannot be read.
												Configuration.Terminal.priceTypeAdditiv = reader.GetString("value");
											} catch
											{

											}
										}
										reader.Close();
									}
								}
								using (var command = new MySqlConnector.MySqlCommand("SELECT * FROM settings WHERE name = @name", connection))
								{
									command.Parameters.AddWithValue("@name", "additiv_price");
									command.Prepare();
									RemoteDatabase.Manager.DatabaseQuery(null, command);
									using (var reader = command.ExecuteReader())
									{
										while (reader.Read())
										{
											try
											{
												// `decimal.Parse` uses the current culture, so
												// "2.50" and "2,50" parse differently depending on
												// the locale. A failed parse keeps the old price.
												Configuration.Terminal.priceAdditiv = decimal.Parse(reader.GetString("value"));
											} catch
											{

											}
										}
										reader.Close();
									}
								}
								// The stamp is advanced even if reading the unit or price failed
								// above. Those values are not fetched again until the remote stamp
								// changes.
								Configuration.Terminal.additivTimestamp = tstamp;
							} else if (tstamp < Configuration.Terminal.additivTimestamp)
							{
								// In MySQL, `REPLACE INTO` replaces an existing row only when
								// `name` is covered by a primary or unique key. Otherwise it adds
								// a new row.
								using (var command = new MySqlConnector.MySqlCommand("REPLACE INTO settings SET name = @name, value = @value", connection))
								{
									command.Parameters.AddWithValue("@name", "additiv_unit");
									command.Parameters.AddWithValue("@value", Configuration.Terminal.priceTypeAdditiv);
									command.Prepare();
									RemoteDatabase.Manager.DatabaseQuery(null, command);
									command.ExecuteNonQuery();
								}
								using (var command = new MySqlConnector.MySqlCommand("REPLACE INTO settings SET name = @name, value = @value", connection))
								{
									command.Parameters.AddWithValue("@name", "additiv_price");
									// The price is written with the current culture's `ToString`,
									// which is the same form the pull branch parses back.
									command.Parameters.AddWithValue("@value", Configuration.Terminal.priceAdditiv.ToString());
									command.Prepare();
									RemoteDatabase.Manager.DatabaseQuery(null, command);
									command.ExecuteNonQuery();
								}
								// The stamp is written last. If writing the unit or price throws,
								// the remote stamp stays older, and the next sync pushes all three
								// values again.
								using (var command = new MySqlConnector.MySqlCommand("REPLACE INTO settings SET name = @name, value = @value", connection))
								{
									command.Parameters.AddWithValue("@name", "additiv_tstamp");
									command.Parameters.AddWithValue("@value", Configuration.Terminal.additivTimestamp.ToString());
									command.Prepare();
									RemoteDatabase.Manager.DatabaseQuery(null, command);
									command.ExecuteNonQuery();
								}
							}
						} catch { }
					}
					// Reached whenever the terminal read completes, because errors in the additive
					// sync are caught inside this block.
					RemoteDatabase.Manager.Release(connection);
				}
			} catch (Exception ex)
			{
				// The log entry carries the exception. Whatever configuration was assigned before
				// the failure stays in effect.
				Log.Manager.Add(nameof(Program) + ".Main", "Failed to fetch terminal information", ex, Log.Type.error);
			}
		}
    }
}
