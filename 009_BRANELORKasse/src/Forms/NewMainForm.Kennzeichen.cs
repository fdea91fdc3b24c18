/*
 * Collects the vehicle license plate for the cart before payment. Init wires five quick-pick
 * buttons, an on-screen keyboard and physical key input to the single text field KennzeichenValue.
 * Continuing copies that text to Parent.Cart.Kennzeichen and opens Bezahlung. Cancelling returns
 * to product search in kiosk mode, otherwise to product selection. Activate either skips to
 * payment when plates are disabled in configuration, or clears the field through Reset, fills the
 * quick-pick buttons from the current customer's recent plates and shows the tab.
 */
using System;
using System.Windows.Forms;
using Valnezo;
using Valnezo.Controls;
using Valnezo.Log;
using Type = Valnezo.Log.Type;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        internal class kennzeichen
        {
            /// <summary>
            /// Set by Init, which must run before Activate.
            /// </summary>
            private NewMainForm Parent = null;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.KennzeichenLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                // All five buttons share one handler, which takes the plate from the clicked
                // button's text.
                Parent.KennzeichenKennzeichen1.Click += SetKennzeichen;
                Parent.KennzeichenKennzeichen2.Click += SetKennzeichen;
                Parent.KennzeichenKennzeichen3.Click += SetKennzeichen;
                Parent.KennzeichenKennzeichen4.Click += SetKennzeichen;
                Parent.KennzeichenKennzeichen5.Click += SetKennzeichen;

                Parent.KennzeichenContinue.Click += (object o, EventArgs e) =>
                {
                    Manager.Add("Kennzeichen", "Fortsetzen geklickt", Type.ACTIVITY);
                    // Whatever the field holds is stored, including an empty string.
                    Parent.Cart.Kennzeichen = Parent.KennzeichenValue.Text;
                    Manager.Add("Kennzeichen", "Kennzeichen festgelegt: " + Parent.KennzeichenValue.Text, Type.ACTIVITY);;
                    Parent.Bezahlung.Activate();
                };

                Parent.KennzeichenAbbruch.Click += (object o, EventArgs e) =>
                {
                    Manager.Add("Kennzeichen", "Abbruch geklickt", Type.ACTIVITY);
                    // Cancelling stores nothing on the cart. The same kiosk-mode choice is
                    // repeated for the Escape key in KeyPress.
                    if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.Produktsuche.Activate();
                    }
                    else
                    {
                        Parent.Produktauswahl.Activate();
                    }
                    
                };

                // Every keyboard event refreshes lastActivity, even an empty string, which is then
                // ignored.
                Parent.KennzeichenKeyboard.OnStringAdded += (object sender, Valnezo.Controls.Keyboard.StringAddedEventArgs args) =>
                {
                    Parent.lastActivity = DateTime.Now;
                    if (args.Value == "") return;

                    Parent.KennzeichenValue.Text += args.Value;
                };

                Parent.KennzeichenKeyboard.OnBackspacePressed += (object sender, EventArgs args) =>
                {
                    Parent.lastActivity = DateTime.Now;
                    //
                    // Remove last character
                    //
                    if (Parent.KennzeichenValue.Text.Length > 0)
                    {
                        // Guarded above, so an empty field is left as it is.
                        Parent.KennzeichenValue.Text = Parent.KennzeichenValue.Text.Substring(0, Parent.KennzeichenValue.Text.Length - 1);
                    }
                };
            }

            private void SetKennzeichen(object sender, EventArgs e)
            {
                Manager.Add("Kennzeichen", "Kennzeichen ausgewählt: " + ((CustomButton)sender).Text, Type.ACTIVITY);
                // A quick pick replaces the whole field rather than appending to it.
                Parent.KennzeichenValue.Text = ((CustomButton)sender).Text;
            }

            internal void Activate()
            {
                Parent.SuspendLayout();

                Valnezo.Log.Manager.Add("UI", "Ansicht Kennzeichen geladen", Type.ACTIVITY);

                // With plates disabled, payment opens directly, without clearing the field or
                // showing the tab.
                if (!Valnezo.Configuration.Core.kennzeichen)
                {
                    Manager.Add("Kennzeichen", "Übersprungen via Einstellung", Type.ACTIVITY);
                    Parent.Bezahlung.Activate();
                    Parent.ResumeLayout();
                    return;
                }

                Parent.lastActivity = DateTime.Now;
                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.KennzeichenTab);
                Reset();
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.KennzeichenTab);
                Application.DoEvents();
                Parent.KennzeichenTab.Invalidate(true);
                Parent.KennzeichenFooter.Location = new System.Drawing.Point(0, Parent.KennzeichenTab.Height - Parent.KennzeichenFooter.Height);
                Parent.ResumeLayout();
            }

            internal void Reset()
            {
                Parent.KennzeichenKeyboard.Reset();
                Parent.KennzeichenValue.Text = "";

                // All quick picks start hidden; only those filled below become visible again.
                Parent.KennzeichenKennzeichen5.Visible = Parent.KennzeichenKennzeichen4.Visible = Parent.KennzeichenKennzeichen3.Visible = Parent.KennzeichenKennzeichen2.Visible = Parent.KennzeichenKennzeichen1.Visible = false;

                // Without a current customer, no quick picks are offered.
                if (Parent.CurrentCustomer != null)
                {
                    int i = 0;
                    // Plates go to buttons in enumeration order. From the sixth plate on, button
                    // stays null and the plate is dropped. With three plates, buttons 1 to 3 show
                    // and buttons 4 and 5 stay hidden.
                    foreach(string kennzeichen in Parent.CurrentCustomer.KennzeichenDerLetztenDreiMonate)
                    {
                        i++;
                        CustomButton button = null;

                        switch(i)
                        {
                            case 1:
                                button = Parent.KennzeichenKennzeichen1;
                                break;
                            case 2:
                                button = Parent.KennzeichenKennzeichen2;
                                break;
                            case 3:
                                button = Parent.KennzeichenKennzeichen3;
                                break;
                            case 4:
                                button = Parent.KennzeichenKennzeichen4;
                                break;
                            case 5:
                                button = Parent.KennzeichenKennzeichen5;
                                break;
                        }
                        if (button != null)
                        {
                            button.Visible = true;
                            button.Text = kennzeichen;
                        }
                    }
                }
                Parent.KennzeichenKeyboard.Reset();
            }

            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                {
                    return;
                }

                // Handles characters from a physical keyboard. Escape cancels, Return continues,
                // Backspace is passed to the on-screen keyboard and printable characters are
                // appended.
                switch (args.KeyChar)
                {
                    case (char)27:
                        Manager.Add("Kennzeichen", "Abbruch via ESC", Type.ACTIVITY);
                        if (Valnezo.Configuration.Terminal.kioskMode)
                        {
                            Parent.Produktsuche.Activate();
                        }
                        else
                        {
                            Parent.Produktauswahl.Activate();
                        }

                        args.Handled = true;
                        return;

                    case (char)13:
                        Manager.Add("Kennzeichen", "Bestätigung via RETURN", Type.ACTIVITY);
                        // Handled is not set here; the continue button's click handler does the
                        // work.
                        Parent.KennzeichenContinue.PerformClick();
                        return;

                    case '\b':
                        Parent.KennzeichenKeyboard.BackspacePressed(sender, args);
                        args.Handled = true;
                        return;
                    default:
                        // Control characters below 32, other than those handled above, are ignored
                        // and left unhandled.
                        if (args.KeyChar > 31)
                        {
                            Parent.KennzeichenValue.Text += args.KeyChar.ToString();
                            Parent.KennzeichenKeyboard.KeyPressed();
                            args.Handled = true;
                        }
                        break;
                }

            }
        }
    }
}
