using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

namespace Valnezo.Tests
{
	/// <summary>
	/// BRANELOR.Kasse: the steps of a sale through the frames of NewMainForm, as Program.Main starts it
	/// (in an application domain of its own, as in KasseStartTests) against the databases of scripts/db.sh
	/// with 005_Valnezo/Database/seed.sql loaded, under Xvfb.
	/// </summary>
	[Collection("Kasse")]
	public class KasseSaleTests : IDisposable
	{
		private readonly KasseSettings settings = new KasseSettings();

		private AppDomain kasse;
		private Thread main;

		public KasseSaleTests()
		{
			Configuration.Core.FailedLoginWaitTime = 1;
			KasseSettings.Flush();
		}

		public void Dispose()
		{
			if (kasse != null)
			{
				kasse.DoCallBack(CloseMainWindow);
				main.Join(TimeSpan.FromSeconds(30));
				KasseSettings.Unload(kasse);
			}
			// After the Kasse has stopped, whose sync would bring the day back.
			Holiday(false);
			settings.Dispose();
		}

		[Fact]
		public void LoginRefusesAWrongPinAndReachesTheStartScreenWithTheRightOne()
		{
			StartKasse();

			Press("AnmeldungButton{0}", "10019999");
			Assert.True(Visible("AnmeldungFehlerLabel"));
			Assert.Equal(new[] { "AnmeldungTab" }, (string[])Read(Pages));

			// The keypad comes back once the lockout (FailedLoginWaitTime) has passed.
			Until(() => !Visible("AnmeldungFehlerLabel"));
			Press("AnmeldungButton{0}", "10011234");
			Assert.Equal(new[] { "StartTab" }, (string[])Read(Pages));

			// The language buttons of the start screen switch the culture the frames are translated with
			// (the window's culture: a call from the test's thread brings its own thread culture along).
			Click("CeskeLanguageButton");
			Assert.Equal("cs-CZ", (string)Read(UiCulture));
			Click("GermanLanguageButton");
			Assert.Equal("de-DE", (string)Read(UiCulture));
			Click("EnglishLanguageButton");
			Assert.Equal("en-US", (string)Read(UiCulture));
			Click("StartGastkaufButton");
			Assert.Equal("Search", Text("ProduktauswahlSearch"));
		}

