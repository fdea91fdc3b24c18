using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MySqlConnector;
using Wechselmanager;
using Xunit;

namespace Valnezo.Tests
{
    /// <summary>
    /// The company-switch tool, through its form's own handlers. The company login is the licence
    /// answer and the API stand-in (scripts/api-server.sh) always refuses it; the switch itself is
    /// tried from behind that answer, on a scratch copy of the local database.
    /// </summary>
    [Collection("Datenbank")]
    public class WechselmanagerTests
    {
        private static T Feld<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private static void Setzen(object form, string name, object wert)
        {
            form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, wert);
        }

        private static void Mysql(string sql, string datei = null)
        {
            var info = new ProcessStartInfo("mysql", "-e \"" + sql + "\"") { UseShellExecute = false, RedirectStandardInput = datei != null };
            if (datei != null) info.Arguments = "betontankstelle_wechsel";
            using (var p = Process.Start(info))
            {
                if (datei != null)
                {
                    p.StandardInput.Write(File.ReadAllText(datei));
                    p.StandardInput.Close();
                }
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void ListetFirmenUndEinFalschesPasswortLässtDieEinstellungenUnverändert()
        {
            var vorher = Configuration.Core.remoteDatabaseString;
            var firma = Configuration.Terminal.companyId;
            using (var form = new WechselmanagerForm())
            {
                form.Show();
                var firmen = Feld<ComboBox>(form, "comboBox1");
                Assert.Contains(firmen.Items.Cast<object>(), f => f.ToString() == "Betonstation Nord GmbH");

                Feld<TextBox>(form, "textBox1").Text = "irgendein Passwort";
                Feld<Button>(form, "button1").PerformClick();

                Assert.True(Feld<Label>(form, "label4").Visible);
                Assert.True(Feld<Button>(form, "button1").Enabled);
                Assert.False(Feld<ComboBox>(form, "comboBox2").Enabled);
                // "Jetzt wechseln" would empty the local tables with no company chosen
                Assert.False(Feld<Button>(form, "button2").Enabled);
            }
            Assert.Equal(vorher, Configuration.Core.remoteDatabaseString);
            Assert.Equal(firma, Configuration.Terminal.companyId);
        }

        [Fact]
        public void WechselLeertDieTabellenUndSpeichertZugangFirmaUndStandort()
        {
            var lokal = Configuration.Core.localDatabaseString;
            var entfernt = Configuration.Core.remoteDatabaseString;
            var terminal = Configuration.Terminal;
            // Every setting the switch writes (credentials, company, terminal, licence) is put back afterwards.
            var einstellungen = new KasseSettings();

            // Config.LocalDatabase takes its host and database from the settings on first use (the
            // dumper's); that must stay the real local database, not the scratch copy below.
            Assert.NotEmpty(Config.LocalDatabase.ConnectionString);

            // A scratch local database for the tables the switch empties
            Mysql("DROP DATABASE IF EXISTS betontankstelle_wechsel; CREATE DATABASE betontankstelle_wechsel; GRANT ALL ON betontankstelle_wechsel.* TO 'betontankstelle'@'127.0.0.1'");
            Mysql(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "005_Valnezo", "Database", "local.sql"));
            var scratch = new MySqlConnectionStringBuilder(lokal) { Database = "betontankstelle_wechsel" };
            try
            {
                Configuration.Core.localDatabaseString = scratch.ConnectionString;
                using (var c = new MySqlConnection(scratch.ConnectionString))
                {
                    c.Open();
                    new MySqlCommand("INSERT INTO users (guid, nummer, name) VALUES (UNHEX(REPLACE(UUID(),'-','')), '4711', 'Alt')", c).ExecuteNonQuery();
                }

                var ziel = new MySqlConnectionStringBuilder(entfernt);
                using (var form = new WechselmanagerForm())
                {
                    form.Show();
                    // What the company login hands over (from behind the licence answer): the remote database
                    // of this machine and no licence feature.
                    var company = new Dictionary<string, string>
                    {
                        ["db_server"] = ziel.Server, ["db_user"] = ziel.UserID, ["db_pass"] = ziel.Password, ["db_name"] = ziel.Database,
                        ["license_pcs"] = "1", ["wartungsvertrag_beginn"] = "", ["wartungsvertrag_ende"] = "", ["wartungsvertrag_projektnummmer"] = "",
                        ["wartungsvertrag_nummer"] = "", ["wartungsvertrag_modell"] = "", ["projektnummer"] = "", ["seriennummer"] = "",
                        ["lieferschein_nummer"] = "", ["lieferschein_datum"] = "",
                    };
                    foreach (var f in new[] { "lieferschein", "signpad", "sammelrechnung", "sync", "onlineshop", "discounts", "automatic_billing",
                        "linked_customers", "rfid", "card_payment", "continous_mixing", "copy_count", "document_export", "bill_journal", "order_journal",
                        "journal_export", "custom_articles", "backup_manager", "variable_menge", "rezepte", "auto_export", "multi_categories",
                        "ean_scanner", "digital_id", "log_manager" })
                        company["features_" + f] = "0";
                    company["wartungsvertrag"] = "0";
                    Setzen(form, "company", company);
                    Setzen(form, "SelectedCompany", new WechselmanagerForm.CompanyListItem("Kieswerk Süd", 2));
                    Feld<TextBox>(form, "textBox1").Text = "geheim";

                    var standort = new WechselmanagerForm.TerminalListItem("Werk Süd", 42, "Kopf Süd", "Fuß Süd", null, "Mixer 2", 7, 5000, "L%8", 100, "D%6",
                        200, "K%5", 3, new byte[] { 1, 2, 3 }, DateTime.Now);
                    var standorte = Feld<ComboBox>(form, "comboBox2");
                    standorte.Items.Add(standort);
                    standorte.SelectedIndex = 0;
                    var wechseln = Feld<Button>(form, "button2");
                    wechseln.Enabled = true;
                    wechseln.PerformClick();
                }

                using (var c = new MySqlConnection(scratch.ConnectionString))
                {
                    c.Open();
                    Assert.Equal(0L, new MySqlCommand("SELECT COUNT(*) FROM users", c).ExecuteScalar());
                }
                Assert.Contains("betontankstelle_remote", Configuration.Core.remoteDatabaseString);
                Assert.Equal(2, terminal.companyId);
                Assert.Equal("geheim", terminal.companyPassword);
                Assert.Equal(42, terminal.terminalId);
                Assert.Equal("Werk Süd", terminal.terminalName);
                Assert.Equal("Mixer 2", terminal.terminalModel);
                Assert.Equal(7, terminal.modelId);
                Assert.Equal(3, terminal.standortnummer);
                Assert.Equal(5000UL, terminal.orderNumberOffset);
                Assert.Equal("L%8", terminal.orderNumberFormat);
                Assert.Equal(new byte[] { 1, 2, 3 }, terminal.keyFile);
                Assert.Equal("Kopf Süd", Configuration.Print.kopftext);
                Assert.False(Configuration.License.featuresSync);
            }
            finally
            {
                einstellungen.Dispose();
                Mysql("DROP DATABASE IF EXISTS betontankstelle_wechsel");
            }
        }
    }
}
