/*
 * Lets the cashier pick concrete additives for the current cart item and passes them on to the
 * product-fee screen. Init wires the continue button once. Activate either skips straight on with
 * an empty list, or shows the tab after Reset has rebuilt one toggle button per admixture
 * component of the current extended concrete recipe. Each button carries its priced Additiv in
 * Tag, and the continue handler sends the highlighted ones to Parent.Cart.SetAdditive before
 * calling Parent.Gebühren2.Activate with the selected product and the item's quantity. When the
 * recipe forces its additives, Reset sets them on the cart itself and moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        public class betonGebühren
        {
            /// <summary>
            /// Set by Init; every other member dereferences it, so Init must run before Activate or
            /// Reset.
            /// </summary>
            private NewMainForm Parent = null;

            /// <summary>
            /// The cart item last passed to Activate. Reset reads its Menge and Artikel.Tax, so
            /// Activate stores it before calling Reset.
            /// </summary>
            public NewMainForm.CartItem produkt = null;

            /// <summary>
            /// One priced additive line. In both pricing branches of Reset, Price equals
            /// BasePriceValue times BasePriceFactor. BasePrice is the display text of the unit
            /// price, net of tax when net prices apply, while BasePriceValue keeps the unchanged
            /// k.Preis.
            /// </summary>
            public class Additiv
            {
                public string Name;
                public string BasePrice;
                public decimal BasePriceValue;
                public decimal BasePriceFactor;
                public string BasePriceUnit;
                public decimal Price;
                public Komponente Component;
            }

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.BetonGebührenLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

                // Registered once in Init. The selection is read from the button colors at click
                // time and is not tracked anywhere else.
                Parent.BetonGebührenContinue.Click += (object o, EventArgs e) =>
                {
                    List<Additiv> additive = new List<Additiv>();

                    foreach (Control c in Parent.flowLayoutPanel7.Controls)
                    {
                        if (c is CustomButton)
                        {
                            CustomButton b = (CustomButton)c;

                            // The cast runs before the highlight check, so every CustomButton in
                            // the panel must carry an Additiv in Tag, as the buttons built by
                            // Reset do.
                            Additiv additiv = (Additiv)b.Tag;
                            // SecondaryHighlight marks a button toggled on by its click handler in
                            // Reset; Inactive buttons are left out.
                            if (b.ColorStyle == UIColorStyle.SecondaryHighlight)
                            {
                                additive.Add(additiv);
                                Valnezo.Log.Manager.Add("Beton-Gebühren", "Additiv hinzugefügt: " + b.Text, Type.ACTIVITY);
                            }
                        }
                    }

                    Parent.Cart.SetAdditive(additive);

                    // Additives are set on the cart first, then the fee screen opens with the
                    // quantity of the stored item.
                    Parent.Gebühren2.Activate(Parent.Produktauswahl.SelectedProduct, produkt.Menge);
                };
            }

            internal void Activate(CartItem produkt)
            {
                Parent.SuspendLayout();

                Valnezo.Log.Manager.Add("UI", "Ansicht Beton-Gebühren geladen", Type.ACTIVITY);

                // When additives are skipped by configuration, the cart gets an empty list and the
                // flow moves on without storing produkt or showing the tab.
                if (Valnezo.Configuration.Core.skipAdditive)
                {
                    Parent.Cart.SetAdditive(new List<Additiv>());
                    Parent.Gebühren2.Activate(Parent.Produktauswahl.SelectedProduct, produkt.Menge);
                    Valnezo.Log.Manager.Add("UI", "Ansicht Beton-Gebühren übersprungen", Type.ACTIVITY);
                    Parent.ResumeLayout();
                    return;
                }

                this.produkt = produkt;

                Parent.lastActivity = DateTime.Now;
                while (Parent.TabControl.TabPages.Count > 0) Parent.TabControl.TabPages.RemoveAt(0);
                Parent.SelectLangauge(Parent.BetonGebührenTab);
                // Reset rebuilds the buttons from the current recipe. For forced additives it also
                // sets them on the cart and opens the fee screen.
                Reset();
                // Forced case: Reset has already moved on to the fee screen, so this tab is never
                // added.
                if (Parent.CurrentExtendedBeton.Additive_forced)
                {
                    Parent.ResumeLayout();
                    return;
                }
                Parent.ActiveKeyPressHandler = KeyPress;
                Parent.TabControl.TabPages.Add(Parent.BetonGebührenTab);
                // Lets pending messages run after the tab is added, before its Height is read to
                // pin the footer to the bottom edge.
                Application.DoEvents();
                Parent.BetonGebührenTab.Invalidate(true);
                Parent.BetonGebührenFooter.Location = new System.Drawing.Point(0, Parent.BetonGebührenTab.Height - Parent.BetonGebührenFooter.Height);

                // If the recipe has no admixture component, there are no buttons. The tab was just
                // added, but the flow continues at once with an empty additive list.
                if (Parent.flowLayoutPanel7.Controls.Count == 0)
                {
                    Parent.Cart.SetAdditive(new List<Additiv>());
                    Parent.Gebühren2.Activate(Parent.Produktauswahl.SelectedProduct, produkt.Menge);
                }

                Parent.ResumeLayout();
            }

            public void Reset()
            {
                // Net display applies when net prices are documented or e-invoicing is active. It
                // changes only the BasePrice text, not Price.
                bool netto = Valnezo.Configuration.Core.documentNetPrices || Valnezo.Configuration.Core.eRechnungActive;

                //
                // Clear previous custom buttons
                //
                foreach (Control c in Parent.flowLayoutPanel7.Controls.Cast<Control>().ToList())
                {
                    // A copy is enumerated, so every button is removed and disposed with its font.
                    System.Drawing.Font f = c.Font;
                    Parent.flowLayoutPanel7.Controls.Remove(c);
                    c.Dispose();
                    // The panel's own font is shared and has to stay usable, so only a font that
                    // differs from it is disposed.
                    if (f != Parent.flowLayoutPanel7.Font) f.Dispose();
                }
                Parent.flowLayoutPanel7.Controls.Clear();

                // Components of the recipe with the current extended concrete Id; only the
                // dictionary's values are used.
                var additives = ExtendedBetonComponent.NachRezept(Parent.CurrentExtendedBeton.Id.Value);

                if (Parent.CurrentExtendedBeton.Additive_forced)
                {
                    Valnezo.Log.Manager.Add("Beton-Gebühren", "Additiv nicht frei wählbar", Type.ACTIVITY);
                    List<Additiv> additive = new List<Additiv>();
                    foreach (ExtendedBetonComponent component in additives.Values)
                    {
                        decimal m = 0;
                        Komponente k = Komponente.ById(component.Component);
                        // Only admixture components become additives; other recipe components are
                        // skipped here and in the button loop below.
                        if (k.Art != Komponente.KomponenteArt.Zusatzmittel)
                        {
                            continue;
                        }

                        Additiv additiv;

                        // Per-kg price: Price = Preis × component.Amount × quantity, e.g. 2.00 × 3
                        // × 4 = 24.00. With net display and Tax 19, a Preis of 11.90 is shown as
                        // 11.90 / 1.19 = 10.00/kg.
                        if (k.PreisArt == Komponente.PreisType.je_Kg)
                        {
                            m = k.Preis * component.Amount * produkt.Menge;
                            additiv = new Additiv()
                            {
                                Name = k.Name,
                                BasePrice = string.Format("{0:C2}/kg", (netto ? (k.Preis / (1 + produkt.Artikel.Tax/100)) : k.Preis)),
                                Price = m,
                                BasePriceUnit = "kg",
                                BasePriceValue = k.Preis,
                                BasePriceFactor = component.Amount * produkt.Menge,
                                Component = k
                            };

                            Valnezo.Log.Manager.Add("Beton-Gebühren", "Additiv hinzugefügt: " + string.Format("{0} ({1:C2}/kg = {2:C2})", k.Name, k.Preis, m), Type.ACTIVITY);
                        } else
                        {
                            // Any other price type is charged per m³ of product: Price = Preis ×
                            // quantity, e.g. 5.00 × 4 = 20.00. Here the factor is the quantity
                            // alone.
                            m= k.Preis * produkt.Menge;
                            additiv = new Additiv()
                            {
                                Name = k.Name,
                                BasePrice = string.Format("{0:C2}/m³", (netto ? (k.Preis / (1 + produkt.Artikel.Tax / 100)) : k.Preis)),
                                Price = m,
                                BasePriceUnit = "m³",
                                BasePriceValue = k.Preis,
                                BasePriceFactor = produkt.Menge,
                                Component = k
                            };

                            Valnezo.Log.Manager.Add("Beton-Gebühren", "Additiv hinzugefügt: " + string.Format("{0} ({1:C2}/m³ = {2:C2})", k.Name, k.Preis, m), Type.ACTIVITY);
                        }

                        additive.Add(additiv);
                    }

                    // All admixtures are applied without a choice, and the fee screen opens from
                    // here rather than from the continue button.
                    Parent.Cart.SetAdditive(additive);
                    Parent.Gebühren2.Activate(Parent.Produktauswahl.SelectedProduct, produkt.Menge);
                }

                // This button loop runs whether or not additives are forced. Every button starts
                // Inactive, which means not selected.
                foreach (ExtendedBetonComponent component in additives.Values)
                {                
                    Komponente k = Komponente.ById(component.Component);
                    if (k.Art != Komponente.KomponenteArt.Zusatzmittel)
                    {
                        continue;
                    }

                    //
                    // Design new custom Button
                    //
                    CustomButton button = new CustomButton();
                    button.Size = new System.Drawing.Size(1085, 66);
                    button.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular);
                    button.ColorStyle = UIColorStyle.Inactive;
                    button.ForeColor = System.Drawing.Color.White;
                    button.Name = "customButton4";
                    button.UseVisualStyleBackColor = true;

                    decimal m = 0;
                    if (k.PreisArt == Komponente.PreisType.je_Kg)
                    {
                        m = k.Preis * component.Amount * produkt.Menge;
                        button.Tag = new Additiv()
                        {
                            Name = k.Name,
                            BasePrice = string.Format("{0:C2}/kg", (netto ? (k.Preis / (1 + produkt.Artikel.Tax / 100)) : k.Preis)),
                            Price = m,
                            BasePriceUnit = "kg",
                            BasePriceValue = k.Preis,
                            BasePriceFactor = component.Amount * produkt.Menge,
                            Component = k
                        };
                        // The button text always shows the gross Preis, whatever net setting was
                        // used for BasePrice.
                        button.Text = string.Format("{0} ({1:C2}/kg = {2:C2})", k.Name, k.Preis, m);

                        Valnezo.Log.Manager.Add("Beton-Gebühren", "Gebühr geladen: " + button.Text, Type.ACTIVITY);
                    }
                    else
                    {
                        m = k.Preis * produkt.Menge;
                        button.Tag = new Additiv()
                        {
                            Name = k.Name,
                            BasePrice = string.Format("{0:C2}/m³", (netto ? (k.Preis / (1 + produkt.Artikel.Tax / 100)) : k.Preis)),
                            Price = m,
                            BasePriceUnit = "m³",
                            BasePriceValue = k.Preis,
                            BasePriceFactor = produkt.Menge,
                            Component = k
                        };
                        button.Text = string.Format("{0} ({1:C2}/m³ = {2:C2})", k.Name, k.Preis, m);

                        Valnezo.Log.Manager.Add("Beton-Gebühren", "Gebühr geladen: " + button.Text, Type.ACTIVITY);
                    }
                    Parent.flowLayoutPanel7.Controls.Add(button);

                    //
                    // Event handler
                    //
                    button.Click += (object o, EventArgs e) =>
                    {
                        // Each click flips the button between Inactive and SecondaryHighlight; the
                        // continue handler treats SecondaryHighlight as selected.
                        button.ColorStyle = button.ColorStyle == UIColorStyle.Inactive ? UIColorStyle.SecondaryHighlight : UIColorStyle.Inactive;
                        Valnezo.Log.Manager.Add("Beton-Gebühre", "Rezeptur " + (button.ColorStyle == UIColorStyle.Inactive ? "abgewählt" : "ausgewählt"), Type.ACTIVITY);
                    };
                }
            }

            /// <summary>
            /// Installed as the form's active key handler while this tab is shown; no key has any
            /// effect on this screen.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
                if (args.Handled)
                {
                    return;
                }
            }
        }
    }
}
