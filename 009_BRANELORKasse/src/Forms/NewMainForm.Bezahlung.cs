/*
 * Drives three touch-screen steps of the till form: category buttons and typed input in the
 * product search, the payment screen, and the signature screen. Each screen's Activate clears
 * every TabControl page, applies the language, resets its controls, installs its own KeyPress as
 * the form's ActiveKeyPressHandler and only then adds its tab. On the payment screen, choosing a
 * method writes Bezahlung and Referenz onto Parent.Cart. For cash and invoice the cart is then
 * saved and the flow moves on to the delivery note or the pickup receipt, while card hands over to
 * Kartenzahlung. Paging state for categories and references lives in fields of the nested classes
 * and is shown through fixed sets of ten and five buttons.
 */
using Microsoft.Web.WebView2.WinForms;
using Valnezo;
using Valnezo.Controls;
using static Valnezo.Controls.Keyboard;
using Valnezo.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Guid = System.Guid;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface
    {
        internal partial class produktsuche
        {
            private List<Valnezo.LocalDatabase.Tables.Artikel> Produkte = new List<Valnezo.LocalDatabase.Tables.Artikel>();
            private List<Valnezo.LocalDatabase.Tables.Artikel> FilteredProdukte = new List<Valnezo.LocalDatabase.Tables.Artikel>();
            private int produktePages = 1;
            private int ProduktePage = 1;

            /// <summary>
            /// Category id to display name, shown ten per page by RefreshKategorien in the
            /// dictionary's enumeration order.
            /// </summary>
            private Dictionary<Guid, string> kategorien = new Dictionary<Guid, string>();
            private int kategorienPages = 1;
            private int kategorienPage = 1;
            /// <summary>
            /// Guid.Empty stands for no category chosen; SelectGruppe sets it back to Empty when
            /// the active button is clicked again.
            /// </summary>
            private Guid selectedKategorie = Guid.Empty;

            /// <summary>
            /// Hides all ten category buttons first, so slots past the last category on a short
            /// page stay hidden. Prev and Next appear only when there is a page on that side.
            /// </summary>
            private void RefreshKategorien()
            {
                Parent.ProduktsucheGruppe1.Visible = false;
                Parent.ProduktsucheGruppe2.Visible = false;
                Parent.ProduktsucheGruppe3.Visible = false;
                Parent.ProduktsucheGruppe4.Visible = false;
                Parent.ProduktsucheGruppe5.Visible = false;
                Parent.ProduktsucheGruppe6.Visible = false;
                Parent.ProduktsucheGruppe7.Visible = false;
                Parent.ProduktsucheGruppe8.Visible = false;
                Parent.ProduktsucheGruppe9.Visible = false;
                Parent.ProduktsucheGruppe10.Visible = false;

                Parent.ProduktsucheGruppePrev.Visible = kategorienPage > 1;
                Parent.ProduktsucheGruppeNext.Visible = kategorienPage < kategorienPages;

                // Page p covers indices (p-1)*10 up to (p-1)*10+9, and i % 10 picks the button
                // slot. For example, page 2 with 14 categories fills slots 0 to 3 from indices 10
                // to 13. Each button's Tag carries the Guid that SelectGruppe reads back.
                int i = (kategorienPage - 1) * 10;
                for (; i < (kategorienPage - 1) * 10 + 10 && i < kategorien.Count; i++)
                {
                    switch (i % 10)
                    {
                        case 0: Parent.ProduktsucheGruppe1.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe1.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe1.Visible = true; break;
                        case 1: Parent.ProduktsucheGruppe2.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe2.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe2.Visible = true; break;
                        case 2: Parent.ProduktsucheGruppe3.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe3.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe3.Visible = true; break;
                        case 3: Parent.ProduktsucheGruppe4.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe4.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe4.Visible = true; break;
                        case 4: Parent.ProduktsucheGruppe5.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe5.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe5.Visible = true; break;
                        case 5: Parent.ProduktsucheGruppe6.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe6.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe6.Visible = true; break;
                        case 6: Parent.ProduktsucheGruppe7.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe7.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe7.Visible = true; break;
                        case 7: Parent.ProduktsucheGruppe8.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe8.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe8.Visible = true; break;
                        case 8: Parent.ProduktsucheGruppe9.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe9.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe9.Visible = true; break;
                        case 9: Parent.ProduktsucheGruppe10.Text = kategorien.ElementAt(i).Value; Parent.ProduktsucheGruppe10.Tag = kategorien.ElementAt(i).Key; Parent.ProduktsucheGruppe10.Visible = true; break;
                    }
                }
            }

            /// <summary>
            /// Works as a toggle: clicking the highlighted category clears the filter, and clicking
            /// any other category makes it the only highlighted one. Either way the search runs
            /// again with the current text.
            /// </summary>
            private void SelectGruppe(object sender, EventArgs e)
            {
                Log.Manager.Add("Produktsuche", "Kategorie ausgewählt: " + (sender as CustomButton).Text, Valnezo.Log.Type.Debug);
                Guid id = (Guid)(sender as CustomButton).Tag;
                // Read before the loop below resets every button to FilterInactive, because
                // afterwards the sender's old style is lost.
                bool deselect = (sender as CustomButton).ColorStyle == UIColorStyle.FilterActive;

                Parent.ProduktsucheGruppe1.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe2.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe3.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe4.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe5.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe6.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe7.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe8.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe9.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;
                Parent.ProduktsucheGruppe10.ColorStyle = Valnezo.Controls.UIColorStyle.FilterInactive;

                if (deselect)
                {
                    selectedKategorie = Guid.Empty;
                }
                else
                {
                    selectedKategorie = id;
                    (sender as CustomButton).ColorStyle = UIColorStyle.FilterActive;
                }

                Search(Parent.ProduktsucheText.Text);
            }

            /// <summary>
            /// Ignores events already handled upstream. It handles Escape, Backspace and printable
            /// characters, and leaves every other control character unhandled.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                    return;

                switch (args.KeyChar)
                {
                    case (Char)Keys.Escape:
                        Log.Manager.Add("Produktsuche", "Abbruch via ESC", Valnezo.Log.Type.Debug);
                        // In kiosk mode Escape returns to the start screen, otherwise to the
                        // product selection.
                        if (Valnezo.Configuration.Terminal.kioskMode)
                            Parent.Start.Activate();
                        else
                            Parent.Produktauswahl.Activate();
                        args.Handled = true;
                        return;

                    case (Char)Keys.Back:
                        // Backspace goes to the on-screen keyboard's BackspacePressed instead of
                        // trimming the search text here.
                        Parent.ProduktsucheKeyboard.BackspacePressed(sender, args);
                        args.Handled = true;
                        return;
                }

                // Codes 0 to 31 are control characters, so only printable input is appended and
                // triggers a new search on every keystroke.
                if (args.KeyChar > 31)
                {
                    Parent.ProduktsucheText.Text += args.KeyChar;
                    Search(Parent.ProduktsucheText.Text);
                    Parent.ProduktsucheKeyboard.KeyPressed();
                    args.Handled = true;
                }
            }
        }

        internal class bezahlung
        {
            private NewMainForm Parent;

            /// <summary>
            /// Recent references of the current customer, shown five per page through
            /// BezahlungReferenz1 to 5.
            /// </summary>
            private string[] Referenzen;
            private int ReferencePages = 1;
            private int CurrentReferencePage = 1;

            /// <summary>
            /// Must run once before Activate, because it stores the form reference and attaches all
            /// button and keyboard handlers. Running it again would attach every handler a second
            /// time.
            /// </summary>
            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                // The header logo is decoded from the base64 string in the print configuration.
                Parent.BezahlungLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                // The five reference buttons share SetReference, which copies the clicked button's
                // text into the reference field.
                Parent.BezahlungReferenz1.Click += SetReference;
                Parent.BezahlungReferenz2.Click += SetReference;
                Parent.BezahlungReferenz3.Click += SetReference;
                Parent.BezahlungReferenz4.Click += SetReference;
                Parent.BezahlungReferenz5.Click += SetReference;
                Parent.BezahlungBar.Click += Barzahlung;

                Parent.BezahlungShowCart.Click += delegate (object o, EventArgs e)
                {
                    Parent.Warenkorb.Activate(Activate);
                };

                // Invoice payment saves the cart right away. Bezahlung has just been set to
                // Invoice, so the Enabled == 2 arm of the test below cannot hold here, and only
                // Enabled == 1 leads to the delivery note.
                Parent.BezahlungRechnung.Click += delegate (object o, EventArgs e)
                {
                    Log.Manager.Add("Bezahlung", "Zahlung via Rechnung ausgewählt", Valnezo.Log.Type.Debug);
                    Parent.Cart.Bezahlung = PaymentType.Invoice;
                    Parent.Cart.Referenz = Parent.BezahlungReferenz.Text;
                    Log.Manager.Add("Bezahlung", "Referenz gesetzt: " + Parent.Cart.Referenz, Valnezo.Log.Type.Debug);
                    Parent.Cart.SaveToDatabase();

                    if ((Valnezo.Configuration.Print.Lieferscheine.Enabled == 2 && !(Parent.Cart.Bezahlung == PaymentType.Invoice)) || Valnezo.Configuration.Print.Lieferscheine.Enabled == 1)
                        Parent.Lieferschein.Activate();
                    else
                        Parent.Abholbelege.Activate();
                };

                // Card payment does not save the cart here and goes straight on to the
                // Kartenzahlung screen.
                Parent.BezahlungKarte.Click += delegate (object o, EventArgs e)
                {
                    Log.Manager.Add("Bezahlung", "Zahlung via Karte ausgewählt", Valnezo.Log.Type.Debug);
                    Parent.Cart.Bezahlung = PaymentType.Card;
                    Parent.Cart.Referenz = Parent.BezahlungReferenz.Text;
                    Log.Manager.Add("Bezahlung", "Referenz gesetzt: " + Parent.Cart.Referenz, Valnezo.Log.Type.Debug);
                    Parent.Kartenzahlung.Activate();
                };

                Parent.BezahlungAbbruch.Click += delegate (object o, EventArgs e)
                {
                    Log.Manager.Add("Bezahlung", "Abbruch via Button", Valnezo.Log.Type.Debug);
                    if (Valnezo.Configuration.Terminal.kioskMode)
                        Parent.Produktsuche.Activate();
                    else
                        Parent.Produktauswahl.Activate();
                };

                // Keyboard input refreshes lastActivity. An empty string changes nothing, and any
                // other string is appended to the reference.
                Parent.BezahlungKeyboard.OnStringAdded += delegate (object sender, StringAddedEventArgs args)
                {
                    Parent.lastActivity = DateTime.Now;
                    if (args.Value == "")
                        return;
                    Parent.BezahlungReferenz.Text += args.Value;
                };

                // Removes the last character only when there is one, so a backspace on an empty
                // reference is a no-op.
                Parent.BezahlungKeyboard.OnBackspacePressed += delegate (object sender, EventArgs args)
                {
                    Parent.lastActivity = DateTime.Now;
                    if (Parent.BezahlungReferenz.Text.Length > 0)
                    {
                        Parent.BezahlungReferenz.Text = Parent.BezahlungReferenz.Text.Substring(0, Parent.BezahlungReferenz.Text.Length - 1);
                    }
                };

                Parent.BezahlungBon.Navigate("about:blank");

                // Prev and Next check the page bounds themselves, so a click on a button that
                // ShowReferenzen has styled as disabled does nothing.
                Parent.BezahlungPrev.Click += delegate (object o, EventArgs e)
                {
                    if (CurrentReferencePage > 1)
                    {
                        CurrentReferencePage -= 1;
                        ShowReferenzen();
                    }
                };

                Parent.BezahlungNext.Click += delegate (object o, EventArgs e)
                {
                    if (CurrentReferencePage < ReferencePages)
                    {
                        CurrentReferencePage += 1;
                        ShowReferenzen();
                    }
                };
            }

            private void SetReference(object sender, EventArgs e)
            {
                Log.Manager.Add("Bezahlung", "Referenz ausgewählt: " + (sender as CustomButton).Text, Valnezo.Log.Type.Debug);
                Parent.BezahlungReferenz.Text = (sender as CustomButton).Text;
            }

            /// <summary>
            /// Used by the main cash button, by each generated BarkaufArt button, and with a null
            /// sender when payment is skipped. ExtendedBezahlung is set only when the sender's Tag
            /// is a BarkaufArt, so a null sender or the plain cash button leaves it as it was.
            /// </summary>
            private void Barzahlung(object sender, EventArgs e)
            {
                Log.Manager.Add("Bezahlung", "Barzahlung ausgelöst", Valnezo.Log.Type.Debug);
                Parent.Cart.Bezahlung = PaymentType.Bar;

                if (sender is CustomButton)
                    if ((sender as CustomButton).Tag is Valnezo.LocalDatabase.Tables.BarkaufArt)
                    {
                        Parent.Cart.ExtendedBezahlung = (sender as CustomButton).Tag as Valnezo.LocalDatabase.Tables.BarkaufArt;
                        Log.Manager.Add("Bezahlung", "Alternativer Bahrzahlungs-Text: " + Parent.Cart.ExtendedBezahlung.Name, Valnezo.Log.Type.Debug);
                    }

                Parent.Cart.Referenz = Parent.BezahlungReferenz.Text;
                Log.Manager.Add("Bezahlung", "Referenz gesetzt: " + Parent.Cart.Referenz, Valnezo.Log.Type.Debug);

                Parent.Cart.SaveToDatabase();

                // Delivery-note setting: 1 always leads to Lieferschein, and 2 leads there only
                // for payments other than Invoice. Every other case goes to Abholbelege. Cash
                // therefore reaches Lieferschein for both 1 and 2.
                if ((Valnezo.Configuration.Print.Lieferscheine.Enabled == 2 && !(Parent.Cart.Bezahlung == PaymentType.Invoice)) || Valnezo.Configuration.Print.Lieferscheine.Enabled == 1)
                    Parent.Lieferschein.Activate();
                else
                    Parent.Abholbelege.Activate();
            }

            /// <summary>
            /// When skipPayment is set, layout is resumed first and cash payment is triggered at
            /// once without showing the tab. The reference is then whatever text the field
            /// currently holds.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                Log.Manager.Add("UI", "Ansicht Bezahlung geladen", Valnezo.Log.Type.Debug);
                if (Valnezo.Configuration.Core.skipPayment)
                {
                    Parent.ResumeLayout();
                    Barzahlung(null, EventArgs.Empty);
                }
                else
                {

                    Parent.lastActivity = DateTime.Now;
                    while (Parent.TabControl.TabPages.Count > 0)
                        Parent.TabControl.TabPages.RemoveAt(0);

                    Parent.SelectLangauge(Parent.BezahlungTab);

                    // Reset runs before the tab is added, so the page is already filled when it
                    // first becomes visible.
                    Reset();

                    Parent.ActiveKeyPressHandler = new KeyPressEventHandler(KeyPress);

                    Parent.TabControl.TabPages.Add(Parent.BezahlungTab);

                    // Pumps pending messages so the tab gets its final size before the footer is
                    // pinned to its bottom edge.
                    Application.DoEvents();
                    Parent.BezahlungTab.Invalidate(true);
                    Parent.BezahlungFooter.Location = new Point(0, Parent.BezahlungTab.Height - Parent.BezahlungFooter.Height);

                    Parent.ResumeLayout();
                }
            }

            /// <summary>
            /// onCredit holds only when there is a customer, that customer may buy on credit, and
            /// the configuration allows invoice purchases only. In that case cash, the cash
            /// variants and card are all hidden.
            /// </summary>
            internal void Reset()
            {
                bool onCredit = Parent.CurrentCustomer != null && Parent.CurrentCustomer.MayBuyOnCredit && Valnezo.Configuration.Core.buyOnInvoiceOnly;

                Parent.BezahlungKeyboard.Reset();
                Parent.BezahlungReferenz.Text = "";
                Parent.BezahlungRechnung.Visible = Parent.CurrentCustomer != null && (Parent.CurrentCustomer.MayBuyOnCredit || Parent.CurrentCustomer.RechnungskaufMöglich);
                Parent.BezahlungBar.Visible = !Valnezo.Configuration.Terminal.kioskMode && !onCredit;
                Valnezo.LocalDatabase.GuidRecordCollection<Valnezo.LocalDatabase.Tables.BarkaufArt> tmp = Valnezo.LocalDatabase.Tables.BarkaufArt.Alle();
                List<CustomButton> deleteList = new List<CustomButton>();
                // Controls with a Tag are the cash-variant buttons added by an earlier Reset. They
                // are collected first and removed afterwards, so the Controls collection is not
                // changed while it is being enumerated.
                foreach (Control c in Parent.flowLayoutPanel1.Controls)
                {
                    if (!(c is CustomButton))
                        continue;
                    CustomButton cUb = (CustomButton)c;
                    if (cUb.Tag != null)
                    {
                        deleteList.Add(cUb);
                    }
                }
                foreach (CustomButton toDelete in deleteList)
                {
                    // Each generated button was given its own Font, so that font is disposed
                    // together with the button.
                    Font oldFont = toDelete.Font;
                    Parent.flowLayoutPanel1.Controls.Remove(toDelete);
                    toDelete.Dispose();
                    oldFont.Dispose();
                }
                // If cash variants exist, they replace the single cash button. Width grows with
                // the name: a 6-character name gives 6*20+60 = 180 px, with a fixed height of 61.
                if (tmp.Count > 0 && !Valnezo.Configuration.Terminal.kioskMode && !onCredit)
                {
                    Parent.BezahlungBar.Visible = false;
                    foreach (KeyValuePair<Guid, Valnezo.LocalDatabase.Tables.BarkaufArt> art in tmp)
                    {
                        CustomButton btn = new CustomButton();
                        btn.Size = new Size((art.Value.Name.Length * 20) + 60, 61);
                        btn.Text = art.Value.Name;
                        btn.ForeColor = Color.White;
                        btn.Font = new Font(new FontFamily("Microsoft Sans Serif"), 28, FontStyle.Regular);
                        btn.ColorStyle = UIColorStyle.CategoryInactive;
                        // The click goes to Barzahlung, which reads the BarkaufArt from this
                        // button's Tag.
                        btn.Click += new EventHandler(Barzahlung);
                        btn.Tag = art.Value;
                        Parent.flowLayoutPanel1.Controls.Add(btn);
                    }
                }
                Parent.BezahlungKarte.Visible = Valnezo.Configuration.Zvt.Aktiv && !onCredit;

                Parent.BezahlungReferenz1.Visible = Parent.BezahlungReferenz2.Visible = Parent.BezahlungReferenz3.Visible = Parent.BezahlungReferenz4.Visible = Parent.BezahlungReferenz5.Visible = false;

                // Without a customer the recent references are cleared, and all five
                // reference buttons stay hidden.
                if (Parent.CurrentCustomer != null)
                {
                    Referenzen = Parent.CurrentCustomer.ReferenzenDerLetztenDreiMonate;
                    // Rounds up to whole pages of five: 12 references give 12/5 = 2 plus 1 for the
                    // remainder, so 3 pages, while 10 give exactly 2.
                    ReferencePages = Referenzen.Length / 5 + (Referenzen.Length % 5 > 0 ? 1 : 0);
                    CurrentReferencePage = 1;
                    ShowReferenzen();
                }
                else
                {
                    // With no customer there are zero pages, so ShowReferenzen shows no reference
                    // button and both Prev and Next come out disabled.
                    Referenzen = new string[0];
                    ReferencePages = 0;
                    CurrentReferencePage = 1;
                    ShowReferenzen();
                }

                // The receipt preview is rendered from the cart's HTML.
                Parent.BezahlungBon.DocumentText = Parent.Cart.HtmlBon;

                Parent.BezahlungKeyboard.Reset();
            }

            /// <summary>
            /// Page p covers indices (p-1)*5 to p*5-1, and i % 5 picks the button. For example,
            /// page 2 of 7 references shows indices 5 and 6 on buttons 1 and 2, and the other three
            /// stay hidden.
            /// </summary>
            private void ShowReferenzen()
            {
                Parent.BezahlungReferenz1.Visible = Parent.BezahlungReferenz2.Visible = Parent.BezahlungReferenz3.Visible = Parent.BezahlungReferenz4.Visible = Parent.BezahlungReferenz5.Visible = false;

                for (int i = (CurrentReferencePage - 1) * 5; i < Referenzen.Length && i < CurrentReferencePage * 5; i++)
                {
                    CustomButton btn = null;
                    switch (i % 5)
                    {
                        case 0: btn = Parent.BezahlungReferenz1; break;
                        case 1: btn = Parent.BezahlungReferenz2; break;
                        case 2: btn = Parent.BezahlungReferenz3; break;
                        case 3: btn = Parent.BezahlungReferenz4; break;
                        case 4: btn = Parent.BezahlungReferenz5; break;
                    }
                    if (btn != null)
                    {
                        btn.Visible = true;
                        btn.Text = Referenzen[i];
                    }
                }

                // Prev and Next are only restyled here, as FilterActive or FilterDisabled. Their
                // click handlers in Init do the bounds check.
                Parent.BezahlungPrev.ColorStyle = CurrentReferencePage > 1 ? UIColorStyle.FilterActive : UIColorStyle.FilterDisabled;
                Parent.BezahlungNext.ColorStyle = CurrentReferencePage < ReferencePages ? UIColorStyle.FilterActive : UIColorStyle.FilterDisabled;
            }

            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                    return;

                switch (args.KeyChar)
                {
                    case (Char)Keys.Escape:
                        Log.Manager.Add("Bezahlung", "Abbruch via ESC", Valnezo.Log.Type.Debug);
                        if (Valnezo.Configuration.Terminal.kioskMode)
                            Parent.Produktsuche.Activate();
                        else
                            Parent.Produktauswahl.Activate();
                        args.Handled = true;
                        return;

                    // Return triggers cash payment only while the plain cash button is visible, so
                    // it does nothing in kiosk mode, for credit customers, or when cash variants
                    // replace that button. The event is not marked handled.
                    case (Char)Keys.Return:
                        Log.Manager.Add("Bezahlung", "Barzahlung ausgelöst via RETURN", Valnezo.Log.Type.Debug);
                        if (Parent.BezahlungBar.Visible) Parent.BezahlungBar.PerformClick();
                        return;

                    case (Char)Keys.Back:
                        Parent.BezahlungKeyboard.BackspacePressed(sender, args);
                        args.Handled = true;
                        return;
                }

                // Printable characters go straight into the reference field, and the keyboard is
                // told through KeyPressed.
                if (args.KeyChar > 31)
                {
                    Parent.BezahlungReferenz.Text += args.KeyChar;
                    Parent.BezahlungKeyboard.KeyPressed();
                    args.Handled = true;
                }
            }
        }

        internal partial class unterschrift
        {
            private NewMainForm Parent;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;
                Parent.UnterschriftLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);
            }

            private void Next(object sender, EventArgs e)
            {
                Log.Manager.Add("Unterschrift", "Weiter geklickt", Valnezo.Log.Type.Debug);
                Parent.Ladungswarnung.Activate();
            }

            /// <summary>
            /// The signature step is skipped when signPadMode is 0 or the license lacks the signpad
            /// feature. The flow then goes straight on to Ladungswarnung with no tab shown.
            /// </summary>
            internal void Activate()
            {
                Parent.SuspendLayout();
                Log.Manager.Add("UI", "Ansicht Unterschrift geladen", Valnezo.Log.Type.Debug);
                if (Valnezo.Configuration.Print.signPadMode == 0 || !Valnezo.Configuration.License.featuresSignpad)
                {
                    Log.Manager.Add("Unterschrift", "Unterschrift via Eintellung übersprungen", Valnezo.Log.Type.Debug);
                    Parent.ResumeLayout();
                    Parent.Ladungswarnung.Activate();
                }
                else
                {
                    Parent.lastActivity = DateTime.Now;
                    while (Parent.TabControl.TabPages.Count > 0)
                        Parent.TabControl.TabPages.RemoveAt(0);

                    Parent.SelectLangauge(Parent.UnterschriftTab);

                    Reset();

                    Parent.ActiveKeyPressHandler = new KeyPressEventHandler(KeyPress);

                    Parent.TabControl.TabPages.Add(Parent.UnterschriftTab);

                    // Lets the tab lay out before the footer is placed at its bottom, the same
                    // order as on the payment screen.
                    Application.DoEvents();
                    Parent.UnterschriftTab.Invalidate(true);
                    Parent.UnterschriftFooter.Location = new Point(0, Parent.UnterschriftTab.Height - Parent.UnterschriftFooter.Height);

                    Parent.ResumeLayout();
                }
            }

            /// <summary>
            /// Every key that arrives unhandled ends up marked handled. Escape is swallowed without
            /// leaving the screen, Return passes silently, and any other key beeps.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                    return;

                switch (args.KeyChar)
                {
                    case (Char)Keys.Escape:
                        args.Handled = true;
                        return;

                    case (Char)Keys.Return:
                        break;

                    default:
                        System.Media.SystemSounds.Beep.Play();
                        break;
                }

                args.Handled = true;
            }
        }
    }
}
