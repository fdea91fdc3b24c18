/*
 * Drives the produktsuche screen: six product buttons per page, filtered by text typed on the
 * on-screen keyboard and by a category picked from pages of ten category buttons. Init is called
 * once with the owning form and wires every button and keyboard event. Activate makes
 * ProduktsucheTab the only tab page and calls Reset, which reloads categories and products from
 * the local tables and reruns an empty search. Search rebuilds FilteredProdukte from Produkte,
 * sorts it by Terminal.productSorting, jumps back to page 1 and lets RefreshProdukte fill the
 * buttons. A chosen product goes to the concrete or quantity screens in kiosk mode, or to
 * Produktauswahl.SetProduct otherwise.
 */
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Controls;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Linq;
using System.Windows.Forms;
using Manager = Valnezo.Log.Manager;
using Log = Valnezo.Log;
using static Valnezo.Controls.Keyboard;
using ProductButton = Valnezo.Controls.ProductButton2;

namespace BRANELOR.Kasse.Forms
{
    partial class NewMainForm
    {
        internal partial class produktsuche
        {
            /// <summary>
            /// Owning form, assigned in Init; all other members dereference it, so Init must run
            /// first.
            /// </summary>
            private NewMainForm Parent;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.ProduktsucheLogo.Image = Global.FromBase64String(Print.logo);

                // This screen's own Activate method is passed as the argument to
                // Warenkorb.Activate.
                Parent.ProduktsucheShowCart.Click += (sender, args) =>
                {
                    Parent.Warenkorb.Activate(Activate);
                };

                // In kiosk mode Abbruch goes back to the Start screen, and otherwise to
                // Produktauswahl.
                Parent.ProduktsucheAbbruch.Click += (sender, args) =>
                {
                    if (Terminal.kioskMode)
                        Parent.Start.Activate();
                    else
                        Parent.Produktauswahl.Activate();
                };

                #region Kategorien
                // Paging is clamped to 1..kategorienPages, so clicking at either end changes
                // nothing.
                Parent.ProduktsucheGruppeNext.Click += (o, e) =>
                {
                    if (kategorienPage < kategorienPages)
                    {
                        kategorienPage++;
                        RefreshKategorien();
                    }
                };
                Parent.ProduktsucheGruppePrev.Click += (o, e) =>
                {
                    if (kategorienPage > 1)
                    {
                        kategorienPage--;
                        RefreshKategorien();
                    }
                };
                // All ten category buttons share one handler, which tells them apart by sender.
                Parent.ProduktsucheGruppe1.Click += SelectGruppe;
                Parent.ProduktsucheGruppe2.Click += SelectGruppe;
                Parent.ProduktsucheGruppe3.Click += SelectGruppe;
                Parent.ProduktsucheGruppe4.Click += SelectGruppe;
                Parent.ProduktsucheGruppe5.Click += SelectGruppe;
                Parent.ProduktsucheGruppe6.Click += SelectGruppe;
                Parent.ProduktsucheGruppe7.Click += SelectGruppe;
                Parent.ProduktsucheGruppe8.Click += SelectGruppe;
                Parent.ProduktsucheGruppe9.Click += SelectGruppe;
                Parent.ProduktsucheGruppe10.Click += SelectGruppe;
                #endregion



                #region Produkte
                // Product paging follows the same clamping as the category paging, bounded by
                // produktePages.
                Parent.ProduktsucheProduktPrev.Click += (o, e) =>
                {
                    if (ProduktePage > 1)
                    {
                        ProduktePage--;
                        RefreshProdukte();
                    }
                };
                Parent.ProduktsucheProduktNext.Click += (o, e) =>
                {
                    if (ProduktePage < produktePages)
                    {
                        ProduktePage++;
                        RefreshProdukte();
                    }
                };
                // All six product buttons share SelectProdukt, which reads the Artikel from the
                // clicked button's Tag.
                Parent.ProduktsucheProdukt1.Click += SelectProdukt;
                Parent.ProduktsucheProdukt2.Click += SelectProdukt;
                Parent.ProduktsucheProdukt3.Click += SelectProdukt;
                Parent.ProduktsucheProdukt4.Click += SelectProdukt;
                Parent.ProduktsucheProdukt5.Click += SelectProdukt;
                Parent.ProduktsucheProdukt6.Click += SelectProdukt;
                #endregion

