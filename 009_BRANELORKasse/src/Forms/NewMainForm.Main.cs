/*
 * Builds and runs the till's main window. The constructor creates one object per screen module and
 * sets the window layout from configuration (kiosk, window or office mode). It hands this form to
 * every module through Init, tracks keyboard and mouse activity for an inactivity prompt, and then
 * either runs a blocking admin login (office mode) or activates Anmeldung. Two Shown handlers
 * start license and timer setup, the periodic sync timer and a first Sync. Language switching
 * reapplies ComponentResourceManager resources to the control tree. Sync is static, guarded by the
 * shared syncing flag, and works through the tables on a background thread, each step isolated in
 * its own try/catch.
 */
using KasseAdministration;
using BRANELOR.Kasse;
using BRANELOR.Kasse.Forms;
using Valnezo;
using Log = Valnezo.Log;
using Configuration = Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface
    {
        /// <summary>
        /// One object per screen module, created together with the form. The internal ones can be
        /// reached from other classes in the assembly, including the modules themselves once Init
        /// has given them this form.
        /// </summary>
        internal warenkorb Warenkorb = new warenkorb();
        office Office = new office();
        betonGebühren BetonGebühren = new betonGebühren();
        internal kennzeichen Kennzeichen = new kennzeichen();
        gebühren2 Gebühren2 = new gebühren2();
        gebühren Gebühren = new gebühren();
        anmeldung Anmeldung = new anmeldung();
        internal betonmengenwahl Betonmengenwahl = new betonmengenwahl();
        internal kundenadresse Kundenadresse = new kundenadresse();
        internal kundensuche Kundensuche = new kundensuche();
        internal kundenwahl Kundenwahl = new kundenwahl();
        internal mengenwahl Mengenwahl = new mengenwahl();
        internal produktauswahl Produktauswahl = new produktauswahl();
        internal kartenzahlung Kartenzahlung = new kartenzahlung();
        internal ladungswarnung Ladungswarnung = new ladungswarnung();
        internal lieferschein Lieferschein = new lieferschein();
        internal abholbelege Abholbelege = new abholbelege();
        internal produktsuche Produktsuche = new produktsuche();
        /// <summary>
        /// Shared working state for the modules. These start null and are internal, so any module
        /// that holds this form through Init can read or replace them.
        /// </summary>
        internal Valnezo.LocalDatabase.Tables.Beton CurrentBeton = null;
        internal Valnezo.LocalDatabase.Tables.ExtendedBeton CurrentExtendedBeton = null;
        internal Valnezo.LocalDatabase.Tables.Artikel CurrentArtikel = null;
        internal Valnezo.LocalDatabase.Tables.Kunde CurrentCustomer = null;

        internal bezahlung Bezahlung = new bezahlung();
        internal unterschrift Unterschrift = new unterschrift();

        private bool adminFormOpen = false;

        private KasseAdministration.AdminForm adminForm = null;

        private System.ComponentModel.IContainer components = null;

        internal start Start = new start();

        /// <summary>
        /// Order matters here: controls are built first, then the window mode is set, then the
        /// modules are initialised, input hooks are wired, login runs, and only then are the sync
        /// timer, shutdown button and language set up. An early return in the office login path
        /// skips everything after it.
        /// </summary>
        public NewMainForm()
        {
            Log.Manager.Add("UI", "Hauptfenster geladen", Log.Type.Trace);

            InitializeComponent();

            // Passes only the executable's file name (for example "Kasse.exe"), not its full path.
            EnsureBrowserEmulationEnabled(new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).Name, false);

            VersionLabel.Text = string.Format("Ver: {0}/{1}", Valnezo.Global.AppVersion, Valnezo.Global.BuildDate);

            // Handlers on the same event run in the order they are added, so this one runs before
            // the sync handler further down. Global.ProgressForm is therefore already this form
            // when the first Sync reports its result through it.
            Shown += (o2, e2) =>
            {
                TryUpdateLicense();

                Valnezo.Global.ProgressForm = this;
                GlobalTimer.Init();
            };

            // Maximized is the default. Office mode overrides it below, and window mode only
            // changes the frame, so the window still opens maximized but can be resized.
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            if (Valnezo.Configuration.Core.windowMode || Valnezo.Configuration.Core.officeMode)
            {
                Log.Manager.Add("Hauptfenster", "Fenstermodus aktiviert", Log.Type.Trace);
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                ControlBox = true;
                MinimizeBox = true;
                MaximizeBox = true;
                Text = "Quasimix";
            }

            // Office mode uses a fixed 900×650 normal window. The same three assignments are
            // repeated later in the constructor and again in the Shown handler, so the final state
            // is Normal 900×650 regardless of what ran in between.
            if (Valnezo.Configuration.Core.officeMode)
            {
                Log.Manager.Add("Hauptfenster", "Büro-Modus aktivert", Log.Type.Trace);
                WindowState = System.Windows.Forms.FormWindowState.Normal;
                ClientSize = new System.Drawing.Size(900, 650);
                MinimumSize = new System.Drawing.Size(900, 650);
            }

            // Every module gets a reference to this form. No module is activated until all of them
            // have been initialised.
            Log.Manager.Add("Hauptfenster", "Modul-Initialisierung gestartet", Log.Type.Trace);
            Anmeldung.Init(this);
            Start.Init(this);
            Kundenwahl.Init(this);
            Kundensuche.Init(this);
            Produktauswahl.Init(this);
            Betonmengenwahl.Init(this);
            Produktsuche.Init(this);
            Unterschrift.Init(this);
            Bezahlung.Init(this);
            Abholbelege.Init(this);
            Lieferschein.Init(this);
            Mengenwahl.Init(this);
            Kartenzahlung.Init(this);
            Ladungswarnung.Init(this);
            Kundenadresse.Init(this);
            Gebühren.Init(this);
            Gebühren2.Init(this);
            BetonGebühren.Init(this);
            Kennzeichen.Init(this);
            Office.Init(this);
            Warenkorb.Init(this);
            Log.Manager.Add("Hauptfenster", "Modul-Initialisierung abgeschlossen", Log.Type.Trace);

            // Any key reaching the form counts as activity. The key is then forwarded to whatever
            // handler the current screen has set in ActiveKeyPressHandler; with none set, the key
            // is simply ignored.
            KeyPress += (object sender, KeyPressEventArgs args) =>
            {
                lastActivity = System.DateTime.Now;

                if (ActiveKeyPressHandler != null)
                {
                    ActiveKeyPressHandler(sender, args);
                }
            };
            // Mouse movement over the form only refreshes the activity timestamp and is not
            // forwarded anywhere.
            MouseMove += (object sender, System.Windows.Forms.MouseEventArgs args) =>
            {
                lastActivity = System.DateTime.Now;
            };
            // Checks for inactivity once per second. The check compares elapsed time since
            // lastActivity with the configured limit, so its precision is about one second.
            lastActivityTimer = new System.Windows.Forms.Timer() { Interval = 1000 };
            lastActivityTimer.Tick += (object sender, EventArgs args) =>
            {
                if (TabControl.TabPages.Count == 0)
                    return;
                // The first tab page is treated as the current screen. No prompt appears on the
                // six listed screens or when InactivityTime is 0 or negative. Example: with
                // InactivityTime 120, the prompt opens on the first tick at least 120 seconds
                // after the last key or mouse move.
                if (TabControl.TabPages[0] != StartTab && TabControl.TabPages[0] != OfficeTab
                    && TabControl.TabPages[0] != AnmeldungTab && TabControl.TabPages[0] != KartenzahlungTab
                    && TabControl.TabPages[0] != LieferscheinTab && TabControl.TabPages[0] != KassenbonTab
                    && Valnezo.Configuration.Core.InactivityTime > 0 &&
                    (System.DateTime.Now - lastActivity).TotalSeconds >= Valnezo.Configuration.Core.InactivityTime)
                {
                    using (InactivityForm p = new InactivityForm())
                    {
                        // The timestamp is reset before the modal dialog opens. The dialog's own
                        // message loop keeps timer ticks coming, and without the reset every tick
                        // would open another InactivityForm on top of this one.
                        lastActivity = System.DateTime.Now;

                        // Cancel sends the user back to the Start screen. Any other result keeps
                        // the current screen, and the inactivity countdown begins again from the
                        // reset timestamp.
                        if (p.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            Start.Activate();
                        }
                    }
                }
            };
            lastActivityTimer.Start();
            // Keys typed into a focused child control do not raise the form's KeyPress, so each
            // direct child is hooked as well. Only the top level of Controls is covered, and these
            // hooks forward the key without updating lastActivity.
            foreach (Control c in Controls)
            {
                c.KeyPress += (object sender, System.Windows.Forms.KeyPressEventArgs args) =>
                {
                    if (ActiveKeyPressHandler != null)
                    {
                        ActiveKeyPressHandler(sender, args);
                    }
                };
            }

            // Office mode requires an admin login before the form can be used. The loop shows the
            // dialog again until it returns OK.
            if (Valnezo.Configuration.Core.officeMode)
            {
                using (KasseAdministration.AdminAccessSimpleForm f = new KasseAdministration.AdminAccessSimpleForm())
                {
                    while (f.ShowDialog(this) != DialogResult.OK)
                    {
                        // Cancel ends the program: it sets Program.CancelStart, asks the
                        // application to exit and leaves the constructor, so the sync timer,
                        // shutdown button and language setup below never run.
                        if (f.DialogResult == DialogResult.Cancel)
                        {
                            Program.CancelStart = true;
                            System.Windows.Forms.Application.Exit();
                            return;
                        }
                        else if (f.DialogResult == DialogResult.No)
                        {
                            if (System.Windows.Forms.MessageBox.Show(this, "Anmeldung fehlgeschlagen\r\n\r\nPrüfen Sie User-ID oder PIN.\r\n\r\nErneut versuchen?", "Fehler", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == DialogResult.No)
                            {
                                Program.CancelStart = true;
                                System.Windows.Forms.Application.Exit();
                                return;
                            }
                        }
                        // Clears the dialog's state before it is shown again. This also runs for
                        // results other than OK, Cancel or No.
                        f.Reset();
                    }
                    // From here on the logged-in admin is the current user, and the status label
                    // shows that user's name.
                    Valnezo.Global.CurrentUser = f.User;
                    AnmeldungStatusLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_LoggedInUserLabel, f.User.Name);
                    Office.Activate();
                }
            }
            else
            {
                // Outside office mode, the Anmeldung screen is activated and login is left to it.
                Anmeldung.Activate();
            }

            // The configured interval is in seconds with a floor of 30, then converted to
            // milliseconds. Example: SyncInterval 10 gives 30000 ms, and SyncInterval 120 gives
            // 120000 ms.
            syncTimer = new System.Windows.Forms.Timer() { Interval = 1000 * (Valnezo.Configuration.Core.SyncInterval < 30 ? 30 : Valnezo.Configuration.Core.SyncInterval) };
            syncTimer.Tick += (object sender, EventArgs args) => Sync();
            // Runs after the license handler above, once the window is first visible. The timer
            // starts here rather than in the constructor, so no tick arrives before the form has
            // been shown.
            Shown += (object sender, EventArgs args) =>
            {
                syncTimer.Start();
                Sync();
                // Shifting the TabControl up by 25 pixels pushes its tab headers above the client
                // area. Screens are then switched only by code, and the extra 25 is added back to
                // the height below.
                TabControl.Location = new System.Drawing.Point(0, -25);

                if (Valnezo.Configuration.Core.officeMode)
                {
                    WindowState = System.Windows.Forms.FormWindowState.Normal;
                    ClientSize = new System.Drawing.Size(900, 650);
                    MinimumSize = new System.Drawing.Size(900, 650);
                }

                if (Valnezo.Configuration.Core.windowMode || Valnezo.Configuration.Core.officeMode)
                {
                    // Height is the outer form height. Example: Height 650 with a 22-pixel status
                    // strip gives 650 + 25 − 22 − 40 = 613 in window or office mode, while the
                    // full-screen branch below would give 653.
                    TabControl.Size = new System.Drawing.Size(Width, Height + 25 - StatusStrip.Height - 40);
                }
                else
                {
                    TabControl.Size = new System.Drawing.Size(Width, Height + 25 - StatusStrip.Height);
                }
            };

            // The shutdown button is shown only in kiosk mode, but its click handler is attached
            // in every mode.
            ShutdownButton.Visible = Valnezo.Configuration.Terminal.kioskMode;
            ShutdownButton.Click += (object o, EventArgs e) =>
            {
                Log.Manager.Add("Hauptfenster", "Ausschalten-Button gedrückt", Log.Type.Trace);
                Valnezo.Machine.Shutdown();
            };

            // Only the first two letters of the configured culture are used. "de-AT" becomes
            // "de-DE", "cs" becomes "cs-CZ", and anything else, such as "fr-FR", falls back to
            // "en-US".
            switch (Valnezo.Configuration.Core.culture.Substring(0, 2))
            {
                case "de":
                    currentCulture = "de-DE";
                    break;

                case "cs":
                    currentCulture = "cs-CZ";
                    break;

                case "en":
                default:
                    currentCulture = "en-US";
                    break;
            }
            // Sets the UI culture on the UI thread, which creates the form. SelectLangauge()
            // further down reads this culture when it applies resources.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentCulture);
            // Each button fixes a culture name and calls the overload that changes the thread's UI
            // culture and then re-localises the whole form.
            GermanLanguageButton.Click += (object sender, EventArgs args) =>
            {
                SelectLangauge("de-DE");
            };
            EnglishLanguageButton.Click += (object sender, EventArgs args) =>
            {
                SelectLangauge("en-US");
            };
            CeskeLanguageButton.Click += (object sender, EventArgs args) =>
            {
                SelectLangauge("cs-CZ");
            };

            // Applies the culture chosen above to every control. This runs after
            // InitializeComponent, so the startup language overrides whatever the designer code
            // loaded.
            SelectLangauge();

            if (Valnezo.Configuration.Core.officeMode)
            {
                WindowState = System.Windows.Forms.FormWindowState.Normal;
                ClientSize = new System.Drawing.Size(900, 650);
                MinimumSize = new System.Drawing.Size(900, 650);
            }
        }

        /// <summary>
        /// Re-localises a single tab page and its children using the current UI culture, without
        /// changing the culture. This lets a page be refreshed on its own.
        /// </summary>
        internal void SelectLangauge(TabPage tab)
        {
            ApplyResourceToControl(tab, new System.ComponentModel.ComponentResourceManager(typeof(NewMainForm)), System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Changes the thread's UI culture to the given name and then reapplies resources to the
        /// whole form tree. An unknown culture name makes the CultureInfo constructor throw before
        /// anything is changed on screen.
        /// </summary>
        internal void SelectLangauge(string code)
        {
            Log.Manager.Add("Hauptfenster", "Sprache gewechselt: " + code, Log.Type.Trace);

            currentCulture = code;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentCulture);
            ApplyResourceToControl(this, new System.ComponentModel.ComponentResourceManager(typeof(NewMainForm)), System.Threading.Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// Reapplies the current UI culture to the whole form, for example right after the culture
        /// was set in the constructor.
        /// </summary>
        internal void SelectLangauge()
        {
            ApplyResourceToControl(this, new System.ComponentModel.ComponentResourceManager(typeof(NewMainForm)), System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Walks a control collection depth-first and looks up resources by each control's Name.
        /// Unlike ApplyResourceToControl it takes no explicit culture, so the resource manager uses
        /// the thread's current UI culture. It starts at the children, so the container itself is
        /// not updated.
        /// </summary>
        private void ApplyResources(ComponentResourceManager resources, Control.ControlCollection ctls)
        {
            foreach (Control ctl in ctls)
            {
                resources.ApplyResources(ctl, ctl.Name);
                ApplyResources(resources, ctl.Controls);
                ctl.Invalidate();
            }
        }
        /// <summary>
        /// Applies resources to a control before its children. Each control is matched by its Name
        /// in the NewMainForm resources for the given culture, and every control is invalidated so
        /// the new text is redrawn.
        /// </summary>
        private void ApplyResourceToControl(Control control, ComponentResourceManager cmp, System.Globalization.CultureInfo cultureInfo)
        {
            cmp.ApplyResources(control, control.Name, cultureInfo);
            control.Invalidate();
            foreach (Control ctl in control.Controls)
            {
                ApplyResourceToControl(ctl, cmp, cultureInfo);
            }
        }

        #region Eliminate flickering
        /// <summary>
        /// Focus messages are not passed to the base window procedure, so the default focus
        /// handling for this form is skipped. Every other message goes through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 7: // WM_SETFOCUS
                    return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Adds one extended window style bit to the base parameters and keeps all the other styles
        /// the base class sets.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        #endregion

        /// <summary>
        /// Callable from anywhere. It returns at once when a sync is already running, starts no
        /// thread during the 03:00 reboot check in kiosk mode, and otherwise hands the work to a
        /// new background thread. The outer catch covers only the code up to starting that thread;
        /// exceptions inside the thread are handled there.
        /// </summary>
        public static void Sync()
        {
            Log.Manager.Add("Hauptfenster", "Sync gestartet", Log.Type.Trace);
            try
            {
                // The start message above is logged even when this call is skipped. The syncing
                // flag is cleared only at the end of the background thread, so timer ticks during
                // a long sync do nothing.
                if (syncing)
                {
                    return;
                }

                // In kiosk mode, a tick inside the minute 03:00–03:00:59 reboots the machine
                // instead of syncing. With the minimum 30-second interval, one or two ticks fall
                // into that minute.
                if (System.DateTime.Now.Hour == 3 && System.DateTime.Now.Minute == 0 && Valnezo.Configuration.Terminal.kioskMode)
                {
                    Machine.Reboot();
                    return;
                }

                // Set before the thread starts, so a second call made right after this one already
                // sees the flag.
                syncing = true;

                new Thread(() =>
                {
                    try
                    {
                        // Each table syncs inside its own try/catch, in a fixed order. A failing
                        // step is logged as a warning and does not stop the steps after it.
                        Model.Sync();
                    }
                    catch (Exception ex1)
                    {
                        Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Model", ex1, Log.Type.Warning);
                    }

                    // Every step has the same pattern. If the config flag is set, the step syncs;
                    // if not, SyncResult marks it as successful with the message "Synchronisation
                    // deaktiviert", so a disabled table never counts as a failure.
                    if (Configuration.Sync.syncBenutzer)
                    {
                        try
                        {
                            Benutzer.Sync();
                        }
                        catch (Exception ex2)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Benutzer", ex2, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Benutzer = true;
                        Global.SyncResult.BenutzertMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncBenutzergruppen)
                    {
                        try
                        {
                            Benutzergruppe.Sync();
                        }
                        catch (Exception ex2)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Benutzergruppe", ex2, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Benutzergruppe = true;
                        Global.SyncResult.BenutzergruppeMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncProducts)
                    {
                        try
                        {
                            Artikel.Sync();
                        }
                        catch (Exception ex3)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Artikel", ex3, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Artikel = true;
                        Global.SyncResult.ArtikelMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncBeton)
                    {
                        try
                        {
                            Beton.Sync();
                        }
                        catch (Exception ex12)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Beton", ex12, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Beton = true;
                        Global.SyncResult.BetonMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncUsers)
                    {
                        try
                        {
                            Kunde.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Kunde", ex4, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Kunde = true;
                        Global.SyncResult.KundeMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncProduktkategorien)
                    {
                        try
                        {
                            ProduktKategorie.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing ProduktKategorie", ex4, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.ProduktKategorie = true;
                        Global.SyncResult.ProduktKategorieMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncProduktkategorienExtended)
                    {
                        try
                        {
                            ProduktKategorien.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing ProduktKategorien", ex4, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.ProduktKategorien = true;
                        Global.SyncResult.ProduktKategorienMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncInvoices)
                    {
                        try
                        {
                            Rechnung.Sync();
                        }
                        catch (Exception ex5)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Rechnung", ex5, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Rechnung = true;
                        Global.SyncResult.RechnungMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncStaffelpreise)
                    {
                        try
                        {
                            Staffelpreis.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Staffelpreis", ex4, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Staffelpreis = true;
                        Global.SyncResult.StaffelpreisMessage = "Synchronisation deaktiviert";
                    }
                    // One flag controls three related tables. Each still has its own try, so a
                    // failure in Rabattsatz does not skip RabattsatzArtikel or RabattsatzKunde.
                    if (Configuration.Sync.syncRabattsätze)
                    {
                        try
                        {
                            Rabattsatz.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Rabattsatz", ex4, Log.Type.Warning);
                        }
                        try
                        {
                            RabattsatzArtikel.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing RabattsatzArtikel", ex4, Log.Type.Warning);
                        }
                        try
                        {
                            RabattsatzKunde.Sync();
                        }
                        catch (Exception ex4)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing RabattsatzKunde", ex4, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Rabattsatz = true;
                        Global.SyncResult.RabattsatzMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.RabattsatzArtikel = true;
                        Global.SyncResult.RabattsatzArtikelMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.RabattsatzKunde = true;
                        Global.SyncResult.RabattsatzKundeMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncCarts)
                    {
                        try
                        {
                            // The full name is required here. In this static method, a plain
                            // Warenkorb would resolve to the form's instance field of the same
                            // name and would not compile; the same applies to Gebühren below.
                            Valnezo.LocalDatabase.Tables.Warenkorb.Sync();
                        }
                        catch (Exception ex6)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Warenkorb", ex6, Log.Type.Warning);
                        }
                        try
                        {
                            WarenkorbPosten.Sync();
                        }
                        catch (Exception ex6)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing WarenkorbPosten", ex6, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Warenkorb = true;
                        Global.SyncResult.WarenkorbMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.WarenkorbPosten = true;
                        Global.SyncResult.WarenkorbPostenMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncDokumente)
                    {
                        try
                        {
                            Dokument.Sync();
                        }
                        catch (Exception ex7)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Dokument", ex7, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Dokument = true;
                        Global.SyncResult.DokumentMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncFeiertage)
                    {
                        try
                        {
                            Feiertag.Sync();
                        }
                        catch (Exception ex8)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Feiertag", ex8, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Feiertag = true;
                        Global.SyncResult.FeiertagMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncGebühren)
                    {
                        try
                        {
                            Valnezo.LocalDatabase.Tables.Gebühren.Sync();
                        }
                        catch (Exception ex9)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Gebühren", ex9, Log.Type.Warning);
                        }
                        try
                        {
                            GebührenArtikel.Sync();
                        }
                        catch (Exception ex9)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing GebührenArtikel", ex9, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.Gebühren = true;
                        Global.SyncResult.GebührenMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.GebührenArtikel = true;
                        Global.SyncResult.GebührenArtikelMessage = "Synchronisation deaktiviert";
                    }
                    // Four tables share this flag, and each is synced and caught separately.
                    if (Configuration.Sync.syncExtendedBeton)
                    {
                        try
                        {
                            ExtendedBeton.Sync();
                        }
                        catch (Exception ex10)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing ExtendedBeton", ex10, Log.Type.Warning);
                        }
                        try
                        {
                            ExtendedBetonComponent.Sync();
                        }
                        catch (Exception ex10)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing ExtendedBetonComponent", ex10, Log.Type.Warning);
                        }
                        try
                        {
                            Komponente.Sync();
                        }
                        catch (Exception ex10)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Komponente", ex10, Log.Type.Warning);
                        }
                        try
                        {
                            Anlagenkonfiguration.Sync();
                        }
                        catch (Exception ex10)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Anlagenkonfiguration", ex10, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.ExtendedBeton = true;
                        Global.SyncResult.ExtendedBetonMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.ExtendedBetonComponent = true;
                        Global.SyncResult.ExtendedBetonComponentMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.Komponente = true;
                        Global.SyncResult.KomponenteMessage = "Synchronisation deaktiviert";
                        Global.SyncResult.Anlagenkonfiguation = true;
                        Global.SyncResult.AnlagenkonfiguationMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncZahlarten)
                    {
                        try
                        {
                            BarkaufArt.Sync();
                        }
                        catch (Exception ex11)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing BarkaufArt", ex11, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.BarkaufArt = true;
                        Global.SyncResult.BarkaufArtMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncECBelege)
                    {
                        try
                        {
                            ECBeleg.Sync();
                        }
                        catch (Exception ex13)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing ECBeleg", ex13, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.ECBeleg = true;
                        Global.SyncResult.ECBelegMessage = "Synchronisation deaktiviert";
                    }
                    if (Configuration.Sync.syncMischProtokoll)
                    {
                        try
                        {
                            MaschinenMixProtokoll.Sync();
                        }
                        catch (Exception ex14)
                        {
                            Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing MaschinenMixProtokoll", ex14, Log.Type.Warning);
                        }
                    }
                    else
                    {
                        Global.SyncResult.MaschinenMixProtokoll = true;
                        Global.SyncResult.MaschinenMixProtokollMessage = "Synchronisation deaktiviert";
                    }
                    // The terminal settings sync always runs, because no config flag controls it.
                    try
                    {
                        Program.SyncTerminalSettings(false);
                    }
                    catch (Exception ex15)
                    {
                        Log.Manager.Add("BRANELOR.Kasse.Forms.NewMainForm.Sync", "Error while syncing Terminal", ex15, Log.Type.Warning);
                    }
                    // The success message is reported through Global.ProgressForm once every step
                    // has finished. A failed step shows up only in the log, not in this callback.
                    Global.ProgressForm.ProgressCallback(_strings.BRANELOR_Kasse_Forms_NewMainForm_SyncSuccess, 0, 0, true);

                    // Clearing the flag here, at the very end of the thread, lets the next timer
                    // tick start a new sync.
                    syncing = false;
                    Log.Manager.Add("Hauptfenster", "Sync beendet", Log.Type.Trace);
                }).Start();
            }
            catch
            {

            }
        }
    }
}
