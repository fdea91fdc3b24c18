using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MySqlConnector;
using s2industries.ZUGFeRD;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using Xunit;

namespace Valnezo.Tests
{
    // Backup/restore and the number formats change the whole local database and shared
    // settings for a moment, so these tests run alone, after the parallel ones.
    [CollectionDefinition("Datenbank", DisableParallelization = true)]
    public class DatenbankCollection { }

    /// <summary>
    /// The jobs of the library's two databases (local and remote MariaDB, loaded by scripts/db.sh),
    /// each through the project's own table classes.
    /// </summary>
    [Collection("Datenbank")]
    public class DatabaseTests
    {
        private class Fortschritt : Valnezo.Forms.ProgressHandlingFormInterface
        {
            public void ProgressCallback(string name, uint total, uint progress, bool finished = false) { }
        }

        private static readonly string Marke = Guid.NewGuid().ToString("N").Substring(0, 8);

        // The table classes ask Retry/Cancel in a message box when a write fails; a test must
        // fail instead of waiting for an answer.
        private static T OhneDialog<T>(Func<T> schritt)
        {
            Task<T> t = Task.Run(schritt);
            Assert.True(t.Wait(TimeSpan.FromSeconds(60)), "Der Schritt wartet auf eine Antwort im Fehlerdialog.");
            return t.Result;
        }

