/*
 * Builds an XRechnung e-invoice with the ZUGFeRD library for the cart's current record, saves it
 * as CII XML in a temporary file and returns that file's path. GenerateERechnung loads the linked
 * invoice and customer and fills in the header and both parties. It then walks Items in order,
 * turning articles, their fees, additives and sub-items, percentage discounts and fixed-price
 * entries into numbered trade lines. Each line's gross and net amounts go into running totals and
 * into ApplyTax, whose per-rate dictionaries feed the tax breakdown and document totals. Customer
 * discounts, cart-wide fees, payment terms and payment means follow the item loop.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Windows.Forms;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using s2industries.ZUGFeRD;
using Document = MigraDocCore.DocumentObjectModel.Document;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;

#endregion

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        #region Nested type: cart

        internal partial class cart
        {
            /// <summary>
            /// Returns the full path of the written XML file. It returns an empty string when the
            /// invoice or customer record is not found, or when the customer has no e-mail address
            /// and no tax ID accepted by validVatForZugferd. Record.Invoice and Record.CustomerId
            /// must hold values: .Value on an empty nullable throws InvalidOperationException
            /// instead of returning an empty string.
            /// </summary>
            internal string GenerateERechnung(string Lieferscheinnummer)
            {
                // The same value is passed as the fifth argument of every AddTradeLineItem call
                // below.
                var abo = 1;
                var rechnung = Rechnung.NachId(this.Record.Invoice.Value);
                if (rechnung == null) return "";

                var pers = Kunde.NachId(this.Record.CustomerId.Value);
                if (pers == null) return "";

                // An e-mail address alone is enough for a customer to qualify. Without one, the
                // tax ID must be non-blank and accepted by validVatForZugferd, or no file is
                // produced.
                if (string.IsNullOrWhiteSpace(pers.EMail) && (string.IsNullOrWhiteSpace(pers.SteuerID) || !validVatForZugferd(pers.SteuerID)))
                    return "";

                // The invoice number and creation date come from the Rechnung record. The currency
                // is the configured Core.ERechnungCurrencyCode, read as the numeric value of the
                // library's CurrencyCodes enum.
                var erechnung =
                    InvoiceDescriptor.CreateInvoice(
                        rechnung.NumberFormatted,
                        rechnung.CreateDate.Value, (CurrencyCodes) Core.ERechnungCurrencyCode, "");
                erechnung.Name = $"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryListBill} {rechnung.NumberFormatted}";
                // The cart record's number is used as the order reference, while the invoice
                // number comes from the Rechnung. The first note repeats the record number
                // together with its creation date.
                erechnung.ReferenceOrderNo = Record.NumberFormatted;

                erechnung.AddNote($"Rechnung gemäß Lieferung Nr. {Record.NumberFormatted} vom {Record.CreateDate.Value.ToShortDateString()}", SubjectCodes.AAI);
                erechnung.AddNote("Es bestehen Rabatt- und Bonusvereinbarungen.", SubjectCodes.REG);
                // The buyer name is the company name when one is set, otherwise first and last
                // name joined by a space. The buyer ID is the local reference when present,
                // otherwise the customer's formatted number. The country is always DE.
                erechnung.SetBuyer(
                    String.IsNullOrWhiteSpace(pers.CompanyName) ? pers.FirstName + " " + pers.LastName : pers.CompanyName,
                    pers.ZipCode,
                    pers.City,
                    pers.Adress.ToString(), CountryCodes.DE,
                    String.IsNullOrWhiteSpace(pers.LocalReference) ? pers.NumberFormatted : pers.LocalReference,
                    null,
                    pers.EMail);
                // The buyer's VAT registration is added for any non-blank tax ID. This includes
                // customers who qualified through e-mail, whose ID was never checked by
                // validVatForZugferd.
                if (!String.IsNullOrWhiteSpace(pers.SteuerID))
                    erechnung.AddBuyerTaxRegistration(pers.SteuerID, TaxRegistrationSchemeID.VA);

                // The contact person is always first and last name, even when the buyer name above
                // is a company name. The remaining contact fields are passed as empty strings.
                erechnung.SetBuyerContact(pers.FirstName + " " + pers.LastName, "", pers.EMail, "", "");
                // Seller contact, address, VAT ID, business process and seller electronic address
                // all come from Core configuration and the terminal's company name. Every invoice
                // built here therefore carries the same seller data.
                erechnung.SetSellerContact(
                    Core.ERechnungBG6Name,
                    Core.ERechnungBG6OrgUnit,
                    Core.ERechnungBG6EMail,
                    Core.ERechnungBG6Phone,
                    Core.ERechnungBG6Fax);

                erechnung.SetSeller(Terminal.companyName,
                    Core.DevisionZip,
                    Core.DevisionCity,
                    Core.DevisionAdress, CountryCodes.DE);
                erechnung.AddSellerTaxRegistration(Core.DevisionUstid, TaxRegistrationSchemeID.VA);

                erechnung.BusinessProcess = Core.ERechnungBT32;
                // The scheme is the numeric config value Core.ERechnungBT34 cast to
                // ElectronicAddressSchemeIdentifiers.
                erechnung.SetSellerElectronicAddress(Core.ERechnungBT34Val, (ElectronicAddressSchemeIdentifiers) Core.ERechnungBT34);

                // The buyer's e-mail address is preferred as electronic address. Only without one
                // is the tax ID used, with its scheme taken from the first matching prefix below.
                // "CHE" selects the Swiss scheme and any ID starting with "U" the Austrian one. A
                // tax ID with an unlisted prefix, for example one starting with "ES", leaves the
                // buyer without an electronic address.
                if (!string.IsNullOrWhiteSpace(pers.EMail))
                    erechnung.SetBuyerElectronicAddress(pers.EMail, ElectronicAddressSchemeIdentifiers.EmailAddress);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("DE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.GermanyVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("CZ"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.CzechVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("CHE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.SwissVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("U"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.AustrianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("BE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.BelgianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("BG"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.BulgarianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("HR"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.CroatanianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("CY"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.CyprusVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("EE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.EstonianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("FR"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.FrenchVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("EL"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.GreekVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("HU"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.HungarianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("IE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.IrishVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("LV"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.LatvianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("LT"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.LithuanianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("LU"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.LuxemburgianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("MT"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.MaltaVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("NL"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.DutchVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("PL"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.PolishVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("PT"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.PortugueseVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("RO"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.RomanianVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("SI"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.SloveniaVatNr);
                else if (!string.IsNullOrWhiteSpace(pers.SteuerID) && pers.SteuerID.StartsWith("SE"))
                    erechnung.SetBuyerElectronicAddress(pers.SteuerID, ElectronicAddressSchemeIdentifiers.SwedishVatNr);

                // The delivery date is the cart record's creation date, the same date quoted in
                // the first note.
                erechnung.ActualDeliveryDate = Record.CreateDate;

                // Document-wide accumulators: gesamt sums gross amounts and gesamtNetto sums the
                // separately rounded net amounts of all lines. The next four dictionaries are
                // keyed by tax rate and passed by ref to ApplyTax. amountDiscountable collects the
                // gross totals of discountable articles per rate for the customer discount after
                // the loop.
                var gesamt = 0M;
                var gesamtNetto = 0M;
                var taxes = new Dictionary<decimal, char>();
                var totalAmounts = new Dictionary<decimal, decimal>();
                var taxesAmounts = new Dictionary<decimal, decimal>();
                var basisAmounts = new Dictionary<decimal, decimal>();
                var amountDiscountable = new Dictionary<decimal, decimal>();

                // Line IDs take the form "number.subNumber". Articles and fixed-price entries
                // start a new number and reset subNumber, and each of their lines takes the next
                // subNumber. An article with one fee and one sub-item yields "1.1", "1.2" and
                // "1.3". Percentage discount entries start no number, so they continue the
                // sub-numbering of the latest article or fixed-price entry.
                var number = 0;
                var subNumber = 0;
                // Each item is handled by the first branch that applies: an article, then a
                // positive percentage, then a positive fixed price. An item matching none of them
                // adds no line and no amount.
                foreach (var ci in Items)
                {
                    TradeLineItem lineItem = null;
                    if (ci.Artikel != null)
                    {
                        number++;
                        subNumber = 0;
                        // Artikelzeile
                        var singlePrice = ci.Artikel.Staffelpreis(ci.Menge);
                        // Concrete articles with the Verzoegerer flag get a surcharge on the gross
                        // unit price. With priceTypeAdditiv "kg" it is the concrete's
                        // VerzögererWeight times priceAdditiv, so weight 2 at 3.50 adds 7.00.
                        // Otherwise priceAdditiv is added as a flat amount.
                        if (ci.Artikel.Beton != null && ci.Artikel.Beton != Guid.Empty && ci.BetonProperties.Verzoegerer)
                        {
                            singlePrice += Terminal.priceTypeAdditiv == "kg"
                                ? Beton.NachId(ci.Artikel.Beton.Value).VerzögererWeight * Terminal.priceAdditiv
                                : Terminal.priceAdditiv;
                        }

                        var quantity = ci.Menge;
                        var taxPercent = ci.Artikel.Tax;
                        var lineTotalAmountWithTaxes = singlePrice;
                        // Net is gross divided by 1 + rate/100, rounded to two decimals with
                        // Math.Round's half-to-even rule. The net total comes from the gross
                        // total, not from unit net times quantity. At 19 %, 3 units of 10.00 gross
                        // give a unit net of 8.40 but a net total of 25.21, not 25.20.
                        var lineTotalAmount = Math.Round(singlePrice / (1M + taxPercent / 100), 2);
                        var lineTotalAmountWithTaxesTotal = singlePrice * quantity;
                        var lineTotalAmountTotal = Math.Round(singlePrice * quantity / (1 + taxPercent / 100), 2);

                        // Only discountable articles add to the customer-discount base, each with
                        // its own gross total. That total includes the retarder surcharge, since
                        // it is part of singlePrice, but excludes fees, additives and sub-items.
                        if (ci.Artikel.Discountable)
                        {
                            if (!amountDiscountable.ContainsKey(taxPercent)) amountDiscountable[taxPercent] = 0;
                            amountDiscountable[taxPercent] += lineTotalAmountWithTaxesTotal;
                        }
                        gesamt += lineTotalAmountWithTaxesTotal;
                        gesamtNetto += lineTotalAmountTotal;
                        ApplyTax(lineTotalAmountWithTaxesTotal, lineTotalAmountTotal, taxPercent, ref taxes, ref totalAmounts, ref basisAmounts,
                            ref taxesAmounts);

                        // SubItems
                        // Staffelpreis
                        var bulkPrice = ci.Artikel.StaffelpreisValue(ci.Menge);

                        // Betonangaben
                        if ((ci.Artikel.Beton != null && ci.Artikel.Beton != Guid.Empty) ||
                            (ci.Artikel.ExtendedBeton != null && ci.Artikel.ExtendedBeton != Guid.Empty))
                        {
                            var reason = "";
                            if (bulkPrice != null)
                            {
                                reason += string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, bulkPrice.MinAmount, ci.Artikel.Unit,
                                    lineTotalAmount);
                            }

                            // Each further description part is appended after "\r\n", so without
                            // bulk-price text the description begins with a line break. The
                            // quantity is shown with two decimals next to the net unit price,
                            // formatted as currency in the current culture.
                            reason += "\r\n" + $"{ci.Menge:N2} m³ x {lineTotalAmount:C2}";

                            // Only one delivery mode is written: AtOnce wins over VariableMenge,
                            // and the portion text appears only when neither is set.
                            if (ci.BetonProperties.AtOnce)
                            {
                                reason +=
                                    "\r\n" + _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce;
                            }
                            else if (ci.BetonProperties.VariableMenge)
                            {
                                reason += "\r\n" + _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount;
                            }
                            else
                            {
                                // The portion size is quantity divided by Portionen, so 6 m³ in 3
                                // portions gives 2. A zero Portionen in this branch throws
                                // DivideByZeroException.
                                reason += "\r\n" + string.Format(
                                              _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions, ci.BetonProperties.Portionen,
                                              ci.Menge / ci.BetonProperties.Portionen);
                            }

                            if (ci.BetonProperties.Water != 0)
                            {
                                // Water is cast to decimal and divided by 10 before formatting, so
                                // a stored 25 is shown as 2.5.
                                reason += "\r\n" + string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount, (decimal) ci.BetonProperties.Water / 10);
                            }

                            if (ci.BetonProperties.Verzoegerer)
                            {
                                reason += "\r\n" + _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive;
                            }

                            //Hinzufügen der Menge in Rechnung
                            lineItem = erechnung.AddTradeLineItem(
                                number + "." + ++subNumber,
                                ci.Artikel.Name,
                                reason,
                                ci.Artikel.Quantity_code,
                                abo,
                                lineTotalAmount,
                                lineTotalAmount, quantity, lineTotalAmountTotal, TaxTypes.VAT, TaxCategoryCodes.S, taxPercent,
                                null, null, ci.Artikel.Artikelnummer);


                            // Additiv
                            foreach (var additiv in ci.Additive)
                            {
                                // Faktor
                                var abrechnungsFaktor = additiv.BasePriceFactor;
                                // Both rates come from ci.Artikel.Tax, so the net conversions
                                // above and ApplyTax use the same rate.
                                var taxPercentOfAdditiv = ci.Artikel.Tax;
                                var lineTotalAmontWithTaxesOfAdditiv = additiv.BasePriceValue;
                                var lineTotalAmountOfAdditiv = Math.Round(additiv.BasePriceValue / (1M + taxPercent / 100), 2);
                                var lineTotalAmountWithTaxesTotalOfAdditiv = additiv.Price;
                                var lineTotalAmountTotalOfAdditiv = Math.Round(additiv.Price / (1 + taxPercent / 100), 2);

                                gesamt += lineTotalAmountWithTaxesTotalOfAdditiv;
                                gesamtNetto += lineTotalAmountTotalOfAdditiv;

                                ApplyTax(lineTotalAmountWithTaxesTotalOfAdditiv, lineTotalAmountTotalOfAdditiv, taxPercentOfAdditiv, ref taxes,
                                    ref totalAmounts, ref basisAmounts, ref taxesAmounts);
                                // The unit code defaults to C62 and becomes KGM for "kg" or MTQ
                                // for "m³". Any other BasePriceUnit keeps C62.
                                var qc = QuantityCodes.C62;
                                switch (additiv.BasePriceUnit)
                                {
                                    case "kg":
                                        qc = QuantityCodes.KGM;
                                        break;
                                    case "m³":
                                        qc = QuantityCodes.MTQ;
                                        break;
                                }

                                erechnung.AddTradeLineItem(
                                    number + "." + ++subNumber,
                                    additiv.Name,
                                    null,
                                    qc,
                                    abo,
                                    lineTotalAmountOfAdditiv,
                                    lineTotalAmountOfAdditiv,
                                    abrechnungsFaktor,
                                    lineTotalAmountTotalOfAdditiv,
                                    TaxTypes.VAT,
                                    TaxCategoryCodes.S,
                                    taxPercentOfAdditiv);
                            }
                        }
                        else
                        {
                            var reason = "";
                            if (bulkPrice != null)
                            {
                                reason += string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, bulkPrice.MinAmount, ci.Artikel.Unit,
                                    lineTotalAmount);
                            }

                            //Hinzufügen der Menge in Rechnung
                            lineItem = erechnung.AddTradeLineItem(
                                number + "." + ++subNumber,
                                ci.Artikel.Name,
                                reason,
                                ci.Artikel.Quantity_code,
                                abo,
                                lineTotalAmount,
                                lineTotalAmount, quantity, lineTotalAmountTotal, TaxTypes.VAT, TaxCategoryCodes.S, taxPercent,
                                null, null, ci.Artikel.Artikelnummer);
                        }


                        // Gebühren
                        foreach (var g in ci.Gebühren)
                        {
                            var abrechnungsFaktor = 0M;
                            var taxPercentOfGebuehr = ci.Artikel.Tax;
                            var lineTotalAmontWithTaxesOfGebuehr = 0M;
                            var lineTotalAmountOfGebuehr = 0M;
                            var lineTotalAmountWithTaxesTotalOfGebuehr = 0M;
                            var lineTotalAmountTotalOfGebuehr = 0M;

                            if (g.FixedPrice > 0)
                            {
                                abrechnungsFaktor = g.Mengenabhaengig ? ci.Menge : 1M;
                                lineTotalAmontWithTaxesOfGebuehr = g.FixedPrice;
                                lineTotalAmountOfGebuehr = Math.Round(g.FixedPrice / (1 + taxPercent / 100), 2);
                                lineTotalAmountWithTaxesTotalOfGebuehr = g.FixedPrice * abrechnungsFaktor;
                                lineTotalAmountTotalOfGebuehr = Math.Round(g.FixedPrice * abrechnungsFaktor / (1 + taxPercent / 100), 2);
                            }
                            else if (g.Percentage > 0)
                            {
                                // A percentage fee is based on the article's gross line total,
                                // excluding additives and other fees, and bills the percentage as
                                // quantity. At 19 %, 10 % of 238.00 gives 23.80 gross and 20.00
                                // net, shown as a unit net of 200.00 times 0.10.
                                abrechnungsFaktor = g.Percentage / 100;
                                lineTotalAmontWithTaxesOfGebuehr = lineTotalAmountWithTaxesTotal;
                                lineTotalAmountOfGebuehr = Math.Round(lineTotalAmountWithTaxesTotal / (1 + taxPercent / 100), 2);
                                lineTotalAmountWithTaxesTotalOfGebuehr =
                                    lineTotalAmountWithTaxesTotal * abrechnungsFaktor;
                                lineTotalAmountTotalOfGebuehr = Math.Round(lineTotalAmountWithTaxesTotal * abrechnungsFaktor / (1 + taxPercent / 100), 2);
                            }

                            gesamt += lineTotalAmountWithTaxesTotalOfGebuehr;
                            gesamtNetto += lineTotalAmountTotalOfGebuehr;

                            ApplyTax(lineTotalAmountWithTaxesTotalOfGebuehr, lineTotalAmountTotalOfGebuehr, taxPercentOfGebuehr, ref taxes, ref totalAmounts,
                                ref basisAmounts, ref taxesAmounts);

                            erechnung.AddTradeLineItem(
                                number + "." + ++subNumber,
                                g.Name,
                                null,
                                g.Zugferd_quantity_code,
                                abo,
                                lineTotalAmountOfGebuehr,
                                lineTotalAmountOfGebuehr,
                                abrechnungsFaktor,
                                lineTotalAmountTotalOfGebuehr,
                                TaxTypes.VAT,
                                TaxCategoryCodes.S,
                                taxPercentOfGebuehr);
                        }

                        // Abschlag
                        foreach (var subItem in ci.SubItems)
                        {
                            // Faktor
                            var abrechnungsFaktor = 0M;
                            var taxPercentOfSubItem = ci.Artikel.Tax;
                            var lineTotalAmontWithTaxesOfSubItem = 0M;
                            var lineTotalAmountOfSubItem = 0M;
                            var lineTotalAmountWithTaxesTotalOfSubItem = 0M;
                            var lineTotalAmountTotalOfSubItem = 0M;

                            if (subItem.Unt == CartItem.SubItem.SubItemUnit.Curreny)
                            {
                                abrechnungsFaktor = 1;
                            }
                            else if (subItem.Unt == CartItem.SubItem.SubItemUnit.Percent)
                            {
                                abrechnungsFaktor = subItem.Amount / 100;
                            }

                            lineTotalAmontWithTaxesOfSubItem = subItem.Value;
                            lineTotalAmountOfSubItem = Math.Round(subItem.Value / (1 + taxPercent / 100), 2);
                            lineTotalAmountWithTaxesTotalOfSubItem = lineTotalAmontWithTaxesOfSubItem * abrechnungsFaktor;
                            lineTotalAmountTotalOfSubItem = Math.Round(lineTotalAmontWithTaxesOfSubItem * abrechnungsFaktor / (1 + taxPercent / 100), 2);

                            gesamt += lineTotalAmountWithTaxesTotalOfSubItem;
                            gesamtNetto += lineTotalAmountTotalOfSubItem;

                            ApplyTax(lineTotalAmountWithTaxesTotalOfSubItem, lineTotalAmountTotalOfSubItem, taxPercentOfSubItem, ref taxes,
                                ref totalAmounts,
                                ref basisAmounts, ref taxesAmounts);

                            erechnung.AddTradeLineItem(
                                number + "." + ++subNumber,
                                subItem.Name,
                                null,
                                subItem.Unt == CartItem.SubItem.SubItemUnit.Curreny ? QuantityCodes.C62 : QuantityCodes.MON,
                                abo,
                                lineTotalAmountOfSubItem,
                                lineTotalAmountOfSubItem,
                                abrechnungsFaktor,
                                lineTotalAmountTotalOfSubItem,
                                TaxTypes.VAT,
                                TaxCategoryCodes.S,
                                taxPercentOfSubItem);
                        }
                    }
                    else if (ci.Percent > 0)
                    {
                        var prozent = -ci.Percent / 100;
                        var taxPercent = 0M;
                        var lineTotalAmontWithTaxes = 0M;
                        var lineTotalAmount = 0M;
                        var lineTotalAmountWithTaxesTotal = 0M;
                        var lineTotalAmountTotal = 0M;

                        if (ci.BaseItem.Artikel != null)
                        {
                            taxPercent = ci.BaseItem.Artikel.Tax;
                            lineTotalAmontWithTaxes = ci.BaseItem.Artikel.Staffelpreis(ci.BaseItem.Menge) * ci.BaseItem.Menge;
                            lineTotalAmount = Math.Round(lineTotalAmontWithTaxes / (1 + taxPercent / 100), 2);
                        }
                        else if (ci.BaseItem.FixedPrice > 0)
                        {
                            taxPercent = ci.BaseItem.Tax;
                            lineTotalAmontWithTaxes = ci.BaseItem.FixedPrice;
                            lineTotalAmount = Math.Round(lineTotalAmontWithTaxes / (1 + taxPercent / 100), 2);
                        }

                        lineTotalAmountWithTaxesTotal = lineTotalAmontWithTaxes * prozent;
                        lineTotalAmountTotal = Math.Round(lineTotalAmontWithTaxes * prozent / (1 + taxPercent / 100), 2);

                        gesamt += lineTotalAmountWithTaxesTotal;
                        gesamtNetto += lineTotalAmountTotal;

                        ApplyTax(lineTotalAmountWithTaxesTotal, lineTotalAmountTotal, taxPercent, ref taxes, ref totalAmounts,
                            ref basisAmounts, ref taxesAmounts);
                        // For a discountable base article, the negative amount lowers that rate's
                        // discountable base, so the customer discount below is computed on the
                        // reduced amount. The indexer read needs the rate key to exist already,
                        // which means a discountable article with that rate came earlier in Items.
                        // Otherwise it throws KeyNotFoundException.
                        if (ci.BaseItem.Artikel != null && ci.BaseItem.Artikel.Discountable)
                        {
                            amountDiscountable[taxPercent] += lineTotalAmountWithTaxesTotal;
                        }

                        erechnung.AddTradeLineItem(
                            number + "." + ++subNumber,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Discount,
                            null,
                            QuantityCodes.MON,
                            abo,
                            lineTotalAmount,
                            lineTotalAmount,
                            prozent,
                            lineTotalAmountTotal,
                            TaxTypes.VAT,
                            TaxCategoryCodes.S,
                            taxPercent);
                    }
                    else if (ci.FixedPrice > 0)
                    {
                        number++;
                        subNumber = 0;
                        var quantity = 1M;
                        var taxPercent = ci.Tax;
                        var lineTotalAmountWithTaxes = ci.FixedPrice;
                        var lineTotalAmount = Math.Round(ci.FixedPrice / (1 + taxPercent / 100), 2);
                        var lineTotalAmountWithTaxesTotal = lineTotalAmountWithTaxes * quantity;
                        var lineTotalAmountTotal = Math.Round(lineTotalAmountWithTaxes * quantity / (1 + taxPercent / 100), 2);

                        gesamt += lineTotalAmountWithTaxesTotal;
                        gesamtNetto += lineTotalAmountTotal;

                        ApplyTax(lineTotalAmountWithTaxesTotal, lineTotalAmountTotal, taxPercent, ref taxes, ref totalAmounts,
                            ref basisAmounts, ref taxesAmounts);

                        erechnung.AddTradeLineItem(
                            number + "." + ++subNumber,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FixedPrice,
                            null,
                            QuantityCodes.C62,
                            abo,
                            lineTotalAmount,
                            lineTotalAmount,
                            quantity,
                            lineTotalAmountTotal,
                            TaxTypes.VAT,
                            TaxCategoryCodes.S,
                            taxPercent);
                    }
                }

                // The customer discount uses Parent.CurrentCustomer rather than the customer
                // loaded above, and adds one negative line per rate in amountDiscountable. Its IDs
                // continue the sub-numbering of the last article or fixed-price entry. Discount 3
                // on 1190.00 at 19 % gives -0.03, -35.70 gross and -30.00 net.
                if (Parent.CurrentCustomer != null && Parent.CurrentCustomer.Discount > 0 && amountDiscountable.Count > 0)
                {
                    foreach (KeyValuePair<decimal, decimal> kvp in amountDiscountable)
                    {
                        var prozent = -Parent.CurrentCustomer.Discount / 100;
                        var taxPercentOfCustomerDiscount = kvp.Key;
                        var lineTotalAmontWithTaxesOfCustomerDiscount = kvp.Value;
                        var lineTotalAmountOfCustomerDiscount = Math.Round(kvp.Value / (1 + taxPercentOfCustomerDiscount / 100), 2);
                        var lineTotalAmountWithTaxesTotalOfCustomerDiscount = lineTotalAmontWithTaxesOfCustomerDiscount * prozent;
                        var lineTotalAmountTotalOfCustomerDiscount = Math.Round(lineTotalAmontWithTaxesOfCustomerDiscount * prozent / (1 + taxPercentOfCustomerDiscount / 100), 2);

                        gesamt += lineTotalAmountWithTaxesTotalOfCustomerDiscount;
                        gesamtNetto += lineTotalAmountTotalOfCustomerDiscount;

                        ApplyTax(lineTotalAmountWithTaxesTotalOfCustomerDiscount, lineTotalAmountTotalOfCustomerDiscount,
                            taxPercentOfCustomerDiscount, ref taxes, ref totalAmounts, ref basisAmounts, ref taxesAmounts);

                        erechnung.AddTradeLineItem(
                            number + "." + ++subNumber,
                            _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerDiscount,
                            null,
                            QuantityCodes.MON,
                            abo,
                            lineTotalAmountOfCustomerDiscount,
                            lineTotalAmountOfCustomerDiscount,
                            prozent,
                            lineTotalAmountTotalOfCustomerDiscount,
                            TaxTypes.VAT,
                            TaxCategoryCodes.S,
                            taxPercentOfCustomerDiscount);
                    }

                }

                // Gebühren
                var totalAmount = gesamt;
                // totalAmount holds the gross sum after items and customer discount, so every
                // percentage fee uses the same base without compounding: two 10 % fees on 1000.00
                // give 100.00 each. Cart-wide fees always use Core.baseTax and ignore
                // Mengenabhaengig. They get a plain top-level ID from ++number, such as "3" after
                // two numbered entries.
                foreach (var g in AusgewählteGebühren)
                {
                    var abrechnungsFaktor = 0M;
                    var taxPercentOfGebuehr = Core.baseTax;
                    var lineTotalAmontWithTaxesOfGebuehr = 0M;
                    var lineTotalAmountOfGebuehr = 0M;
                    var lineTotalAmountWithTaxesTotalOfGebuehr = 0M;
                    var lineTotalAmountTotalOfGebuehr = 0M;

                    if (g.FixedPrice > 0)
                    {
                        abrechnungsFaktor = 1M;
                        lineTotalAmontWithTaxesOfGebuehr = g.FixedPrice;
                        lineTotalAmountOfGebuehr = Math.Round(g.FixedPrice / (1 + taxPercentOfGebuehr / 100), 2);
                        lineTotalAmountWithTaxesTotalOfGebuehr = g.FixedPrice;
                        lineTotalAmountTotalOfGebuehr = Math.Round(g.FixedPrice / (1 + taxPercentOfGebuehr / 100), 2);
                    }
                    else if (g.Percentage > 0)
                    {
                        abrechnungsFaktor = g.Percentage / 100;
                        lineTotalAmontWithTaxesOfGebuehr = totalAmount;
                        lineTotalAmountOfGebuehr = Math.Round(totalAmount / (1 + taxPercentOfGebuehr / 100), 2);
                        lineTotalAmountWithTaxesTotalOfGebuehr = totalAmount * abrechnungsFaktor;
                        lineTotalAmountTotalOfGebuehr = Math.Round(totalAmount * abrechnungsFaktor / (1 + taxPercentOfGebuehr / 100), 2);
                    }

                    gesamt += lineTotalAmountWithTaxesTotalOfGebuehr;
                    gesamtNetto += lineTotalAmountTotalOfGebuehr;

                    ApplyTax(lineTotalAmountWithTaxesTotalOfGebuehr, lineTotalAmountTotalOfGebuehr, taxPercentOfGebuehr, ref taxes, ref totalAmounts,
                        ref basisAmounts, ref taxesAmounts);

                    erechnung.AddTradeLineItem(
                        ++number + "",
                        g.Name,
                        null,
                        g.Zugferd_quantity_code,
                        abo,
                        lineTotalAmountOfGebuehr,
                        lineTotalAmountOfGebuehr,
                        abrechnungsFaktor,
                        lineTotalAmountTotalOfGebuehr,
                        TaxTypes.VAT,
                        TaxCategoryCodes.S,
                        Core.baseTax);
                }


                // One tax breakdown entry is written per rate collected by ApplyTax. The lookups
                // rely on ApplyTax having filled basisAmounts and taxesAmounts for every key in
                // taxes.
                var GAmountTax = 0M;
                foreach (var item in taxes)
                {
                    // Each breakdown entry takes its basis from basisAmounts. The document tax is
                    // the sum of the per-rate amounts in taxesAmounts, not the difference between
                    // the gross and net sums.
                    erechnung.AddApplicableTradeTax(basisAmounts[item.Key], item.Key, TaxTypes.VAT, TaxCategoryCodes.S, null, null);
                    GAmountTax += taxesAmounts[item.Key];
                }

                // gesamt is overwritten here: the grand total becomes the rounded line nets plus
                // the per-rate tax. It can therefore differ by cents from the gross sum
                // accumulated above, which only served as the base for percentage fees.
                gesamt = gesamtNetto + GAmountTax;

                // Fees and discounts are already trade lines, so zero is passed for the two
                // amounts after the net sum. The net sum appears again as tax basis, and gesamt is
                // passed twice, followed by zero.
                erechnung.SetTotals(gesamtNetto, 0M, 0M, gesamtNetto, GAmountTax, gesamt, gesamt, 0M, null);
                // The due date is today plus Core.ERechnungBG16Val days. In the payment text,
                // "<tage>" becomes that day count and "<datum>" the due date. The date comes from
                // DateTime.ToString in the current culture and so includes a midnight time part.
                var dt = DateTime.Now.AddDays((double) Core.ERechnungBG16Val);
                erechnung.AddTradePaymentTerms(Core.ERechnungBG16.Replace("<tage>", "" + Core.ERechnungBG16Val).Replace("<datum>", dt.Date.ToString()),
                    dt.Date, null, (int) Core.ERechnungBG16Val, null, null);
                // Bar maps to Cash and Card to Card. Invoice and any other payment type keep the
                // default Instrument.
                var paymentType = PaymentMeansTypeCodes.Instrument;
                switch (Bezahlung)
                {
                    case PaymentType.Bar:
                        paymentType = PaymentMeansTypeCodes.Cash;
                        break;
                    case PaymentType.Card:
                        paymentType = PaymentMeansTypeCodes.Card;
                        break;
                    case PaymentType.Invoice:
                        paymentType = PaymentMeansTypeCodes.Instrument;
                        break;
                }

                erechnung.SetPaymentMeans(paymentType, "", null, null);

                // The file goes to a fixed subfolder of the user's temp directory, named "Rechnung
                // <number>.xml". Nothing here creates that subfolder, so it must already exist, or
                // the FileStream constructor throws DirectoryNotFoundException. FileMode.Create
                // overwrites an existing file of the same name.
                var rfile = Path.Combine(Path.GetTempPath(), "Quasimix", "Rechnung " + rechnung.NumberFormatted + ".xml");

                Stream ms = new FileStream(rfile, FileMode.Create, FileAccess.Write);
                // The descriptor is serialized as ZUGFeRD version 2.3 with the XRechnung profile
                // in CII syntax.
                erechnung.Save(ms, ZUGFeRDVersion.Version23, Profile.XRechnung, ZUGFeRDFormats.CII);
                // Flushing and closing release the file before its path is returned, so the caller
                // can open or attach it.
                ms.Flush();
                ms.Close();

                return rfile;
            }
        }

        #endregion
    }
}
