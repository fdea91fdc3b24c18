/*
 * Holds the state of one sale: the CartItem list, selected fees, Rabattsatz discounts, payment
 * choice, signature image, ECBeleg text, the Warenkorb record and the documents generated for it.
 * SetGebühren and SetAdditive attach to the most recently added item. EnthältBeton and
 * GesamtBetonGewicht are recomputed from Items on every read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using Valnezo;
using System.Diagnostics;
using Valnezo.Api;
using static Valnezo.Machine;
using s2industries.ZUGFeRD;

namespace BRANELOR.Kasse.Forms {
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface {
        internal partial class cart {
            /// <summary>
            /// Items are kept in the order they were added; the fee and additive setters depend on
            /// that order.
            /// </summary>
            private readonly List<CartItem> Items;
            private readonly NewMainForm Parent;
            private bool forceselbera = false;

            public System.Collections.Generic.List<Valnezo.LocalDatabase.Tables.Gebühren> AusgewählteGebühren = new System.Collections.Generic.List<Valnezo.LocalDatabase.Tables.Gebühren>();
            public System.Drawing.Image Unterschrift { get; set; } = null;
            public string ECBeleg { get; set; } = "";

            /// <summary>
            /// Appends the fees to the last item; with an empty cart the call does nothing.
            /// </summary>
            public void SetGebühren( System.Collections.Generic.List<Gebühren> gebühren ) {
                if( Items.Count > 0 ) {
                    Items.Last().Gebühren.AddRange( gebühren );
                }
            }
            public void SetAdditive( System.Collections.Generic.List<betonGebühren.Additiv> gebühren ) {
                if( Items.Count > 0 ) {
                    Items.Last().Additive.AddRange( gebühren );
                }
            }


            /// <summary>
            /// Backing field for Gesamtsumme, hidden from the debugger's variable views; only this
            /// class can set the total.
            /// </summary>
            [DebuggerBrowsable( DebuggerBrowsableState.Never )]
            private decimal fg = 0m;
            internal decimal Gesamtsumme { get => fg; private set => fg = value; }
            public string Kennzeichen { get; set; } = "";
            public string Referenz { get; set; }
            public string Kundenadresse { get; set; }
            public List<Rabattsatz> Rabatte { get; set; } = new List<Rabattsatz>();
            internal PaymentType Bezahlung { get; set; } = PaymentType.Unknown;
            internal BarkaufArt ExtendedBezahlung { get; set; } = null;

            /// <summary>
            /// True when any item has BetonProperties; an empty cart gives false.
            /// </summary>
            public bool EnthältBeton {
                get {
                    foreach( CartItem Item in Items ) {
                        if( Item.BetonProperties != null ) {
                            return true;
                        }
                    }
                    return false;
                }
            }

            public Warenkorb Record { get; private set; } = null;
            public Dokument LieferscheinPDF = null;
            public Dokument ERechnung = null;
            public Dokument BonHtml = null;

            /// <summary>
            /// HTML and PDF documents kept per cart item, one dictionary for each output form.
            /// </summary>
            private readonly Dictionary<CartItem, Dokument> BonAbholbelegeHtml = new Dictionary<CartItem, Dokument>();
            private Dokument LieferscheinHtml = null;
            private readonly Dictionary<CartItem, Dokument> A4AbholbelegeHtml = new Dictionary<CartItem, Dokument>();
            private readonly Dictionary<CartItem, Dokument> A4AbholbelegePdf = new Dictionary<CartItem, Dokument>();


            /// <summary>
            /// Sums quantity times weight over the items that have BetonProperties. A Beton id
            /// takes precedence; otherwise the ExtendedBeton weight is used, divided by 10.
            /// Example: 2 units with ExtendedBeton weight 25 add 2 × 25 / 10 = 5. Items whose
            /// article has neither id add nothing.
            /// </summary>
            public decimal GesamtBetonGewicht {
                get {
                    decimal gesamtGewicht = 0m;

                    foreach( CartItem Item in Items ) {
                        if( Item.BetonProperties != null ) {
                            if( Item.Artikel.Beton != null && Item.Artikel.Beton != Guid.Empty ) {
                                gesamtGewicht += Item.Menge * (decimal)Beton.NachId( (Guid)Item.Artikel.Beton ).Weight;
                            }
                            else if( Item.Artikel.ExtendedBeton != null && Item.Artikel.ExtendedBeton != Guid.Empty ) {
                                gesamtGewicht += Item.Menge * (decimal)ExtendedBeton.NachId( (Guid)Item.Artikel.ExtendedBeton ).Weight / 10;
                            }
                        }
                    }

                    return gesamtGewicht;
                }
            }

            /// <summary>
            /// Starts with an empty item list and keeps the owning form as Parent.
            /// </summary>
            public cart( NewMainForm parent ) {
                Valnezo.Log.Manager.Add( "Warenkorb", "Neue Instanz geladen", Valnezo.Log.Type.Debug );

                Parent = parent;

                Items = new List<CartItem>();
            }
        }
    }
}