		[Fact]
		public void ACustomerChosenByNumberBuysOnAccount()
		{
			// Today a holiday: the gravel's holiday fee (10 %) is charged; on a Saturday its Saturday fee as well.
			Holiday(true);
			// Delivery notes as A4 PDF on the A4 printer (the start migrates these older settings), two copies
			// and the export asked for, both behind licence features that stay off.
			string spool = Path.Combine(Path.GetTempPath(), "sale-spool-" + Guid.NewGuid().ToString("N"));
			string export = Directory.CreateDirectory(spool + "-export").FullName;
			System.Environment.SetEnvironmentVariable("VALNEZO_SPOOL", spool);
			Configuration.Print.Migrated = false;
			Configuration.Print.printLieferschein = true;
			Configuration.Print.lieferscheinPrinter = "A4-Drucker";
			Configuration.Print.lieferscheinCopies = 2;
			Configuration.Print.exportDocuments = true;
			Configuration.Print.exportDirectory = export;
			KasseSettings.Flush();
			StartKasse();
			Press("AnmeldungButton{0}", "10011234");
			Click("StartKundenkontoButton");
			Press("Kundenwahl{0}Button", "0000004711");
			Assert.Equal("Müller, Max, Musterstadt", Text("KundenwahlKundennameLabel"));
			Click("KundenwahlBestätigenButton");
			Assert.Equal(new[] { "ProduktauswahlTab" }, (string[])Read(Pages));

			// PLU 201, gravel: one tonne at its list price, no tier yet.
			Press("ProduktauswahlNumpad{0}", "2");
			Click("ProduktauswahlKasse");
			Until(() => ((string[])Read(Pages))?.SequenceEqual(new[] { "BezahlungTab" }) == true);
			// 4711 may buy on credit: the payment choice offers the bill.
			Assert.True(Visible("BezahlungRechnung"));
			Click("BezahlungRechnung");
			Until(() => ((string[])Read(Pages))?.SequenceEqual(new[] { "LieferscheinTab" }) == true, 30);

			object cartId = Read(CartId);
			decimal saturday = DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 25m : 0m;
			Assert.Equal(new object[] { "Rechnung", 28.5m + 2.85m + saturday }, Row("SELECT payment, sum FROM carts WHERE guid = @cart", cartId));
			Assert.Equal(new object[] { "Kies 2/16 lose", 1m, 0L }, Row("SELECT product_name, amount, CAST(LENGTH(code) AS SIGNED) FROM cart_items WHERE cart_guid = @cart AND product_name LIKE 'Kies%'", cartId));
			Assert.Equal(new object[] { 2.85m }, Row("SELECT price FROM cart_items WHERE cart_guid = @cart AND product_name LIKE 'Sonn- und Feiertagszuschlag%'", cartId));

			// Printed once on the A4 printer: no copies and no export without their licence features.
			Click("LieferscheinPrint");
			Assert.Equal(new[] { "StartTab" }, (string[])Read(Pages));
			string job = File.ReadAllText(Directory.GetFiles(spool, "*.job").Single());
			Assert.Contains("printer=A4-Drucker", job);
			Assert.Contains("copies=1", job);
			Assert.Empty(Directory.GetFiles(export));
			System.Environment.SetEnvironmentVariable("VALNEZO_SPOOL", null);

			// The next sale goes on undisturbed by the delivery note's preview left behind (its retry after 5 s).
			Click("StartGastkaufButton");
			Thread.Sleep(6000);
			Assert.Equal(new[] { "ProduktauswahlTab" }, (string[])Read(Pages));
		}

		[Fact]
		public void AGuestBuysConcreteInPortionsForCashWithAMachineCode()
		{
			StartKasse();
			Press("AnmeldungButton{0}", "10011234");
			Click("StartGastkaufButton");
			Press("ProduktauswahlNumpad{0}", "1");
			Assert.Equal(new[] { "BetonmengenwahlTab" }, (string[])Read(Pages));

			// 1.50 m³ on a model that mixes 0.25 to 1 m³ at a time: at least two portions.
			Press("BetonmengenwahlNumPad{0}", "150");
			Click("BetonmengenwahlPortionswahl");
			Assert.Equal("2", Text("BetonmengenwahlPortionen"));
			Click("BetonmengenwahlPortionenBestätigen");
			Click("BetonmengenwahlVerzögererNein");
			Assert.Equal(new[] { "ProduktauswahlTab" }, (string[])Read(Pages));

			Click("ProduktauswahlKasse");
			Until(() => ((string[])Read(Pages))?.SequenceEqual(new[] { "LadungswarnungHinweis" }) == true);
			Click("LadungswarnungWeiter");
			Until(() => ((string[])Read(Pages))?.SequenceEqual(new[] { "BezahlungTab" }) == true);
			// A guest pays at once: no bill.
			Assert.False(Visible("BezahlungRechnung"));
			Click("BezahlungBar");
			Until(() => ((string[])Read(Pages))?.SequenceEqual(new[] { "LieferscheinTab" }) == true, 30);

			// 1.5 m³ × 145.00 = 217.50, less 5 % above 100.00, plus the concrete's fee of 3.50; the
			// concrete line alone carries the machine code, in two portions.
			object cartId = Read(CartId);
			Assert.Equal(new object[] { "Barzahlung", 210.125m }, Row("SELECT payment, sum FROM carts WHERE guid = @cart", cartId));
			Assert.Equal(new object[] { "Beton C25/30 F3", 1.5m, 2L }, Row("SELECT product_name, amount, CAST(portionen AS SIGNED) FROM cart_items WHERE cart_guid = @cart AND LENGTH(code) > 0", cartId));
			Assert.Equal(new object[] { 3L, 1L }, Row("SELECT COUNT(*), COUNT(NULLIF(LENGTH(code), 0)) FROM cart_items WHERE cart_guid = @cart", cartId));
			// A guest: no customer.
			Assert.Equal(new object[] { DBNull.Value }, Row("SELECT customer_guid FROM carts WHERE guid = @cart", cartId));

			Click("LieferscheinSkip");
			Assert.Equal(new[] { "KassenbonTab" }, (string[])Read(Pages));
			Click("KassenbonSkipPrint");
			Assert.Equal(new[] { "StartTab" }, (string[])Read(Pages));
			// The delivery note held the sync; skipping the slips lets it go on.
			Assert.False((bool)Read(SyncPaused));
		}

