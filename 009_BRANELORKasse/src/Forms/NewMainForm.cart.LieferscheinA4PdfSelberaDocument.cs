/*
 * Lays out one A4 delivery note, or an invoice when isRechnung is true, for the cart as a new
 * section of a MigraDoc document. A single method runs from top to bottom. It builds the header
 * logo and sender block, the recipient address frame, the title, the number/date table and the
 * optional reference and payment rows. It then fills one item table while gross and net totals and
 * per-tax-rate dictionaries accumulate. ApplyTax fills those dictionaries, and later rows read
 * them back, so each priced line goes through ApplyTax before its tax letter is looked up.
 * Delivery notes end with terms and signature lines; invoices end with subtotal, net, per-rate tax
 * and gross rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BRANELOR.Kasse.Properties;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using static Valnezo.Configuration;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using Path = System.IO.Path;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal partial class cart
        {
            /// <summary>
            /// Adds exactly one section to the passed document and puts everything below into it,
            /// referring to the styles "Headline1", "Table" and "TableRight" by name. With
            /// isRechnung false, every total is still computed. Only the price cells, subtotal,
            /// discount, fee and tax rows are left out or printed empty.
            /// </summary>
            internal void GenerateLieferscheinA4PDFSelbera(Document document, string Lieferscheinnummer, bool isRechnung)
            {
                // The printed customer is the parent account when CurrentCustomer has one that
                // Kunde.NachId finds, otherwise the current customer itself, and null when no
                // customer is selected. Name, address and customer number come from this resolved
                // record. The customer discount further down is read from Parent.CurrentCustomer
                // directly.
                var parent = Parent.CurrentCustomer != null ? Kunde.NachId(Parent.CurrentCustomer.Parent) ?? Parent.CurrentCustomer : null;
                var customer = parent;
                
                // Payment label for the invoice's "Zahlungsart" row. Any PaymentType other than
                // the three handled cases keeps the empty string, so that row then shows no value.
                var _b = "";

                // Bezahlung is read once here; the label is only printed later, inside the
                // invoice-only part of the reference table.
                switch (Bezahlung)
                {
                    case PaymentType.Bar:
                        _b = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCash;
                        break;
                    case PaymentType.Card:
                        _b = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCard;
                        break;
                    case PaymentType.Invoice:
                        _b = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentInvoice;
                        break;
                }

                Paragraph p;
                Table table;
                var column = default(Column);
                Row row;
                string tmpImgPath;

                // The temp subfolder receives the PNG copies of the logo and the signature. It is
                // created up front because Image.Save does not create missing directories.
                var betonTankstellePath = Path.Combine(Path.GetTempPath(), "Quasimix");
                if (!Directory.Exists(betonTankstellePath))
                    Directory.CreateDirectory(betonTankstellePath);

                var section = document.AddSection();
                // When either setting is on, unit prices, line totals and the running subtotal are
                // shown net. The final gross total is also rebuilt from net plus tax further down.
                var convertNetPrice = Core.documentNetPrices || Core.eRechnungActive;

                // The banner resource is written to a temp PNG because PdfImage.FromFile loads
                // from a path; the same file name is overwritten on every call.
                var image = Resources.selbera_banner;
                tmpImgPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
                image.Save(tmpImgPath, System.Drawing.Imaging.ImageFormat.Png);
                // Placed in the primary header so it repeats on each page. It is 13 cm wide with a
                // locked aspect ratio and centred between the margins. WrapStyle.Through lets body
                // content run under it instead of being pushed aside.
                var graphics = section.Headers.Primary.AddImage(Valnezo.Bills.PdfImage.FromFile(tmpImgPath));
                graphics.Width = "13cm";
                graphics.LockAspectRatio = true;
                graphics.RelativeVertical = RelativeVertical.Line;
                graphics.RelativeHorizontal = RelativeHorizontal.Margin;
                graphics.Top = ShapePosition.Top;
                graphics.Left = ShapePosition.Center;
                graphics.WrapFormat.Style = WrapStyle.Through;

                // Recipient block: a 7 × 3 cm frame anchored 5 cm below the top edge of the page,
                // so its position does not depend on the body text flow.
                var adressframe = section.AddTextFrame();
                adressframe.Height = "3.0cm";
                adressframe.Width = "7.0cm";
                adressframe.Left = ShapePosition.Left;
                adressframe.RelativeHorizontal = RelativeHorizontal.Margin;
                adressframe.Top = "5.0cm";
                adressframe.RelativeVertical = RelativeVertical.Page;
                // Sender line in 4-point underlined type above the recipient lines, with 3 points
                // of space after it.
                p = adressframe.AddParagraph("Beispielfirma Max Mustermann, Musterstraße 1, 12345 Musterstadt");
                p.Format.Font.Underline = Underline.Single;
                p.Format.Font.Size = 4;
                p.Format.SpaceAfter = 3;

                // The leading line break separates the recipient lines from the sender line above.
                p = adressframe.AddParagraph();
                p.AddLineBreak();
                if (Parent.CurrentCustomer != null)
                {
                    // printName decides whether the person's name line appears. With 0 it appears
                    // only when there is no company name, with 1 it always appears, and any other
                    // value suppresses it. Example: a company name is set and printName is 0, so
                    // only the company line is printed. Trim removes the spaces left by an empty
                    // title.
                    if ((string.IsNullOrWhiteSpace(customer.CompanyName) && Print.printName == 0) || Print.printName == 1)
                    {
                        p.AddText($"{customer.Title} {customer.FirstName} {customer.LastName}".Trim());
                        p.AddLineBreak();
                    }

                    if (!string.IsNullOrWhiteSpace(customer.CompanyName))
                    {
                        p.AddText(customer.CompanyName);
                        p.AddLineBreak();
                    }

                    // customer.Adress is dereferenced without a check, so a selected customer is
                    // expected to carry an Adress object; blank lines are skipped.
                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line1))
                    {
                        p.AddText(customer.Adress.Line1);
                        p.AddLineBreak();
                    }

                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line2))
                    {
                        p.AddText(customer.Adress.Line2);
                        p.AddLineBreak();
                    }

                    // The zip/city line is written only when City is set, so a zip code alone is
                    // never printed. Trim handles an empty zip code.
                    if (!string.IsNullOrWhiteSpace(customer.City))
                    {
                        p.AddText($"{customer.ZipCode} {customer.City}".Trim());
                    }

                }
                else if (Valnezo.Configuration.Core.adressForGuests)
                {
                    // With adressForGuests on and no customer selected, a non-blank free-text
                    // Kundenadresse replaces the generic guest label.
                    if (!string.IsNullOrWhiteSpace(Kundenadresse))
                        p.AddText(Kundenadresse);
                    else
                        p.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest);
                }
                else
                {
                    // Without a customer and without guest addresses, only the guest label is
                    // printed in the recipient frame.
                    p.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest);
                }

                // Sender details frame in the primary header, 11 cm from the left margin and 3.8
                // cm from the page top, so it repeats on each page beside the recipient frame.
                var invoiceFramePrimary = section.Headers.Primary.AddTextFrame();
                invoiceFramePrimary.Width = "7.0cm";
                invoiceFramePrimary.Left = "11cm";
                invoiceFramePrimary.RelativeHorizontal = RelativeHorizontal.Margin;
                invoiceFramePrimary.Top = "3.8cm";
                invoiceFramePrimary.RelativeVertical = RelativeVertical.Page;

                // Borderless two-column table whose widths add up to the frame's 7 cm (1.25 +
                // 5.75). Single-value rows set MergeRight = 1 to span both columns. Label/value
                // rows keep the short label in the narrow first column.
                table = invoiceFramePrimary.AddTable();
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Style = "TableRight";

                column = table.AddColumn();
                column.Width = "1.25cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn();
                column.Width = "5.75cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                // Each row repeats the same left alignment, empty shading and top vertical
                // alignment, so only the text and the merge decide its look.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Inh. Max Mustermann");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Musterstraße 1");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("12345 Musterstadt");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Tel.");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("0 12 34 - 56 78 90");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Fax");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("0 12 34 - 56 78 91");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("info@haendler.example");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                // Rows holding an empty paragraph act as vertical spacers between the contact,
                // bank and tax-number groups.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Berliner Volksbank");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("IBAN:");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("DE00 0000 0000 0000 0000 00");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("BIC:");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("BEVODEBB");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;


                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("St.-Nr.:");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("000/000/00000");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("UStID:");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("DE000000000");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;


                // The title is set with letter spacing through literal spaces, using the
                // "Headline1" style, and isRechnung picks the wording.
                section.AddParagraph(isRechnung ? $"R E C H N U N G" : "L I E F E R S C H E I N", "Headline1");

                // Info table with 1.3-point black borders. An invoice has four 4.25 cm columns and
                // a delivery note three 5.66 cm columns; both are about 17 cm wide (4 × 4.25 =
                // 17.00, 3 × 5.66 = 16.98). Every column gets 5 points of space above and below
                // its text.
                table = section.AddTable();
                table.Style = "Table";
                table.Borders.Color = Colors.Black;
                table.Borders.Width = 1.3;
                table.Rows.LeftIndent = 0;

                column = table.AddColumn(isRechnung ? "4.25cm" : "5.66cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;
                column = table.AddColumn(isRechnung ? "4.25cm" : "5.66cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;
                column = table.AddColumn(isRechnung ? "4.25cm" : "5.66cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;
                if (isRechnung)
                {
                    column = table.AddColumn("4.25cm");
                    column.Format.Alignment = ParagraphAlignment.Center;
                    column.Format.SpaceBefore = 5;
                    column.Format.SpaceAfter = 5;
                }

                // A single row whose cells shift by one for invoices. The invoice number takes
                // cell 0, and the delivery-note number, customer number and date move to cells
                // 1–3. On a delivery note those three fill cells 0–2.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Center;
                row.Shading.Color = Color.Empty;
                if (isRechnung)
                {
                    p = row.Cells[0].AddParagraph("Rechnung-Nr.");
                    p.AddLineBreak();
                    // Record.Invoice.Value throws InvalidOperationException when the record has no
                    // invoice id, so an invoice document requires a linked invoice. If
                    // Rechnung.NachId finds nothing, the ?. operator passes null instead of
                    // throwing.
                    p = row.Cells[0].AddParagraph(Rechnung.NachId(Record.Invoice.Value)?.NumberFormatted);
                    p.Format.Font.Bold = true;
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                }
                // Each info cell holds two paragraphs: a caption, then the value in bold.
                p = row.Cells[isRechnung ? 1 : 0].AddParagraph("Lieferschein-Nr.");
                p.AddLineBreak();
                p = row.Cells[isRechnung ? 1 : 0].AddParagraph(Record.NumberFormatted);
                p.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                p = row.Cells[isRechnung ? 2 : 1].AddParagraph("Kunden-Nr.");
                p.AddLineBreak();
                // Without a selected customer the fixed number "19999" is printed; otherwise the
                // LocalReference of the resolved, possibly parent, customer is used.
                p = row.Cells[isRechnung ? 2 : 1].AddParagraph(Parent.CurrentCustomer != null ? customer.LocalReference : "19999");
                p.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                p = row.Cells[isRechnung ? 3 : 2].AddParagraph("Datum / Uhrzeit");
                p.AddLineBreak();
                // The date uses the fixed pattern dd.MM.yyyy HH:mm. CreateDate.Value requires the
                // record to have a creation date, or it throws.
                p = row.Cells[isRechnung ? 3 : 2].AddParagraph(Record.CreateDate.Value.ToString("dd.MM.yyyy HH:mm"));
                p.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                // This borderless table is built only when it will have a row: a non-blank
                // Referenz, or any invoice, since invoices always get the payment-type row. The
                // two columns are 5 cm and 12 cm.
                if (!string.IsNullOrWhiteSpace(Referenz) | isRechnung)
                {
                    table = section.AddTable();
                    table.Style = "Table";
                    table.Borders.Color = Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;
                    table.Format.SpaceBefore = 15;
                    column = table.AddColumn("5cm");
                    column.Format.Alignment = ParagraphAlignment.Left;
                    column = table.AddColumn("12cm");
                    column.Format.Alignment = ParagraphAlignment.Left;

                    // The customer reference row uses 11-point text and appears on both document
                    // kinds.
                    if (!string.IsNullOrWhiteSpace(Referenz))
                    {
                        row = table.AddRow();
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        p = row.Cells[0].AddParagraph("Kundenreferenz:");
                        p.Format.Font.Size = 11;
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        p = row.Cells[1].AddParagraph(Referenz);
                        p.Format.Font.Size = 11;
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    }

                    // The payment-type row is invoice-only and set smaller, in 8 point, with 5
                    // points of space above.
                    if (isRechnung)
                    {
                        row = table.AddRow();
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        p = row.Cells[0].AddParagraph("Zahlungsart:");
                        p.Format.SpaceBefore = 5;
                        p.Format.Font.Size = 8;
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        p = row.Cells[1].AddParagraph(_b);
                        p.Format.SpaceBefore = 5;
                        p.Format.Font.Size = 8;
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    }
                }

                // Main item table with seven columns totalling 17 cm (0.75 + 1.5 + 1 + 5.75 + 3.5
                // + 3.5 + 1). In order they are position, quantity, unit, description, unit price,
                // line total and tax letter, and all cell indices 0–6 below follow this order.
                table = section.AddTable();
                table.Style = "Table";
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Format.SpaceBefore = 15;
                column = table.AddColumn("0.75cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("1.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("1cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("5.75cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("3.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("3.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;
                column = table.AddColumn("1cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                // HeadingFormat makes MigraDoc repeat this row at the top of every page the table
                // spans. On delivery notes the price captions stay empty, so the columns keep
                // their width.
                row = table.AddRow();
                row.HeadingFormat = true;
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = Color.Empty;
                row.Borders.Bottom.Width = 0.25;
                row.Borders.Bottom.Color = Colors.Black;
                row.Cells[0].AddParagraph("Pos.");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("Menge");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[2].AddParagraph("Eh");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Center;
                row.Cells[3].AddParagraph("Bezeichnung");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[4].AddParagraph(isRechnung ? "Einzelpreis" : "");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[5].AddParagraph(isRechnung ? "Gesamtpreis" : "");
                row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                if (isRechnung)
                {
                    // The tax header shows "USt" over "*Rabatt". Each invoice line's tax letter is
                    // followed by "*" when its article counts toward the customer discount.
                    p = row.Cells[6].AddParagraph("USt");
                    p.AddLineBreak();
                    p.AddText("*Rabatt");
                    p.Format.Font.Size = 6;
                }
                row.Cells[6].VerticalAlignment = VerticalAlignment.Top;

                // The first body row names the delivery note. Its number spans cells 0–2
                // (MergeRight 2), and "vom" plus the creation date spans cells 3–6 (MergeRight 3).
                row = table.AddRow();
                row.Format.SpaceBefore = "5mm";
                row.Format.SpaceAfter = "2mm";
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph(Record.NumberFormatted);
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 2;
                row.Cells[3].AddParagraph($"vom {Record.CreateDate.Value.ToString("dd.MM.yyyy")}");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[3].MergeRight = 3;

                // Running state for the item loop. sum and sumNet collect gross and rounded net
                // amounts. taxAbs maps a tax rate to the letter shown in the tax column, while
                // mwst, mwstnetto and mwstsum are per-rate accumulators handed to ApplyTax by ref.
                // discount collects the gross of discountable articles per rate. count drives
                // alternating shading, and positionsNummer numbers only article and fixed-price
                // lines.
                var count = 0;
                decimal sum = default;
                decimal sumNet = default;
                var taxAbs = new Dictionary<decimal, char>();
                var mwst = new Dictionary<decimal, decimal>();
                var mwstnetto = new Dictionary<decimal, decimal>();
                var mwstsum = new Dictionary<decimal, decimal>();
                var discount = new Dictionary<decimal, decimal>();
                var positionsNummer = 0;
                // Each cart item takes at most one path, tried in this order: subtotal marker
                // (invoices only), article, percentage discount on a base item, positive fixed
                // price. An item matching none of them adds no row and no amount.
                foreach (var item in Items)
                {
                    // The non-short-circuit & evaluates both operands. The marker row prints the
                    // running total so far, net or gross per convertNetPrice, and changes no
                    // total. On a delivery note such an item is not caught here and goes on to the
                    // checks below.
                    if (item.IsZws & isRechnung)
                    {
                        count++;
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[3].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Subtotal);
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].AddParagraph("");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[1].AddParagraph("");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph("");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                        // Because the marker reads sum or sumNet at this point, it shows only the
                        // items that come before it in Items, including their additives, fees and
                        // sub-items.
                        row.Cells[5].AddParagraph($"{(convertNetPrice ? sumNet : sum):C2}");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[6].AddParagraph("");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Top;

                        continue;
                    }

                    if (item.Artikel != null)
                    {
                        // Staffelpreis returns the gross unit price for this quantity; everything
                        // below derives from it.
                        var price = item.Artikel.Staffelpreis(item.Menge);

                        // For concrete with retarder, a surcharge is added to the unit price
                        // before multiplying by the quantity. When priceTypeAdditiv is "kg", the
                        // surcharge is the concrete's retarder weight times priceAdditiv;
                        // otherwise priceAdditiv is a flat amount. Example in kg mode: weight 2
                        // and priceAdditiv 3.50 turn a unit price of 80.00 into 87.00.
                        if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                        {
                            var preis = price;
                            var additiv = (Valnezo.Configuration.Terminal.priceTypeAdditiv == "kg") ? (Valnezo.LocalDatabase.Tables.Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Valnezo.Configuration.Terminal.priceAdditiv) : (Valnezo.Configuration.Terminal.priceAdditiv);
                            price = preis + additiv;
                        }

                        // The same quantity drives the line total, the fee multiplier and the
                        // portion split further down.
                        var menge = item.Menge;
                        var mwstProz = item.Artikel.Tax;
                        var priceBrut = price;
                        // Net values divide the gross by (1 + rate/100) and round to two places
                        // with Math.Round's default banker's rounding. Example: price 87.00 at 19
                        // % and Menge 2.5 give mengeSum 217.50 and mengeSumNetto 217.50 / 1.19 =
                        // 182.773… → 182.77. The line net is rounded from the line gross, not
                        // built from priceNetto × Menge.
                        var priceNetto = Math.Round(price / (1.00m + mwstProz / 100.00m), 2);
                        var mengeSum = price * menge;
                        var mengeSumNetto = Math.Round(price * menge / (1.00m + mwstProz / 100.00m), 2);

                        // Only the article's own line gross enters the discount base. Additives,
                        // fees and sub-items of the same item are not added.
                        if (item.Artikel.Discountable)
                        {
                            if (!discount.ContainsKey(mwstProz))
                                discount[mwstProz] = decimal.Zero;
                            discount[mwstProz] += mengeSum;
                        }

                        sum += mengeSum;
                        sumNet += mengeSumNetto;

                        // ApplyTax runs before any row is built because the tax cell reads
                        // taxAbs[mwstProz] right after. The ref dictionaries are the same
                        // instances for the whole document.
                        ApplyTax(mengeSum, mengeSumNetto, mwstProz, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                        // StaffelpreisValue yields the matching bulk-price tier or null. On
                        // invoices a tier adds a note with its minimum amount, the unit and the
                        // unit price.
                        var stairWayPrice = item.Artikel.StaffelpreisValue(item.Menge);

                        // Concrete articles, meaning a Beton or ExtendedBeton id that is set and
                        // not Guid.Empty, get an extended description and additive rows. All other
                        // articles take the plain branch. && binds tighter than ||, so each id is
                        // tested on its own.
                        if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty || item.Artikel.ExtendedBeton != null && item.Artikel.ExtendedBeton != Guid.Empty)
                        {
                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "2mm";
                            row.Format.SpaceAfter = "2mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = Color.Empty;
                            // The pre-increment numbers the line before printing it, so the first
                            // numbered line shows 1.
                            row.Cells[0].AddParagraph(++positionsNummer + "");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            // Quantity is formatted with N2, so 2.5 prints as 2.50 with the
                            // current culture's separators.
                            row.Cells[1].AddParagraph($"{item.Menge:N2}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[2].AddParagraph($"{item.Artikel.Unit}");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                            p = row.Cells[3].AddParagraph($"{item.Artikel.Name}");
                            if (stairWayPrice != null & isRechnung)
                            {
                                p.AddLineBreak();
                                p.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, stairWayPrice.MinAmount, item.Artikel.Unit, (convertNetPrice) ? (priceNetto) : (priceBrut)));
                            }
                            if (isRechnung)
                            {
                                p.AddLineBreak();
                                // The invoice detail line uses the fixed unit text "m³" instead of
                                // Artikel.Unit.
                                p.AddText($"{item.Menge:N2} m³ x {(convertNetPrice ? priceNetto : priceBrut):C2}");
                            }
                            // Delivery-mode note: AtOnce takes precedence over VariableMenge;
                            // otherwise the quantity per portion is printed. Example: Menge 6 and
                            // Portionen 3 give 2 per portion. Portionen 0 makes this decimal
                            // division throw DivideByZeroException.
                            if (item.BetonProperties.AtOnce)
                            {
                                p.AddLineBreak();
                                p.AddText($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce}");
                            }
                            else if (item.BetonProperties.VariableMenge)
                            {
                                p.AddLineBreak();
                                p.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount);
                            }
                            else
                            {
                                p.AddLineBreak();
                                p.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions, item.BetonProperties.Portionen, item.Menge / item.BetonProperties.Portionen));
                            }

                            // The water value is printed divided by 10, for example 125 as 12.5,
                            // and only when it is not zero.
                            if (item.BetonProperties.Water != 0)
                            {
                                p.AddLineBreak();
                                p.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount, item.BetonProperties.Water / 10m));
                            }

                            //Zusatzangaben Beton
                            if (item.BetonProperties.Verzoegerer)
                            {
                                p.AddLineBreak();
                                p.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive);
                            }                           

                            row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                            // Unit price and line total follow convertNetPrice on invoices; on
                            // delivery notes the cells stay empty.
                            row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (priceNetto) : (priceBrut)):C2}" : "");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[5].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (mengeSumNetto) : (mengeSum)):C2}" : "");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            // Tax cell: the rate's letter from taxAbs followed by "*" for
                            // discountable articles or a space otherwise.
                            row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[mwstProz]}{(item.Artikel.Discountable ? "*" : " ")}" : "");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;

                            // Each additive becomes its own row and amount: BasePriceFactor is the
                            // quantity, BasePriceValue the unit price and Price the line gross. It
                            // is taxed at the article's rate. Example: Price 11.90 at 19 % gives a
                            // net of 10.00.
                            foreach (var add in item.Additive)
                            {
                                var menge2 = add.BasePriceFactor;
                                var mwstProz2 = item.Artikel.Tax;
                                var priceBrut2 = add.BasePriceValue;
                                var priceNetto2 = Math.Round(add.BasePriceValue / (1.00m + mwstProz / 100.00m), 2);
                                var mengeSum2 = add.Price;
                                var mengeSumNetto2 = Math.Round(add.Price / (1.00m + mwstProz / 100.00m), 2);

                                sum += mengeSum2;
                                sumNet += mengeSumNetto2;

                                ApplyTax(mengeSum2, mengeSumNetto2, mwstProz2, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                                count++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "2mm";
                                row.Format.SpaceAfter = "2mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                // Sub-rows shade by parity of count after incrementing, so odd
                                // counts are light gray and even counts are plain; main rows
                                // always stay plain.
                                row.Shading.Color = count % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph("");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                                row.Cells[1].AddParagraph(isRechnung ? $"{menge2:N2}" : "");
                                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                                row.Cells[2].AddParagraph($"{add.BasePriceUnit}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                                p = row.Cells[3].AddParagraph($"{add.Name}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                                row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (priceNetto2) : (priceBrut2)):C2}" : "");
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                                row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[5].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (mengeSumNetto2) : (mengeSum2)):C2}" : "");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                                row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[mwstProz2]}{(item.Artikel.Discountable ? "*" : " ")}" : "");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                                // Sub-rows get no bottom border so they read as part of the line
                                // above.
                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;
                            }
                        }
                        else
                        {
                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "2mm";
                            row.Format.SpaceAfter = "2mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = Color.Empty;
                            row.Cells[0].AddParagraph(++positionsNummer + "");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].AddParagraph($"{item.Menge:N2}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[2].AddParagraph($"{item.Artikel.Unit}");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                            p = row.Cells[3].AddParagraph($"{item.Artikel.Name}");

                            if (stairWayPrice != null & isRechnung)
                            {
                                p.AddLineBreak();
                                p.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, stairWayPrice.MinAmount, item.Artikel.Unit, (convertNetPrice) ? (priceNetto) : (priceBrut)));
                            }

                            row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (priceNetto) : (priceBrut)):C2}" : "");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[5].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (mengeSumNetto) : (mengeSum)):C2}" : "");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[mwstProz]}{(item.Artikel.Discountable ? "*" : " ")}" : "");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                        }

                        // Article-level fees. A positive FixedPrice wins over Percentage. Fixed
                        // fees cost FixedPrice once, or FixedPrice × Menge when Mengenabhaengig is
                        // set. Percentage fees take their share of the article's line gross
                        // mengeSum. Example: mengeSum 217.50 at 4 % gives 8.70 gross and 8.70 /
                        // 1.19 → 7.31 net. A fee with neither value positive still adds a
                        // zero-amount row.
                        foreach (var fee in item.Gebühren)
                        {
                            decimal itemAmount = default;
                            var feeTax = item.Artikel.Tax;
                            decimal itemBasePriceBrut = default;
                            decimal itemBasePriceNetto = default;
                            decimal itemPriceBrut = default;
                            decimal itemPriceNetto = default;

                            if (fee.FixedPrice > decimal.Zero)
                            {
                                itemAmount = fee.Mengenabhaengig ? item.Menge : decimal.One;
                                itemBasePriceBrut = fee.FixedPrice;
                                itemBasePriceNetto = Math.Round(fee.FixedPrice / (1.00m + feeTax / 100.00m), 2);
                                itemPriceBrut = fee.FixedPrice * itemAmount;
                                itemPriceNetto = Math.Round((fee.FixedPrice * itemAmount) / (1.00m + feeTax / 100.00m), 2);
                            }
                            else if (fee.Percentage > decimal.Zero)
                            {
                                itemAmount = fee.Percentage / 100m;
                                itemBasePriceBrut = mengeSum;
                                itemBasePriceNetto = Math.Round((mengeSum) / (1.00m + feeTax / 100.00m), 2);
                                itemPriceBrut = mengeSum * itemAmount;
                                itemPriceNetto = Math.Round(((mengeSum) * itemAmount) / (1.00m + feeTax / 100.00m), 2);
                            }

                            sum += itemPriceBrut;
                            sumNet += itemPriceNetto;

                            ApplyTax(itemPriceBrut, itemPriceNetto, feeTax, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "1mm";
                            row.Format.SpaceAfter = "1mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            // Fee rows share the same count as additive rows, so shading keeps
                            // alternating across both kinds.
                            row.Shading.Color = count % 2 == 0 ? Color.Empty : Colors.LightGray;
                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            // The quantity column shows the multiplier for fixed fees and the
                            // percentage for percentage fees (itemAmount × 100, e.g. 4.00), with
                            // "%" as the unit.
                            row.Cells[1].AddParagraph($"{(fee.FixedPrice > decimal.Zero ? itemAmount : itemAmount * 100):N2}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[2].AddParagraph(fee.FixedPrice > decimal.Zero ? "" : "%");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                            p = row.Cells[3].AddParagraph($"{fee.Name}");
                            row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (itemBasePriceNetto) : (itemBasePriceBrut)):C2}" : "");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[5].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (itemPriceNetto) : (itemPriceBrut)):C2}" : "");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[feeTax]}{(item.Artikel.Discountable ? "*" : " ")}" : "");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                            row.Borders.Bottom.Width = 0;
                            row.Borders.Bottom.Color = Colors.Transparent;
                        }

                        // Sub-items: the Curreny unit counts Value once, and Percent takes
                        // Amount/100 of Value. Any other unit leaves amount at 0, so the row shows
                        // Value as its unit price but adds 0 to every total. Example: Value 50
                        // with Percent and Amount 10 gives 5.00 gross and 4.20 net at 19 %.
                        foreach (var subItem in item.SubItems)
                        {
                            decimal amount = default;
                            var subTax = item.Artikel.Tax;
                            decimal basePriceBrut = default;
                            decimal basePriceNetto = default;
                            decimal subPriceBrut = default;
                            decimal subPriceNetto = default;

                            if (subItem.Unt == CartItem.SubItem.SubItemUnit.Curreny)
                            {
                                amount = 1;
                            }
                            else if (subItem.Unt == CartItem.SubItem.SubItemUnit.Percent)
                            {
                                amount = subItem.Amount / 100m;
                            }

                            basePriceBrut = subItem.Value;
                            basePriceNetto = Math.Round(subItem.Value / (1.00m + subTax / 100.00m), 2);
                            subPriceBrut = basePriceBrut * amount;
                            subPriceNetto = Math.Round((basePriceBrut * amount) / (1.00m + subTax / 100.00m), 2);

                            sum += subPriceBrut;
                            sumNet += subPriceNetto;

                            ApplyTax(subPriceBrut, subPriceNetto, subTax, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "1mm";
                            row.Format.SpaceAfter = "1mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = count % 2 == 0 ? Color.Empty : Colors.LightGray;
                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            // Percent sub-items display the percentage again (amount × 100);
                            // currency sub-items display 1.00.
                            row.Cells[1].AddParagraph($"{(subItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? amount * 100 : amount):N2}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[2].AddParagraph(subItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? "%" : "");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                            p = row.Cells[3].AddParagraph($"{subItem.Name}");
                            row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (basePriceNetto) : (basePriceBrut)):C2}" : "");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[5].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (subPriceNetto) : (subPriceBrut)):C2}" : "");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[subTax]}{(item.Artikel.Discountable ? "*" : " ")}" : "");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                            row.Borders.Bottom.Width = 0;
                            row.Borders.Bottom.Color = Colors.Transparent;
                        }

                        // Ends the article path, so the branches below never see an item that has
                        // an Artikel.
                        continue;
                    }

                    // Percentage discount on another cart item, with a negative multiplier:
                    // Percent 10 gives -0.10. The base is the base item's tier price × quantity
                    // when it has an article, else its FixedPrice. With neither, the base is 0 and
                    // the line is 0. The base item's additives and fees are not part of the base.
                    if (item.Percent > decimal.Zero)
                    {
                        var itemAmount = -item.Percent / 100.0m;
                        decimal itemPrice = default;
                        decimal itemPriceNet = default;
                        decimal itemStck = default;
                        decimal itemStckNet = default;
                        decimal itemTax = default;

                        if (item.BaseItem.Artikel != null)
                        {
                            itemTax = item.BaseItem.Artikel.Tax;
                            itemPrice = item.BaseItem.Artikel.Staffelpreis(item.BaseItem.Menge) * item.BaseItem.Menge;
                            // itemStck is the net base, shown in net mode as the discount's unit
                            // price; the gross base itemPrice is shown otherwise.
                            itemStck = Math.Round(itemPrice / (1.00m + itemTax / 100.00m), 2);
                        }
                        else if (item.BaseItem.FixedPrice > decimal.Zero)
                        {
                            itemTax = item.BaseItem.Tax;
                            itemPrice = item.BaseItem.FixedPrice;
                            itemStck = Math.Round(itemPrice / (1.00m + itemTax / 100.00m), 2);
                        }

                        // itemPriceNet holds the negative gross amount and itemStckNet the
                        // negative net amount. Example: a base of 217.50 at 19 % with 10 % gives
                        // -21.75 and -21.75 / 1.19 = -18.277… → -18.28.
                        itemPriceNet = itemPrice * itemAmount;
                        itemStckNet = Math.Round((itemPrice * itemAmount) / (1.00m + itemTax / 100.00m), 2);

                        sum += itemPriceNet;
                        sumNet += itemStckNet;

                        ApplyTax(itemPriceNet, itemStckNet, itemTax, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                        // A discountable base article's entry in discount is lowered by the
                        // negative amount, so the customer discount later applies to the reduced
                        // base: 200.00 less 20.00 leaves 180.00, and 5 % of that is -9.00. The +=
                        // reads an existing entry, which the article path creates when the base
                        // article comes earlier in Items.
                        if (item.BaseItem.Artikel != null && item.BaseItem.Artikel.Discountable)
                        {
                            discount[itemTax] += itemPriceNet;
                        }

                        // On delivery notes the discount still changes every total but gets no
                        // row.
                        if (isRechnung)
                        {
                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "2mm";
                            row.Format.SpaceAfter = "2mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = Color.Empty;
                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[3].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Discount);
                            row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].AddParagraph($"{(convertNetPrice ? itemStck : itemPrice):C2}");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[1].AddParagraph($"{item.Percent:N2}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[2].AddParagraph($"%");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].AddParagraph($"{(convertNetPrice ? itemStckNet : itemPriceNet):C2}");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            // The trailing space keeps the tax cell the same width as lines
                            // without the discount asterisk.
                            row.Cells[6].AddParagraph($"{taxAbs[itemTax]} ");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                        }
                        continue;
                    }

                    // Remaining items with a positive FixedPrice become a numbered line with
                    // quantity 1, taxed at item.Tax. Zero or negative values are skipped without a
                    // row or amount.
                    if (item.FixedPrice <= decimal.Zero)
                        continue;
                    else
                    {
                        var itemAmount = decimal.One;
                        var itemTax = item.Tax;
                        var itemBasePriceBrut = item.FixedPrice;
                        var itemBasePriceNetto = Math.Round(item.FixedPrice / (1.00m + itemTax / 100.00m), 2);
                        var itemPriceBrut = itemBasePriceBrut * itemAmount;
                        var itemPriceNetto = Math.Round((itemBasePriceBrut * itemAmount) / (1.00m + itemTax / 100.00m), 2);

                        sum += itemPriceBrut;
                        sumNet += itemPriceNetto;

                        ApplyTax(itemPriceBrut, itemPriceNetto, itemTax, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                        count++;
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        row.Cells[0].AddParagraph(++positionsNummer + "");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[3].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FixedPrice);
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].AddParagraph(isRechnung ? $"{((convertNetPrice) ? (itemBasePriceNetto) : (itemBasePriceBrut)):C2}" : "");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[1].AddParagraph($"{itemAmount:N2}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph("");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[5].AddParagraph($"{(convertNetPrice ? itemPriceNetto : itemPriceBrut):C2}");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[6].AddParagraph(isRechnung ? $"{taxAbs[itemTax]}" : "");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                    }
                }

                // Invoice-only. An empty row spanning cells 0–5 draws a rule, then the subtotal of
                // all item lines comes before customer discounts and cart fees. count is reset so
                // the shading of the following rows starts fresh.
                if (isRechnung)
                {
                    row = table.AddRow();
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].MergeRight = 5;
                    row.Borders.Bottom.Width = 0.25;
                    row.Borders.Bottom.Color = Colors.Black;

                    row = table.AddRow();
                    row.Format.SpaceBefore = "2mm";
                    row.Format.SpaceAfter = "2mm";
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph("Zwischensumme:");
                    row.Cells[0].MergeRight = 4;
                    row.Cells[5].AddParagraph($"{(convertNetPrice ? sumNet : sum):C2}");
                    // The subtotal follows convertNetPrice like the line totals above it.
                    row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                    row.Cells[6].AddParagraph("");
                    row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                    count = 0;
                }

                // Customer discount with one row per tax rate in discount. Example: discount {19:
                // 180.00} and Discount 5 give -9.00 gross and -9.00 / 1.19 = -7.563… → -7.56 net.
                // It uses the selected customer's own Discount, not the resolved parent's. Rates
                // with no discountable articles get no row.
                if (Parent.CurrentCustomer != null && Parent.CurrentCustomer.Discount > decimal.Zero)
                {
                    foreach (var item in discount)
                    {
                        var itemAmount = -Parent.CurrentCustomer.Discount / 100.0m;
                        var itemStck = item.Key;
                        var itemPrice = item.Value;
                        var itemStckNet = Math.Round(item.Value / (1.00m + item.Key / 100.00m), 2);
                        var itemPriceNet = itemPrice * itemAmount;
                        var itemStckNetNet = Math.Round((itemPrice * itemAmount) / (1.00m + itemStck / 100.00m), 2);

                        sum += itemPriceNet;
                        sumNet += itemStckNetNet;

                        ApplyTax(itemPriceNet, itemStckNetNet, itemStck, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                        if (isRechnung)
                        {
                            count++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "2mm";
                            row.Format.SpaceAfter = "2mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = Color.Empty;
                            // The label carries "*" to tie this row to the lines marked with an
                            // asterisk; the unit-price cell shows only "-".
                            row.Cells[0].AddParagraph($"-{Parent.CurrentCustomer.Discount} % Rabatt auf *");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[0].MergeRight = 3;
                            row.Cells[4].AddParagraph("-");
                            row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[5].AddParagraph($"{(convertNetPrice ? itemStckNetNet : itemPriceNet):C2}");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                            row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[6].AddParagraph($"{taxAbs[item.Key]}");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                        }
                    }
                }

                // Percentage cart fees are all computed from this snapshot of the gross total
                // after customer discounts, so they do not compound. With sum 190.00, a 2 % fee
                // and a 3 % fee give 3.80 and 5.70. The base stays gross even in net mode.
                var itemAccumulationLocal = sum;
                foreach (var item in AusgewählteGebühren)
                {
                    decimal itemAmount = default;
                    // Cart-level fees are always taxed at Core.baseTax, whatever rates the items
                    // use.
                    var itemBaseTax = Core.baseTax;
                    decimal itemPriceBrut = default;
                    decimal itemPriceNetto = default;
                    decimal itemTotalBrut = default;
                    decimal itemTotalNetto = default;

                    if (item.FixedPrice > decimal.Zero)
                    {
                        itemAmount = decimal.One;
                        itemPriceBrut = item.FixedPrice;
                        itemPriceNetto = Math.Round(item.FixedPrice / (1.00m + itemBaseTax / 100.00m), 2);
                        itemTotalBrut = item.FixedPrice;
                        itemTotalNetto = Math.Round((item.FixedPrice) / (1.00m + itemBaseTax / 100.00m), 2);
                    }
                    else if (item.Percentage > decimal.Zero)
                    {
                        // The unit price column shows the whole base amount, and the line total is
                        // its share. Example: base 190.00 at 3 % gives a unit price of 190.00 and
                        // a total of 5.70.
                        itemAmount = item.Percentage / 100m;
                        itemPriceBrut = itemAccumulationLocal;
                        itemPriceNetto = Math.Round((itemAccumulationLocal) / (1.00m + itemBaseTax / 100.00m), 2);
                        itemTotalBrut = itemAccumulationLocal * itemAmount;
                        itemTotalNetto = Math.Round((itemAccumulationLocal * itemAmount) / (1.00m + itemBaseTax / 100.00m), 2);
                    }

                    sum += itemTotalBrut;
                    sumNet += itemTotalNetto;

                    ApplyTax(itemTotalBrut, itemTotalNetto, itemBaseTax, ref taxAbs, ref mwst, ref mwstnetto, ref mwstsum);

                    if (isRechnung)
                    {
                        count++;
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = count % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        // Quantity shows "1" for fixed fees or the raw Percentage value for
                        // percentage fees.
                        row.Cells[1].AddParagraph(item.FixedPrice > decimal.Zero ? "1" : $"{item.Percentage}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph(item.FixedPrice > decimal.Zero ? "" : "%");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[3].AddParagraph($"{item.Name}");
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].AddParagraph($"{((convertNetPrice) ? (itemPriceNetto) : (itemPriceBrut)):C2}");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[5].AddParagraph($"{((convertNetPrice) ? (itemTotalNetto) : (itemTotalBrut)):C2}");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[6].AddParagraph($"{taxAbs[Core.baseTax]}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                    }
                }

                // Applies to whichever row was added last: the last cart-fee row, otherwise the
                // last discount row or the subtotal row. This draws a rule above the net total.
                if (isRechnung)
                {
                    row.Borders.Bottom.Width = 0.25;
                    row.Borders.Bottom.Color = Colors.Black;
                }

                if (isRechnung)
                {
                    row = table.AddRow();
                    row.Format.SpaceBefore = "2mm";
                    row.Format.SpaceAfter = "2mm";
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph("Nettosumme:");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[0].MergeRight = 4;
                    // Nettosumme always prints the rounded net sum, whatever convertNetPrice says.
                    row.Cells[5].AddParagraph($"{sumNet:C2}");
                    row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                    row.Cells[6].AddParagraph("");
                    row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                }

                // One tax row per rate in taxAbs, with that rate's amount from mwstsum. accum
                // totals these amounts for the gross recomputation below, so every rate in taxAbs
                // is expected to have a mwstsum entry.
                decimal accum = 0;
                foreach (var item in taxAbs)
                {
                    var sum3 = mwstsum[item.Key];
                    accum += sum3;

                    if (isRechnung)
                    {
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        // The label shows the rate followed by its tax letter, matching the
                        // letters in the item rows' tax column.
                        row.Cells[0].AddParagraph($"+ {item.Key} % USt {item.Value}");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[0].MergeRight = 4;
                        row.Cells[5].AddParagraph($"{sum3:C2}");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[6].AddParagraph("");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                    }
                }

                // In net mode the gross total is rebuilt as rounded net plus the listed tax
                // amounts instead of the summed line grosses. The printed Bruttosumme then equals
                // Nettosumme plus the tax rows, while the summed gross can differ by cents from
                // per-line rounding.
                if (convertNetPrice)
                    sum = sumNet + accum;

                // The rule goes under the last tax row, or under Nettosumme when taxAbs is empty.
                if (isRechnung)
                {
                    row.Borders.Bottom.Width = 0.25;
                    row.Borders.Bottom.Color = Colors.Black;

                    row = table.AddRow();
                    row.Format.SpaceBefore = "2mm";
                    row.Format.SpaceAfter = "2mm";
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Format.Font.Bold = true;
                    row.Shading.Color = Color.Empty;
                    // The label is bolded both through the row format and on its own paragraph.
                    row.Cells[0].AddParagraph("Bruttosumme:").Format.Font.Bold = true;
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[0].MergeRight = 4;
                    row.Cells[5].AddParagraph($"{sum:C2}");
                    row.Cells[5].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[5].Format.Alignment = ParagraphAlignment.Right;
                    row.Cells[6].AddParagraph("");
                    row.Cells[6].VerticalAlignment = VerticalAlignment.Top;
                }

                // Delivery notes end with 6-point terms text, then a signature area instead of
                // totals.
                if (!isRechnung)
                {
                    p = section.AddParagraph();
                    p.Format.SpaceBefore = "0.5cm";
                    p.AddFormattedText("Unsere allgemeinen Geschäftsbedingungen sind Vertragsinhalt und gelten spätestens durch die Annahme der Lieferung als anerkannt.", TextFormat.NoUnderline);
                    p.AddLineBreak();
                    p.AddFormattedText("Prüfen Sie Ihr zulässiges Gesamtgewicht! Sie tragen die alleinige Verantwortung für jede Überladung.", TextFormat.NoUnderline);
                    p.Format.Font.Size = 6;

                    // Five-column signature table (2 + 6 + 2 + 6 + 2 = 18 cm). Cells 1 and 3 carry
                    // bottom borders that act as signature lines, and the outer and middle cells
                    // are spacers.
                    table = section.AddTable();
                    table.Borders.Color = Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;
                    table.Style = "Table";
                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Center;
                    column = table.AddColumn();
                    column.Width = "6cm";
                    column.Format.Alignment = ParagraphAlignment.Center;
                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Center;
                    column = table.AddColumn();
                    column.Width = "6cm";
                    column.Format.Alignment = ParagraphAlignment.Center;
                    column = table.AddColumn();
                    column.Width = "2cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Center;
                    row.Shading.Color = Color.Empty;
                    // The 3 cm row height reserves room above the signature lines.
                    row.Height = "3cm";
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    // With a captured signature, cell 1 gets an image loaded from the path held in
                    // the string resource, then the signature bitmap. The signature is first
                    // written to a temp PNG that is overwritten on each call, then sized to 5 cm
                    // with a locked aspect ratio and WrapStyle.Through.
                    if (Unterschrift != null)
                    {
                        row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Product));
                        tmpImgPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-unterschrift.png");

                        Unterschrift.Save(tmpImgPath, System.Drawing.Imaging.ImageFormat.Png);
                        graphics = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile(tmpImgPath));
                        graphics.Height = "5cm";
                        graphics.Width = "5cm";
                        graphics.LockAspectRatio = true;
                        graphics.RelativeVertical = RelativeVertical.Line;
                        graphics.RelativeHorizontal = RelativeHorizontal.Margin;
                        graphics.Top = ShapePosition.Top;
                        graphics.Left = ShapePosition.Left;
                        graphics.WrapFormat.Style = WrapStyle.Through;
                    }
                    else
                    {
                        row.Cells[2].AddParagraph("");
                    }

                    row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[1].Borders.Bottom.Color = Colors.Black;
                    row.Cells[1].Borders.Bottom.Width = 0.25;
                    row.Cells[2].AddParagraph("");
                    row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[3].AddParagraph("");
                    row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[3].Borders.Bottom.Color = Colors.Black;
                    row.Cells[3].Borders.Bottom.Width = 0.25;
                    row.Cells[4].AddParagraph("");
                    row.Cells[4].VerticalAlignment = VerticalAlignment.Top;

                    // Caption row: the customer caption goes under cell 1 and the cashier caption
                    // under cell 3.
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Center;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCustomer);
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[2].AddParagraph("");
                    row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[3].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCashier);
                    row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                    row.Cells[4].AddParagraph("");
                    row.Cells[4].VerticalAlignment = VerticalAlignment.Top;

                    // A centred 6-point closing note below the signature captions, with 0.5 cm of
                    // space above it.
                    p = section.AddParagraph();
                    p.Format.SpaceBefore = "0.5cm";
                    p.Format.Alignment = ParagraphAlignment.Center;
                    p.AddFormattedText("Coronabedingt auch ohne Unterschrift gültig", TextFormat.NoUnderline);
                    p.Format.Font.Size = 6;

                }
            }
        }
    }
}
