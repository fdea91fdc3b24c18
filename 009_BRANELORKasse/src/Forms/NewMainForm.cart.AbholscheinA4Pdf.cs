/*
 * Builds the A4 pickup slip PDF for one cart item and returns the path of the file it writes under
 * the temp folder's Quasimix subfolder. First it prices the item and its additives. Each amount
 * goes into running gross and net totals and, through ApplyTax, into dictionaries keyed by tax
 * rate, which later yield the summed tax. It then builds a MigraDoc document in page order:
 * styles, an optional logo and footer, an address frame, a header table repeated on every page, a
 * QR code pointing at the ticket URL, optional concrete and mixture data, an optional pickup data
 * table and optional custom text columns. The logo and the QR code are written to fixed temp file
 * names before they are added, so each call overwrites the previous files.
 */
using KasseAdministration;
using BRANELOR.Kasse.Forms;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Microsoft.Web.WebView2.Core;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Forms;
using PdfSharpCore.Drawing;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using QRCoder;
using s2industries.ZUGFeRD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Versorgt die Navigationselemente mit Daten
    /// und wechselt die Seiten bei Knopfdruck
    /// </summary>
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Lieferscheinnummer only feeds the output file name; the delivery number printed in
            /// the title and header comes from Record.NumberFormatted. Besides item, the result
            /// depends on cart state (Record, Referenz, Kennzeichen, Kundenadresse, Bezahlung,
            /// Parent.CurrentCustomer) and on many Configuration settings.
            /// </summary>
            internal string GenerateAbholscheinA4Pdf(CartItem item, string Lieferscheinnummer)
            {
                // Layout 1 or the forceselbera flag hands the whole job to the Selbera
                // variant, and nothing below runs in that case.
                if (Configuration.Print.Layout == 1 || forceselbera)
                {
                    return GenerateAbholscheinA4PdfSelbera(item, Lieferscheinnummer);
                }

                // When documentNetPrices or eRechnungActive is set, the printed total is rebuilt
                // further down from the net sum plus the summed tax, instead of being the summed
                // gross prices.
                var bruttopreise = Configuration.Core.documentNetPrices || Configuration.Core.eRechnungActive;
                var gesamtpreis = 0.0m;
                var gesamtpreisnetto = 0.0m;
                // Accumulators keyed by tax rate, all filled by ApplyTax through ref; further down
                // the keys of taxes are walked and the matching subtotals entries are summed into
                // mwst.
                Dictionary<decimal, char> taxes = new Dictionary<decimal, char>();
                Dictionary<decimal, decimal> netprices = new Dictionary<decimal, decimal>();
                Dictionary<decimal, decimal> grossprices = new Dictionary<decimal, decimal>();
                Dictionary<decimal, decimal> subtotals = new Dictionary<decimal, decimal>();
                Dictionary<decimal, decimal> discounts = new Dictionary<decimal, decimal>();

                // Unit price comes from Staffelpreis for the ordered quantity; a retarder
                // surcharge is added per unit only when the article has a non-empty concrete id
                // and Verzoegerer is selected.
                var singlePrice = item.Artikel.Staffelpreis(item.Menge);
                if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                {
                    // With priceTypeAdditiv "kg" the surcharge is the concrete's VerzögererWeight
                    // times priceAdditiv (weight 2 and priceAdditiv 1.50 add 3.00 per unit); any
                    // other type adds priceAdditiv as a flat amount.
                    singlePrice += Configuration.Terminal.priceTypeAdditiv == "kg" ? Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Configuration.Terminal.priceAdditiv : Configuration.Terminal.priceAdditiv;
                }
                var amount = item.Menge;
                var tax = item.Artikel.Tax;
                var brutto = singlePrice;
                // Net is derived from gross by dividing through 1 + rate/100 and rounding to
                // cents, e.g. 119.00 at rate 19 gives 119.00 / 1.19 = 100.00.
                var netto = Math.Round(singlePrice / (1 + tax / 100), 2);
                var bruttoTotal = singlePrice * amount;
                // The line net is rounded once from the gross line total rather than from the
                // rounded unit net: 3 × 10.00 at rate 19 gives 30.00 / 1.19 = 25.21, while 3 ×
                // 8.40 would give 25.20.
                var nettoTotal = Math.Round(singlePrice * amount / (1 + tax / 100), 2);
                // Discountable articles add their gross line total to discounts under their tax
                // rate; the dictionary starts empty, so the key is seeded with 0 before adding.
                if (item.Artikel.Discountable)
                {
                    if (!discounts.ContainsKey(tax))
                        discounts[tax] = 0;
                    discounts[tax] += bruttoTotal;
                }

                gesamtpreis += bruttoTotal;
                gesamtpreisnetto += nettoTotal;

                // The article line is registered with its gross total, net total and rate before
                // any additive, so the rate buckets already hold the article when additives are
                // added to them.
                ApplyTax(bruttoTotal, nettoTotal, tax, ref taxes, ref netprices, ref grossprices, ref subtotals);

                var priceEntry = item.Artikel.StaffelpreisValue(item.Menge);
                // Each additive adds its Price as gross and its rounded net to the running totals
                // and to the same rate buckets, always at the article's tax rate, not a rate of
                // its own.
                foreach (var additiv in item.Additive)
                {
                    var factor = additiv.BasePriceFactor;
                    var t = item.Artikel.Tax;
                    var bPV = additiv.BasePriceValue;
                    var bPVn = Math.Round(additiv.BasePriceValue / (1 + tax / 100), 2);
                    var bPPV = additiv.Price;
                    // Additive net follows the same divide-and-round rule as the article line,
                    // e.g. Price 11.90 at rate 19 gives 10.00; tax still holds the article rate at
                    // this point.
                    var bPPVn = Math.Round(additiv.Price / (1 + tax / 100), 2);

                    gesamtpreis += bPPV;
                    gesamtpreisnetto += bPPVn;
                    ApplyTax(bPPV, bPPVn, t, ref taxes, ref netprices, ref grossprices, ref subtotals);
                }

                // mwst sums the subtotals entry for every rate key present in taxes. tax is reused
                // to hold each entry, so after this loop it no longer holds the article rate.
                var mwst = 0.0m;
                foreach (var t in taxes)
                {
                    tax = subtotals[t.Key];
                    mwst += tax;
                }
                if(bruttopreise)
                {
                    // Example: net sum 100.00 and mwst 19.00 give a printed total of 119.00,
                    // whatever the summed gross amounts were.
                    gesamtpreis = gesamtpreisnetto + mwst;
                }

                // customer is the Kunde found by the current customer's Parent id, or the current
                // customer itself when that lookup yields null; with no current customer it stays
                // null and the customer rows below are skipped.
                Kunde customer = Parent.CurrentCustomer == null ? null : Kunde.NachId(Parent.CurrentCustomer.Parent) ?? Parent.CurrentCustomer;
                System.Diagnostics.Debug.Print("MkPDF.1");
                // Create a new MigraDoc document
                Document document = new Document();
                // The Quasimix temp subfolder receives the logo image and the finished PDF, so it
                // is created up front; dir is reused later for those file paths.
                string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix");
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);


                // Info
                document.Info.Title = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo.Replace(":","") + " " + Record.NumberFormatted + "-" + (BonAbholbelegeHtml.Count + 1);
                System.Diagnostics.Debug.Print("MkPDF.2");



                // Margins
                document.DefaultPageSetup.TopMargin = "6.5cm";
                // The body starts 6.5cm from the top, below the header frame placed 1.5cm from the
                // page top; the 4.5cm bottom margin leaves room for the footer text.
                document.DefaultPageSetup.BottomMargin = "4.5cm";
                System.Diagnostics.Debug.Print("MkPDF.3");

                // Fonts
                Style style = document.Styles["Normal"];
                // Every style added below is based on Normal and so inherits Verdana.
                style.Font.Name = "Verdana";

                style = document.Styles["Header"];
                // Right-aligned tab at 16cm for header paragraphs; the centered 8cm tab below does
                // the same for the footer.
                style.ParagraphFormat.AddTabStop("16cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);

                style = document.Styles["Footer"];
                style.ParagraphFormat.AddTabStop("8cm", MigraDocCore.DocumentObjectModel.TabAlignment.Center);
                System.Diagnostics.Debug.Print("MkPDF.5");

                // Table right
                style = document.Styles.AddStyle("TableRight", "Normal");
                // TableRight gives 7pt text and is assigned to the header table, the main table
                // and the pickup data table.
                style.Font.Size = 7;

                // Headline1
                style = document.Styles.AddStyle("Headline1", "Normal");
                style.Font.Size = 16;
                // The 2.5cm space before the heading, added to the 6.5cm top margin, puts it 9cm
                // from the page top, below the address frame that ends at 5cm + 3cm = 8cm.
                style.ParagraphFormat.SpaceBefore = "2.5cm";
                style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

                style = document.Styles.AddStyle("Headline2", "Normal");
                style.Font.Size = 12;
                style.ParagraphFormat.SpaceBefore = "0.25cm";
                style.ParagraphFormat.SpaceAfter = "0.25cm";

                // Table
                style = document.Styles.AddStyle("Table", "Normal");
                // 7pt style assigned to the custom text columns table near the end.
                style.Font.Size = 7;

                style = document.Styles.AddStyle("Reference", "Normal");
                style.ParagraphFormat.SpaceBefore = "5mm";
                style.ParagraphFormat.SpaceAfter = "5mm";
                // Reference combines 5mm spacing above and below with a right tab at 16cm.
                style.ParagraphFormat.TabStops.AddTabStop("16cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);

                // Each MigraDoc document needs at least one section.
                Section section = document.AddSection();

                // Logo letterhead
                if (Configuration.Print.Common.Logo.Length > 0 && Configuration.Print.Abholbelege.PrintKopflogo)
                {
                    // The configured logo is Base64 text; it is decoded and written to a fixed
                    // file in Quasimix because the image is added from a file path, and the file
                    // is overwritten on each call.
                    byte[] bytes = Convert.FromBase64String(Configuration.Print.Common.Logo);
                    dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
                    System.IO.File.WriteAllBytes(dir, bytes);
                    var logoImage = section.Headers.Primary.AddImage(Valnezo.Bills.PdfImage.FromFile(dir));
                    // The same Base64 is decoded a second time as a System.Drawing image, only to
                    // read its pixel size.
                    System.Drawing.Image img = Global.FromBase64String(Configuration.Print.Common.Logo);
                    // Width and Height are ints, so this is integer division: 900×300 gives 3 and
                    // the logo gets a 7.5cm width, while 800×300 gives 2 and it gets a 2.5cm
                    // height instead.
                    var ratio = img.Width / img.Height;
                    if (ratio > 2)
                    {
                        logoImage.Width = "7.5cm";
                    }
                    else
                    {
                        logoImage.Height = "2.5cm";
                    }
                    // With the aspect ratio locked, the side not set above scales with the one
                    // that was set.
                    logoImage.LockAspectRatio = true;
                    logoImage.RelativeVertical = RelativeVertical.Line;
                    logoImage.RelativeHorizontal = RelativeHorizontal.Margin;
                    logoImage.Top = ShapePosition.Top;
                    logoImage.Left = ShapePosition.Left;
                    // Through wrapping, anchored at the top left of the line and margin, lets the
                    // logo overlap other header content instead of pushing it aside.
                    logoImage.WrapFormat.Style = WrapStyle.Through;
                }

                // Footer

                if (Configuration.Print.Abholbelege.PrintFusstext)
                {
                    // Fusstext placeholders are replaced with company and division settings; text
                    // without a placeholder passes through unchanged, and the result is printed at
                    // 9pt, centered.
                    Paragraph p = section.Footers.Primary.AddParagraph();
                    p.AddText(Configuration.Print.Abholbelege.Fusstext
                        .Replace("[company_name]", Configuration.Terminal.companyName)
                        .Replace("[devision_name]", Configuration.Core.DevisionName)
                        .Replace("[devision_address]", Configuration.Core.DevisionAdress)
                        .Replace("[devision_street]", Configuration.Core.DevisionStreet)
                        .Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber)
                        .Replace("[devision_zipcode]", Configuration.Core.DevisionZip)
                        .Replace("[devision_city]", Configuration.Core.DevisionCity)
                        .Replace("[devision_ustid]", Configuration.Core.DevisionUstid)
                        );
                    p.Format.Font.Size = 9;
                    p.Format.Alignment = ParagraphAlignment.Center;
                }

                //Addresses

                var textFrame = section.AddTextFrame();
                // The address frame sits at a fixed spot, 5cm below the page top at the left
                // margin, 7cm wide and 3cm tall; it is added to the body, not the header, so it is
                // not repeated on later pages.
                textFrame.Height = "3.0cm";
                textFrame.Width = "7.0cm";
                textFrame.Left = ShapePosition.Left;
                textFrame.RelativeHorizontal = RelativeHorizontal.Margin;
                textFrame.Top = "5.0cm";
                textFrame.RelativeVertical = RelativeVertical.Page;

                // Put sender in address frame
                if (Configuration.Print.PrintSenderField)
                {
                    // The sender line is printed at 4pt above the recipient; the else branch adds
                    // an empty paragraph with the same size and spacing, so the recipient starts
                    // at the same height either way.
                    Paragraph p = textFrame.AddParagraph(Configuration.Core.DevisionName + " · " + Configuration.Core.DevisionStreet + " " + Configuration.Core.DevisionNumber + " · " + Configuration.Core.DevisionZip + " " + Configuration.Core.DevisionCity);
                    p.Format.Font.Size = 4;
                    p.Format.SpaceAfter = 3;
                }
                else
                {
                    Paragraph p = textFrame.AddParagraph("");
                    p.Format.Font.Size = 4;
                    p.Format.SpaceAfter = 3;
                }
                // Add the address fields
                Paragraph paragraph;
                // The recipient paragraph starts with a line break, which puts a blank line
                // between the sender line and the address.
                paragraph = textFrame.AddParagraph();
                paragraph.AddLineBreak();
                if (Parent.CurrentCustomer != null)
                {
                    // printName 1 always prints the name, and printName 0 prints it only when the
                    // company name is blank; any other value leaves it out. Example: printName 0
                    // with a company name prints only the company.
                    if ((String.IsNullOrWhiteSpace(customer.CompanyName) && Configuration.Print.printName == 0) || Configuration.Print.printName == 1)
                    {
                        paragraph.AddText((customer.Title + " " + customer.FirstName + " " + customer.LastName).Trim());
                        paragraph.AddLineBreak();
                    }
                    if (!String.IsNullOrWhiteSpace(customer.CompanyName))
                    {
                        paragraph.AddText(customer.CompanyName);
                        paragraph.AddLineBreak();
                    }
                    if (!String.IsNullOrWhiteSpace(customer.Adress.Line1))
                    {
                        paragraph.AddText(customer.Adress.Line1);
                        paragraph.AddLineBreak();
                    }
                    if (!String.IsNullOrWhiteSpace(customer.Adress.Line2))
                    {
                        paragraph.AddText(customer.Adress.Line2);
                        paragraph.AddLineBreak();
                    }
                    // Zip code and city share one line that is printed only when the city is not
                    // blank, so a zip code on its own never appears.
                    if (!String.IsNullOrWhiteSpace(customer.City))
                    {
                        paragraph.AddText((customer.ZipCode + " " + customer.City).Trim());
                    }
                }
                else if (Configuration.Core.adressForGuests && !String.IsNullOrWhiteSpace(Kundenadresse))
                {
                    paragraph.AddText(Kundenadresse);
                }
                else
                {
                    paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest);
                }

                // Daten des Kunden

                int translinecount = 0;

                // The frame lives in the primary header, so it repeats on every page, 11cm right
                // of the left margin and 1.5cm below the page top; the table's 3cm and 4cm columns
                // fill its 7cm width.
                TextFrame headerTextFrame = section.Headers.Primary.AddTextFrame();
                headerTextFrame.Width = "7.0cm";
                headerTextFrame.Left = "11cm";
                headerTextFrame.RelativeHorizontal = RelativeHorizontal.Margin;
                headerTextFrame.Top = "1.5cm";
                headerTextFrame.RelativeVertical = RelativeVertical.Page;

                var headertable = headerTextFrame.AddTable();
                // An empty border color and zero border width make the table borderless; the main
                // tables below use the same settings.
                headertable.Borders.Color = MigraDocCore.DocumentObjectModel.Color.Empty;
                headertable.Borders.Width = 0;
                headertable.Rows.LeftIndent = 0;
                headertable.Style = "TableRight";

                var column = headertable.AddColumn();
                column.Width = "3cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = headertable.AddColumn();
                column.Width = "4cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                // Translationen
                if (Configuration.Print.Abholbelege.PrintKopftext)
                {
                    // Kopftext gets the same placeholder replacements as the footer and is split
                    // at '\n' into one table row per line.
                    string[] lines = Configuration.Print.Abholbelege.Kopftext
                    .Replace("[company_name]", Configuration.Terminal.companyName)
                    .Replace("[devision_name]", Configuration.Core.DevisionName)
                    .Replace("[devision_address]", Configuration.Core.DevisionAdress)
                    .Replace("[devision_street]", Configuration.Core.DevisionStreet)
                    .Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber)
                    .Replace("[devision_zipcode]", Configuration.Core.DevisionZip)
                    .Replace("[devision_city]", Configuration.Core.DevisionCity)
                    .Replace("[devision_ustid]", Configuration.Core.DevisionUstid)
                    .Split('\n');
                    // Only the first Kopftext row is bold, because bold is cleared after each row.
                    bool bold = true;

                    foreach (string line in lines)
                    {
                        // A line with a colon is split at its first colon: the later parts are
                        // joined again with ':', so "Tel: 01:23" becomes label "Tel:" and value "
                        // 01:23".
                        if (line.Contains(":"))
                        {
                            string[] lineparts = line.Split(new[] { ':' });
                            // Containing ':' already guarantees at least two parts, and
                            // Debug.Assert is checked only in debug builds.
                            System.Diagnostics.Debug.Assert(lineparts.Length > 1);
                            string label = lineparts[0];
                            string text = "";
                            for (int i = 1; i < lineparts.Length; i++)
                            {
                                if (i > 1)
                                    text += ":";
                                text += lineparts[i];
                            }
                            Row row2 = headertable.AddRow();
                            row2.Format.Alignment = ParagraphAlignment.Left;
                            row2.Format.Font.Bold = bold;
                            row2.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                            // The colon removed by Split is added back to the label.
                            row2.Cells[0].AddParagraph(label + ":");
                            row2.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                            row2.Cells[1].AddParagraph(text);
                            row2.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                        }
                        else
                        {
                            Row row2 = headertable.AddRow();
                            row2.Format.Alignment = ParagraphAlignment.Left;
                            row2.Format.Font.Bold = bold;
                            row2.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                            row2.Cells[0].AddParagraph(line);
                            row2.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            // A line without a colon spans both columns.
                            row2.Cells[0].MergeRight = 1;
                        }

                        bold = false;
                        translinecount++;
                    }

                    // Page row after the Kopftext lines: the current page field, the Page2
                    // resource formatted with two empty arguments, then the total page count
                    // field, all resolved when rendering so each page shows its own number.
                    Row headerRow = headertable.AddRow();
                    headerRow.Format.Alignment = ParagraphAlignment.Left;
                    headerRow.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    headerRow.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Page);
                    headerRow.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                    paragraph = headerRow.Cells[1].AddParagraph();
                    paragraph.AddPageField();
                    paragraph.AddText(string.Format(_strings.Bills_Manager_OrderCollection_HTML_Page2, "", ""));
                    paragraph.AddNumPagesField();

                    headerRow.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                    // Two empty full-width rows separate the Kopftext block from the date rows.
                    headerRow = headertable.AddRow();
                    headerRow.Format.Alignment = ParagraphAlignment.Left;
                    headerRow.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    headerRow.Cells[0].AddParagraph("");
                    headerRow.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    headerRow.Cells[0].MergeRight = 1;

                    headerRow = headertable.AddRow();
                    headerRow.Format.Alignment = ParagraphAlignment.Left;
                    headerRow.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    headerRow.Cells[0].AddParagraph("");
                    headerRow.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    headerRow.Cells[0].MergeRight = 1;
                }

                // The date and delivery number rows are added whether or not Kopftext is printed;
                // PrintFullDate prints CreateDate.ToString(), otherwise only its short date.
                Row row1 = headertable.AddRow();
                row1.Format.Alignment = ParagraphAlignment.Left;
                row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Datum);
                row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                row1.Cells[1].AddParagraph(Configuration.Print.PrintFullDate? Record.CreateDate.ToString() : Record.CreateDate.Value.ToShortDateString());
                row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                row1 = headertable.AddRow();
                row1.Format.Alignment = ParagraphAlignment.Left;
                row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo);
                row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                row1.Cells[1].AddParagraph(Record.NumberFormatted);
                row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                // The customer number comes from the resolved customer. The pickup name, tax ID
                // and tax number come from Parent.CurrentCustomer directly, so they can differ
                // when a parent customer was found.
                if (Parent.CurrentCustomer != null)
                {
                    row1 = headertable.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerNumber);
                    row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                    row1.Cells[1].AddParagraph(customer.NumberFormatted);
                    row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;



                    row1 = headertable.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PickupCustomer);
                    row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                    row1.Cells[1].AddParagraph((Parent.CurrentCustomer.Title + " " + Parent.CurrentCustomer.FirstName + " " + Parent.CurrentCustomer.LastName).Trim());
                    row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    if (!String.IsNullOrWhiteSpace(Parent.CurrentCustomer.SteuerID))
                    {
                        row1 = headertable.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                        row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxID);
                        row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                        row1.Cells[1].AddParagraph(Parent.CurrentCustomer.SteuerID.Trim());
                        row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    }
                    if (!String.IsNullOrWhiteSpace(Parent.CurrentCustomer.SteuerNummer))
                    {
                        row1 = headertable.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                        row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxNo);
                        row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                        row1.Cells[1].AddParagraph(Parent.CurrentCustomer.SteuerNummer.Trim());
                        row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    }
                }

                // Empty full-width row separating customer data from order data.
                row1 = headertable.AddRow();
                row1.Format.Alignment = ParagraphAlignment.Left;
                row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                row1.Cells[0].AddParagraph("");
                row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row1.Cells[0].MergeRight = 1;

                // Daten des Auftrags

                if (!String.IsNullOrWhiteSpace(Referenz))
                {
                    row1 = headertable.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Reference);
                    row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                    row1.Cells[1].AddParagraph(Referenz);
                    row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                }

                if (!String.IsNullOrWhiteSpace(Kennzeichen))
                {
                    row1 = headertable.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Kennzeichen);
                    row1.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                    row1.Cells[1].AddParagraph(Kennzeichen);
                    row1.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                }
                // Pickup
                System.Diagnostics.Debug.Print("MkPDF.L5");
                string ticketURL = $"https://{Configuration.Core.shopDomain.Replace("http://", "").Replace("https://", "")}/ticket/{Convert.ToBase64String(item.BetonProperties.Code)}";
                System.Diagnostics.Debug.Print("MkPDF.L6");
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                System.Diagnostics.Debug.Print("MkPDF.L7");
                // Error correction level Q keeps the code readable with roughly a quarter of it
                // damaged.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(ticketURL, QRCodeGenerator.ECCLevel.Q);
                System.Diagnostics.Debug.Print("MkPDF.L8");
                QRCode qrCode = new QRCode(qrCodeData);
                // Debug.Print calls, arguments included, are compiled only in debug builds, so
                // this extra GetGraphic call runs only there; 20 is the pixel size of each QR
                // module.
                System.Diagnostics.Debug.Print("MkPDF.L9: ErrorCode=" + qrCode.GetGraphic(20).PhysicalDimension.ToString());
                Bitmap qrBitmap = qrCode.GetGraphic(20);
                System.Diagnostics.Debug.Print("MkPDF.L10");

                // Both records are looked up from the article; the mixture recipe and the weights
                // use exbeton only where beton is null.
                Beton beton = Beton.NachId(item.Artikel.Beton.Value);
                System.Diagnostics.Debug.Print("MkPDF.L11");
                ExtendedBeton exbeton = ExtendedBeton.NachId(item.Artikel.ExtendedBeton.Value);
                System.Diagnostics.Debug.Print("MkPDF.L12");
                // fullPrint needs both the PrintConcreteData setting and a found concrete record.
                bool fullPrint = Configuration.Print.Abholbelege.PrintConcreteData && beton != null;

                section.AddParagraph("Abholbeleg", "Headline1");

                Table table = section.AddTable();
                table.Borders.Color = MigraDocCore.DocumentObjectModel.Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Style = "TableRight";

                // The main table's columns depend on PrintMixture (M) and fullPrint (F), and each
                // combination adds up to 17cm: neither gives 2, 3, 7, 2, 3cm; F only gives 2, 7,
                // 4, 2, 2cm; M only gives 3, 7, 4, 3cm; both give 7, 4, 4, 2cm.
                if(!Configuration.Print.Abholbelege.PrintMixture) // Titelspalte
                {
                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }

                if (!fullPrint) // Spalte Data
                {
                    column = table.AddColumn();
                    column.Width = "3cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }

                column = table.AddColumn();
                column.Width = "7cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                if (Configuration.Print.Abholbelege.PrintMixture) // Titelspalte
                {
                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }

                if (fullPrint) // Spalte Data
                {
                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Left;

                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }

                if (!Configuration.Print.Abholbelege.PrintMixture) // Spalte Werte
                {
                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }

                if (!fullPrint) // Spalte Werte
                {
                    column = table.AddColumn();
                    column.Width = "3cm";
                    column.Format.Alignment = ParagraphAlignment.Left;
                }



                // The first row carries the QR code and, with PrintMixture, the mixture text; row1
                // points at it too until the label rows below reassign row1.
                Row row = row1 = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                // With neither PrintMixture nor fullPrint, the two cells before the QR column get
                // empty paragraphs.
                if(!Configuration.Print.Abholbelege.PrintMixture && !fullPrint) // QRCode Feld
                {
                    if (fullPrint)
                        row.Cells[0].MergeDown = 12;
                    paragraph = row.Cells[0].AddParagraph("");

                    if (fullPrint)
                        row.Cells[1].MergeDown = 12;
                    paragraph = row.Cells[1].AddParagraph("");
                }
                else if (!Configuration.Print.Abholbelege.PrintMixture || !fullPrint) // QRCode Feld
                {
                    if (fullPrint)
                        row.Cells[0].MergeDown = 12;
                    paragraph = row.Cells[0].AddParagraph("");
                }

                // spalte ends up at the 7cm column in every layout: 0 with both flags, 1 with
                // exactly one, 2 with neither; the if chain replaces the first assignment.
                int spalte = fullPrint ? 1 : 0;
                if (Configuration.Print.Abholbelege.PrintMixture && fullPrint)
                    spalte = 0;
                else if (Configuration.Print.Abholbelege.PrintMixture || fullPrint)
                    spalte = 1;
                else
                    spalte = 2;

                // With fullPrint the QR cell spans 13 rows, this one plus the 12 label rows added
                // below, so the code stays beside the concrete data.
                if (fullPrint)
                    row.Cells[spalte].MergeDown = 12;
                paragraph = row1.Cells[spalte].AddParagraph("");

                // The QR bitmap goes to a fixed file name directly in the temp folder, not in the
                // Quasimix subfolder, and is overwritten on each call.
                string ticketFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "betontankstelle-qrcode.png");

                qrBitmap.Save(ticketFile, ImageFormat.Png);

                MigraDocCore.DocumentObjectModel.Shapes.Image image = paragraph.AddImage(Valnezo.Bills.PdfImage.FromFile(ticketFile));
                // Drawn 6cm square, anchored at the top left of its line with Through wrapping,
                // like the logo.
                image.Height = "6cm";
                image.Width = "6cm";
                image.LockAspectRatio = true;
                image.RelativeVertical = RelativeVertical.Line;
                image.RelativeHorizontal = RelativeHorizontal.Margin;
                image.Top = ShapePosition.Top;
                image.Left = ShapePosition.Left;
                image.WrapFormat.Style = WrapStyle.Through;
                row1.Cells[spalte].VerticalAlignment = VerticalAlignment.Top;

                // The mixture text goes into the 4cm column after the QR column: column 1 with
                // fullPrint, column 2 without.
                if (Configuration.Print.Abholbelege.PrintMixture) // Mischungsdaten
                {
                    spalte = fullPrint ? 1 : 2;
                    if (fullPrint)
                        row.Cells[spalte].MergeDown = 12;
                    paragraph = row1.Cells[spalte].AddParagraph("");
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupContents, TextFormat.Bold);
                    paragraph.AddLineBreak();
                    paragraph.AddLineBreak();
                    // Without a concrete record, the recipe comes from exbeton using the water
                    // value and the ids of the item's additive components; its amounts are printed
                    // as returned.
                    if (beton == null)
                    {
                        List<Guid> additives = new List<Guid>();
                        foreach (var additiv in item.Additive)
                            additives.Add(additiv.Component.Id.Value);
                        foreach (var component in exbeton.GetReciept((decimal)item.BetonProperties.Water, additives))
                        {
                            paragraph.AddText(string.Format("{0} {1:N1} {2}/{3}", component.Label,
                                component.Amount, component.Unit,
                                Configuration.Core.volumeUnit));
                            paragraph.AddLineBreak();
                        }
                    }
                    else
                    {
                        // With a concrete record, the recipe comes from beton using the water
                        // value, the retarder flag and true, and each amount is divided by 10
                        // before printing, so 320 prints as 32.0.
                        foreach (var component in beton.GetReciept((decimal)item.BetonProperties.Water,
                            item.BetonProperties.Verzoegerer, true))
                        {
                            paragraph.AddText(string.Format("{0} {1:N1} {2}/{3}", component.Label,
                                component.Amount / 10, component.Unit,
                                Configuration.Core.volumeUnit));
                            paragraph.AddLineBreak();
                        }
                    }
                }

                if (fullPrint)
                {
                    // Labels go into column 2 and values into column 3 in both fullPrint layouts:
                    // the 4cm and 2cm columns after the QR column and the title or mixture column.
                    spalte = Configuration.Print.Abholbelege.PrintMixture ? 2 : 2;
                    // Twelve entries, matching MergeDown = 12 above. Add throws on a duplicate
                    // key, so a new row needs a distinct label and higher MergeDown values.
                    Dictionary<string, string> Labels = new Dictionary<string, string>();
                    Labels.Add("Artikelnummer:", item.Artikel.PLU);
                    Labels.Add("Druckfestigkeitsklasse:", beton.CompressiveStrengthClass);
                    // Quantity with three decimals followed by m³.
                    Labels.Add("Menge: ", item.Menge.ToString("N3") + "m³");
                    Labels.Add("Expositionsklasse:", beton.ExposureClass);
                    Labels.Add("Konsistenzklasse: ", beton.ConsistencyClass);
                    Labels.Add("Art der Verwendung:", beton.TypeOfUse);
                    Labels.Add("Klasse des Chloridgehaltes: ", beton.ChlorideClass);
                    Labels.Add("Festigkeitsentwicklung:", beton.StrengthDevelopment);
                    Labels.Add("Feuchtigkeitsklasse: ", beton.HumidityClass);
                    Labels.Add("Zementart:", beton.CementType);
                    Labels.Add("Größtkorn: ", beton.LargestGrain);
                    Labels.Add("Wasserzementwert:", beton.WaterCementValue);

                    var rowcount = 0;
                    foreach (var line in Labels)
                    {
                        rowcount++;
                        row1 = table.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;
                        paragraph = row1.Cells[spalte].AddParagraph(line.Key);
                        paragraph = row1.Cells[spalte + 1].AddParagraph(line.Value);
                    }
                }

                // Without PrintMixture, column 4 is the last column in both layouts; with
                // fullPrint it is merged down like the QR cell.
                if (!Configuration.Print.Abholbelege.PrintMixture) // Wertespalte
                {
                    spalte = fullPrint ? 4 : 4;
                    if (fullPrint)
                        row.Cells[spalte].MergeDown = 12;
                    paragraph = row.Cells[spalte].AddParagraph("");
                }

                // Without fullPrint, the last column is 3 with PrintMixture and 4 without; with
                // neither flag, column 4 already got a paragraph above and gets a second one here.
                if (!fullPrint)
                {
                    spalte = Configuration.Print.Abholbelege.PrintMixture ? 3 : 4;
                    if (fullPrint)
                        row.Cells[spalte].MergeDown = 12;
                    paragraph = row.Cells[spalte].AddParagraph("");
                }

                // A separate table of three 4cm columns; column 0 stays empty in every row, so
                // labels and values start 4cm from the margin.
                if (Configuration.Print.Abholbelege.PrintData) // Abholungsdaten
                {
                    section.AddParagraph().AddLineBreak();
                    section.AddParagraph().AddLineBreak();

                    table = section.AddTable();
                    table.Borders.Color = MigraDocCore.DocumentObjectModel.Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;
                    table.Style = "TableRight";

                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Left;

                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Left;

                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Left;

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupProduct);
                    row1.Cells[2].AddParagraph(item.Artikel.Name);

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalAmount);
                    row1.Cells[2].AddParagraph(String.Format("{0:N2} m³", item.Menge));

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTotalWeight);
                    // Total weight is the quantity times beton.Weight, or times exbeton.Weight /
                    // 10 without a concrete record; quantity 2 and Weight 2400 print 4800 with two
                    // decimals in the current culture's number format.
                    row1.Cells[2].AddParagraph(String.Format("{0:N2} kg", item.Menge * (decimal)(beton == null ? exbeton.Weight / 10 : beton.Weight)));

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortions);
                    row1.Cells[2].AddParagraph(String.Format("{0}", item.BetonProperties.Portionen));

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionsize);
                    // Portion size is the quantity divided by Portionen, e.g. 3 over 2 portions
                    // prints 1.50 m³; a Portionen of zero makes this decimal division throw.
                    row1.Cells[2].AddParagraph(String.Format("{0:N2} m³", item.Menge / item.BetonProperties.Portionen));

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionweight);
                    // Portion weight uses the same weight formula as the total, divided by
                    // Portionen.
                    row1.Cells[2].AddParagraph(String.Format("{0:N2} kg", item.Menge * (decimal)(beton == null ? exbeton.Weight / 10 : beton.Weight) / item.BetonProperties.Portionen));

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupPortionType);
                    // VariableMenge takes precedence over AtOnce; with neither set the
                    // single-portion text is printed.
                    row1.Cells[2].AddParagraph(item.BetonProperties.VariableMenge ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupVariable : item.BetonProperties.AtOnce ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupAtOnce : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupSingle);

                    // The gross price row is hidden only for invoice payments while ShowPrices in
                    // the Lieferscheine settings is off; it prints gesamtpreis, already rebuilt
                    // from net plus tax when bruttopreise is set.
                    if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                    {
                        row1 = table.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                        row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupBrutto);
                        row1.Cells[2].AddParagraph(String.Format("{0:C2}", gesamtpreis));
                    }

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupDate);
                    // The pickup date is always the full CreateDate.ToString(), independent of
                    // PrintFullDate, which only affects the header row.
                    row1.Cells[2].AddParagraph(Record.CreateDate.ToString());

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupId);
                    row1.Cells[2].AddParagraph("-");

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCode);
                    // The numeric CodeNumber is printed here, while the QR code carries the Base64
                    // text of the code bytes.
                    row1.Cells[2].AddParagraph(item.BetonProperties.CodeNumber.ToString());

                    // The retarder row, printed as "ja" or "nein", appears only for articles with
                    // a concrete record.
                    if (beton != null)
                    {
                        row1 = table.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                        row1.Cells[1].AddParagraph("Verzögerer:");
                        row1.Cells[2].AddParagraph((beton == null) ? "-" : (item.BetonProperties.Verzoegerer ? "ja" : "nein"));
                    }

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupTerminal);
                    row1.Cells[2].AddParagraph(Configuration.Terminal.standortnummer.ToString());

                    row1 = table.AddRow();
                    row1.Format.Alignment = ParagraphAlignment.Left;
                    row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                    row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupCashier);
                    // The cashier is the user currently logged in, taken from Global.CurrentUser.
                    row1.Cells[2].AddParagraph(Global.CurrentUser.Name);

                    if (!string.IsNullOrWhiteSpace(Referenz))
                    {
                        row1 = table.AddRow();
                        row1.Format.Alignment = ParagraphAlignment.Left;
                        row1.Shading.Color = MigraDocCore.DocumentObjectModel.Color.Empty;

                        row1.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PickupReference);
                        row1.Cells[2].AddParagraph(Referenz);
                    }
                }

                // The configured certification notice is printed in bold, 0.5cm below the
                // preceding content.
                if(Configuration.Print.PrintCertificationNotice)
                {
                    Paragraph paragraphex = section.AddParagraph();
                    paragraphex.Format.SpaceBefore = "0.5cm";
                    paragraphex.AddFormattedText(Configuration.Print.CertificationNotice, TextFormat.Bold);
                }

                // The custom table appears only when CustomTextColumns is above 0; any value above
                // 1 gives a second column, so there are at most two.
                if(Configuration.Print.Abholbelege.CustomTextColumns > 0)
                {
                    // Custom Abgabezeilen
                    table = section.AddTable();
                    table.Style = "Table";
                    table.Borders.Color = MigraDocCore.DocumentObjectModel.Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;

                    // Configured widths are divided by 10 before "cm" is appended, so 80 becomes
                    // "8cm"; the image heights below are converted the same way.
                    column = table.AddColumn((Configuration.Print.Abholbelege.CustomTextColumn1Width/10) + "cm");
                    column.Format.Alignment = ParagraphAlignment.Left;

                    if(Configuration.Print.Abholbelege.CustomTextColumns > 1)
                    {
                        column = table.AddColumn((Configuration.Print.Abholbelege.CustomTextColumn2Width/10) + "cm");
                        column.Format.Alignment = ParagraphAlignment.Left;
                    }

                    row = table.AddRow();
                    row.Borders.Bottom.Width = 0;
                    row.Borders.Bottom.Color = Colors.Transparent;
                    // Text takes precedence over an image in each column; with neither option set,
                    // the cell stays empty.
                    if (Configuration.Print.Abholbelege.CustomTextColumn1UseText)
                    {
                        row.Cells[0].AddParagraph(Configuration.Print.Abholbelege.CustomTextColumn1Text);
                    }
                    else if (Configuration.Print.Abholbelege.CustomTextColumn1UseImage)
                    {
                        MigraDocCore.DocumentObjectModel.Shapes.Image imagex;
                        // Unlike the logo, this image is not written to a file: the configured
                        // string is passed with a "base64:" prefix.
                        imagex = row.Cells[0].AddImage(Valnezo.Bills.PdfImage.FromFile("base64:" + Configuration.Print.Abholbelege.CustomTextColumn1Image));
                        imagex.Height = (Configuration.Print.Abholbelege.CustomTextColumn1ImageHeight/10) + "cm";
                        imagex.LockAspectRatio = true;
                    }
                    if (Configuration.Print.Abholbelege.CustomTextColumns > 1)
                    {
                        if (Configuration.Print.Abholbelege.CustomTextColumn2UseText)
                        {
                            row.Cells[1].AddParagraph(Configuration.Print.Abholbelege.CustomTextColumn2Text);
                        }
                        else if (Configuration.Print.Abholbelege.CustomTextColumn2UseImage)
                        {
                            MigraDocCore.DocumentObjectModel.Shapes.Image imagex;
                            imagex = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile("base64:" + Configuration.Print.Abholbelege.CustomTextColumn2Image));
                            imagex.Height = (Configuration.Print.Abholbelege.CustomTextColumn2ImageHeight/10) + "cm";
                            imagex.LockAspectRatio = true;
                        }
                    }
                }



                // pdf Erstellung
                var pdfRenderer = new PdfDocumentRenderer(true) { Document = document };
                // The true argument selects Unicode text encoding in MigraDoc's renderer;
                // RenderDocument lays out all pages before the PDF can be saved.
                pdfRenderer.RenderDocument();

                // The file name is "Abholbeleg " plus Lieferscheinnummer plus ".pdf" in Quasimix,
                // so a repeated number writes to the same path.
                dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "Abholbeleg " + Lieferscheinnummer + ".pdf");
                pdfRenderer.PdfDocument.Save(dir);
                return dir;
            }
        }
    }
}
