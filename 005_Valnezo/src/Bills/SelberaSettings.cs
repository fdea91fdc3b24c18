/*
 * Builds the HTML fragments for a bill's seller block, number table and recipient block. The
 * seller block is a fixed string. The number table's columns depend on which numbers are given.
 * The recipient block sits under a fixed sender line. Each method only returns a string for the
 * caller to place in a page, and none of them keeps state. The recipient block also reads the
 * shared print setting that decides when a person's name is shown.
 */
using static Valnezo.Configuration;
using Valnezo.LocalDatabase.Tables;

namespace Valnezo.Bills;

public static class SelberaSettings
{
    public static readonly string SelberaAdressBlock = @"
<div id=""seller_adress"">
    <p>
        Inh. Erika Muster<br />
        Musterweg 1<br />
        12345 Musterstadt<br />
        <table cellpadding=""0"" cellspacing=""0"" class=""inline"">
            <tr><td>Tel.&nbsp;</td><td>0 12 34 - 56 78 90</td></tr>
            <tr><td>Fax&nbsp;</td><td>0 12 34 - 56 78 91</td></tr>
        </table><br />
        info@steinwerk-beispiel.example
    </p>
    <p>
        Beispielbank<br />
        <table cellpadding=""0"" cellspacing=""0"" class=""inline"">
            <tr><td>IBAN:&nbsp;</td><td>DE00 0000 0000 0000 0000 00&nbsp;</td><td>
            <tr><td>BIC:&nbsp;</td><td>XXXXDEXXXXX&nbsp;</td><td>
        </table>
    </p>
    <p>
        <table cellpadding=""0"" cellspacing=""0"" class=""inline"">
            <tr><td>St.-Nr.:&nbsp;</td><td>000/000/00000</td><td>
            <tr><td>UStID:&nbsp;</td><td>DE000000000</td><td>
        </table>
    </p>
</div>
";

    /// <summary>
    /// Returns a two-row table, headings then values, in the same column order. Invoice and
    /// delivery-list columns appear only for non-empty numbers, while customer and date columns
    /// always appear, even when their values are empty. Example: billNumber "" and orderNumber "42"
    /// give three columns: delivery list 42, customer, date.
    /// </summary>
    public static string SelberaNumberBlock(string billNumber, string orderNumber, string customerNumber, string date)
    {
        string part1 = "\n<div id=\"numbers\">\n    <table>\n        <tr>\n";
        if (!string.IsNullOrEmpty(billNumber))
            part1 += "\n            <td>" + _strings.SelberaSettings_SelberaNumberBlock_InvoiceNumber + "</td>\n";
        if (!string.IsNullOrEmpty(orderNumber))
            part1 += "\n            <td>" + _strings.SelberaSettings_SelberaNumberBlock_DeliveryListNumber + "</td>\n";
        part1 += "\n            <td>" + _strings.SelberaSettings_SelberaNumberBlock_CustomerNumber + "</td>\n            <td>" + _strings.SelberaSettings_SelberaNumberBlock_Date + "</td>\n        </tr>\n        <tr>\n";
        // Values are added under the same conditions as the headings above, so each value stays
        // under its heading.
        if (!string.IsNullOrEmpty(billNumber))
            part1 += "\n            <td>" + billNumber + "</td>\n";
        if (!string.IsNullOrEmpty(orderNumber))
            part1 += "\n            <td>" + orderNumber + "</td>\n";
        part1 += "\n            <td>" + customerNumber + "</td>\n            <td>" + date + "</td>\n        </tr>\n    </table>\n</div>\n";
        return part1;
    }

    /// <summary>
    /// A null customer yields four blank placeholder lines. Otherwise every line is read from
    /// parentCustomer, which must then be non-null and have a non-null Adress.
    /// </summary>
    public static string SelberaCustomerAdressBlock(Kunde customer, Kunde parentCustomer)
    {
        string customerBlock = "";

        if (customer != null)
        {
            // && binds before ||, so the name line is shown when the setting is Always, or when it
            // is OnlyIfNoCompanyName and the company name is blank.
            if (string.IsNullOrWhiteSpace(parentCustomer.CompanyName) && Print.printName == PrintSettings.Name.OnlyIfNoCompanyName || Print.printName == PrintSettings.Name.Always)
                customerBlock += "<div class=\"line\">" + parentCustomer.Title + " " + parentCustomer.FirstName + " " + parentCustomer.LastName + "</div>";

            if (!string.IsNullOrWhiteSpace(parentCustomer.CompanyName))
                customerBlock += "<div class=\"line\">" + parentCustomer.CompanyName + "</div>";

            if (!string.IsNullOrWhiteSpace(parentCustomer.Adress.Line1))
                customerBlock += "<div class=\"line\">" + parentCustomer.Adress.Line1 + "</div>";

            if (!string.IsNullOrWhiteSpace(parentCustomer.Adress.Line2))
                customerBlock += "<div class=\"line\">" + parentCustomer.Adress.Line2 + "</div>";

            // The zip code is shown only together with a non-blank city.
            if (!string.IsNullOrWhiteSpace(parentCustomer.City))
                customerBlock += "<div class=\"line\">" + parentCustomer.ZipCode + " " + parentCustomer.City + "</div>";
        }
        else
        {
            customerBlock += "<div class=\"line empty\">&nbsp;</div>";
            customerBlock += "<div class=\"line empty\">&nbsp;</div>";
            customerBlock += "<div class=\"line empty\">&nbsp;</div>";
            customerBlock += "<div class=\"line empty\">&nbsp;</div>";
        }

        // The sender line above the recipient lines is fixed text and does not come from
        // SelberaAdressBlock.
        return "<div id=\"customer_adress\"><div class=\"head\">Steinwerk Beispiel Erika Muster, Musterweg 1, 12345 Musterstadt</div>" + customerBlock + "</div>";
    }
}
