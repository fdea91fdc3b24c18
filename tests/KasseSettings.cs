using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using MySqlConnector;

namespace Valnezo.Tests
{
	/// <summary>
	/// What scripts/start-kasse.sh prepares for a start of the Kasse: the rows of seed.sql (terminal 1
	/// of company 1, user 1001, customers 4711/4712, products 101/201 ...) and the settings it writes
	/// for this machine (that terminal, German, no Acrobat installer, no update check, no print
	/// watchdog, the open kiosk delivery notes already listed today), set for a test and put back after it. Every other setting starts from its default,
	/// as on a new machine, whatever earlier starts on this machine left (office mode, card terminal
	/// ...); only the databases and the API that the scripts point at this machine stay. Mono keeps
	/// registry writes in memory for a few seconds; they are flushed to the files here, because the
	/// Kasse's own application domain reads them there.
	/// </summary>
	internal sealed class KasseSettings : IDisposable
	{
		private const string Root = @"Software\Valnezo\Quasimix";
		private static readonly string[] machine = { "localDatabaseString", "remoteDatabaseString", "apiDomain" };
		private readonly Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>> saved =
			new Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>>();

		public KasseSettings()
		{
			string seed = Path.Combine(Path.GetDirectoryName(typeof(KasseSettings).Assembly.Location), "..", "..", "..", "005_Valnezo", "Database", "seed.sql");
			foreach (string statement in File.ReadAllText(seed).Split(new[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				string sql = string.Join("\n", statement.Split('\n').Where(line => !line.StartsWith("--"))).Trim();
				if (sql.Length == 0) continue;
				using (var connection = new MySqlConnection(sql.Contains("`betontankstelle_remote`.") ? Configuration.Core.remoteDatabaseString : Configuration.Core.localDatabaseString))
				{
					connection.Open();
					using (var command = new MySqlCommand(sql, connection)) command.ExecuteNonQuery();
				}
			}
			foreach (string path in Keys())
				using (RegistryKey key = Key(path))
				{
					saved[path] = key.GetValueNames().ToDictionary(name => name, name => Tuple.Create(key.GetValue(name), key.GetValueKind(name)));
					foreach (string name in saved[path].Keys.Where(name => path.Length > 0 || !machine.Contains(name)))
						key.DeleteValue(name, false);
				}
			Configuration.Terminal.companyId = 1;
			Configuration.Terminal.terminalId = 1;
			Configuration.Core.culture = "de-DE";
			Configuration.Core.acrobatInstalled = true;
			Configuration.Core.updateCheck = false;
			Configuration.Core.periodicalUpdateCheck = false;
			Configuration.Print.EnableWatchdog = false;
			// Today's list of open kiosk delivery notes counts as done, so it does not open over a test's steps.
			Configuration.Kiosk.LastExport = DateTime.Now;
			Flush();
		}

		public void Dispose()
		{
			foreach (string path in Keys())
				using (RegistryKey key = Key(path))
				{
					if (!saved.ContainsKey(path)) saved[path] = new Dictionary<string, Tuple<object, RegistryValueKind>>();
					foreach (string name in key.GetValueNames().Where(name => !saved[path].ContainsKey(name)))
						key.DeleteValue(name, false);
					foreach (var value in saved[path])
						key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
				}
			Flush();
		}

		/// <summary>
		/// Unloads the Kasse's application domain once its window is closed: that writes the registry keys it
		/// holds now, so they cannot later overwrite the settings put back by <see cref="Dispose"/>. A sync of
		/// the main window that still runs is waited for first: it writes the terminal's settings at its end,
		/// and a write cut off by the unload leaves that settings file open in this process, so that every
		/// later write of it fails with a sharing violation.
		/// </summary>
		public static void Unload(AppDomain kasse)
		{
			kasse.DoCallBack(AfterSync);
			kasse.DoCallBack(Flush);
			Thread unload = new Thread(() => { try { AppDomain.Unload(kasse); } catch (CannotUnloadAppDomainException) { } });
			unload.Start();
			unload.Join(TimeSpan.FromSeconds(20));
		}

		// In the Kasse's domain.
		private static void AfterSync()
		{
			FieldInfo syncing = typeof(BRANELOR.Kasse.Forms.NewMainForm).GetField("syncing", BindingFlags.NonPublic | BindingFlags.Static);
			for (DateTime end = DateTime.Now.AddSeconds(60); (bool)syncing.GetValue(null) && DateTime.Now < end; ) Thread.Sleep(200);
		}

		public static void Flush()
		{
			foreach (string path in Keys())
				using (RegistryKey key = Key(path)) key.Flush();
		}

		/// <summary>The settings key and all its sections, as paths below it ("", @"\Druck", @"\Druck\Common" ...).</summary>
		private static IEnumerable<string> Keys(string path = "")
		{
			string[] sections;
			using (RegistryKey key = Key(path)) sections = key.GetSubKeyNames();
			return new[] { path }.Concat(sections.SelectMany(section => Keys(path + @"\" + section)));
		}

		private static RegistryKey Key(string path) => Registry.CurrentUser.CreateSubKey(Root + path);
	}
}
