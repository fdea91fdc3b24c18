/*
 * Drives several full-screen checkout steps by swapping the single visible tab page of the parent
 * form and routing keyboard input to the active screen. The concrete-quantity screen maps hardware
 * keys onto its visible buttons and hands the chosen portion to the cart. The customer-address
 * screen collects free text or is skipped. The card-payment screen subscribes to the ZVT client's
 * events while active, starts the payment, and unsubscribes on abort or completion. Terminal
 * callbacks are marshalled onto the UI thread with Invoke before they touch controls or the cart,
 * and each step passes control on by calling Activate on the next screen.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Valnezo;
using System.Drawing;
using BRANELOR.Kasse.Forms;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Forms;
using Valnezo.Controls;
using System.Net.Sockets;
using static BRANELOR.Kasse.Forms.NewMainForm;
using System.IO;
using System.Media;
using ZVT;
using static ZVT.Client;
using System.Data.Common;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
	public partial class NewMainForm
    {
		internal partial class betonmengenwahl
        {
            /// <summary>
            /// Water is passed to the cart with the chosen portion; curPortionen starts at one and
            /// is the portion count handed over.
            /// </summary>
            internal short Water = 0;
            private int minPortionen = 0;
            private int maxPortionen = 1;
            private int curPortionen = 1;
            internal bool atOnce    = false;
            internal bool variabel  = false;

            /// <summary>
            /// Returns the screen to its entry state. Flags are off, water level is "M" and the
            /// amount is zero. The numeric pad, water and portion buttons are shown, the
            /// variable-amount button only when the license allows it. The portion stepper,
            /// confirmation and retarder controls start hidden.
            /// </summary>
            internal void Reset() {

                atOnce   = false;
                variabel = false;

                SetWasser("M");

                Parent.BetonmengenwahlText.Text = "0,00";
                Parent.BetonmengenwahlText.SetValue(0);
                Parent.BetonmengenwahlText.Visible = true;
                Parent.BetonmengenwahlMengeWarning.Visible = false;
                Parent.BetonmengenwahlWeightLabel.Text = "≈ 0 kg";
                Parent.BetonmengenwahlWeightLabel.Visible = true;
                Parent.BetonmengenwahlEinePortion.Visible   = true;
                Parent.BetonmengenwahlNumPad00.Visible      = true;
                Parent.BetonmengenwahlNumPad0.Visible       = true;
                Parent.BetonmengenwahlNumPad1.Visible       = true;
                Parent.BetonmengenwahlNumPad2.Visible       = true;
                Parent.BetonmengenwahlNumPad3.Visible       = true;
                Parent.BetonmengenwahlNumPad4.Visible       = true;
                Parent.BetonmengenwahlNumPad5.Visible       = true;
                Parent.BetonmengenwahlNumPad6.Visible       = true;
                Parent.BetonmengenwahlNumPad7.Visible       = true;
                Parent.BetonmengenwahlNumPad8.Visible       = true;
                Parent.BetonmengenwahlNumPad9.Visible       = true;
                Parent.BetonmengenwahlPortionswahl.Visible  = true;
                Parent.BetonmengenwahlVariabel.Visible      = License.features_variable_menge;
                Parent.BetonmengenwahlWasserXS.Visible      = true;
                Parent.BetonmengenwahlWasserS.Visible       = true;
                Parent.BetonmengenwahlWasserM.Visible       = true;
                Parent.BetonmengenwahlWasserL.Visible       = true;
                Parent.BetonmengenwahlWasserXL.Visible    = true;
                Parent.BetonmengenwahlLess.Visible = false;
                Parent.BetonmengenwahlMore.Visible = false;
                Parent.BetonmengenwahlPortionen.Visible = false;
                Parent.BetonmengenwahlPortionenLabel.Visible = false;
                Parent.BetonmengenwahlPortionenLabelGröße.Visible = false;
                Parent.BetonmengenwahlPortionenBestätigen.Visible = false;
                Parent.BetonmengenwahlVerzögererJa.Visible = false;
                Parent.BetonmengenwahlVerzögererNein.Visible = false;
                Parent.BetonmengenwahlVerzögererLabel.Visible = false;
            }

            /// <summary>
            /// Each shortcut clicks its button only when that button is visible, so the keys follow
            /// what the screen currently offers; any other key beeps. Every key reaching the switch
            /// is marked handled, unknown ones included.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args) {
                if (args.Handled) {
                    return;
                }

                switch (args.KeyChar) {
                    case (char)Keys.Enter:
                        // Portion confirmation is pressed first, then portion selection if that is
                        // visible too, so both can fire on one Enter.
                        if (Parent.BetonmengenwahlPortionenBestätigen.Visible) Parent.BetonmengenwahlPortionenBestätigen.PerformClick();
                        if (Parent.BetonmengenwahlPortionswahl.Visible) Parent.BetonmengenwahlPortionswahl.PerformClick();
                        break;
                    case (char)Keys.Escape:
                        // Escape cancels only while the abort button is shown, returning to
                        // product search in kiosk mode and to product selection otherwise.
                        if (Parent.BetonmengenwahlAbbruch.Visible) {
                            if (Terminal.kioskMode) {
                                Parent.Produktsuche.Activate();
                            } else {
                                Parent.Produktauswahl.Activate();
                            }
                        }
                        break;
                    case 'V':
                    case 'v':
                        if (Parent.BetonmengenwahlVariabel.Visible) Parent.BetonmengenwahlVariabel.PerformClick();
                        break;
                    case 'A':
                    case 'a':
                        if (Parent.BetonmengenwahlEinePortion.Visible) Parent.BetonmengenwahlEinePortion.PerformClick();
                        break;
                    case '-':
                        if (Parent.BetonmengenwahlLess.Visible) Parent.BetonmengenwahlLess.PerformClick();
                        break;
                    case '+':
                        if (Parent.BetonmengenwahlMore.Visible) Parent.BetonmengenwahlMore.PerformClick();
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
                        if (Parent.BetonmengenwahlText.Visible) Parent.BetonmengenwahlText.AddNumber(args.KeyChar);
                        break;
                    default:
                        SystemSounds.Beep.Play();
                        break;
                }
                args.Handled = true;
            }

            /// <summary>
            /// Feeds every character of the button caption into the amount field, so a button
            /// labelled 00 adds two digits.
            /// </summary>
            internal void ButtonPress(object sender, EventArgs args) {
                CustomButton button = (CustomButton)sender;
                string text = button.Text;
                foreach(char c in text) { Parent.BetonmengenwahlText.AddNumber(c); }
            }

            /// <summary>
            /// The parameters shadow the fields of the same names, so the passed flags, not the
            /// atOnce and variabel fields, reach AddProduct.
            /// </summary>
            private void SelectPortion(bool atOnce, bool variabel, bool verzoegerer) {
                CartItem added   = Parent.Cart.AddProduct(Parent.Produktauswahl.SelectedProduct, (decimal)value, curPortionen, atOnce, variabel, Water, verzoegerer);
                // For an extended concrete article the fee screen opens with the new cart item;
                // otherwise the flow returns to product search or product selection.
                if(Parent.CurrentExtendedBeton != null)
                    Parent.BetonGebühren.Activate(added);
                else
                    if(Terminal.kioskMode) {
                        Parent.Produktsuche.Activate();
                    } else {
                        Parent.Produktauswahl.Activate();
                    }
            }
        }

        internal class kundenadresse
        {
            private NewMainForm Parent;

            /// <summary>
            /// Must run before Activate: it stores the parent and wires the buttons and on-screen
            /// keyboard once.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.KundenadresseLogo.Image = Global.FromBase64String(Print.logo);

                Parent.KundenadresseWeiter.Click += delegate
                {
                    Log.Manager.Add("Kundenadresse", "Weiter angeklickt");
                    // The typed address is stored on the cart before moving on to the Kennzeichen
                    // step.
                    Parent.Cart.Kundenadresse = Parent.KundenadresseValue.Text;
                    Log.Manager.Add("Kundenadresse", "Kundenadresse festgelegt: " + Parent.KundenadresseValue.Text);
                    Parent.Kennzeichen.Activate();
                };

                Parent.KundenadresseAbbruch.Click += delegate
                {
                    Log.Manager.Add("Kundenadresse", "Abbruch angeklickt");
                    if (Terminal.kioskMode) {
                        Parent.Produktsuche.Activate();
                    } else {
                        Parent.Produktauswahl.Activate();
                    }
                };

                Parent.KundenadresseKeyboard.OnStringAdded += delegate (object sender, Valnezo.Controls.Keyboard.StringAddedEventArgs args)
                {
                    // Every on-screen key refreshes the inactivity timestamp; empty strings are
                    // then ignored.
                    Parent.lastActivity = DateTime.Now;

                    if (args.Value == "") return;

                    Parent.KundenadresseValue.Text += args.Value;
                };

                Parent.KundenadresseKeyboard.OnBackspacePressed += delegate (object sender, EventArgs args)
                {
                    Parent.lastActivity = DateTime.Now;

                    // Backspace on an empty field does nothing, which keeps Substring from getting
                    // a negative length.
                    if (Parent.KundenadresseValue.Text.Length > 0)
                    {
                        Parent.KundenadresseValue.Text = Parent.KundenadresseValue.Text.Substring(0, Parent.KundenadresseValue.Text.Length - 1);
                    }
                };
            }

            internal void Activate()
            {
                Parent.SuspendLayout();
                Log.Manager.Add("UI", "Ansicht Kundenadresse geladen");
                // The skip path resumes the layout before handing over to Kennzeichen.Activate.
                if (Parent.CurrentCustomer != null || !Core.adressForGuests)
                {
                    // Reached for known customers or when guest addresses are switched off; the
                    // address tab is then never shown.
                    Log.Manager.Add("Kundenadresse", "Überpsrungen via Einstellung");
                    Parent.ResumeLayout();
                    Parent.Kennzeichen.Activate();
                }
                else
                {
                    // Only one tab page is shown at a time: all pages are removed before the
                    // address tab is added, and key presses are routed to this screen.
                    Parent.lastActivity = DateTime.Now;

                    while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                    Parent.SelectLangauge(Parent.KundenadresseTab);
                    Reset();

                    Parent.ActiveKeyPressHandler = KeyPress;

                    Parent.TabControl.TabPages.Add(Parent.KundenadresseTab);

                    // Pending messages are processed and the tab repainted before the footer is
                    // pinned to the tab's bottom edge using its current height.
                    Application.DoEvents();

                    Parent.KundenadresseTab.Invalidate(true);

                    Parent.KundenadresseFooter.Location = new Point(0, Parent.KundenadresseTab.Height - Parent.KundenadresseFooter.Height);
                    Parent.ResumeLayout();
                }
            }

            internal void Reset()
            {
                Parent.KundenadresseKeyboard.Reset();
                Parent.KundenadresseValue.Text = "";
            }

            /// <summary>
            /// Physical keys mirror the on-screen keyboard. Enter inserts a line break, Backspace
            /// goes through the keyboard's backspace path, and characters above code 31 are
            /// appended. Other control characters stay unhandled.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {

                if (args.Handled)
                {
                    return;
                }

                switch(args.KeyChar) {
                    case (char)Keys.Escape:
                        Log.Manager.Add("Kundenadresse", "Abbruch via ESC");
                        if (Terminal.kioskMode) {
                            Parent.Produktsuche.Activate();
                        } else {
                            Parent.Produktauswahl.Activate();
                        }
                        args.Handled = true;
                        break;
                    case (char)Keys.Enter:
                        Parent.KundenadresseValue.Text += "\r\n";
                        args.Handled = true;
                        break;
                    case (char)Keys.Back:
                        Parent.KundenadresseKeyboard.BackspacePressed(sender, args);
                        args.Handled = true;
                        break;
                    default:
                        if (args.KeyChar > 31)
                        {
                            Parent.KundenadresseValue.Text += args.KeyChar.ToString();
                            Parent.KundenadresseKeyboard.KeyPressed();
                            args.Handled = true;
                        }
                        break;
                }
            }
        }

        internal class kartenzahlung
        {
            private NewMainForm Parent;

            /// <summary>
            /// Stores the parent and wires Retry and Abort once; Retry resets the screen and starts
            /// a new payment, Abort unsubscribes and returns to the payment choice screen.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.KartenzahlungLogo.Image = Global.FromBase64String(Print.logo);

                Parent.KartenzahlungRetry.Click += delegate
                {
                    Log.Manager.Add("Kartenzahlung", "Wiederholen angeklickt");
                    Reset();
                    Pay();
                };

                Parent.KartenzahlungAbort.Click += delegate
                {
                    Log.Manager.Add("Kartenzahlung", "Abbruch angeklickt");
                    Deactivate();
                    Parent.Bezahlung.Activate();
                };
            }

            /// <summary>
            /// Subscribes the four ZVT client handlers on each call and Deactivate removes the same
            /// four. Each Activate is therefore paired with Deactivate through Abort or
            /// PaymentCompleted, otherwise the next Activate would add the handlers a second time.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                Log.Manager.Add("UI", "Ansicht Kartenzahlung geladen");
                Parent.lastActivity = DateTime.Now;

                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.KartenzahlungTab);
                OnReciept += RecieptCreated;
                ZVT.Client.OnSetIntermediateStatus += DisplayStatus;
                ZVT.Client.OnPaymentCompleted += PaymentCompleted;
                ZVT.Client.OnPaymentFailed += PaymentFailed;

                Reset();

                Parent.ActiveKeyPressHandler = KeyPress;

                Parent.TabControl.TabPages.Add(Parent.KartenzahlungTab);

                Application.DoEvents();

                Parent.KartenzahlungTab.Invalidate(true);

                Parent.KartenzahlungFooter.Location = new Point(0, Parent.KartenzahlungTab.Height - Parent.KartenzahlungFooter.Height);
                // The payment starts only after the tab is shown and the footer placed; layout
                // resumes only once Pay returns, which can take a while because Pay waits on the
                // client.
                Pay();

                Parent.ResumeLayout();
            }

            private void RecieptCreated(string reciept)
            {
                // Each ZVT handler runs its work through Parent.Invoke so controls and the cart
                // are touched on the UI thread.
                Parent.Invoke((MethodInvoker)(() =>
                {
                    Log.Manager.Add("Kartenzahlung", "RecieptCreated");
                    // The receipt text is kept on the cart and also stored as bytes in the system
                    // default encoding.
                    Parent.Cart.ECBeleg = reciept;

                    ECBeleg.Create(System.Text.Encoding.Default.GetBytes(reciept));
                }));
            }

            private void PaymentFailed()
            {
                Parent.Invoke((MethodInvoker)(() =>
                {
                    Log.Manager.Add("Kartenzahlung", "PaymentFailed");
                    // On failure both Retry and Abort become visible; the event handlers stay
                    // subscribed, so a retry reuses them.
                    Parent.KartenzahlungRetry.Visible =
                    Parent.KartenzahlungAbort.Visible = true;
                }));
            }

            private void PaymentCompleted()
            {
                Parent.Invoke((MethodInvoker)(() =>
                {
                    Log.Manager.Add("Kartenzahlung", "PaymentCompleted");
                    // Unsubscribes first, then saves the cart, then picks the next screen. A
                    // delivery note follows when Lieferscheine.Enabled is 1, or 2 with a payment
                    // other than invoice; otherwise pickup receipts if the cart has any; otherwise
                    // the start screen. Example: Enabled 2, invoice payment and no pickup receipts
                    // leads to Start.
                    Deactivate();
                    Parent.Cart.SaveToDatabase();

                    if (Print.Lieferscheine.Enabled == 1 || (Print.Lieferscheine.Enabled == 2 && Parent.Cart.Bezahlung != PaymentType.Invoice)) {
                        Parent.Lieferschein.Activate();
                    } else if (Parent.Cart.GetAbholBons().Count > 0)
                        Parent.Abholbelege.Activate();
                    else Parent.Start.Activate();
                }));
            }

            private void DisplayStatus(string message)
            {
                // Intermediate terminal messages replace the hint text while the payment runs.
                Parent.Invoke((MethodInvoker)(() => Parent.KartenzahlungHinweis.Text = message));
            }

            internal void Deactivate()
            {
                ZVT.Client.OnReciept -= RecieptCreated;
                ZVT.Client.OnSetIntermediateStatus -= DisplayStatus;
                ZVT.Client.OnPaymentCompleted -= PaymentCompleted;
                ZVT.Client.OnPaymentFailed -= PaymentFailed;
            }

            internal void Pay()
            {
                while (Busy) Application.DoEvents();
                Log.Manager.Add("Kartenzahlung", "Zahlung gestartet: " + Parent.Cart.Gesamtsumme.ToString());
                Client.Bezahlung(Parent.Cart.Gesamtsumme);
            }

            internal void Reset()
            {
                // Clears the status text, hides Retry and Abort until a failure is reported, shows
                // the payment message and registers with the terminal through ZvtRegistration
                // before Pay runs.
                Parent.IntermediateStatus.Text = "";
                Parent.KartenzahlungHinweis.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Hint;
                Parent.KartenzahlungRetry.Visible = false;
                Parent.KartenzahlungAbort.Visible = false;
                Parent.KartenzahlungHinweis.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Kartenzahlung_Message;
                Client.ZvtRegistration();

            }

            /// <summary>
            /// Leaves every key unhandled; this screen is driven by the terminal events and its two
            /// buttons.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {

                if (args.Handled)
                {
                    return;
                }
            }
        }

        internal partial class lieferschein
        {
            private NewMainForm Parent;

            private System.Windows.Forms.Timer browserSTuckTimer;
        }
    }
}
