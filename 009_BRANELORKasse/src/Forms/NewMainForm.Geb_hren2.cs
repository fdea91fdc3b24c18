/*
 * Shows the fees that can be chosen for a product as a paged list of toggle buttons, and stores
 * the chosen ones on the cart before moving to the next step. Activate records the product and
 * amount, rebuilds the list through Reset and shows the tab. It skips ahead with an empty fee list
 * when configuration says so or when no fee button exists. Next and Prev move a ten-button page
 * window over flowLayoutPanel5 using the currentPage and pages counters. Every exit picks the next
 * screen the same way: signature when the cart is skipped, product search in kiosk mode, otherwise
 * product selection.
 */
using System;
using System.Windows.Forms;
using Valnezo;
using Valnezo.Controls;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using Type = Valnezo.Log.Type;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        partial class gebühren2
        {
            /// <summary>
            /// Set by Init; Activate and all handlers depend on it.
            /// </summary>
            private NewMainForm Parent;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.Gebühren2Logo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                Parent.Gebühren2Weiter.Click += (object o, EventArgs e) =>
                {
                    Valnezo.Log.Manager.Add("Produkt-Gebühren", "Weiter angeklickt", Type.ACTIVITY);

                    System.Collections.Generic.List<Gebühren> Fees = new System.Collections.Generic.List<Gebühren>();

                    foreach (Control c in Parent.flowLayoutPanel5.Controls)
                    {
                        if (c is CustomButton)
                        {
                            CustomButton b = (CustomButton)c;

                            // Each button's Tag must hold a Gebühren record; highlighted buttons
                            // are the chosen fees.
                            Gebühren fee = (Gebühren)b.Tag;
                            if (b.ColorStyle == UIColorStyle.SecondaryHighlight)
                            {
                                Fees.Add(fee);
                                Valnezo.Log.Manager.Add("Produkt-Gebühren", "Gebühr hinzugefügt: " + b.Text, Type.ACTIVITY);
                            }
                        }
                    }

                    Parent.Cart.SetGebühren(Fees);

                    // skipCart takes precedence over kioskMode. The same order is repeated in both
                    // skip paths of Activate.
                    if (Valnezo.Configuration.Core.skipCart)
                    {
                        Parent.Unterschrift.Activate();
                    }
                    else if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.Produktsuche.Activate();
                    }
                    else
                    {
                        Parent.Produktauswahl.Activate();
                    }
                };

                Parent.Gebühren2Next.Click += (object o, EventArgs e) =>
                {
                    // Guarded so that a click on the last page does nothing; the Next button is
                    // also disabled there.
                    if (currentPage < pages)
                    {
                        currentPage++;
                        for (int i = 0; i < Parent.flowLayoutPanel5.Controls.Count; i++)
                        {
                            // Page n shows indices (n-1)*10 through n*10-1. For page 2, i = 10 to
                            // 19 are visible, since i + 1 > 10 and i < 20.
                            Parent.flowLayoutPanel5.Controls[i].Visible = i + 1 > ((currentPage - 1) * 10) && i < currentPage * 10;
                        }
                        // Both buttons are re-enabled from the new page, so paging cannot go
                        // before the first page or past the last.
                        Parent.Gebühren2Prev.Enabled = currentPage > 1;
                        Parent.Gebühren2Next.Enabled = currentPage < pages;
                    }
                };

                Parent.Gebühren2Prev.Click += (object o, EventArgs e) =>
                {
                    if (currentPage > 1)
                    {
                        currentPage--;
                        for (int i = 0; i < Parent.flowLayoutPanel5.Controls.Count; i++)
                        {
                            Parent.flowLayoutPanel5.Controls[i].Visible = i + 1 > ((currentPage - 1) * 10) && i < currentPage * 10;
                        }
                        Parent.Gebühren2Prev.Enabled = currentPage > 1;
                        Parent.Gebühren2Next.Enabled = currentPage < pages;
                    }
                };
            }

            internal void Activate(Valnezo.LocalDatabase.Tables.Artikel produkt, decimal amount)
            {
                Parent.SuspendLayout();
                Valnezo.Log.Manager.Add("UI", "Ansicht Produkt-Gebühren geladen", Type.ACTIVITY);

                // Skipping by setting leaves produkt and Amount unchanged and never shows the tab.
                if (Valnezo.Configuration.Core.skipProductFees)
                {
                    Valnezo.Log.Manager.Add("Produkt-Gebühren", "Überspringen via Einstellung", Type.ACTIVITY);
                    Parent.Cart.SetGebühren(new System.Collections.Generic.List<Valnezo.LocalDatabase.Tables.Gebühren>());
                    if (Valnezo.Configuration.Core.skipCart)
                    {
                        Parent.Unterschrift.Activate();
                    }
                    else if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.Produktsuche.Activate();
                    }
                    else
                    {
                        Parent.Produktauswahl.Activate();
                    }

                    Parent.ResumeLayout();
                    return;
                }

                this.produkt = produkt;
                this.Amount = amount;

                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);

                Parent.lastActivity = DateTime.Now;
                Parent.SelectLangauge(Parent.Gebühren2Tab);
                Reset();
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.Gebühren2Tab);
                Application.DoEvents();
                Parent.Gebühren2Tab.Invalidate(true);
                Parent.Gebühren2Footer.Location = new System.Drawing.Point(0, Parent.Gebühren2Tab.Height - Parent.Gebühren2Footer.Height);

                // An empty panel after Reset means no fee applies. The tab has already been added,
                // but the flow moves on at once.
                if (Parent.flowLayoutPanel5.Controls.Count == 0)
                {
                    Valnezo.Log.Manager.Add("Produkt-Gebühren", "Überspringen da keine Gebühr vorhanden", Type.ACTIVITY);
                    Parent.Cart.SetGebühren(new System.Collections.Generic.List<Valnezo.LocalDatabase.Tables.Gebühren>());
                    if (Valnezo.Configuration.Core.skipCart)
                    {
                        Parent.Unterschrift.Activate();
                    }
                    else if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Parent.Produktsuche.Activate();
                    }
                    else
                    {
                        Parent.Produktauswahl.Activate();
                    }
                }

                Parent.ResumeLayout();
            }
        }
    }
}
