/*
 * Drives two kiosk screens for choosing a customer: a name search that lists matches six at a
 * time, and a customer-number screen with a service-PIN check that can also be filled from a
 * serial NFC reader or a serial QR code reader. The cart part returns, per qualifying cart item,
 * its pickup documents. Picking a search result activates the number screen and calls SetCustomer,
 * which fills the number field and runs the same SelectCustomer path as manual entry. Both readers
 * are polled by WinForms timers every 250 ms. Leaving the number screen by cancel, search or
 * confirm stops the timers and closes the ports. Scans repeating the last UUID or GUID are
 * ignored, and Activate clears the stored GUID.
 */
using Valnezo;
using Valnezo.Controls;
using Valnezo.Forms;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Application = System.Windows.Forms.Application;
using Log = Valnezo.Log;
using Controls = Valnezo.Controls;
using Configuration = Valnezo.Configuration;
using Manager = Valnezo.Log.Manager;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form,
        ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Returns one document from BonAbholbelegeHtml per qualifying item, in Items order,
            /// using the cart item itself as the key; items whose Artikel is null are skipped.
            /// </summary>
            public List<Dokument> GetAbholBons()
            {
                List<Dokument> bons = new List<Dokument>();
                // Without a Record the items are not inspected and the caller gets an empty list,
                // never null.
                if (Record == null)
                    return bons;

                foreach (CartItem item in Items) {
                    if (item.Artikel == null)
                        continue;

                    // An item qualifies if at least one of the two nullable ids holds a value
                    // other than Guid.Empty; null or Guid.Empty in both excludes it.
                    if ((item.Artikel.Beton.HasValue && item.Artikel.Beton.Value != Guid.Empty)
                        || (item.Artikel.ExtendedBeton.HasValue && item.Artikel.ExtendedBeton.Value != Guid.Empty))
                        bons.Add(BonAbholbelegeHtml[item]);
                }

                return bons;
            }

            /// <summary>
            /// Same filter as GetAbholBons but takes documents from A4AbholbelegePdf, so for one
            /// cart state both lists have the same length and item order.
            /// </summary>
            public List<Dokument> GetAbholLieferscheine()
            {
                List<Dokument> lieferscheine = new List<Dokument>();
                if (Record == null)
                    return lieferscheine;

                foreach (CartItem item in Items) {
                    if (item.Artikel == null)
                        continue;

                    if ((item.Artikel.Beton.HasValue && item.Artikel.Beton.Value != Guid.Empty)
                        || (item.Artikel.ExtendedBeton.HasValue && item.Artikel.ExtendedBeton.Value != Guid.Empty))
                        lieferscheine.Add(A4AbholbelegePdf[item]);
                }

                return lieferscheine;
            }
        }

        /// <summary>
        /// Search screen state: the full customer list, the current matches and the page shown on
        /// six result buttons.
        /// </summary>
        internal class kundensuche
        {
            private NewMainForm Parent;
            /// <summary>
            /// Reloaded from Kunde.Alle() on every Reset, so customers added since the last visit
            /// appear the next time the screen opens.
            /// </summary>
            private GuidRecordCollection<Kunde> customers;
            /// <summary>
            /// Matches of the last Search in the enumeration order of customers; DrawResults shows
            /// a six-item window of it.
            /// </summary>
            private List<Kunde> result;
            /// <summary>
            /// Page is 1-based; with no matches pages becomes 0 while page stays 1, which hides
            /// both paging buttons.
            /// </summary>
            private int page = 1;
            private int pages = 1;
            /// <summary>
            /// Equals the number of result buttons handled in DrawResults; changing it needs
            /// matching buttons there.
            /// </summary>
            private const int itemsPerPage = 6;

            /// <summary>
            /// Wires all handlers with +=, so it must run once and before Activate, which relies on
            /// Parent being set.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.KundensucheLogo.Image = Valnezo.Global.FromBase64String(Configuration.Print.logo);

                // Cancel returns to the customer number screen without choosing anyone.
                Parent.KundensucheAbbruch.Click += (object sender, EventArgs args) => {
                    Manager.Add("Kundensuche", "Abbruch via Button", Log.Type.Information);
                    Parent.Kundenwahl.Activate();
                };
                Parent.KundensuchePrev.Click += PreviousResults;
                Parent.KundensucheNext.Click += NextResults;
                // All six buttons share one handler, which identifies the customer from the
                // button's text.
                Parent.KundensucheResult1.Click += SelectCustomer;
                Parent.KundensucheResult2.Click += SelectCustomer;
                Parent.KundensucheResult3.Click += SelectCustomer;
                Parent.KundensucheResult4.Click += SelectCustomer;
                Parent.KundensucheResult5.Click += SelectCustomer;
                Parent.KundensucheResult6.Click += SelectCustomer;
                // Empty strings from the on-screen keyboard are ignored; every other addition
                // reruns the full search on the whole text.
                Parent.KundensucheKeyboard.OnStringAdded += (object sender, Controls.Keyboard.StringAddedEventArgs args) => {
                    if (args.Value == "") return;
                    Parent.KundensucheNameText.Text += args.Value;
                    Search(Parent.KundensucheNameText.Text);
                };
                // On an empty field backspace does nothing and no search runs.
                Parent.KundensucheKeyboard.OnBackspacePressed += (object sender, EventArgs args) => {
                    if (Parent.KundensucheNameText.Text.Length > 0) {
                        Parent.KundensucheNameText.Text = Parent.KundensucheNameText.Text.Substring(0, Parent.KundensucheNameText.Text.Length - 1);
                        Search(Parent.KundensucheNameText.Text);
                    }
                };
            }

            /// <summary>
            /// Looks for the first customer whose ToString equals the clicked button's text, rather
            /// than reading the Tag set by DrawResults; with two customers of the same display text
            /// the first in enumeration order wins, and with no match nothing happens. The sender
            /// must be a CustomButton or the cast throws.
            /// </summary>
            private void SelectCustomer(object sender, EventArgs e)
            {
                foreach (KeyValuePair<Guid, Kunde> customer in customers) {
                    if (customer.Value.ToString() == ((Controls.CustomButton)sender).Text) {
                        // The number screen is activated first so that SetCustomer, and the lookup
                        // it triggers, run on the freshly reset screen.
                        Parent.Kundenwahl.Activate();
                        Parent.Kundenwahl.SetCustomer(customer.Value);
                        Manager.Add("Kundensuche", "Kunde ausgewählt: " + customer.Value.ToString(), Log.Type.Information);
                        return;
                    }
                }
            }

            /// <summary>
            /// Shows the search screen: clears all tabs, applies the language, resets the state,
            /// routes key presses here and then adds the tab, all inside a suspended layout.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();

                Log.Manager.Add("UI", "Ansicht Kundensuche geladen", Log.Type.Information);

                // Letzte Aktion zurücksetzen
                Parent.lastActivity = DateTime.Now;

                // Tabs entfernen
                while (Parent.TabControl.TabPages.Count > 0)
                    Parent.TabControl.TabPages.RemoveAt(0);

                // Language is applied before the tab is added, so it shows up already translated.
                Parent.SelectLangauge(Parent.KundensucheTab);

                // Reset reloads the customer list and hides all result buttons until the first
                // keystroke.
                Reset();

                // Physical keyboard input is sent to this screen's KeyPress from now on.
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.KundensucheTab);
                // Pending window messages are processed after the tab is added and before the
                // footer position is computed from the tab's Height.
                Application.DoEvents();
                Parent.KundensucheTab.Invalidate(true);
                // Pins the footer to the bottom edge: a tab 768 high with a footer 100 high puts
                // it at Y = 668.
                Parent.KundensucheFooter.Location = new Point(0, Parent.KundensucheTab.Height - Parent.KundensucheFooter.Height);

                Parent.ResumeLayout();
            }

            /// <summary>
            /// Handles hardware keys: Back is passed to the on-screen keyboard's BackspacePressed,
            /// Escape cancels to the number screen, printable characters are appended and searched.
            /// Keys already handled by an earlier handler are left alone.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                    return;

                switch (args.KeyChar) {
                    case (char)Keys.Back:
                        Parent.KundensucheKeyboard.BackspacePressed(sender, args);
                        args.Handled = true;
                        break;
                    case (char)Keys.Escape:
                        Manager.Add("Kundensuche", "Abbruch via ESC", Log.Type.Information);
                        Parent.Kundenwahl.Activate();
                        args.Handled = true;
                        break;
                    default:
                        // Codes up to 31 are control characters: 'a' (97) is appended, while Enter
                        // (13) and Tab (9) fall through unhandled.
                        if (args.KeyChar > 31) {
                            Parent.KundensucheNameText.Text += args.KeyChar.ToString();
                            Search(Parent.KundensucheNameText.Text);
                            // Notifies the on-screen keyboard of the hardware keystroke after the
                            // text and search are updated.
                            Parent.KundensucheKeyboard.KeyPressed();
                            args.Handled = true;
                        }
                        break;
                }
            }

            /// <summary>
            /// Clears the input and hides the paging and result buttons, then reloads all customers
            /// and empties the matches; page and pages keep their old values until the next Search
            /// sets them.
            /// </summary>
            internal void Reset()
            {
                Parent.KundensucheKeyboard.Reset();
                Parent.KundensucheNameText.Text = "";

                Parent.KundensucheNext.Visible = false;
                Parent.KundensuchePrev.Visible = false;
                Parent.KundensucheResult1.Visible = false;
                Parent.KundensucheResult2.Visible = false;
                Parent.KundensucheResult3.Visible = false;
                Parent.KundensucheResult4.Visible = false;
                Parent.KundensucheResult5.Visible = false;
                Parent.KundensucheResult6.Visible = false;

                // Each Reset therefore queries the full customer list again.
                customers = Kunde.Alle();
                result = new List<Kunde>();

                Parent.KundensucheKeyboard.Reset();
            }

            /// <summary>
            /// Case-insensitive substring match on each customer's ToString, using current-culture
            /// lowercasing; typing "mü" matches "Müller". An empty text matches every customer,
            /// since Contains("") is true.
            /// </summary>
            private void Search(string text)
            {
                // Counts each search as user activity for the form's lastActivity.
                Parent.lastActivity = DateTime.Now;
                string compareText = text.ToLower();

                // Results are rebuilt from scratch, so each search goes over the whole customer
                // list.
                result.Clear();

                foreach (KeyValuePair<Guid, Kunde> customer in customers) {
                    if (customer.Value.ToString().ToLower().Contains(compareText)) {
                        result.Add(customer.Value);
                    }
                }

                // Each new search starts at the first page.
                page = 1;
                // Ceiling division by six: 13 matches give 2 + 1 = 3 pages, 12 give 2, 0 give 0.
                pages = (result.Count / itemsPerPage) + ((result.Count % itemsPerPage) > 0 ? 1 : 0);

                DrawResults();
            }

            /// <summary>
            /// Moves forward only while pages remain, so extra clicks on the last page do nothing.
            /// </summary>
            private void NextResults(object sender, EventArgs e)
            {
                if (page < pages) {
                    page++;
                    DrawResults();
                }
            }

            /// <summary>
            /// Stops at page 1; the button is hidden there anyway by DrawResults.
            /// </summary>
            private void PreviousResults(object sender, EventArgs e)
            {
                if (page > 1) {
                    page--;
                    DrawResults();
                }
            }

            /// <summary>
            /// Shows the current page: paging buttons by position, and button n visible only if
            /// result has an entry at offset + n - 1. For 13 matches on page 3 the offset is 12, so
            /// only the first button shows, holding result[12], and Next is hidden.
            /// </summary>
            private void DrawResults()
            {
                Parent.lastActivity = DateTime.Now;
                Parent.KundensucheNext.Visible = (pages > page);
                Parent.KundensuchePrev.Visible = (page > 1);

                // Zero-based index of the first entry on this page: page 2 starts at 6.
                int offset = (page - 1) * itemsPerPage;

                // A button is visible exactly when its index exists, so the later Tag/Text blocks
                // never index past the end of result.
                Parent.KundensucheResult1.Visible = (result.Count > offset);
                Parent.KundensucheResult2.Visible = (result.Count > 1 + offset);
                Parent.KundensucheResult3.Visible = (result.Count > 2 + offset);
                Parent.KundensucheResult4.Visible = (result.Count > 3 + offset);
                Parent.KundensucheResult5.Visible = (result.Count > 4 + offset);
                Parent.KundensucheResult6.Visible = (result.Count > 5 + offset);

                // Tag keeps the Kunde and Text its display string; hidden buttons keep the values
                // from an earlier page but cannot be clicked.
                if (result.Count > offset) {
                    Parent.KundensucheResult1.Tag = result[offset];
                    Parent.KundensucheResult1.Text = result[offset].ToString();
                }
                if (result.Count > 1 + offset) {
                    Parent.KundensucheResult2.Tag = result[1 + offset];
                    Parent.KundensucheResult2.Text = result[1 + offset].ToString();
                }
                if (result.Count > 2 + offset) {
                    Parent.KundensucheResult3.Tag = result[2 + offset];
                    Parent.KundensucheResult3.Text = result[2 + offset].ToString();

                }
                if (result.Count > 3 + offset) {
                    Parent.KundensucheResult4.Tag = result[3 + offset];
                    Parent.KundensucheResult4.Text = result[3 + offset].ToString();
                }
                if (result.Count > 4 + offset) {
                    Parent.KundensucheResult5.Tag = result[4 + offset];
                    Parent.KundensucheResult5.Text = result[4 + offset].ToString();
                }
                if (result.Count > 5 + offset) {
                    Parent.KundensucheResult6.Tag = result[5 + offset];
                    Parent.KundensucheResult6.Text = result[5 + offset].ToString();
                }
            }
        }
    }

    public partial class NewMainForm : Form,
        ProgressHandlingFormInterface
    {
        internal partial class kundenwahl
        {
            /// <summary>
            /// Customer number screen: number and PIN entry, lockout countdown after a wrong PIN,
            /// and the two serial readers.
            /// </summary>
            private NewMainForm Parent;

            private INumberField activeTextBox;
            /// <summary>
            /// Ticks while a wrong-PIN lockout runs; loginWaitTime is the absolute moment the
            /// lockout ends.
            /// </summary>
            private Timer loginWaitTimeTimer;
            private DateTime loginWaitTime;

            /// <summary>
            /// Created by OpenComPort and OpenComPort2; the leave handlers stop the timers and
            /// close the ports.
            /// </summary>
            internal SerialPort rfidPort;
            internal Timer rfidTimer;
            internal SerialPort qrcodePort;
            internal Timer qrcodeTimer;

            /// <summary>
            /// Wires the buttons, the number and PIN fields and the lockout timer; all
            /// subscriptions use +=, so this must run once.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.KundewahlLogo.Image = Valnezo.Global.FromBase64String(Configuration.Print.logo);

                loginWaitTimeTimer = new Timer();
                // 100 ms ticks keep the seconds shown on the lockout label current; the timer is
                // started only by a wrong PIN.
                loginWaitTimeTimer.Interval = 100;

                // Each reader is shut down in its own try with an empty catch, so a reader that
                // was never opened (null timer or port) or an already closed port cannot stop
                // navigation back to Start.
                Parent.KundenwahlAbbruch.Click += (object sender, EventArgs args) => {
                    Manager.Add("Kundenwahl", "Abbruch geklickt", Log.Type.Information);
                    if (Configuration.Nfc.Aktiv) {
                        try {
                            Manager.Add("NFC", "gestoppt", Log.Type.Information);
                            rfidTimer.Stop();
                            rfidPort.Close();
                        } catch { }
                    }
                    if (Configuration.BarcodeReader.Aktiv) {
                        try {
                            Manager.Add("QRCode-Leser", "gestoppt", Log.Type.Information);
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        } catch { }
                    }
                    Parent.Start.Activate();
                };

                // Only resets this screen; the readers stay open and keep polling.
                Parent.KundenwahlAndererKundeButton.Click += (object sender, EventArgs args) => {
                    Manager.Add("Kundenwahl", "Kunde wechseln geklickt", Log.Type.Information);
                    Reset();
                };
                // Shuts the readers down like cancel before switching to the name search.
                Parent.KundenwahlKundeSuchenButton.Click += (object sender, EventArgs args) => {
                    Manager.Add("Kundenwahl", "Suche geklickt", Log.Type.Information);
                    if (Configuration.Nfc.Aktiv) {
                        try {
                            Manager.Add("NFC", "gestoppt", Log.Type.Information);
                            rfidTimer.Stop();
                            rfidPort.Close();
                        } catch { }
                    }
                    if (Configuration.BarcodeReader.Aktiv) {
                        try {
                            Manager.Add("QRCode-Leser", "gestoppt", Log.Type.Information);
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        } catch { }
                    }
                    Parent.Kundensuche.Activate();
                };
                // Clears only the customer number field; the PIN field is untouched.
                Parent.KundenwahlClrButton.Click += (object sender, EventArgs args) => {
                    Parent.KundenwahlKundennummerTextBox.Reset();
                };
                // Shuts the readers down, then kioskMode decides which product screen follows.
                Parent.KundenwahlBestätigenButton.Click += (object sender, EventArgs args) => {
                    Manager.Add("Kundenwahl", "Weiter geklickt", Log.Type.Information);
                    if (Configuration.Nfc.Aktiv) {
                        try {
                            Manager.Add("NFC", "gestoppt", Log.Type.Information);
                            rfidTimer.Stop();
                            rfidPort.Close();
                        } catch { }
                    }
                    if (Configuration.BarcodeReader.Aktiv) {
                        try {
                            Manager.Add("QRCode-Leser", "gestoppt", Log.Type.Information);
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        } catch { }
                    }

                    if (Configuration.Terminal.kioskMode)
                        Parent.Produktsuche.Activate();
                    else
                        Parent.Produktauswahl.Activate();
                };
                // All ten digit buttons share ButtonPress, which tells them apart by sender.
                Parent.Kundenwahl0Button.Click += ButtonPress;
                Parent.Kundenwahl1Button.Click += ButtonPress;
                Parent.Kundenwahl2Button.Click += ButtonPress;
                Parent.Kundenwahl3Button.Click += ButtonPress;
                Parent.Kundenwahl4Button.Click += ButtonPress;
                Parent.Kundenwahl5Button.Click += ButtonPress;
                Parent.Kundenwahl6Button.Click += ButtonPress;
                Parent.Kundenwahl7Button.Click += ButtonPress;
                Parent.Kundenwahl8Button.Click += ButtonPress;
                Parent.Kundenwahl9Button.Click += ButtonPress;

                // A completed number field runs the SelectCustomer overload that takes the event
                // args; the readers use the overload that takes a Kunde.
                Parent.KundenwahlKundennummerTextBox.OnPinFieldCompleted += (object sender, PinFieldCompletedEventArgs value) => SelectCustomer(value);
                // Remaining lockout time: 1.26 s after a 5 s lockout began, 3.74 s remain and
                // Math.Round shows 4. Once it drops below zero the timer stops, the error is
                // hidden and the PIN field is cleared for a new try.
                loginWaitTimeTimer.Tick += (object sender, EventArgs args) => {
                    double seconds = (loginWaitTime - DateTime.Now).TotalSeconds;

                    if (seconds < 0) {
                        loginWaitTimeTimer.Stop();
                        Parent.KundenwahlErrorLabel.Visible = false;
                        Parent.KundenwahlPinTextBox.Reset();
                    } else {
                        Parent.KundenwahlErrorLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_LoginFailed, System.Math.Round(seconds));
                    }
                };
                // Checks the PIN against the form's CurrentCustomer, which must be set by then. A
                // correct PIN reveals the change and confirm buttons; a wrong one hides them and
                // starts the lockout.
                Parent.KundenwahlPinTextBox.OnPinFieldCompleted += (object sender, PinFieldCompletedEventArgs args) => {
                    if (Parent.CurrentCustomer.PrüfeServicePin(args.Value)) {
                        Manager.Add("Kundenwahl", "PIN korrekt", Log.Type.Information);
                        Parent.KundenwahlAndererKundeButton.Visible = true;
                        Parent.KundenwahlBestätigenButton.Visible = true;
                    } else {
                        Manager.Add("Kundenwahl", "PIN falsch", Log.Type.Information);
                        Parent.KundenwahlErrorLabel.Visible = true;
                        // A further wrong PIN restarts the lockout with a new end time counted
                        // from now; Start on an already running timer keeps it running.
                        loginWaitTime = DateTime.Now.AddSeconds(Configuration.Core.FailedLoginWaitTime);
                        loginWaitTimeTimer.Start();
                        Parent.KundenwahlAndererKundeButton.Visible = false;
                        Parent.KundenwahlBestätigenButton.Visible = false;
                    }
                };
            }

            /// <summary>
            /// Fills the number field and runs the same lookup as manual entry. Without
            /// useLocalReference the number is padded to ten digits, so 4711 becomes "0000004711".
            /// </summary>
            internal void SetCustomer(Kunde customer)
            {
                Parent.KundenwahlKundennummerTextBox.Text = Configuration.Core.useLocalReference ? customer.LocalReference.ToString() : customer.Number.ToString().PadLeft(10, '0');
                SelectCustomer(new PinFieldCompletedEventArgs(Parent.KundenwahlKundennummerTextBox.Text));
            }

            /// <summary>
            /// Shows the number screen the same way as the search screen does; clearing
            /// lastUserGuid first means a QR code scanned before will be accepted again.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                lastUserGuid = Guid.Empty;

                Log.Manager.Add("UI", "Ansicht Kundenwahl geladen", Log.Type.Information);

                // Letzte Aktion zurücksetzen
                Parent.lastActivity = DateTime.Now;

                // Tabs entfernen
                while (Parent.TabControl.TabPages.Count > 0)
                    Parent.TabControl.TabPages.RemoveAt(0);

                Parent.SelectLangauge(Parent.KundenwahlTab);

                Reset();

                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.KundenwahlTab);
                Application.DoEvents();
                Parent.KundenwahlTab.Invalidate(true);
                Parent.KundenwahlFooter.Location = new Point(0, Parent.KundenwahlTab.Height - Parent.KundenwahlFooter.Height);

                Parent.ResumeLayout();
            }

            /// <summary>
            /// Opens the NFC reader from the Nfc settings and starts a two-phase poll: one tick
            /// sends a fixed command string, the next reads the reply. Any exception during setup,
            /// such as a failed int.Parse or Open, is logged and no timer is created.
            /// </summary>
            internal void OpenComPort()
            {
                Manager.Add("Kundenwahl", "RFID Leser gestartet", Log.Type.Information);

                try {
                    // Parity strings must match exactly and are case-sensitive; anything else
                    // keeps Parity.None.
                    Parity parity = Parity.None;

                    switch (Configuration.Nfc.Parity) {
                        case "Odd":
                            parity = Parity.Odd;
                            break;
                        case "Even":
                            parity = Parity.Even;
                            break;
                        case "Mark":
                            parity = Parity.Mark;
                            break;
                        case "Space":
                            parity = Parity.Space;
                            break;
                    }

                    // Stop bits are read as "1", "1,5" (with a comma) or "2"; any other value
                    // keeps StopBits.None.
                    StopBits stopBits = StopBits.None;

                    switch (Configuration.Nfc.StopBits) {
                        case "1":
                            stopBits = StopBits.One;
                            break;
                        case "1,5":
                            stopBits = StopBits.OnePointFive;
                            break;
                        case "2":
                            stopBits = StopBits.Two;
                            break;
                    }

                    // Baud and DataBits must be plain integers; otherwise int.Parse throws and the
                    // outer catch logs it. Reads and writes time out after 250 ms.
                    rfidPort = new SerialPort
                    {
                        PortName = Configuration.Nfc.Port,
                        BaudRate = int.Parse(Configuration.Nfc.Baud),
                        Parity = parity,
                        DataBits = int.Parse(Configuration.Nfc.DataBits),
                        StopBits = stopBits,
                        Handshake = Handshake.None,

                        ReadTimeout = 250,
                        WriteTimeout = 250
                    };
                    rfidPort.Open();

                    // One read cycle spans two 250 ms ticks, so a card is queried about every 500
                    // ms.
                    rfidTimer = new Timer();
                    rfidTimer.Interval = 250;
                    rfidTimer.Tick += (object o, EventArgs e) => {
                        // rfidTimerRunning skips a tick while the previous one is still running;
                        // each finally clears it.
                        if (rfidTimerRunning)
                            return;

                        rfidTimerRunning = true;

                        if (step == 0) {
                            try {
                                // The step advances before the write, so a failed write is
                                // swallowed and the next tick still tries to read.
                                step = (byte)(step + 1);
                                rfidPort.Write("050020\r\n");
                            } catch { } 
                            finally { rfidTimerRunning = false; }
                        } else {
                            try {
                                step = 0;
                                // ReadExisting returns everything buffered; after Trim and
                                // splitting on '\r' the last segment is used, so
                                // "\r\n04A1B2C3\r\n" yields "04A1B2C3" and an empty buffer yields
                                // "".
                                string uuid = rfidPort.ReadExisting().Trim().Split(new char[] { '\r' }).Last();

                                Manager.Add("NFC", "UUID gescannt: " + uuid, Log.Type.Information);

                                // With ShortUUID, only the last 8 characters are kept; a
                                // 14-character UUID keeps its characters 7 to 14. This must
                                // happen before the comparison with lastUuid and the lookup.
                                if (Configuration.Nfc.ShortUUID && uuid.Length > 8)
                                    uuid = uuid.Substring(uuid.Length - 8, 8);

                                // lastUuid is set before the lookup, so a card that stays on the
                                // reader selects its customer once, and an unknown card shows the
                                // error once instead of on every cycle. The values "0000" and ""
                                // are not looked up.
                                if (uuid != "0000" && uuid != "" && lastUuid != uuid) {
                                    lastUuid = uuid;
                                    Kunde customer = Kunde.NachUuid(uuid);

                                    // A disabled customer is treated as unknown; the
                                    // null-conditional check also covers a failed lookup.
                                    if (customer?.Disabled == true) {
                                        customer = null;
                                    }

                                    // A known card hides any earlier error and selects the
                                    // customer directly.
                                    if (customer != null) {
                                        Manager.Add("NFC", "Kunde erkannt: " + customer.ToString(), Log.Type.Information);
                                        Parent.KundenwahlFehler.Visible = false;
                                        SelectCustomer(customer);
                                    } else {
                                        Manager.Add("NFC", "UUID unbekannt", Log.Type.Information);
                                        Parent.KundenwahlFehler.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_UnknownUUID;
                                        Parent.KundenwahlFehler.Visible = true;
                                    }
                                }
                            } catch { }
                            finally { rfidTimerRunning = false; }
                        }
                    };
                    // Polling starts only after the port opened; errors while polling are
                    // swallowed by the empty catch.
                    rfidTimer.Start();
                } catch (Exception e) {
                    Manager.Add("Kundenwahl", "RFID Leser Fehler: " + e.Message, Log.Type.Information);
                }
            }

            /// <summary>
            /// Opens the QR code reader from the BarcodeReader settings with the same parity and
            /// stop-bit mapping; here each tick only reads, and any setup failure is swallowed
            /// without a log entry, leaving qrcodeTimer unstarted.
            /// </summary>
            internal void OpenComPort2()
            {
                Manager.Add("Kundenwahl", "QRCode Leser gestartet", Log.Type.Information);

                try {
                    Parity parity = Parity.None;

                    switch (Configuration.BarcodeReader.Parity) {
                        case "Odd":
                            parity = Parity.Odd;
                            break;
                        case "Even":
                            parity = Parity.Even;
                            break;
                        case "Mark":
                            parity = Parity.Mark;
                            break;
                        case "Space":
                            parity = Parity.Space;
                            break;
                    }

                    StopBits stopBits = StopBits.None;

                    switch (Configuration.BarcodeReader.StopBits) {
                        case "1":
                            stopBits = StopBits.One;
                            break;
                        case "1,5":
                            stopBits = StopBits.OnePointFive;
                            break;
                        case "2":
                            stopBits = StopBits.Two;
                            break;
                    }

                    // Same parsing and 250 ms timeouts as the NFC port; a non-numeric Baud or
                    // DataBits ends setup in the empty catch.
                    qrcodePort = new SerialPort
                    {
                        PortName = Configuration.BarcodeReader.Port,
                        BaudRate = int.Parse(Configuration.BarcodeReader.Baud),
                        Parity = parity,
                        DataBits = int.Parse(Configuration.BarcodeReader.DataBits),
                        StopBits = stopBits,
                        Handshake = Handshake.None,

                        ReadTimeout = 250,
                        WriteTimeout = 250
                    };
                    if (qrcodePort.IsOpen)
                        qrcodePort.Close();
                    qrcodePort.Open();

                    // The reader sends data unprompted, so every tick just drains the buffer.
                    qrcodeTimer = new Timer();

                    qrcodeTimer.Interval = 250;
                    qrcodeTimer.Tick += (object o, EventArgs e) => {
                        // The flag skips overlapping ticks; the finally below clears it even if
                        // processing throws.
                        if (qrcodeTimerRunning)
                            return;

                        qrcodeTimerRunning = true;
                        try {
                            string rawInput = qrcodePort.ReadExisting().Trim();

                            // An empty read means nothing was scanned and is not logged.
                            if (rawInput.Length > 0) {
                                Manager.Add("QRCode", "Code gescannt: " + rawInput, Log.Type.Information);

                                // Kunden-QRCode?
                                if (rawInput.StartsWith("customer://")) {
                                    Manager.Add("QRCode", "Kunden-QrCode gescannt", Log.Type.Information);

                                    // Removes every occurrence of the prefix; the rest must be
                                    // exactly 32 characters to count as a login code.
                                    rawInput = rawInput.Replace("customer://", "");

                                    if (rawInput.Length == 32) {
                                        // Inserts dashes at 8-4-4-4-12:
                                        // "0123456789abcdef0123456789abcdef" becomes
                                        // "01234567-89ab-cdef-0123-456789abcdef"; non-hex
                                        // characters make new Guid throw, which the inner catch
                                        // logs.
                                        rawInput = rawInput.Substring(0, 8) + "-" + rawInput.Substring(8, 4) + "-" + rawInput.Substring(12, 4) + "-" + rawInput.Substring(16, 4) + "-" + rawInput.Substring(20);

                                        try {
                                            Guid userGuid = new Guid(rawInput);

                                            // lastUserGuid is set before the lookup, so repeated
                                            // scans of one code act once until Activate clears it.
                                            if (userGuid != lastUserGuid) {
                                                lastUserGuid = userGuid;
                                                Kunde customer = Kunde.NachId(userGuid);

                                                // Disabled customers count as unknown, as with NFC.
                                                if (customer?.Disabled == true) {
                                                    customer = null;
                                                }

                                                if (customer != null) {
                                                    Manager.Add("QRCode", "Kunde erkannt: " + customer.ToString(), Log.Type.Information);
                                                    Parent.KundenwahlFehler.Visible = false;
                                                    SelectCustomer(customer);
                                                } else {
                                                    Manager.Add("QRCode", "Unbekannter Kunde", Log.Type.Information);
                                                    Parent.KundenwahlFehler.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_UnknownUUID;
                                                    Parent.KundenwahlFehler.Visible = true;
                                                }
                                            }
                                        } catch (Exception ex) {
                                            Manager.Add("QRCode", "Fehler: " + ex.Message, Log.Type.Information);
                                        }
                                    } else
                                        Manager.Add("QRCode", "Kein Login-Code", Log.Type.Information);
                                } else if (rawInput.Contains("/login/")) { // Benutzerkarte?
                                    Manager.Add("QRCode", "ID-Card gescannt", Log.Type.Information);

                                    rawInput = rawInput.Substring(rawInput.LastIndexOf("/login/") + "/login/".Length);

                                    if (rawInput.Length == 32) {
                                        rawInput = rawInput.Substring(0, 8) + "-" + rawInput.Substring(8, 4) + "-" + rawInput.Substring(12, 4) + "-" + rawInput.Substring(16, 4) + "-" + rawInput.Substring(20);

                                        try {
                                            Guid userGuid = new Guid(rawInput);

                                            if (userGuid != lastUserGuid) {
                                                lastUserGuid = userGuid;
                                                // Both code forms look the customer up by id with
                                                // Kunde.NachId.
                                                Kunde customer = Kunde.NachId(userGuid);

                                                if (customer?.Disabled == true) {
                                                    customer = null;
                                                }

                                                if (customer != null) {
                                                    Manager.Add("QRCode", "Kunde erkannt: " + customer.ToString(), Log.Type.Information);
                                                    Parent.KundenwahlFehler.Visible = false;
                                                    SelectCustomer(customer);
                                                } else {
                                                    Manager.Add("QRCode", "Unbekannter Kunde", Log.Type.Information);
                                                    Parent.KundenwahlFehler.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_UnknownUUID;
                                                    Parent.KundenwahlFehler.Visible = true;
                                                }
                                            }
                                        } catch (Exception ex) {
                                            Manager.Add("QRCode", "Fehler: " + ex.Message, Log.Type.Information);
                                        }
                                    } else
                                        Manager.Add("QRCode", "Kein Login-Code", Log.Type.Information);
                                } else
                                    Manager.Add("QRCode", "Kein Login-Code", Log.Type.Information);
                            }
                        } catch (Exception ex) {
                            // Errors outside the GUID parsing, such as a failed read, are logged
                            // and polling continues on the next tick.
                            Manager.Add("QRCode", "Fehler: " + ex.Message, Log.Type.Information);
                        }
                        finally {
                            qrcodeTimerRunning = false;
                        }
                    };
                    // Polling starts only after the port opened without error.
                    qrcodeTimer.Start();
                } catch (Exception) {
                }
            }
        }
    }
}