        internal static int Ausführen(string connectionString, string sql, params (string, object)[] werte)
        {
            using (var c = new MySqlConnection(connectionString + ";AllowZeroDateTime=true"))
            {
                c.Open();
                using (var cmd = new MySqlCommand(sql, c))
                {
                    foreach (var (name, wert) in werte) cmd.Parameters.AddWithValue(name, wert);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        internal static object Wert(string connectionString, string sql, params (string, object)[] werte)
        {
            using (var c = new MySqlConnection(connectionString + ";AllowZeroDateTime=true"))
            {
                c.Open();
                using (var cmd = new MySqlCommand(sql, c))
                {
                    foreach (var (name, wert) in werte) cmd.Parameters.AddWithValue(name, wert);
                    return cmd.ExecuteScalar();
                }
            }
        }

        private static string Lokal => Configuration.Core.localDatabaseString;
        private static string Entfernt => Configuration.Core.remoteDatabaseString;

        [Fact]
        public void KundeWirdAngelegtGeladenGeändertUndGelöscht()
        {
            Kunde kunde = OhneDialog(() => Kunde.Create("", "Erika", "Muster-" + Marke, "", "Weg 1", "", "DE", "12345", "Altstadt", "", "", false, true, Guid.Empty, 5m, 0, 0, "", false, false, Marke, "", "", false, false));
            Assert.NotNull(kunde);
            Guid id = kunde.Id.Value;

            Kunde geladen = Kunde.NachId(id, true);
            Assert.Equal("Muster-" + Marke, geladen.LastName);
            Assert.Equal("Weg 1", geladen.Adress.Line1);
            Assert.Equal(5m, geladen.Discount);
            Assert.True(geladen.MayBuyOnCredit);
            Assert.Same(geladen, Kunde.NachUuid(Marke));

            geladen.City = "Neustadt";
            geladen.Save();
            Assert.Equal("Neustadt", Kunde.NachId(id, true).City);

            geladen.Delete();
            Assert.Null(Kunde.NachId(id, true));
            Assert.Equal(1L, Convert.ToInt64(Wert(Lokal, "SELECT deleted FROM customer WHERE guid = @g", ("@g", id.ToByteArray()))));
            Ausführen(Lokal, "DELETE FROM customer WHERE guid = @g", ("@g", id.ToByteArray()));
        }

        [Fact]
        public void BenutzerMeldetSichNurMitSeinerPinAn()
        {
            string nummer = "T" + Marke;
            Assert.True(OhneDialog(() => Benutzer.Create(nummer, "4711", "Testkasse", Guid.NewGuid(), false)));

            Benutzer benutzer = Benutzer.NachNummer(nummer);
            Assert.True(benutzer.PrüfePin("4711"));
            Assert.False(benutzer.PrüfePin("4712"));

            benutzer.Disabled = true;
            benutzer.Save();
            Assert.False(Benutzer.NachId(benutzer.Id.Value, true).PrüfePin("4711"));

            benutzer.Delete();
            Assert.Null(Benutzer.NachNummer(nummer));
        }

        [Fact]
        public void StaffelpreisFolgtDerMenge()
        {
            string plu = "SP" + Marke;
            Assert.True(OhneDialog(() => Artikel.Create("Staffelartikel", plu, "", "m³", 2, 19m, 100m, 12.5m, Guid.Empty, Guid.Empty, Guid.Empty, new System.Drawing.Bitmap(2, 2), true, QuantityCodes.Unknown)));
            Artikel artikel = Artikel.ByPLU(plu);
            try
            {
                // As stored: the picture loads, and the stock stays through a change of the name.
                Artikel geladen = Artikel.ById(artikel.Id.Value, true);
                Assert.NotNull(geladen.Image);
                geladen.Name = "Staffelartikel neu";
                geladen.Save();
                Assert.Equal(12.5m, Wert(Lokal, "SELECT warehouse FROM articles WHERE guid = @g", ("@g", artikel.Id.Value.ToByteArray())));
                Assert.True(OhneDialog(() => Staffelpreis.Create(artikel.Id.Value, 10m, 90m, 0m)));
                Assert.True(OhneDialog(() => Staffelpreis.Create(artikel.Id.Value, 50m, 0m, 20m)));

                Assert.Equal(100m, artikel.Staffelpreis(10m));
                Assert.Equal(90m, artikel.Staffelpreis(11m));
                Assert.Equal(80m, artikel.Staffelpreis(60m));
            }
            finally
            {
                Ausführen(Lokal, "DELETE FROM product_prices WHERE product_guid = @g", ("@g", artikel.Id.Value.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM articles WHERE guid = @g", ("@g", artikel.Id.Value.ToByteArray()));
            }
        }

        [Fact]
        public void NummernFolgenIhremFormat()
        {
            var terminal = Configuration.Terminal;
            string kundenFormat = terminal.customerNumberFormat, lieferFormat = terminal.deliveryNumberFormat, auftragsFormat = terminal.orderNumberFormat;
            uint kundenOffset = terminal.customerNumberOffset, lieferOffset = terminal.deliveryNumberOffset;
            ulong auftragsOffset = terminal.orderNumberOffset;
            Guid kunde = Guid.NewGuid(), lieferung = Guid.NewGuid(), rechnung = Guid.NewGuid();
            try
            {
                terminal.customerNumberFormat = "K%Y-%8";
                terminal.deliveryNumberFormat = "L%Y%M-%8";
                terminal.orderNumberFormat = "R%D.%M.%Y/%4";
                terminal.customerNumberOffset = 10;
                terminal.deliveryNumberOffset = 10;
                terminal.orderNumberOffset = 10;
                Ausführen(Lokal, "INSERT INTO customer SET guid = @g, number_offset = 9004100, crdate = NOW()", ("@g", kunde.ToByteArray()));
                Ausführen(Lokal, "INSERT INTO carts SET guid = @g, number_offset = 9004200, crdate = NOW()", ("@g", lieferung.ToByteArray()));
                Ausführen(Lokal, "INSERT INTO invoices SET guid = @g, number_offset = 9004300, crdate = NOW()", ("@g", rechnung.ToByteArray()));
                DateTime jetzt = DateTime.Now;

                var k = NumberGenerator.GenerateNewCustomer();
                var l = NumberGenerator.GenerateNewDelivery();
                var r = NumberGenerator.GenerateNewOrder();

                Assert.Equal(9004101L, k.Offset);
                Assert.Equal($"K{jetzt:yyyy}-09004101", k.Formatted);
                Assert.Equal(9004201L, l.Offset);
                Assert.Equal($"L{jetzt:yyyyMM}-09004201", l.Formatted);
                Assert.Equal(9004301L, r.Offset);
                Assert.Equal($"R{jetzt:dd.MM.yyyy}/9004301", r.Formatted);
            }
            finally
            {
                Ausführen(Lokal, "DELETE FROM customer WHERE guid = @g", ("@g", kunde.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM carts WHERE guid = @g", ("@g", lieferung.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM invoices WHERE guid = @g", ("@g", rechnung.ToByteArray()));
                terminal.customerNumberFormat = kundenFormat;
                terminal.deliveryNumberFormat = lieferFormat;
                terminal.orderNumberFormat = auftragsFormat;
                terminal.customerNumberOffset = kundenOffset;
                terminal.deliveryNumberOffset = lieferOffset;
                terminal.orderNumberOffset = auftragsOffset;
            }
        }

        [Fact]
        public void TicketCodeKommtMitSchlüsselUndDrehungZurück()
        {
            var terminal = Configuration.Terminal;
            byte[] alterSchlüssel = terminal.keyFile;
            int alterStandort = terminal.standortnummer;
            byte[] schlüssel = { 0x5A, 0xC3, 0x17, 0x88, 0x01 };
            Guid beton = Guid.NewGuid();
            string plu = "QR" + Marke;
            Ausführen(Lokal, "INSERT INTO beton SET guid = @g, name = 'C25/30', component_count = 3, component1 = 400, component1_name = 'Zement', component1_order = 1, " +
                "component2 = 1500, component2_name = 'Kies', component2_order = 2, component3 = 180, component3_name = 'Wasser', component3_order = 3, mixtime = 90",
                ("@g", beton.ToByteArray()));
            Assert.True(OhneDialog(() => Artikel.Create("Beton C25/30", plu, "", "m³", 2, 19m, 120m, 0m, beton, Guid.Empty, Guid.Empty, null, true, QuantityCodes.Unknown)));
            Artikel artikel = Artikel.ByPLU(plu);
            try
            {
                terminal.keyFile = schlüssel;
                terminal.standortnummer = 7;
                DateTime zeit = new DateTime(2024, 5, 17, 8, 30, 0);

                byte[] code = CodeGenerator.GenerateCode(CodeGenerator.CodeGeneration.V2, artikel, 2m, 1m, 1234, zeit, "L-0001", "K-0042", false, false, 0, false);

                byte[] klar = new byte[code.Length];
                for (int i = 0; i < code.Length; i++) klar[i] = (byte)(code[i] ^ schlüssel[i % schlüssel.Length]);
                byte drehung = (byte)(klar[0] & 0x07);
                for (int i = 1; i < klar.Length; i++) klar[i] = klar[i].ROR(drehung);

                Assert.Equal(0xA0, klar[0] & 0xF8);
                Assert.Equal(7, BitConverter.ToUInt16(klar, 1));
                Assert.Equal((uint)(zeit - new DateTime(1970, 1, 1)).TotalSeconds, BitConverter.ToUInt32(klar, 3));
                Assert.Equal(1234, BitConverter.ToUInt16(klar, 7));
                Assert.Equal(2, klar[9]);
                Assert.Equal(3, klar[10]);
                Assert.Equal(400, BitConverter.ToUInt16(klar, 11));
                byte summe = 0;
                for (int i = 0; i < klar.Length - 1; i++) summe ^= klar[i];
                Assert.Equal(summe, klar[klar.Length - 1]);
                string text = System.Text.Encoding.GetEncoding("ISO-8859-2").GetString(klar);
                Assert.Contains("K-0042", text);
                Assert.Contains("Beton C25/30", text);
            }
            finally
            {
                terminal.keyFile = alterSchlüssel ?? new byte[0];
                terminal.standortnummer = alterStandort;
                Ausführen(Lokal, "DELETE FROM articles WHERE guid = @g", ("@g", artikel.Id.Value.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM beton WHERE guid = @g", ("@g", beton.ToByteArray()));
            }
        }

        [Fact]
        public void SyncGleichtBeideDatenbankenAb()
        {
            Global.ProgressForm = new Fortschritt();
            Guid nurLokal, nurEntfernt = Guid.NewGuid(), entferntNeuer = Guid.NewGuid(), lokalNeuer = Guid.NewGuid(), entferntGelöscht = Guid.NewGuid();
            Assert.True(OhneDialog(() => Feiertag.Create("Lokal-" + Marke, new DateTime(2030, 1, 1), true, false)));
            nurLokal = new Guid((byte[])Wert(Lokal, "SELECT guid FROM feiertage WHERE name = @n", ("@n", "Lokal-" + Marke)));

            const string zeile = "INSERT INTO feiertage SET guid = @g, name = @n, date = '2030-05-01', tstamp = @t, crdate = @t";
            Ausführen(Entfernt, zeile, ("@g", nurEntfernt.ToByteArray()), ("@n", "Entfernt-" + Marke), ("@t", new DateTime(2024, 1, 1)));
            Ausführen(Lokal, zeile, ("@g", entferntNeuer.ToByteArray()), ("@n", "alt"), ("@t", new DateTime(2024, 1, 1)));
            Ausführen(Entfernt, zeile, ("@g", entferntNeuer.ToByteArray()), ("@n", "neu von entfernt"), ("@t", new DateTime(2024, 2, 1)));
            Ausführen(Lokal, zeile, ("@g", lokalNeuer.ToByteArray()), ("@n", "neu von lokal"), ("@t", new DateTime(2024, 3, 1)));
            Ausführen(Entfernt, zeile, ("@g", lokalNeuer.ToByteArray()), ("@n", "alt"), ("@t", new DateTime(2024, 1, 1)));
            Ausführen(Lokal, zeile, ("@g", entferntGelöscht.ToByteArray()), ("@n", "gelöscht"), ("@t", new DateTime(2024, 1, 1)));
            Ausführen(Entfernt, zeile.Replace("tstamp = @t", "tstamp = '0000-00-00 00:00:00', deleted = 1"), ("@g", entferntGelöscht.ToByteArray()), ("@n", "gelöscht"), ("@t", new DateTime(2024, 1, 1)));
            // The same for cart lines: the newer side wins.
            const string posten = "INSERT INTO cart_items SET guid = @g, product_name = @n, tstamp = @t, crdate = @t";
            Ausführen(Lokal, posten, ("@g", entferntNeuer.ToByteArray()), ("@n", "alt"), ("@t", new DateTime(2024, 1, 1)));
            Ausführen(Entfernt, posten, ("@g", entferntNeuer.ToByteArray()), ("@n", "neu von entfernt"), ("@t", new DateTime(2024, 2, 1)));
            Ausführen(Lokal, posten, ("@g", lokalNeuer.ToByteArray()), ("@n", "neu von lokal"), ("@t", new DateTime(2024, 3, 1)));
            Ausführen(Entfernt, posten, ("@g", lokalNeuer.ToByteArray()), ("@n", "alt"), ("@t", new DateTime(2024, 1, 1)));
            try
            {
                Feiertag.Sync();
                WarenkorbPosten.Sync();

                Assert.True(Global.SyncResult.Feiertag, Global.SyncResult.FeiertagMessage);
                Assert.Equal("Lokal-" + Marke, Wert(Entfernt, "SELECT name FROM feiertage WHERE guid = @g", ("@g", nurLokal.ToByteArray())));
                Assert.Equal("Entfernt-" + Marke, Feiertag.NachId(nurEntfernt, true).Name);
                Assert.Equal("neu von entfernt", Feiertag.NachId(entferntNeuer, true).Name);
                Assert.Equal("neu von lokal", Wert(Entfernt, "SELECT name FROM feiertage WHERE guid = @g", ("@g", lokalNeuer.ToByteArray())));
                Assert.Null(Wert(Lokal, "SELECT name FROM feiertage WHERE guid = @g", ("@g", entferntGelöscht.ToByteArray())));

                Assert.True(Global.SyncResult.WarenkorbPosten, Global.SyncResult.WarenkorbPostenMessage);
                Assert.Equal("neu von entfernt", Wert(Lokal, "SELECT product_name FROM cart_items WHERE guid = @g", ("@g", entferntNeuer.ToByteArray())));
                Assert.Equal("neu von lokal", Wert(Entfernt, "SELECT product_name FROM cart_items WHERE guid = @g", ("@g", lokalNeuer.ToByteArray())));
            }
            finally
            {
                foreach (Guid g in new[] { nurLokal, nurEntfernt, entferntNeuer, lokalNeuer, entferntGelöscht })
                {
                    Ausführen(Lokal, "DELETE FROM feiertage WHERE guid = @g", ("@g", g.ToByteArray()));
                    Ausführen(Entfernt, "DELETE FROM feiertage WHERE guid = @g", ("@g", g.ToByteArray()));
                    Ausführen(Lokal, "DELETE FROM cart_items WHERE guid = @g", ("@g", g.ToByteArray()));
                    Ausführen(Entfernt, "DELETE FROM cart_items WHERE guid = @g", ("@g", g.ToByteArray()));
                }
            }
        }

        [Fact]
        public void TäglicheRechnungslegungFasstDieOffenenEinkäufeEinmalZusammen()
        {
            bool lizenz = Configuration.License.featuresAutomaticBilling;
            DateTime letztePrüfung = Configuration.Core.lastBillCheck;
            Guid kunde = Guid.NewGuid(), einkauf1 = Guid.NewGuid(), einkauf2 = Guid.NewGuid();
            // Billed every day (automatic_billing 1), with two unpaid carts.
            Ausführen(Lokal, "INSERT INTO customer SET guid = @g, name = @n, automatic_billing = 1, crdate = NOW()", ("@g", kunde.ToByteArray()), ("@n", "Sammelrechnung " + Marke));
            foreach (var (einkauf, summe) in new[] { (einkauf1, 119m), (einkauf2, 60.5m) })
                Ausführen(Lokal, "INSERT INTO carts SET guid = @g, customer_guid = @k, paid = 0, storno = 0, sum = @s, crdate = NOW()",
                    ("@g", einkauf.ToByteArray()), ("@k", kunde.ToByteArray()), ("@s", summe));
            object Rechnungen(string spalte) => Wert(Lokal, "SELECT " + spalte + " FROM invoices WHERE customer_guid = @k", ("@k", kunde.ToByteArray()));
            try
            {
                Configuration.License.featuresAutomaticBilling = false;
                Bills.Manager.CheckForOpenBills();
                Assert.Equal(0L, Rechnungen("COUNT(*)"));

                Configuration.License.featuresAutomaticBilling = true;
                Bills.Manager.CheckForOpenBills();
                Bills.Manager.CheckForOpenBills();

                Assert.Equal(1L, Rechnungen("COUNT(*)"));
                Assert.Equal(179.5m, Rechnungen("sum"));
                Assert.Equal(2L, Wert(Lokal, "SELECT COUNT(*) FROM carts WHERE invoice_guid = @r", ("@r", Rechnungen("guid"))));
                Assert.Equal(DateTime.Now.Date, Configuration.Core.lastBillCheck.Date);
            }
            finally
            {
                Configuration.License.featuresAutomaticBilling = lizenz;
                Configuration.Core.lastBillCheck = letztePrüfung;
                Ausführen(Lokal, "DELETE FROM invoices WHERE customer_guid = @k", ("@k", kunde.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM carts WHERE customer_guid = @k", ("@k", kunde.ToByteArray()));
                Ausführen(Lokal, "DELETE FROM customer WHERE guid = @k", ("@k", kunde.ToByteArray()));
            }
        }

        [Fact]
        public void ECBelegWirdGelöscht()
        {
            ECBeleg beleg = OhneDialog(() => ECBeleg.Create(new byte[] { 1, 2, 3 }));
            Guid id = beleg.Id.Value;
            beleg.Delete();
            Assert.Equal(0L, Wert(Lokal, "SELECT COUNT(*) FROM card_proofs WHERE id = @g", ("@g", id.ToByteArray())));
            Assert.Null(ECBeleg.NachId(id));
        }

        [Fact]
        public void StornoRechnungOhneKunde()
        {
            Global.ProgressForm = new Fortschritt();
            Guid rechnung = Guid.NewGuid(), einkauf = Guid.NewGuid();
            Ausführen(Lokal, "INSERT INTO invoices SET guid = @g, sum = 50, number_formatted = @n", ("@g", rechnung.ToByteArray()), ("@n", "R-" + Marke));
            Ausführen(Lokal, "INSERT INTO carts SET guid = @g, invoice_guid = @r, paid = 1, storno = 0, sum = 50", ("@g", einkauf.ToByteArray()), ("@r", rechnung.ToByteArray()));
            Rechnung storno = null;
            try
            {
                storno = OhneDialog(() => new Bills.StornoRechnung(Rechnung.NachId(rechnung, true)).CreateStornoRechnung());
                Assert.StartsWith("%PDF-", System.Text.Encoding.ASCII.GetString(Dokument.NachId(storno.RechnungA4PdfGuid).Daten, 0, 5));
                Assert.Equal(1L, Convert.ToInt64(Wert(Lokal, "SELECT storno FROM carts WHERE guid = @g", ("@g", einkauf.ToByteArray()))));
            }
            finally
            {
                foreach (string db in new[] { Lokal, Entfernt })
                {
                    foreach (Guid g in new[] { rechnung, storno?.Id ?? Guid.Empty })
                        Ausführen(db, "DELETE FROM invoices WHERE guid = @g", ("@g", g.ToByteArray()));
                    Ausführen(db, "DELETE FROM carts WHERE guid = @g", ("@g", einkauf.ToByteArray()));
                }
            }
        }

        [Fact]
        public void LogManagerSchreibtInDieLogdatei()
        {
            string app = "DatabaseTests-" + Marke;
            var logger = new Log.FileLogger(app);
            Log.Manager.AttachChannel(logger);
            try
            {
                Log.Manager.Add("DatabaseTests", "Nachricht " + Marke, Log.Type.Warning);
                try { throw new InvalidOperationException("Fehler " + Marke); }
                catch (Exception e) { Log.Manager.Add("DatabaseTests", "Ausnahme", e, Log.Type.Error); }
            }
            finally
            {
                Log.Manager.DetachChannel(logger);
            }

            string datei = Directory.GetFiles(Log.FileLogger.Directory, app + "-debug-log-*.log").Single();
            string inhalt;
            using (var leser = new StreamReader(new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                inhalt = leser.ReadToEnd();
            Assert.Contains("] Nachricht " + Marke, inhalt);
            Assert.Contains("@DatabaseTests", inhalt);
            Assert.Contains("< Fehler " + Marke, inhalt);
        }

        [Fact]
        public void SicherungStelltDieLokaleDatenbankWiederHer()
        {
            string datei = Path.Combine(Path.GetTempPath(), "betontankstelle-" + Marke + ".sql");
            Guid id = Guid.NewGuid();
            Ausführen(Lokal, "INSERT INTO backups SET id = @g, name = @n, type = 'sql'", ("@g", id.ToByteArray()), ("@n", "Sicherung " + Marke));
            try
            {
                Dumper.Dump(datei);
                Assert.Contains("CREATE TABLE `backups`", File.ReadAllText(datei));

                Ausführen(Lokal, "DELETE FROM backups WHERE id = @g", ("@g", id.ToByteArray()));
                Dumper.Restore(datei);

                Assert.Equal("Sicherung " + Marke, Backups.NachId(id, true)?.Name);
            }
            finally
            {
                Ausführen(Lokal, "DELETE FROM backups WHERE id = @g", ("@g", id.ToByteArray()));
                File.Delete(datei);
            }
        }
    }
}
