using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BRANELOR.Kasse.Forms;
using MySqlConnector;
using s2industries.ZUGFeRD;
using Valnezo.LocalDatabase.Tables;
using Xunit;

namespace Valnezo.Tests
{
	/// <summary>
	/// The Kasse's documents after a booked sale: the cart's own SaveToDatabase with its generators
	/// (pick-up slips, delivery note, e-invoice), on a concrete article, cashier and customer of the
	/// test's own. The cart hangs on a main window that is not built (its start needs the Kasse as
	/// entry assembly, see KasseStartTests); the generators read only its current customer.
	/// </summary>
	[Collection("Kasse")]
	public class DocumentTests : IDisposable
	{
		private class NoProgress : Valnezo.Forms.ProgressHandlingFormInterface
		{
			public void ProgressCallback(string name, uint total, uint progress, bool finished = false) { }
		}

		// Settings the tests change (and the terminal's, as the Kasse's start copies them); put back afterwards.
		private readonly KasseSettings settings = new KasseSettings();
		private readonly string marke = Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly Guid beton = Guid.NewGuid();
		private Artikel artikel, kies;

		public DocumentTests() => BRANELOR.Kasse.Program.SyncTerminalSettings(true);

		public void Dispose()
		{
			settings.Dispose();
			foreach (Artikel a in new[] { artikel, kies }.Where(a => a != null)) Execute("DELETE FROM articles WHERE guid = @g", a.Id.Value);
			Execute("DELETE FROM beton WHERE guid = @g", beton);
		}

		[Fact]
		public void PickUpSlipCarriesTheTicketOfItsLine()
		{
			Configuration.Print.Layout = 0;
			Configuration.Print.Abholbelege.PrintData = true;
			var cart = Sale();
			WarenkorbPosten line = WarenkorbPosten.NachWarenkorb(cart.Record.Id.Value).Values.Single(p => p.AbholbelegBonHtmlGuid != Guid.Empty);
			string html = Encoding.UTF8.GetString(Dokument.NachId(line.AbholbelegBonHtmlGuid).Daten);

			string prefix = "https://" + Configuration.Core.shopDomain.Replace("http://", "").Replace("https://", "") + "/ticket/";
			string url = Regex.Matches(html, "data:image/png;base64,([^\"]+)").Cast<Match>()
				// Read as the clean generated image it is: the general detector misses about one in 200 of them.
				.Select(m => new ZXing.BarcodeReader { Options = { PureBarcode = true } }.Decode(new Bitmap(new MemoryStream(Convert.FromBase64String(m.Groups[1].Value))))?.Text)
				.Single(text => text != null);
			Assert.StartsWith(prefix, url);
			byte[] code = Convert.FromBase64String(url.Substring(prefix.Length));
			Assert.Equal(line.Code, code);

			// As the machine reads it: XOR with the terminal key, then rotated back by the first byte's low bits.
			byte[] key = Configuration.Terminal.keyFile ?? new byte[0];
			for (int i = 0; i < code.Length && key.Length > 0; i++) code[i] ^= key[i % key.Length];
			byte rot = (byte)(code[0] & 0x07);
			for (int i = 1; i < code.Length; i++) code[i] = code[i].ROR(rot);
			Assert.Equal((ushort)line.CodeNumber, BitConverter.ToUInt16(code, 7)); // ticket number
			Assert.Equal(1, code[9]);                                               // one portion
			Assert.Equal(800, BitConverter.ToUInt16(code, 10));                    // 400 kg cement per m³, 2 m³
			Assert.Equal(3000, BitConverter.ToUInt16(code, 12));                   // 1500 kg gravel per m³
			Assert.Equal(90, BitConverter.ToUInt16(code, 20));                     // mixing time
			Assert.Contains(cart.Record.NumberFormatted, html);

			Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(Dokument.NachId(line.AbholbelegA4PdfGuid).Daten, 0, 5));
		}

