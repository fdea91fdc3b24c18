/*
 * Switches this installation to another company and one of its terminals in two steps.
 * Companies.List fills the first dropdown. The first button looks up the chosen company with the
 * typed password, locks that step, connects to the company's database using the returned settings
 * and fills the second dropdown with one TerminalListItem per terminal row. The second button
 * empties a fixed set of tables in the local database, then copies the company's credentials,
 * feature flags and contract fields, plus the chosen terminal's settings, into Setup, License,
 * Terminal, Print and Sync before exiting. Both handlers share SelectedCompany and company, so the
 * second step depends on the first having completed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using MySqlConnector;
using Microsoft.Win32;
using System.IO;

using Valnezo;
using Valnezo.Api;
using static Valnezo.Configuration;
using Valnezo.RemoteDatabase;

namespace Wechselmanager {
    public partial class WechselmanagerForm : Form {
        /// <summary>
        /// Pairs a company's display name with its numeric id; ToString returns Name so the
        /// ComboBox shows the name while the handlers read Id from SelectedItem.
        /// </summary>
        public class CompanyListItem {
            public string Name { get; private set; }
            public ushort Id { get; private set; }
            public CompanyListItem(string Name, ushort Id) {
                this.Name = Name;
                this.Id = Id;
            }
            public override string ToString() {
                return Name;
            }
        }
        /// <summary>
        /// Holds one terminal row read in the first step, so the second step can copy its settings
        /// without querying again; ToString returns Name for display in the dropdown.
        /// </summary>
        public class TerminalListItem {
            public string Name { get; private set; }
            public uint ModelId { get; private set; }
            public uint NumberOffset { get; private set; }
            public uint DeliveryOffset { get; private set; }
            public uint CustomerOffset { get; private set; }
            public string NumberFormat { get; private set; }
            public string DeliveryFormat { get; private set; }
            public string CustomerFormat { get; private set; }
            public string Model { get; private set; }
            internal string HeaderText { get; private set; }
            public string FooterText { get; private set; }
            public Image Logo { get; private set; }
            public ushort Id { get; private set; }
            public ushort TerminalNumber { get; private set; }
            /// <summary>
            /// Empty array, not null, when the keyfile column could not be read.
            /// </summary>
            public byte[] KeyFile { get; private set; }
            /// <summary>
            /// DateTime.MinValue when the tstamp column could not be read; the second step does not
            /// copy this value.
            /// </summary>
            public DateTime Timestamp { get; private set; }
            public TerminalListItem(string Name, ushort Id, string HeaderText, string FooterText, Image Logo, string Model, uint ModelId, uint NumberOffset, string NumberFormat, uint DeliveryOffset, string DeliveryFormat, uint CustomerOffset, string CustomerFormat, ushort TerminalNumber, byte[] keyFile, DateTime tstamp) {
                this.Name = Name;
                this.Id = Id;
                this.HeaderText = HeaderText;
                this.FooterText = FooterText;
                this.Logo = Logo;
                this.ModelId = ModelId;
                this.Model = Model;
                this.NumberOffset = NumberOffset;
                this.NumberFormat = NumberFormat;
                this.DeliveryOffset = DeliveryOffset;
                this.DeliveryFormat = DeliveryFormat;
                this.CustomerOffset = CustomerOffset;
                this.CustomerFormat = CustomerFormat;
                this.TerminalNumber = TerminalNumber;
                this.KeyFile = keyFile;
                this.Timestamp = tstamp;
            }
            public override string ToString() {
                return Name;
            }
        }
        /// <summary>
        /// Set by the first button's handler and read again by the second for the company id.
        /// </summary>
        private CompanyListItem SelectedCompany = null;
        /// <summary>
        /// Settings dictionary returned by Companies.Get; it stays null until a lookup succeeds,
        /// and the second step reads its db_*, features_*, license and contract keys.
        /// </summary>
        private Dictionary<string, string> company = null;

        public WechselmanagerForm() {
            this.InitializeComponent();

            // Each key must parse as a UInt16, so a key such as "70000" or a non-numeric key makes
            // UInt16.Parse throw from the constructor.
            foreach (KeyValuePair<string, string> kvp in Companies.List) {
                this.comboBox1.Items.Add(new CompanyListItem(kvp.Value, UInt16.Parse(kvp.Key)));
            }

            this.comboBox1.Focus();
            // Preselects the first company; with an empty list, setting index 0 throws
            // ArgumentOutOfRangeException.
            this.comboBox1.SelectedIndex = 0;

            // Step one: verify the password, load the terminals of the chosen company and unlock
            // step two.
            this.button1.Click += (object s, EventArgs e) => {
                try {
                    this.SelectedCompany = (CompanyListItem)this.comboBox1.SelectedItem;
                    // The id is passed as its decimal text. A wrong password throws
                    // WrongPasswordException here, before any control is disabled, so the user can
                    // correct the password and try again.
                    this.company = Companies.Get(this.SelectedCompany.Id.ToString(), this.textBox1.Text);

                    // Chained assignment sets all five Enabled properties to false, so the company
                    // and password can no longer change once the lookup has succeeded.
                    this.label1.Enabled = this.comboBox1.Enabled = this.label2.Enabled = this.textBox1.Enabled = this.button1.Enabled = false;
                    // Clears any items left in the second dropdown before the terminals of the
                    // chosen company are added.
                    this.comboBox2.Items.Clear();

                    // Server, user, password and database name all come from the company's
                    // settings; a missing key makes the indexer throw KeyNotFoundException.
                    MySqlConnectionStringBuilder connectionString = new MySqlConnectionStringBuilder() {
                        Server = this.company["db_server"],
                        UserID = this.company["db_user"],
                        Password = this.company["db_pass"],
                        Database = this.company["db_name"],
                        CharacterSet = "utf8"
                    };
                    using (MySqlConnection connection = new MySqlConnection(connectionString.ConnectionString)) {
                        connection.Open();
                        // Reads every terminal column plus the model name; the LEFT JOIN keeps
                        // terminals whose model_id has no matching models row, with model returned
                        // as NULL.
                        using (MySqlCommand command = new MySqlCommand(@"
SELECT 
    terminal.*, 
    models.name AS model 
FROM 
    terminal 
LEFT JOIN 
    models 
ON 
    models.id = terminal.model_id 
WHERE 
    terminal.company_id = " + this.SelectedCompany.Id.ToString(), connection, null)) {
                            using (MySqlDataReader reader = command.ExecuteReader()) {
                                while (reader.Read()) {
                                    Image logo = null;
                                    try {
                                        // With a null buffer, GetBytes returns the field length,
                                        // which sizes the array the second call fills. Any failure
                                        // while reading or decoding leaves logo null.
                                        long size = reader.GetBytes(reader.GetOrdinal("logo"), 0, null, 0, Int32.MaxValue);
                                        byte[] bytes = new byte[size];
                                        reader.GetBytes(reader.GetOrdinal("logo"), 0, bytes, 0, (int)size);
                                        // The image keeps reading from this stream, so it must
                                        // stay open for the image's lifetime.
                                        MemoryStream ms = new MemoryStream(bytes);
                                        logo = Image.FromStream(ms);
                                    } catch {
                                    }

                                    // Starts as an empty array so a failed read of keyfile still
                                    // yields a usable value.
                                    byte[] keyFile = new byte[0];
                                    try {
                                        long size = reader.GetBytes(reader.GetOrdinal("keyfile"), 0, null, 0, Int32.MaxValue);
                                        byte[] bytes = new byte[size];
                                        reader.GetBytes(reader.GetOrdinal("keyfile"), 0, bytes, 0, (int)size);
                                        keyFile = bytes;
                                    } catch {
                                    }

                                    // Header, footer and model name default to an empty string
                                    // when their column cannot be read, for example a NULL model
                                    // from the LEFT JOIN.
                                    string headerText = "";
                                    try {
                                        headerText = reader.GetString("header_text");
                                    } catch {
                                    }
                                    string footerText = "";
                                    try {
                                        footerText = reader.GetString("footer_text");
                                    } catch {
                                    }
                                    string modelName = "";
                                    try {
                                        modelName = reader.GetString("model");
                                    } catch {
                                    }
                                    // MinValue marks a missing or unreadable tstamp.
                                    DateTime tstamp = DateTime.MinValue;
                                    try {
                                        tstamp = reader.GetDateTime("tstamp");
                                    } catch {
                                    }

                                    // The remaining columns are read without their own try blocks,
                                    // so a NULL or unconvertible value in name, id, model_id, any
                                    // offset, any format or terminal_number ends the handler at
                                    // this row.
                                    this.comboBox2.Items.Add(new TerminalListItem(
                                        reader.GetString("name"),
                                        reader.GetUInt16("id"),
                                        headerText,
                                        footerText,
                                        logo,
                                        modelName,
                                        reader.GetUInt32("model_id"),
                                        reader.GetUInt32("number_offset"),
                                        reader.GetString("number_format"),
                                        reader.GetUInt32("delivery_offset"),
                                        reader.GetString("delivery_format"),
                                        reader.GetUInt32("customer_offset"),
                                        reader.GetString("customer_format"),
                                        reader.GetUInt16("terminal_number"),
                                        keyFile,
                                        tstamp
                                    ));
                                }
                                reader.Close();
                            }
                        }
                        connection.Close();
                    }

                    // Step two unlocks only after the terminal list has been filled.
                    this.comboBox2.Enabled = this.label3.Enabled = this.button2.Enabled = true;
                    this.label4.Visible = false;
                    // Preselects the first terminal; a company with no terminals leaves the list
                    // empty and setting index 0 throws ArgumentOutOfRangeException.
                    this.comboBox2.SelectedIndex = 0;
                    this.comboBox2.Focus();
                } catch (Valnezo.Api.Companies.WrongPasswordException) {
                    this.label4.Visible = true;
                    return;
                }
            };
            // Enter or line feed in the password box runs step one; setting Handled keeps the key
            // from being processed further by the text box.
            this.textBox1.KeyPress += (object s, KeyPressEventArgs e) => {
                if (e.KeyChar == '\r' || e.KeyChar == '\n') {
                    this.button1.PerformClick();
                    e.Handled = true;
                }
            };
            // Step two: clear the local data of the previous company, store the new company's
            // settings and terminal, then exit.
            this.button2.Click += (object s, EventArgs e) => {
                // A failed Open is swallowed; each TRUNCATE below then fails on its own and is
                // swallowed as well, and the settings are still applied.
                using (MySqlConnection connection = new MySqlConnection(Config.LocalDatabase.ConnectionString)) {
                    try {
                        connection.Open();
                    } catch (Exception) {
                    }

                    // Each table is truncated in its own try block, so a failure on one table,
                    // such as one that does not exist, does not stop the others.
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE articles", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE beton", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE carts", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE cart_items", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE customer", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE discounts", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE discount_codes", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE groups", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE invoices", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE models", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE product_categories", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE product_categories_extended", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE product_categories", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                    try {
                        using (MySqlCommand command = new MySqlCommand("TRUNCATE users", connection)) {
                            command.ExecuteNonQuery();
                        }
                    } catch (Exception) {
                    }
                }

                // Passes the same four database values that step one used to connect.
                Setup.TryAndSaveCredentials(this.company["db_server"], this.company["db_user"], this.company["db_pass"], this.company["db_name"]);
                // Each feature flag is stored as integer text and counts as enabled when greater
                // than zero, so "2" gives true and "0" gives false. Non-numeric text makes
                // Int32.Parse throw before the remaining values are assigned.
                License.featuresLieferschein = Int32.Parse(this.company["features_lieferschein"]) > 0;
                License.featuresSignpad = Int32.Parse(this.company["features_signpad"]) > 0;
                License.featuresSammelrechnung = Int32.Parse(this.company["features_sammelrechnung"]) > 0;
                License.featuresSync = Int32.Parse(this.company["features_sync"]) > 0;
                License.featuresOnlineshop = Int32.Parse(this.company["features_onlineshop"]) > 0;
                License.featuresDiscounts = Int32.Parse(this.company["features_discounts"]) > 0;
                License.featuresAutomaticBilling = Int32.Parse(this.company["features_automatic_billing"]) > 0;
                License.featuresLinkedCustomers = Int32.Parse(this.company["features_linked_customers"]) > 0;
                License.featuresRfid = Int32.Parse(this.company["features_rfid"]) > 0;
                License.featuresCardPayment = Int32.Parse(this.company["features_card_payment"]) > 0;
                License.featuresContinousMixing = Int32.Parse(this.company["features_continous_mixing"]) > 0;
                License.features_copy_count = Int32.Parse(this.company["features_copy_count"]) > 0;
                License.features_document_export = Int32.Parse(this.company["features_document_export"]) > 0;
                License.features_bill_journal = Int32.Parse(this.company["features_bill_journal"]) > 0;
                License.features_order_journal = Int32.Parse(this.company["features_order_journal"]) > 0;
                License.features_journal_export = Int32.Parse(this.company["features_journal_export"]) > 0;
                License.features_custom_articles = Int32.Parse(this.company["features_custom_articles"]) > 0;
                License.features_backup_manager = Int32.Parse(this.company["features_backup_manager"]) > 0;
                License.features_variable_menge = Int32.Parse(this.company["features_variable_menge"]) > 0;
                License.featuresRezepte = Int32.Parse(this.company["features_rezepte"]) > 0;
                License.featuresAutomaticExport = Int32.Parse(this.company["features_auto_export"]) > 0;
                License.featuresMulticategories = Int32.Parse(this.company["features_multi_categories"]) > 0;
                License.features_ean_scanner = Int32.Parse(this.company["features_ean_scanner"]) > 0;
                License.features_digital_id = Int32.Parse(this.company["features_digital_id"]) > 0;
                License.features_log_manager = Int32.Parse(this.company["features_log_manager"]) > 0;
                // Unlike the flags, the licence count is kept as a number rather than turned into
                // a bool.
                License.license_pcs = Int32.Parse(this.company["license_pcs"]);
                License.wartungsvertrag = Int32.Parse(this.company["wartungsvertrag"]) > 0;
                // A value that DateTime.TryParse accepts under the current culture is stored again
                // as a short date string; empty or unparseable text becomes "". The same _tmp
                // variable is reused for the later dates.
                License.wartungsvertrag_beginn = DateTime.TryParse(this.company["wartungsvertrag_beginn"], out DateTime _tmp) ? _tmp.ToShortDateString() : "";
                License.wartungsvertrag_ende = DateTime.TryParse(this.company["wartungsvertrag_ende"], out _tmp) ? _tmp.ToShortDateString() : "";
                // Contract, project, serial and delivery-note fields are copied as text without
                // parsing.
                License.wartungsvertrag_projektnummmer = this.company["wartungsvertrag_projektnummmer"];
                License.wartungsvertrag_nummer = this.company["wartungsvertrag_nummer"];
                License.wartungsvertrag_modell = this.company["wartungsvertrag_modell"];
                License.projektnummer = this.company["projektnummer"];
                License.seriennummer = this.company["seriennummer"];
                License.lieferschein_nummer = this.company["lieferschein_nummer"];
                License.lieferschein_datum = DateTime.TryParse(this.company["lieferschein_datum"], out _tmp) ? _tmp.ToShortDateString() : "";
                // Stores the password that passed Companies.Get; the text box has been disabled
                // since then, so its text is the same.
                Terminal.companyPassword = this.textBox1.Text;
                Terminal.companyId = (int)this.SelectedCompany.Id;
                // The chosen terminal replaces the old company's terminal, model, number ranges, texts and key file.
                TerminalListItem terminal = (TerminalListItem)this.comboBox2.SelectedItem;
                // Copies the terminal's id, name, model, location number, the offsets and formats
                // for order, delivery and customer numbers, and the key file.
                Terminal.terminalId = terminal.Id;
                Terminal.terminalName = terminal.Name;
                Terminal.terminalModel = terminal.Model;
                Terminal.modelId = (int)terminal.ModelId;
                Terminal.standortnummer = terminal.TerminalNumber;
                Terminal.orderNumberOffset = terminal.NumberOffset;
                Terminal.orderNumberFormat = terminal.NumberFormat;
                Terminal.deliveryNumberOffset = terminal.DeliveryOffset;
                Terminal.deliveryNumberFormat = terminal.DeliveryFormat;
                Terminal.customerNumberOffset = terminal.CustomerOffset;
                Terminal.customerNumberFormat = terminal.CustomerFormat;
                Terminal.keyFile = terminal.KeyFile;
                Print.kopftext = terminal.HeaderText;
                Print.fusstext = terminal.FooterText;
                // Stores an empty string when the terminal has no readable logo, otherwise the
                // image converted by Global.ToBase64.
                Print.logo = terminal.Logo == null ? "" : Global.ToBase64(terminal.Logo);
                // Sets both Sync flags to true with a chained assignment.
                Sync.syncBenutzer = Sync.syncBenutzergruppen = true;

                // Exit comes last so that every setting above has been assigned before the
                // application's message loops are told to close.
                Application.Exit();
            };
        }
    }
}
