/*
 * Drives two touch screens of the cashier form: choosing optional fees, and logging in with a user
 * number and PIN. The fee classes fill a panel with one toggle button per fee that applies today,
 * where a fee's weekday and holiday flags are checked against today's date and the holiday table.
 * They show ten buttons per page, with next and previous buttons to move between pages. Pressing
 * continue reads which buttons are red and stores those fees in the cart. The login class feeds
 * digits from on-screen buttons or the keyboard into the active PIN field, first the user number
 * and then the PIN, and blocks input while a wait timer counts down.
 */
#pragma warning disable CA1416
#pragma warning disable CA1416 // Plattformkompatibilität überprüfen
#pragma warning disable CA2211 // Nicht konstante Felder sind nicht sichtbar

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Controls;
using Valnezo.Forms;
using Valnezo.Log;
using Valnezo.LocalDatabase.Tables;
using QRCoder;
using s2industries.ZUGFeRD;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Timer = System.Windows.Forms.Timer;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;

#pragma warning restore CA1416 // Plattformkompatibilität überprüfen
#pragma warning restore CA1416
#pragma warning restore CA2211 // Nicht konstante Felder sind nicht sichtbar

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        private partial class gebühren2
        {
            /// <summary>
            /// Article whose product-based fees are listed; Reset reads its Id and Price, so it
            /// must be set before Reset runs.
            /// </summary>
            private Valnezo.LocalDatabase.Tables.Artikel produkt = null;
            /// <summary>
            /// Quantity of the article; fixed fees marked as quantity-dependent are multiplied by
            /// it.
            /// </summary>
            private decimal Amount = 1;

            /// <summary>
            /// Paging state for flowLayoutPanel5: the total page count and the current page,
            /// starting at 1.
            /// </summary>
            int pages = 0;
            int currentPage = 1;

            /// <summary>
            /// Rebuilds the fee buttons for the current article: it disposes the old buttons, works
            /// out today's holiday flags, adds a button for each applicable optional product fee,
            /// and then sets up ten-per-page paging.
            /// </summary>
            public void Reset()
            {
                // The list is copied with ToList because the loop removes controls from the
                // collection it walks.
                foreach (Control c in Parent.flowLayoutPanel5.Controls.Cast<Control>().ToList())
                {
                    Font f = c.Font;
                    Parent.flowLayoutPanel5.Controls.Remove(c);
                    c.Dispose();
                    // Each button gets its own Font object, which is disposed here; a font equal
                    // to the panel's own font is left alone, since the panel still uses it.
                    if (f != Parent.flowLayoutPanel5.Font) f.Dispose();
                }
                Parent.flowLayoutPanel5.Controls.Clear();

                // typ1 and typ2 become true if any holiday entry dated today carries that type;
                // typ3 becomes true if one dated today carries neither type.
                bool typ1 = false;
                bool typ2 = false;
                bool typ3 = false;
                foreach (var pair in Valnezo.LocalDatabase.Tables.Feiertag.Alle())
                {
                    if (pair.Value.Date == DateTime.Now.Date)
                    {
                        if (pair.Value.Typ1) typ1 = true;
                        if (pair.Value.Typ2) typ2 = true;
                        if (!pair.Value.Typ1 && !pair.Value.Typ2) typ3 = true;
                    }
                }

                // First pass: fees tied directly to this article, kept only if they are
                // product-based and optional.
                foreach (var pair in Valnezo.LocalDatabase.Tables.Gebühren.ByArtikel(produkt.Id.Value))
                {
                    if (!pair.Value.ProduktBasiert) continue;
                    if (!pair.Value.Optional) continue;
                    // A fee applies if one of its day flags matches today, for example a
                    // Sunday-only fee shows only on Sundays. A fee with none of the five flags set
                    // applies on every day.
                    if ((pair.Value.Sunday && DateTime.Now.DayOfWeek == DayOfWeek.Sunday) ||
                        (pair.Value.Saturday && DateTime.Now.DayOfWeek == DayOfWeek.Saturday) ||
                        (pair.Value.HolidayTyp1 && typ1) ||
                        (pair.Value.HolidayTyp2 && typ2) ||
                        (pair.Value.HolidayAll && typ3) ||
                        (!pair.Value.Sunday && !pair.Value.Saturday && !pair.Value.HolidayAll && !pair.Value.HolidayTyp1 && !pair.Value.HolidayTyp2))
                    {


                        CustomButton customButton4;
                        customButton4 = new CustomButton();
                        customButton4.Size = new Size(1085, 66);
                        customButton4.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular);
                        customButton4.ColorStyle = UIColorStyle.MediumGray;
                        customButton4.ForeColor = Color.White;
                        customButton4.Name = "customButton4";
                        customButton4.UseVisualStyleBackColor = true;

                        // A fee with neither a fixed price nor a percentage keeps this zero label
                        // and gets no Tag.
                        decimal b;
                        b = 0;
                        customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                        if (pair.Value.FixedPrice > 0)
                        {
                            b = pair.Value.FixedPrice;
                            // Example: FixedPrice 2.00 with Amount 3 and Mengenabhaengig set gives
                            // 6.00; without the flag the label shows 2.00.
                            if (pair.Value.Mengenabhaengig) b *= Amount;
                            customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr geladen: " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }
                        else if (pair.Value.Percentage > 0)
                        {
                            // Percentage of the single article price, not multiplied by Amount.
                            // Example: Price 20.00 at 7.5 gives 1.50.
                            b = produkt.Price * pair.Value.Percentage / 100;
                            customButton4.Text = pair.Value.Name + " (" + pair.Value.Percentage.ToString("N2") + "% = " + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr geladen: " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }

                        Parent.flowLayoutPanel5.Controls.Add(customButton4);
                        // Clicking toggles the button between grey (not selected) and red
                        // (selected); the colour is the only record of the selection.
                        customButton4.Click += (object o, EventArgs e) =>
                        {
                            customButton4.ColorStyle = customButton4.ColorStyle == UIColorStyle.MediumGray ? UIColorStyle.Red : UIColorStyle.MediumGray;
                            Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr " + customButton4.Text + " " + (customButton4.ColorStyle == UIColorStyle.MediumGray ? "abgewählt" : "ausgewählt"), Valnezo.Log.Type.DEBUG);
                        };
                    }
                }

                // Second pass: product-based optional fees flagged for all products, taken from
                // the whole fee table rather than by article.
                foreach (var pair in Valnezo.LocalDatabase.Tables.Gebühren.All())
                {
                    if (!pair.Value.ProduktBasiert) continue;
                    if (!pair.Value.AllProducts) continue;
                    if (!pair.Value.Optional) continue;
                    if ((pair.Value.Sunday && DateTime.Now.DayOfWeek == DayOfWeek.Sunday) ||
                        (pair.Value.Saturday && DateTime.Now.DayOfWeek == DayOfWeek.Saturday) ||
                        (pair.Value.HolidayTyp1 && typ1) ||
                        (pair.Value.HolidayTyp2 && typ2) ||
                        (pair.Value.HolidayAll && typ3) ||
                        (!pair.Value.Sunday && !pair.Value.Saturday && !pair.Value.HolidayAll && !pair.Value.HolidayTyp1 && !pair.Value.HolidayTyp2))
                    {
                        CustomButton customButton4;
                        customButton4 = new CustomButton();
                        customButton4.Size = new Size(1085, 66);
                        customButton4.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular);
                        customButton4.ColorStyle = UIColorStyle.MediumGray;
                        customButton4.ForeColor = Color.White;
                        customButton4.Name = "customButton4";
                        customButton4.UseVisualStyleBackColor = true;

                        decimal b;
                        b = 0;
                        customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                        if (pair.Value.FixedPrice > 0)
                        {
                            b = pair.Value.FixedPrice;
                            if (pair.Value.Mengenabhaengig) b *= Amount;
                            customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr geladen: " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }
                        else if (pair.Value.Percentage > 0)
                        {
                            // Same price rules as the first pass: the percentage applies to the
                            // article price, and Amount is not used here.
                            b = produkt.Price * pair.Value.Percentage / 100;
                            customButton4.Text = pair.Value.Name + " (" + pair.Value.Percentage.ToString("N2") + "% = " + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr geladen " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }

                        Parent.flowLayoutPanel5.Controls.Add(customButton4);
                        // This toggle does not write a log entry, unlike the one in the first
                        // pass.
                        customButton4.Click += (object o, EventArgs e) =>
                        {
                            customButton4.ColorStyle = customButton4.ColorStyle == UIColorStyle.MediumGray ? UIColorStyle.Red : UIColorStyle.MediumGray;
                        };
                    }
                }

                // Ceiling of count / 10. Example: 23 buttons give 2 full pages plus a remainder of
                // 3, so pages is 3.
                pages = Parent.flowLayoutPanel5.Controls.Count / 10;
                if (Parent.flowLayoutPanel5.Controls.Count % 10 > 0)
                {
                    pages++;
                }

                // Only indices 0 to 9 stay visible, so the first page is shown.
                for (int i = 0; i < Parent.flowLayoutPanel5.Controls.Count; i++)
                {
                    if (i > 9)
                    {
                        Parent.flowLayoutPanel5.Controls[i].Visible = false;
                    }
                }
                currentPage = 1;
                // Next can be used only when there is more than one page; Prev starts disabled
                // because paging starts at page 1.
                Parent.GebührenNext.Enabled = pages > 1;
                Parent.GebührenPrev.Enabled = false;
            }

            /// <summary>
            /// Accepts no keyboard input; it only returns.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled) return;
            }
        }

        /// <summary>
        /// Screen for optional cart-level fees (fees that are not product-based), shown in
        /// flowLayoutPanel4 before the customer address screen.
        /// </summary>
        private class gebühren
        {
            /// <summary>
            /// Set once in Init; every other member goes through it to reach the form's controls.
            /// </summary>
            private NewMainForm Parent = null;                      // Aufrufendes Elternobjekt

            int pages = 0;
            int currentPage = 1;

            /// <summary>
            /// Sets the logo and attaches the cancel, continue, next and previous handlers once.
            /// Activate and Reset depend on Parent being set here.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.GebührenLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                // Cancel returns to product search in kiosk mode and to product selection
                // otherwise, without changing the cart.
                Parent.GebührenAbbruch.Click += (object o, EventArgs e) =>
                {
                    Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Abbruch gedrückt", Valnezo.Log.Type.DEBUG);
                    if (Terminal.kioskMode) Parent.Produktsuche.Activate();
                    else Parent.Produktauswahl.Activate();
                };
                // Continue replaces the cart's selected fees with the fees of all red buttons,
                // then moves on to the customer address screen.
                Parent.GebührenContinue.Click += (object o, EventArgs e) =>
                {
                    Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Fortsetzen gedrückt", Valnezo.Log.Type.DEBUG);
                    // Cleared first, so coming back to this screen and continuing again does not
                    // add the same fees twice.
                    Parent.Cart.AusgewählteGebühren.Clear();
                    foreach (var c in Parent.flowLayoutPanel4.Controls)
                    {
                        if (c is CustomButton)
                        {
                            CustomButton button = (CustomButton)c;
                            Gebühren g = (Gebühren)button.Tag;
                            // Red means selected by the toggle handler; the fee object comes from
                            // the button's Tag.
                            if (button.ColorStyle == UIColorStyle.Red)
                            {
                                Parent.Cart.AusgewählteGebühren.Add(g);
                                Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Gebühr hinzugefügt: " + button.Text, Valnezo.Log.Type.DEBUG);
                            }
                        }
                    }
                    Parent.Kundenadresse.Activate();
                };

                // Moves forward one page and updates which buttons are visible; it does nothing on
                // the last page.
                Parent.GebührenNext.Click += (object o, EventArgs e) =>
                {
                    if (currentPage < pages)
                    {
                        currentPage++;
                        for (int i = 0; i < Parent.flowLayoutPanel4.Controls.Count; i++)
                        {
                            // Shows indices (currentPage-1)*10 through currentPage*10-1. Example:
                            // on page 2, indices 10 to 19 are visible.
                            Parent.flowLayoutPanel4.Controls[i].Visible = (i + 1 > (currentPage - 1) * 10 && i < currentPage * 10);
                        }
                        Parent.GebührenPrev.Enabled = currentPage > 1;
                        Parent.GebührenNext.Enabled = currentPage < pages;
                    }
                };

                // Mirror of Next: it moves back one page, down to page 1 at the lowest.
                Parent.GebührenPrev.Click += (object o, EventArgs e) =>
                {
                    if (currentPage > 1)
                    {
                        currentPage--;
                        for (int i = 0; i < Parent.flowLayoutPanel4.Controls.Count; i++)
                        {
                            Parent.flowLayoutPanel4.Controls[i].Visible = (i + 1 > (currentPage - 1) * 10 && i < currentPage * 10);
                        }
                        Parent.GebührenPrev.Enabled = currentPage > 1;
                        Parent.GebührenNext.Enabled = currentPage < pages;
                    }
                };
            }

            /// <summary>
            /// Shows the fee screen, or goes straight to the customer address screen when fees are
            /// switched off in the configuration, not licensed, or none applies today.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                Valnezo.Log.Manager.Add("UI", "Ansicht Warenkorb-Gebühren geladen", Valnezo.Log.Type.DEBUG);

                // When skipped, the layout is resumed before moving on, so the Suspend/Resume pair
                // stays balanced.
                if (Valnezo.Configuration.Core.skipCartFees || !Valnezo.Configuration.License.featuresFees)
                {
                    Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Ansicht übersprungen durch Einstellung", Valnezo.Log.Type.DEBUG);
                    Parent.ResumeLayout();
                    Parent.Kundenadresse.Activate();
                }
                else
                {
                    Parent.lastActivity = DateTime.Now;

                    // All tab pages are removed, so only the fee tab is left once it is added
                    // below.
                    while (Parent.TabControl.TabPages.Count > 0)
                    {
                        Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Ansicht übersprungen, da keine Gebühr", Valnezo.Log.Type.DEBUG);
                        Parent.TabControl.TabPages.RemoveAt(0);
                    }
                    Parent.SelectLangauge(Parent.GebührenTab);

                    // The buttons are rebuilt on each visit, so prices follow the current cart
                    // total and today's date.
                    Reset();

                    // Ziffereneingabe aktivieren
                    Parent.ActiveKeyPressHandler = new KeyPressEventHandler(KeyPress);

                    Parent.TabControl.TabPages.Add(Parent.GebührenTab);

                    // Pending window messages are processed so the newly added tab has its current
                    // size before the footer is placed from its height.
                    Application.DoEvents();
                    Parent.GebührenTab.Invalidate(true);

                    // Pins the footer to the bottom edge of the tab.
                    Parent.GebührenFooter.Location = new Point(0, Parent.GebührenTab.Height - Parent.GebührenFooter.Height);
                    // No fee applies today, so the screen is passed over automatically.
                    if (Parent.flowLayoutPanel4.Controls.Count == 0)
                    {
                        Parent.Kundenadresse.Activate();
                    }
                    Parent.ResumeLayout();
                }
            }

            /// <summary>
            /// Same rebuild as the product-fee version, but for optional fees that are not
            /// product-based, priced against the cart total.
            /// </summary>
            public void Reset()
            {
                foreach (Control c in Parent.flowLayoutPanel4.Controls.Cast<Control>().ToList())
                {
                    Font f = c.Font;
                    Parent.flowLayoutPanel4.Controls.Remove(c);
                    c.Dispose();
                    if (f != Parent.flowLayoutPanel4.Font) f.Dispose();
                }
                Parent.flowLayoutPanel4.Controls.Clear();

                bool typ1 = false;
                bool typ2 = false;
                bool typ3 = false;
                foreach (var pair in Valnezo.LocalDatabase.Tables.Feiertag.Alle())
                {
                    if (pair.Value.Date == DateTime.Now.Date)
                    {
                        if (pair.Value.Typ1) typ1 = true;
                        if (pair.Value.Typ2) typ2 = true;
                        if (!pair.Value.Typ1 && !pair.Value.Typ2) typ3 = true;
                    }
                }

                foreach (var pair in Valnezo.LocalDatabase.Tables.Gebühren.All())
                {
                    // Product-based fees are skipped here; they belong to the product fee screen.
                    if (pair.Value.ProduktBasiert) continue;
                    if (!pair.Value.Optional) continue;
                    if ((pair.Value.Sunday && DateTime.Now.DayOfWeek == DayOfWeek.Sunday) ||
                        (pair.Value.Saturday && DateTime.Now.DayOfWeek == DayOfWeek.Saturday) ||
                        (pair.Value.HolidayTyp1 && typ1) ||
                        (pair.Value.HolidayTyp2 && typ2) ||
                        (pair.Value.HolidayAll && typ3) ||
                        (!pair.Value.Sunday && !pair.Value.Saturday && !pair.Value.HolidayAll && !pair.Value.HolidayTyp1 && !pair.Value.HolidayTyp2))
                    {



                        CustomButton customButton4;
                        customButton4 = new CustomButton();
                        customButton4.Size = new Size(1085, 66);
                        customButton4.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular);
                        customButton4.ColorStyle = UIColorStyle.MediumGray;
                        customButton4.ForeColor = Color.White;
                        customButton4.Name = "customButton4";
                        customButton4.UseVisualStyleBackColor = true;

                        decimal b;
                        b = 0;
                        customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                        // Fixed cart fees are not multiplied by any quantity.
                        if (pair.Value.FixedPrice > 0)
                        {
                            b = pair.Value.FixedPrice;
                            customButton4.Text = pair.Value.Name + " (" + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Gebühr geladen: " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }
                        else if (pair.Value.Percentage > 0)
                        {
                            // Percentage of the cart total. Example: total 80.00 at 5 gives 4.00.
                            b = Parent.Cart.Gesamtsumme * pair.Value.Percentage / 100;
                            customButton4.Text = pair.Value.Name + " (" + pair.Value.Percentage.ToString("N2") + "% = " + b.ToString("C2") + ")";
                            customButton4.Tag = pair.Value;
                            Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Gebühr geladen: " + customButton4.Text, Valnezo.Log.Type.DEBUG);
                        }

                        Parent.flowLayoutPanel4.Controls.Add(customButton4);
                        customButton4.Click += (object o, EventArgs e) =>
                        {
                            customButton4.ColorStyle = customButton4.ColorStyle == UIColorStyle.MediumGray ? UIColorStyle.Red : UIColorStyle.MediumGray;
                            Valnezo.Log.Manager.Add("Warenkorb-Gebühren", "Gebühr " + customButton4.Text + " " + (customButton4.ColorStyle == UIColorStyle.MediumGray ? "abgewählt" : "ausgewählt"), Valnezo.Log.Type.DEBUG);
                        };
                    }
                }

                // Ceiling of count / 10, as in the product version; zero buttons give zero pages.
                pages = Parent.flowLayoutPanel4.Controls.Count / 10;
                if (Parent.flowLayoutPanel4.Controls.Count % 10 > 0)
                {
                    pages++;
                }

                for (int i = 0; i < Parent.flowLayoutPanel4.Controls.Count; i++)
                {
                    if (i > 9)
                    {
                        Parent.flowLayoutPanel4.Controls[i].Visible = false;
                    }
                }
                currentPage = 1;
                // With one page or none, both paging buttons end up disabled.
                Parent.GebührenNext.Enabled = pages > 1;
                Parent.GebührenPrev.Enabled = false;
            }

            /// <summary>
            /// Set as the active key handler while fees are shown; it consumes nothing.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled) return;
            }
        }

        private partial class anmeldung
        {
            /// <summary>
            /// Set once in Init and used to reach the form's login controls.
            /// </summary>
            private NewMainForm Parent = null;                  // Aufrufendes Elternobjekt

            /// <summary>
            /// Field that receives the digits: the user field first, then the PIN field once the
            /// user number is complete.
            /// </summary>
            private PinField activeTextBox;                  // Momentan aktives Feld (Nutzer, PIN)

            /// <summary>
            /// User number captured when the user field completes; it is passed to TryLogin
            /// together with the PIN.
            /// </summary>
            private string userId;

            /// <summary>
            /// Countdown that blocks input until loginWaitTime has passed; while it is enabled,
            /// button and key input is ignored.
            /// </summary>
            private Timer loginWaitTimeTimer;
            private DateTime loginWaitTime;

            /// <summary>
            /// Attaches the digit buttons, key handlers, field-completion chain and wait-timer tick
            /// once. Activate and Reset are used after this.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.AnmeldungLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                // The tick runs every 100 ms, so the countdown label updates smoothly.
                loginWaitTimeTimer = new Timer() { Interval = 100 };

                // Event für das klicken eines der Zifferfelder (1 – 9, 0)
                Parent.AnmeldungButton0.Click += ButtonPress;
                // All ten digit buttons share ButtonPress, which takes the digit from the button
                // text.
                Parent.AnmeldungButton1.Click += ButtonPress;
                Parent.AnmeldungButton2.Click += ButtonPress;
                Parent.AnmeldungButton3.Click += ButtonPress;
                Parent.AnmeldungButton4.Click += ButtonPress;
                Parent.AnmeldungButton5.Click += ButtonPress;
                Parent.AnmeldungButton6.Click += ButtonPress;
                Parent.AnmeldungButton7.Click += ButtonPress;
                Parent.AnmeldungButton8.Click += ButtonPress;
                Parent.AnmeldungButton9.Click += ButtonPress;

                // Ziffereneingabe aktivieren
                foreach (Control c in Parent.AnmeldungTab.Controls) c.KeyPress += new KeyPressEventHandler(KeyPress);

                // Aktives Feld setzen und sichtbar machen, wenn angeklickt
                Parent.AnmeldungNutzerFeld.OnPinFieldCompleted += (sender, args) =>
                {
                    // When the user number is complete, input moves to the PIN field, and the
                    // highlight colour moves with it.
                    activeTextBox = Parent.AnmeldungPinFeld;
                    Parent.AnmeldungNutzerFeld.ColorStyle = UIColorStyle.Blue;
                    Parent.AnmeldungPinFeld.ColorStyle = UIColorStyle.Orange;
                    userId = args.Value;
                };

                // A complete PIN triggers the login attempt with the stored user number.
                Parent.AnmeldungPinFeld.OnPinFieldCompleted += (sender, args) => TryLogin(userId, args.Value);

                // Fehler-Label und Farben einstellen
                Parent.AnmeldungNutzerFeld.ForeColor = Parent.AnmeldungPinFeld.ForeColor = Config.Dark;
                // Error text uses the highlight colour from the configuration.
                Parent.AnmeldungFehlerLabel.ForeColor = Config.Highlight;

                // On each tick the remaining wait time is shown, or the login controls are
                // restored once the wait is over.
                loginWaitTimeTimer.Tick += (sender, args) =>
                {
                    // Seconds remaining until loginWaitTime; this turns negative once the time has
                    // passed.
                    var dif = (loginWaitTime - DateTime.Now).TotalSeconds;
                    if (dif < 0)
                    {
                        loginWaitTimeTimer.Stop();
                        Parent.AnmeldungFehlerLabel.Visible = false;
                        // Shows the keypad, the background and both fields again, then Reset
                        // prepares a fresh entry.
                        Parent.AnmeldungButton9.Visible = Parent.AnmeldungHintergrund.Visible = Parent.AnmeldungButton8.Visible = Parent.AnmeldungButton7.Visible = Parent.AnmeldungButton6.Visible = Parent.AnmeldungButton5.Visible = Parent.AnmeldungButton4.Visible = Parent.AnmeldungButton3.Visible = Parent.AnmeldungButton2.Visible = Parent.AnmeldungButton1.Visible = Parent.AnmeldungButton0.Visible = Parent.AnmeldungNutzerFeld.Visible = Parent.AnmeldungPinFeld.Visible = true;
                        Reset();
                    }
                    else
                    {
                        // Example: 4.3 seconds left is shown as 4; Math.Round rounds a midpoint
                        // such as 2.5 to the even value 2.
                        Parent.AnmeldungFehlerLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_ErrorLabel, Math.Round(dif));
                    }
                };
            }
            /// <summary>
            /// Shows the login tab on its own, resets the fields and sends form-wide key presses to
            /// this screen's KeyPress.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                Valnezo.Log.Manager.Add("UI", "Ansicht Anmeldung geladen", Valnezo.Log.Type.DEBUG);

                Parent.lastActivity = DateTime.Now;

                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                // The language is applied to the tab before it is added and shown.
                Parent.SelectLangauge(Parent.AnmeldungTab);
                // Clears the earlier input, so every visit starts with the user field.
                Reset();

                // Ziffereneingabe aktivieren
                Parent.ActiveKeyPressHandler = new KeyPressEventHandler(KeyPress);

                Parent.TabControl.TabPages.Add(Parent.AnmeldungTab);

                Application.DoEvents();
                Parent.AnmeldungTab.Invalidate(true);

                // Pins the footer to the bottom of the tab after DoEvents has let the layout
                // settle.
                Parent.AnmeldungFooter.Location = new Point(0, Parent.AnmeldungTab.Height - Parent.AnmeldungFooter.Height);
                Parent.ResumeLayout();
            }
            /// <summary>
            /// Adds the digit of the pressed keypad button to the active field.
            /// </summary>
            internal void ButtonPress(object sender, EventArgs args)
            {
                // Input is ignored while the wait countdown is running.
                if (loginWaitTimeTimer.Enabled) return;
                Control c = (Control)sender;
                // The first character of the button text is the digit, for example "7" for
                // AnmeldungButton7.
                activeTextBox.AddNumber(c.Text[0]);

            }
            /// <summary>
            /// Keyboard counterpart of ButtonPress, attached to every control on the tab and used
            /// as the form's active key handler.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled || loginWaitTimeTimer.Enabled) return;
                // Only the characters 0 to 9 are accepted; every other key is rejected.
                switch (args.KeyChar)
                {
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
                        activeTextBox.AddNumber(args.KeyChar);
                        break;

                    default:
                        // Rejected keys give an audible beep and are not entered.
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }
                // The key is marked handled in both cases, so a second handler for the same press
                // returns early.
                args.Handled = true;
            }
        }

    }
}
