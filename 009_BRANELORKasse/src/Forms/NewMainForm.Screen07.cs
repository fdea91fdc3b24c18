/*
 * Runs the product-entry screen of NewMainForm, where keypad or keyboard input builds a PLU,
 * quantity, discount or fixed price in ProduktauswahlText. Init wires every button handler,
 * Activate swaps this tab in and calls Reset, and Reset puts Modus back to PLU and reopens the
 * barcode port when the scanner feature is licensed and active. In PLU mode each new digit calls
 * SearchProduct, which hands a single allowed match to ApplyProduct. The Times, Percent and Price
 * keys switch Modus to a second stage that Enter commits to Cart. Each cart change re-renders
 * HtmlBon, and every exit to another screen first stops the qrcode timer and closes its port.
 */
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

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class produktauswahl
        {
            /// <summary>
            /// Sets Parent, which every other member reads, so Init must run before Activate,
            /// KeyPress or SetProduct. Each += adds a further subscription, so every call to Init
            /// attaches another copy of each handler.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                // The logo comes from a base64 string in the print configuration, decoded by
                // Valnezo.Global.FromBase64String.
                Parent.ProduktauswahlLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                Parent.ProduktauswahlSearch.Click += (object sender, EventArgs args) => {
                    Valnezo.Log.Manager.Add("Produktauswahl", "Suche angeklickt", Valnezo.Log.Type.DEBUG); // DEBUG
                    // The scanner is stopped before the search screen opens. The qrcodeTimer null
                    // test covers the case where the port was never opened, and the empty catch
                    // lets navigation go ahead even if Stop or Close throws.
                    if (Valnezo.Configuration.License.features_ean_scanner && Valnezo.Configuration.BarcodeReader.Aktiv && qrcodeTimer != null)
                    {
                        try
                        {
                            Valnezo.Log.Manager.Add("QRCode-Leser", "gestoppt", Valnezo.Log.Type.DEBUG); // DEBUG
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        }
                        catch { }
                    }
                    Parent.Produktsuche.Activate();
                };

                Parent.ProduktauswahlShowCart.Click += (object sender, EventArgs args) => {
                    // Passes this screen's Activate method as a delegate to Warenkorb.Activate.
                    Parent.Warenkorb.Activate(Activate);
                };

                Parent.ProduktauswahlAbbruch.Click += (object sender, EventArgs args) => {
                    Valnezo.Log.Manager.Add("Produktauswahl", "Abbruch angeklickt", Valnezo.Log.Type.DEBUG); // DEBUG
                    if (Valnezo.Configuration.License.features_ean_scanner && Valnezo.Configuration.BarcodeReader.Aktiv)
                    {
                        try
                        {
                            Valnezo.Log.Manager.Add("QRCode-Leser", "gestoppt", Valnezo.Log.Type.DEBUG); // DEBUG
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        }
                        catch { }
                    }
                    Parent.Start.Activate();
                };

                // All ten digit keys share ButtonPress, which appends the button's own Text, so
                // each button's label must be exactly its digit.
                Parent.ProduktauswahlNumpad0.Click += ButtonPress;
                Parent.ProduktauswahlNumpad1.Click += ButtonPress;
                Parent.ProduktauswahlNumpad2.Click += ButtonPress;
                Parent.ProduktauswahlNumpad3.Click += ButtonPress;
                Parent.ProduktauswahlNumpad4.Click += ButtonPress;
                Parent.ProduktauswahlNumpad5.Click += ButtonPress;
                Parent.ProduktauswahlNumpad6.Click += ButtonPress;
                Parent.ProduktauswahlNumpad7.Click += ButtonPress;
                Parent.ProduktauswahlNumpad8.Click += ButtonPress;
                Parent.ProduktauswahlNumpad9.Click += ButtonPress;
                Parent.ProduktauswahlNumpadKomma.Click += (object o, EventArgs e) => {
                    // A comma is accepted only outside PLU mode and only once. In Mengeneingabe it
                    // also needs a Lastprodukt with no non-empty Beton or ExtendedBeton id and
                    // UnitDecimals above 0. For example, "12" in Rabatteingabe becomes "12,",
                    // while the same key in PLU mode only beeps.
                    if (Modus != Eingabemodus.PLU && !Parent.ProduktauswahlText.Text.Contains(",") && (Modus != Eingabemodus.Mengeneingabe || (Parent.Cart.Lastprodukt != null && !(Parent.Cart.Lastprodukt.Beton != null && Parent.Cart.Lastprodukt.Beton != Guid.Empty) && !(Parent.Cart.Lastprodukt.ExtendedBeton != null && Parent.Cart.Lastprodukt.ExtendedBeton != Guid.Empty) && Parent.Cart.Lastprodukt.UnitDecimals > 0)))
                    {
                        Parent.ProduktauswahlText.Text += ",";
                    }
                    else
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }
                    CheckButtons();
                };
                Parent.ProduktauswahlNumpadClr.Click += (object o, EventArgs e) => {
                    Valnezo.Log.Manager.Add("Produktauswahl", "Clear angeklickt", Valnezo.Log.Type.DEBUG); // DEBUG
                    // Clearing the text leaves Modus unchanged; only Enter or Reset returns the
                    // screen to PLU.
                    Parent.ProduktauswahlText.Text = "";
                    CheckButtons();
                };
                Parent.ProduktauswahlEnter.Click += (object o, EventArgs e) => {
                    // The three mode blocks are separate ifs rather than else-ifs. Each block that
                    // runs sets Modus to PLU, so no later block fires on the same click.
                    if (Modus == Eingabemodus.Rabatteingabe)
                    {
                        // Trim(',') makes "" and a lone "," count as empty, so decimal.Parse never
                        // sees them. An empty entry commits nothing but still leaves discount
                        // mode. decimal.Parse reads the text using the thread's current culture.
                        if (Parent.ProduktauswahlText.Text.Trim(',').Length > 0)
                        {
                            Parent.Cart.AddPercent(decimal.Parse(Parent.ProduktauswahlText.Text));
                            Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                            // DoEvents lets the WebBrowser take in the new DocumentText before the
                            // tab is invalidated and repainted.
                            Application.DoEvents();
                            Parent.ProduktsucheTab.Invalidate(true);
                        }

                        // Leaving the mode shows the keys that were hidden when the mode began and
                        // hides Enter again, giving back the PLU layout.
                        Parent.ProduktauswahlText.Text = "";
                        Parent.ProduktauswahlResult.Text = "";
                        Modus = Eingabemodus.PLU;
                        Parent.ProduktauswahlNumpadTimes.Visible = true;
                        Parent.ProduktauswahlNumpadPrice.Visible = true;
                        Parent.ProduktauswahlNumpadPercent.Visible = true;
                        Parent.ProduktauswahlSearch.Visible = true;
                        Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = true;
                        Parent.ProduktauswahlEnter.Visible = false;
                    }

                    // Same flow as the discount branch, but the parsed value goes to
                    // Cart.SetMenge.
                    if (Modus == Eingabemodus.Mengeneingabe)
                    {
                        if (Parent.ProduktauswahlText.Text.Trim(',').Length > 0)
                        {
                            Parent.Cart.SetMenge(decimal.Parse(Parent.ProduktauswahlText.Text));
                            Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                            Application.DoEvents();
                            Parent.ProduktsucheTab.Invalidate(true);
                        }

                        Parent.ProduktauswahlText.Text = "";
                        Parent.ProduktauswahlResult.Text = "";
                        Modus = Eingabemodus.PLU;
                        Parent.ProduktauswahlNumpadTimes.Visible = true;
                        Parent.ProduktauswahlNumpadPercent.Visible = true;
                        Parent.ProduktauswahlNumpadPrice.Visible = true;
                        Parent.ProduktauswahlSearch.Visible = true;
                        Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = true;
                        Parent.ProduktauswahlEnter.Visible = false;
                    }

                    if (Modus == Eingabemodus.Festpreis)
                    {
                        // A negative lastFixedPrice marks the first stage, because the Price key
                        // sets it to -1. The first Enter stores the price and shows the tax
                        // prompt. The second Enter passes that price and the new entry to
                        // AddFixed. For example, "9,99" then "19" gives AddFixed(9.99, 19), and a
                        // blank second entry gives AddFixed(9.99, 0).
                        if (lastFixedPrice < 0)
                        {
                            // erste Preiserfassung
                            if (Parent.ProduktauswahlText.Text.Trim(',').Length > 0)
                            {
                                lastFixedPrice = decimal.Parse(Parent.ProduktauswahlText.Text);
                                Parent.ProduktauswahlText.Text = "";
                                Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterTaxMessage;
                            }
                            else
                            {
                                // A blank first entry cancels fixed-price mode without touching
                                // the cart.
                                Modus = Eingabemodus.PLU;
                                Parent.ProduktauswahlResult.Text = "";
                                Parent.ProduktauswahlNumpadPrice.Visible = true;
                                Parent.ProduktauswahlNumpadPercent.Visible = true;
                                Parent.ProduktauswahlNumpadTimes.Visible = true;
                                Parent.ProduktauswahlSearch.Visible = true;
                                Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = true;
                                Parent.ProduktauswahlEnter.Visible = false;
                            }
                        }
                        else
                        {
                            // zweite Preiserfassung
                            Parent.Cart.AddFixed(lastFixedPrice, Parent.ProduktauswahlText.Text.Trim(',').Length > 0 ? decimal.Parse(Parent.ProduktauswahlText.Text) : 0);
                            Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                            Application.DoEvents();
                            Parent.ProduktsucheTab.Invalidate(true);

                            Parent.ProduktauswahlText.Text = "";
                            Parent.ProduktauswahlResult.Text = "";
                            Modus = Eingabemodus.PLU;
                            Parent.ProduktauswahlNumpadPrice.Visible = true;
                            Parent.ProduktauswahlNumpadPercent.Visible = true;
                            Parent.ProduktauswahlNumpadTimes.Visible = true;
                            Parent.ProduktauswahlSearch.Visible = true;
                            Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = true;
                            Parent.ProduktauswahlEnter.Visible = false;
                        }
                    }

                    // CheckButtons runs after every Enter click, whichever branch ran or if none
                    // did.
                    CheckButtons();
                };
                Parent.ProduktauswahlNumpadPercent.Click += (object o, EventArgs e) => {
                    // Discount mode starts only when the text is empty and Cart.CanAddPercent is
                    // true; otherwise the click just refreshes the key colours. Entering the mode
                    // hides the other mode keys, search and the three total keys, and shows Enter.
                    if (Parent.ProduktauswahlText.Text.Length == 0 && Parent.Cart.CanAddPercent)
                    {
                        Modus = Eingabemodus.Rabatteingabe;
                        Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterDiscountMessage;
                        Parent.ProduktauswahlNumpadTimes.Visible = false;
                        Parent.ProduktauswahlNumpadPrice.Visible = false;
                        Parent.ProduktauswahlNumpadPercent.Visible = false;
                        Parent.ProduktauswahlSearch.Visible = false;
                        Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = false;
                        Parent.ProduktauswahlEnter.Visible = true;
                    }
                    CheckButtons();
                };

                Parent.ProduktauswahlNumpadTimes.Click += (object o, EventArgs e) => {
                    // Works like the Percent key but is gated by Cart.CanSetMenge and starts
                    // Mengeneingabe.
                    if (Parent.ProduktauswahlText.Text.Length == 0 && Parent.Cart.CanSetMenge)
                    {
                        Modus = Eingabemodus.Mengeneingabe;
                        Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterAmountMessage;
                        Parent.ProduktauswahlNumpadPercent.Visible = false;
                        Parent.ProduktauswahlNumpadPrice.Visible = false;
                        Parent.ProduktauswahlNumpadTimes.Visible = false;
                        Parent.ProduktauswahlSearch.Visible = false;
                        Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = false;
                        Parent.ProduktauswahlEnter.Visible = true;
                    }
                    CheckButtons();
                };

                Parent.ProduktauswahlNumpadPrice.Click += (object o, EventArgs e) => {
                    // Price needs only empty text. Resetting lastFixedPrice to -1 keeps a price
                    // left over from an earlier entry from skipping the first stage.
                    if (Parent.ProduktauswahlText.Text.Length == 0)
                    {
                        Modus = Eingabemodus.Festpreis;
                        lastFixedPrice = -1;
                        Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterFixedPriceMessage;
                        Parent.ProduktauswahlNumpadTimes.Visible = false;
                        Parent.ProduktauswahlNumpadPercent.Visible = false;
                        Parent.ProduktauswahlNumpadPrice.Visible = false;
                        Parent.ProduktauswahlSearch.Visible = false;
                        Parent.ProduktauswahlZwischensumme.Visible = Parent.ProduktauswahlStorno.Visible = Parent.ProduktauswahlKasse.Visible = false;
                        Parent.ProduktauswahlEnter.Visible = true;
                    }
                    CheckButtons();
                };

                Parent.ProduktauswahlZwischensumme.Click += (object o, EventArgs e) => {
                    // The subtotal line is added straight to the cart, with no mode change, and
                    // the receipt is re-rendered.
                    Parent.Cart.AddZws();
                    Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                    CheckButtons();
                };

                Parent.ProduktauswahlStorno.Click += (object o, EventArgs e) => {
                    // Cart.Storno is called directly and the receipt is redrawn.
                    Parent.Cart.Storno();
                    Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                    CheckButtons();
                };

                Parent.ProduktauswahlKasse.Click += (object o, EventArgs e) => {
                    Valnezo.Log.Manager.Add("Produktauswahl", "Kasse angeklickt", Valnezo.Log.Type.DEBUG); // DEBUG

                    // Before the Unterschrift screen opens, the scanner is stopped the same way as
                    // for Search and Abbruch.
                    if (Valnezo.Configuration.License.features_ean_scanner && Valnezo.Configuration.BarcodeReader.Aktiv)
                    {
                        try
                        {
                            Valnezo.Log.Manager.Add("QRCode-Leser", "gestoppt", Valnezo.Log.Type.DEBUG); // DEBUG
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        }
                        catch { }
                    }
                    Parent.Unterschrift.Activate();
                };

                // Loads about:blank into ProduktsucheBon so that browser starts out empty.
                Parent.ProduktsucheBon.Navigate("about:blank");
            }

            internal void CheckButtons()
            {
                // A key shows LightGray when its cart action is allowed and Yellow when it is not.
                // The Times and Percent click handlers test the same flags, so a yellow key does
                // nothing when pressed.
                Parent.ProduktauswahlNumpadTimes.ColorStyle = Parent.Cart.CanSetMenge ? UIColorStyle.LightGray : UIColorStyle.Yellow;
                Parent.ProduktauswahlNumpadPercent.ColorStyle = Parent.Cart.CanAddPercent ? UIColorStyle.LightGray : UIColorStyle.Yellow;
            }

            /// <summary>
            /// Activate runs first, and through Reset it clears SelectedProduct, so the product
            /// must be assigned after it. Reset may also reopen the scanner port, which the block
            /// below stops again.
            /// </summary>
            internal void SetProduct(Artikel product)
            {
                Activate();
                SelectedProduct = product;

                // Both lookups are cleared so a Beton from an earlier pick cannot carry over into
                // Betonmengenwahl.
                Parent.CurrentBeton = null;
                Parent.CurrentExtendedBeton = null;

                if (Valnezo.Configuration.License.features_ean_scanner && Valnezo.Configuration.BarcodeReader.Aktiv)
                {
                    try
                    {
                        Valnezo.Log.Manager.Add("QRCode-Leser", "gestoppt", Valnezo.Log.Type.DEBUG); // DEBUG
                        qrcodeTimer.Stop();
                        qrcodePort.Close();
                    }
                    catch { }
                }

                // A non-empty Beton id takes precedence over ExtendedBeton. Either case loads the
                // record into Parent and moves on to Betonmengenwahl without adding anything to
                // the cart here.
                if (product.Beton != null && product.Beton != Guid.Empty)
                {
                    //Beton
                    Parent.CurrentBeton = Beton.NachId(product.Beton.Value);
                    Valnezo.Log.Manager.Add("Produktauswahl", "Beton erkannt: " + Parent.CurrentBeton.Name, Valnezo.Log.Type.DEBUG); // DEBUG
                    Parent.Betonmengenwahl.Activate();
                }
                else if (product.ExtendedBeton != null && product.ExtendedBeton != Guid.Empty)
                {
                    // sonstiges Product
                    Parent.CurrentExtendedBeton = ExtendedBeton.NachId(product.ExtendedBeton.Value);
                    Valnezo.Log.Manager.Add("Produktauswahl", "Beton erkannt: " + Parent.CurrentExtendedBeton.Name, Valnezo.Log.Type.DEBUG); // DEBUG
                    Parent.Betonmengenwahl.Activate();
                }
                else
                {
                    // regulärer anderer Artikel
                    Valnezo.Log.Manager.Add("Produktauswahl", "Sonstiges Produkt erkannt: " + SelectedProduct.Name, Valnezo.Log.Type.DEBUG);

                    // An ordinary article is added to the cart at once, the input is cleared, the
                    // receipt is redrawn, and Gebühren2 is activated with the product and 1.
                    Parent.Cart.AddProduct(SelectedProduct);
                    Parent.ProduktauswahlText.Text = "";
                    Parent.ProduktauswahlResult.Text = "";
                    Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                    Parent.Gebühren2.Activate(SelectedProduct, 1);
                }
                CheckButtons();
            }

            /// <summary>
            /// SuspendLayout and ResumeLayout bracket the tab swap. The loop removes every page, so
            /// this tab ends up as the only one. ActiveKeyPressHandler routes form key presses to
            /// KeyPress.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();

                Valnezo.Log.Manager.Add("UI", "Ansicht Produktauswahl geladen", Valnezo.Log.Type.DEBUG); // DEBUG
                // lastActivity is stamped here and on each SearchProduct call.
                Parent.lastActivity = DateTime.Now;
                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.ProduktauswahlTab);
                // Reset runs before the tab is added, so the page first appears with cleared input
                // and the current receipt.
                Reset();
                Parent.ActiveKeyPressHandler = new KeyPressEventHandler(KeyPress);

                Parent.TabControl.TabPages.Add(Parent.ProduktauswahlTab);
                Application.DoEvents();
                Parent.ProduktauswahlTab.Invalidate(true);
                // The footer is placed after the tab is added and invalidated, using the tab's
                // height at that point to pin it to the bottom edge.
                Parent.ProduktauswahlFooter.Location = new Point(0, Parent.ProduktauswahlTab.Height - Parent.ProduktauswahlFooter.Height);
                Parent.ResumeLayout();
            }

            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                // Events already handled are skipped. Every key that reaches the switch is marked
                // Handled at the end, including the ones that beep.
                if (args.Handled) return;
                switch (args.KeyChar)
                {
                    case '\r':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Weiter via RETURN", Valnezo.Log.Type.DEBUG); // DEBUG
                        // Letter shortcuts act only when their button is visible and call
                        // PerformClick, so the keyboard follows the same mode rules and handlers
                        // as touch input.
                        if (Parent.ProduktauswahlEnter.Visible) ((Button)Parent.ProduktauswahlEnter).PerformClick();
                        break;
                    case 'P':
                    case 'p':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Festpreiseingabe via [P]", Valnezo.Log.Type.DEBUG); // DEBUG
                        if (Parent.ProduktauswahlNumpadPrice.Visible) ((Button)Parent.ProduktauswahlNumpadPrice).PerformClick();
                        break;
                    case 'S':
                    case 's':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Suche via [S]", Valnezo.Log.Type.DEBUG); // DEBUG
                        if (Parent.ProduktauswahlSearch.Visible) ((Button)Parent.ProduktauswahlSearch).PerformClick();
                        break;
                    case '*':
                    case 'X':
                    case 'x':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Mengeneingabe via [X]", Valnezo.Log.Type.DEBUG); // DEBUG
                        if (Parent.ProduktauswahlNumpadTimes.Visible) ((Button)Parent.ProduktauswahlNumpadTimes).PerformClick();
                        break;
                    case '%':
                    case 'R':
                    case 'r':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Rabatteingabe via [R] oder [%]", Valnezo.Log.Type.DEBUG); // DEBUG
                        if (Parent.ProduktauswahlNumpadPercent.Visible) ((Button)Parent.ProduktauswahlNumpadPercent).PerformClick();
                        break;
                    // Escape is character 27. When Abbruch is visible it returns to the Start
                    // screen after stopping the scanner.
                    case '\u001B':
                        if (Parent.ProduktauswahlAbbruch.Visible)
                        {
                            Valnezo.Log.Manager.Add("Produktauswahl", "Abbruch via ESC", Valnezo.Log.Type.DEBUG); // DEBUG

                            if (Valnezo.Configuration.BarcodeReader.Aktiv)
                            {
                                try
                                {
                                    qrcodeTimer.Stop();
                                    qrcodePort.Close();
                                }
                                catch { }
                            }

                            Parent.Start.Activate();
                        }
                        break;
                    case 'C':
                    case 'c':
                        Valnezo.Log.Manager.Add("Produktauswahl", "Clear via [C]", Valnezo.Log.Type.DEBUG); // DEBUG
                        if (Parent.ProduktauswahlNumpadClr.Visible) ((Button)Parent.ProduktauswahlNumpadClr).PerformClick();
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
                        // Typed digits are appended directly instead of going through ButtonPress.
                        // In PLU mode each digit starts a new search.
                        Parent.ProduktauswahlText.Text += args.KeyChar.ToString();
                        if (Modus == Eingabemodus.PLU) SearchProduct();
                        break;
                    case ',':
                        ((Button)Parent.ProduktauswahlNumpadKomma).PerformClick();
                        break;
                    default:
                        // Any other key only beeps.
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }
                args.Handled = true;
            }

            internal void ButtonPress(object sender, EventArgs args)
            {
                // Once the text contains a comma, digits after it are capped: 2 for discount and
                // fixed price, Lastprodukt.UnitDecimals for quantity, and 0 in PLU mode. For
                // example, "4,5" in Festpreis has length 1, which is under 2, so it becomes
                // "4,55", and a further press is silently dropped.
                CustomButton cButton = (CustomButton)sender;
                if (Parent.ProduktauswahlText.Text.Contains(','))
                {
                    int length = Parent.ProduktauswahlText.Text.Split(',').Last().Length;
                    int nkstellen = 0;
                    if (Modus == Eingabemodus.Rabatteingabe) nkstellen = 2;
                    if (Modus == Eingabemodus.Festpreis) nkstellen = 2;
                    if (Modus == Eingabemodus.Mengeneingabe) nkstellen = Parent.Cart.Lastprodukt.UnitDecimals;

                    if (length < nkstellen)
                    {
                        Parent.ProduktauswahlText.Text += cButton.Text;
                    }
                }
                else
                {
                    Parent.ProduktauswahlText.Text += cButton.Text;
                }

                // Only PLU mode searches as it types; the other modes wait for Enter.
                if (Modus == Eingabemodus.PLU) SearchProduct();
                CheckButtons();
            }

            /// <summary>
            /// Puts the screen into the PLU state with a cleared SelectedProduct and a freshly
            /// rendered receipt. It opens the scanner port through OpenComPort2, the counterpart of
            /// the Stop and Close calls made on every exit.
            /// </summary>
            internal void Reset()
            {
                Parent.ProduktauswahlText.Text = "";
                Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                Parent.ProduktauswahlResult.Text = "";
                Parent.ProduktauswahlEnter.Visible = false;
                Modus = Eingabemodus.PLU;
                SelectedProduct = null;

                CheckButtons();

                if (Valnezo.Configuration.License.features_ean_scanner && Valnezo.Configuration.BarcodeReader.Aktiv) OpenComPort2();
            }

            internal void SearchProduct()
            {
                // Counts as user activity, as Activate does.
                Parent.lastActivity = DateTime.Now;

                if (Parent.ProduktauswahlText.Text.Length > 0)
                {
                    // Nach PLU suchen
                    int i = 0;
                    Artikel treffer = null;
                    Parent.ProduktauswahlResult.Text = "";

                    // Only matches sellable in this setup are listed and counted: VerkaufTerminal
                    // in kiosk mode, VerkaufKasse otherwise. && binds tighter than ||, so the
                    // condition reads as those two alternatives.
                    GuidRecordCollection<Artikel> produkte = Artikel.FindByPLU(Parent.ProduktauswahlText.Text);
                    foreach (KeyValuePair<Guid, Artikel> p in produkte)
                    {
                        if (p.Value.VerkaufTerminal && Valnezo.Configuration.Terminal.kioskMode || p.Value.VerkaufKasse && !Valnezo.Configuration.Terminal.kioskMode)
                        {
                            Parent.ProduktauswahlResult.Text += p.Value.PLU + " | " + p.Value.Name + "\r\n";
                            i++;
                            treffer = p.Value;
                        }
                    }

                    // No allowed match shows the not-found text. Exactly one is applied through
                    // ApplyProduct. Several leave the list on screen and wait for more input, and
                    // i starts at zero on each call, so the next digit is counted afresh.
                    if (i == 0)
                    {
                        Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_NoProductFound;
                        SelectedProduct = null;
                    }
                    else if (i == 1)
                    {
                        // nur einen Treffer -> direkt anwenden
                        if (treffer != null)
                        {
                            ApplyProduct(treffer);
                        }
                        else
                        {
                            Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_NoProductFound;
                            SelectedProduct = null;
                        }
                    }
                    else
                    {
                        // mehrere Treffer -> Anzeigen und auf weitere Eingabe warten
                    }
                }
                else
                {
                    // With empty text, the result area shows the PLU prompt instead of running a
                    // search.
                    Parent.ProduktauswahlResult.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktauswahl_EnterPLUMessage;
                }
                CheckButtons();
            }
        }
    }
}