		[Fact]
		public void AConcreteVolumeBelowTheModelsSmallestPortionIsRaisedToIt()
		{
			StartKasse();
			Press("AnmeldungButton{0}", "10011234");
			Click("StartGastkaufButton");
			Press("ProduktauswahlNumpad{0}", "1");

			// 0.10 m³: below the model's 0.25 m³, so the volume is raised, the warning shown and the
			// portions not yet offered; the next press takes the raised volume, in one portion.
			Press("BetonmengenwahlNumPad{0}", "10");
			Click("BetonmengenwahlPortionswahl");
			Assert.True(Visible("BetonmengenwahlMengeWarning"));
			Assert.False(Visible("BetonmengenwahlPortionenBestätigen"));
			Click("BetonmengenwahlPortionswahl");
			Assert.True(Visible("BetonmengenwahlPortionenBestätigen"));
			Assert.Equal("1", Text("BetonmengenwahlPortionen"));
		}

		[Fact]
		public void AtTheRegisterQuantityDiscountFixedPriceAndStornoChangeTheCart()
		{
			// Today a holiday, for the same fees whatever the day: the gravel's 10 % on its line, and 25.00 on a Saturday.
			Holiday(true);
			decimal fees = 15.60m + (DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 25m : 0m);
			StartKasse();
			Press("AnmeldungButton{0}", "10011234");
			Click("StartGastkaufButton");
			// PLU 201, then six of it: the tier above 5 t (26.00 instead of 28.50).
			Press("ProduktauswahlNumpad{0}", "2");
			Click("ProduktauswahlNumpadTimes");
			Press("ProduktauswahlNumpad{0}", "6");
			Click("ProduktauswahlEnter");
			Assert.StartsWith("Kies 2/16 lose 6.00 + ", ((string[])Read(CartLines)).Single());
			// 6 × 26.00, less the 5 % above 100.00, which is reckoned on the list price: 156.00 - 8.55.
			Assert.Equal(147.45m + fees, (decimal)Read(CartTotal));
			// 10 % off that line, and a fixed price of 20.00 at 7 % tax (price, then tax).
			Click("ProduktauswahlNumpadPercent");
			Press("ProduktauswahlNumpad{0}", "10");
			Click("ProduktauswahlEnter");
			Click("ProduktauswahlNumpadPrice");
			Press("ProduktauswahlNumpad{0}", "20");
			Click("ProduktauswahlEnter");
			Press("ProduktauswahlNumpad{0}", "7");
			Click("ProduktauswahlEnter");
			// Less 10 % of the line at its tier price (15.60), plus 20.00.
			Assert.Equal(151.85m + fees, (decimal)Read(CartTotal));
			// Storno takes the last line back.
			Click("ProduktauswahlStorno");
			Assert.Equal(131.85m + fees, (decimal)Read(CartTotal));
			// A discount of a lone comma is no entry: Enter cancels it.
			Click("ProduktauswahlNumpadPercent");
			Click("ProduktauswahlNumpadKomma");
			Click("ProduktauswahlEnter");
			Assert.Equal(131.85m + fees, (decimal)Read(CartTotal));
		}

