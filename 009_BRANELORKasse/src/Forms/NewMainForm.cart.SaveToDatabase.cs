/*
 * Writes a finished sale to the local database and offers a few helpers for editing the cart
 * before that. SaveToDatabase first creates the cart record, then a Rechnung for cash or card
 * sales, and then the documents named with the cart number. It then writes one WarenkorbPosten row
 * per cart item, followed by rows for that item's additives, fees and sub-items, and finally rows
 * for the cart-level fees. While it does this it keeps a running total, which the percentage fees
 * at the end use as their base. ApplyTax and validVatForZugferd are helpers that are not called in
 * this file.
 */
using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using s2industries.ZUGFeRD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LogType = Valnezo.Log.Type;
using Manager = Valnezo.Log.Manager;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Returns the last item's Artikel only when the cart is not empty and that article has
            /// neither a Beton nor an ExtendedBeton id; a null id and Guid.Empty both count as
            /// "none". In every other case it returns null.
            /// </summary>
            internal Artikel Lastprodukt
            {
                get => Items.Count > 0 && Items.Last().Artikel != null && (Items.Last().Artikel.Beton == null || Items.Last().Artikel.Beton == Guid.Empty) && (Items.Last().Artikel.ExtendedBeton == null || Items.Last().Artikel.ExtendedBeton == Guid.Empty) ? Items.Last().Artikel : null;
            }

            /// <summary>
            /// Uses the same test as Lastprodukt. If the last item has no article or carries a
            /// Beton or ExtendedBeton id, the call does nothing and logs nothing.
            /// </summary>
            internal void SetMenge(decimal menge)
            {
                if (Items.Count > 0 && Items.Last().Artikel != null && (Items.Last().Artikel.Beton == null || Items.Last().Artikel.Beton == Guid.Empty) && (Items.Last().Artikel.ExtendedBeton == null || Items.Last().Artikel.ExtendedBeton == Guid.Empty))
                {
                    Items.Last().Menge = menge;
                    Manager.Add("Warenkorb", "Menge festgelegt: " + menge + Items.Last().Artikel.Unit + " " + Items.Last().Artikel.Name, LogType.DEBUG);
                }
            }

            /// <summary>
            /// Only checks that the cart is not empty, so AddPercent can still add nothing when the
            /// last item has no article and no positive FixedPrice.
            /// </summary>
            internal bool CanAddPercent => Items.Count > 0;

            /// <summary>
            /// Appends a new cart item built from the discount and the current last item, so the
            /// discount always refers to whatever was added most recently.
            /// </summary>
            internal void AddPercent(decimal discount)
            {
                if (Items.Count == 0)
                {
                    return;
                }

                var item = Items.Last();
                if (item.Artikel != null || item.FixedPrice > 0m)
                {
                    Items.Add(CartItem.AddPercent(discount, item));
                    Manager.Add("Warenkorb", "Rabatt festgelegt: " + discount + "%", LogType.DEBUG);
                }
            }

            /// <summary>
            /// Appends a fixed-price item with no checks; zero or negative prices are accepted as
            /// given.
            /// </summary>
            internal void AddFixed(decimal price, decimal tax)
            {
                Items.Add(CartItem.AddFixed(price, tax));
                Manager.Add("Warenkorb", "Festpreis hinzugefügt: " + price, LogType.DEBUG);
            }

            /// <summary>
            /// Always returns true when it finishes. Any exception from a Create or Save call
            /// propagates, and any records already written stay in place. The documents need
            /// dbCart.NumberFormatted, which is why the cart is created before them.
            /// </summary>
            public bool SaveToDatabase()
            {
                Manager.Add("Warenkorb", "Buchung gestartet", LogType.DEBUG);
                Manager.Add("Warenkorb", "Warenkorb speichern Start", LogType.DEBUG);

                string paymentText = "";
                // The text depends only on Bar, Card or Invoice; any other value leaves it empty
                // unless ExtendedBezahlung is set, and ExtendedBezahlung's name always wins when
                // present.
                switch (Bezahlung)
                {
                    case PaymentType.Bar:
                        paymentText = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCash;
                        break;
                    case PaymentType.Card:
                        paymentText = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCard;
                        break;
                    case PaymentType.Invoice:
                        paymentText = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentInvoice;
                        break;
                }
                if (ExtendedBezahlung != null)
                {
                    paymentText = ExtendedBezahlung.Name;
                }

                Rechnung rechnung = null;
                // The customer id is null when no customer is selected. The new record is also
                // stored in Record, so the cart object keeps a reference to what was written.
                Warenkorb dbCart = Valnezo.LocalDatabase.Tables.Warenkorb.Create(Parent.CurrentCustomer?.Id, paymentText, Referenz, Gesamtsumme); // add cart data to database
                this.Record = dbCart;
                dbCart.Paid = Bezahlung == PaymentType.Bar || Bezahlung == PaymentType.Card;

                // Only cash and card sales are paid at once and get a Rechnung. Invoice sales get
                // no Rechnung here, and so no E-Rechnung further down. The cart is saved at this
                // point to store the invoice link.
                if (Bezahlung == PaymentType.Bar || Bezahlung == PaymentType.Card)
                {
                    rechnung = Rechnung.Create(Parent.CurrentCustomer, Gesamtsumme, "", "", Kundenadresse ?? "");
                    dbCart.Invoice = rechnung.Id;
                    dbCart.Save();
                }

                Manager.Add("Warenkorb", "Warenkorb speichern Ende", LogType.DEBUG);
                Manager.Add("Warenkorb", "Lieferschein Bon erstellen Start", LogType.DEBUG);

                // The receipt-printer Lieferschein is stored as a Dokument, and its id goes on the
                // cart record. The A4 HTML id is set to Guid.Empty on the next lines, and that
                // value is later copied to the Rechnung.
                BonHtml = Dokument.Create(Parent.CurrentCustomer?.Id, GenerateLieferscheinBonHtml(dbCart.NumberFormatted));
                dbCart.LieferscheinBonHtmlGuid = (Guid)BonHtml.Id;

                Manager.Add("Warenkorb", "Lieferschein Bon erstellen Ende", LogType.DEBUG);
                dbCart.LieferscheinA4HtmlGuid = Guid.Empty;
                Manager.Add("Warenkorb", "Lieferschein A4 erstellen Start", LogType.DEBUG);

                LieferscheinPDF = Dokument.Create(Parent.CurrentCustomer?.Id, GenerateLieferscheinA4PDF(dbCart.NumberFormatted));

                Manager.Add("Warenkorb", "Lieferschein A4 erstellen Ende", LogType.DEBUG);
                // An E-Rechnung is made only when a customer is selected, a Rechnung exists and
                // eRechnungActive is set. If the generated XML is null or empty,
                // LieferscheinXmlGuid is left unchanged.
                if (Parent.CurrentCustomer != null && rechnung != null && Valnezo.Configuration.Core.eRechnungActive)
                {
                    Manager.Add("Warenkorb", "E-Rechnung erstellen Start", LogType.DEBUG);

                    string zugferdxml = GenerateERechnung(dbCart.NumberFormatted);
                    if (!string.IsNullOrEmpty(zugferdxml))
                    {
                        ERechnung = Dokument.Create(Parent.CurrentCustomer?.Id, zugferdxml);

                        dbCart.LieferscheinXmlGuid = (Guid)ERechnung.Id;

                        Manager.Add("Warenkorb", "E-Rechnung erstellen Ende", LogType.DEBUG);
                    }
                    else
                    {
                        Manager.Add("Warenkorb", "E-Rechnung erstellen Abbruch", LogType.DEBUG);
                    }
                }

                Manager.Add("Warenkorb", "Warenkorb finalisieren / Rechnung speichern Start", LogType.DEBUG);
                // Set before the Rechnung copy below, so that the Rechnung gets the same PDF id as
                // the cart.
                dbCart.LieferscheinA4PdfGuid = (Guid)LieferscheinPDF.Id;

                dbCart.Lieferschein = "";
                dbCart.Bon = "";
                dbCart.Kennzeichen = Kennzeichen;
                dbCart.Storno = false;

                // Mirrors the cart's document ids and texts onto the Rechnung, so both records
                // point at the same stored documents.
                if (rechnung != null)
                {
                    rechnung.Html = dbCart.Lieferschein;
                    rechnung.Bon = dbCart.Bon;
                    rechnung.RechnungA4HtmlGuid = dbCart.LieferscheinA4HtmlGuid;
                    rechnung.RechnungA4PdfGuid = dbCart.LieferscheinA4PdfGuid;
                    rechnung.RechnungBonHtmlGuid = dbCart.LieferscheinBonHtmlGuid;
                    rechnung.RechnungXmlGuid = dbCart.LieferscheinXmlGuid;
                    rechnung.Save();
                }

                dbCart.Save();
                Manager.Add("Warenkorb", "Warenkorb finalisieren / Rechnung speichern Ende", LogType.DEBUG);

                Manager.Add("Warenkorb", "Posten buchen Start", LogType.DEBUG);
                // Maps each saved CartItem to its row id so that later items can point to their
                // base item. A base item must come earlier in Items, or the lookup throws;
                // AddPercent keeps this order by appending after the item it refers to. A CartItem
                // instance that appears twice would make registered.Add throw.
                Dictionary<CartItem, Guid> registered = new Dictionary<CartItem, Guid>();
                // Counts only items with BetonProperties, so their batch suffixes run -1, -2, … no
                // matter how many other items sit between them.
                int betonCounterForBatchnumber = 0;
                // Running total used as the base for cart-level percentage fees. Article lines,
                // additives, item fees and sub-items add to it. Percent and fixed-price cart items
                // add nothing.
                decimal total = 0;
                foreach (CartItem item in Items) // add cart items to database
                {
                    Guid? parentGuid = null;
                    if (item.BaseItem != null)
                        parentGuid = registered[item.BaseItem];

                    Valnezo.LocalDatabase.Tables.WarenkorbPosten dbItem = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, item.Artikel?.Id ?? Guid.Empty, item.Menge, (uint?)item.BetonProperties?.Portionen, item.BetonProperties != null ? item.BetonProperties.AtOnce : false, item.BetonProperties != null ? item.BetonProperties.VariableMenge : false, item.FixedPrice, parentGuid, item.Percent, item.IsZws);
                    if (item.Artikel != null)
                    {
                        // Einzelpreis comes from the matching Staffelpreis tier. A positive tier
                        // Preis is used as it is; otherwise Rabatt is a percentage off the article
                        // price. For example, Price 50 and Rabatt 10 give 50 * 90 / 100 = 45.
                        Staffelpreis staffel = item.Artikel.StaffelpreisValue(item.Menge);

                        dbItem.ProductName = item.Artikel.Name;
                        dbItem.Einheit = item.Artikel.Unit;
                        if (staffel != null)
                        {
                            dbItem.Staffelpreis = dbItem.Einzelpreis = staffel.Preis > 0 ? staffel.Preis : item.Artikel.Price * (100 - staffel.Rabatt) / 100;
                        }
                        else 
                        {
                            dbItem.Staffelpreis = dbItem.Einzelpreis = item.Artikel.Price;
                        }
                        dbItem.Staffelmenge = staffel == null ? 0m : staffel.MinAmount;
                        dbItem.Steuersatz = item.Artikel.Tax;
                        dbItem.Discountable = item.Artikel.Discountable;
                        dbItem.Quantity_code = item.Artikel.Quantity_code;

                        // The total uses Artikel.Staffelpreis(Menge) rather than the Einzelpreis
                        // written above, plus the Verzoegerer surcharge for each unit.
                        decimal temp = item.Artikel.Staffelpreis(item.Menge);
                        // An article with a non-empty Beton id is expected to carry
                        // BetonProperties, because Verzoegerer is read here without a null check.
                        if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                        {
                            // With priceTypeAdditiv "kg" the surcharge is VerzögererWeight times
                            // priceAdditiv; for example, weight 2 and priceAdditiv 1.5 give 3.
                            // With any other setting it is priceAdditiv as a flat amount.
                            temp += Valnezo.Configuration.Terminal.priceTypeAdditiv == "kg" ? Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Valnezo.Configuration.Terminal.priceAdditiv : Valnezo.Configuration.Terminal.priceAdditiv;
                        }

                        total += temp * item.Menge;
                    }
                    else if (item.Percent > 0)
                    {
                        dbItem.Quantity_code = QuantityCodes.Percent;
                    }
                    else if(item.FixedPrice > 0)
                    {
                        dbItem.Quantity_code = QuantityCodes.Item;
                    }

                    // Every item with BetonProperties gets a code number, a generated code, two
                    // pickup documents and an initial mixing state. This branch reads
                    // item.Artikel.Beton, so such items need an article with a Beton id.
                    if (item.BetonProperties != null)
                    {

                        betonCounterForBatchnumber++;

                        if (item.BetonProperties.Verzoegerer)
                        {
                            // Uses the same surcharge formula as the total above, and Staffelpreis
                            // follows the raised Einzelpreis. The percentage fees for this item
                            // further down are therefore computed on the surcharged price.
                            dbItem.Einzelpreis += Valnezo.Configuration.Terminal.priceTypeAdditiv == "kg" ? Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Valnezo.Configuration.Terminal.priceAdditiv : Valnezo.Configuration.Terminal.priceAdditiv;
                            dbItem.Staffelpreis = dbItem.Einzelpreis;
                        }

                        dbItem.CodeNumber = WarenkorbPosten.NächsteCodeNummer();

                        // With version3, codes hold the low 32 bits of CodeNumber and the additive
                        // component ids. Otherwise they hold the low 16 bits; for example, 70000 &
                        // 0xFFFF = 4464. The amount per portion is 1 for VariableMenge, otherwise
                        // Menge / Portionen, so Menge 3 with 2 Portionen gives 1.5.
                        if (Valnezo.Configuration.Core.version3)
                        {
                            List<Guid> beigabenIds = new List<Guid>();
                            foreach (betonGebühren.Additiv additiv in item.Additive)
                            {
                                beigabenIds.Add(additiv.Component.Id.Value);
                            }
                            dbItem.Code = CodeGenerator.GenerateCodeV3(
                                item.Artikel,
                                item.Menge,
                                item.BetonProperties.VariableMenge ? 1m : item.Menge / item.BetonProperties.Portionen,
                                (uint)(dbItem.CodeNumber & 0xffffffff),
                                DateTime.Now,
                                dbCart.NumberFormatted,
                                Parent.CurrentCustomer == null ? "" : Valnezo.Configuration.Terminal.lokaleReferenzInKundennummer ? Parent.CurrentCustomer.LocalReference : Parent.CurrentCustomer.NumberFormatted,
                                item.BetonProperties.AtOnce,
                                item.BetonProperties.VariableMenge,
                                item.BetonProperties.Water,
                                beigabenIds
                                );
                        }
                        else
                        {
                            // V1 is used when the configured model's QrCodeVersion is at most 1 or
                            // forceVersion1Code is set; otherwise V2. The customer field is empty
                            // without a customer, LocalReference when lokaleReferenzInKundennummer
                            // is set, and NumberFormatted otherwise.
                            dbItem.Code = CodeGenerator.GenerateCode(
                                Model.ById((uint)Valnezo.Configuration.Terminal.modelId).QrCodeVersion <= 1 || Valnezo.Configuration.Terminal.forceVersion1Code ? CodeGenerator.CodeGeneration.V1 : CodeGenerator.CodeGeneration.V2,
                                item.Artikel,
                                item.Menge,
                                item.BetonProperties.VariableMenge ? 1m : item.Menge / item.BetonProperties.Portionen,
                                (ushort)(dbItem.CodeNumber & 0xffff),
                                DateTime.Now,
                                dbCart.NumberFormatted,
                                Parent.CurrentCustomer == null ? "" : Valnezo.Configuration.Terminal.lokaleReferenzInKundennummer ? Parent.CurrentCustomer.LocalReference : Parent.CurrentCustomer.NumberFormatted,
                                item.BetonProperties.AtOnce,
                                item.BetonProperties.VariableMenge,
                                item.BetonProperties.Water,
                                item.BetonProperties.Verzoegerer
                                );
                        }
                        
                        // Writes the number and code back to the in-memory BetonProperties, so
                        // that code working on the cart after saving sees the same values as the
                        // database.
                        item.BetonProperties.CodeNumber = dbItem.CodeNumber.Value;
                        item.BetonProperties.Code = dbItem.Code;

                        dbItem.Water = (decimal)item.BetonProperties.Water;
                        dbItem.Verzoegerer = item.BetonProperties.Verzoegerer;

                        // Both pickup documents are keyed by the CartItem and carry the cart
                        // number with the batch suffix, for example "<number>-2" for the second
                        // Beton item.
                        BonAbholbelegeHtml.Add(item, Dokument.Create(Parent.CurrentCustomer?.Id, GenerateAbholscheinBonHtml(item, dbCart.NumberFormatted + "-" + betonCounterForBatchnumber))); // generate abholschein for receipt printer HTML
                        dbItem.Abholbeleg = "";
                        dbItem.AbholbelegBonHtmlGuid = (Guid)BonAbholbelegeHtml[item].Id;

                        dbItem.Abholschein = "";
                        A4AbholbelegePdf.Add(item, Dokument.Create(Parent.CurrentCustomer?.Id, GenerateAbholscheinA4Pdf(item, dbCart.NumberFormatted + "-" + betonCounterForBatchnumber))); // generate abholschein for A4 printer PDF
                        dbItem.AbholbelegA4PdfGuid = (Guid)A4AbholbelegePdf[item].Id;

                        // A new batch starts as not mixed, with no mixing time and the full
                        // amount still to dispense.
                        dbItem.Mixed = WarenkorbPosten.MixedState.No;
                        dbItem.MixedTimestamp = DateTime.MinValue;
                        dbItem.MixedRemaining = item.Menge;
                    }

                    // The row is saved before its id is registered, so items that refer back to it
                    // find a saved parent.
                    dbItem.Save();
                    registered.Add(item, (Guid)dbItem.Id);

                    // Each additive becomes its own row and adds its full Price to the total. Its
                    // unit sets the quantity code: "kg" maps to KGM, "m³" to MTQ, and any other
                    // unit to Item.
                    if (item.BetonProperties != null)
                    {
                        foreach (betonGebühren.Additiv gebuehr in item.Additive)
                        {
                            Valnezo.LocalDatabase.Tables.WarenkorbPosten gebuehrItem = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:C2})", gebuehr.Name, gebuehr.BasePrice), gebuehr.BasePriceFactor, gebuehr.Price, gebuehr.BasePriceValue, gebuehr.BasePriceUnit);
                            gebuehrItem.Steuersatz = item.Artikel.Tax;
                            switch (gebuehr.BasePriceUnit)
                            {
                                case "kg":
                                    gebuehrItem.Quantity_code = QuantityCodes.KGM;
                                    break;
                                case "m³":
                                    gebuehrItem.Quantity_code = QuantityCodes.MTQ;
                                    break;
                                default:
                                    gebuehrItem.Quantity_code = QuantityCodes.Item;
                                    break;
                            }

                            gebuehrItem.Save();

                            total += gebuehr.Price;
                        }
                    }

                    // A fixed fee is multiplied by Menge when it is Mengenabhaengig; for example,
                    // FixedPrice 5 with Menge 3 gives 15. Otherwise the fee is a percentage of
                    // Einzelpreis * Amount; for example, 40 * 2 at 5 % gives 4. Both kinds take
                    // the item article's tax rate, so they need item.Artikel.
                    foreach (Valnezo.LocalDatabase.Tables.Gebühren gebuehr in item.Gebühren)
                    {
                        Valnezo.LocalDatabase.Tables.WarenkorbPosten gebuehrItem;
                        if (gebuehr.FixedPrice > 0)
                        {
                            gebuehrItem = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:C})", gebuehr.Name, gebuehr.FixedPrice), gebuehr.Mengenabhaengig ? item.Menge : 1, gebuehr.FixedPrice * (gebuehr.Mengenabhaengig ? item.Menge : 1), gebuehr.FixedPrice, "");
                            total += gebuehr.FixedPrice * (gebuehr.Mengenabhaengig ? item.Menge : 1);
                        }
                        else
                        {
                            gebuehrItem = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:N}%)", gebuehr.Name, gebuehr.Percentage), gebuehr.Percentage, dbItem.Einzelpreis * dbItem.Amount * gebuehr.Percentage / 100, dbItem.Einzelpreis * dbItem.Amount, "%");
                            total += dbItem.Einzelpreis * dbItem.Amount * gebuehr.Percentage / 100;
                        }
                        gebuehrItem.Steuersatz = item.Artikel.Tax;
                        gebuehrItem.Quantity_code = gebuehr.Zugferd_quantity_code;
                        gebuehrItem.Save();
                    }

                    // A Curreny sub-item adds its Value once. A Percent sub-item takes Amount as a
                    // percentage of Einzelpreis * Amount. Any other unit writes no row and adds
                    // nothing.
                    foreach (CartItem.SubItem additional in item.SubItems)
                    {
                        WarenkorbPosten additionalDbItem;
                        if (additional.Unt == CartItem.SubItem.SubItemUnit.Curreny)
                        {
                            additionalDbItem = WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:C})", additional.Name, additional.Value), 1, additional.Value, additional.Value, "");

                            total += additional.Value;

                            additionalDbItem.Quantity_code = QuantityCodes.Item;
                            additionalDbItem.Steuersatz = item.Artikel.Tax;
                            additionalDbItem.Save();
                        }
                        else if (additional.Unt == CartItem.SubItem.SubItemUnit.Percent)
                        {
                            additionalDbItem = WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:N}%)", additional.Name, additional.Amount), additional.Amount, dbItem.Einzelpreis * dbItem.Amount * additional.Amount / 100, additional.Value, "%");

                            total += dbItem.Einzelpreis * dbItem.Amount * additional.Amount / 100;

                            additionalDbItem.Quantity_code = QuantityCodes.Percent;
                            additionalDbItem.Steuersatz = item.Artikel.Tax;
                            additionalDbItem.Save();
                        }
                    }
                }
                Manager.Add("Warenkorb", "Posten buchen Ende", LogType.DEBUG);

                Manager.Add("Warenkorb", "Gebühren buchen Start", LogType.DEBUG);
                // Cart-level fees use baseTax rather than an article's rate. Fixed fees do not add
                // to total, so a later percentage fee never includes them. A percentage fee is
                // computed on the running total; for example, total 200 at 3 % gives 6.
                foreach (Valnezo.LocalDatabase.Tables.Gebühren gebuehr in AusgewählteGebühren) // add fees to database
                {
                    Valnezo.LocalDatabase.Tables.WarenkorbPosten gebühr;

                    // Only the percentage branch sets Quantity_code; fixed cart-level fees keep
                    // whatever value Create gives them.
                    if (gebuehr.FixedPrice > 0)
                    {
                        gebühr = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:C})", gebuehr.Name, gebuehr.FixedPrice), 1, gebuehr.FixedPrice, gebuehr.FixedPrice, "");
                        gebühr.Steuersatz = Valnezo.Configuration.Core.baseTax;
                        gebühr.Save();
                    }
                    else
                    {                      
                        gebühr = Valnezo.LocalDatabase.Tables.WarenkorbPosten.Create(dbCart.Id, string.Format("{0} ({1:N}%)", gebuehr.Name, gebuehr.Percentage), gebuehr.Percentage, total * gebuehr.Percentage / 100, total, "%");
                        gebühr.Quantity_code = gebuehr.Zugferd_quantity_code;
                        gebühr.Steuersatz = Valnezo.Configuration.Core.baseTax;
                        gebühr.Save();
                    }
                }

                Manager.Add("Warenkorb", "Gebühren buchen Ende", LogType.DEBUG);
                Manager.Add("Warenkorb", "Buchung abgeschlossen", LogType.DEBUG);
                return true;
            }


            /// <summary>
            /// Adds one amount to per-rate sums and gives each new rate the next capital letter in
            /// the order rates first appear, so the first rate gets 'A' and the second 'B'. Tax is
            /// worked out per call and rounded to two decimals before it is added; for example,
            /// netto 33.33 at 19 gives 6.3327, which becomes 6.33. The sums of rounded amounts can
            /// therefore differ from rounding the summed netto.
            /// </summary>
            internal void ApplyTax(decimal brutto, decimal netto, decimal tax, ref Dictionary<decimal, char> Steuern, ref Dictionary<decimal, decimal> Steuersumme, ref Dictionary<decimal, decimal> Steuersumme_net, ref Dictionary<decimal, decimal> Steuersumme_tax)
            {
                if (!Steuern.ContainsKey(tax))
                {
                    Steuern.Add(tax, (char)(65 + Steuern.Count));
                    Steuersumme.Add(tax, 0);
                    Steuersumme_net.Add(tax, 0);
                    Steuersumme_tax.Add(tax, 0);
                }

                Steuersumme[tax] += brutto;
                Steuersumme_net[tax] += netto;
                Steuersumme_tax[tax] += decimal.Round(netto * tax / 100, 2);
            }

            /// <summary>
            /// Returns false for null, empty or whitespace input. Otherwise it returns true only
            /// when the text starts with one of the listed prefixes. The check is case-sensitive,
            /// and the "U" prefix accepts any value that begins with U.
            /// </summary>
            private bool validVatForZugferd(string VAT)
            {
                if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("DE"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("CZ"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("CHE"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("U"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("BE"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("BG"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("HR"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("CY"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("EE"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("FR"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("EL"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("HU"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("IE"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("LV"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("LT"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("LU"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("MT"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("NL"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("PL"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("PT"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("RO"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("SI"))
                    return true;
                else if (!String.IsNullOrWhiteSpace(VAT) && VAT.StartsWith("SE"))
                    return true;
                else
                    return false;
            }
        }
    }
}
