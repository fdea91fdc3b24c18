using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Valnezo.Keygen;
using Xunit;

namespace Valnezo.Tests
{
	/// <summary>
	/// Valnezo.Keygen: Keygen3Form driven through its own handlers, under Xvfb. The keygen keeps its
	/// settings under Software\Valnezo\Quasimix\Keygen; each test starts with no values there and puts
	/// back what was there before.
	/// </summary>
	public class KeygenTests : IDisposable
	{
		private const string KeygenKey = @"Software\Valnezo\Quasimix\Keygen";
		private const string TicketPrefix = "https://shop.example/ticket/";
		private readonly Dictionary<string, Tuple<object, RegistryValueKind>> savedValues = new Dictionary<string, Tuple<object, RegistryValueKind>>();
		private readonly string dir = Path.Combine(Path.GetTempPath(), "keygen-tests-" + Guid.NewGuid().ToString("N"));
		private readonly List<Form> forms = new List<Form>();

		public KeygenTests()
		{
			using (var key = Registry.CurrentUser.CreateSubKey(KeygenKey))
				foreach (var name in key.GetValueNames())
				{
					savedValues[name] = Tuple.Create(key.GetValue(name), key.GetValueKind(name));
					key.DeleteValue(name);
				}
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			forms.ForEach(f => f.Dispose());
			using (var key = Registry.CurrentUser.CreateSubKey(KeygenKey))
			{
				foreach (var name in key.GetValueNames()) key.DeleteValue(name);
				foreach (var value in savedValues) key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
			}
			Directory.Delete(dir, true);
		}

		#region Zugriff auf das Formular
		private Keygen3Form NewForm()
		{
			var form = new Keygen3Form();
			forms.Add(form);
			return form;
		}

		private static T Get<T>(Keygen3Form form, string field)
		{
			return (T)typeof(Keygen3Form).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Call(Keygen3Form form, string method, params object[] args)
		{
			try { typeof(Keygen3Form).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		private static void AddKomponente(Keygen3Form form, string name, string art, SensorFormula sensor, decimal dichte)
		{
			var grid = Get<DataGridView>(form, "componentDataGrid");
			Call(form, "ComponentsAddItem", null, EventArgs.Empty);
			var row = grid.Rows[grid.Rows.Count - 1];
			row.Cells[0].Value = name;
			row.Cells[1].Value = art;
			row.Cells[2].Value = sensor;
			row.Cells[3].Value = dichte.ToString();
			Call(form, "ComponentsCheckFieldValue", grid, new DataGridViewCellEventArgs(3, row.Index));
		}

		private static void AddZutat(Keygen3Form form, string name, decimal menge)
		{
			var grid = Get<DataGridView>(form, "ZutatenDataGrid");
			Call(form, "AddZutat", null, EventArgs.Empty);
			var row = grid.Rows[grid.Rows.Count - 1];
			row.Cells[0].Value = name;
			row.Cells[1].Value = menge.ToString();
			Call(form, "CheckZutatAmount", grid, new DataGridViewCellEventArgs(1, row.Index));
		}

		/// <summary>
		/// Cement on two silos, gravel on bunkers 1 and 3, water; a recipe of 300 kg cement,
		/// 1800 kg gravel and 150 kg water.
		/// </summary>
		private static void Anlage(Keygen3Form form)
		{
			AddKomponente(form, "CEM I", "Bindemittel", new SensorFormula(0.5M, 1.2M), 3100);
			AddKomponente(form, "Kies", "Zuschlagstoff", new SensorFormula(0.25M, 2M), 2650);
			AddKomponente(form, "Wasser", "Wasser", new SensorFormula(), 1000);
			Get<NumericUpDown>(form, "numSiloCount").Value = 2;
			Get<NumericUpDown>(form, "numBunkerCount").Value = 3;
			foreach (var c in new[] { "cmbSilo1", "cmbSilo2" }) Get<ComboBox>(form, c).SelectedItem = "CEM I";
			foreach (var c in new[] { "cmbBunker1", "cmbBunker3" }) Get<ComboBox>(form, c).SelectedItem = "Kies";
			AddZutat(form, "CEM I", 300);
			AddZutat(form, "Kies", 1800);
			AddZutat(form, "Wasser", 150);
		}

		/// <summary>
		/// Answers the file dialog the action opens with the given path, as a user typing it and pressing
		/// Open/Save. Only windows the action opens on this thread count. Any other window it opens (a warning)
		/// fails the test, and a dialog still open after 20 s is cancelled: no test waits on a window nobody closes.
		/// </summary>
		private static void WithFileDialog(string path, Action action)
		{
			// Mono's dialog opens in the folder last used, and a typed path is refused while that folder is missing
			typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
				.Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(path) });
			var before = OwnForms();
			var end = DateTime.Now.AddSeconds(20);
			string error = null;
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					var opened = OwnForms().Except(before).ToList();
					var dialog = opened.FirstOrDefault(f => f.GetType().DeclaringType == typeof(System.Windows.Forms.CommonDialog));
					foreach (var other in opened.Where(f => f != dialog))
					{
						error = error ?? "window '" + other.Text + "' over the file dialog";
						other.BeginInvoke((Action)other.Close);
					}
					if (dialog == null || opened.Count > 1) return;
					if (error != null || DateTime.Now > end)
					{
						error = error ?? "file dialog not closed";
						dialog.BeginInvoke((Action)((Button)dialog.CancelButton).PerformClick);
						return;
					}
					AllControls(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
					dialog.BeginInvoke((Action)((Button)dialog.AcceptButton).PerformClick);
				};
				timer.Start();
				action();
			}
			Assert.Null(error);
		}

