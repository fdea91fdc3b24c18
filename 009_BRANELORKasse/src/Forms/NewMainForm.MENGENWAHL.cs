/*
 * Runs the quantity-entry screen shown after an article is chosen, where the user types an amount
 * and then continues to the fee step or goes back. Init must run first, since it stores the parent
 * form and wires the buttons once. Each Activate then shows only this tab and calls Reset, which
 * fills in a default of 1 using the current article's unit and decimal places. The first digit
 * typed or pressed replaces that default, tracked by hasTyped, and Weiter adds the article to the
 * cart with the parsed amount.
 */
using Valnezo;
using Valnezo.Controls;
using Valnezo.Log;
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    using Global = Valnezo.Global;

    public partial class NewMainForm
    {
        internal class mengenwahl
        {
            NewMainForm Parent;

            /// <summary>
            /// False after Reset while the preset 1 is showing. The first key or keypad press
            /// clears the field and sets this to true, so typing "5" gives 5 and not 15.
            /// </summary>
            internal volatile bool hasTyped = false;

            internal void Init(NewMainForm parent)
            {
                this.Parent = parent;

                Parent.MengenwahlLogo.Image = Global.FromBase64String(Valnezo.Configuration.Print.logo);
                // Cancelling returns to product search in kiosk mode and to product selection
                // otherwise; KeyPress does the same for Escape.
                Parent.MengenwahlAbbruch.Click += (object sender, EventArgs args) =>
                {
                    Log.Manager.Add("Mengenwahl", "Abbruch via Button");
                    if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.Produktsuche.Activate();
                    }
                    else
                    {
                        Parent.Produktauswahl.Activate();
                    }
                };
                // The 00 button shares this handler, which adds every character of the caption, so
                // a single press adds two zeros.
                Parent.MengenwahlNum00.Click += ButtonPress;
                Parent.MengenwahlNum0.Click += ButtonPress;
                Parent.MengenwahlNum1.Click += ButtonPress;
                Parent.MengenwahlNum2.Click += ButtonPress;
                Parent.MengenwahlNum3.Click += ButtonPress;
                Parent.MengenwahlNum4.Click += ButtonPress;
                Parent.MengenwahlNum5.Click += ButtonPress;
                Parent.MengenwahlNum6.Click += ButtonPress;
                Parent.MengenwahlNum7.Click += ButtonPress;
                Parent.MengenwahlNum8.Click += ButtonPress;
                Parent.MengenwahlNum9.Click += ButtonPress;
                Parent.MengenwahlWeiter.Click += delegate
                {
                    Log.Manager.Add("Mengenwahl", "Weiter via Button");
                    // The article is added before SetMenge so that the quantity applies to the
                    // item just added. decimal.Parse uses the thread's current culture, so the
                    // separator typed (KeyPress accepts ',') must match it.
                    Parent.Cart.AddProduct(Parent.CurrentArtikel);
                    Log.Manager.Add("Mengenwahl", $"Menge gesetzt: {Parent.MengenwahlText.Text}");
                    Parent.Cart.SetMenge(decimal.Parse(Parent.MengenwahlText.Text));
                    Parent.Gebühren2.Activate(Parent.Produktauswahl.SelectedProduct, decimal.Parse(Parent.MengenwahlText.Text));
                };
            }

            internal void Activate()
            {
                Parent.SuspendLayout();
                Manager.Add("UI", "Ansicht Mengenwahl geladen");
                Parent.lastActivity = DateTime.Now;
                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.MengenwahlTab);
                Reset();
                // From here on the form routes key presses to this screen's KeyPress.
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.MengenwahlTab);
                // Pending messages are processed so that the tab has its final height before the
                // footer is placed against it.
                Application.DoEvents();
                Parent.MengenwahlTab.Invalidate(true);
                // This pins the footer to the bottom of the tab; for example, a tab 768 pixels
                // high with an 80-pixel footer puts it at y = 688.
                Parent.MengenwahlFooter.Location = new Point(0, Parent.MengenwahlTab.Height - Parent.MengenwahlFooter.Height);
                Parent.ResumeLayout();
            }

            internal void Reset()
            {
                // The field gets the article's number of decimal places. With UnitDecimals 2 the
                // format is "{0:N2}", so 1 appears as 1.00 with the culture's own separators.
                Parent.MengenwahlText.Decimals = (byte)Parent.CurrentArtikel.UnitDecimals;
                Parent.MengenwahlText.Text = String.Format("{0:N" + Parent.CurrentArtikel.UnitDecimals.ToString() + "}", 1);
                Parent.MengenwahlText.SetValue(1);
                Parent.MengenwahlEinheit.Text = Parent.CurrentArtikel.Unit;
                hasTyped = false;
            }

            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                    return;
                switch (args.KeyChar)
                {
                    // Return continues through the Weiter button, so logging, cart update and the
                    // move to the fee screen run the same way as for a click.
                    case (char)Keys.Return:
                        Log.Manager.Add("Mengenwahl", "Weiter via RETURN");
                        Parent.MengenwahlWeiter.PerformClick();
                        break;
                    case (char)Keys.Escape: // Escape
                        Log.Manager.Add("Mengenwahl", "Abbruch via ESC");
                        if (Valnezo.Configuration.Terminal.kioskMode)
                        {
                            Parent.Produktsuche.Activate();
                        }
                        else
                        {
                            Parent.Produktauswahl.Activate();
                        }
                        break;
                    // Only the comma and the digits are accepted as input; any other key beeps but
                    // is still marked handled.
                    case ',':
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
                        if (!hasTyped)
                        {
                            Parent.MengenwahlText.SetValue(0);
                            Parent.MengenwahlText.Text = "";
                            hasTyped = true;
                        }
                        Parent.MengenwahlText.AddNumber(args.KeyChar);
                        break;
                    default:
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }
                args.Handled = true;
            }

            internal void ButtonPress(object sender, EventArgs args)
            {
                Parent.lastActivity = DateTime.Now;
                CustomButton button = (CustomButton)sender;
                if (!hasTyped)
                {
                    Parent.MengenwahlText.SetValue(0);
                    Parent.MengenwahlText.Text = "";
                    hasTyped = true;
                }
                // Each character of the caption is added in turn, which handles both the one-digit
                // buttons and 00.
                foreach (char num in button.Text) Parent.MengenwahlText.AddNumber(num);
            }
        }
    }
}
