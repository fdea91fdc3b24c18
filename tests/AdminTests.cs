using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using KasseAdministration;
using CommonDialog = System.Windows.Forms.CommonDialog;
using s2industries.ZUGFeRD;
using Valnezo.LocalDatabase.Tables;
using Xunit;
using Configuration = Valnezo.Configuration;

namespace Valnezo.Tests
{
    /// <summary>
    /// The administration (KasseAdministration): each job driven through its own forms under Xvfb,
    /// inside an AdminForm opened for an administrator of this test. The forms share
    /// Program.MainForm, the settings and whole tables (holidays, plant configuration, backups),
    /// so these tests run alone, with the other whole-database tests.
    /// </summary>
    [Collection("Datenbank")]
    public class AdminTests : IDisposable
    {
        private static readonly ResourceManager Texte = new ResourceManager("KasseAdministration._strings", typeof(AdminForm).Assembly);
        private readonly string marke = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string dir;
        private readonly Benutzergruppe gruppe;
        private readonly Benutzer admin;
        private readonly AdminForm adminForm;
        private readonly List<string> unerwartet = new List<string>();
        private readonly Timer wächter = new Timer { Interval = 250 };
        private readonly Dictionary<Form, Stopwatch> offen = new Dictionary<Form, Stopwatch>();
        private readonly List<Action> aufräumen = new List<Action>();