		/// <summary>
		/// This thread's visible windows; Application.OpenForms also holds other tests' windows, whose
		/// threads may change it while it is read.
		/// </summary>
		private static List<Form> OwnForms()
		{
			while (true)
			{
				try { return Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToList(); }
				catch (InvalidOperationException) { }
			}
		}

		private static IEnumerable<Control> AllControls(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
		}

		private byte[] ImportKey(Keygen3Form form, byte[] key)
		{
			var path = Path.Combine(dir, "key" + key.Length + ".bin");
			File.WriteAllBytes(path, key);
			WithFileDialog(path, () => Call(form, "ImportKeyfile", null, EventArgs.Empty));
			return key;
		}

		/// <summary>
		/// Reads the QR code on the form as the machine would: the URL's Base64 bytes XORed with the
		/// key, then every byte after the first rotated back by the first byte's low three bits.
		/// </summary>
		private static byte[] ReadTicket(Image image, byte[] key)
		{
			var text = new ZXing.BarcodeReader { Options = { PureBarcode = true, TryHarder = true } }.Decode((Bitmap)image).Text;
			Assert.StartsWith(TicketPrefix, text);
			Assert.EndsWith("?debug", text);
			var code = Convert.FromBase64String(text.Substring(TicketPrefix.Length, text.Length - TicketPrefix.Length - "?debug".Length));
			for (int i = 0; i < code.Length && key.Length > 0; i++) code[i] ^= key[i % key.Length];
			for (int i = 1; i < code.Length; i++) code[i] = code[i].ROR((byte)(code[0] & 7));
			Assert.Equal(0, code.Aggregate((a, b) => (byte)(a ^ b)));   // the last byte is the checksum over all before it
			return code;
		}

		private class TicketReader
		{
			private readonly byte[] code;
			private readonly bool bigEndian;
			public int Pos = 1;
			public TicketReader(byte[] code, bool bigEndian) { this.code = code; this.bigEndian = bigEndian; }
			public uint Byte() { return code[Pos++]; }
			public uint Number(int size)
			{
				var bytes = code.Skip(Pos).Take(size).ToArray();
				Pos += size;
				if (bigEndian == BitConverter.IsLittleEndian) Array.Reverse(bytes);
				return size == 2 ? BitConverter.ToUInt16(bytes, 0) : BitConverter.ToUInt32(bytes, 0);
			}
			/// <summary>
			/// Anzahl, dann je Ausgang: Menge * 10 * Portionsgröße, Band, Sensor-Offset und -Steigung * 1000, Name
			/// </summary>
			public List<string> Zutaten()
			{
				return Enumerable.Range(0, (int)Byte()).Select(i => string.Join(" ", Number(2), Byte(), Number(2), Number(2), Text())).ToList();
			}
			public string Text()
			{
				int length = (int)Byte();
				var text = Encoding.GetEncoding("ISO-8859-2").GetString(code, Pos, length - 1);
				Pos += length - 1;
				Assert.Equal(0u, Byte());
				return text;
			}
		}
		#endregion

