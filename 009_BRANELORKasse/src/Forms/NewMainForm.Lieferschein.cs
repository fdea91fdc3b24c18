/*
 * Drives the delivery note screen. Activate clears the tab control, calls Reset and shows the note
 * tab, and Reset builds a fresh preview and pauses local database sync. Format 1 is previewed in a
 * legacy WebBrowser, watched by a 5-second timer that retries Reset. Any other format uses a
 * WebView2 control showing the stored PDF for format 0 and the stored HTML otherwise. PrintCopy
 * prints the note and its copies in the way the format calls for and can export the PDF. Print and
 * Email then resume sync and move on to the pickup slips when the cart has EnthältBeton, otherwise
 * to the start screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Valnezo;
using static Valnezo.Machine;
using Valnezo.Log;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using Log = Valnezo.Log;
using LocalDatabase = Valnezo.LocalDatabase;
using Api = Valnezo.Api;
using Environment = System.Environment;
using Type = Valnezo.Log.Type;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface
    {
        internal partial class lieferschein
        {
            /// <summary>
            /// The preview for every format other than 1. Reset disposes and replaces it each time
            /// it runs.
            /// </summary>
            private Microsoft.Web.WebView2.WinForms.WebView2 Browser = null;
            /// <summary>
            /// The legacy preview, created by Reset only when Format is 1. PrintCopy prints through
            /// it when UsePrintHtml is off.
            /// </summary>
            private WebBrowser Browser2 = null;
            /// <summary>
            /// Set to 1 while the legacy preview loads and back to 0 by its Navigated handler. The
            /// watchdog retries only while it is above 0.
            /// </summary>
            internal int browsersToLoad = 0;

            /// <summary>
            /// Must run once before Activate, since Reset starts the timer created here and every
            /// method reads Parent.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.LieferscheinLogo.Image = Global.FromBase64String(Configuration.Print.logo);

                Parent.ResizeBegin += (s, e) => Parent.SuspendLayout();
                Parent.ResizeEnd += (s, e) => Parent.ResumeLayout(true);

				// The bool from PrintCopy is thrown away because a Click handler cannot return it.
				// Print checks it before moving on.
				Parent.LieferscheinPrintCopy.Click += (o, e) => { PrintCopy(o, e); };
                Parent.LieferscheinPrint.Click += Print;

                Parent.LieferscheinDruckerEinstellungen.Click += DruckeinstellungenZeigen;
                Parent.LieferscheinDruckerEinstellungen.Visible = false;

                // Skipping neither prints nor exports. Sales containing EnthältBeton continue to
                // the pickup slips, all others resume sync and go back to the start screen.
                Parent.LieferscheinSkip.Click += (o, e) =>
                {
                    Valnezo.Log.Manager.Add("Lieferschein", "Druck übersprungen", Type.Info);

                    if (Parent.Cart.EnthältBeton)
                    {
                        Parent.Abholbelege.Activate();
                    }
                    else
                    {
                        LocalDatabase.Manager.PauseSync = false;
                        Parent.Start.Activate();
                    }
                };

                Parent.LieferscheinEmail.Click += Email;

                // Watchdog for the legacy preview. It fires once per Reset, and if Navigated has
                // not fired within 5000 ms it calls Reset again, which restarts the timer and
                // retries, as long as the delivery note is still on screen.
                browserSTuckTimer = new System.Windows.Forms.Timer();
                browserSTuckTimer.Interval = 5000;
                browserSTuckTimer.Tick += (o, e) =>
                {
                    browserSTuckTimer.Stop();
                    if (browsersToLoad > 0 && Parent.TabControl.TabPages.Contains(Parent.LieferscheinTab))
                    {
                        Reset();
                    }
                };
            }

            /// <summary>
            /// After a failed PrintCopy nothing changes, so sync stays paused and the note stays on
            /// screen for a retry or a skip. On success sync resumes before the next screen is
            /// chosen.
            /// </summary>
            private void Print(object sender, EventArgs e)
            {
                // Druck und Plugins konfigurieren
                if (!PrintCopy(sender, e)) return;

                LocalDatabase.Manager.PauseSync = false;

                if (Parent.Cart.EnthältBeton)
                {
                    Parent.Abholbelege.Activate();
                }
                else
                {
                    Parent.Start.Activate();
                }
            }

            // Zeige Druckeinstellungen für diesen Bon
            private void DruckeinstellungenZeigen(object sender, EventArgs e)
            {
                Valnezo.Log.Manager.Add("Lieferschein", "Druckeinstellungen geöffnet", Type.Info);
            }

            /// <summary>
            /// Returns false only when the configured printer is offline. Otherwise it prints,
            /// exports if enabled and returns true. The three buttons are hidden and pictureBox2 is
            /// shown while it works, and all four are switched back at the end.
            /// </summary>
            private bool PrintCopy(object sender, EventArgs e)
            {
                // Prüfe Druckerverbindung
                if (!PrinterSpooler.IsPrinterOnline(Valnezo.Configuration.Print.Lieferscheine.Printer))
                {
                    MessageBox.Show(
                        "Der Drucker \"" +
                        Valnezo.Configuration.Print.Lieferscheine.Printer +
                        "\" ist offline.\r\n\r\n" +
                        "Bitte kontaktieren Sie das Personal.",
                        "Fehler",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    return false;
                }

                Log.Manager.Add("Lieferschein", "Druck gestartet", Type.Info);

                Parent.LieferscheinSkip.Visible = Parent.LieferscheinPrint.Visible = Parent.LieferscheinPrintCopy.Visible = false;
                Parent.pictureBox2.Visible = true;
                Parent.LieferscheinTab.Invalidate();
                // Refresh paints at once. The printing below runs on the UI thread, so a plain
                // Invalidate would not be painted until it finished.
                Parent.LieferscheinTab.Refresh();

                // Drucke Lieferschein
                if (Valnezo.Configuration.Print.Lieferscheine.Format == 0)
                {
                    Printer.PrintPDF(Valnezo.Configuration.Print.Lieferscheine.Printer, "", Parent.Cart.LieferscheinPDF.StoreLocally(), 1);
                    if (Valnezo.Configuration.License.features_copy_count)
                    {
                        if (Valnezo.Configuration.Print.Lieferscheine.Copies > 0)
						{
                            Printer.PrintPDF(Valnezo.Configuration.Print.Lieferscheine.CopyPrinterEnabled ? Valnezo.Configuration.Print.Lieferscheine.CopyPrinter : "", "", Parent.Cart.LieferscheinPDF.StoreLocally(), Valnezo.Configuration.Print.Lieferscheine.Copies);
						}
                    }
                }
                else
                {
                    // With UsePrintHtml the HTML goes once to the main printer and then once per
                    // copy to the copy printer, so Copies = 2 makes three jobs in all.
                    if (Valnezo.Configuration.Print.UsePrintHtml)
                    {
                        Valnezo.Printer.PrintHtml(Valnezo.Configuration.Print.Lieferscheine.Printer.Trim(), Parent.Cart.BonHtml.StoreLocally());

                        if (Valnezo.Configuration.License.features_copy_count)
                        {
                            if (Valnezo.Configuration.Print.Lieferscheine.Copies > 0)
                            {
                                for (int i = 0; i < Configuration.Print.Lieferscheine.Copies; i++)
                                {
                                    Printer.PrintHtml(Valnezo.Configuration.Print.Lieferscheine.CopyPrinter.Trim(), Parent.Cart.BonHtml.StoreLocally());
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without UsePrintHtml the legacy preview itself is printed, so the system
                        // default printer is switched first. Browser2 is set by Reset only when
                        // Format is 1.
                        if (!String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Lieferscheine.Printer))
                            PrinterSetter.SetDefaultPrinter(Valnezo.Configuration.Print.Lieferscheine.Printer);

                        Browser2.Print();

                        if (Valnezo.Configuration.License.features_copy_count && Valnezo.Configuration.Print.Lieferscheine.Copies > 0)
                        {
                            if (!String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Lieferscheine.CopyPrinter))
                                PrinterSetter.SetDefaultPrinter(Valnezo.Configuration.Print.Lieferscheine.CopyPrinter);

                            for (int i = 0; i< Configuration.Print.Lieferscheine.Copies; i++)
                            {
                                Printer.PrintHtml(Valnezo.Configuration.Print.Lieferscheine.CopyPrinter.Trim(), Parent.Cart.BonHtml.StoreLocally());
                                Browser2.Print();
                            }
                        }
                    }
                }

                // Exportiere wenn gewünscht
                if (Valnezo.Configuration.License.features_document_export && Valnezo.Configuration.Print.Lieferscheine.ExportDocuments)
                {
                    string outDir = Valnezo.Configuration.Print.Lieferscheine.ExportDirectory;

                    // if inexistent or null, set a default
                    if (String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Lieferscheine.ExportDirectory) ||
                        !System.IO.Directory.Exists(Valnezo.Configuration.Print.Lieferscheine.ExportDirectory))
                    {
                        MessageBox.Show(
                            Parent,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );

                        Valnezo.Log.Manager.Add("BRANELOR.Kasse.Forms.KassenBelegPanel::ctor",
                            "Das für den Dokument-Export vorgesehene Verzeichnis ist nicht aufrufbar. Das Dokument wird deshalb auf dem Desktop hinterlegt.",
                            Valnezo.Log.Type.Warn);

                        outDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }

                    string path = System.IO.Path.Combine(outDir,
                        String.Format((Parent.Cart.Bezahlung == PaymentType.Invoice) ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameInvoice : _strings.BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameDeliveryList, Parent.Cart.Record.NumberFormatted)
                    );
                    Parent.Cart.LieferscheinPDF.StoreLocally(path);

                    Valnezo.Log.Manager.Add("Lieferschein", "Exportiert nach " + path, Valnezo.Log.Type.Info);
                }

                // Showing the buttons again lets the user print another copy from the same screen.
                Parent.LieferscheinSkip.Visible = Parent.LieferscheinPrint.Visible = Parent.LieferscheinPrintCopy.Visible = true;
                Parent.pictureBox2.Visible = false;
                Parent.LieferscheinTab.Invalidate();
                Parent.LieferscheinTab.Refresh();

                return true;
            }

            /// <summary>
            /// Shows the delivery note screen. With skipPrinting set it prints straight away and
            /// never shows the tab; the layout is resumed before printing.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();

                Log.Manager.Add("UI", "Ansicht Lieferschein geladen", Type.Info);

                if (Valnezo.Configuration.Core.skipPrinting) {
                    Log.Manager.Add("Lieferschein", "Automatischer Druck via Einstellung", Type.Info);
                    Parent.ResumeLayout();
                    Print(null, EventArgs.Empty);
                } else {
                    // lastActivity is set to now each time the screen is shown.
                    Parent.lastActivity = DateTime.Now;

					while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);

					Parent.SelectLangauge(Parent.LieferscheinTab);

                    // Reset runs before the tab is added, so the new preview is already in the tab
                    // when it appears.
                    Reset();

                    // Key presses go to KeyPress for as long as this screen is active.
                    Parent.ActiveKeyPressHandler = KeyPress;
                    Parent.TabControl.TabPages.Add(Parent.LieferscheinTab);

                    // DoEvents lets the tab take its real size before the footer is pinned to its
                    // bottom edge. A 768-pixel tab with a 100-pixel footer puts the footer at y =
                    // 668.
                    Application.DoEvents();
					Parent.LieferscheinTab.Invalidate(true);
					Parent.LieferscheinFooter.Location = new Point(0, Parent.LieferscheinTab.Height - Parent.LieferscheinFooter.Height);

                    Parent.ResumeLayout();
                }
            }

            /// <summary>
            /// Rebuilds the preview from scratch: the old controls are removed and disposed, both
            /// fields are cleared and a new control is made for the current format. It also pauses
            /// sync and sets whether Email is visible, so it needs Init to have run and Parent.Cart
            /// to be filled.
            /// </summary>
            internal void Reset()
            {
                if (Browser != null)
                {
                    Parent.LieferscheinTab.Controls.Remove(Browser);
                    Browser.Dispose();
                }

                Browser = null;

                if (Browser2 != null)
                {
                    Parent.LieferscheinTab.Controls.Remove(Browser2);
                    Browser2.Dispose();
                }

                Browser2 = null;

                // The preview is centred horizontally. On a 1280-wide tab, the 372-pixel preview
                // starts at x = 640 - 186 = 454.
                var browserWidth = 0;

                if (Valnezo.Configuration.Print.Lieferscheine.Format == 0)
                    browserWidth = 1010;
                else
                    browserWidth = 372;

                // Sync is paused while the note is on screen; Print and Email resume it, Skip only
                // when it returns to the start screen.
                LocalDatabase.Manager.PauseSync = true;

                if (Valnezo.Configuration.Print.Lieferscheine.Format == 1)
                {
                    // The watchdog starts before navigation begins, so its 5000 ms count from the
                    // start of this load.
                    browserSTuckTimer.Start();

					// Print stays hidden until Navigated fires, so neither the button nor Return
					// can print a half-loaded preview.
					Parent.LieferscheinPrint.Visible = false;
                    var browser2 = new WebBrowser();
                    browsersToLoad = 1;

                    Parent.LieferscheinTab.Controls.Add(browser2);

                    browser2.Location = new Point(Parent.LieferscheinTab.Size.Width / 2 - browserWidth / 2, 23);

					browser2.Size = new Size(browserWidth,
                            Parent.LieferscheinTab.Size.Height - 186);

			
					browser2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
                    browser2.Navigated += (o, e) =>
                    {
                        browsersToLoad = 0;
                        Parent.LieferscheinPrint.Visible = true;
                    };

                    if (Valnezo.Configuration.Print.Lieferscheine.Format == 0)
                        Parent.Cart.LieferscheinPDF.StoreLocally();
                    else
                        Parent.Cart.BonHtml.StoreLocally();

					// small workaround because the printed values are buggy and old if no delay is there
					_ = System.Threading.Tasks.Task.Run(async () => {
						await System.Threading.Tasks.Task.Delay(250);
						// BeginInvoke moves the navigation back to the UI thread. The delayed task
						// runs on the thread pool, and WinForms controls must be used from the
						// thread that created them.
						Parent.BeginInvoke(new Action(() => {
							browser2.Navigate(Parent.Cart.BonHtml.StoreLocally());
						}));
				    });

                    Browser2 = browser2;
                }
                else
                {
					Parent.LieferscheinPrint.Visible = true;

                    // The async lambda runs only up to its first await and then returns. Reset
                    // therefore finishes, including the sync and Email settings below, before the
                    // WebView2 control is added and stored in Browser.
                    new Action(async () =>
                    {
                        // The WebView2 user data folder is set to the system temp path.
                        Microsoft.Web.WebView2.Core.CoreWebView2Environment env = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, System.IO.Path.GetTempPath(), null);
                        if (Valnezo.Configuration.Print.Lieferscheine.Format == 0)
                        {
                            Parent.Cart.LieferscheinPDF.StoreLocally();
                        }
                        else
                        {
                            Parent.Cart.BonHtml.StoreLocally();
                        }

                        var browser = new Microsoft.Web.WebView2.WinForms.WebView2();
                        // Initialization is not awaited. The continuation only reads the result,
                        // so a failure is written to the console instead of being thrown.
                        var result = browser.EnsureCoreWebView2Async(env).GetAwaiter();
                        result.OnCompleted(() =>
                        {
                            try
                            {
                                result.GetResult();
                            }
                            catch (Exception x)
                            {
                                Console.WriteLine(x);
                            }
                        });

                        browser.Location = new Point(Parent.LieferscheinTab.Size.Width / 2 - browserWidth / 2, 23);

                        browser.Size = new Size(browserWidth,
                                Parent.LieferscheinTab.Size.Height - 186);

                        browser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;

                        // Setting Source navigates to the stored file's path: the PDF for format 0
                        // and the HTML otherwise.
                        browser.Source = new Uri(Valnezo.Configuration.Print.Lieferscheine.Format == 0 ? Parent.Cart.LieferscheinPDF.StoreLocally() : Parent.Cart.BonHtml.StoreLocally());
                        Parent.LieferscheinTab.Controls.Add(browser);

                        Browser = browser;
                    }).Invoke();
                }

                Parent.LieferscheinDruckerEinstellungen.Visible = false;
                // Email is offered only when it is enabled and the current customer exists with a
                // non-blank address.
                Parent.LieferscheinEmail.Visible = Valnezo.Configuration.Print.Lieferscheine.EnableEmail && Parent.CurrentCustomer != null && !string.IsNullOrWhiteSpace(Parent.CurrentCustomer.EMail);
            }

            /// <summary>
            /// Keys already handled elsewhere are ignored. Every other key is marked handled,
            /// including ESC, which does nothing, and unknown keys, which beep. Each action fires
            /// only when its button is visible.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled) return;

                switch (args.KeyChar)
                {
                    case (char)27:      // ESC
                        break;

                    case '\r':          // RETURN
                        Log.Manager.Add("Lieferschein", "Druck via RETURN", Type.Info);
                        if (Parent.LieferscheinPrint.Visible == true)
                            Parent.LieferscheinPrint.PerformClick();

                        break;

                    case 'c':           // Copy
                        Log.Manager.Add("Lieferschein", "Kopie-Druck via [C]", Type.Info);

                        if (Parent.LieferscheinPrintCopy.Visible == true)
                            Parent.LieferscheinPrintCopy.PerformClick();

                        break;

                    case 's':           // Show settings
                        Log.Manager.Add("Lieferschein", "Druckeinstellungen via [S]", Type.Info);

                        if (Parent.LieferscheinDruckerEinstellungen.Visible == true)
                            Parent.LieferscheinDruckerEinstellungen.PerformClick();

                        break;
                    default:
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }

                args.Handled = true;
            }

            /// <summary>
            /// Hides the buttons, resumes sync and waits until any running sync ends, then syncs
            /// invoices, carts, cart items and documents before sending. An existing invoice is
            /// mailed through Bills, otherwise the order through Orders, and an EmailFormat of 0
            /// passes true. On success it moves on the same way Print does. On an error it shows a
            /// message and stays on this screen.
            /// </summary>
            private void Email(object sender, EventArgs e)
            {
                Log.Manager.Add("Lieferschein", "Lieferschein E-Mail-Versand gestartet", Valnezo.Log.Type.Info);

                Parent.LieferscheinEmail.Visible = Parent.LieferscheinPrint.Visible = Parent.LieferscheinPrintCopy.Visible = false;
                Parent.Invalidate();
                Application.DoEvents();

                // The invoice is looked up before the sync. A null result selects the order mail
                // path below.
                Rechnung cRec = Rechnung.NachId(Parent.Cart.Record.Invoice.Value);

                // Sicherstellen, dass Datenbank und Druck durchgelaufen sind
                Valnezo.LocalDatabase.Manager.PauseSync = false;
                while (Valnezo.LocalDatabase.Manager.Syncing) Application.DoEvents();

                Valnezo.LocalDatabase.Tables.Rechnung.Sync();
                Valnezo.LocalDatabase.Tables.Warenkorb.Sync();
                Valnezo.LocalDatabase.Tables.WarenkorbPosten.Sync();
                Valnezo.LocalDatabase.Tables.Dokument.Sync();

                if (cRec != null)
				{
					try
					{
                        Api.Bills.SendMail(cRec, Valnezo.Configuration.Print.Lieferscheine.EmailFormat == 0);
					    Log.Manager.Add("Lieferschein", "Lieferschein E-Mail-Versand erfolgreich", Valnezo.Log.Type.Info);

					    if (Parent.Cart.EnthältBeton)
					    {
						    Parent.Abholbelege.Activate();
					    }
					    else
					    {
						    Parent.Start.Activate();
					    }
                    }
                    catch (Api.Bills.MissingSmtpException)
					{
						Valnezo.Log.Manager.Add("Lieferschein", "Es wurden keine SMTP - Zugangsdaten hinterlegt.", Valnezo.Log.Type.Info);
						MessageBox.Show(Parent, "Es wurden keine SMTP-Zugangsdaten hinterlegt.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception)
                    {
                        Valnezo.Log.Manager.Add("Lieferschein", "Beim Versand ist ein unbekannter Fehler aufgetreten.", Valnezo.Log.Type.Info);
                        MessageBox.Show(Parent, "Beim Versand ist ein unbekannter Fehler aufgetreten.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
					try
					{
                        Api.Orders.SendMail(Parent.Cart.Record, Valnezo.Configuration.Print.Lieferscheine.EmailFormat == 0);
                        Log.Manager.Add("Lieferschein", "Lieferschein E-Mail-Versand erfolgreich", Valnezo.Log.Type.Info);

                        if (Parent.Cart.EnthältBeton)
                        {
                            Parent.Abholbelege.Activate();
                        }
                        else
                        {
                            Parent.Start.Activate();
                        }
                        
                    }
                    catch (Api.Orders.MissingSmtpException)
                    {
                        Valnezo.Log.Manager.Add("Lieferschein", "Es wurden keine SMTP - Zugangsdaten hinterlegt.", Valnezo.Log.Type.Info);
                        MessageBox.Show(Parent, "Es wurden keine SMTP-Zugangsdaten hinterlegt.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception)
                    {
                        Valnezo.Log.Manager.Add("Lieferschein", "Beim Versand ist ein unbekannter Fehler aufgetreten.", Valnezo.Log.Type.Info);
                        MessageBox.Show(Parent, "Beim Versand ist ein unbekannter Fehler aufgetreten.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Exportiere wenn gewünscht
                if (Valnezo.Configuration.License.features_document_export && Valnezo.Configuration.Print.Lieferscheine.ExportDocuments)
                {
                    string outDir = Valnezo.Configuration.Print.Lieferscheine.ExportDirectory;

                    // if inexistent or null, set a default
                    if (String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Lieferscheine.ExportDirectory) ||
                        !System.IO.Directory.Exists(Valnezo.Configuration.Print.Lieferscheine.ExportDirectory))
                    {
                        MessageBox.Show(
                            Parent,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );

                        Valnezo.Log.Manager.Add("BRANELOR.Kasse.Forms.KassenBelegPanel::ctor",
                            "Das für den Dokument-Export vorgesehene Verzeichnis ist nicht aufrufbar. Das Dokument wird deshalb auf dem Desktop hinterlegt.",
                            Valnezo.Log.Type.Warn);

                        outDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }

                    string path = System.IO.Path.Combine(
                        outDir,
                        String.Format((Parent.Cart.Bezahlung == PaymentType.Invoice) ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameInvoice : _strings.BRANELOR_Kasse_Forms_NewMainForm_Lieferschein_FilenameDeliveryList, Parent.Cart.Record.NumberFormatted)
                    );
                    Parent.Cart.LieferscheinPDF.StoreLocally(path);

                    Valnezo.Log.Manager.Add("Lieferschein", "Exportiert nach " + path, Valnezo.Log.Type.Info);

                }

				// Shows the buttons again, so the user can retry after a failed send.
				Parent.LieferscheinEmail.Visible = Parent.LieferscheinPrint.Visible = Parent.LieferscheinPrintCopy.Visible = true;

                Parent.Invalidate();
                Application.DoEvents();
            }
        }
    }
}