		[Fact]
		public void TheKioskLogsItselfInAndTakesGravelFromTheCatalogueByQuantity()
		{
			Configuration.Terminal.kioskMode = true;
			KasseSettings.Flush();
			StartKasse();
			// The kiosk's own user (0000) is logged in at once: the start screen is shown (the login's page,
			// added after it, lies behind it) and the staff's buttons stay hidden.
			Until(() => ((string[])Read(Pages))?.First() == "StartTab");
			Assert.False(Visible("StartAdminButton"));
			Click("StartGastkaufButton");
			Assert.Equal(new[] { "ProduktsucheTab" }, (string[])Read(Pages));

			string[] catalogue = (string[])Read(CatalogueProducts);
			Click("ProduktsucheProdukt" + (Array.FindIndex(catalogue, name => name.StartsWith("Kies")) + 1));
			Assert.Equal(new[] { "MengenwahlTab" }, (string[])Read(Pages));
			Press("MengenwahlNum{0}", "2");
			Click("MengenwahlNum00");
			Click("MengenwahlWeiter");
			// The gravel's fee to choose (vehicle cleaning): chosen, it goes with the line.
			Assert.Equal(new[] { "Gebühren2Tab" }, (string[])Read(Pages));
			Click("customButton4");
			Click("Gebühren2Weiter");
			Assert.Equal(new[] { "ProduktsucheTab" }, (string[])Read(Pages));
			Assert.Contains("Kies 2/16 lose 2.00 + Reinigung Fahrzeug", ((string[])Read(CartLines)).Single());
		}

		/// <summary>Makes today a holiday of this test's own (or takes it back), in both databases.</summary>
		private static void Holiday(bool today)
		{
			foreach (string database in new[] { Configuration.Core.localDatabaseString, Configuration.Core.remoteDatabaseString })
				DatabaseTests.Ausführen(database, today
					? "INSERT IGNORE INTO feiertage (guid, date, name) VALUES (@guid, @date, 'KasseSaleTests')"
					: "DELETE FROM feiertage WHERE guid = @guid",
					("@guid", System.Text.Encoding.ASCII.GetBytes("kasse-test-heute")), ("@date", DateTime.Today));
		}

		private static object[] Row(string sql, object cart)
		{
			using (var connection = new MySqlConnection(Configuration.Core.localDatabaseString))
			{
				connection.Open();
				using (var command = new MySqlCommand(sql, connection))
				{
					command.Parameters.AddWithValue("@cart", cart);
					using (var reader = command.ExecuteReader())
					{
						Assert.True(reader.Read());
						object[] values = new object[reader.FieldCount];
						for (int i = 0; i < values.Length; i++)
							values[i] = reader.GetValue(i);
						return values;
					}
				}
			}
		}

		private string Text(string control)
		{
			kasse.SetData("control", control);
			return (string)Read(ControlText);
		}

		private bool Visible(string control)
		{
			kasse.SetData("control", control);
			return (bool)Read(ControlVisible);
		}

		private void StartKasse()
		{
			string bin = Path.GetDirectoryName(typeof(KasseSaleTests).Assembly.Location);
			kasse = AppDomain.CreateDomain("KasseSale", null, new AppDomainSetup { ApplicationBase = bin });
			AppDomain domain = kasse;
			main = new Thread(() => domain.ExecuteAssembly(Path.Combine(bin, "BRANELOR.Kasse.exe"))) { IsBackground = true };
			main.Start();
			Until(() => main.IsAlive && Read(Pages) != null, 60);
		}

		private void Until(Func<bool> done, int seconds = 15)
		{
			for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(200))
				Assert.True(DateTime.Now < end, "timed out");
		}

		/// <summary>Clicks the buttons of a keypad (names like "Kundenwahl{0}Button"), one digit after the other.</summary>
		private void Press(string names, string digits)
		{
			foreach (char digit in digits)
				Click(string.Format(names, digit));
		}

		private void Click(string control)
		{
			kasse.SetData("control", control);
			kasse.DoCallBack(ClickControl);
		}