		[Fact]
		public void KomponentenAnlageUndRezeptUeberstehenNeustart()
		{
			var form = NewForm();
			Get<NumericUpDown>(form, "numWasserZement").Value = 0.45M;
			Get<ComboBox>(form, "cmbSieblinie").SelectedIndex = 5;
			Anlage(form);
			Get<NumericUpDown>(form, "numHeaderStandortNummer").Value = 4711;
			Get<TextBox>(form, "txtRezeptname").Text = "C25/30";
			form.Dispose();

			var again = NewForm();
			var komponenten = Get<DataGridView>(again, "componentDataGrid").Rows.Cast<DataGridViewRow>().ToList();
			Assert.Equal(new[] { "CEM I/Bindemittel", "Kies/Zuschlagstoff", "Wasser/Wasser" }, komponenten.Select(r => r.Cells[0].Value + "/" + r.Cells[1].Value));
			var sensor = (SensorFormula)komponenten[0].Cells[2].Value;
			Assert.Equal(new[] { 0.5M, 1.2M, 2650M }, new[] { sensor.Offset, sensor.Steigung, decimal.Parse(komponenten[1].Cells[3].Value.ToString()) });
			Assert.Equal(2M, Get<NumericUpDown>(again, "numSiloCount").Value);
			Assert.Equal(new object[] { "CEM I", "CEM I", "Kies", "- leer -", "Kies" },
				new[] { "cmbSilo1", "cmbSilo2", "cmbBunker1", "cmbBunker2", "cmbBunker3" }.Select(c => Get<ComboBox>(again, c).SelectedItem));
			var zutaten = Get<DataGridView>(again, "ZutatenDataGrid").Rows.Cast<DataGridViewRow>();
			Assert.Equal(new[] { "CEM I", "Kies", "Wasser" }, zutaten.Select(r => r.Cells[0].Value.ToString()));
			Assert.Equal(new[] { 300M, 1800M, 150M }, zutaten.Select(r => decimal.Parse(r.Cells[1].Value.ToString())));
			Assert.Equal(new[] { 0.45M, 5, 4711M }, new[] { Get<NumericUpDown>(again, "numWasserZement").Value, Get<ComboBox>(again, "cmbSieblinie").SelectedIndex, Get<NumericUpDown>(again, "numHeaderStandortNummer").Value });
			Assert.Equal("C25/30", Get<TextBox>(again, "txtRezeptname").Text);
		}

		[Fact]
		public void ZweiKomponentenGleichenNamensHindernDenNeustartNicht()
		{
			var form = NewForm();
			Call(form, "ComponentsAddItem", null, EventArgs.Empty);
			Call(form, "ComponentsAddItem", null, EventArgs.Empty);   // zweimal "Neue Komponente", beide ohne Namen
			form.Dispose();

			var again = NewForm();
			Assert.Equal(2, Get<DataGridView>(again, "componentDataGrid").Rows.Count);
			Get<NumericUpDown>(again, "numWasserZement").Value = 0.6M;        // ChangeWaterCementValue
		}

		[Fact]
		public void RezeptwerteBerechnenVerteiltJedeZutatAufIhreAusgaenge()
		{
			var form = NewForm();
			Anlage(form);
			form.RezeptwerteBerechnen();

			var message = Get<TextBox>(form, "lblMessage").Text;
			foreach (var teil in new[] { Tuple.Create(150M, 11), Tuple.Create(150M, 12), Tuple.Create(900M, 1), Tuple.Create(900M, 3), Tuple.Create(150M, 20) })
			{
				Assert.Contains(string.Format("\t{0:N1}kg von Silo/Band/Pumpe {1}", teil.Item1, teil.Item2), message);
			}
			Assert.Equal(0.5M.ToString("N2"), Get<Label>(form, "lblWasserZementWertIstValue").Text);
		}