                // Zwischensumme and Storno both change the cart and then reload the receipt HTML
                // and repaint the tab, so the visible bon stays in step with the cart.
                Parent.ProduktsucheZwischensumme.Click += (o, e) =>
                {
                    Parent.Cart.AddZws();
                    Parent.ProduktsucheBon.DocumentText = Parent.Cart.HtmlBon;
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                };
                Parent.ProduktsucheStorno.Click += (o, e) =>
                {
                    Parent.Cart.Storno();
                    Parent.ProduktsucheBon.DocumentText = Parent.Cart.HtmlBon;
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                };

                // Checkout from this screen continues at Unterschrift.
                Parent.ProduktsucheKasse.Click += (o, e) =>
                {
                    Manager.Add("Produktsuche", "Kasse angeklickt", Valnezo.Log.Type.Library);
                    Parent.Unterschrift.Activate();
                };

                // An empty keystroke value is ignored; any other value is appended and the full
                // product list is searched again.
                Parent.ProduktsucheKeyboard.OnStringAdded += (object sender, StringAddedEventArgs args) =>
                {
                    if (args.Value == "")
                        return;
                    Parent.ProduktsucheText.Text += args.Value;
                    Search(Parent.ProduktsucheText.Text);
                };
                // Backspace on an empty text does nothing; otherwise it drops the last character
                // and searches again.
                Parent.ProduktsucheKeyboard.OnBackspacePressed += (sender, args) =>
                {
                    if (Parent.ProduktsucheText.Text.Length > 0)
                    {
                        Parent.ProduktsucheText.Text = Parent.ProduktsucheText.Text.Substring(0, Parent.ProduktsucheText.Text.Length - 1);
                        Search(Parent.ProduktsucheText.Text);
                    }
                };

                Parent.ProduktsucheBon.Navigate("about:blank");
            }

