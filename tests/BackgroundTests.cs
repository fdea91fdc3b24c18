using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Valnezo.Tests
{
	/// <summary>
	/// BRANELOR.Kasse: the work the register does of its own at start and on timers (start-up settings,
	/// branch/version check, table sync, licence refresh, backups, machine warnings,
	/// open bills, export, office mode), each through the Kasse's own code against the databases of
	/// scripts/db.sh and the API stand-in of scripts/api-server.sh.
	/// </summary>
	[Collection("Kasse")]
	public class BackgroundTests
	{
		private static string Lokal => Configuration.Core.localDatabaseString;
		private static string Entfernt => Configuration.Core.remoteDatabaseString;

		private static int Ausführen(string sql, params (string, object)[] werte) => DatabaseTests.Ausführen(Entfernt, sql, werte);

		/// <summary>Stands where the main window takes the sync's progress; tells when the sync has finished.</summary>
		private class Fortschritt : Valnezo.Forms.ProgressHandlingFormInterface
		{
			public readonly ManualResetEventSlim Fertig = new ManualResetEventSlim();
			public void ProgressCallback(string name, uint total, uint progress, bool finished = false) { if (finished && total == 0) Fertig.Set(); }
		}

		/// <summary>
		/// The Kasse's thread (STA, one for all steps, as the Kasse has one): runs a step there and gives back
		/// what it threw; meanwhile answers the modal dialog the step opens, if asked to.
		/// </summary>
		private static readonly System.Collections.Concurrent.BlockingCollection<Action> Schritte = StarteKassenThread();

		private static System.Collections.Concurrent.BlockingCollection<Action> StarteKassenThread()
		{
			var schritte = new System.Collections.Concurrent.BlockingCollection<Action>();
			Thread t = new Thread(() => { foreach (Action schritt in schritte.GetConsumingEnumerable()) schritt(); }) { IsBackground = true };
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			return schritte;
		}

		/// <summary>
		/// The Kasse thread's Windows Forms context, as its one UI thread has it. Mono's own context sends to the
		/// thread that first made its one shared window: here, with several UI threads, maybe another test's.
		/// </summary>
		private sealed class KassenKontext : SynchronizationContext
		{
			private readonly Control träger = new Control();

			public KassenKontext() => träger.Handle.ToString();

			public override void Send(SendOrPostCallback d, object state) => träger.Invoke(d, state);
		}

		private static Exception ImKassenThread(Action schritt, Action<Form> antwort = null)
		{
			Exception fehler = null;
			ManualResetEventSlim fertig = new ManualResetEventSlim();
			Schritte.Add(() => { try { schritt(); } catch (Exception ex) { fehler = ex; } finally { fertig.Set(); } });
			for (DateTime ende = DateTime.Now.AddSeconds(60); !fertig.IsSet && DateTime.Now < ende; Thread.Sleep(200))
			{
				Form dialog = antwort == null ? null : Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
				if (dialog != null) dialog.Invoke((Action)(() => antwort(dialog)));
			}
			Assert.True(fertig.Wait(TimeSpan.FromSeconds(5)), "Der Schritt endet nicht.");
			return fehler;
		}

		[Fact]
		public void SyncTerminalSettingsCopiesTheRemoteTerminalRowWithItsKeyFile()
		{
			int terminalId = Configuration.Terminal.terminalId;
			byte[] keyFile = { 0x42, 0x00, 0x54, 0xFF };
			Ausführen("REPLACE INTO terminal (id, company_id, model_id, name, terminal_number, number_format, delivery_format, customer_format, keyfile) " +
				"VALUES (9801, 1, 1, 'Hintergrund 9801', 98, 'R%6', 'L%6', 'K%5', @keyfile)", ("@keyfile", keyFile));
			try
			{
				Configuration.Terminal.terminalId = 9801;
				BRANELOR.Kasse.Program.SyncTerminalSettings(true);

				Assert.Equal("Hintergrund 9801", Configuration.Terminal.terminalName);
				Assert.Equal("Quasimix", Configuration.Terminal.terminalModel);
				Assert.Equal(keyFile, Configuration.Terminal.keyFile);
			}
			finally
			{
				Configuration.Terminal.terminalId = terminalId;
				Ausführen("DELETE FROM terminal WHERE id = 9801");
				BRANELOR.Kasse.Program.SyncTerminalSettings(true);
			}
		}

		[Fact]
		public void MigratePrintSettingsTakesTheOldPrinterGroupIntoTheDocumentsAndTheTerminalRow()
		{
			Ausführen("REPLACE INTO terminal (id, company_id, model_id, name, terminal_number) VALUES (9802, 1, 1, 'Druck 9802', 98)");
			using (new KasseSettings())
				try
				{
					Configuration.Terminal.terminalId = 9802;
					Configuration.Print.printLieferschein = false;
					Configuration.Print.bonPrinter = "Bondrucker";
					Configuration.Print.bonCopies = 2;
					BRANELOR.Kasse.Program.MigratePrintSettings();

					Assert.Equal(1, Configuration.Print.Lieferscheine.Format);
					Assert.Equal("Bondrucker", Configuration.Print.Abholbelege.Printer);
					Assert.Equal(2, Configuration.Print.Lieferscheine.Copies);
					Assert.True(Configuration.Print.Migrated);
					Assert.Equal("1 1 2", (string)DatabaseTests.Wert(Entfernt, "SELECT CONCAT_WS(' ', print_migrated, print_lieferschein_format, print_lieferschein_copy_count) FROM terminal WHERE id = 9802"));
				}
				finally
				{
					Ausführen("DELETE FROM terminal WHERE id = 9802");
				}
		}

		[Fact]
		public void AnOlderVersionThanTheDatabasesAsksForTheShutDown()
		{
			bool syncAdditivPreis = Configuration.Sync.syncAdditivPreis;
			try
			{
				Configuration.Sync.syncAdditivPreis = true;
				Ausführen("REPLACE INTO settings SET name = 'current_branch', value = @v", ("@v", BRANELOR.Kasse.Program.GetLocalBranch()));
				Ausführen("REPLACE INTO settings SET name = 'current_version', value = @v", ("@v", BRANELOR.Kasse.Program.GetLocalVersion() + 1));

				string frage = null;
				Exception fehler = ImKassenThread(BRANELOR.Kasse.Program.CheckBranchAndVersion, dialog =>
				{
					frage = dialog.GetType().Name;
					dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).Single(b => b.Text == "Herunterfahren").PerformClick();
				});

				Assert.Equal("WrongVersionForm", frage);
				// The shut-down goes to Machine.Shutdown, which this machine's host (no WMI) refuses.
				Assert.IsType<NotImplementedException>(fehler);
				Assert.Contains("Valnezo.Machine.Shutdown", fehler.StackTrace);
			}
			finally
			{
				Configuration.Sync.syncAdditivPreis = syncAdditivPreis;
				Ausführen("DELETE FROM settings WHERE name IN ('current_branch', 'current_version')");
			}
		}

		[Fact]
		public void SyncBringsRowsAcrossBothWaysAndShowsItsState()
		{
			Guid entfernt = Guid.NewGuid(), lokal = Guid.NewGuid();
			const string zeile = "INSERT INTO feiertage SET guid = @g, name = @n, date = '2031-05-01', tstamp = NOW(), crdate = NOW()";
			DatabaseTests.Ausführen(Entfernt, zeile, ("@g", entfernt.ToByteArray()), ("@n", "Hintergrund entfernt"));
			DatabaseTests.Ausführen(Lokal, zeile, ("@g", lokal.ToByteArray()), ("@n", "Hintergrund lokal"));
			Fortschritt fortschritt = new Fortschritt();
			var progressForm = Global.ProgressForm;
			Global.ProgressForm = fortschritt;
			try
			{
				BRANELOR.Kasse.Forms.NewMainForm.Sync();
				Assert.True(fortschritt.Fertig.Wait(TimeSpan.FromSeconds(120)), "Die Synchronisation endet nicht.");

				Assert.Equal("Hintergrund entfernt", DatabaseTests.Wert(Lokal, "SELECT name FROM feiertage WHERE guid = @g", ("@g", entfernt.ToByteArray())));
				Assert.Equal("Hintergrund lokal", DatabaseTests.Wert(Entfernt, "SELECT name FROM feiertage WHERE guid = @g", ("@g", lokal.ToByteArray())));
				using (var form = new BRANELOR.Kasse.Forms.SyncStateForm())
				{
					ListViewItem feiertag = form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "Feiertag");
					Assert.Equal("OK", feiertag.SubItems[1].Text);
				}
			}
			finally
			{
				Global.ProgressForm = progressForm;
				foreach (Guid g in new[] { entfernt, lokal })
				{
					DatabaseTests.Ausführen(Lokal, "DELETE FROM feiertage WHERE guid = @g", ("@g", g.ToByteArray()));
					DatabaseTests.Ausführen(Entfernt, "DELETE FROM feiertage WHERE guid = @g", ("@g", g.ToByteArray()));
				}
			}
		}

		[Fact]
		public void LicenceRefreshKeepsTheLicenceWhenTheApiRefusesAndLogsIt()
		{
			string app = "BackgroundTests-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			bool automaticExport = Configuration.License.featuresAutomaticExport;
			int pcs = Configuration.License.license_pcs;
			string companyName = Configuration.Terminal.companyName;
			var logger = new Log.FileLogger(app);
			Log.Manager.AttachChannel(logger);
			try
			{
				// The refresh runs when the main window is shown; it needs nothing else of the window.
				object fenster = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(BRANELOR.Kasse.Forms.NewMainForm));
				typeof(BRANELOR.Kasse.Forms.NewMainForm).GetMethod("TryUpdateLicense", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fenster, null);
			}
			finally
			{
				Log.Manager.DetachChannel(logger);
			}

			Assert.Equal(automaticExport, Configuration.License.featuresAutomaticExport);
			Assert.Equal(pcs, Configuration.License.license_pcs);
			Assert.Equal(companyName, Configuration.Terminal.companyName);
			string datei = Directory.GetFiles(Log.FileLogger.Directory, app + "-debug-log-*.log").Single();
			string inhalt;
			using (var leser = new StreamReader(new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				inhalt = leser.ReadToEnd();
			Assert.Contains("] Error while updating license", inhalt);
			Assert.Contains("WrongPasswordException", inhalt);
		}

		[Fact]
		public void BackupManagerBacksUpRegistryAndDatabaseWhenTheIntervalIsDue()
		{
			string ziel = Path.Combine(Path.GetTempPath(), "BackgroundTests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(ziel);
			var b = Configuration.Backups;
			(bool active, decimal interval, string targetPath, DateTime lastBackup, bool compress) = (b.Active, b.Interval, b.TargetPath, b.LastBackup, b.Compress);
			var culture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
			try
			{
				// The backup's file names hold the date in the machine's format (the Kasse's machine: German).
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
				b.Active = true; b.Interval = 2; b.TargetPath = ziel; b.Compress = false;
				b.LastBackup = DateTime.Now.AddDays(-3);
				DateTime start = DateTime.Now;

				// As in the Kasse: the manager's timer ticks in the message loop of the thread that started it.
				// Mono keeps a timer started on a thread without a message queue aside until a window is activated
				// (in the Kasse: its main window, right after); so this thread gets its queue first.
				Assert.Null(ImKassenThread(() =>
				{
					Application.DoEvents();
					Valnezo.Backup.Manager.Init();
					for (DateTime ende = DateTime.Now.AddSeconds(60); b.LastBackup < start && DateTime.Now < ende; Thread.Sleep(50))
						Application.DoEvents();
				}));

				Assert.True(b.LastBackup >= start, "Keine Sicherung gelaufen.");
				string name = "Automatic Backup " + DateTime.Now.ToString("dd.MM.yyyy");
				Assert.Contains("betontankstelle", File.ReadAllText(Path.Combine(ziel, name + ".sql")));
				Assert.Contains("\"TargetPath\"=\"" + ziel + "\"", File.ReadAllText(Path.Combine(ziel, name + ".reg")));
				Assert.Equal(2L, Convert.ToInt64(DatabaseTests.Wert(Lokal, "SELECT COUNT(*) FROM backups WHERE name = @n AND type IN ('reg', 'sql') AND filename LIKE @z", ("@n", name), ("@z", ziel + "%"))));
			}
			finally
			{
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
				(b.Active, b.Interval, b.TargetPath, b.LastBackup, b.Compress) = (active, interval, targetPath, lastBackup, compress);
				DatabaseTests.Ausführen(Lokal, "DELETE FROM backups WHERE filename LIKE @z", ("@z", ziel + "%"));
				Directory.Delete(ziel, true);
			}
		}

		[Fact]
		public void MachineWarningFormShowsANewMachineMessageDecoded()
		{
			bool blocked = Global.ForeGroundBlocked;
			int anzeige = Configuration.Core.Anlagenwarnungen;
			Global.ForeGroundBlocked = false;
			Configuration.Core.Anlagenwarnungen = 0;
			Ausführen("INSERT INTO machine_messages SET name = 'silo1_min', param = '', handled = 0");
			BRANELOR.Kasse.Forms.MachineWarningForm form = null;
			try
			{
				string[] zeile = null;
				bool lesbar = false;
				Assert.Null(ImKassenThread(() =>
				{
					// The main window only lends its status icon to the warning window.
					var fenster = (BRANELOR.Kasse.Forms.NewMainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(BRANELOR.Kasse.Forms.NewMainForm));
					fenster.machineWarningErrorIcon = new ToolStripStatusLabel();
					form = new BRANELOR.Kasse.Forms.MachineWarningForm(fenster);
					for (DateTime ende = DateTime.Now.AddSeconds(20); !form.Visible && DateTime.Now < ende; Thread.Sleep(50))
						Application.DoEvents();
					DataGridView tabelle = (DataGridView)form.Controls.Find("dataGridView1", true).Single();
					zeile = tabelle.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
					// Mono draws a cell's text only when the row is as high as the whole line needs.
					lesbar = tabelle.Rows.Cast<DataGridViewRow>().All(r => r.Height >= tabelle.DefaultCellStyle.Font.Height + 8);
				}));

				Assert.True(form.Visible, "Das Fenster der Maschinenwarnungen bleibt zu.");
				Assert.Contains("Bindemittel-Silo 1 leer!", zeile);
				Assert.True(lesbar, "Die Zeilen sind niedriger als ihre Schrift.");
			}
			finally
			{
				Configuration.Core.Anlagenwarnungen = anzeige;
				Ausführen("DELETE FROM machine_messages WHERE name = 'silo1_min' AND id > 0");
				if (form != null) ImKassenThread(() =>
				{
					((System.Windows.Forms.Timer)typeof(BRANELOR.Kasse.Forms.MachineWarningForm).GetField("errorTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Stop();
					form.Dispose();
				});
				Global.ForeGroundBlocked = blocked;
			}
		}

		[Fact]
		public void UpdateCheckFindsTheNewestReleaseOnTheUpdateServer()
		{
			// The running version where Program.Main writes it, and a newer release on the update server's stand-in.
			string ordner = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix");
			Directory.CreateDirectory(ordner);
			File.WriteAllText(Path.Combine(ordner, "Kasse.version"), Global.Version);
			Version lokal = Version.Parse(Global.Version);
			string neu = new Version(lokal.Major, lokal.Minor, lokal.Build + 1).ToString();
			string release = Path.Combine(System.Environment.GetEnvironmentVariable("RUN_DIR") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "run"), "updates", "v4", "data", neu);
			Directory.CreateDirectory(release);
			try
			{
				Valnezo.Updates.Check();
				Assert.True(Valnezo.Updates.UpdateAvailable);
				Assert.Equal(neu, Valnezo.Updates.NewestVersion.Trim());
				Assert.False(Valnezo.Updates.BetaAvailable);
				// On the beta channel only a newer beta counts.
				using (new KasseSettings())
				{
					Configuration.Core.betaChannel = true;
					Assert.False(Valnezo.Updates.UpdateAvailable);
				}
			}
			finally
			{
				Directory.Delete(release);
			}
		}

		[Fact]
		public void OpenBillsCheckShowsTheNewKioskDeliveryNotes()
		{
			Guid nutzer = Guid.NewGuid(), korb = Guid.NewGuid(), pdf = Guid.NewGuid();
			DateTime lastExport = Configuration.Kiosk.LastExport;
			bool blocked = Global.ForeGroundBlocked;
			DatabaseTests.Ausführen(Lokal, "INSERT INTO users SET guid = @g, nummer = '0000', name = 'Kiosk Hintergrund', pin = '', disabled = 0", ("@g", nutzer.ToByteArray()));
			DatabaseTests.Ausführen(Lokal, "INSERT INTO carts SET guid = @g, number_offset = 9801, crdate = NOW(), user_guid = @u, lieferschein_a4_pdf = @p",
				("@g", korb.ToByteArray()), ("@u", nutzer.ToByteArray()), ("@p", pdf.ToByteArray()));
			try
			{
				Global.ForeGroundBlocked = false;
				Valnezo.Config.BillManagerLock = false;
				Configuration.Kiosk.LastExport = DateTime.Now.AddMinutes(-5);
				string[] gezeigt = null;
				Assert.Null(ImKassenThread(() =>
				{
					// The Kasse's thread, once its main window stands, has the Windows Forms context.
					SynchronizationContext.SetSynchronizationContext(new KassenKontext());
					Valnezo.KioskManager.CheckForOpenBills(false);
					for (DateTime ende = DateTime.Now.AddSeconds(30); (gezeigt == null || Valnezo.Config.BillManagerLock) && DateTime.Now < ende; Thread.Sleep(50))
						Application.DoEvents();
				}, dialog =>
				{
					gezeigt = dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => ((Valnezo.LocalDatabase.Tables.Warenkorb)i.Tag).Id.Value.ToString()).ToArray();
					dialog.Close();
				}));

				Assert.Contains(korb.ToString(), gezeigt);
				Assert.False(Valnezo.Config.BillManagerLock);
			}
			finally
			{
				Configuration.Kiosk.LastExport = lastExport;
				Global.ForeGroundBlocked = blocked;
				DatabaseTests.Ausführen(Lokal, "DELETE FROM carts WHERE guid = @g", ("@g", korb.ToByteArray()));
				DatabaseTests.Ausführen(Lokal, "DELETE FROM users WHERE guid = @g", ("@g", nutzer.ToByteArray()));
			}
		}

		[Fact]
		public void ExportWritesCashBookInvoicesAndCustomersAsCsvAndXlsxIntoTheTargetDir()
		{
			// Scheduled by ExportManager.CheckForShedule only with the licence feature featuresAutomaticExport,
			// which stays off here: the export itself, as the schedule calls it.
			Assert.False(Configuration.License.featuresAutomaticExport);
			string ziel = Path.Combine(Path.GetTempPath(), "BackgroundTests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(ziel);
			Guid kunde = Guid.NewGuid();
			DatabaseTests.Ausführen(Lokal, "INSERT INTO customer SET guid = @g, number_offset = 9801, crdate = NOW()", ("@g", kunde.ToByteArray()));
			try
			{
				var export = new KasseAdministration.ExportManager();
				foreach (var typ in new[] { KasseAdministration.ExportManager.ExportConfigurationType.Kassenbuch, KasseAdministration.ExportManager.ExportConfigurationType.Rechnungen, KasseAdministration.ExportManager.ExportConfigurationType.Kunden })
					foreach (var format in new[] { KasseAdministration.ExportManager.ExportConfigurationFormat.CSV, KasseAdministration.ExportManager.ExportConfigurationFormat.Excel })
						export.RunExport(new KasseAdministration.ExportManager.ExportConfiguration { TargetDir = ziel, Type = typ, Format = format, Timerange = KasseAdministration.ExportManager.ExportConfigurationTimerange.All, LastExport = DateTime.Now.AddDays(-1) });

				string[] dateien = Directory.GetFiles(ziel).Select(d => Path.GetFileName(d).Substring(20)).ToArray();
				foreach (string name in new[] { "Kassenbuch.csv", "Kassenbuch.xlsx", "Rechnungen.csv", "Rechnungen.xlsx", "Kunden.csv", "Kunden.xlsx" })
					Assert.Contains(name, dateien);
				Assert.Contains(kunde.ToString(), File.ReadAllText(Directory.GetFiles(ziel, "* Kunden.csv").Single()));
				using (var mappe = new ClosedXML.Excel.XLWorkbook(Directory.GetFiles(ziel, "* Kunden.xlsx").Single()))
					Assert.Contains(mappe.Worksheet(1).CellsUsed(), z => z.GetString() == kunde.ToString());
			}
			finally
			{
				DatabaseTests.Ausführen(Lokal, "DELETE FROM customer WHERE guid = @g", ("@g", kunde.ToByteArray()));
				Directory.Delete(ziel, true);
			}
		}

		[Fact]
		public void OfficeModeStartsAfterTheSimpleLoginOnTheOfficePage()
		{
			using (new KasseSettings())
			{
				Configuration.Core.officeMode = true;
				KasseSettings.Flush();
				string bin = Path.GetDirectoryName(typeof(BackgroundTests).Assembly.Location);
				AppDomain kasse = AppDomain.CreateDomain("Kasse", null, new AppDomainSetup { ApplicationBase = bin });
				Thread main = new Thread(() => kasse.ExecuteAssembly(Path.Combine(bin, "BRANELOR.Kasse.exe"))) { IsBackground = true };
				main.Start();

				string[] pages = null;
				for (DateTime end = DateTime.Now.AddSeconds(90); pages == null && main.IsAlive && DateTime.Now < end; Thread.Sleep(500))
				{
					kasse.DoCallBack(AnmeldenImBüro);
					kasse.DoCallBack(LeseBüroFenster);
					pages = (string[])kasse.GetData("pages");
				}
				string benutzer = (string)kasse.GetData("benutzer");
				kasse.DoCallBack(SchließeHauptfenster);
				main.Join(TimeSpan.FromSeconds(30));
				KasseSettings.Unload(kasse);

				Assert.Equal(new[] { "OfficeTab" }, pages);
				Assert.Equal("1001", benutzer);
			}
		}

		/// <summary>In the Kasse's domain: logs in as user 1001 (PIN 1234, scripts' seed) at the office login.</summary>
		private static void AnmeldenImBüro()
		{
			Form login = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "AdminAccessSimpleForm" && f.Visible);
			if (login == null) return;
			login.Invoke((Action)(() =>
			{
				login.Controls.Find("textBox1", true).Single().Text = "1001";
				login.Controls.Find("textBox2", true).Single().Text = "1234";
				((Button)login.Controls.Find("button1", true).Single()).PerformClick();
			}));
		}

		private static void LeseBüroFenster()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form == null || !form.Visible) return;
			form.Invoke((Action)(() =>
			{
				TabControl tabs = (TabControl)form.Controls.Find("TabControl", true).Single();
				AppDomain.CurrentDomain.SetData("benutzer", Global.CurrentUser?.Nummer);
				AppDomain.CurrentDomain.SetData("pages", tabs.TabPages.Cast<TabPage>().Select(page => page.Name).ToArray());
			}));
		}

		private static void SchließeHauptfenster()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form != null && form.IsHandleCreated) form.Invoke((Action)form.Close);
		}
	}
}