		[Fact]
		public void SelberaLayoutMakesA4Pdfs()
		{
			Configuration.Print.Layout = 1;
			var cart = Sale();
			WarenkorbPosten line = WarenkorbPosten.NachWarenkorb(cart.Record.Id.Value).Values.Single(p => p.AbholbelegBonHtmlGuid != Guid.Empty);

			Dokument slip = Dokument.NachId(line.AbholbelegA4PdfGuid);
			Dokument note = Dokument.NachId(cart.Record.LieferscheinA4PdfGuid);
			Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(slip.Daten, 0, 5));
			Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(note.Daten, 0, 5));
			Assert.Contains("Innenbauteil", PdfText(slip)); // the recipe's type of use
		}

		[Fact]
		public void DeliveryNoteIsMade()
		{
			Configuration.Print.Layout = 0;
			var cart = Sale(0m, c => c.AddFixed(50m, 19m));
			string bon = Encoding.UTF8.GetString(Dokument.NachId(cart.Record.LieferscheinBonHtmlGuid).Daten);
			Assert.Contains("Beton C25/30", bon);
			Assert.Contains(cart.Record.NumberFormatted, bon);
			Assert.Contains("Erika Muster", bon);
			Assert.Matches("MwSt\\.&nbsp;19[.,]0+&nbsp;%", bon);
			Dokument pdf = Dokument.NachId(cart.Record.LieferscheinA4PdfGuid);
			Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(pdf.Daten, 0, 5));
			// The fixed price counts into the total, and so shows without a minus.
			Assert.DoesNotMatch("-\\D?50[.,]00", PdfText(pdf));
		}

		/// <summary>The text of a stored PDF, as pdftotext (poppler-utils) reads it.</summary>
		private static string PdfText(Dokument pdf)
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, pdf.Daten);
			var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", $"\"{file}\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			string text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			File.Delete(file);
			Assert.Contains("C25/30", text);
			return text;
		}

		[Fact]
		public void ERechnungOfAMixedSale()
		{
			Configuration.Core.eRechnungActive = true;
			// Beside the concrete: gravel (no concrete, so no concrete options) with the vehicle cleaning fee, and a customer discount.
			Assert.True(Artikel.Create("Kies 0/8", "KIES" + marke, "", "t", 2, 19m, 30m, 0m, Guid.Empty, Guid.Empty, Guid.Empty, null, true, QuantityCodes.TNE));
			kies = Artikel.ByPLU("KIES" + marke);
			var cart = Sale(3m, c =>
			{
				c.AddProduct(kies);
				c.SetMenge(4m);
				c.SetGebühren(Gebühren.All().Values.Where(g => g.Name == "Reinigung Fahrzeug").ToList());
			});
			var (zeilen, summen) = ERechnung(cart);
			Assert.Equal(new[] { ("Beton C25/30", 200.00m), ("Mengenrabatt", -10.00m), ("Kies 0/8", 100.84m), ("Reinigung Fahrzeug", 12.61m),
				("Mengenrabatt", -5.04m), ("Kundenrabatt", -9.03m) }, zeilen);
			Assert.Equal(zeilen.Sum(z => z.Summe), Betrag(summen.Element(ram + "LineTotalAmount")));
			Assert.Equal(54.98m, Betrag(summen.Element(ram + "TaxTotalAmount")));
			Assert.Equal(Math.Round(cart.Record.Sum, 2), Betrag(summen.Element(ram + "GrandTotalAmount")));
			Assert.Equal("Erika Muster", summen.Document.Descendants(ram + "BuyerTradeParty").Single().Element(ram + "Name").Value);
		}

		[Fact]
		public void CustomerDiscountIsTakenAfterAPercentDiscount()
		{
			Configuration.Core.eRechnungActive = true;
			// 10 % off the concrete's 238.00 gross; the customer's 3 % is then taken of 214.20 (5.40 net).
			var cart = Sale(3m, c => c.AddPercent(10m));
			var (zeilen, summen) = ERechnung(cart);
			Assert.Equal(-5.40m, zeilen.Single(z => z.Name == "Kundenrabatt").Summe);
			Assert.Equal(Math.Round(cart.Record.Sum, 2), Betrag(summen.Element(ram + "GrandTotalAmount")));
			// The receipt shows each discount with its one minus sign.
			Assert.DoesNotMatch("--[0-9]", cart.HtmlBon);
		}

		private static readonly System.Xml.Linq.XNamespace ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";

		private static decimal Betrag(System.Xml.Linq.XElement e) => decimal.Parse(e.Value, System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>The lines (name, net total) and the sums of the cart's e-invoice.</summary>
		private static (System.Collections.Generic.List<(string Name, decimal Summe)>, System.Xml.Linq.XElement) ERechnung(NewMainForm.cart cart)
		{
			var xml = System.Xml.Linq.XDocument.Parse(Encoding.UTF8.GetString(Dokument.NachId(cart.Record.LieferscheinXmlGuid).Daten));
			var zeilen = xml.Descendants(ram + "IncludedSupplyChainTradeLineItem")
				.Select(z => (Name: z.Descendants(ram + "Name").First().Value, Summe: Betrag(z.Descendants(ram + "LineTotalAmount").Single()))).ToList();
			return (zeilen, xml.Descendants(ram + "SpecifiedTradeSettlementHeaderMonetarySummation").Single());
		}

		[Fact]
		public void StoredDeliveryNotePrintsToTheNamedPrinter()
		{
			var cart = Sale();
			Dokument pdf = Dokument.NachId(cart.Record.LieferscheinA4PdfGuid);
			string file = Path.Combine(Path.GetTempPath(), "doc-" + marke + ".pdf");
			File.WriteAllBytes(file, pdf.Daten);
			string spool = Path.Combine(Path.GetTempPath(), "doc-spool-" + marke);
			System.Environment.SetEnvironmentVariable("VALNEZO_SPOOL", spool);
			try
			{
				// A4-Drucker: one of the printers of stubs/Printers/setup.sh (scripts/env.sh)
				Assert.True(Printer.PrintPDF("A4-Drucker", "A4", file, 2));
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("VALNEZO_SPOOL", null);
			}
			try
			{
				string job = File.ReadAllText(Directory.GetFiles(spool, "*.job").Single());
				Assert.Contains("printer=A4-Drucker\ncopies=2\npaper=A4\nfile=" + file + "\n", job);
				Assert.Equal(pdf.Daten, File.ReadAllBytes(Directory.GetFiles(spool, "*.pdf").Single()));
			}
			finally
			{
				File.Delete(file);
				Directory.Delete(spool, true);
			}
		}

		/// <summary>A cashier, a customer (with the given discount) and the cart of its booked cash sale of 2 m³ of the test's own concrete and what <paramref name="more"/> adds.</summary>
		private NewMainForm.cart Sale(decimal discount = 0m, Action<NewMainForm.cart> more = null)
		{
			Global.ProgressForm = Global.ProgressForm ?? new NoProgress();
			Execute("INSERT INTO beton SET guid = @g, name = 'C25/30', weight = 2400, component_count = 3, component1 = 400, component1_name = 'Zement', component1_order = 1, " +
				"component2 = 1500, component2_name = 'Kies', component2_order = 2, component3 = 180, component3_name = 'Wasser', component3_order = 3, mixtime = 90, " +
				"consistency_class = 'F3', type_of_use = 'Innenbauteil'", beton);
			Assert.True(Artikel.Create("Beton C25/30", "DOC" + marke, "", "m³", 2, 19m, 119m, 0m, beton, Guid.Empty, Guid.Empty, null, true, QuantityCodes.Unknown));
			artikel = Artikel.ByPLU("DOC" + marke);
			Benutzer.Create("doc-" + marke, "", "Dokument-Test", Guid.Empty, true); // no PIN and disabled: nobody can log in as it
			Global.CurrentUser = Benutzer.NachNummer("doc-" + marke);
			Kunde customer = Kunde.Create("", "Erika", "Muster", "", "Am Werk 1", "", "DE", "12345", "Musterstadt", "",
				"doc." + marke + "@example.org", false, false, Guid.Empty, discount, 0, 0, "", false, false, "", "", "", false, false);

			NewMainForm form = (NewMainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(NewMainForm));
			typeof(BRANELOR.Kasse.Program).GetProperty("MainForm").SetValue(null, form);
			form.CurrentCustomer = customer;
			form.Cart = new NewMainForm.cart(form);
			form.Cart.AddProduct(artikel, 2m, 1, false, false);
			more?.Invoke(form.Cart);
			_ = form.Cart.HtmlBon; // the cart as the screen shows it, which sets its total
			form.Cart.Bezahlung = NewMainForm.PaymentType.Bar;
			// The table classes ask Retry/Cancel in a message box when a write fails: fail instead of waiting.
			Task<bool> booked = Task.Run(() => form.Cart.SaveToDatabase());
			Assert.True(booked.Wait(TimeSpan.FromSeconds(60)), "Die Buchung wartet auf eine Antwort im Fehlerdialog.");
			Assert.True(booked.Result);
			return form.Cart;
		}

		private static void Execute(string sql, Guid guid)
		{
			using (var c = new MySqlConnection(Configuration.Core.localDatabaseString))
			{
				c.Open();
				using (var cmd = new MySqlCommand(sql, c))
				{
					cmd.Parameters.AddWithValue("@g", guid.ToByteArray());
					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
