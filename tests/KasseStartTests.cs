using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Valnezo.Tests
{
	/// <summary>Runs apart from the other tests: Mono's Windows Forms takes one message loop at a time.</summary>
	[CollectionDefinition("Kasse", DisableParallelization = true)]
	public class KasseCollection
	{
	}

	/// <summary>
	/// BRANELOR.Kasse: the start of the register (Program.Main of BRANELOR.Kasse.exe, in an application
	/// domain of its own, as its entry assembly) against the databases of scripts/db.sh, under Xvfb.
	/// </summary>
	[Collection("Kasse")]
	public class KasseStartTests : IDisposable
	{
		private readonly KasseSettings settings = new KasseSettings();

		public void Dispose() => settings.Dispose();

		[Fact]
		public void MainWindowOpensOnTheLoginScreen()
		{
			string bin = Path.GetDirectoryName(typeof(KasseStartTests).Assembly.Location);
			AppDomain kasse = AppDomain.CreateDomain("Kasse", null, new AppDomainSetup { ApplicationBase = bin });
			Thread main = new Thread(() => kasse.ExecuteAssembly(Path.Combine(bin, "BRANELOR.Kasse.exe"))) { IsBackground = true };
			main.Start();

			string[] pages = null;
			for (DateTime end = DateTime.Now.AddSeconds(60); pages == null && main.IsAlive && DateTime.Now < end; Thread.Sleep(500))
			{
				kasse.DoCallBack(ReadMainWindow);
				pages = (string[])kasse.GetData("pages");
			}
			string[] fields = (string[])kasse.GetData("fields");
			kasse.DoCallBack(CloseMainWindow);
			main.Join(TimeSpan.FromSeconds(30));
			KasseSettings.Unload(kasse);

			Assert.Equal(new[] { "AnmeldungTab" }, pages);
			Assert.Equal(new[] { "Benutzernummer", "PIN" }, fields);
		}

		/// <summary>In the Kasse's domain: the pages of its main window once it is shown, and the login fields.</summary>
		private static void ReadMainWindow()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form == null || !form.Visible) return;
			form.Invoke((Action)(() =>
			{
				TabControl tabs = (TabControl)form.Controls.Find("TabControl", true).Single();
				AppDomain.CurrentDomain.SetData("fields", new[] { "AnmeldungNutzerFeld", "AnmeldungPinFeld" }.Select(name => form.Controls.Find(name, true).Single().Text).ToArray());
				AppDomain.CurrentDomain.SetData("pages", tabs.TabPages.Cast<TabPage>().Select(page => page.Name).ToArray());
			}));
		}

		private static void CloseMainWindow()
		{
			Form form = BRANELOR.Kasse.Program.MainForm;
			if (form != null && form.IsHandleCreated) form.Invoke((Action)form.Close);
		}
	}
}
