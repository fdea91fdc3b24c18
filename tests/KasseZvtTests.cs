using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRANELOR.Kasse.Forms;
using Microsoft.Win32;
using Xunit;
using ZVT;

namespace Valnezo.Tests
{
	/// <summary>
	/// The Kasse's side of the card terminal (stand-in libcardterm32.so): registration at the start of
	/// Program.Main (BRANELOR.Kasse.exe in an application domain of its own, as in KasseStartTests),
	/// the card-payment screen and the end of day window, each driven in that domain on its UI thread.
	/// </summary>
	[Collection("Zvt")]
	public class KasseZvtTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "kasse-zvt-tests-" + Guid.NewGuid().ToString("N"));
		private readonly KasseSettings settings = new KasseSettings();
		private AppDomain kasse;
		private Thread main;

		public KasseZvtTests()
		{
			Directory.CreateDirectory(dir);
			Configuration.Zvt.Aktiv = true;
			Configuration.Zvt.StartDelay = 2;
			Configuration.Zvt.EndOfDay = false;
			Configuration.Zvt.PrintFile = Path.Combine(dir, "cardterm.prn");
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
			settings.Dispose();
			Directory.Delete(dir, true);
		}

		/// <summary>Starts Program.Main and waits for its main window; true when the start waited in ZvtWaitingDialog.</summary>
		private bool StartKasse()
		{
			string bin = Path.GetDirectoryName(typeof(KasseZvtTests).Assembly.Location);
			kasse = AppDomain.CreateDomain("Kasse", null, new AppDomainSetup { ApplicationBase = bin });
			kasse.DoCallBack(ListenToTerminal);
			main = new Thread(() => kasse.ExecuteAssembly(Path.Combine(bin, "BRANELOR.Kasse.exe"))) { IsBackground = true };
			main.Start();
			for (DateTime end = DateTime.Now.AddSeconds(60); !Get<bool>("shown") && main.IsAlive && DateTime.Now < end; Thread.Sleep(200))
				kasse.DoCallBack(Look);
			Assert.True(Get<bool>("shown"));
			return Get<bool>("waited");
		}

		private T Get<T>(string name) => kasse.GetData(name) is T value ? value : default(T);

		private bool WaitFor(CrossAppDomainDelegate look, string name, int seconds = 20)
		{
			for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
			{
				kasse.DoCallBack(look);
				if (Get<bool>(name)) return true;
			}
			return false;
		}

		[Fact]
		public void StartWaitsAndRegistersWithTheTerminal()
		{
			Assert.True(StartKasse());
			Assert.Contains(Get<string[]>("outputs"), o => o.StartsWith("COMPLETION Anmeldung"));
		}

		[Fact]
		public void ApprovedCardPaymentStoresTheRecieptAndBooks()
		{
			StartKasse();
			kasse.SetData("total", 12.34m);
			kasse.DoCallBack(PayOnTheCardScreen);
			Assert.True(WaitFor(LookAtPayment, "left"));
			Assert.Contains("Betrag: 12,34 EUR", Get<string>("ecBeleg"));
			Assert.True(Get<bool>("stored"));
			Assert.True(Get<bool>("paid"));
		}

		[Fact]
		public void DeclinedCardPaymentOffersRetryAndAbortLeaves()
		{
			StartKasse();
			kasse.SetData("total", 3000m);
			kasse.DoCallBack(PayOnTheCardScreen);
			Assert.True(WaitFor(LookAtPayment, "offered"));
			Assert.Equal("", Get<string>("ecBeleg"));
			kasse.DoCallBack(Abort);
			kasse.DoCallBack(LookAtPayment);
			Assert.Equal(new[] { "BezahlungTab" }, Get<string[]>("pages"));
		}

		[Fact]
		public void EndOfDayWindowRunsTheTerminalsEndOfDay()
		{
			StartKasse();
			DateTime start = DateTime.Now.AddSeconds(-1);
			kasse.DoCallBack(EndOfDay);
			Assert.True(Get<DateTime>("lastZvtSync") >= start);
			Assert.Contains(Get<string[]>("outputs"), o => o.StartsWith("COMPLETION Tagesabschluss"));
			Assert.Equal("Tagesabschluss erfolgreich", Get<string>("result"));
			Assert.False(Get<bool>("foreGroundBlocked"));
		}

		// In the Kasse's domain.
		private static readonly List<string> outputs = new List<string>();
		private static NewMainForm.cart paidCart;

		private static void ListenToTerminal()
		{
			Client.OnAddOutput += (title, state, retCode, retCodeZvt, message) => { lock (outputs) outputs.Add(state + " " + message); };
		}

		private static void Look()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (Application.OpenForms.OfType<ZvtWaitingDialog>().Any()) AppDomain.CurrentDomain.SetData("waited", true);
			lock (outputs) AppDomain.CurrentDomain.SetData("outputs", outputs.ToArray());
			AppDomain.CurrentDomain.SetData("shown", form != null && form.Visible && !Client.Busy);
		}

		/// <summary>A card sale of the set total on the card-payment screen, as the payment screen's card button starts it.</summary>
		private static void PayOnTheCardScreen()
		{
			NewMainForm form = BRANELOR.Kasse.Program.MainForm;
			form.Invoke((Action)(() =>
			{
				object anmeldung = Field<object>(form, "Anmeldung");
				anmeldung.GetType().GetMethod("TryLogin", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(anmeldung, new object[] { "1001", "1234" });
			}));
			form.BeginInvoke((Action)(() =>
			{
				paidCart = form.Cart = new NewMainForm.cart(form) { Bezahlung = NewMainForm.PaymentType.Card };
				typeof(NewMainForm.cart).GetProperty("Gesamtsumme", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.SetValue(paidCart, AppDomain.CurrentDomain.GetData("total"));
				form.Kartenzahlung.Activate();
			}));
		}

		private static void LookAtPayment()
		{
			NewMainForm form = BRANELOR.Kasse.Program.MainForm;
			form.Invoke((Action)(() =>
			{
				if (paidCart == null) return;
				string[] pages = Field<TabControl>(form, "TabControl").TabPages.Cast<TabPage>().Select(page => page.Name).ToArray();
				AppDomain.CurrentDomain.SetData("pages", pages);
				AppDomain.CurrentDomain.SetData("left", paidCart.Record != null && !pages.Contains("KartenzahlungTab"));
				AppDomain.CurrentDomain.SetData("offered", Field<Button>(form, "KartenzahlungRetry").Visible && Field<Button>(form, "KartenzahlungAbort").Visible);
				AppDomain.CurrentDomain.SetData("ecBeleg", paidCart.ECBeleg);
				AppDomain.CurrentDomain.SetData("paid", paidCart.Record != null && paidCart.Record.Paid);
				using (var connection = Valnezo.LocalDatabase.Manager.NewConnection)
				using (var query = new MySqlConnector.MySqlCommand("SELECT COUNT(*) FROM `card_proofs` WHERE document = @document", connection))
				{
					query.Parameters.AddWithValue("@document", System.Text.Encoding.Default.GetBytes(paidCart.ECBeleg));
					AppDomain.CurrentDomain.SetData("stored", Convert.ToInt32(query.ExecuteScalar()) > 0);
				}
			}));
		}

		private static void Abort()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			form.Invoke((Action)(() => Field<Button>(form, "KartenzahlungAbort").PerformClick()));
		}

		/// <summary>The window GlobalTimer opens when the end of day is due, shown as it shows it.</summary>
		private static void EndOfDay()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			form.Invoke((Action)(() =>
			{
				Valnezo.Global.ForeGroundBlocked = true;
				using (var window = new ZVT_Buchung())
				{
					window.ShowDialog();
					AppDomain.CurrentDomain.SetData("result", window.Controls.OfType<Label>().Single().Text);
				}
			}));
			lock (outputs) AppDomain.CurrentDomain.SetData("outputs", outputs.ToArray());
			AppDomain.CurrentDomain.SetData("lastZvtSync", Configuration.Core.LastZvtSync);
			AppDomain.CurrentDomain.SetData("foreGroundBlocked", Valnezo.Global.ForeGroundBlocked);
		}

		private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);

		private static void CloseMainWindow()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form != null && form.IsHandleCreated) form.Invoke((Action)form.Close);
		}
	}
}