        public AdminTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "admintests-" + marke);
            // reg.exe (the settings backup) is looked up in the working folder and on the PATH; its
            // stand-in lies beside the program, as the start script runs it.
            string arbeitsordner = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(AdminForm).Assembly.Location));
            aufräumen.Add(() => Directory.SetCurrentDirectory(arbeitsordner));
            Directory.CreateDirectory(dir);
            // The group of this test's administrator holds every right.
            gruppe = Benutzergruppe.Create("Admins-" + marke);
            foreach (var recht in Rechte) recht.SetValue(gruppe, true);
            gruppe.Save();
            admin = NeuerBenutzer("Admin " + marke, "4711", gruppe);
            adminForm = new AdminForm(admin);
            adminForm.Show();
            Pump();
            // A message box nobody waits for is written down and answered with its last button
            // (No/Cancel), so a test fails instead of hanging.
            wächter.Tick += (o, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    if (!offen.ContainsKey(box)) offen[box] = Stopwatch.StartNew();
                    else if (offen[box].ElapsedMilliseconds > 5000)
                    {
                        unerwartet.Add(Nachricht(box));
                        box.Controls.OfType<Button>().Last().PerformClick();
                    }
                }
            };
            wächter.Start();
        }

        public void Dispose()
        {
            wächter.Stop();
            wächter.Dispose();
            if (!adminForm.IsDisposed) adminForm.Close();
            Pump();
            foreach (var schritt in aufräumen.AsEnumerable().Reverse())
            {
                try { schritt(); } catch { }
            }
            try { admin.Delete(); } catch { }
            try { gruppe.Delete(); } catch { }
            try { Directory.Delete(dir, true); } catch { }
        }

        #region Helfer
        private static IEnumerable<PropertyInfo> Rechte => typeof(Benutzergruppe).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.PropertyType == typeof(bool) && p.CanWrite && p.GetSetMethod() != null);

        private static string Text(string key) => Texte.GetString(key);

        private static void Pump(int ms = 300)
        {
            var sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (sw.ElapsedMilliseconds < ms);
        }

        private static T Feld<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Klick(object form, string button)
        {
            Feld<Button>(form, button).PerformClick();
            Pump();
        }

        /// <summary>Keys typed into a field, one KeyPress each, as the keyboard would.</summary>
        private static void Tippen(object form, string feld, string tasten)
        {
            var control = Feld<Control>(form, feld);
            var onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in tasten) onKeyPress.Invoke(control, new object[] { new KeyPressEventArgs(c) });
        }

        /// <summary>A click on a grid's button cell, as the mouse would.</summary>
        private static void Zelle(object form, string grid, int row, int column)
        {
            var dgv = Feld<DataGridView>(form, grid);
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(column, row) });
            Pump();
        }

        private static int Zeile(object form, string grid, Func<object, bool> tag)
        {
            var rows = Feld<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().ToList();
            return rows.FindIndex(r => r.Tag != null && tag(r.Tag));
        }

        private static string Nachricht(Form box) => box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);

        /// <summary>
        /// Runs the action and answers the message boxes it shows with the given buttons, in
        /// turn; returns their texts.
        /// </summary>
        private List<string> Antworten(Action action, params string[] knöpfe)
        {
            var gesehen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (o, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.InvokeRequired && f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null || gesehen.Count >= knöpfe.Length) return;
                gesehen.Add(Nachricht(box));
                offen.Remove(box);
                box.Controls.OfType<Button>().First(b => b.Text == knöpfe[gesehen.Count - 1]).PerformClick();
            };
            timer.Start();
            try
            {
                action();
                Pump();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return gesehen;
        }

        /// <summary>Runs the action and lets the handler fill and close the modal form it opens.</summary>
        private static void Dialog<T>(Action action, Action<T> handler) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (o, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.InvokeRequired && f.Visible && f.Modal);
                if (dialog == null) return;
                timer.Stop();
                handler(dialog);
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>
        /// Answers the file dialog the action opens with the given path: first it goes to an existing
        /// folder (Mono's dialog may start on the desktop, which this machine lacks, and refuses to
        /// save while there), then the file's full path is typed and accepted. Clicks are posted so that a
        /// warning box the dialog shows can be acknowledged by the next tick.
        /// </summary>
        private void Datei(string path, Action action)
        {
            int schritt = 0;
            var timer = new Timer { Interval = 150 };
            timer.Tick += (o, e) =>
            {
                var eigene = Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToList();
                var warnung = eigene.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (warnung != null)
                {
                    offen.Remove(warnung);
                    warnung.BeginInvoke((Action)(() => warnung.Controls.OfType<Button>().First().PerformClick()));
                    return;
                }
                foreach (var dialog in eigene.Where(f => f.GetType().DeclaringType != null && typeof(CommonDialog).IsAssignableFrom(f.GetType().DeclaringType) && f.Enabled))
                {
                    var fileName = AlleControls(dialog).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (fileName == null) continue;
                    if (schritt++ == 0)
                    {
                        // Into the temp folder, as a click in the dialog's folder list would; the
                        // dialog keeps it as its next start folder, which stays there after the test.
                        var owner = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        var view = typeof(FileDialog).GetField("mwfFileView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
                        view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetTempPath() });
                        continue;
                    }
                    fileName.Text = path;
                    var accept = (Button)dialog.AcceptButton;
                    dialog.BeginInvoke((Action)(() => accept.PerformClick()));
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        private static IEnumerable<Control> AlleControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var child in AlleControls(c)) yield return child;
            }
        }

        private T Menü<T>(string eintrag) where T : Form
        {
            var item = Feld<ToolStripMenuItem>(adminForm, eintrag);
            Assert.True(item.Enabled, eintrag);
            item.PerformClick();
            Pump();
            return adminForm.MdiChildren.OfType<T>().Single();
        }

        private T Kind<T>() where T : Form => adminForm.MdiChildren.OfType<T>().Last();

        private Benutzer NeuerBenutzer(string name, string pin, Benutzergruppe g)
        {
            var rnd = new Random();
            string nummer;
            do { nummer = rnd.Next(1000, 10000).ToString(); } while (Benutzer.NachNummer(nummer) != null);
            Assert.True(Benutzer.Create(nummer, pin, name, g.Id.Value, false));
            return Benutzer.NachNummer(nummer);
        }

        private const string Einstellungen = @"Software\Valnezo\Quasimix";

        /// <summary>
        /// Mono keeps registry changes in memory and writes them a few seconds later; this writes
        /// the settings now, as that time would.
        /// </summary>
        private static void Festschreiben(Microsoft.Win32.RegistryKey key = null)
        {
            using (var k = key ?? Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Einstellungen))
            {
                k.Flush();
                foreach (var name in k.GetSubKeyNames())
                    Festschreiben(k.OpenSubKey(name));
            }
        }

        /// <summary>The settings as the registry store holds them, exported by a process of its own.</summary>
        private string Registrierung()
        {
            string datei = Path.Combine(dir, "jetzt.reg");
            using (var p = Process.Start(new ProcessStartInfo("reg.exe", "EXPORT \"HKEY_CURRENT_USER\\" + Einstellungen + "\" \"" + datei + "\" /y") { UseShellExecute = false }))
                p.WaitForExit();
            return File.ReadAllText(datei);
        }

        private static string Lokal => Configuration.Core.localDatabaseString;
        private static string Entfernt => Configuration.Core.remoteDatabaseString;

        private static object Wert(string connectionString, string sql, params (string, object)[] werte) => DatabaseTests.Wert(connectionString, sql, werte);

        /// <summary>This terminal's row in the remote database, made for the test when missing.</summary>
        private void TerminalZeile()
        {
            int id = Configuration.Terminal.terminalId;
            if (Convert.ToInt64(Wert(Entfernt, "SELECT COUNT(*) FROM terminal WHERE id = @id", ("@id", id))) == 0)
            {
                Wert(Entfernt, "INSERT INTO terminal SET id = @id", ("@id", id));
                aufräumen.Add(() => Wert(Entfernt, "DELETE FROM terminal WHERE id = @id", ("@id", id)));
            }
            bool drucker = Configuration.Sync.syncDrucker, texte = Configuration.Sync.syncTexts;
            Configuration.Sync.syncDrucker = Configuration.Sync.syncTexts = true;
            aufräumen.Add(() => { Configuration.Sync.syncDrucker = drucker; Configuration.Sync.syncTexts = texte; });
        }
        #endregion

        /// <summary>
        /// The Kasse's admin entry (NewMainForm.OpenAdminForm): the keypad login, then the
        /// administration for the user it returns.
        /// </summary>
        private Benutzer Anmelden(string nummer, string pin)
        {
            using (var f = new AdminAccessForm())
            {
                var ergebnis = DialogResult.None;
                Dialog<AdminAccessForm>(() => ergebnis = f.ShowDialog(), d =>
                {
                    foreach (char c in nummer + pin) Feld<Button>(d, "AnmeldungButton" + c).PerformClick();
                });
                return ergebnis == DialogResult.OK ? f.Benutzer : null;
            }
        }

        [Fact]
        public void AdminLoginVerweigertFalschePinUndNichtAdmins()
        {
            var kasse = Benutzergruppe.Create("Kasse-" + marke);
            aufräumen.Add(() => kasse.Delete());
            kasse.FrontendKasse = true;
            kasse.Save();
            var kassierer = NeuerBenutzer("Kassierer " + marke, "2222", kasse);
            aufräumen.Add(() => kassierer.Delete());

            Assert.Null(Anmelden(admin.Nummer, "0000"));

            // A cashier logs in, but the administration refuses him and closes.
            var benutzer = Anmelden(kassierer.Nummer, "2222");
            Assert.Equal(kassierer.Id, benutzer.Id);
            AdminForm verweigert = null;
            var texte = Antworten(() => { verweigert = new AdminForm(benutzer); verweigert.Show(); Pump(); }, "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Warning") + ": Dieser Benutzer hat keinen Zugang zum Adminbereich." }, texte);
            Assert.True(verweigert.IsDisposed);

            benutzer = Anmelden(admin.Nummer, "4711");
            var verwaltung = new AdminForm(benutzer);
            verwaltung.Show();
            Pump();
            Assert.False(verwaltung.IsDisposed);
            Assert.Same(verwaltung, KasseAdministration.Program.MainForm);
            Assert.Equal(gruppe.Id, KasseAdministration.Program.CurrentUserGroup.Id);
            Assert.True(verwaltung.IsMdiContainer && Feld<ToolStripMenuItem>(verwaltung, "mnuBenutzer").Enabled);
            verwaltung.Close();
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void AnlagenkonfigurationSpeichertSilosKammernUndPumpen()
        {
            var alt = Anlagenkonfiguration.Values;
            aufräumen.Add(() => Anlagenkonfiguration.Values = alt);
            Assert.True(Komponente.Create("Zement-" + marke, 3100, 0, 0, 0, default(Komponente.PreisType), Komponente.KomponenteArt.Bindemittel));
            Assert.True(Komponente.Create("Kies-" + marke, 2650, 0, 0, 0, default(Komponente.PreisType), Komponente.KomponenteArt.Zuschlagstoff));
            Assert.True(Komponente.Create("BV-" + marke, 1000, 0, 0, 0, default(Komponente.PreisType), Komponente.KomponenteArt.Additiv));
            var komponenten = Komponente.All(true).Values.Where(k => k.Name.EndsWith(marke)).ToList();
            aufräumen.Add(() => { foreach (var k in komponenten) Wert(Lokal, "DELETE FROM components WHERE name = @n", ("@n", k.Name)); });

            // Only support may change the counts: a wrong support password leaves them locked.
            var texte = Antworten(() => Dialog<Form>(() => Feld<ToolStripMenuItem>(adminForm, "mnuSupportFunctions").PerformClick(), d =>
            {
                d.Controls["txtPassword"].Text = "falsch";
                ((Button)d.AcceptButton).PerformClick();
            }), "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Warning") + ": " + Text("AdminForm.EnableSupportFunctions.Failure") }, texte);
            var form = Menü<AnlagenKonfigurationForm>("mnuAnlagenKonfiguration");
            Assert.False(Feld<ComboBox>(form, "cmbSiloCount").Enabled);
            form.Close();
            Pump();
            adminForm.SupportFunctionsEnabled = true;
            form = Menü<AnlagenKonfigurationForm>("mnuAnlagenKonfiguration");
            Feld<ComboBox>(form, "cmbSiloCount").SelectedIndex = 1;
            Feld<ComboBox>(form, "cmbBunkerCount").SelectedIndex = 2;
            Feld<ComboBox>(form, "cmbAdditivCount").SelectedIndex = 1;
            Assert.True(Feld<ComboBox>(form, "cmbSilo2").Visible);
            Assert.False(Feld<ComboBox>(form, "cmbBunker4").Visible);
            foreach (var (combo, name) in new[] { ("cmbSilo2", "Zement-"), ("cmbBunker3", "Kies-"), ("cmbAdditiv1", "BV-") })
            {
                var cmb = Feld<ComboBox>(form, combo);
                cmb.SelectedItem = cmb.Items.Cast<object>().Single(i => i.ToString() == name + marke);
            }
            Klick(form, "btnSave");

            var neu = Anlagenkonfiguration.Values;
            Assert.Equal(2u, neu["silo"].Count);
            Assert.Equal(3u, neu["bunker"].Count);
            Assert.Equal(1u, neu["additiv"].Count);
            Assert.Equal("Zement-" + marke, neu["silo"].Item2.Name);
            Assert.Equal("Kies-" + marke, neu["bunker"].Item3.Name);
            Assert.Equal("BV-" + marke, neu["additiv"].Item1.Name);
            Assert.Equal(3L, Convert.ToInt64(Wert(Lokal, "SELECT COUNT(*) FROM system_configuration WHERE name IN ('silo','bunker','additiv')")));

            // Closing the plant form forgets only the plant form.
            var gebühren = Menü<GebührenForm>("mnuGebühren");
            form.Close();
            Pump();
            Assert.Null(adminForm.CurrentAnlagenKonfigurationForm);
            Assert.Same(gebühren, adminForm.CurrentGebührenForm);
        }

        [Fact]
        public void BenutzerAnlegenMitPinZweimalÄndernUndSperren()
        {
            var liste = Menü<BenutzerForm>("mnuBenutzer");
            Klick(liste, "btnCreate");
            var neu = Kind<BenutzerDetailForm>();
            string nummer;
            do { nummer = new Random().Next(1000, 10000).ToString(); } while (Benutzer.NachNummer(nummer) != null);
            Tippen(neu, "txtNummer", nummer);
            Feld<TextBox>(neu, "txtName").Text = "Kassierer " + marke;
            var cmbGroup = Feld<ComboBox>(neu, "cmbGroup");
            cmbGroup.SelectedItem = cmbGroup.Items.Cast<BenutzerDetailForm.EditUserGroupItem>().Single(i => i.Id == gruppe.Id);
            Tippen(neu, "txtPIN1", "1234");
            Tippen(neu, "txtPIN2", "1235");

            // Two different PINs are refused.
            var texte = Antworten(() => Klick(neu, "btnSave"), "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Warning") + ": " + Text("BenutzerDetailForm.PinMismatch") }, texte);
            Assert.Null(Benutzer.NachNummer(nummer));

            Tippen(neu, "txtPIN2", "1234");
            Klick(neu, "btnSave");
            var benutzer = Benutzer.NachNummer(nummer);
            Assert.NotNull(benutzer);
            aufräumen.Add(() => Benutzer.NachNummer(nummer)?.Delete());
            Assert.True(benutzer.PrüfePin("1234"));
            Assert.Equal(gruppe.Id, benutzer.GroupId);
            Assert.True(neu.IsDisposed);

            // The list was reloaded; edit from it: new name, disabled.
            int row = Zeile(liste, "dataGridView1", t => ((Benutzer)t).Nummer == nummer);
            Assert.True(row >= 0);
            Zelle(liste, "dataGridView1", row, 4);
            var edit = Kind<BenutzerDetailForm>();
            Assert.Equal(nummer, Feld<TextBox>(edit, "txtNummer").Text);
            Feld<TextBox>(edit, "txtName").Text = "Gesperrt " + marke;
            Feld<CheckBox>(edit, "chkDisabled").Checked = true;
            Klick(edit, "btnSave");

            benutzer = Benutzer.NachNummer(nummer);
            Assert.Equal("Gesperrt " + marke, benutzer.Name);
            Assert.True(benutzer.Disabled);
            Assert.False(benutzer.PrüfePin("1234"));
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void BenutzergruppeAnlegenSuchenRechteÄndernUndLöschen()
        {
            var liste = Menü<BenutzergruppenForm>("mnuBenutzergruppen");
            Klick(liste, "btnCreate");
            var neu = Kind<BenutzergruppenDetailForm>();
            Feld<TextBox>(neu, "txtName").Text = "Lager-" + marke;
            var rechte = Feld<CheckedListBox>(neu, "lstRechte");
            rechte.SetItemChecked(rechte.Items.IndexOf("FeiertageLesen"), true);
            rechte.SetItemChecked(rechte.Items.IndexOf("KundenLesen"), true);
            Klick(neu, "btnSave");

            var g = Benutzergruppe.Alle(true).Values.Single(x => x.Name == "Lager-" + marke);
            aufräumen.Add(() => { try { g.Delete(); } catch { } });
            Assert.True(g.FeiertageLesen && g.KundenLesen);
            Assert.False(g.FeiertageSchreiben || g.FrontendAdministration);

            // Search finds it alone.
            Feld<TextBox>(liste, "txtSearch").Text = "lager-" + marke;
            Klick(liste, "btnFind");
            Assert.Equal(1, Feld<DataGridView>(liste, "dataGridView1").Rows.Count);

            Zelle(liste, "dataGridView1", 0, 1);
            var edit = Kind<BenutzergruppenDetailForm>();
            rechte = Feld<CheckedListBox>(edit, "lstRechte");
            Assert.True(rechte.GetItemChecked(rechte.Items.IndexOf("KundenLesen")));
            rechte.SetItemChecked(rechte.Items.IndexOf("KundenLesen"), false);
            rechte.SetItemChecked(rechte.Items.IndexOf("FeiertageSchreiben"), true);
            Klick(edit, "btnSave");
            g = Benutzergruppe.NachId(g.Id.Value, true);
            Assert.True(g.FeiertageSchreiben);
            Assert.False(g.KundenLesen);

            Guid id = g.Id.Value;
            int row = Zeile(liste, "dataGridView1", t => ((Benutzergruppe)t).Id == id);
            var texte = Antworten(() => Zelle(liste, "dataGridView1", row, 2), "Yes");
            Assert.Equal(new[] { Text("GenericDialogTitle.Confirm") + ": " + string.Format(Text("BenutzergruppenForm.DeleteVerification"), "Lager-" + marke) }, texte);
            Assert.DoesNotContain(id, Benutzergruppe.Alle(true).Keys);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void FeiertageEinesJahresAnlegenSuchenUndLöschen()
        {
            // Delete-all empties the table: the holidays already there come back afterwards.
            var vorher = Feiertag.Alle(true).Values.Select(f => (f.Name, f.Date, f.Typ1, f.Typ2)).ToList();
            aufräumen.Add(() =>
            {
                foreach (var f in Feiertag.Alle(true).Values) f.Delete();
                foreach (var (name, date, typ1, typ2) in vorher) Feiertag.Create(name, date, typ1, typ2);
            });

            var form = Menü<FeiertageForm>("mnuFeiertage");
            Feld<ComboBox>(form, "comboBox1").SelectedIndex = 0;
            var region = Feld<ComboBox>(form, "comboBox2");
            region.SelectedItem = "Bayern / katholisch";
            Feld<NumericUpDown>(form, "numericUpDown1").Value = 2037;
            Klick(form, "AutoButton");
            Feld<ComboBox>(form, "comboBox1").SelectedIndex = 1;
            Feld<NumericUpDown>(form, "numericUpDown1").Value = 2038;
            Klick(form, "AutoButton");

            var tage = Feiertag.Alle(true).Values.Where(f => f.Date.Year >= 2037).ToDictionary(f => f.Date.Year + " " + f.Name, f => f.Date);
            // Easter Sunday 2037 is 5 April, 2038 is 25 April.
            Assert.Equal(new DateTime(2037, 4, 3), tage["2037 Karfreitag"]);
            Assert.Equal(new DateTime(2037, 4, 6), tage["2037 Ostermontag"]);
            Assert.Equal(new DateTime(2037, 5, 14), tage["2037 Christi Himmelfahrt"]);
            Assert.Equal(new DateTime(2037, 5, 25), tage["2037 Pfingstmontag"]);
            Assert.Equal(new DateTime(2037, 6, 4), tage["2037 Fronleichnam"]);
            Assert.Equal(new DateTime(2037, 8, 15), tage["2037 Mariä Himmelfahrt"]);
            Assert.False(tage.ContainsKey("2037 Reformationstag"));
            Assert.Equal(new DateTime(2038, 4, 23), tage["2038 Velký pátek"]);
            Assert.Equal(new DateTime(2038, 4, 26), tage["2038 Velikonoční pondělí"]);
            Assert.Equal(13, tage.Keys.Count(k => k.StartsWith("2038")));

            // Generating the same year again adds nothing.
            Feld<ComboBox>(form, "comboBox1").SelectedIndex = 0;
            Feld<ComboBox>(form, "comboBox2").SelectedItem = "Bayern / katholisch";
            Feld<NumericUpDown>(form, "numericUpDown1").Value = 2037;
            Klick(form, "AutoButton");
            Assert.Equal(tage.Count, Feiertag.Alle(true).Values.Count(f => f.Date.Year >= 2037));

            Feld<TextBox>(form, "txtSearch").Text = "karfreitag";
            Klick(form, "btnFind");
            int row = Zeile(form, "dataGridView1", t => ((Feiertag)t).Date == new DateTime(2037, 4, 3));
            Antworten(() => Zelle(form, "dataGridView1", row, 5), "Yes");
            Assert.DoesNotContain(Feiertag.Alle(true).Values, f => f.Date == new DateTime(2037, 4, 3));

            Antworten(() => Klick(form, "DeleteAllButton"), "Yes");
            Assert.Empty(Feiertag.Alle(true));
            Assert.Equal(0, Feld<DataGridView>(form, "dataGridView1").Rows.Count);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void KundenverwaltungLegtAnÄndertUndLöschtMitRückfragen()
        {
            var angemeldet = Global.CurrentUser;
            Global.CurrentUser = admin;
            aufräumen.Add(() => Global.CurrentUser = angemeldet);
            var form = new KundenForm(adminForm);
            aufräumen.Add(form.Dispose);
            form.Show();
            Pump();
            Button Knopf(string name, Form f = null) => (Button)(f ?? form).Controls.Find(name, true).Single();
            var liste = form.Controls.OfType<ListView>().Single();

            Dialog<KundenDetailForm>(() => Knopf("btnCreate").PerformClick(), neu =>
            {
                Assert.Equal(Text("KundenDetailForm.NewTitle"), neu.Text);
                Feld<TextBox>(neu, "txtFirma").Text = "Firma " + marke;
                Feld<TextBox>(neu, "txtNachname").Text = "Huber";
                Feld<TextBox>(neu, "txtOrt").Text = "Kiesdorf";
                Feld<TextBox>(neu, "txtServicePin").Text = "9876";
                Feld<CheckBox>(neu, "chkRechnungskauf").Checked = true;
                Knopf("btnSave", neu).PerformClick();
            });
            Pump();
            var eintrag = liste.Items.Cast<ListViewItem>().Single(i => ((Kunde)i.Tag).CompanyName == "Firma " + marke);
            var kunde = (Kunde)eintrag.Tag;
            Guid id = kunde.Id.Value;
            aufräumen.Add(() => Wert(Lokal, "DELETE FROM customer WHERE guid = @g", ("@g", id.ToByteArray())));
            Assert.Equal(Kunde.NächsteKundenNummer - 1, kunde.Number);
            Assert.True(kunde.MayBuyOnCredit);
            Assert.False(kunde.PrüfeServicePin("1234"));
            Assert.True(kunde.PrüfeServicePin("9876"));

            eintrag.Selected = true;
            Dialog<KundenDetailForm>(() => Knopf("btnEdit").PerformClick(), bearbeiten =>
            {
                Assert.Equal(string.Format(Text("KundenDetailForm.ExistingTitle"), kunde), bearbeiten.Text);
                Feld<TextBox>(bearbeiten, "txtOrt").Text = "Kieshausen";
                Feld<TextBox>(bearbeiten, "txtServicePin").Text = "";
                Knopf("btnSave", bearbeiten).PerformClick();
            });
            kunde = Kunde.NachId(id, true);
            Assert.Equal("Kieshausen", kunde.City);
            Assert.True(kunde.PrüfeServicePin(null));

            // An unpaid purchase: the delete asks about purchases and open bills as well.
            Wert(Lokal, "INSERT INTO carts SET guid = @g, customer_guid = @k, paid = 0, storno = 0", ("@g", Guid.NewGuid().ToByteArray()), ("@k", id.ToByteArray()));
            aufräumen.Add(() => Wert(Lokal, "DELETE FROM carts WHERE customer_guid = @k", ("@k", id.ToByteArray())));
            liste.Items.Cast<ListViewItem>().Single(i => ((Kunde)i.Tag).Id == id).Selected = true;
            var fragen = Antworten(() => Knopf("btnDelete").PerformClick(), "Yes", "Yes", "No");
            Assert.Equal(new[] { string.Format(Text("KundenForm.DeleteConfirm1"), kunde), Text("KundenForm.DeleteConfirm2"), Text("KundenForm.DeleteConfirm3") },
                fragen.Select(f => f.Substring(f.IndexOf(": ") + 2)));
            Assert.NotNull(Kunde.NachId(id, true));

            liste.Items.Cast<ListViewItem>().Single(i => ((Kunde)i.Tag).Id == id).Selected = true;
            Assert.Equal(3, Antworten(() => Knopf("btnDelete").PerformClick(), "Yes", "Yes", "Yes").Count);
            Assert.Equal(1L, Convert.ToInt64(Wert(Lokal, "SELECT deleted FROM customer WHERE guid = @g", ("@g", id.ToByteArray()))));
            Assert.DoesNotContain(liste.Items.Cast<ListViewItem>(), i => ((Kunde)i.Tag).Id == id);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void GebührenProzentualUndFestMitTagenUndProdukten()
        {
            var liste = Menü<GebührenForm>("mnuGebühren");
            aufräumen.Add(() => { foreach (var g in Gebühren.All(true).Values.Where(g => g.Name.EndsWith(marke))) g.Delete(); });

            Klick(liste, "btnCreate");
            var f = Kind<GebührenDetailForm>();
            Feld<TextBox>(f, "txtName").Text = "Wochenende-" + marke;
            Feld<ComboBox>(f, "cmbProduktBasiert").SelectedIndex = 0;
            Feld<CheckBox>(f, "chkAllProducts").Checked = true;
            Feld<TextBox>(f, "txtPercentage").Text = "5";
            Feld<ComboBox>(f, "cmbTage").SelectedIndex = 1;
            // A day filter without a day is refused.
            var texte = Antworten(() => Klick(f, "btnSave"), "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Warning") + ": " + Text("GebührenDetailForm.MissingDayFilter") }, texte);
            Feld<CheckBox>(f, "chkSaturday").Checked = true;
            Feld<CheckBox>(f, "chkHolidayAll").Checked = true;
            Feld<ComboBox>(f, "cmbFeiertage").SelectedIndex = 1;
            Klick(f, "btnSave");

            var prozent = Gebühren.All(true).Values.Single(g => g.Name == "Wochenende-" + marke);
            Assert.Equal(5m, prozent.Percentage);
            Assert.Equal(0m, prozent.FixedPrice);
            Assert.True(prozent.Saturday && prozent.HolidayTyp1 && prozent.ProduktBasiert && prozent.AllProducts);
            Assert.False(prozent.Sunday || prozent.HolidayAll || prozent.HolidayTyp2);
            Assert.Equal(QuantityCodes.QA, prozent.Zugferd_quantity_code);

            Klick(liste, "btnCreate");
            f = Kind<GebührenDetailForm>();
            Feld<TextBox>(f, "txtName").Text = "Anfahrt-" + marke;
            Feld<RadioButton>(f, "rbFestpreis").Checked = true;
            Feld<ComboBox>(f, "cmbProduktBasiert").SelectedIndex = 1;
            Feld<TextBox>(f, "txtFixedprice").Text = "12";
            Feld<ComboBox>(f, "cmbQuantityCode").SelectedValue = QuantityCodes.H87;
            Feld<TextBox>(f, "txtMenge").Text = "2";
            Klick(f, "btnSave");

            var fest = Gebühren.All(true).Values.Single(g => g.Name == "Anfahrt-" + marke);
            Assert.Equal(12m, fest.FixedPrice);
            Assert.Equal(0m, fest.Percentage);
            Assert.False(fest.ProduktBasiert || fest.Saturday);
            Assert.Equal(QuantityCodes.H87, fest.Zugferd_quantity_code);
            Assert.Equal(2m, fest.Zugferd_quantity_value);

            // Edit from the reloaded list: the fixed fee opens as fixed and keeps its unit.
            int row = Zeile(liste, "dataGridView1", t => ((Gebühren)t).Id == fest.Id);
            Zelle(liste, "dataGridView1", row, 4);
            f = Kind<GebührenDetailForm>();
            Assert.True(Feld<RadioButton>(f, "rbFestpreis").Checked);
            Feld<TextBox>(f, "txtName").Text = "Anfahrt2-" + marke;
            Feld<ComboBox>(f, "cmbTage").SelectedIndex = 1;
            Feld<CheckBox>(f, "chkSunday").Checked = true;
            Klick(f, "btnSave");
            fest = Gebühren.ById(fest.Id.Value, true);
            Assert.Equal("Anfahrt2-" + marke, fest.Name);
            Assert.True(fest.Sunday);
            Assert.Equal(QuantityCodes.H87, fest.Zugferd_quantity_code);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void ErweiterteRezepteHinterDerLizenz()
        {
            Assert.False(Configuration.License.featuresRezepte);
            // From the menu the recipes are refused without the licence.
            var texte = Antworten(() => Feld<ToolStripMenuItem>(adminForm, "mnuExtendedBeton").PerformClick(), "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Notice") + ": " + Text("Generic.Unlicensed") }, texte);
            Assert.Null(adminForm.CurrentExtendedBetonForm);

            // A machine model for the batch limit.
            if (Model.ById((uint)Configuration.Terminal.modelId, true) == null)
            {
                int alt = Configuration.Terminal.modelId;
                long id = Convert.ToInt64(Wert(Lokal, "INSERT INTO models SET name = @n, minimum_portion = 0.25, maximum_portion = 3; SELECT LAST_INSERT_ID();", ("@n", "Modell-" + marke)));
                Configuration.Terminal.modelId = (int)id;
                aufräumen.Add(() => { Configuration.Terminal.modelId = alt; Wert(Lokal, "DELETE FROM models WHERE id = @id", ("@id", id)); });
            }
            Assert.True(Komponente.Create("Wasser-" + marke, 1000, 0, 0, 0, default(Komponente.PreisType), Komponente.KomponenteArt.Wasser));
            Assert.True(Komponente.Create("CEM-" + marke, 3100, 0, 0, 0, default(Komponente.PreisType), Komponente.KomponenteArt.Zement));
            aufräumen.Add(() => Wert(Lokal, "DELETE FROM components WHERE name LIKE @n", ("@n", "%-" + marke)));
            aufräumen.Add(() => { foreach (var b in ExtendedBeton.Alle(true).Values.Where(b => b.Name.EndsWith(marke))) { foreach (var z in ExtendedBetonComponent.NachRezept(b.Id.Value)) z.Value.Delete(); b.Delete(); } });

            // The recipe forms themselves, held by the administration as the menu would.
            var liste = new ExtendedBetonForm { MdiParent = adminForm };
            adminForm.CurrentExtendedBetonForm = liste;
            liste.Show();
            Pump();
            Klick(liste, "btnCreate");
            var f = Kind<ExtendedBetonEditForm>();
            Feld<TextBox>(f, "txtName").Text = "C25-" + marke;
            Feld<ComboBox>(f, "cmbSieblinie").SelectedIndex = 4;
            Feld<ComboBox>(f, "cmbKonsistenzklasse").SelectedIndex = 1;
            Feld<ComboBox>(f, "cmbWasseranspruch").SelectedIndex = 0;
            Assert.Equal("160 +/- 10kg/m³", Feld<Label>(f, "lblWassergehaltValue").Text);
            Feld<NumericUpDown>(f, "numMischzeit").Value = 90;
            foreach (var (name, menge) in new[] { ("Wasser-", 180m), ("CEM-", 300m) })
            {
                Dialog<ExtendedBetonZutatForm>(() => Klick(f, "btnAddZutat"), d =>
                {
                    var cmb = Feld<ComboBox>(d, "cmbKomponente");
                    cmb.SelectedItem = cmb.Items.Cast<object>().Single(i => i.ToString() == name + marke);
                    Feld<NumericUpDown>(d, "numMenge").Value = menge;
                    Feld<Button>(d, "btnOk").PerformClick();
                });
                Pump();
            }
            Assert.Equal(0.6m.ToString("N2"), Feld<Label>(f, "lblWasserZementWertIstValue").Text);
            Assert.Equal(480m.ToString("N1") + "kg", Feld<Label>(f, "lblTotalWeightValue").Text);
            // The row buttons (remove, move) are licence features: without it they do nothing.
            Zelle(f, "ZutatenDataGrid", 0, 5);
            Assert.Equal(2, Feld<DataGridView>(f, "ZutatenDataGrid").Rows.Count);
            // A batch limit of 0.75 m³, within the model's portions.
            Feld<CheckBox>(f, "checkBox1").Checked = true;
            Feld<NumericUpDown>(f, "numericUpDown1").Value = 0.75m;
            Klick(f, "btnSave");

            var beton = ExtendedBeton.Alle(true).Values.Single(b => b.Name == "C25-" + marke);
            Assert.Equal(4800u, beton.Weight);
            Assert.Equal(90u, beton.Mixtime);
            Assert.Equal(1u, (uint)beton.Konsistenzklasse);
            Assert.Equal(0.75m, beton.MaxMixvolume);
            var zutaten = ExtendedBetonComponent.NachRezept(beton.Id.Value).Values.OrderBy(z => z.Sorting).Select(z => z.Amount).ToList();
            Assert.Equal(new[] { 180m, 300m }, zutaten);
            Assert.True(Zeile(liste, "dataGridView1", t => ((ExtendedBeton)t).Id == beton.Id) >= 0);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void DruckeinstellungenLokalUndImTerminal()
        {
            TerminalZeile();
            int name = Configuration.Print.Common.PrintName, delay = Configuration.Print.PrintDelay;
            bool fullDate = Configuration.Print.PrintFullDate, zert = Configuration.Print.PrintCertificationNotice;
            string notice = Configuration.Print.CertificationNotice;
            aufräumen.Add(() =>
            {
                Configuration.Print.Common.PrintName = name; Configuration.Print.PrintDelay = delay;
                Configuration.Print.PrintFullDate = fullDate; Configuration.Print.PrintCertificationNotice = zert;
                Configuration.Print.CertificationNotice = notice;
            });

            var f = Menü<CommonPrinterForm>("mnuCommonPrinter");
            Feld<RadioButton>(f, "rbName2").Checked = true;
            Feld<NumericUpDown>(f, "numericUpDown1").Value = 250;
            Feld<CheckBox>(f, "checkBox1").Checked = true;
            Feld<CheckBox>(f, "checkBox4").Checked = true;
            Feld<TextBox>(f, "textBox1").Text = "Zertifiziert " + marke;
            Klick(f, "btnSave");

            Assert.True(f.IsDisposed);
            Assert.Equal(1, Configuration.Print.Common.PrintName);
            Assert.Equal(250, Configuration.Print.PrintDelay);
            Assert.True(Configuration.Print.PrintFullDate && Configuration.Print.PrintCertificationNotice);
            int id = Configuration.Terminal.terminalId;
            Assert.Equal(250, Convert.ToInt32(Wert(Entfernt, "SELECT print_delay FROM terminal WHERE id = @id", ("@id", id))));
            Assert.Equal(1, Convert.ToInt32(Wert(Entfernt, "SELECT print_common_print_name FROM terminal WHERE id = @id", ("@id", id))));
            Assert.Equal("Zertifiziert " + marke, Wert(Entfernt, "SELECT certification_notice FROM terminal WHERE id = @id", ("@id", id)));
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void AusweisdruckerKopfUndFußtext()
        {
            TerminalZeile();
            var idCard = Configuration.Print.IdCard;
            bool kopf = idCard.PrintKopftext; string kopftext = idCard.Kopftext;
            aufräumen.Add(() => { idCard.PrintKopftext = kopf; idCard.Kopftext = kopftext; });

            var f = Menü<IdCardPrinterForm>("mnuIdCardPrinter");
            var chk = Feld<CheckBox>(f, "chkKopftext");
            chk.Checked = false;
            Assert.False(Feld<TextBox>(f, "txtKopftext").Enabled);
            chk.Checked = true;
            Assert.True(Feld<TextBox>(f, "txtKopftext").Enabled);
            Feld<TextBox>(f, "txtKopftext").Text = "Kundenkarte " + marke;
            Klick(f, "btnSave");

            Assert.True(idCard.PrintKopftext);
            Assert.Equal("Kundenkarte " + marke, idCard.Kopftext);
            int id = Configuration.Terminal.terminalId;
            Assert.Equal("Kundenkarte " + marke, Wert(Entfernt, "SELECT print_idcard_kopftext FROM terminal WHERE id = @id", ("@id", id)));
            Assert.Equal(1, Convert.ToInt32(Wert(Entfernt, "SELECT print_idcard_print_kopftext FROM terminal WHERE id = @id", ("@id", id))));
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void SammelrechnungOhneLizenzKeineKopienUndKeinExport()
        {
            TerminalZeile();
            var s = Configuration.Print.Sammelrechnung;
            int copies = s.Copies; bool export = s.ExportDocuments; string kopftext = s.Kopftext;
            aufräumen.Add(() => { s.Copies = copies; s.ExportDocuments = export; s.Kopftext = kopftext; });
            Assert.False(Configuration.License.features_copy_count || Configuration.License.features_document_export);

            var f = Menü<SammelrechnungPrinterForm>("mnuSammelrechnungPrinter");
            var chkCopies = Feld<CheckBox>(f, "chkCopies");
            Assert.False(chkCopies.Enabled);
            Assert.EndsWith(Text("Generic.Unlicensed"), chkCopies.Text);
            Assert.False(Feld<CheckBox>(f, "chkExportDocuments").Enabled);
            // Even ticked behind the switch, no copies and no export are stored.
            chkCopies.Checked = true;
            Feld<NumericUpDown>(f, "numCopies").Value = 3;
            Feld<CheckBox>(f, "chkExportDocuments").Checked = true;
            Feld<TextBox>(f, "txtKopftext").Text = "Sammelrechnung " + marke;
            Klick(f, "btnSave");

            Assert.Equal(0, s.Copies);
            Assert.False(s.ExportDocuments);
            Assert.Equal("Sammelrechnung " + marke, s.Kopftext);
            int id = Configuration.Terminal.terminalId;
            Assert.Equal(0, Convert.ToInt32(Wert(Entfernt, "SELECT print_sammelrechnung_copy_count FROM terminal WHERE id = @id", ("@id", id))));
            Assert.Equal("Sammelrechnung " + marke, Wert(Entfernt, "SELECT print_sammelrechnung_kopftext FROM terminal WHERE id = @id", ("@id", id)));
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void ExporteinstellungenUndTestexport()
        {
            var e = Configuration.Export;
            bool kb = e.Kassenbuch, re = e.Rechnungen, ku = e.Kunden;
            int kbf = e.KassenbuchFormat, kbt = e.KassenbuchTimerange, kbc = e.KassenbuchContent, ref_ = e.RechnungenFormat, ret = e.RechnungenTimerange, kuf = e.KundenFormat, kut = e.KundenTimerange, iv = e.Interval, day = e.Day;
            string target = e.TargetDir;
            aufräumen.Add(() =>
            {
                e.Kassenbuch = kb; e.Rechnungen = re; e.Kunden = ku; e.KassenbuchFormat = kbf; e.KassenbuchTimerange = kbt; e.KassenbuchContent = kbc;
                e.RechnungenFormat = ref_; e.RechnungenTimerange = ret; e.KundenFormat = kuf; e.KundenTimerange = kut; e.Interval = iv; e.Day = day; e.TargetDir = target;
            });

            var f = Menü<ExportForm>("mnuExport");
            Feld<CheckBox>(f, "chkKassenbuch").Checked = true;
            Feld<RadioButton>(f, "rbKassenbuchFormat1").Checked = true;
            Feld<RadioButton>(f, "rbKassenbuchZeitraum2").Checked = true;
            Feld<RadioButton>(f, "rbKassenbuchInhalt1").Checked = true;
            Feld<CheckBox>(f, "chkRechnungen").Checked = true;
            Feld<RadioButton>(f, "rbRechnungenFormat1").Checked = true;
            Feld<RadioButton>(f, "rbRechnungenZeitraum2").Checked = true;
            Feld<CheckBox>(f, "chkKunden").Checked = false;
            Feld<RadioButton>(f, "rbWeekly").Checked = true;
            Assert.True(Feld<ComboBox>(f, "cmbWeekday").Enabled);
            Feld<ComboBox>(f, "cmbWeekday").SelectedIndex = 3;
            Feld<TextBox>(f, "txtTarget").Text = dir;

            var texte = Antworten(() => Klick(f, "button3"), "OK");
            Assert.Equal(new[] { "Export: Der Export war erfolgreich." }, texte);
            // The test export writes the checked kinds, each in the format shown.
            var dateien = Directory.GetFiles(dir).Select(Path.GetFileName).ToList();
            Assert.Contains(dateien, d => d.EndsWith(" Kassenbuch.csv"));
            Assert.Contains(dateien, d => d.EndsWith(" Kassenbuch-Produkte.csv"));
            Assert.Contains(dateien, d => d.EndsWith(" Rechnungen.csv"));
            Assert.DoesNotContain(dateien, d => d.EndsWith(" Kunden.xlsx"));
            Assert.StartsWith("\"" + Text("KassenbuchExportForm.WorksheetColumnProduct") + "\"", File.ReadAllLines(Path.Combine(dir, dateien.Single(d => d.EndsWith(" Kassenbuch.csv"))))[0]);

            Klick(f, "button2");
            Assert.True(e.Kassenbuch && e.Rechnungen);
            Assert.False(e.Kunden);
            Assert.Equal(1, e.KassenbuchFormat);
            Assert.Equal(2, e.KassenbuchTimerange);
            Assert.Equal(1, e.KassenbuchContent);
            Assert.Equal(1, e.Interval);
            Assert.Equal(3, e.Day);
            Assert.Equal(dir, e.TargetDir);
            Assert.Null(adminForm.CurrentExportForm);
            Assert.Empty(unerwartet);
        }

        [Fact]
        public void BackupsAnlegenWiederherstellenUndLöschen()
        {
            var b = Configuration.Backups;
            bool active = b.Active, compress = b.Compress; decimal interval = b.Interval; string path = b.TargetPath;
            aufräumen.Add(() => { b.Active = active; b.Compress = compress; b.Interval = interval; b.TargetPath = path; });
            string probe = Configuration.Print.Sammelrechnung.Fusstext;
            aufräumen.Add(() => { Configuration.Print.Sammelrechnung.Fusstext = probe; Festschreiben(); });

            var f = Menü<BackupManagerForm>("mnuBackups");
            Feld<CheckBox>(f, "chkNameBackup").Checked = true;
            Feld<TextBox>(f, "txtBackupName").Text = "Sicherung-" + marke;
            Assert.True(Feiertag.Create("Vorher-" + marke, new DateTime(2036, 1, 2), false, false));
            aufräumen.Add(() => { foreach (var t in Feiertag.Alle(true).Values.Where(x => x.Name == "Vorher-" + marke)) t.Delete(); });
            Datei(Path.Combine(dir, "db.sql"), () => Klick(f, "btnCreateDbBackup"));
            Configuration.Print.Sammelrechnung.Fusstext = "Vorher-" + marke;
            Festschreiben();
            Datei(Path.Combine(dir, "reg.reg"), () => Klick(f, "btnCreateRegistryBackup"));
            Assert.True(File.Exists(Path.Combine(dir, "db.sql")));
            Assert.Contains("\"Fusstext\"=\"Vorher-" + marke + "\"", File.ReadAllText(Path.Combine(dir, "reg.reg")));

            // Both are listed with their name.
            int sql = Zeile(f, "dgvDatabase", t => ((Backups)t).Name == "Sicherung-" + marke);
            int reg = Zeile(f, "dgvRegistry", t => ((Backups)t).Name == "Sicherung-" + marke);
            Assert.True(sql >= 0 && reg >= 0);

            // Changes after the backups are undone by restoring them. The settings come back in
            // the registry store, read as the program's next start reads them.
            Configuration.Print.Sammelrechnung.Fusstext = "Nachher-" + marke;
            Festschreiben();
            var texte = Antworten(() => Zelle(f, "dgvRegistry", reg, 3), "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Notice") + ": " + Text("BackupManagerForm.RestoreCompleted") }, texte);
            Assert.Contains("\"Fusstext\"=\"Vorher-" + marke + "\"", Registrierung());

            foreach (var t in Feiertag.Alle(true).Values.Where(x => x.Name == "Vorher-" + marke)) t.Delete();
            texte = Antworten(() => Zelle(f, "dgvDatabase", sql, 3), "OK", "OK");
            Assert.Equal(new[] { Text("GenericDialogTitle.Notice") + ": " + Text("BackupManagerForm.RestoreWarning"), Text("GenericDialogTitle.Notice") + ": " + Text("BackupManagerForm.RestoreCompleted") }, texte);
            Assert.Contains(Feiertag.Alle(true).Values, x => x.Name == "Vorher-" + marke);

            // Deleting removes the file and the record.
            Antworten(() => Zelle(f, "dgvRegistry", reg, 4), "Yes");
            Antworten(() => Zelle(f, "dgvDatabase", sql, 4), "Yes");
            Assert.False(File.Exists(Path.Combine(dir, "db.sql")) || File.Exists(Path.Combine(dir, "reg.reg")));
            Assert.DoesNotContain(Backups.Alle(true).Values, x => x.Name == "Sicherung-" + marke);

            // Automatic backups.
            Feld<CheckBox>(f, "chkAutoBackupActive").Checked = true;
            Feld<NumericUpDown>(f, "numInterval").Value = 3;
            Feld<CheckBox>(f, "chkCompressAutoBackups").Checked = true;
            Feld<TextBox>(f, "txtTargetDirectory").Text = dir;
            Klick(f, "btnSave");
            Assert.True(b.Active && b.Compress);
            Assert.Equal(3m, b.Interval);
            Assert.Equal(dir, b.TargetPath);
            Assert.Empty(unerwartet);
        }
    }
}
