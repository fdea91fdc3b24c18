/*
 * Builds an A4 pickup slip for one cart item as a standalone HTML page, writes it to a file under
 * the temp folder and returns that file's path. The page is assembled by concatenating onto one
 * string in a fixed order: styles, a positioned info table built from the configured header text
 * and record data, an optional logo, the customer address, a QR code for the item's ticket,
 * optional mixture and concrete data, an optional data table and an optional footer. Flags under
 * Configuration.Print.Abholbelege decide which blocks appear. The record, customer, payment type
 * and reference come from the enclosing cart and its Parent form.
 */
using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Besides the item, this reads the cart's Record, Referenz, Bezahlung and
            /// Parent.CurrentCustomer. Lieferscheinnummer is used only in the output file name; the
            /// page itself shows Record.NumberFormatted as the delivery number.
            /// </summary>
            internal string GenerateAbholscheinA4Html(CartItem item, string Lieferscheinnummer)
            {
                // The subfolder is created up front so that the File.WriteAllText call at the end
                // has an existing directory to write into.
                string tmp = Path.Combine(Path.GetTempPath(), "Quasimix");
                if (!Directory.Exists(tmp))
                    Directory.CreateDirectory(tmp);

                // With no current customer this is null. Otherwise the customer's Parent id is
                // looked up first, and the current customer is used when that lookup yields null.
                // The address block and customer number therefore come from the parent record when
                // one exists, while the pickup-customer name row reads CurrentCustomer directly.
                Kunde customer = (Parent.CurrentCustomer == null) ? null : Kunde.NachId(Parent.CurrentCustomer.Parent) ?? Parent.CurrentCustomer;

                // The configured header text gets the same placeholder substitution as the footer
                // and is then split into one entry per line. Each entry becomes one row of the
                // right-hand info table.
                var lines = Configuration.Print.Abholbelege.Kopftext
                    .Replace("[company_name]", Configuration.Terminal.companyName)
                    .Replace("[devision_name]", Configuration.Core.DevisionName)
                    .Replace("[devision_address]", Configuration.Core.DevisionAdress)
                    .Replace("[devision_street]", Configuration.Core.DevisionStreet)
                    .Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber)
                    .Replace("[devision_zipcode]", Configuration.Core.DevisionZip)
                    .Replace("[devision_city]", Configuration.Core.DevisionCity)
                    .Replace("[devision_ustid]", Configuration.Core.DevisionUstid)
                    .Split(new char[] { '\n' });

                // Only the first header line is rendered in bold. This flag is cleared after that
                // line has been handled.
                bool first = true;

                // Row fragments for the info table. startStrong opens a row whose first cell holds
                // a label. start opens a row with one cell spanning both columns. mid closes the
                // label cell with a colon and opens the value cell. end closes the cell and the
                // row.
                string startStrong = @"
                <tr>
                    <td>";

                string start = @"
                <tr>
                    <td colspan=""2"">";

                string mid = @":</td>
                    <td>";

                string end = @"</td>
                </tr>";

                string header = "";

                // The large top body margin pushes flowing content down below the area used by the
                // absolutely positioned logo, address and info blocks. Those blocks are placed by
                // fixed centimetre offsets from the page edges.
                header += @"<!DOCTYPE html>
