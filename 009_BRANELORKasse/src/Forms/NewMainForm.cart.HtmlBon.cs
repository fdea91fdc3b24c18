/*
 * Renders the cart as an HTML receipt and provides the operations that add, remove and query cart
 * entries. The HtmlBon getter walks Items in order and turns each entry into table rows. As it
 * goes it accumulates gross and net totals, and it collects per-rate tax data through ApplyTax. A
 * customer discount and cart-level fees are applied after all items, then tax rows and the two
 * final totals close the table. Net or gross display is decided once from configuration, reading
 * HtmlBon also updates Gesamtsumme, and the add, subtotal and Storno methods change Items and log
 * each action.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Valnezo;
using Valnezo.LocalDatabase.Tables;
using Tables = Valnezo.LocalDatabase.Tables;
using Configuration = Valnezo.Configuration;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    partial class NewMainForm
    {
        internal partial class cart
        {
            /// <summary>
            /// Builds the whole receipt on every read, with nothing cached, so each access
            /// recomputes all totals from the current Items, customer and selected fees.
            /// </summary>
            internal string HtmlBon
            {
                get {
                    string h = "";
                    // The receipt table has four columns: article, quantity, base price and line
                    // amount. The CSS right-aligns the third and last column. The 10em bottom
                    // padding on the body keeps the rows clear of the 9em image fixed at the lower
                    // right.
                    h += @"<!DOCTYPE html>
<html>
    <head>
        <meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
        <meta charset=""utf-8"">
        <style>
            th {
                background-color: rgb(231,231,231);
                font-weight: bold;
                border-bottom: 3px solid #fff;
                padding: 0 1em;
            } 
            th,
            td {
                border-right: 3px solid #fff;
            }
            th:last-child,
            td:last-child {
                border-right: none;
                text-align: right;
            }
            th:last-child,
            td:last-child {
                text-align: right;
            }
            th:nth-child(3),
            td:nth-child(3) {
                text-align: right;
            }
            td {
                background-color: rgb(244,243,243);
                vertical-align: top;
                padding: 0 1em;
            }
            body {
                font-family: 'Lucida Console', monospace; 
                font-size: 20px; 
                font-weight: normal;
                padding: 1em 1em 10em 1em; 
                margin: 0;
                overflow-x: hidden;
                height: 100%;
            } 
            img {
                position: fixed;
                bottom: 0;
                right: 1em;
                width: 9em;
                height: 9em;
            }
        </style>
    </head>
    <body>";
                    // Net display is forced whenever e-invoicing is active, even if
                    // documentNetPrices is off. The flag is read once, so the amount columns, the
                    // subtotals and the order of the two total rows at the end all follow the same
                    // mode.
                    bool net = Configuration.Core.documentNetPrices || Configuration.Core.eRechnungActive;
                    // Running gross and net totals. The net total is a sum of per-row rounded net
                    // amounts, not the gross total divided by a rate, so the two can differ by
                    // cents.
                    decimal gesamtsumme = 0m;
                    decimal gesamtsumme_netto = 0m;
                    // Per-rate state passed to ApplyTax. taxTemp maps each rate to the character
                    // printed after amounts and drives the tax rows at the end; the other three
                    // dictionaries are read there by rate. Every row looks up taxTemp[rate] right
                    // after its ApplyTax call, which relies on ApplyTax having registered that
                    // rate.
                    Dictionary<decimal, char> taxTemp = new Dictionary<decimal, char>();
                    Dictionary<decimal, decimal> taxBruttoValues = new Dictionary<decimal, decimal>();
                    Dictionary<decimal, decimal> taxBruttoSums = new Dictionary<decimal, decimal>();
                    Dictionary<decimal, decimal> taxNettoValues = new Dictionary<decimal, decimal>();
                    // Gross value of discountable article lines per tax rate, lowered by percent
                    // discounts on those lines; it is the base for the customer discount after the
                    // item loop.
                    Dictionary<decimal, decimal> taxCustDiscValues = new Dictionary<decimal, decimal>();
                    h += @"
        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" width=""100%"" id=""main"">
            <thead>
                <tr>
                    <th align=""left"">" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ArticleHeadline) + @"</th>
                    <th align=""left"">Menge</th>
                    <th align=""right"">Grundpreis</th>
                    <th align=""right"">" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_PriceHeadline) + @"</th>
                </tr>
            </thead>
            <tbody>";
                    // Entries are handled in list order, so a subtotal row shows only the amounts
                    // of entries above it. Each entry takes one branch: subtotal marker, article,
                    // percent discount or fixed price. An entry matching none of them adds no row
                    // and no amount.
                    foreach (CartItem item in Items)
                    {
                        if (item.IsZws)
                        {
                            // Subtotal block: a blank row, the running total so far in the chosen
                            // net or gross mode, then another blank row. It adds nothing to the
                            // totals.
                            h += @"
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Subtotal) + @"</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? gesamtsumme_netto : gesamtsumme) + @"&nbsp;&nbsp;&nbsp;</td>
                </tr>
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>";
                        }
                        else if (item.Artikel != null)
                        {
                            // Unit price taken from the tiered price for this quantity.
                            decimal prc = item.Artikel.Staffelpreis(item.Menge);
                            // The retarder surcharge applies only to articles linked to a Beton
                            // record, and only when the item asked for it. With price type "kg" it
                            // is that record's additive weight times priceAdditiv; otherwise
                            // priceAdditiv is added flat. Either way it is added per unit, so it
                            // is later multiplied by the quantity.
                            if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                            {
                                prc = prc + (Configuration.Terminal.priceTypeAdditiv == "kg" ? Beton.NachId((Guid)item.Artikel.Beton).VerzögererWeight * Configuration.Terminal.priceAdditiv : Configuration.Terminal.priceAdditiv);
                            }
                            decimal itemMenge = item.Menge;
                            decimal tax = item.Artikel.Tax;
                            decimal priceCurr = prc;
                            // Net values divide the gross by (1 + rate/100) and round to two
                            // places. The line net comes from the unrounded gross line, not from
                            // prcNet times quantity. For example, 10.00 at 19 % gives prcNet 8.40,
                            // but three units give valNet 25.21 (30/1.19), not 25.20.
                            decimal prcNet = Math.Round(prc / (1 + tax / 100), 2);
                            decimal valCurr = prc * itemMenge;
                            decimal valNet = Math.Round((prc * itemMenge) / (1 + tax / 100), 2);
                            // Only the gross article line, including any retarder surcharge,
                            // counts toward the customer discount base. Fees, additives and sub
                            // items of the same article do not.
                            if (item.Artikel.Discountable)
                            {
                                if (!taxCustDiscValues.ContainsKey(item.Artikel.Tax))
                                    taxCustDiscValues[item.Artikel.Tax] = 0m;
                                taxCustDiscValues[item.Artikel.Tax] += prc * item.Menge;
                            }
                            gesamtsumme += valCurr;
                            gesamtsumme_netto += valNet;
                            ApplyTax(valCurr, valNet, tax, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);
                            Tables.Staffelpreis staffelprice = item.Artikel.StaffelpreisValue(item.Menge);
                            // Concrete articles, with Beton or ExtendedBeton set, get a multi-line
                            // description and a quantity in m³, followed by their additive rows.
                            if ((item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty) || (item.Artikel.ExtendedBeton != null && item.Artikel.ExtendedBeton != Guid.Empty))
                            {
                                h += @"
                <tr>
                    <td>
                        " + System.Web.HttpUtility.HtmlEncode(item.Artikel.Name);
                                // When a tier price applies, the tier's minimum amount and the
                                // effective unit price are listed under the name.
                                if (staffelprice != null)
                                {
                                    h += "<br />\r\n                        &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, staffelprice.MinAmount, item.Artikel.Unit, net ? prcNet : priceCurr));
                                }
                                // Delivery text: AtOnce takes precedence over VariableMenge.
                                // Otherwise the quantity is split into Portionen portions; for
                                // example, 6 m³ in 3 portions prints 3 and 2 per portion.
                                if (item.BetonProperties.AtOnce)
                                {
                                    h += @"<br />
                        &nbsp;&nbsp;&nbsp" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce);
                                }
                                else if (item.BetonProperties.VariableMenge)
                                {
                                    h += @"<br />
                        &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount);
                                }
                                else
                                {
                                    h += @"<br />
                        &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions, (item.BetonProperties.Portionen), (decimal)(item.Menge / (decimal)item.BetonProperties.Portionen)));
                                }
                                // With the retarder chosen the "with additive" note is printed.
                                // The "without" note appears only for articles that have a Beton
                                // record, so articles with only ExtendedBeton get no additive
                                // line.
                                if (item.BetonProperties.Verzoegerer)
                                {
                                    h += @"<br />
                        &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive);
                                }
                                else if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty)
                                {
                                    h += @"<br />
                        &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithoutAdditive);
                                }
                                // Concrete quantity is always printed with two decimals and m³.
                                // The line amount carries the rate character and an asterisk for
                                // discountable articles.
                                h += @"
                    </td>
                    <td>" + string.Format("{0:N2} m³", itemMenge) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? prcNet : priceCurr) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? valNet : valCurr, taxTemp[tax], (item.Artikel.Discountable ? "*" : "&nbsp;")) + @"</td>
                </tr>";
                                // Each additive becomes one row whose Price is taken as the gross
                                // amount as it stands, not multiplied by the concrete quantity
                                // here. Its net value uses the concrete article's tax rate.
                                foreach (betonGebühren.Additiv add in item.Additive)
                                {
                                    decimal factorBeton = add.BasePriceFactor;
                                    decimal taxBeton = item.Artikel.Tax;
                                    decimal valueBeton = add.BasePriceValue;
                                    decimal valueBetonNet = Math.Round(add.BasePriceValue / (1 + tax / 100), 2); ;
                                    decimal priceBeton = add.Price;
                                    decimal priceBetonNet = Math.Round(add.Price / (1 + tax / 100), 2);
                                    gesamtsumme += priceBeton;
                                    gesamtsumme_netto += priceBetonNet;
                                    ApplyTax(priceBeton, priceBetonNet, taxBeton, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);
                                    h += @"
                    <tr>
                        <td>
                            + " + string.Format("{0}", System.Web.HttpUtility.HtmlEncode(add.Name)) + @"
                        </td>
                        <td>" + string.Format("{0:N2} {1}", add.BasePriceFactor, add.BasePriceUnit) + @"</td>
                        <td align=""right"">" + string.Format("{0:C2}", net ? valueBetonNet : valueBeton) + @"</td>
                        <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? priceBetonNet : priceBeton, taxTemp[taxBeton], "&nbsp;") + @"</td>
                    </tr>";
                                }
                            }
                            else
                            {
                                // Plain articles show the name and an optional tier note. For any
                                // quantity other than 1 they add a "quantity unit x unit price"
                                // line whose decimals follow the article's UnitDecimals.
                                h += @"
                    <tr>
                        <td>
                            " + item.Artikel.Name;
                                if (staffelprice != null)
                                {
                                    h += "<br />\r\n                            &nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, staffelprice.MinAmount, item.Artikel.Unit, net ? prcNet : priceCurr));
                                }
                                if (item.Menge != 1)
                                {
                                    h += @"<br />
                            &nbsp;&nbsp;&nbsp;" + string.Format("{0:N" + item.Artikel.UnitDecimals.ToString() + "} {1} x {2:C2}", item.Menge, item.Artikel.Unit, (net ? prcNet : priceCurr));
                                }
                                h += @"
                        </td>
                        <td>" + string.Format("{0:N2} {1}", item.Menge, item.Artikel.Unit) + @"</td>
                        <td align=""right"">" + string.Format("{0:C2}", net ? prcNet : priceCurr) + @"</td>
                        <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? valNet : valCurr, taxTemp[tax], (item.Artikel.Discountable ? "*" : "&nbsp;")) + @"</td>
                    </tr>";
                            }
                            // Per-article fees. A fixed price wins over a percentage when both are
                            // positive. A fee with neither still produces a row and a zero
                            // ApplyTax call.
                            foreach (Gebühren geb in item.Gebühren)
                            {
                                decimal factorG = 0;
                                decimal factFactorG = 0;
                                decimal taxG = item.Artikel.Tax;
                                decimal valueg = 0;
                                decimal valuegnet = 0;
                                decimal priceg = 0;
                                decimal pricegnet = 0;
                                string unit = "";

                                // A quantity-dependent fixed fee is charged per unit: 2.50 with
                                // Mengenabhaengig on 4 units gives 10.00, shown as 4.00 plus the
                                // article unit. Otherwise the fee counts once.
                                if (geb.FixedPrice > 0)
                                {
                                    factorG = factFactorG = geb.Mengenabhaengig ? item.Menge : 1;
                                    unit = geb.Mengenabhaengig ? item.Artikel.Unit : ""; ;
                                    valueg = geb.FixedPrice;
                                    valuegnet = Math.Round(geb.FixedPrice / (1 + taxG / 100), 2);
                                    priceg = geb.FixedPrice * factorG;
                                    pricegnet = Math.Round((geb.FixedPrice * factorG) / (1 + taxG / 100), 2);
                                }
                                else if (geb.Percentage > 0)
                                {
                                    // A percentage fee is taken from the gross line value valCurr,
                                    // which includes any retarder surcharge but no other fees: 5 %
                                    // of 200.00 gives 10.00. factorG is the multiplier, while
                                    // factFactorG keeps the plain percent for display.
                                    factorG = geb.Percentage / 100;
                                    factFactorG = geb.Percentage;
                                    unit = "%";
                                    valueg = valCurr;
                                    valuegnet = Math.Round(valCurr / (1 + taxG / 100), 2);
                                    priceg = valCurr * factorG;
                                    pricegnet = Math.Round(valCurr * factorG / (1 + taxG / 100), 2);
                                }
                                gesamtsumme += priceg;
                                gesamtsumme_netto += pricegnet;
                                ApplyTax(priceg, pricegnet, taxG, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);

                                h += @"
                <tr>
                    <td>
                        + " + System.Web.HttpUtility.HtmlEncode(geb.Name) + @"
                    </td>
                    <td>" + string.Format("{0:N2} {1}", factFactorG, unit) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? valuegnet : valueg) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? pricegnet : priceg, taxTemp[taxG], "&nbsp;") + @"</td>
                </tr>";
                            }
                            // Sub items use the article's tax rate. Currency units take Value
                            // once, and Percent units take Amount percent of Value (Amount 10 on
                            // Value 50.00 gives 5.00). Any other unit leaves the factor at 0, so
                            // the row shows zero.
                            foreach (CartItem.SubItem subItem in item.SubItems)
                            {
                                decimal factorS = 0;
                                decimal factFactorS = 0;
                                decimal taxS = item.Artikel.Tax;
                                decimal valuegS = 0;
                                decimal valuegSnet = 0;
                                decimal priceS = 0;
                                decimal priceSnet = 0;
                                string unitS = "";

                                if (subItem.Unt == CartItem.SubItem.SubItemUnit.Curreny)
                                    factorS = factFactorS = 1;
                                else if (subItem.Unt == CartItem.SubItem.SubItemUnit.Percent)
                                {
                                    factorS = subItem.Amount / 100;
                                    factFactorS = subItem.Amount;
                                    unitS = "%";
                                }
                                valuegS = subItem.Value;
                                valuegSnet = Math.Round(subItem.Value / (1 + taxS / 100), 2);
                                priceS = valuegS * factorS;
                                priceSnet = Math.Round((valuegS * factorS) / (1 + taxS / 100), 2);

                                gesamtsumme += priceS;
                                gesamtsumme_netto += priceSnet;
                                ApplyTax(priceS, priceSnet, taxS, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);

                                // The label shows the percent for percent sub items, and otherwise
                                // the value in the active net or gross mode.
                                h += @"
                <tr>
                    <td>
                        + " + string.Format(subItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? "{0} ({1}%)" : "{0} ({1:C2})", System.Web.HttpUtility.HtmlEncode(subItem.Name), subItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? subItem.Amount : (net ? valuegSnet : valuegS)) + @"
                    </td>
                    <td>" + string.Format("{0:N2} {1}", factFactorS, unitS) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? valuegSnet : valuegS) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? priceSnet : priceS, taxTemp[taxS], "&nbsp;") + @"</td>
                </tr>";
                            }
                        }
                        else if (item.Percent > 0)
                        {
                            // Percent discount entry with a negative factor, so the row subtracts:
                            // Percent 10 on a base of 50.00 gives -5.00. The base is recomputed
                            // from BaseItem, as tiered price times quantity for an article or else
                            // its fixed price. With neither, the base, the rate and the result all
                            // stay 0.
                            decimal factor = -item.Percent / 100;
                            decimal tax = 0;
                            decimal price = 0;
                            decimal price_net = 0;
                            decimal value = 0;
                            decimal value_net = 0;
                            if (item.BaseItem.Artikel != null)
                            {
                                tax = item.BaseItem.Artikel.Tax;

                                price = item.BaseItem.Artikel.Staffelpreis(item.BaseItem.Menge) * item.BaseItem.Menge;
                                price_net = Math.Round(price / (1 + tax / 100), 2);
                            }
                            else if (item.BaseItem.FixedPrice > 0)
                            {
                                tax = item.BaseItem.Tax;

                                price = item.BaseItem.FixedPrice;
                                price_net = Math.Round(price / (1 + tax / 100), 2);
                            }
                            value = price * factor;
                            value_net = Math.Round((price * factor) / (1 + tax / 100), 2);

                            gesamtsumme += value;
                            gesamtsumme_netto += value_net;
                            ApplyTax(value, value_net, tax, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);
                            // A discount on a discountable article also lowers that rate's
                            // customer discount base. The indexer needs the rate already in
                            // taxCustDiscValues, which holds once the discountable base article
                            // has been rendered earlier in Items.
                            if (item.BaseItem.Artikel != null && item.BaseItem.Artikel.Discountable)
                                taxCustDiscValues[tax] += value;

                            h += @"
                <tr>
                    <td>&nbsp;&nbsp;&nbsp;" + System.Web.HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discount, item.Percent)) + @"</td>
                    <td>" + string.Format("{0:N2} {1}", (factor * 100), "%") + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", (net ? price_net : price)) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}&nbsp;", (net ? value_net : value), taxTemp[tax]) + @"</td>
                </tr>";
                        }
                        else if (item.FixedPrice > 0)
                        {
                            // Fixed price entry: one row at the entry's own tax rate, with
                            // quantity 1.
                            decimal factor = 1;
                            decimal tax = item.Tax;
                            decimal value = item.FixedPrice;
                            decimal value_net = Math.Round(item.FixedPrice / (1 + tax / 100), 2);
                            decimal price = value * factor;
                            decimal price_net = Math.Round((value * factor) / (1 + tax / 100), 2);

                            gesamtsumme += price;
                            gesamtsumme_netto += price_net;
                            ApplyTax(price, price_net, tax, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);

                            h +=
                @"
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_FixedPrice) + @"</td>
                    <td>1</td>
                    <td align=""right"">" + string.Format("{0:C2}", (net ? value_net : value)) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}&nbsp;", (net ? price_net : price), taxTemp[tax]) + @"</td>
                </tr>";
                        }
                    }
                    // The customer discount is applied after all items and before the cart-level
                    // fees, with one row per rate in taxCustDiscValues. For example, 100.00
                    // discountable at 19 % with a 3 % discount gives -3.00 gross and -2.52 net
                    // (3/1.19 rounded).
                    if (Parent.CurrentCustomer != null && Parent.CurrentCustomer.Discount > 0)
                    {
                        h += @"
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>";
                        foreach (KeyValuePair<decimal, decimal> temp in taxCustDiscValues)
                        {
                            decimal factor = -Parent.CurrentCustomer.Discount / 100;
                            decimal tax = temp.Key;
                            decimal price = temp.Value;
                            decimal price_net = Math.Round(temp.Value / (1 + tax / 100), 2);
                            decimal value = price * factor;
                            decimal value_net = Math.Round((price * factor) / (1 + tax / 100), 2);

                            gesamtsumme += value;
                            gesamtsumme_netto += value_net;
                            ApplyTax(value, value_net, tax, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);

                            h += @"
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_CustomerDiscount, Parent.CurrentCustomer.Discount.ToString(), (net ? price_net : price))) + @"</td>
                    <td>" + string.Format("{0:N2} {1}", factor * 100, "%") + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", (net ? price_net : price)) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", (net ? value_net : value)).PadLeft(6) + "&nbsp;" + taxTemp[tax] + "&nbsp;</td>" + @"
                </tr>";
                        }
                        h += @"
";
                    }
                    // Percentage fees use the total captured here, before any cart fee is added,
                    // so several fees do not compound. Two 5 % fees on 200.00 add 10.00 each, not
                    // 10.00 and then 10.50. This base already includes the customer discount.
                    decimal sumAfterPercentage = gesamtsumme;
                    foreach (Gebühren percentage in AusgewählteGebühren)
                    {
                        decimal factor = 0;
                        decimal fatFactor = 0;
                        // Cart-level fees are always taxed at the configured base rate, not at the
                        // rates of the articles they apply to. A fixed price again wins over a
                        // percentage, and a fee with neither yields a zero row.
                        decimal tax = Configuration.Core.baseTax;
                        decimal value = 0;
                        decimal value_net = 0;
                        decimal price = 0;
                        decimal price_net = 0;
                        string unit = "";
                        if (percentage.FixedPrice > 0)
                        {
                            fatFactor = factor = 1;
                            value = percentage.FixedPrice;
                            value_net = Math.Round(percentage.FixedPrice / (1 + tax / 100), 2);
                            price = percentage.FixedPrice;
                            price_net = Math.Round((percentage.FixedPrice) / (1 + tax / 100), 2);
                        }
                        else if (percentage.Percentage > 0)
                        {
                            factor = percentage.Percentage / 100;
                            fatFactor = percentage.Percentage;
                            unit = "%";
                            value = sumAfterPercentage;
                            value_net = Math.Round(sumAfterPercentage / (1 + tax / 100), 2);
                            price = sumAfterPercentage * factor;
                            price_net = Math.Round((sumAfterPercentage * factor) / (1 + tax / 100), 2);
                        }
                        gesamtsumme += price;
                        gesamtsumme_netto += price_net;
                        ApplyTax(price, price_net, tax, ref taxTemp, ref taxBruttoValues, ref taxBruttoSums, ref taxNettoValues);
                        h += @"
                <tr>
                    <td>
                        + " + System.Web.HttpUtility.HtmlEncode(percentage.Name) + @"
                    </td>
                    <td>" + string.Format("{0:N2} {1}", fatFactor, unit) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", (net ? value_net : value)) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}&nbsp;{1}{2}", net ? price_net : price, taxTemp[tax], "&nbsp;") + @"</td>
                </tr>";
                    }
                    // First total row: the plain net sum in net mode, or the bold gross total in
                    // gross mode.
                    h += @"
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>
                <tr>
                    <td>" + (net ? "" : "<strong>") + System.Web.HttpUtility.HtmlEncode(net ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_NetSum : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Total) + (net ? "" : "</strong>") + @"</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? gesamtsumme_netto : gesamtsumme) + @"&nbsp;&nbsp;&nbsp;</td>
                </tr>
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>";
                    decimal taxSummesNetto = 0;
                    // One row per rate in taxTemp, in the order the dictionary enumerates them. In
                    // gross mode the tax is extracted from the gross amount: 119.00 at 19 % gives
                    // 119/1.19 × 0.19 = 19.00. In net mode the value collected by ApplyTax is
                    // used. taxSummesNetto only affects the result in net mode.
                    foreach (KeyValuePair<decimal, char> temp in taxTemp)
                    {
                        decimal taxvalnet = net ? taxNettoValues[temp.Key] : taxBruttoValues[temp.Key] / (1 + temp.Key / 100) * (temp.Key / 100);
                        taxSummesNetto += taxvalnet;
                        h += @"
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(string.Format("Steuer {0}", temp.Value)).Trim() + @"</td>
                    <td>" + string.Format("{0:N2} %", temp.Key) + @"</td>
                    <td align=""right"">" + string.Format("{0:C2}", taxBruttoSums[temp.Key]) + @"</td>
                    <td align=""right"" valign=""top"">" + string.Format("{0:C2}", (net ? taxvalnet : taxBruttoValues[temp.Key] - taxBruttoSums[temp.Key])) + @"&nbsp;&nbsp;&nbsp;</td>
                </tr>";
                    }
                    // In net mode the gross total is rebuilt as the net sum plus the per-rate
                    // taxes, so it can differ by cents from the row-by-row gross sum. In gross
                    // mode the accumulated gross total stands.
                    if (net)
                    {
                        gesamtsumme = gesamtsumme_netto + taxSummesNetto;
                    }
                    // Second total row, the counterpart of the first: the bold gross total in net
                    // mode, or the net sum in gross mode.
                    h += @"
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>
                <tr>
                    <td>" + (!net ? "" : "<strong>") + System.Web.HttpUtility.HtmlEncode(net ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Total : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_NetSum) + (!net ? "" : "</strong>") + @"</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td align=""right"">" + string.Format("{0:C2}", net ? gesamtsumme : gesamtsumme_netto) + @"&nbsp;&nbsp;&nbsp;</td>
                </tr>
                <tr>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                    <td>&nbsp;</td>
                </tr>
            </tbody>
        </table>
        <p>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discountable) + @"</p>";

                    // The image is embedded as a base64 PNG data URI, so the HTML needs no
                    // external file; the CSS pins it to the bottom right.
                    h += @"
        <img src=""data:image/png;base64," + Global.ToBase64(BRANELOR.Kasse.Properties.Resources.Dreieck) + @""" />
    </body>
</html>";
                    // The rendered total is stored as a side effect, so it is current only after
                    // HtmlBon has been read.
                    Gesamtsumme = gesamtsumme;
                    return h;
                }
            }
            /// <summary>
            /// Adds a concrete line with its delivery options and returns the new item so the
            /// caller can keep working with it. The log entry always states the quantity in m³,
            /// whatever the article's unit.
            /// </summary>
            internal CartItem AddProduct(Tables.Artikel produkt, decimal menge, int portionen, bool atOnce, bool variableMenge, Int16 Water = 0, bool Verzögerer = false)
            {

                CartItem item = new CartItem(produkt);
                item.BetonProperties.AtOnce = atOnce;
                item.BetonProperties.VariableMenge = variableMenge;
                item.BetonProperties.Portionen = portionen;
                item.BetonProperties.Water = Water;
                item.BetonProperties.Verzoegerer = Verzögerer;
                item.Menge = menge;
                Items.Add(item);
                Log.Manager.Add("Warenkorb", "Produkt hinzugefügt: " + string.Format("{0:N2}m³ ", menge) + produkt.Name, Log.Type.Information);
                return item;
            }

            /// <summary>
            /// Adds one article with the defaults of the CartItem constructor. Unlike the overload
            /// above, it returns nothing and logs no quantity.
            /// </summary>
            internal void AddProduct(Tables.Artikel produkt)
            {
                Items.Add(new CartItem(produkt));
                Log.Manager.Add("Warenkorb", "Produkt hinzugefügt: " + produkt.Name, Log.Type.Information);
            }


            /// <summary>
            /// Appends CartItem.Zws. HtmlBon prints a running subtotal of all earlier entries
            /// wherever an entry with IsZws appears.
            /// </summary>
            internal void AddZws()
            {
                Items.Add(CartItem.Zws);
                Log.Manager.Add("Warenkorb", "Zwischensumme hinzugefügt", Log.Type.Information);
            }

            /// <summary>
            /// Removes the last entry, whatever its kind. On an empty cart nothing is removed, but
            /// the Storno is still logged.
            /// </summary>
            internal void Storno()
            {
                if (Items.Count > 0) Items.Remove(Items.Last());
                Log.Manager.Add("Warenkorb", "Storno durchgeführt", Log.Type.Information);
            }

            /// <summary>
            /// True only when the cart is not empty and its last entry is an article with neither a
            /// Beton nor an ExtendedBeton link. Subtotal markers, discount or fixed price entries
            /// and concrete lines all give false.
            /// </summary>
            internal bool CanSetMenge {
                get {
                    if (Items.Count > 0 && Items.Last().Artikel != null && (Items.Last().Artikel.Beton == null || Items.Last().Artikel.Beton == System.Guid.Empty) && (Items.Last().Artikel.ExtendedBeton == null || Items.Last().Artikel.ExtendedBeton == System.Guid.Empty))
                        return true;
                    return false;
                }
            }
        }
    }
}
