/*
 * Drives the customer-selection screen of the main form, taking a customer number from the
 * keyboard or on-screen keypad and, after a lookup, either offering confirmation, asking for a PIN
 * or showing an error. KeyPress and ButtonPress feed digits into whichever text box activeTextBox
 * points at, and both ignore digits while loginWaitTimeTimer is enabled. Reset returns the screen
 * to number entry and reopens the NFC and barcode serial ports when those readers are active. A
 * completed entry goes through the first SelectCustomer overload, which looks the customer up and
 * passes the result to the second, and that one sets Parent.CurrentCustomer and the visible
 * controls.
 */
using Microsoft.Web.WebView2.WinForms;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Controls;
using Valnezo.Log;
using System;
using System.IO.Ports;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Web.UI;
using System.Windows.Forms;
using ZVT;
using Timer = System.Windows.Forms.Timer;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    using Global = Valnezo.Global;

    public partial class NewMainForm
    {
        internal partial class kundenwahl
        {
            /// <summary>
            /// Declared volatile, as are step and qrcodeTimerRunning, so reads and writes are not
            /// cached or reordered when they happen on different threads.
            /// </summary>
            internal volatile bool rfidTimerRunning = false;

            internal volatile byte step = 0;

            /// <summary>
            /// Reset sets this back to an empty string each time the screen is reset.
            /// </summary>
            internal string lastUuid = "";

            internal volatile bool qrcodeTimerRunning = false;

            internal Guid lastUserGuid = Guid.Empty;

            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                // Keys already handled by an earlier handler are left alone.
                if (args.Handled)
                    return;
                switch (args.KeyChar)
                {
                    case '\r':
                        // Return only confirms once a customer has been shown, because only
                        // SelectCustomer makes the confirm button visible.
                        if (Parent.KundenwahlBestätigenButton.Visible)
                        {
                            Log.Manager.Add("Kundenwahl", "Weiter via RETURN");
                            Parent.KundenwahlBestätigenButton.PerformClick();
                        }
                        break;
                    // Escape is marked handled but does nothing on this screen.
                    case (char)27: // Escape
                        break;
                    case 'C':
                    case 'c':
                        Log.Manager.Add("Kundenwahl", "Clear via [C]");
                        if (Parent.KundenwahlClrButton.Visible) Parent.KundenwahlClrButton.PerformClick();
                        break;
                    case 'S':
                    case 's':
                        Log.Manager.Add("Kundenwahl", "Suche [S]");
                        if (Parent.KundenwahlKundeSuchenButton.Visible) Parent.KundenwahlKundeSuchenButton.PerformClick();
                        break;
                    case 'R':
                    case 'r':
                        Log.Manager.Add("Kundenwahl", "Wechseln via [R]");
                        if (Parent.KundenwahlAndererKundeButton.Visible) Parent.KundenwahlAndererKundeButton.PerformClick();
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // While the login wait timer runs, digits are dropped, and this return
                        // leaves args.Handled false, unlike every other branch.
                        if (loginWaitTimeTimer.Enabled)
                        {
                            return;
                        }
                        activeTextBox.AddNumber(args.KeyChar);
                        break;
                    default:
                        // Any other key gives an audible beep and is still marked handled below.
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }
                args.Handled = true;
            }

            internal void ButtonPress(object sender, EventArgs args)
            {
                // Activity time is updated even when the press is then ignored because the wait
                // timer is running.
                Parent.lastActivity = DateTime.Now;
                CustomButton button = (CustomButton)sender;
                if (loginWaitTimeTimer.Enabled)
                {
                    return;
                }
                // Only the first character of the button caption is used, so each keypad button
                // must carry a single digit as its first character.
                activeTextBox.AddNumber(button.Text[0]);
            }

            internal void Reset()
            {
                // Input goes back to the customer number field, and the PIN field below is reset
                // and hidden.
                activeTextBox = Parent.KundenwahlKundennummerTextBox;
                Parent.KundenwahlPinTextBox.Reset();
                Parent.KundenwahlKundennummerTextBox.ColorStyle = UIColorStyle.Active;
                Parent.KundenwahlKundennummerTextBox.Reset();
                Parent.KundenwahlPinTextBox.Visible = false;
                Parent.KundenwahlPinLabel.Visible = false;
                // This is overwritten a few lines later by the kiosk check, which hides the search
                // button in kiosk mode.
                Parent.KundenwahlKundeSuchenButton.Visible = true;
                Parent.KundenwahlAndererKundeButton.Visible = false;
                Parent.KundenwahlBestätigenButton.Visible = false;
                Parent.KundenwahlPinTextBox.ColorStyle = UIColorStyle.Main;
                Parent.KundenwahlKundennameLabel.Visible = false;
                Parent.KundenwahlErrorLabel.Visible = false;
                Parent.KundenwahlFehler.Visible = false;
                if (Terminal.kioskMode)
                {
                    Parent.KundenwahlKundeSuchenButton.Visible = false;
                }
                else
                {
                    Parent.KundenwahlKundeSuchenButton.Visible = true;
                }
                lastUuid = "";
                // Reopening the ports here makes every reset listen again for a card or code when
                // the reader is configured.
                if (Nfc.Aktiv)
                    OpenComPort();
                if (BarcodeReader.Aktiv)
                    OpenComPort2();
            }

            void SelectCustomer(Valnezo.Controls.PinFieldCompletedEventArgs value)
            {
                Log.Manager.Add("Kundenwahl", "Kundennummer erkannt: " + value.Value);
                // The entered value is looked up either as a local reference or as a customer
                // number, depending on Core.useLocalReference, and a null result passes on to the
                // next overload.
                var customer = Valnezo.Configuration.Core.useLocalReference ?
                    Valnezo.LocalDatabase.Tables.Kunde.NachLokalerReferenz(value.Value) :
                    Valnezo.LocalDatabase.Tables.Kunde.NachKundennummer(value.Value);
                SelectCustomer(customer);
            }

            void SelectCustomer(Valnezo.LocalDatabase.Tables.Kunde customer)
            {
                Parent.lastActivity = DateTime.Now;
                // With no match and local references in use, nothing changes on screen; otherwise
                // the name label is hidden and the search button is restored.
                // Parent.CurrentCustomer is not touched in either case.
                if (customer == null)
                {
                    if (Valnezo.Configuration.Core.useLocalReference)
                        return;
                    Log.Manager.Add("Kundenwahl", "Ungültiger Kunde");
                    Parent.KundenwahlKundennameLabel.Visible = false;
                    Parent.KundenwahlKundeSuchenButton.Visible = !Terminal.kioskMode;
                }
                else
                {
                    Log.Manager.Add("Kundenwahl", $"Kunde erkannt: {customer}");
                    // Outside kiosk mode a PIN-required customer is handled exactly like the final
                    // else branch: the name is shown and the staff member confirms or picks
                    // another customer.
                    if (customer.ServicePinRequired && !Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.KundenwahlFehler.Visible = false;
                        Parent.KundenwahlAndererKundeButton.Visible = true;
                        Parent.KundenwahlBestätigenButton.Visible = true;
                        Parent.KundenwahlKundeSuchenButton.Visible = false;
                        Parent.CurrentCustomer = customer;
                        Parent.KundenwahlKundennameLabel.Text = $"{Parent.CurrentCustomer.LastName}, {Parent.CurrentCustomer.FirstName}, {Parent.CurrentCustomer.City}";
                        Parent.KundenwahlKundennameLabel.Visible = true;
                    }
                    else if (customer.ServicePinRequired && Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Log.Manager.Add("Kundenwahl", "PIN-Eingabe nötig");
                        Parent.KundenwahlFehler.Visible = false;
                        activeTextBox = Parent.KundenwahlPinTextBox;
                        Parent.KundenwahlPinTextBox.Visible = true;
                        Parent.KundenwahlPinLabel.Visible = true;
                        Parent.KundenwahlPinTextBox.ColorStyle = UIColorStyle.Active;
                        Parent.KundenwahlKundennummerTextBox.ColorStyle = UIColorStyle.Main;
                        Parent.KundenwahlKundeSuchenButton.Visible = false;
                        Parent.CurrentCustomer = customer;
                        Parent.KundenwahlKundennameLabel.Text = $"{Parent.CurrentCustomer.LastName}, {Parent.CurrentCustomer.FirstName}, {Parent.CurrentCustomer.City}";
                        Parent.KundenwahlKundennameLabel.Visible = true;
                    }
                    else
                    {
                        // In kiosk mode a customer without a PIN is refused with an error, and
                        // Parent.CurrentCustomer is not set.
                        if (Valnezo.Configuration.Terminal.kioskMode)
                        {
                            Log.Manager.Add("Kundenwahl", "Anmedlung nur mit vergebener PIN möglich");
                            Parent.KundenwahlFehler.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kundenwahl_PinError;
                            Parent.KundenwahlFehler.Visible = true;
                        }
                        else
                        {
                            Parent.KundenwahlFehler.Visible = false;
                            Parent.KundenwahlAndererKundeButton.Visible = true;
                            Parent.KundenwahlBestätigenButton.Visible = true;
                            Parent.KundenwahlKundeSuchenButton.Visible = false;
                            Parent.CurrentCustomer = customer;
                            Parent.KundenwahlKundennameLabel.Text = $"{Parent.CurrentCustomer.LastName}, {Parent.CurrentCustomer.FirstName}, {Parent.CurrentCustomer.City}";
                            Parent.KundenwahlKundennameLabel.Visible = true;
                        }
                    }
                }
            }
        }
    }
}