<html>
    <head>
        <meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
        <meta charset=""utf-8"">
        <style>
            td,th {
                padding-left: 1em; 
                padding-right: 1em;
            } 
            td:last-child, 
            th:last-child {
                padding-right: 0; 
            } 
            td:first-child, th:first-child {
                padding-left: 0; 
            }
            * {
                font-family: Roboto, sans-serif; 
                font-size: 12px; 
                font-weight: normal;
            } 
            body {
                margin: 9cm 0.5cm 1cm 2cm; 
                overflow-x: hidden;
            } 
            td img {
                max-width: 100%; 
                width: 96%; 
            }
            #rightaddress {
                display: block; 
                position: absolute; 
                right: 2cm; 
                top: 1.5cm; 
                max-width: 7.5cm;
            }
            #rightaddress td:last-child {
                text-align: right;
            }
            #rightaddress td:first-child {
                padding-right: 1em; 
                text-align: left;
            }
            #rightaddress strong {
                font-size: 1.5em; 
                font-weight: bold;
            }
            #logo {
                position: absolute; 
                left: 2cm; 
                top: 1cm; 
                max-height: 4cm; 
                max-width: 8cm;
            }
            #logo img {
                max-height: 4cm; 
                max-width: 8cm
            }
            #address {
                position: absolute; 
                left: 2cm; 
                top: 5.5cm; 
                max-height: 4cm; 
                max-width: 8cm;
            }
            h1 {
                font-size: 3em;
            }
        </style>
    </head>
    <body>";

                // This table collects the header lines, date, delivery number, customer rows and
                // reference. It is closed in the literal that adds the reference row.
                header += @"
        <table id=""rightaddress"">
            <tbody>";

                // When PrintKopftext is off, the split lines go unused, but the table still
                // receives the date, number and reference rows.
                if (Configuration.Print.Abholbelege.PrintKopftext)
                {
                    foreach (string line in lines)
                    {
                        if (first)
                        {
                            if (line.Contains(":"))
                            {
                                // Only the first colon separates label from value; later colons
                                // are put back between the remaining pieces. For example, "Open:
                                // 8:00" splits into "Open", " 8" and "00", giving the label "Open"
                                // and the value " 8:00", with mid supplying the label's colon.
                                string[] pieces = line.Split(new char[] { ':' });
                                // For the first line, both the label and the value are wrapped in
                                // strong tags.
                                header += startStrong + "<strong>" + System.Web.HttpUtility.HtmlEncode(pieces[0]) + "</strong>" + mid + "<strong>";
                                for (int i = 1; i < pieces.Length; i++)
                                {
                                    if (i > 1)
                                        header += ":";
                                    header += System.Web.HttpUtility.HtmlEncode(pieces[i]);
                                }
                                header += "</strong>" + end;
                            }
                            else
                            {
                                // A first line without a colon fills one bold cell spanning both
                                // columns.
                                header += start + "<strong>" + System.Web.HttpUtility.HtmlEncode(line) + "</strong>" + end;
                            }
                            first = false;
                        }
                        else
                        {
                            // Later lines use the same colon split as the first line, but without
                            // bold.
                            if (line.Contains(":"))
                            {
                                string[] pieces = line.Split(new char[] { ':' });
                                header += startStrong + System.Web.HttpUtility.HtmlEncode(pieces[0]) + mid;
                                for (int i = 1; i < pieces.Length; i++)
                                {
                                    if (i > 1)
                                        header += ":";
                                    header += System.Web.HttpUtility.HtmlEncode(pieces[i]);
                                }
                                header += end;
                            }
                            else
                            {
                                // A later line without a colon fills one cell spanning both
                                // columns.
                                header += start + line + end;
                            }
                        }
                    }
                }
                // The date is formatted with CreateDate.ToString(), so its layout follows the
                // current culture.
                header += @"
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Datum) + @"</td>
                    <td>" + Record.CreateDate.ToString() + @"</td>
                </tr>
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo) + @"</td>
                    <td>" + System.Web.HttpUtility.HtmlEncode(Record.NumberFormatted) + @"</td>
                </tr>";
                // These rows appear only for a current customer. The number comes from the
                // resolved customer (possibly the parent record), while the name is built from
                // CurrentCustomer's title, first name and last name.
                if (Parent.CurrentCustomer != null)
                {
                    header += @"
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerNumber) + @"</td>
                    <td>" + System.Web.HttpUtility.HtmlEncode(customer.NumberFormatted) + @"</td>
                </tr>
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PickupCustomer) + @"</td>
                    <td>" + System.Web.HttpUtility.HtmlEncode(Parent.CurrentCustomer.Title + " " + Parent.CurrentCustomer.FirstName + " " + Parent.CurrentCustomer.LastName) + @"</td>
                </tr>";
                }

                // An empty row acts as a spacer before the reference. Here the reference row is
                // written even when Referenz is blank, unlike the data table further down.
                header += @"
                <tr>
                    <td></td>
                    <td></td>
                </tr>
                <tr>
                    <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Reference) + @"</td>
                    <td>" + System.Web.HttpUtility.HtmlEncode(Referenz) + @"</td>
                </tr>
            </tbody>
        </table>";

                // The configured logo is a Base64 string placed directly into a PNG data URI, so
                // the page needs no separate image file. It is shown only when the string is
                // non-empty and PrintKopflogo is set.
                if (Configuration.Print.Common.Logo.Length > 0 && Configuration.Print.Abholbelege.PrintKopflogo)
                {
                    header += @"
        <div id=""logo""><img src=""data:image/png;base64," + Configuration.Print.Common.Logo + @""" /></div>";
                }

                // The address block is absolutely positioned at the left, below the logo area.
                header += @"
        <div id=""address"">";
                if (Parent.CurrentCustomer != null)
                {
                    // Because && binds tighter than ||, this reads as (no company name and
                    // printName == 0) or printName == 1. So printName 1 always prints the personal
                    // name, printName 0 prints it only when there is no company name, and other
                    // values never print it.
                    if (string.IsNullOrWhiteSpace(customer.CompanyName) && Configuration.Print.printName == 0 || Configuration.Print.printName == 1)
                        header += @"
            " + System.Web.HttpUtility.HtmlEncode(customer.Title + " " + customer.FirstName + " " + customer.LastName) + "<br />";
                    if (!string.IsNullOrWhiteSpace(customer.CompanyName))
                        header += @"
            " + System.Web.HttpUtility.HtmlEncode(customer.CompanyName) + "<br />";


                    // Each address line is written only when it is not blank. The zip code and
                    // city line is written only when City is not blank and ends without a line
                    // break.
                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line1))
                        header += @"
            " + System.Web.HttpUtility.HtmlEncode(customer.Adress.Line1) + "<br />";
                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line2))
                        header += @"
            " + System.Web.HttpUtility.HtmlEncode(customer.Adress.Line2) + "<br />";
                    if (!string.IsNullOrWhiteSpace(customer.City))
                        header += @"
            " + System.Web.HttpUtility.HtmlEncode(customer.ZipCode + " " + customer.City);
                }
                else
                {
                    // Without a current customer, the address block holds just the localized guest
                    // text.
                    header += @"
            " + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest);
                }
                header += @"
        </div>";

                string url = "https://" + Configuration.Core.shopDomain.Replace("http://", "").Replace("https://", "") + "/ticket/" + Convert.ToBase64String(item.BetonProperties.Code);
                var qrGenerator = new QRCoder.QRCodeGenerator();
                // Error-correction level Q lets the QR code be read even with part of the symbol
                // damaged.
                var qrCodeData = qrGenerator.CreateQrCode(url, QRCoder.QRCodeGenerator.ECCLevel.Q);
                var qrCode = new QRCoder.QRCode(qrCodeData);
                // The argument sets the pixel size of each QR module, so the bitmap is large. It
                // is scaled down in the page by the width of 30vw set on the img tag.
                Bitmap qrCodeImage = qrCode.GetGraphic(20);

                // Both recipe types are looked up. Further down, a null beton switches the mixture
                // list and weights over to extendedConcrete.
                Beton beton = Beton.NachId(item.Artikel.Beton.Value);

                ExtendedBeton extendedConcrete = ExtendedBeton.NachId(item.Artikel.ExtendedBeton.Value);

                // The base amount is the tiered price for the item quantity. The retarder
                // surcharge is added only when the article refers to a non-empty Beton id and the
                // item has Verzoegerer set. With price type "kg" the surcharge is the retarder
                // weight times priceAdditiv, for example 2 × 1.5 = 3.0; otherwise priceAdditiv is
                // added as a flat amount.
                decimal amount = item.Artikel.Staffelpreis(item.Menge);
                if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                {
                    amount += Configuration.Terminal.priceTypeAdditiv == "kg" ? (Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Configuration.Terminal.priceAdditiv) : Configuration.Terminal.priceAdditiv;
                }

                // The heading text is fixed, not taken from the localized strings. The following
                // table row always starts with the QR cell; the mixture and concrete-data cells
                // are appended to it only when their flags allow.
                header += @"
        <h1>
            Abholbeleg
        </h1>
        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" width=""100%"">
            <tbody>
                <tr>
                    <td align=""center"">
                        <img src=""" + Global.ImageToB64Uri(qrCodeImage) + @""" style=""width: 30vw;"" />
                    </td>";

                if (Configuration.Print.Abholbelege.PrintMixture)
                {
                    header += @"
                    <td align=""left"">
                        <strong>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupContents) + @"</strong><br />";
                    // For an extended recipe, the item's additive component ids and water value
                    // are passed to GetReciept, and each component amount is printed as returned,
                    // with one decimal, per configured volume unit.
                    if (beton == null)
                    {
                        List<Guid> _additives = new List<Guid>();
                        foreach (betonGebühren.Additiv additiv in item.Additive)
                        {
                            _additives.Add(additiv.Component.Id.Value);
                        }
                        foreach (ExtendedBeton.Component component in extendedConcrete.GetReciept(item.BetonProperties.Water, _additives))
                            header += string.Format("{0} {1:N1} {2}/{3}<br />", component.Label, component.Amount, component.Unit, Configuration.Core.volumeUnit);
                    }
                    else
                    {
                        // For a standard recipe, the retarder flag is passed along and each
                        // component amount is divided by 10 before printing, so an amount of 1234
                        // appears as 123.4.
                        foreach (Beton.Component component in beton.GetReciept(item.BetonProperties.Water, item.BetonProperties.Verzoegerer, true))
                            header += string.Format("{0} {1:N1} {2}/{3}<br />", component.Label, component.Amount / 10m, component.Unit, Configuration.Core.volumeUnit);
                    }
                    header += @"
                    </td>";
                }

                // The concrete classification table needs a standard recipe. For extended recipes
                // it is left out even when PrintConcreteData is set.
                if (Configuration.Print.Abholbelege.PrintConcreteData && beton != null)
                {
                    header += @"
                    <td align=""left"">
                        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" width=""100%"">
                            <tbody>
                                <tr><td>Artikelnummer:</td><td>" + item.Artikel.PLU + @"</td></tr>
                                <tr><td>Druckfestigkeitsklasse:</td><td>" + beton.CompressiveStrengthClass + @"</td></tr>
                                <tr><td>Menge:</td><td>" + item.Menge.ToString("N3") + @"m³</td></tr>
                                <tr><td>Expositionsklasse:</td><td>" + beton.ExposureClass + @"</td></tr>
                                <tr><td>Konsistenzklasse:</td><td>" + beton.ConsistencyClass + @"</td></tr>
                                <tr><td>Art der Verwendung:</td><td>" + beton.TypeOfUse + @"</td></tr>
                                <tr><td>Klasse des Chloridgehaltes:</td><td>" + beton.ChlorideClass + @"</td></tr>
                                <tr><td>Festigkeitsentwicklung:</td><td>" + beton.StrengthDevelopment + @"</td></tr>
                                <tr><td>Feuchtigkeitsklasse:</td><td>" + beton.HumidityClass + @"</td></tr>
                                <tr><td>Zementart:</td><td>" + beton.CementType + @"</td></tr>
                                <tr><td>Größtkorn:</td><td>" + beton.LargestGrain + @"</td></tr>
                                <tr><td>Wasserzementwert:</td><td>" + beton.WaterCementValue + @"</td></tr>
                            </tbody>
                        </table>
                    </td>";
                }

                // This closes the row opened with the QR cell and its table, whichever optional
                // cells were added.
                header += @"
                </tr>
            </tbody>
        </table>";

                // Weights use beton.Weight for a standard recipe and extendedConcrete.Weight / 10
                // otherwise, multiplied by Menge. For example, 1.5 m³ at 2400 gives 3600 kg.
                // Per-portion values divide the quantity and the total weight by Portionen. The
                // portion type checks VariableMenge first, then AtOnce, and falls back to single.
                // The gross price row appears when the delivery-note setting ShowPrices is on or
                // the payment type is not Invoice.
                if (Configuration.Print.Abholbelege.PrintData)
                {
                    // In this narrow table every space becomes &nbsp;, which keeps each label and
                    // value on one line. The replacement runs after HtmlEncode so the entity
                    // itself is not encoded.
                    header += @"
        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" style=""margin: 0 auto; width: 30vw;"">
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupProduct).Replace(" ", "&nbsp;") + @"</td>
                <td>" + System.Web.HttpUtility.HtmlEncode(item.Artikel.Name).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalAmount).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0:N2} m³", item.Menge).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalWeight).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0:N2} kg", item.Menge * (beton == null ? extendedConcrete.Weight / 10 : beton.Weight)).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortions).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0}", item.BetonProperties.Portionen).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionsize).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0:N2} m³", item.Menge / item.BetonProperties.Portionen).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionweight).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0:N2} kg", item.Menge * (beton == null ? extendedConcrete.Weight / 10 : beton.Weight) / item.BetonProperties.Portionen).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionType).Replace(" ", "&nbsp;") + @"</td>
                <td>" + System.Web.HttpUtility.HtmlEncode(item.BetonProperties.VariableMenge ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupVariable : (item.BetonProperties.AtOnce ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupAtOnce : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupSingle)).Replace(" ", "&nbsp;") + @"</td>
            </tr>" + ((Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice) ? @"
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupBrutto).Replace(" ", "&nbsp;") + @"</td>
                <td>" + string.Format("{0:C2}", amount).Replace(" ", "&nbsp;") + @"</td>
            </tr>" : "") + @"
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDate).Replace(" ", "&nbsp;") + @"</td>
                <td>" + Record.CreateDate.ToString().Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCode).Replace(" ", "&nbsp;") + @"</td>
                <td>" + item.BetonProperties.CodeNumber.ToString().Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDeliveryListNumber).Replace(" ", "&nbsp;") + @"</td>
                <td>" + System.Web.HttpUtility.HtmlEncode(Record.NumberFormatted).Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTerminal).Replace(" ", "&nbsp;") + @"</td>
                <td>" + Configuration.Terminal.standortnummer.ToString().Replace(" ", "&nbsp;") + @"</td>
            </tr>
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCashier).Replace(" ", "&nbsp;") + @"</td>
                <td>" + System.Web.HttpUtility.HtmlEncode(Global.CurrentUser.Name).Replace(" ", "&nbsp;") + @"</td>
            </tr>";

                    // In this table the reference row is added only when Referenz has visible
                    // text.
                    if (!string.IsNullOrWhiteSpace(Referenz))
                    {
                        header += @"
            <tr>
                <td>" + System.Web.HttpUtility.HtmlEncode(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupReference).Replace(" ", "&nbsp;") + @"</td>
                <td>" + System.Web.HttpUtility.HtmlEncode(Referenz).Replace(" ", "&nbsp;") + @"</td>
            </tr>";
                    }
                    header += @"
        </table>";
                }


                // Placeholders are replaced first, then the text is HTML-encoded, and only then
                // are newlines turned into <br /> tags. This order keeps the tags as markup
                // instead of encoding them. The fixed position with bottom 0 places the footer at
                // the bottom of the page.
                if (Configuration.Print.Abholbelege.PrintFusstext)
                    header += @"
        <table cellpadding=""0"" cellborder=""0"" cellspacing=""0"" width=""100%"" style=""position: fixed; bottom: 0; left: 0; right: 0; border-top: 1px solid #000;"">
            <tbody>
                <tr>
                    <td colspan=""3"" align=""center"" valign=""top"">" + System.Web.HttpUtility.HtmlEncode(Configuration.Print.Abholbelege.Fusstext.Replace("[company_name]", Configuration.Terminal.companyName).Replace("[devision_name]", Configuration.Core.DevisionName).Replace("[devision_address]", Configuration.Core.DevisionAdress).Replace("[devision_street]", Configuration.Core.DevisionStreet).Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber).Replace("[devision_zipcode]", Configuration.Core.DevisionZip).Replace("[devision_city]", Configuration.Core.DevisionCity).Replace("[devision_ustid]", Configuration.Core.DevisionUstid)).Replace("\n", "<br />") + @"</td>
                </tr>
            </tbody>
        </table>
    </body>
</html>";

                // The tmp variable is reused for the file path. A slip with the same delivery
                // number overwrites the earlier file, since WriteAllText replaces existing
                // content.
                tmp = Path.Combine(Path.GetTempPath(), "Quasimix", "Abholbeleg " + Lieferscheinnummer + ".htm");

                // WriteAllText writes UTF-8, which matches the charset declared in the page head.
                File.WriteAllText(tmp, header);

                return tmp;
            }
        }
    }
}
