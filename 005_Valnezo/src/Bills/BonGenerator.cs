/*
 * Builds a printable HTML receipt for a purchase and returns it as a string. The purchase is
 * either the one in progress in Global.CurrentKaufProzess or a stored AltBestellung printed again
 * as a copy. Generate takes each field from one of these two sources and passes them to
 * GenerateGeneric. GenerateGeneric joins the markup in order: logo and header text, a QR code with
 * the shop's ticket link, the price lines, the document numbers, terminal and operator, the
 * customer block, a signature line, the composition table, and the footer. Layout and text come
 * from static configuration in Print, Core and Terminal.
 */
using QRCoder;
using System;
using System.Windows.Forms;
using Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Properties;
using System.Net.Http;
using System.Drawing;

namespace Valnezo.Bills
{
    public static class BonGenerator
    {
        /// <summary>
        /// Returns one complete HTML document as a string. If customer is non-null, parentCustomer
        /// must also be non-null, because its fields are read without a check.
        /// </summary>
        public static string GenerateGeneric(byte[] code, Kunde customer, Kunde parentCustomer, AltProdukt produkt, decimal menge, decimal portion, int portions, string number, DateTime date, bool rechnungsKauf, string reference, Image signature, string productName, bool showPrices, string rechnungsNummer, ulong id)
        {
            string result = "";
            result += "<!DOCTYPE html>\r\n<html>\r\n" +
                "    <head>\r\n" +
                "        <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n" +
                "        <meta charset=\"utf-8\">\r\n" +
                "<style>* {font-family: Roboto, sans-serif; font-size: 10pt; font-weight: bold;} body {margin: 1.5%; overflow-x: hidden;} img {max-width: 100%; width: 96%; }</style>" +
                "</head><body>";

            // Print.logo is already base64 text. It is embedded as a PNG data URI only when it is
            // non-empty.
            if (Print.logo.Length > 0)
            {
                result += $"<p align=\"center\"><img src=\"data:image/png;base64,{Print.logo}\" /></p>";
            }

            // Each newline is kept and gets a `<br />` after it, so the header text keeps its line
            // breaks in HTML.
            result += $"<p align=\"center\">{Print.kopftext.Replace("\n", "\n<br />")}</p>";
            // The QR payload is the standard base64 of the raw code appended to the ticket URL.
            // For example, bytes {1,2,3} give ".../ticket/AQID". Base64 characters such as '+',
            // '/' and '=' go into the path unescaped.
            string code64 = $"https://{Core.shopDomain}/ticket/" + Convert.ToBase64String(code);
            QRCodeGenerator QRCodeGenerator = new QRCodeGenerator();
            // Error correction level Q lets a scanner recover the code with roughly a quarter of
            // it damaged, which matters on thermal paper.
            QRCodeData QrCodeData = QRCodeGenerator.CreateQrCode(code64, QRCodeGenerator.ECCLevel.Q);

            QRCode image = new QRCode(QrCodeData);
            // GetGraphic(20) draws each QR module as 20 pixels. The resulting bitmap is inlined as
            // a data URI, so the HTML needs no external files.
            result += $"<p align=\"center\"><img src=\"{Global.ImageToB64Uri(image.GetGraphic(20))}\" /></p>";


            result += "<table width=\"100%\" style=\"margin-Bottom: 0;\">";
            // Gross unit price is Price × (1 + Steuersatz/100). The next line multiplies this by
            // the quantity.
            result += $"<tr><td align=\"left\">{productName}</td><td align=\"right\">{(produkt.Price * (1 + KaufProzess.Steuersatz / 100)).ToString("C2")}</td></tr>";
            result += $"<tr><td align=\"left\">&nbsp;{menge.ToString()}{Core.volumeUnit} x</td><td align=\"right\">{(produkt.Price * menge * (1 + KaufProzess.Steuersatz / 100)).ToString("C2")}</td></tr>";
            // Shows the weight per portion as portion × product weight. For example, portion 0.5
            // and Weight 2400 print "1200" followed by the weight unit, then "/ 0.5" and the
            // volume unit.
            result += $"<tr><td align=\"left\">&nbsp; {portions.ToString()} Portion(en) à </td><td align=\"right\">{(portion * (decimal)produkt.Weight).ToString()}{Core.weightUnit} / {portion.ToString()} {Core.volumeUnit}</td></tr>";
            result += $"<tr><td align=\"left\">&nbsp;</td><td align=\"right\">&nbsp;</td></tr>";
            // A credit purchase hides all amounts, whatever showPrices is.
            if (rechnungsKauf)
            {
                result += $"<tr><td align=\"left\">Summe Brutto</td><td align=\"right\">Kauf auf Sammelrechnung</td></tr>";
            }
            else if (showPrices)
            {
                // Net is computed here from the product price, but tax and gross are read from the
                // live purchase process. Generate only sets showPrices for a live purchase, so
                // these values belong to the same sale.
                result += $"<tr><td align=\"left\">Summe Netto</td><td align=\"right\">{(produkt.Price * menge).ToString("C2")}</td></tr>";
                result += $"<tr><td align=\"left\">enthaltene MwSt. {KaufProzess.Steuersatz.ToString()} %</td><td align=\"right\">{Global.CurrentKaufProzess.Steuer.ToString("C2")}</td></tr>";
                result += $"<tr><td align=\"left\">Summe Brutto</td><td align=\"right\">{Global.CurrentKaufProzess.Gesamtpreis.ToString("C2")}</td></tr>";
            }
            result += $"<tr><td align=\"left\">&nbsp;</td><td align=\"right\">&nbsp;</td></tr>";
            result += "</table>";

            result += "<table width=\"100%\" style=\"margin-top: 0; margin-Bottom: 0;\">";
            // date.ToString() and the currency formats use the current culture.
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Datum:</td><td align=\"right\" style=\"white-space: nowrap;\"># {date.ToString()}</td></tr>";
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Beleg-Nr.:</td><td align=\"right\" style=\"white-space: nowrap;\"># {id.ToString()}</td></tr>";
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Lieferschein-Nr.:</td><td align=\"right\" style=\"white-space: nowrap;\"># {number}</td></tr>";
            // Generate passes "-" here when no bill exists.
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Rechnungs-Nr.:</td><td align=\"right\" style=\"white-space: nowrap;\"># {rechnungsNummer}</td></tr>";
            result += "</table>";

            result += "<table width=\"100%\" style=\"margin-top: 0;\">";
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Terminal:</td><td align=\"right\" style=\"white-space: nowrap;\">{Terminal.standortnummer.ToString()} </td></tr>";
            // The operator is the user logged in now, even when a stored order is reprinted.
            result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Bediener:</td><td align=\"right\" style=\"white-space: nowrap;\">{Global.CurrentUser.Name}</td></tr>";
            result += "</table>";

            result += "<table width=\"100%\" style=\"margin-top: 0;\">";
            if (customer != null)
            {
                result += $"<tr><td align=\"center\" style=\"white-space: nowrap;\" colspan=\"2\">Kunde:</td></tr>";

                // The person's name prints when printName is 1, or when printName is 0 and there
                // is no company name. Any other printName value suppresses the name. For example,
                // printName 0 with a company shows only the company line.
                if ((string.IsNullOrWhiteSpace(parentCustomer.CompanyName) && Print.printName == 0) || Print.printName == 1)
                {
                    result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\" colspan=\"2\">{parentCustomer.FirstName} {parentCustomer.LastName}</td></tr>";
                }

                if (!string.IsNullOrWhiteSpace(parentCustomer.CompanyName))
                {
                    result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\" colspan=\"2\">{parentCustomer.CompanyName}</td></tr>";
                }

                // The whole customer block shows the parent customer's data, not the ordering
                // customer's own.
                result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Kundennr.:</td><td align=\"right\" style=\"white-space: nowrap;\">{parentCustomer.NumberFormatted}</td></tr>";
            }

            if (!string.IsNullOrWhiteSpace(reference))
            {
                result += $"<tr><td align=\"left\" style=\"white-space: nowrap;\">Referenz: {reference}</td><td align=\"right\" style=\"white-space: nowrap;\"></td></tr>";
            }
            result += "</table>";

            result += "<table width=\"100%\" style=\"margin-top: 0;\">";
            // An empty bordered cell 3em high gives a line for a handwritten signature.
            result += "<tr><td width=\"25%\"></td><td width=\"50%\" style=\"border-bottom: 2px solid #000; height: 3em;\"></td><td width=\"25%\"></td></tr>";
            result += "<tr><td width=\"25%\"></td><td width=\"50%\" align=\"center\">Unterschrift</td><td width=\"25%\"></td></tr>";
            result += "</table><p></p>";


            result += "<table width=\"100%\">";
            result += $"<tr><td colspan=\"2\" align=\"center\">Zusammensetzung:</td></tr>";

            // Component amounts are stored in tenths. For example, a stored 125 prints as "12.5"
            // with one decimal place; the separator depends on the culture. A blank label falls
            // back to the component name.
            result += $"<tr><td align=\"left\">{(string.IsNullOrWhiteSpace(produkt.Component1Label) ? produkt.Component1Name : produkt.Component1Label)}</td><td align=\"right\">{((decimal)produkt.Component1 / 10).ToString("N1")}{Core.weightUnit}/{Core.volumeUnit}</td></tr>";
            result += $"<tr><td align=\"left\">{(string.IsNullOrWhiteSpace(produkt.Component2Label) ? produkt.Component2Name : produkt.Component2Label)}</td><td align=\"right\">{((decimal)produkt.Component2 / 10).ToString("N1")}{Core.weightUnit}/{Core.volumeUnit}</td></tr>";
            result += $"<tr><td align=\"left\">{(string.IsNullOrWhiteSpace(produkt.Component3Label) ? produkt.Component3Name : produkt.Component3Label)}</td><td align=\"right\">{((decimal)produkt.Component3 / 10).ToString("N1")}{Core.weightUnit}/{Core.volumeUnit}</td></tr>";
            result += $"<tr><td align=\"left\">{(string.IsNullOrWhiteSpace(produkt.Component4Label) ? produkt.Component4Name : produkt.Component4Label)}</td><td align=\"right\">{((decimal)produkt.Component4 / 10).ToString("N1")}{Core.weightUnit}/{Core.volumeUnit}</td></tr>";
            // The fifth component prints with a literal "l" instead of the configured weight unit.
            result += $"<tr><td align=\"left\">{(string.IsNullOrWhiteSpace(produkt.Component5Label) ? produkt.Component5Name : produkt.Component5Label)}</td><td align=\"right\">{((decimal)produkt.Component5 / 10).ToString("N1")}l/{Core.volumeUnit}</td></tr>";

            result += "</table>";

            // Trim runs after the break insertion, which strips the trailing newline and
            // surrounding whitespace.
            result += $"<p align=\"center\">{Print.fusstext.Replace("\n", "\n<br />").Trim()}</p>";

            // Appends the embedded quasi_mix resource image as a data URI at the bottom.
            result += $"<p align=\"center\" style=\"padding: 25%;\" style=\"margin-Bottom: 0;\"><img src=\"{Global.ImageToB64Uri(Resources.quasi_mix)}\" /></p>";

            result += "</body></html>";
            return result;
        }