		private object Read(CrossAppDomainDelegate reader)
		{
			kasse.SetData("result", null);
			kasse.DoCallBack(reader);
			return kasse.GetData("result");
		}

		// The callbacks below run in the Kasse's domain, on the main window's thread.

		private static void OnMainWindow(Func<Form, object> action)
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			// Not yet there while the start still builds it: the caller asks again.
			if (form == null || !form.Visible || !form.IsHandleCreated) return;
			// A window whose thread has ended answers no more: the step fails instead of waiting for ever.
			IAsyncResult call = form.BeginInvoke((Func<object>)(() => action(form)));
			if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30))) throw new TimeoutException("The Kasse's window does not answer.");
			AppDomain.CurrentDomain.SetData("result", form.EndInvoke(call));
		}

		private static void ClickControl()
		{
			string name = (string)AppDomain.CurrentDomain.GetData("control");
			OnMainWindow(form =>
			{
				Control control = form.Controls.Find(name, true).Single();
				// In the window's language, as a touch on its own thread would be.
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(((BRANELOR.Kasse.Forms.NewMainForm)form).currentCulture);
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
				return null;
			});
		}

		private static void ControlText()
		{
			string name = (string)AppDomain.CurrentDomain.GetData("control");
			OnMainWindow(form => form.Controls.Find(name, true).Single().Text);
		}

		private static void ControlVisible()
		{
			string name = (string)AppDomain.CurrentDomain.GetData("control");
			OnMainWindow(form => form.Controls.Find(name, true).Single().Visible);
		}

		/// <summary>The id of the cart booked last, as stored (binary guid).</summary>
		private static void CartId()
		{
			OnMainWindow(form => ((BRANELOR.Kasse.Forms.NewMainForm)form).Cart.Record.Id.Value.ToByteArray());
		}

		/// <summary>The names of the products the catalogue's buttons show, in order.</summary>
		private static void CatalogueProducts()
		{
			OnMainWindow(form => Enumerable.Range(1, 6).Select(i => form.Controls.Find("ProduktsucheProdukt" + i, true).Single())
				.Where(button => button.Visible).Select(button => ((Valnezo.LocalDatabase.Tables.Artikel)button.Tag).Name).ToArray());
		}

		/// <summary>Product, quantity and fees of each line of the cart being filled.</summary>
		private static void CartLines()
		{
			OnMainWindow(form =>
			{
				var cart = ((BRANELOR.Kasse.Forms.NewMainForm)form).Cart;
				var items = (System.Collections.Generic.List<BRANELOR.Kasse.Forms.NewMainForm.CartItem>)cart.GetType().GetField("Items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cart);
				return items.Where(item => item.Artikel != null).Select(item => item.Artikel.Name + " " + item.Menge.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
					+ string.Concat(item.Gebühren.Select(fee => " + " + fee.Name))).ToArray();
			});
		}

		/// <summary>The cart's total, as its receipt (HtmlBon) reckons it.</summary>
		private static void CartTotal()
		{
			OnMainWindow(form =>
			{
				var cart = ((BRANELOR.Kasse.Forms.NewMainForm)form).Cart;
				_ = cart.HtmlBon; // reading the receipt reckons the total
				return cart.Gesamtsumme;
			});
		}

		private static void SyncPaused()
		{
			OnMainWindow(form => Valnezo.LocalDatabase.Manager.PauseSync);
		}

		private static void Pages()
		{
			OnMainWindow(form => ((TabControl)form.Controls.Find("TabControl", true).Single()).TabPages.Cast<TabPage>().Select(page => page.Name).ToArray());
		}

		private static void UiCulture()
		{
			OnMainWindow(form => ((BRANELOR.Kasse.Forms.NewMainForm)form).currentCulture);
		}

		private static void CloseMainWindow()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form != null && form.IsHandleCreated) form.BeginInvoke((Action)form.Close).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30));
		}
	}
}