		[Fact]
		public void ZusatzmittelGehenNachArtAufDiePumpenUndOhneAusgangInsHinweisfeld()
		{
			var form = NewForm();
			AddKomponente(form, "BV", "Additiv", new SensorFormula(), 1000);
			AddKomponente(form, "FM", "Additiv (separat)", new SensorFormula(), 1000);
			AddKomponente(form, "Sand", "Zuschlagstoff", new SensorFormula(), 2600);
			Get<NumericUpDown>(form, "numAdditivCount").Value = 2;
			Get<ComboBox>(form, "cmbAdditiv1").SelectedItem = "BV";
			Get<ComboBox>(form, "cmbAdditiv2").SelectedItem = "FM";
			AddZutat(form, "BV", 2);
			AddZutat(form, "FM", 3);
			AddZutat(form, "Sand", 1000);

			var message = Get<TextBox>(form, "lblMessage").Text;
			Assert.Contains(string.Format("\t{0:N1}kg von Silo/Band/Pumpe 21", 2M), message);
			Assert.Contains(string.Format("\t{0:N1}kg von Silo/Band/Pumpe 32", 3M), message);
			Assert.Contains("Komponente 'Sand' in Rezeptur, aber keinem Bunker/Silo/Additivpumpe zugewiesen", message);
		}

		[Fact]
		public void ChangeWaterCementValueSkaliertDieBindemittel()
		{
			var form = NewForm();
			AddKomponente(form, "CEM I", "Bindemittel", new SensorFormula(), 3100);
			AddKomponente(form, "Flugasche", "Bindemittel", new SensorFormula(), 2300);
			AddKomponente(form, "Wasser", "Wasser", new SensorFormula(), 1000);
			AddZutat(form, "CEM I", 200);
			AddZutat(form, "Flugasche", 100);
			AddZutat(form, "Wasser", 150);

			// 150 kg Wasser bei w/z 0,6 brauchen 250 kg Bindemittel, im alten Verhältnis 2:1 verteilt
			Get<NumericUpDown>(form, "numWasserZement").Value = 0.6M;

			var grid = Get<DataGridView>(form, "ZutatenDataGrid");
			Assert.Equal(new[] { 166.7M, 83.3M, 150M }, grid.Rows.Cast<DataGridViewRow>().Select(r => decimal.Parse(r.Cells[1].Value.ToString())));
		}

		[Fact]
		public void KonsistenzklasseSieblinieUndWasseranspruchGebenDasSollWasser()
		{
			var form = NewForm();
			AddKomponente(form, "Wasser", "Wasser", new SensorFormula(), 1000);
			AddZutat(form, "Wasser", 150);

			Get<ComboBox>(form, "cmbSieblinie").SelectedItem = "B 32";
			Get<ComboBox>(form, "cmbKonsistenzklasse").SelectedItem = "F3";
			Get<ComboBox>(form, "cmbWasseranspruch").SelectedItem = "klein";

			var soll = Get<Label>(form, "lblWassergehaltValue");
			Assert.Equal(string.Format("{0:N0} +/- {1:N0}", 185, 10), soll.Text);
			Assert.Equal(Color.Red, soll.ForeColor);

			var grid = Get<DataGridView>(form, "ZutatenDataGrid");
			grid.Rows[0].Cells[1].Value = "190";
			Call(form, "CheckZutatAmount", grid, new DataGridViewCellEventArgs(1, 0));
			Assert.Equal(Color.DarkGreen, soll.ForeColor);
		}

		[Fact]
		public void ImportKeyfileZeigtDieLaengeUndDerQrCodeNutztDenSchluessel()
		{
			var form = NewForm();
			Anlage(form);
			var key = ImportKey(form, Enumerable.Range(0, 37).Select(i => (byte)(i * 7 + 3)).ToArray());

			Assert.Equal("37 Bytes", Get<Label>(form, "lblKeyLength").Text);
			Assert.Equal(key, Keygen.Configuration.Configuration.KeyFile);
			var ticket = ReadTicket(Get<PictureBox>(form, "picQrCode").Image, key);

			var other = ImportKey(form, new byte[] { 0x5a, 0xa5, 0x0f });
			Assert.Equal("3 Bytes", Get<Label>(form, "lblKeyLength").Text);
			var again = ReadTicket(Get<PictureBox>(form, "picQrCode").Image, other);
			Assert.Equal(ticket.Skip(1).Take(ticket.Length - 2), again.Skip(1).Take(again.Length - 2));   // ohne Inc-Byte und Prüfsumme
		}