        /// <summary>
        /// A null Bestellung selects the purchase in progress; otherwise the stored order is
        /// rendered as a copy.
        /// </summary>
        public static string Generate(AltBestellung Bestellung = null)
        {
            byte[] code = (Bestellung == null) ? Global.CurrentKaufProzess.Code : Bestellung.Code;

            // With no code there is nothing to encode in the QR, so an empty string is returned
            // instead of a receipt.
            if (code == null || code.Length == 0)
                return "";

            Kunde parentCustomer = null;
            Kunde customer = null;
            bool rechnungsKauf = false;
            AltProdukt produkt = (Bestellung == null) ? Global.CurrentKaufProzess.Produkt : Bestellung.Beton;
            decimal menge = (Bestellung == null) ? Global.CurrentKaufProzess.Menge : Bestellung.Menge;

            // A customer is resolved only for a stored order that has a Kunde, or for a live
            // purchase that is not a guest purchase. In every other case customer stays null and
            // rechnungsKauf stays false, so no customer block prints.
            if (Bestellung != null && Bestellung.Kunde != null || Bestellung == null && !Global.CurrentKaufProzess.IsGuest)
            {
                customer = (Bestellung == null) ? Global.CurrentKaufProzess.Customer : Bestellung.Kunde;
                // Falling back to the customer itself guarantees GenerateGeneric gets a non-null
                // parentCustomer whenever customer is set.
                parentCustomer = customer.ÜbergeordneterKunde();
                if (parentCustomer == null)
                    parentCustomer = customer;
                // For a stored order, credit purchase is inferred from an attached Rechnung.
                rechnungsKauf = (Bestellung == null) ? Global.CurrentKaufProzess.BuyOnCredit : Bestellung.Rechnung != null;
            }

            DateTime date = (Bestellung == null) ? Global.CurrentKaufProzess.Date : Bestellung.CreateDate;
            string reference = (Bestellung == null) ? Global.CurrentKaufProzess.Referenz : Bestellung.Reference;
            string productName = (Bestellung == null) ? Global.CurrentKaufProzess.Produkt.Name : Bestellung.ProductString;
            // Only the live purchase has a signature image; copies pass null.
            Image signature = (Bestellung == null) ? Global.CurrentKaufProzess.Signature : null;
            // Prices show only for a live cash purchase. Copies and credit purchases never show
            // them.
            bool showPrices = Bestellung == null && !rechnungsKauf;
            string number = (Bestellung == null) ? Global.CurrentKaufProzess.Order.NumberFormatted : $"{Bestellung.NumberFormatted} (Kopie)";
            // For a copy, portions are recomputed as Menge / Portion. For example, 3 / 0.5 gives
            // 6. Math.Round on decimal rounds half to even, so 2.5 gives 2. A Portion of zero
            // throws DivideByZeroException.
            int portions = (Bestellung == null) ? Global.CurrentKaufProzess.AnzahlPortionen : (int)Math.Round(Bestellung.Menge / Bestellung.Portion);
            decimal portion = (Bestellung == null) ? Global.CurrentKaufProzess.Portion : Bestellung.Portion;
            AltRechnung rechnung = (Bestellung == null) ? Global.CurrentKaufProzess.Bill : Bestellung.Rechnung;
            // A missing bill prints as "-".
            string rechnungsNummer = (rechnung == null) ? "-" : rechnung.NumberFormatted;
            // For a copy, the receipt number comes from the stored OrderNumber.
            ulong id = (Bestellung == null) ? Global.CurrentKaufProzess.Number : Bestellung.OrderNumber;

            return GenerateGeneric(code, customer, parentCustomer, produkt, menge, portion, portions, number, date, rechnungsKauf, reference, signature, productName, showPrices, rechnungsNummer, id);
        }
    }
}