            internal void Activate()
            {
                Parent.SuspendLayout();
                Manager.Add("UI", "Ansicht Produktsuche geladen", Log.Type.Library);
                // Marks user activity now, as Search does on each keystroke.
                Parent.lastActivity = DateTime.Now;
                // Removing every page leaves only this screen visible after the Add below.
                while (Parent.TabControl.TabPages.Count > 0)
                    Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.ProduktsucheTab);
                Reset();
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.ProduktsucheTab);
                Application.DoEvents();
                Parent.ProduktsucheTab.Invalidate(true);
                // Pins the footer to the bottom of the tab, at y = tab height minus footer height.
                Parent.ProduktsucheFooter.Location = new System.Drawing.Point(0, Parent.ProduktsucheTab.Height - Parent.ProduktsucheFooter.Height);
                Parent.ResumeLayout();
            }

            internal void Reset()
            {
                Parent.ProduktsucheText.Text = "";
                LoadCategories();
                LoadProdukte();
                // LoadProdukte fills FilteredProdukte unfiltered and unsorted; this empty search
                // applies the current selectedKategorie and the configured sorting on top.
                Search("");
                Parent.ProduktsucheAbbruch.Visible = true;
                if (Terminal.kioskMode)
                {
                    // Only kiosk mode shows the cart panel, and it fills the panel with the
                    // current receipt.
                    Parent.ProduktsucheWarenkorbPanel.Visible = true;
                    Parent.ProduktsucheBon.DocumentText = Parent.Cart.HtmlBon;
                }
                else
                {
                    Parent.ProduktsucheWarenkorbPanel.Visible = false;
                }
                Parent.ProduktsucheKeyboard.Reset();
            }

            private void Search(string text)
            {
                Parent.lastActivity = DateTime.Now;
                // Both sides are lowercased, so matching ignores case; an empty text skips the
                // name test and keeps every product.
                string s = text.ToLower();
                FilteredProdukte.Clear();
                foreach (Artikel p in Produkte)
                {
                    if (text != "" && !p.Name.ToLower().Contains(s))
                    {
                        continue;
                    }
                    // Guid.Empty, the key LoadCategories gives its extra entry, turns off category
                    // filtering.
                    if (selectedKategorie != Guid.Empty && !p.HasKategorie(selectedKategorie))
                    {
                        continue;
                    }
                    FilteredProdukte.Add(p);
                }

                // Values 1 to 5 sort by Name, PLU, Sorting, Price or Artikelnummer, descending if
                // productSortingDescending is set; any other value keeps load order.
                switch (Terminal.productSorting)
                {
                    case 1: FilteredProdukte = Terminal.productSortingDescending ? FilteredProdukte.OrderByDescending(p => p.Name).ToList() : FilteredProdukte.OrderBy(p => p.Name).ToList(); break;
                    case 2: FilteredProdukte = Terminal.productSortingDescending ? FilteredProdukte.OrderByDescending(p => p.PLU).ToList() : FilteredProdukte.OrderBy(p => p.PLU).ToList(); break;
                    case 3: FilteredProdukte = Terminal.productSortingDescending ? FilteredProdukte.OrderByDescending(p => p.Sorting).ToList() : FilteredProdukte.OrderBy(p => p.Sorting).ToList(); break;
                    case 4: FilteredProdukte = Terminal.productSortingDescending ? FilteredProdukte.OrderByDescending(p => p.Price).ToList() : FilteredProdukte.OrderBy(p => p.Price).ToList(); break;
                    case 5: FilteredProdukte = Terminal.productSortingDescending ? FilteredProdukte.OrderByDescending(p => p.Artikelnummer).ToList() : FilteredProdukte.OrderBy(p => p.Artikelnummer).ToList(); break;
                    default: break;
                }

                // Ceiling division into pages of six: 13 products give 2 + 1 = 3 pages, 12 give 2,
                // and 0 give 0, which also hides the Next button.
                produktePages = FilteredProdukte.Count / 6 + (FilteredProdukte.Count % 6 == 0 ? 0 : 1);
                ProduktePage = 1;
                RefreshProdukte();
            }

            private void LoadProdukte()
            {
                Manager.Add("Produktsuche", "Produkte laden Start", Valnezo.Log.Type.Library);
                Produkte.Clear();
                FilteredProdukte.Clear();
                foreach (var item in Artikel.All())
                {
                    // Kiosk terminals list products marked VerkaufTerminal; other terminals list
                    // those marked VerkaufKasse.
                    if ((item.Value.VerkaufTerminal && Terminal.kioskMode) || (item.Value.VerkaufKasse && !Terminal.kioskMode))
                    {
                        Produkte.Add(item.Value);
                        FilteredProdukte.Add(item.Value);
                    }
                }
                // Uses the same ceiling division by six as Search, here over the unfiltered list.
                produktePages = FilteredProdukte.Count / 6 + (FilteredProdukte.Count % 6 == 0 ? 0 : 1);
                ProduktePage = 1;
                RefreshProdukte();
                Manager.Add("Produktsuche", "Produkte laden Ende", Valnezo.Log.Type.Library);
            }

            private void RefreshProdukte()
            {
                // All six buttons are hidden first, so a short last page leaves its unused buttons
                // hidden.
                Parent.ProduktsucheProdukt1.Visible = false;
                Parent.ProduktsucheProdukt2.Visible = false;
                Parent.ProduktsucheProdukt3.Visible = false;
                Parent.ProduktsucheProdukt4.Visible = false;
                Parent.ProduktsucheProdukt5.Visible = false;
                Parent.ProduktsucheProdukt6.Visible = false;
                Parent.ProduktsucheProduktPrev.Visible = ProduktePage > 1;
                Parent.ProduktsucheProduktNext.Visible = ProduktePage < produktePages;

                // First list index on the current page: page 3 starts at index 12 and shows
                // indices 12 to 17, or fewer at the end of the list.
                int start = (ProduktePage - 1) * 6;
                for (int argh = start; argh < start + 6 && argh < FilteredProdukte.Count; argh++)
                {
                    // Because start is a multiple of six, argh % 6 gives the button slot 0 to 5.
                    int curr = argh % 6;
                    ProductButton knopf = null;
                    switch (curr)
                    {
                        case 0: knopf = Parent.ProduktsucheProdukt1; break;
                        case 1: knopf = Parent.ProduktsucheProdukt2; break;
                        case 2: knopf = Parent.ProduktsucheProdukt3; break;
                        case 3: knopf = Parent.ProduktsucheProdukt4; break;
                        case 4: knopf = Parent.ProduktsucheProdukt5; break;
                        case 5: knopf = Parent.ProduktsucheProdukt6; break;
                        default: break;
                    }
                    if (knopf != null)
                    {
                        // The Artikel goes into both Tag and Produkt2; SelectProdukt later reads
                        // it back from Tag.
                        knopf.Tag = knopf.Produkt2 = FilteredProdukte[argh];
                        knopf.HideImage = Core.hideProductPictures;
                        knopf.Visible = true;
                    }
                }
            }

            private void SelectProdukt(object sender, EventArgs e)
            {
                Artikel product = ((ProductButton)sender).Tag as Artikel;
                Manager.Add("Produktsuche", "Produkt ausgewählt: " + product.Name, Log.Type.Library);
                // A button whose isMixable is false ignores the click after logging it, and
                // nothing is selected.
                if (!((ProductButton)sender).isMixable)
                {
                    Manager.Add("Produktsuche", "Produkt nicht mischbar", Log.Type.Library);
                    return;
                }
                // SelectedProduct is set in both modes before branching, so the next screen can
                // read it.
                Parent.Produktauswahl.SelectedProduct = product;
                if (Terminal.kioskMode)
                {
                    Parent.CurrentBeton = null;
                    Parent.CurrentExtendedBeton = null;
                    // Routes the same way as Produktauswahl.ApplyProduct, Beton before
                    // ExtendedBeton. Here, though, the barcode reader is not stopped, and an
                    // ordinary product goes through CurrentArtikel to Mengenwahl instead of
                    // straight into the cart.
                    if (product.Beton.HasValue && product.Beton != Guid.Empty)
                    {
                        Parent.CurrentBeton = Beton.NachId((Guid)product.Beton);
                        Parent.Betonmengenwahl.Activate();
                    }
                    else if (product.ExtendedBeton.HasValue && product.ExtendedBeton != Guid.Empty)
                    {
                        Parent.CurrentExtendedBeton = ExtendedBeton.NachId((Guid)product.ExtendedBeton);
                        Parent.Betonmengenwahl.Activate();
                    }
                    else
                    {
                        Parent.CurrentArtikel = product;
                        Parent.Mengenwahl.Activate();
                    }
                }
                else
                {
                    // Outside kiosk mode the choice is handed to the Produktauswahl screen.
                    Parent.Produktauswahl.SetProduct(product);
                }
            }

            private void LoadCategories()
            {
                Manager.Add("Produktsuche", "Produktkategorien laden START", Log.Type.Library);
                kategorien.Clear();
                foreach (var categorie in ProduktKategorie.All())
                {
                    kategorien.Add(categorie.Key, categorie.Value.Name);
                }
                // The Guid.Empty entry is added last, after every stored category, and counts
                // toward the pages.
                kategorien.Add(Guid.Empty, _strings.BRANELOR_Kasse_Forms_NewMainForm_Produktsuche_EmptyCategory);
                // Ceiling division into pages of ten: 19 categories plus the extra entry make 20
                // and give 2 pages, while 20 plus one make 21 and give 3.
                kategorienPages = kategorien.Count / 10 + (kategorien.Count % 10 == 0 ? 0 : 1);
                kategorienPage = 1;
                RefreshKategorien();
                Manager.Add("Produktsuche", "Produktkategorien laden ENDE", Log.Type.Library);
            }
        }
    }
}