		[Fact]
		public void QrCodeEnthaeltKopfZutatenUndPruefsumme()
		{
			var form = NewForm();
			Anlage(form);
			Get<NumericUpDown>(form, "numHeaderStandortNummer").Value = 4711;
			Get<NumericUpDown>(form, "numHeaderQuittungsnummer").Value = 815;
			Get<DateTimePicker>(form, "calHeaderDatum").Value = new DateTime(2024, 3, 5);
			Get<NumericUpDown>(form, "numHeaderPortionCount").Value = 2;
			Get<TextBox>(form, "txtHeaderLieferscheinNummer").Text = "L-1";
			Get<TextBox>(form, "txtHeaderKundennummer").Text = "K-9";
			Get<TextBox>(form, "txtRezeptname").Text = "Estrich";
			Get<NumericUpDown>(form, "numMischzeit").Value = 90;
			var key = ImportKey(form, new byte[] { 0x13, 0x37, 0xc0, 0xde, 0x42 });

			var ticket = ReadTicket(Get<PictureBox>(form, "picQrCode").Image, key);
			Assert.Equal((BitConverter.IsLittleEndian ? 0 : 0x40) | 0x10, ticket[0] & 0xf8);   // kein Unix-Zeitstempel, Endianess des Rechners, Flag 2^4
			var r = new TicketReader(ticket, !BitConverter.IsLittleEndian);
			Assert.Equal(new uint[] { 4711, 2024, 3, 5, 815, 2 }, new[] { r.Number(2), r.Number(2), r.Byte(), r.Byte(), r.Number(4), r.Byte() });
			Assert.Equal(new[] { "750 11 500 1200 CEM I", "750 12 500 1200 CEM I", "4500 1 250 2000 Kies", "4500 3 250 2000 Kies", "750 20 0 0 Wasser" }, r.Zutaten());
			// Mischzeit, Flags, Gültigkeit aus (0x01), Schüttgutsollmenge 2 * 0,5 * 100, Feld Nr. 2
			Assert.Equal(new uint[] { 90, 0, 0x01, 100, 2 }, new[] { r.Number(2), r.Byte(), r.Byte(), r.Number(2), r.Byte() });
			Assert.Equal(new[] { "L-1", "K-9", "Estrich" }, new[] { r.Text(), r.Text(), r.Text() });
			Assert.Equal(new uint[] { 0, ticket.Last() }, new[] { r.Byte(), r.Byte() });   // eine Null, dann die Prüfsumme
			Assert.Equal(ticket.Length, r.Pos);
		}

		[Fact]
		public void QrCodeMitEndianessUmkehrUndUnixZeitstempel()
		{
			var form = NewForm();
			Anlage(form);
			Get<NumericUpDown>(form, "numHeaderStandortNummer").Value = 4711;
			Get<NumericUpDown>(form, "numHeaderQuittungsnummer").Value = 815;
			Get<DateTimePicker>(form, "calHeaderDatum").Value = new DateTime(2024, 3, 5, 12, 0, 0);
			Get<CheckBox>(form, "chkHeaderValidTime").Checked = true;
			Get<CheckBox>(form, "chkHeaderUnixTimestamp").Checked = true;
			Get<CheckBox>(form, "chkEndianess").Checked = true;   // zuletzt: nur dieses Häkchen meldet auch ein Setzen ohne Klick

			var ticket = ReadTicket(Get<PictureBox>(form, "picQrCode").Image, new byte[0]);
			Assert.Equal(0x80 | (BitConverter.IsLittleEndian ? 0x40 : 0) | 0x10, ticket[0] & 0xf8);
			var r = new TicketReader(ticket, BitConverter.IsLittleEndian);
			Assert.Equal(new uint[] { 4711, 1709640000, 815, 1 }, new[] { r.Number(2), r.Number(4), r.Number(4), r.Byte() });
			Assert.Equal("4500 1 250 2000 Kies", r.Zutaten()[2]);
			// Mischzeit, Flags, Gültigkeit an (0x02), Schüttgutsollmenge, Gültigkeit 48 h, Feld Nr. 2
			Assert.Equal(new uint[] { 120, 0, 0x02, 50, 48, 2 }, new[] { r.Number(2), r.Byte(), r.Byte(), r.Number(2), r.Number(2), r.Byte() });
		}

		[Fact]
		public void ExportQrCodeSchreibtEinPng()
		{
			var form = NewForm();
			Anlage(form);
			var path = Path.Combine(dir, "ticket.png");

			WithFileDialog(path, () => Call(form, "ExportQrCode", null, EventArgs.Empty));

			using (var png = new Bitmap(path))
			{
				Assert.Equal(Get<PictureBox>(form, "picQrCode").Image.Size, png.Size);
				ReadTicket(png, new byte[0]);
			}
		}
	}
}
