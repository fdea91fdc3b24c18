/*
 * Builds a printable HTML pickup receipt for a single cart item, writes it to a temporary file and
 * returns that file's path. It first prices the item: the tiered price for the quantity, an
 * optional retarder surcharge, and each additive's price. It collects the gross and net totals and
 * passes per-rate figures through ApplyTax. It then adds HTML sections, each switched on by a
 * Print.Abholbelege flag: header logo, header text, a QR code pointing to the shop's ticket page,
 * a data table, the mixture recipe, footer text and footer logo. Besides the arguments, it reads
 * the cart's own Record, Bezahlung and Referenz.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Web;
using System.Windows.Forms;
using BRANELOR.Kasse.Properties;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using QRCoder;
using static BRANELOR.Kasse.Forms.NewMainForm.betonGebühren;
using t = System.Windows.Forms.TabPage;
using MySqlConnector;
using Valnezo.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// The NewMainForm class is used after the BRANELOR.Kasse login has passed. It holds almost any
    /// logic to administrate the register with regular functions like giving articles for cash,
    /// printing a delivery note and so on.
    /// Every NewMainForm object holds an Adminform to administrate articles and more admin
    /// functionality.
    /// </summary>
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Generate the HTML for the tab ticket
            /// </summary>
            /// <param name="item">The Cartitem</param>
            /// <param name="Lieferscheinnummer">The unformated number for the delivery note</param>
            /// <returns>The generated path of the temporary file</returns>
            internal string GenerateAbholscheinBonHtml(CartItem item, string Lieferscheinnummer)
            {
                // The folder is created up front because the final File.WriteAllText at the end
                // writes into it and does not create missing directories.
                var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix");
                if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);

                // In net-price mode the gross total is rebuilt further down from net plus tax
                // instead of summing gross prices.
                var netPrice = Core.documentNetPrices || Core.eRechnungActive;

                var brutto = 0m;
                var netto = 0m;
                // These dictionaries are keyed by tax rate and passed by ref to ApplyTax;
                // afterwards only the keys of nettoTax and the values of nettoTaxes are read here.
                var nettoTax = new Dictionary<decimal, char>();
                var bttoTax = new Dictionary<decimal, decimal>();
                var nettoTaxes = new Dictionary<decimal, decimal>();
                var bttoTaxes = new Dictionary<decimal, decimal>();
                var DiscountableBase = new Dictionary<decimal, decimal>();

                // Tiered unit price for the ordered quantity, before any surcharge.
                var preis = item.Artikel.Staffelpreis(item.Menge);

                // The retarder surcharge applies only when the article names a concrete type
                // (non-null, non-empty Guid) and the retarder option is chosen. With
                // priceTypeAdditiv "kg" it is the retarder weight times priceAdditiv, e.g. 2 ×
                // 1.50 = 3.00 per unit; otherwise priceAdditiv is added as a flat amount.
                if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                    preis += Terminal.priceTypeAdditiv == "kg"
                        ? Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Terminal.priceAdditiv
                        : Terminal.priceAdditiv;

                var menge = item.Menge;
                var steuer = item.Artikel.Tax;
                var br = (decimal)preis;
                // Net is derived from gross by dividing out the tax rate and rounding to cents,
                // e.g. 119 at 19 % gives 119 / 1.19 = 100.00.
                var nt = Math.Round(preis / (1M + (steuer / 100M)), 2);
                var brt = br * menge;
                // The line net is computed from the unrounded line gross and rounded once, rather
                // than multiplying the rounded unit net. For example, 2.5 units at 119 gives
                // 297.50 / 1.19 = 250.00.
                var ntt = Math.Round((preis * menge) / (1M + (steuer / 100M)), 2);
                if (item.Artikel.Discountable)
                {
                    if (!DiscountableBase.ContainsKey(steuer)) DiscountableBase[steuer] = 0M;
                    DiscountableBase[steuer] += brt;
                }

                brutto += brt;
                netto += ntt;

                ApplyTax(brt, ntt, steuer, ref nettoTax, ref bttoTax, ref nettoTaxes, ref bttoTaxes);

                var staffelPreis = item.Artikel.StaffelpreisValue(item.Menge);

                // Each additive's Price is added to the gross total, and its net is derived with
                // the article's tax rate, so additives are always taxed like the article they
                // belong to.
                foreach (var a in item.Additive)
                {
                    var gewicht = a.BasePriceFactor;
                    var steuer_artikel = item.Artikel.Tax;
                    var ben = a.BasePriceValue;
                    var net = Math.Round(a.BasePriceValue / (1M + (steuer / 100M)), 2);

                    var pGu = a.Price;
                    var pGn = Math.Round(a.Price / (1M + (steuer / 100M)), 2);
                    brutto += pGu;
                    netto += pGn;
                    ApplyTax(pGu, pGn, steuer_artikel, ref nettoTax, ref bttoTax, ref nettoTaxes, ref bttoTaxes);
                }

                // Sums the tax amount of every rate seen. The indexer requires each key of
                // nettoTax to also exist in nettoTaxes, which ApplyTax has to keep in step.
                var totalTax = 0M;
                foreach (var taxKvp in nettoTax)
                {
                    ntt = nettoTaxes[taxKvp.Key];
                    totalTax += ntt;
                }

                // Gross becomes net plus the tax summed per rate, so the printed gross agrees with
                // the per-rate rounding used in net mode.
                if (netPrice)
                {
                    brutto = netto + totalTax;
                }

                // The document is built by string concatenation; configured and item texts are
                // HTML-encoded before insertion.
                string html = "";
                html += @"<!DOCTYPE html>
<html>
    <head>
        <meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
        <meta charset=""utf-8"">
        <style>
            body {
                font-family: 'Lucida Console', monospace; 
                font-size: 9px; 
                font-weight: bold;
            } 
            body {
                margin: 1.5%; 
                overflow-x: hidden;
            } 
            img {
                max-width: 90vw; 
                width: 96%; 
            }
            body > * {
                width: 100%;
            }
            h1 {
                font-size: 14pt;
            }
        </style>
    </head>
    <body>";
                
                // Logo holds base64 PNG data that is embedded as a data URI; it is printed only
                // when non-empty and the header-logo flag is set.
                if (Print.Common.Logo.Length > 0 && Print.Abholbelege.PrintKopflogo)
                {
                    html += @"
        <p align=""center"">
            <img src=""data:image/png;base64," + Print.Common.Logo + @""" />
        </p>";
                }

                // Placeholders are filled before encoding. Line breaks are turned into <br />
                // after encoding, so the tags are not escaped.
                if (Print.Abholbelege.PrintKopftext)
                {
                    html += @"
        <p align=""center"">
            " + HttpUtility.HtmlEncode(Print.Abholbelege.Kopftext.Replace("[company_name]", Terminal.companyName)
                .Replace("[devision_name]", Core.DevisionName)
                .Replace("[devision_address]", Core.DevisionAdress)
                .Replace("[devision_street]", Core.DevisionStreet)
                .Replace("[devision_streetnumber]", Core.DevisionNumber)
                .Replace("[devision_zipcode]", Core.DevisionZip)
                .Replace("[devision_city]", Core.DevisionCity)
                .Replace("[devision_ustid]", Core.DevisionUstid)).Replace("\n", "\n<br />") + @"
        </p>";
                }

                var targetUrl = "https://" + Core.shopDomain.Replace("http://", "").Replace("https://", "") + "/ticket/" +
                                Convert.ToBase64String(item.BetonProperties.Code);
                // The QR code uses error correction level Q and 5 pixels per module, and is
                // embedded as an image data URI below the headline.
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(targetUrl, QRCodeGenerator.ECCLevel.Q);
                QRCode qrCode = new QRCode(qrCodeData);
                Bitmap qrCodeImage = qrCode.GetGraphic(5);
                
                // Both lookups read .Value, so both ids must be set. When the plain type lookup
                // returns null, the extended type supplies the weight and the recipe.
                var typ1 = Beton.NachId(item.Artikel.Beton.Value);
                var typ2 = ExtendedBeton.NachId(item.Artikel.ExtendedBeton.Value);


                html += @"
        <h1 align=""center"">" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupHeadline) + @"</h1>
        <p align=""center""><img src=""" + Global.ImageToB64Uri(qrCodeImage) + @""" /></p>";
                
                if (Print.Abholbelege.PrintData)
                {
                    // Total weight is quantity times the type weight, with the extended weight
                    // divided by 10, e.g. 2 × 2400 = 4800.00 kg. Portion size and weight divide by
                    // Portionen, e.g. 3 m³ in 2 portions gives 1.50 m³. VariableMenge takes
                    // precedence over AtOnce for the portion type. The price row follows the
                    // delivery-note ShowPrices setting.
                    html += @"
        <table width=""100%"" style=""margin-Bottom: 0;"">
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupProduct) + @"</td>
                <td>" + HttpUtility.HtmlEncode(item.Artikel.Name) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalAmount) + @"</td>
                <td>" + string.Format("{0:N2} m³", item.Menge) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalWeight) + @"</td>
                <td>" + string.Format("{0:N2} kg", item.Menge * (typ1 == null ? typ2.Weight / 10 : typ1.Weight)) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortions) + @"</td>
                <td>" + string.Format("{0}", item.BetonProperties.Portionen) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionsize) + @"</td>
                <td>" + string.Format("{0:N2} m³", item.Menge / item.BetonProperties.Portionen) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionweight) + @"</td>
                <td>" + string.Format("{0:N2} kg", item.Menge * (typ1 == null ? (typ2.Weight / 10) : typ1.Weight) / item.BetonProperties.Portionen) + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionType) + @"</td>
                <td>" + HttpUtility.HtmlEncode(item.BetonProperties.VariableMenge ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupVariable : item.BetonProperties.AtOnce ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupAtOnce : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupSingle) + @"</td>
            </tr>" + (Print.Lieferscheine.ShowPrices ? @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupBrutto) + @"</td>
                <td>" + string.Format("{0:C2}", brutto) + @"</td>
            </tr>" : "") + @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDate) + @"</td>
                <td>" + Record.CreateDate.ToString() + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCode) + @"</td>
                <td>" + item.BetonProperties.CodeNumber.ToString() + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDeliveryListNumber) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Record.NumberFormatted) + @"</td>
            </tr>";
                    
                    // The invoice number row is added only when the payment type is not Invoice,
                    // and it reads Record.Invoice.Value to look up the invoice.
                    if (Bezahlung != PaymentType.Invoice)
                        html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupInvoiceNumber) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Rechnung.NachId(Record.Invoice.Value).NumberFormatted) + @"</td>
            </tr>";

                    html += @"
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTerminal) + @"</td>
                <td>" + Terminal.standortnummer.ToString() + @"</td>
            </tr>
            <tr>
                <td>" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCashier) + @"</td>
                <td>" + HttpUtility.HtmlEncode(Global.CurrentUser.Name) + @"</td>
            </tr>";

                    // A blank or whitespace-only reference adds no row.
                    if (!string.IsNullOrWhiteSpace(Referenz))
                    {
                        html += @"
            <tr>
                <td colspan=""2"">" + HttpUtility.HtmlEncode(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupReference, Referenz)) + @"</td>
            </tr>";
                    }
                }

                // Recipe rows are appended to the same table, before the closing tag written after
                // this block.
                if (Print.Abholbelege.PrintMixture)
                {
                    html += @"
            <tr>
                <td colspan=""2"" align=""center"">" + HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupContents) + @"</td>
            </tr>";

                    // For the extended type, the component ids of the chosen additives are passed
                    // together with the water setting, and amounts are printed unchanged per
                    // volume unit.
                    if (typ1 == null)
                    {
                        var emscs = new List<Guid>();
                        foreach (Additiv x1 in item.Additive) emscs.Add(x1.Component.Id.Value);
                        foreach (Valnezo.LocalDatabase.Tables.ExtendedBeton.Component component in typ2.GetReciept(item.BetonProperties.Water, emscs))
                            html += @"
            <tr>
                <td align=""left"">" + component.Label + @"</td>
                <td align=""right"">" + string.Format("{0:N1} {1}/{2}", component.Amount, component.Unit, Core.volumeUnit) + @"</td>
            </tr>";
                    }
                    else
                        foreach (Valnezo.LocalDatabase.Tables.Beton.Component component in typ1.GetReciept(item.BetonProperties.Water, item.BetonProperties.Verzoegerer, true))
                            html += @"
            <tr>
                <td align=""left"">" + component.Label + @"</td>
                <td align=""right"">" + string.Format("{0:N1} {1}/{2}", component.Amount / 10M, component.Unit, Core.volumeUnit) + @"</td>
            </tr>";
                }

                html += @"
        </table>";

                // The footer uses the same placeholders as the header, but line breaks are
                // replaced outright by <br /> and the result is trimmed.
                if (Print.Abholbelege.PrintFusstext)
                {
                    html += @"
        <p align=""center"">" + HttpUtility.HtmlEncode(Print.Abholbelege.Fusstext.Replace("[company_name]", Terminal.companyName)
                        .Replace("[devision_name]", Core.DevisionName)
                        .Replace("[devision_address]", Core.DevisionAdress)
                        .Replace("[devision_street]", Core.DevisionStreet)
                        .Replace("[devision_streetnumber]", Core.DevisionNumber)
                        .Replace("[devision_zipcode]", Core.DevisionZip)
                        .Replace("[devision_city]", Core.DevisionCity)
                        .Replace("[devision_ustid]", Core.DevisionUstid)).Replace("\n", "<br />").Trim() + @"</p>";
                }

                // The footer logo comes from the embedded resource image, not from the configured
                // base64 logo.
                if (Print.Abholbelege.PrintFusslogo)
                {
                    html += @"
        <p align=""center"" style=""padding-top: 25%;"" style=""margin-Bottom: 0;"">
            <img src=""" + Global.ImageToB64Uri(Resources.quasi_mix) + @""" />
        </p>";
                }

                html += @"
    </body>
</html>";
                
                // The file name is built from the delivery note number, so writing a receipt for
                // the same number overwrites the earlier file.
                path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "Abholbeleg Bon " + Lieferscheinnummer + ".htm");
                System.IO.File.WriteAllText(path, html);
                return path;
            }
        }
    }
}
