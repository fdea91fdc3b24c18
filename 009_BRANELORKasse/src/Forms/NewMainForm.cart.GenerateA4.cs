/*
 * Builds an A4 delivery note as a PDF with MigraDocCore for the cart's current record and returns
 * the path of the file, which is written to a "Quasimix" folder under the system temp path.
 * GenerateLieferscheinA4PDF first sets up styles, the page header (logo, and an info table with
 * page numbers, dates and document numbers) and the address frame. It then walks Items once,
 * adding position rows while keeping gross and net running sums and per-rate tax totals through
 * ApplyTax. After that come customer discount rows, selected fees, an offset row for invoice
 * payments, the net, tax and grand total rows, optional notices and custom columns, and signature
 * lines, and the document is then rendered. Price cells and price-bearing rows follow one
 * recurring test: they are hidden when Configuration.Print.Lieferscheine.ShowPrices is off and the
 * payment type is Invoice.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm

    {
        internal partial class cart
        {
            /// <summary>
            /// Returns the full path of the rendered PDF. The file name is built from the
            /// Lieferscheinnummer argument, while the PDF title and the delivery number row use
            /// Record.NumberFormatted. The method reads cart state such as Items, Bezahlung,
            /// ExtendedBezahlung, Referenz, Kennzeichen, Unterschrift and AusgewählteGebühren, and
            /// reads the customer through Parent.CurrentCustomer. Record.CreateDate must have a
            /// value, because several rows read CreateDate.Value and reading Value on an empty
            /// nullable throws.
            /// </summary>
            internal string GenerateLieferscheinA4PDF(string Lieferscheinnummer)
            {
                // Layout 1 or the forceselbera flag hands the whole job to the Selbera
                // variant. Nothing below runs in that case, so changes here do not reach that
                // layout.
                if (Configuration.Print.Layout == 1 || forceselbera) return GenerateLieferscheinA4PDFSelbera(Lieferscheinnummer);

                // Net prices are used when either the net-prices setting or the e-invoice setting
                // is on. From here on, every unit price, line total and subtotal in the position
                // table takes its net or gross variant from this flag. When the flag is set, the
                // final total is also rebuilt from the net sum plus tax.
                bool UseNetPrices = Configuration.Core.documentNetPrices || Configuration.Core.eRechnungActive;

                // When a current customer exists, the record that Kunde.NachId returns for that
                // customer's Parent takes its place, and the current customer itself is used when
                // that lookup returns null. The address block and customer number use this
                // resolved record. The pickup name and tax identifier rows further down read
                // Parent.CurrentCustomer directly, so those rows can show a different record than
                // the address.
                Kunde customer = Parent.CurrentCustomer == null ? null : Kunde.NachId(Parent.CurrentCustomer.Parent) ?? Parent.CurrentCustomer;

                string paymentName = "";

                // Only the three listed payment types get a label here. Any other value leaves
                // paymentName empty unless an extended payment is set just below.
                switch (Bezahlung)
                {
                    case PaymentType.Bar: paymentName = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCash; break;
                    case PaymentType.Card: paymentName = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCard; break;
                    case PaymentType.Invoice: paymentName = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentInvoice; break;
                }

                // An extended payment method replaces the standard label whatever Bezahlung holds,
                // and its Name is what the payment row in the header prints.
                if (ExtendedBezahlung != null) paymentName = ExtendedBezahlung.Name;

                var document = new Document();
                Paragraph paragraph;
                // These MigraDoc handles are reused for every table, column and row in the method.
                // Each one always points at the most recently added object, so the property
                // setters that follow an Add call always configure that new object.
                MigraDocCore.DocumentObjectModel.Tables.Table table;
                MigraDocCore.DocumentObjectModel.Tables.Column column;
                MigraDocCore.DocumentObjectModel.Tables.Row row;
                MigraDocCore.DocumentObjectModel.Style style;

                // This first headline value is never printed. The headline is chosen again from
                // the payment type and the extended payment after the info table is built.
                var lblString = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryList;
                // The temp folder is created up front because the logo image, the signature image
                // and the final PDF are all written into it, and File.WriteAllBytes throws when
                // the target folder does not exist.
                var tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
                if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
                // The delivery number label has every colon removed before it becomes part of the
                // PDF title, so a label ending in a colon is followed directly by a space and the
                // formatted record number.
                document.Info.Title = $"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo.Replace(":", "")} {Record.NumberFormatted}";
                // The 6.5cm top margin keeps body text below the header content, which is
                // positioned relative to the page. The 4.5cm bottom margin leaves room for the
                // optional footer text.
                document.DefaultPageSetup.TopMargin = "6.5cm";
                document.DefaultPageSetup.BottomMargin = "4.5cm";
                // Every style added below is based on "Normal", so setting the Verdana font here
                // gives the same font to all of them unless one overrides it.
                style = document.Styles["Normal"];
                style.Font.Name = "Verdana";

                // The header style gets a right tab at 16cm and the footer style a centred tab at
                // 8cm. Paragraphs in the header and footer inherit these tab stops.
                style = document.Styles["Header"];
                style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
                style = document.Styles["Footer"];
                style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

                // TableRight is the 7pt style for the info table in the page header. The 7pt
                // "Table" style added further down serves the position table and the trailing
                // tables.
                style = document.Styles.AddStyle("TableRight", "Normal");
                style.Font.Size = 7;

                // Headline1's 2.5cm space before pushes the document title down past the address
                // frame. Body text starts at the 6.5cm top margin, while the frame sits 5.0cm from
                // the page top and is 3.0cm tall.
                style = document.Styles.AddStyle("Headline1", "Normal");
                style.Font.Size = 16;
                style.ParagraphFormat.SpaceBefore = "2.5cm";

                // Headline2 is defined with 0.25cm space above and below. The rest of this method
                // never assigns it to a paragraph.
                style = document.Styles.AddStyle("Headline2", "Normal");
                style.Font.Size = 12;
                style.ParagraphFormat.SpaceBefore = "0.25cm";
                style.ParagraphFormat.SpaceAfter = "0.25cm";

                style = document.Styles.AddStyle("Table", "Normal");
                style.Font.Size = 7;

                // The Reference style carries a 16cm right tab, matching the header tab, and 5mm
                // spacing on both sides.
                style = document.Styles.AddStyle("Reference", "Normal");
                style.ParagraphFormat.SpaceBefore = "5mm";
                style.ParagraphFormat.SpaceAfter = "5mm";
                style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);

                // All content goes into one section, so its primary header and footer, and the
                // repeating table heading rows, apply to every page of the note.
                Section section = document.AddSection();

                // The logo is printed only when a base64 logo string is configured and the
                // header-logo option for delivery notes is on.
                if (Configuration.Print.Common.Logo.Length > 0 && Configuration.Print.Lieferscheine.PrintKopflogo)
                {
                    // The configured base64 logo is decoded and written to a fixed file name, so
                    // every call overwrites the same temp image before the header image is loaded
                    // from it.
                    var imageBytes = Convert.FromBase64String(Configuration.Print.Common.Logo);
                    tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
                    File.WriteAllBytes(tempPath, imageBytes);

                    var shpLogo = section.Headers.Primary.AddImage(Valnezo.Bills.PdfImage.FromFile(tempPath));
                    // The logo is decoded a second time only to read its size. The using block
                    // disposes that object as soon as the ratio has been taken.
                    using (var stream = Global.FromBase64String(Configuration.Print.Common.Logo))
                    {
                        // When Width / Height evaluates to more than 2, the logo is treated as
                        // wide and its width is fixed at 7.5cm; otherwise its height is fixed at
                        // 2.5cm. With the aspect ratio locked, the other side follows. For
                        // example, a 600 by 100 image has ratio 6 and becomes 7.5cm wide and
                        // 1.25cm high.
                        var ratio = stream.Width / stream.Height;
                        if (ratio > 2) shpLogo.Width = "7.5cm";
                        else shpLogo.Height = "2.5cm";
                    }
                    shpLogo.LockAspectRatio = true;
                    // Anchoring to the page top and the left margin, with top-bottom wrapping,
                    // places the logo in the area above the top margin. Because the logo belongs
                    // to the primary header, it repeats on every page.
                    shpLogo.RelativeVertical = RelativeVertical.Page;
                    shpLogo.RelativeHorizontal = RelativeHorizontal.Margin;
                    shpLogo.Top = ShapePosition.Top;
                    shpLogo.Left = ShapePosition.Left;
                    shpLogo.WrapFormat.Style = WrapStyle.TopBottom;
                }
                // The footer text is a template in which each bracketed placeholder is replaced by
                // the matching company or division setting; for example, "[devision_city]" becomes
                // Configuration.Core.DevisionCity. Placeholders that are not in this Replace chain
                // are printed as written.
                if (Configuration.Print.Lieferscheine.PrintFusstext)
                {
                    paragraph = section.Footers.Primary.AddParagraph();
                    paragraph.AddText(Configuration.Print.Lieferscheine.Fusstext.Replace("[company_name]", Configuration.Terminal.companyName).Replace("[devision_name]", Configuration.Core.DevisionName).Replace("[devision_address]", Configuration.Core.DevisionAdress).Replace("[devision_street]", Configuration.Core.DevisionStreet).Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber).Replace("[devision_zipcode]", Configuration.Core.DevisionZip).Replace("[devision_city]", Configuration.Core.DevisionCity).Replace("[devision_ustid]", Configuration.Core.DevisionUstid));
                    // The footer paragraph is set in 9pt and justified, so a long footer template
                    // spreads across the full line width.
                    paragraph.Format.Font.Size = 9;
                    paragraph.Format.Alignment = ParagraphAlignment.Justify;
                }

                // The address frame sits 5.0cm from the page top on the left margin and is 7.0cm
                // wide and 3.0cm high. It is added to the section body rather than the header.
                var frame = section.AddTextFrame();
                frame.Height = "3.0cm";
                frame.Width = "7.0cm";
                frame.Left = ShapePosition.Left;
                frame.RelativeHorizontal = RelativeHorizontal.Margin;
                frame.Top = "5.0cm";
                frame.RelativeVertical = RelativeVertical.Page;

                // A 4pt sender line of division name, street with number, and zip code with city,
                // separated by middle dots, sits above the recipient. When the sender field is
                // disabled, an empty 4pt paragraph with the same spacing takes its place, so the
                // address starts at the same height either way.
                if (Configuration.Print.PrintSenderField)
                {
                    paragraph = frame.AddParagraph($"{Configuration.Core.DevisionName} · {Configuration.Core.DevisionStreet} {Configuration.Core.DevisionNumber} · {Configuration.Core.DevisionZip} {Configuration.Core.DevisionCity}");
                    paragraph.Format.Font.Size = 4;
                    paragraph.Format.SpaceAfter = 3;
                }
                else
                {
                    paragraph = frame.AddParagraph($"");
                    paragraph.Format.Font.Size = 4;
                    paragraph.Format.SpaceAfter = 3;
                }

                // The whole recipient address goes into this one paragraph, separated by line
                // breaks. The leading break leaves an empty line under the sender line.
                paragraph = frame.AddParagraph();
                paragraph.AddLineBreak();
                if (Parent.CurrentCustomer != null)
                {
                    // The personal name line appears when the setting is Always, or when the
                    // setting is OnlyIfNoCompanyName and the company name is blank. Trim removes
                    // the leading or trailing spaces left by an empty title or last name.
                    if ((string.IsNullOrWhiteSpace(customer.CompanyName) && Configuration.Print.printName == Valnezo.PrintSettings.Name.OnlyIfNoCompanyName) || Configuration.Print.printName == Valnezo.PrintSettings.Name.Always)
                    {
                        paragraph.AddText($"{customer.Title} {customer.FirstName} {customer.LastName}".Trim());
                        paragraph.AddLineBreak();
                    }
                    // Each part of the address is printed only when it is non-blank, and each part
                    // is followed by a line break, so missing parts leave no empty lines.
                    if (!string.IsNullOrWhiteSpace(customer.CompanyName))
                    {
                        paragraph.AddText($"{customer.CompanyName}");
                        paragraph.AddLineBreak();
                    }
                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line1))
                    {
                        paragraph.AddText($"{customer.Adress.Line1}");
                        paragraph.AddLineBreak();
                    }
                    if (!string.IsNullOrWhiteSpace(customer.Adress.Line2))
                    {
                        paragraph.AddText($"{customer.Adress.Line2}");
                        paragraph.AddLineBreak();
                    }
                    // The zip code is printed only together with a non-blank city; a zip code
                    // alone is dropped. This last line has no trailing break.
                    if (!string.IsNullOrWhiteSpace(customer.City))
                    {
                        paragraph.AddText($"{customer.ZipCode} {customer.City}".Trim());
                    }
                }
                else if (Configuration.Core.adressForGuests && !string.IsNullOrWhiteSpace(Kundenadresse))
                {
                    paragraph.AddText($"{Kundenadresse}");
                }
                else
                {
                    paragraph.AddText($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest}");
                }

                // notetextsCount is incremented once for each header text line in the loop below.
                var notetextsCount = 0;
                // The info block is a text frame in the primary page header, 11cm from the left
                // margin and 1.5cm from the page top. It therefore repeats on every page,
                // including the page-number row it contains.
                var frame2 = section.Headers.Primary.AddTextFrame();
                frame2.Width = "7.0cm";
                frame2.Left = "11cm";
                frame2.RelativeHorizontal = RelativeHorizontal.Margin;
                frame2.Top = "1.5cm";
                frame2.RelativeVertical = RelativeVertical.Page;

                // The info table has no borders and two right-aligned columns of 3cm and 4cm. Each
                // row added below switches its paragraphs to left alignment through row.Format.
                table = frame2.AddTable();
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;

                table.Style = "TableRight";

                column = table.AddColumn();
                column.Width = "3cm";
                column.Format.Alignment = ParagraphAlignment.Right;

                column = table.AddColumn();
                column.Width = "4cm";
                column.Format.Alignment = ParagraphAlignment.Right;


                // The header text goes through the same placeholder replacement as the footer and
                // is then split on '\n' into table rows. A line containing ':' becomes a label and
                // value pair split at the first colon; a line without a colon spans both columns.
                // Only the first line is bold.
                if (Configuration.Print.Lieferscheine.PrintKopftext)
                {
                    var lines = Configuration.Print.Lieferscheine.Kopftext.Replace("[company_name]", Configuration.Terminal.companyName).Replace("[devision_name]", Configuration.Core.DevisionName).Replace("[devision_address]", Configuration.Core.DevisionAdress).Replace("[devision_street]", Configuration.Core.DevisionStreet).Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber).Replace("[devision_zipcode]", Configuration.Core.DevisionZip).Replace("[devision_city]", Configuration.Core.DevisionCity).Replace("[devision_ustid]", Configuration.Core.DevisionUstid).Split('\n');
                    bool firstLine = true;
                    foreach (var line in lines)
                    {
                        if (line.Contains(":"))
                        {
                            var parts = line.Split(':');
                            string value = "";
                            // Starting at index 1 and putting ':' back between the later parts
                            // restores everything after the first colon. For example, "Tel: 12:30"
                            // gives the label "Tel:" and the value " 12:30".
                            for (int i = 1; i < parts.Length; i++)
                            {
                                if (i > 1) value += ":";
                                value += parts[i];
                            }
                            row = table.AddRow();
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Format.Font.Bold = firstLine;
                            row.Shading.Color = Color.Empty;
                            row.Cells[0].AddParagraph($"{parts[0]}:");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[1].AddParagraph($"{value}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                        }
                        else
                        {
                            row = table.AddRow();
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Format.Font.Bold = firstLine;
                            row.Shading.Color = Color.Empty;
                            row.Cells[0].AddParagraph(line);
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                            // MergeRight = 1 joins the two cells, so a line without a colon can
                            // use the full 7cm width.
                            row.Cells[0].MergeRight = 1;
                        }
                        firstLine = false;
                        notetextsCount++;
                    }
                    // An empty merged row separates the configured header text from the
                    // page-number row. It is added only when header text is printed.
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[0].MergeRight = 1;
                }

                // The page row places MigraDoc's current-page field and total-pages field around
                // the Page2 text. That text is formatted with two empty arguments, so only its
                // fixed wording remains between the two fields. Both fields are filled in when the
                // document is rendered.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"{_strings.Bills_Manager_OrderCollection_HTML_Page}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                paragraph = row.Cells[1].AddParagraph();
                paragraph.AddPageField();
                paragraph.AddText(string.Format(_strings.Bills_Manager_OrderCollection_HTML_Page2, "", ""));
                paragraph.AddNumPagesField();
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                // Empty merged rows like this one act as vertical spacers between groups of rows
                // in the info table.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Datum}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                // With PrintFullDate on, the creation date is printed with the default ToString,
                // which includes the time. Otherwise only the short date is printed. Both forms
                // follow the current culture.
                row.Cells[1].AddParagraph($"{(Configuration.Print.PrintFullDate ? Record.CreateDate.ToString() : Record.CreateDate.Value.ToShortDateString())}");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                // The invoice number row appears only for payments other than Invoice. It reads
                // Record.Invoice.Value, so a linked invoice id must exist for those payments. The
                // null-conditional access leaves the cell empty when Rechnung.NachId finds no
                // invoice.
                if (Bezahlung != PaymentType.Invoice)
                {
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4InvoiceNo}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{Rechnung.NachId(Record.Invoice.Value)?.NumberFormatted}");
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                }

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[1].AddParagraph($"{Record.NumberFormatted}");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                // The customer rows take the number from the resolved customer but the pickup
                // name, tax ID and tax number from the current customer as selected. Each tax row
                // is added only when its value is non-blank, and the value is trimmed before
                // printing.
                if (Parent.CurrentCustomer != null)
                {
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerNumber}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{customer.NumberFormatted}");
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PickupCustomer}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{Parent.CurrentCustomer.Title} {Parent.CurrentCustomer.FirstName} {Parent.CurrentCustomer.LastName}".Trim());
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                    if (!String.IsNullOrWhiteSpace(Parent.CurrentCustomer.SteuerID))
                    {
                        row = table.AddRow();
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxID}");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].AddParagraph($"{Parent.CurrentCustomer.SteuerID.Trim()}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                    }
                    if (!String.IsNullOrWhiteSpace(Parent.CurrentCustomer.SteuerNummer))
                    {
                        row = table.AddRow();
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = Color.Empty;
                        row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxNo}");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].AddParagraph($"{Parent.CurrentCustomer.SteuerNummer.Trim()}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }

                // An empty merged row separates the customer rows from the payment row. The
                // payment row prints the label chosen at the start, which may be empty.
                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4PaymentType}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[1].AddParagraph($"{paymentName}");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                // The Referenz and Kennzeichen rows are added only when those cart fields are
                // non-blank, so the info table grows or shrinks with the entered data.
                if (!string.IsNullOrWhiteSpace(Referenz))
                {
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Reference}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{Referenz}");
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                }

                if (!string.IsNullOrWhiteSpace(Kennzeichen))
                {
                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Kennzeichen}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{Kennzeichen}");
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                }

                // Invoice payments get the DeliveryList headline and all other payments the
                // DeliveryListBill headline. An extended payment whose DocumentTitle is not blank
                // after trimming overrides either one, and the untrimmed title is used.
                lblString = Bezahlung == PaymentType.Invoice ? _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryList : _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceHeadlineDeliveryListBill;
                if (ExtendedBezahlung != null && ExtendedBezahlung.DocumentTitle.Trim() != "")
                {
                    lblString = ExtendedBezahlung.DocumentTitle;
                }

                section.AddParagraph(lblString, "Headline1");

                // The position table has eight columns totalling 17cm: position number,
                // description, unit price, quantity, unit, date, line total and tax letter.
                table = section.AddTable();
                table.Style = "Table";
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;

                column = table.AddColumn("0.75cm");
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn("5.25cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("2.5cm");
                column.Format.Alignment = ParagraphAlignment.Right;

                column = table.AddColumn("1.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("1.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("2cm");
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn("2.5cm");
                column.Format.Alignment = ParagraphAlignment.Right;

                column = table.AddColumn("1cm");
                column.Format.Alignment = ParagraphAlignment.Center;

                // Rows marked HeadingFormat are repeated by MigraDoc at the top of each page onto
                // which the table continues. These are the caption row and the two rule rows below
                // it.
                row = table.AddRow();
                row.HeadingFormat = true;
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Number}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Product}");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[2].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Price}");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[3].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Amount}");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[4].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Unit}");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[5].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryDate}");
                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[6].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Sum}");
                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[7].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Tax}");
                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                // MergeRight = 6 joins cells 0 to 6 so that the bottom border draws one rule
                // across all columns except the tax column.
                row = table.AddRow();
                row.HeadingFormat = true;
                row.Cells[0].AddParagraph("");
                row.Cells[0].MergeRight = 6;
                row.Borders.Bottom.Width = 0.25;
                row.Borders.Bottom.Color = Colors.Black;

                row = table.AddRow();
                row.HeadingFormat = true;
                row.Cells[0].AddParagraph("");
                row.Cells[0].MergeRight = 6;

                // zeilen drives the alternating shading. It is incremented before each shaded row,
                // so odd counts get light grey and even counts none, and the first row is grey.
                int zeilen = 0;

                // sum collects gross amounts and sumNetto collects net amounts rounded one by one.
                // Because every net value is rounded separately, sumNetto can differ by a few
                // cents from sum converted at the tax rate.
                var sum = 0m;
                var sumNetto = 0m;

                // These dictionaries are keyed by tax rate. availableTaxes maps each rate to the
                // character printed in the tax column, and the other three maps hold the per-rate
                // gross, net and tax amounts. All four are passed by ref to ApplyTax, and the tax
                // cell of each row reads availableTaxes[rate] right after that call.
                // discountableValue collects the gross of discountable articles per rate as the
                // base for the customer discount.
                var availableTaxes = new Dictionary<decimal, char>();
                var netValue = new Dictionary<decimal, decimal>();
                var grossValue = new Dictionary<decimal, decimal>();
                var taxValue = new Dictionary<decimal, decimal>();
                var discountableValue = new Dictionary<decimal, decimal>();

                // posNo numbers only main article rows and standalone fixed-price rows. Additive,
                // fee, sub-item, subtotal and discount rows get an empty number cell.
                var posNo = 0;

                foreach (var item in Items)
                {
                    // A subtotal marker prints the running total so far, net or gross, when prices
                    // are shown. With prices hidden, such an item falls into the else branch,
                    // where it produces a row only if it has an article, a positive Percent or a
                    // positive FixedPrice.
                    if (item.IsZws && (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice))
                    {
                        zeilen++;

                        row = table.AddRow();
                        row.Format.SpaceBefore = "1mm";
                        row.Format.SpaceAfter = "1mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        // Shading alternates from the counter incremented just above, so every
                        // printed line, including additives, fees and sub-items, takes its turn in
                        // the stripe pattern.
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph($"");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Subtotal}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[2].AddParagraph($"");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[3].AddParagraph($"");
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[3].Format.Alignment = ParagraphAlignment.Right;

                        row.Cells[4].AddParagraph($"");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[5].AddParagraph($"");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;
                        // The subtotal shows the running sum built from all rows processed so far,
                        // including additives, fees, sub-items and discounts.
                        row.Cells[6].AddParagraph($"{(UseNetPrices ? sumNetto : sum):C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[7].AddParagraph($"");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Borders.Bottom.Width = 0;
                        row.Borders.Bottom.Color = Colors.Transparent;
                    }
                    else
                    {
                        if (item.Artikel != null)
                        {
                            // The unit price comes from Staffelpreis for the ordered quantity. For
                            // a concrete article with BetonProperties.Verzoegerer set, a surcharge
                            // is added per unit. It is VerzögererWeight times priceAdditiv when
                            // the price type is "kg", and priceAdditiv as a flat amount otherwise.
                            // For example, a weight of 2 and priceAdditiv of 1.50 add 3.00 to
                            // every unit.
                            decimal preis = item.Artikel.Staffelpreis(item.Menge);
                            if (item.Artikel.Beton != null && item.Artikel.Beton != Guid.Empty && item.BetonProperties.Verzoegerer)
                            {
                                preis = preis + ((Configuration.Terminal.priceTypeAdditiv == "kg" ? Beton.NachId(item.Artikel.Beton.Value).VerzögererWeight * Configuration.Terminal.priceAdditiv : Configuration.Terminal.priceAdditiv));
                            }
                            var mengePreis = item.Menge;


                            // Net values divide the gross by (1 + tax/100) and round to 2 places
                            // using Math.Round's default to-even rounding, and totals are rounded
                            // only after multiplying. For example, price 10.00, tax 19 and Menge
                            // 2.5 give a unit net of 8.4034, rounded to 8.40, a gross total of
                            // 25.00, and a net total of 21.0084, rounded to 21.01. That net total
                            // is not 2.5 × 8.40 = 21.00.
                            var tax = item.Artikel.Tax;
                            var grossSinglePrice = preis;
                            var netSinglePrice = Math.Round(preis / (1m + tax / 100), 2);
                            var grossTotalPrice = preis * mengePreis;
                            var netTotalPrice = Math.Round(preis * mengePreis / (1m + tax / 100), 2);

                            // Only the article's own line total goes into discountableValue. That
                            // total includes the retarder surcharge because it is part of preis,
                            // but additives, fees and sub-items below are never added.
                            if (item.Artikel.Discountable)
                            {
                                if (!discountableValue.ContainsKey(tax)) discountableValue[tax] = 0m;
                                discountableValue[tax] += grossTotalPrice;
                            }
                            // The line total enters both running sums before any row is printed,
                            // so the sums and tax maps are complete even when the price cells are
                            // blanked.
                            sum += grossTotalPrice;
                            sumNetto += netTotalPrice;

                            ApplyTax(grossTotalPrice, netTotalPrice, tax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                            // StaffelpreisValue returns the quantity tier that applies, or null.
                            // When a tier exists and prices are shown, the description gets an
                            // extra line with the tier's MinAmount, the article unit and the unit
                            // price.
                            var bulk = item.Artikel.StaffelpreisValue(item.Menge);

                            // An item counts as concrete when either Beton or ExtendedBeton holds
                            // a non-empty Guid. Such rows carry a multi-line description: the
                            // quantity-times-price line, then the at-once note, the
                            // variable-amount note or the portion split, followed by optional
                            // water and additive notes.
                            if (item.Artikel.Beton != Guid.Empty && item.Artikel.Beton != null || item.Artikel.ExtendedBeton != Guid.Empty && item.Artikel.ExtendedBeton != null)    //Betonfeld
                            {
                                zeilen++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "1mm";
                                row.Format.SpaceAfter = "1mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph($"{++posNo}");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                paragraph = row.Cells[1].AddParagraph($"{item.Artikel.Name}");
                                if (bulk != null && (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice))
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, bulk.MinAmount, item.Artikel.Unit, UseNetPrices ? netSinglePrice : grossSinglePrice));
                                }
                                paragraph.AddLineBreak();
                                // This line always labels the quantity "m³" and prints it to two
                                // decimals, whatever item.Artikel.Unit says. It is left out when
                                // prices are hidden.
                                if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice) paragraph.AddText(string.Format("{0:N2} m³ x {1:C2}", item.Menge, (UseNetPrices ? netSinglePrice : grossSinglePrice)));
                                // The three delivery modes are exclusive: AtOnce wins over
                                // VariableMenge, and the portion split is printed only when
                                // neither is set.
                                if (item.BetonProperties.AtOnce)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce}");
                                }
                                else if (item.BetonProperties.VariableMenge)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount}");
                                }
                                else
                                {
                                    paragraph.AddLineBreak();
                                    // The portion size is Menge divided by Portionen; for example,
                                    // 3 m³ in 2 portions gives 1.5 per portion.
                                    paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcretePortions, item.BetonProperties.Portionen, item.Menge / item.BetonProperties.Portionen));
                                }
                                // Water is divided by 10 before formatting, so a stored value of
                                // 25 prints as 2.5. A value of 0 suppresses the line.
                                if (item.BetonProperties.Water != 0)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount, (Decimal)item.BetonProperties.Water / 10));
                                }
                                if (item.BetonProperties.Verzoegerer)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive}");
                                }

                                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;


                                // The hide-prices test blanks the unit price, line total and tax
                                // letter but leaves the quantity, unit and date in place. A
                                // delivery note for an invoice payment without prices therefore
                                // still lists what was delivered.
                                row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netSinglePrice : grossSinglePrice):C2}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;

                                row.Cells[3].AddParagraph($"{item.Menge:N2}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;

                                row.Cells[4].AddParagraph($"{item.Artikel.Unit}");
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                // The date column shows the record's creation date in short form
                                // for every position row.
                                row.Cells[5].AddParagraph($"{Record.CreateDate.Value.ToShortDateString()}");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netTotalPrice : grossTotalPrice):C2}");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;

                                // The tax cell shows the rate's character followed by "*" for a
                                // discountable article or a space otherwise.
                                row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[tax]}{(item.Artikel.Discountable ? "*" : " ")}");
                                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;

                                // Each additive of a concrete item gets its own unnumbered row.
                                // Its total is additive.Price as stored, not BasePriceValue times
                                // BasePriceFactor, and its net values use the article's tax rate.
                                // Additives never enter discountableValue, but the row's tax cell
                                // still shows the article's discountable marker.
                                foreach (var additive in item.Additive)
                                {
                                    var tmpFactor = additive.BasePriceFactor;
                                    var tmpTax = item.Artikel.Tax;
                                    var tmpSingleGross = additive.BasePriceValue;
                                    var tmpSingleNet = Math.Round(additive.BasePriceValue / (1m + tax / 100), 2);
                                    var tmpTotalGross = additive.Price;
                                    var tmpTotalNet = Math.Round(additive.Price / (1m + tax / 100), 2);
                                    sum += tmpTotalGross;
                                    sumNetto += tmpTotalNet;

                                    ApplyTax(tmpTotalGross, tmpTotalNet, tmpTax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                                    zeilen++;
                                    row = table.AddRow();
                                    // Additive rows use 2mm spacing instead of the 1mm used for
                                    // article rows. The quantity column shows BasePriceFactor and
                                    // the unit column shows BasePriceUnit.
                                    row.Format.SpaceBefore = "2mm";
                                    row.Format.SpaceAfter = "2mm";
                                    row.Format.Alignment = ParagraphAlignment.Left;
                                    row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                    row.Cells[0].AddParagraph("");
                                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                    paragraph = row.Cells[1].AddParagraph($"{additive.Name}");
                                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                                    row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? tmpSingleNet : tmpSingleGross):C2}");
                                    row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                    row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                                    row.Cells[3].AddParagraph($"{tmpFactor:N2}");
                                    row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                    row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                                    row.Cells[4].AddParagraph(additive.BasePriceUnit);
                                    row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                    row.Cells[5].AddParagraph($"{Record.CreateDate.Value.ToShortDateString()}");
                                    row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                    row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? tmpTotalNet : tmpTotalGross):C2}");
                                    row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                    row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                                    row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[tmpTax]}{(item.Artikel.Discountable ? "*" : " ")}");
                                    row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                    row.Borders.Bottom.Width = 0;
                                    row.Borders.Bottom.Color = Colors.Transparent;
                                }
                            }
                            else
                            {
                                // Rows for non-concrete articles keep the description to the name
                                // plus the optional tier line. The quantity column shows Menge and
                                // the unit column shows the article unit.
                                zeilen++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "1mm";
                                row.Format.SpaceAfter = "1mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph($"{++posNo}");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                paragraph = row.Cells[1].AddParagraph($"{item.Artikel.Name}");
                                if (bulk != null && (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice))
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_BulkPrice, bulk.MinAmount, item.Artikel.Unit, UseNetPrices ? netSinglePrice : grossSinglePrice));
                                }

                                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netSinglePrice : grossSinglePrice):C2}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[3].AddParagraph($"{mengePreis:N2}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[4].AddParagraph(item.Artikel.Unit);
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[5].AddParagraph($"{Record.CreateDate.Value.ToShortDateString()}");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netTotalPrice : grossTotalPrice):C2}");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[tax]}{(item.Artikel.Discountable ? "*" : " ")}");
                                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;
                            }

                            // Per-item fees use the article's tax rate. A fixed fee counts once,
                            // or once per unit when Mengenabhaengig is set: FixedPrice 5 with
                            // Menge 4 gives 20.00 gross and 20 / 1.19 = 16.81 net. A percentage
                            // fee applies only to the article's line total: 5 % of 297.50 gives
                            // 14.875 gross. A fee with neither value positive still produces a row
                            // of zeros.
                            foreach (var fee in item.Gebühren)
                            {
                                decimal mengeGebuehr = 0;
                                decimal feeTax = item.Artikel.Tax;
                                decimal gebuehr = 0;
                                decimal netto = 0;
                                decimal gross = 0;
                                decimal nettoTotal = 0;
                                if (fee.FixedPrice > 0)
                                {
                                    mengeGebuehr = fee.Mengenabhaengig ? item.Menge : 1;
                                    gebuehr = fee.FixedPrice;
                                    netto = Math.Round(fee.FixedPrice / (1m + feeTax / 100), 2);
                                    gross = fee.FixedPrice * mengeGebuehr;
                                    nettoTotal = Math.Round(fee.FixedPrice * mengeGebuehr / (1m + feeTax / 100), 2);
                                }
                                else if (fee.Percentage > 0)
                                {
                                    mengeGebuehr = fee.Percentage / 100;
                                    gebuehr = grossTotalPrice;
                                    netto = Math.Round(grossTotalPrice / (1m + feeTax / 100), 2);
                                    gross = grossTotalPrice * mengeGebuehr;
                                    nettoTotal = Math.Round(grossTotalPrice * mengeGebuehr / (1m + feeTax / 100), 2);
                                }
                                sum += gross;
                                sumNetto += nettoTotal;

                                ApplyTax(gross, nettoTotal, feeTax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                                zeilen++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "1mm";
                                row.Format.SpaceAfter = "1mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph("");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                paragraph = row.Cells[1].AddParagraph(fee.Name);
                                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netto : gebuehr):C2}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                                // The quantity column shows the count for a fixed fee, and for a
                                // percentage fee the factor times 100 (so 0.05 prints as 5.00)
                                // together with "%" in the unit column.
                                row.Cells[3].AddParagraph($"{(fee.FixedPrice > 0 ? mengeGebuehr : mengeGebuehr * 100):N2}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[4].AddParagraph($"{(fee.FixedPrice > 0 ? "" : "%")}");
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[5].AddParagraph($"{Record.CreateDate.Value.ToShortDateString()}");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? nettoTotal : gross):C2}");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[feeTax]}{(item.Artikel.Discountable ? "*" : " ")}");
                                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;
                            }

                            // Sub-items use the article's tax rate. A Curreny unit counts once. A
                            // Percent unit uses Amount/100 as its factor but multiplies the
                            // sub-item's own Value, not the article total: Value 200 with Amount
                            // 10 gives 20.00. Any other unit leaves the factor at 0, so the row
                            // total is 0 while the unit price still shows Value.
                            foreach (var untItem in item.SubItems)
                            {
                                decimal mengeUnt = 0;
                                decimal subItemTax = item.Artikel.Tax;
                                decimal untPreis = 0;
                                decimal netto = 0;
                                decimal gross = 0;
                                decimal nettoTotal = 0;

                                if (untItem.Unt == CartItem.SubItem.SubItemUnit.Curreny)
                                {
                                    mengeUnt = 1;
                                }
                                else if (untItem.Unt == CartItem.SubItem.SubItemUnit.Percent)
                                {
                                    mengeUnt = untItem.Amount / 100;
                                }
                                untPreis = untItem.Value;
                                netto = Math.Round(untItem.Value / (1m + subItemTax / 100), 2);
                                gross = untPreis * mengeUnt;
                                nettoTotal = Math.Round(untPreis * mengeUnt / (1m + subItemTax / 100), 2);

                                sum += gross;
                                sumNetto += nettoTotal;

                                ApplyTax(gross, nettoTotal, subItemTax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                                zeilen++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "1mm";
                                row.Format.SpaceAfter = "1mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph("");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                paragraph = row.Cells[1].AddParagraph(untItem.Name);
                                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netto : untPreis):C2}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[3].AddParagraph($"{(untItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? mengeUnt * 100 : mengeUnt):N2}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[4].AddParagraph($"{(untItem.Unt == CartItem.SubItem.SubItemUnit.Percent ? "%" : "")}");
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[5].AddParagraph($"{Record.CreateDate.Value.ToShortDateString()}");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? nettoTotal : gross):C2}");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[subItemTax]}{(item.Artikel.Discountable ? "*" : " ")}");
                                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;
                            }
                        }
                        else if (item.Percent > 0)
                        {
                            decimal untDiscount = (decimal)-item.Percent / 100m;
                            decimal tax = 0;
                            decimal untSum = 0;
                            decimal untNetto = 0;
                            decimal gross = 0;
                            decimal netto = 0;

                            if (item.BaseItem.Artikel != null)
                            {
                                tax = item.BaseItem.Artikel.Tax;
                                untSum = item.BaseItem.Artikel.Staffelpreis(item.BaseItem.Menge) * item.BaseItem.Menge;
                                untNetto = Math.Round(untSum / (1 + tax / 100m), 2);
                            }
                            else if (item.BaseItem.FixedPrice > 0)
                            {
                                tax = item.BaseItem.Tax;
                                untSum = item.BaseItem.FixedPrice;
                                untNetto = Math.Round(untSum / (1 + tax / 100m), 2);
                            }

                            gross = untSum * untDiscount;
                            netto = Math.Round(untSum * untDiscount / (1 + tax / 100m), 2);
                            sum += gross;
                            sumNetto += netto;
                            ApplyTax(gross, netto, tax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                            // When the discounted base article is discountable, the negative
                            // amount also lowers discountableValue at that rate, so a later
                            // customer discount is computed on the already reduced amount. The +=
                            // reads the entry that already exists for that rate.
                            if (item.BaseItem.Artikel != null && item.BaseItem.Artikel.Discountable)
                            {
                                discountableValue[tax] += gross;
                            }

                            // Discount rows are left out entirely when prices are hidden, although
                            // their amounts have already entered the sums and tax maps above. The
                            // price cell shows the discount base and the quantity shows the
                            // negated percentage.
                            if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                            {
                                zeilen++;
                                row = table.AddRow();
                                row.Format.SpaceBefore = "1mm";
                                row.Format.SpaceAfter = "1mm";
                                row.Format.Alignment = ParagraphAlignment.Left;
                                row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                                row.Cells[0].AddParagraph("");
                                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Discount}");
                                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[2].AddParagraph($"{(UseNetPrices ? untNetto : untSum):C2}");
                                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[3].AddParagraph($"{-item.Percent:N2}");
                                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[4].AddParagraph($"%");
                                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[5].AddParagraph($"");
                                row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Cells[6].AddParagraph($"{(UseNetPrices ? netto : gross):C2}");
                                row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                                row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                                row.Cells[7].AddParagraph($"{availableTaxes[tax]} ");
                                row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                                row.Borders.Bottom.Width = 0;
                                row.Borders.Bottom.Color = Colors.Transparent;
                            }
                        }
                        else if (item.FixedPrice > 0)
                        {
                            decimal untMenge = 1;
                            decimal tax = item.Tax;
                            decimal untPreis = item.FixedPrice;
                            decimal netto = Math.Round(item.FixedPrice / (1m + tax / 100), 2);
                            decimal gross = untPreis * untMenge;
                            decimal nettoTotal = Math.Round(untPreis * untMenge / (1m + tax / 100), 2);
                            sum += gross;
                            sumNetto += nettoTotal;
                            ApplyTax(gross, nettoTotal, tax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                            zeilen++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "1mm";
                            row.Format.SpaceAfter = "1mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                            row.Cells[0].AddParagraph($"{++posNo}");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FixedPrice}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[2].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? netto : untPreis):C2}");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph($"{untMenge:N2}");
                            row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph($"");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[5].AddParagraph($"");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[6].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{(UseNetPrices ? nettoTotal : gross):C2}");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph(!Configuration.Print.Lieferscheine.ShowPrices && Bezahlung == PaymentType.Invoice ? "" : $"{availableTaxes[tax]}");
                            row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Borders.Bottom.Width = 0;
                            row.Borders.Bottom.Color = Colors.Transparent;
                        }
                    }
                }

                // A rule row and a spacer close the position rows. The position table continues
                // below with the discount, fee and total rows.
                row = table.AddRow();
                row.Cells[0].AddParagraph("");
                row.Cells[0].MergeRight = 6;

                row.Borders.Bottom.Width = 0.25;
                row.Borders.Bottom.Color = Colors.Black;

                row = table.AddRow();
                row.Cells[0].AddParagraph("");
                row.Cells[0].MergeRight = 6;


                // Resetting zeilen restarts the stripe pattern for the customer discount and fee
                // rows, so the first of them is grey again.
                zeilen = 0;

                // The customer discount applies per tax rate to the collected discountable gross,
                // with factor -Discount/100. A discount of 3 on 500.00 at 19 % gives -15.00 gross
                // and -15 / 1.19 = -12.605, rounded to -12.61 net. The block is skipped when there
                // is no customer, no positive discount or no discountable amount.
                if (Parent.CurrentCustomer != null && Parent.CurrentCustomer.Discount > 0 && discountableValue.Count > 0)
                {
                    foreach (var item in discountableValue)
                    {
                        decimal kundenMenge = -(Parent.CurrentCustomer.Discount) / 100m;
                        decimal untTax = item.Key;

                        decimal gross = item.Value;
                        decimal netto = Math.Round(item.Value / (1 + untTax / 100), 2);
                        decimal calcGross = gross * kundenMenge;
                        decimal calcNetto = Math.Round(gross * kundenMenge / (1 + untTax / 100m), 2);

                        sum += calcGross;
                        sumNetto += calcNetto;
                        ApplyTax(calcGross, calcNetto, untTax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                        if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                        {
                            zeilen++;
                            row = table.AddRow();
                            row.Format.SpaceBefore = "2mm";
                            row.Format.SpaceAfter = "2mm";
                            row.Format.Alignment = ParagraphAlignment.Left;
                            row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                            row.Cells[0].AddParagraph($"");
                            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerDiscount}");
                            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                            // The price cell shows the discountable base per rate. The quantity
                            // cell prints the customer's Discount value with a leading minus.
                            row.Cells[2].AddParagraph($"{(UseNetPrices ? netto : gross):C2}");
                            row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph($"-{Parent.CurrentCustomer.Discount}");
                            row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph($"%");
                            row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[5].AddParagraph($"");
                            row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                            row.Cells[6].AddParagraph($"{(UseNetPrices ? calcNetto : calcGross):C2}");
                            row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                            row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph($"{availableTaxes[item.Key]}");
                            row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                        }
                    }

                    // This closing rule and spacer are added only when the customer discount block
                    // ran.
                    row = table.AddRow();
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].MergeRight = 6;

                    row.Borders.Bottom.Width = 0.25;
                    row.Borders.Bottom.Color = Colors.Black;

                    row = table.AddRow();
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].MergeRight = 6;
                }

                // fullTaxFeeValue freezes the running total after items and customer discount.
                // Every percentage fee below is computed on that frozen value and not on fees
                // added earlier in the loop, so with a total of 1000.00, two 2 % fees each come to
                // 20.00. All these fees are taxed at Configuration.Core.baseTax regardless of the
                // item rates.
                var fullTaxFeeValue = sum;
                foreach (var fee in AusgewählteGebühren)
                {
                    decimal faktorGebuehr = 0;
                    decimal mitsteuer = 0;
                    decimal mitOhneSteuer = 0;
                    decimal netto = 0;

                    decimal tax = Configuration.Core.baseTax;

                    // A fixed fee counts once at its full price. A percentage fee shows the frozen
                    // total as its price and that total times the factor as its amount. A fee with
                    // neither value positive contributes zero but still prints a row.
                    if (fee.FixedPrice > 0)
                    {
                        faktorGebuehr = 1m;
                        mitOhneSteuer = fee.FixedPrice;
                        netto = Math.Round(fee.FixedPrice / (1m + tax / 100), 2);
                        mitsteuer = fee.FixedPrice;
                        netto = Math.Round(fee.FixedPrice / (1m + tax / 100), 2);
                    }
                    else if (fee.Percentage > 0)
                    {
                        faktorGebuehr = fee.Percentage / 100;
                        mitOhneSteuer = fullTaxFeeValue;
                        netto = Math.Round(fullTaxFeeValue / (1m + tax / 100), 2);
                        mitsteuer = fullTaxFeeValue * faktorGebuehr;
                        netto = Math.Round(fullTaxFeeValue * faktorGebuehr / (1m + tax / 100), 2);
                    }
                    sum += mitsteuer;
                    sumNetto += netto;

                    ApplyTax(mitsteuer, netto, tax, ref availableTaxes, ref grossValue, ref netValue, ref taxValue);

                    if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                    {
                        zeilen++;
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[1].AddParagraph($"{fee.Name}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[2].AddParagraph($"{(UseNetPrices ? netto : mitOhneSteuer):C2}");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                        // The quantity cell prints "1" for a fixed fee and the raw Percentage for
                        // a percentage fee, which is paired with "%" in the unit column.
                        row.Cells[3].AddParagraph($"{(fee.FixedPrice > 0 ? "1" : $"{fee.Percentage}")}");
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[4].AddParagraph($"{(fee.FixedPrice > 0 ? "" : "%")}");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[5].AddParagraph($"");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[6].AddParagraph($"{(UseNetPrices ? netto : mitsteuer):C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        // The tax character is looked up for baseTax, the same rate that ApplyTax
                        // registered for this fee just above.
                        row.Cells[7].AddParagraph($"{availableTaxes[Configuration.Core.baseTax]}");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }

                // For invoice payments an offset row cancels the whole amount: it shows the total
                // as price, a quantity of -1.00 and the negated total. It also lists, per rate,
                // the tax character, the rate, the net amount and gross minus net. The inner test
                // reduces to ShowPrices here, because Bezahlung is already known to be Invoice.
                if (Bezahlung == PaymentType.Invoice)
                {
                    if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                    {
                        zeilen++;
                        row = table.AddRow();
                        row.Format.SpaceBefore = "2mm";
                        row.Format.SpaceAfter = "2mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        paragraph = row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerCharge}");
                        foreach (var item in availableTaxes)
                        {
                            if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                            {
                                paragraph.AddLineBreak();
                                // The tax amount in this line is computed as gross minus net for
                                // the rate rather than taken from taxValue.
                                paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4CustomerChargeTax, item.Value, item.Key, netValue[item.Key], grossValue[item.Key] - netValue[item.Key]));
                            }
                            // After each rate is listed, its gross, tax and net entries are set to
                            // 0, so the tax rows printed later show zero amounts. This reset
                            // happens only inside the ShowPrices branch.
                            grossValue[item.Key] = taxValue[item.Key] = netValue[item.Key] = 0;
                        }
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                        row.Cells[2].AddParagraph($"{(UseNetPrices ? sumNetto : sum):C2}");
                        row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[2].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[3].AddParagraph($"-{1:N2}");
                        row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[4].AddParagraph($"");
                        row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[5].AddParagraph($"");
                        row.Cells[5].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].AddParagraph($"-{(UseNetPrices ? sumNetto : sum):C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[7].AddParagraph($"");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;

                        row = table.AddRow();
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].MergeRight = 6;

                        row.Borders.Bottom.Width = 0.25;
                        row.Borders.Bottom.Color = Colors.Black;

                        row = table.AddRow();
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].MergeRight = 6;
                    }
                    // sum and sumNetto are cleared for every invoice payment, whether or not
                    // prices are shown. The grand total is therefore 0 in gross mode, and in net
                    // mode it becomes 0 plus whatever tax values remain.
                    sum = sumNetto = 0;
                }

                // In the net-price layout the net sum row comes before the per-rate tax rows. In
                // the gross layout it is printed after them, directly above the grand total.
                if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                {
                    row = table.AddRow();
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].MergeRight = 6;
                    row.Borders.Bottom.Width = 0.25;
                    row.Borders.Bottom.Color = Colors.Black;

                    row = table.AddRow();
                    row.Cells[0].AddParagraph("");
                    row.Cells[0].MergeRight = 6;

                    if (UseNetPrices)
                    {
                        row = table.AddRow();
                        row.Format.SpaceBefore = "0mm";
                        row.Format.SpaceAfter = "0mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        // Summary rows do not increment zeilen, so they all take the shade of the
                        // last counted row.
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4NettoSum}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].MergeRight = 4;
                        row.Cells[6].AddParagraph($"{sumNetto:C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[7].AddParagraph("");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }

                // sumIncludingTax adds up the per-rate tax amounts from taxValue as filled by the
                // ApplyTax calls, or the zeros left by the invoice reset.
                decimal sumIncludingTax = 0m;

                foreach (var item in availableTaxes)
                {
                    decimal taxF = taxValue[item.Key];

                    sumIncludingTax += taxF;
                    if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                    {
                        row = table.AddRow();
                        row.Format.SpaceBefore = "1mm";
                        row.Format.SpaceAfter = "0mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                        // Each rate row shows the tax character, the rate and the net base through
                        // the A4TaxItem format, and the tax amount in the total column.
                        row.Cells[1].AddParagraph($"{string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxItem, item.Value, item.Key, netValue[item.Key])}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].MergeRight = 4;
                        row.Cells[6].AddParagraph($"{taxF:C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[7].AddParagraph($"");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }

                // In net mode the grand total is rebuilt as sumNetto plus the summed tax, so it
                // can differ by cents from the gross accumulation in sum. In gross mode sum is
                // printed as accumulated.
                if (UseNetPrices) sum = sumNetto + sumIncludingTax;


                if (Configuration.Print.Lieferscheine.ShowPrices || Bezahlung != PaymentType.Invoice)
                {
                    if (!UseNetPrices)
                    {
                        row = table.AddRow();
                        row.Format.SpaceBefore = "0mm";
                        row.Format.SpaceAfter = "0mm";
                        row.Format.Alignment = ParagraphAlignment.Left;
                        row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4NettoSum}");
                        row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[1].MergeRight = 4;
                        row.Cells[6].AddParagraph($"{sumNetto:C2}");
                        row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                        row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                        row.Cells[7].AddParagraph($"");
                        row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                    }

                    // The grand total row is bold and has 3mm space above it. It prints whatever
                    // sum holds after the invoice reset and the net-mode rebuild.
                    row = table.AddRow();
                    row.Format.SpaceBefore = "3mm";
                    row.Format.SpaceAfter = "2mm";
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Format.Font.Bold = true;
                    row.Shading.Color = zeilen % 2 == 0 ? Color.Empty : Colors.LightGray;
                    row.Cells[0].AddParagraph($"");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4GrandTotal}");
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[1].MergeRight = 4;
                    row.Cells[6].AddParagraph($"{sum:C2}");
                    row.Cells[6].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[6].Format.Alignment = ParagraphAlignment.Right;
                    row.Cells[7].AddParagraph($"");
                    row.Cells[7].VerticalAlignment = VerticalAlignment.Bottom;
                }

                // For payments other than Invoice with PrintPaymentNotice on, a 7pt notice follows
                // the table. The same condition also adds the four-part foot notice after the
                // custom columns.
                if (Bezahlung != PaymentType.Invoice && Configuration.Print.PrintPaymentNotice)
                {
                    paragraph = section.AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_Discountable);
                    paragraph.Format.SpaceBefore = "0.5cm";
                    paragraph.Format.Font.Size = 7;
                }

                // The certification notice is printed in bold in the 7pt Table style with 0.5cm
                // space above.
                if (Configuration.Print.PrintCertificationNotice)
                {
                    paragraph = section.AddParagraph();
                    paragraph.Style = "Table";
                    paragraph.Format.SpaceBefore = "0.5cm";
                    paragraph.AddFormattedText(Configuration.Print.CertificationNotice, TextFormat.Bold);
                }

                // Custom column widths are divided by 10 and given a "cm" suffix, so 85 becomes
                // 8.5cm; image heights follow the same rule. A second column is added only when
                // the count is above 1. In each column the text option wins over the image option,
                // and with neither the cell stays empty.
                if (Configuration.Print.Lieferscheine.CustomTextColumns > 0)
                {
                    table = section.AddTable();
                    table.Style = "Table";
                    table.Borders.Color = Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;

                    column = table.AddColumn($"{Configuration.Print.Lieferscheine.CustomTextColumn1Width / 10m}cm");
                    column.Format.Alignment = ParagraphAlignment.Left;

                    if (Configuration.Print.Lieferscheine.CustomTextColumns > 1)
                    {
                        column = table.AddColumn($"{Configuration.Print.Lieferscheine.CustomTextColumn2Width / 10m}cm");
                        column.Format.Alignment = ParagraphAlignment.Left;
                    }
                    row = table.AddRow();
                    row.Borders.Bottom.Width = 0;
                    row.Borders.Bottom.Color = Colors.Transparent;
                    if (Configuration.Print.Lieferscheine.CustomTextColumn1UseText)
                    {
                        row.Cells[0].AddParagraph(Configuration.Print.Lieferscheine.CustomTextColumn1Text);
                    }
                    else if (Configuration.Print.Lieferscheine.CustomTextColumn1UseImage)
                    {
                        var img = row.Cells[0].AddImage(Valnezo.Bills.PdfImage.FromFile($"base64:{Configuration.Print.Lieferscheine.CustomTextColumn1Image}"));
                        img.Height = $"{Configuration.Print.Lieferscheine.CustomTextColumn1ImageHeight / 10m}cm";
                        img.LockAspectRatio = true;
                    }
                    if (Configuration.Print.Lieferscheine.CustomTextColumns > 1)
                    {
                        if (Configuration.Print.Lieferscheine.CustomTextColumn2UseText)
                        {
                            row.Cells[1].AddParagraph(Configuration.Print.Lieferscheine.CustomTextColumn2Text);
                        }
                        else if (Configuration.Print.Lieferscheine.CustomTextColumn2UseImage)
                        {
                            var img = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile($"base64:{Configuration.Print.Lieferscheine.CustomTextColumn2Image}"));
                            img.Height = $"{Configuration.Print.Lieferscheine.CustomTextColumn2ImageHeight / 10m}cm";
                            img.LockAspectRatio = true;
                        }
                    }
                }


                // The foot notice pairs bold-italic lead-ins with underlined-italic text,
                // separated by single spaces, and puts a blank line between the two pairs.
                if (Bezahlung != PaymentType.Invoice && Configuration.Print.PrintPaymentNotice)
                {
                    paragraph = section.AddParagraph();
                    paragraph.Format.SpaceBefore = "0.5cm";
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_1, TextFormat.Bold | TextFormat.Italic);
                    paragraph.AddSpace(1);
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_2, TextFormat.Underline | TextFormat.Italic);
                    paragraph.AddLineBreak();
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_3, TextFormat.Bold | TextFormat.Italic);
                    paragraph.AddSpace(1);
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4FootNotice_4, TextFormat.Underline | TextFormat.Italic);
                }


                // The delivery time table has five columns of 4, 1, 4, 1 and 8cm. Cells 0, 2 and 4
                // of a 2cm-high row carry a bottom border as write-in lines, the 1cm columns act
                // as gaps, and captions sit beneath. A paragraph with three "▢" check-box options
                // follows the table.
                if (Configuration.Print.PrintDeliveryTimeTable)
                {
                    table = section.AddTable();
                    table.Borders.Color = Color.Empty;
                    table.Borders.Width = 0;
                    table.Rows.LeftIndent = 0;

                    table.Style = "Table";

                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    column = table.AddColumn();
                    column.Width = "1cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    column = table.AddColumn();
                    column.Width = "4cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    column = table.AddColumn();
                    column.Width = "1cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    column = table.AddColumn();
                    column.Width = "8cm";
                    column.Format.Alignment = ParagraphAlignment.Center;

                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Center;
                    row.Shading.Color = Color.Empty;
                    row.Height = "2cm";

                    row.Cells[0].AddParagraph("");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[0].Borders.Bottom.Color = Colors.Black;
                    row.Cells[0].Borders.Bottom.Width = 0.25;

                    row.Cells[2].AddParagraph("");
                    row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[2].Borders.Bottom.Color = Colors.Black;
                    row.Cells[2].Borders.Bottom.Width = 0.25;

                    row.Cells[4].AddParagraph("");
                    row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;
                    row.Cells[4].Borders.Bottom.Color = Colors.Black;
                    row.Cells[4].Borders.Bottom.Width = 0.25;



                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Center;
                    row.Shading.Color = Color.Empty;

                    row.Cells[0].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable1}");
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                    row.Cells[2].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable2}");
                    row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;

                    row.Cells[4].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable3}");
                    row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;

                    paragraph = section.AddParagraph();
                    paragraph.Format.SpaceBefore = "0.5cm";
                    paragraph.AddFormattedText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable4, TextFormat.Bold | TextFormat.Italic);
                    paragraph.AddSpace(1);
                    paragraph.AddFormattedText($"▢ {_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable5}", TextFormat.Underline | TextFormat.Italic);
                    paragraph.AddSpace(1);
                    paragraph.AddFormattedText($"▢ {_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable6}", TextFormat.Underline | TextFormat.Italic);
                    paragraph.AddSpace(1);
                    paragraph.AddFormattedText($"▢ {_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Timetable7}", TextFormat.Underline | TextFormat.Italic);
                }

                // The signature table centres two 6cm fields between 2cm spacer columns. Each
                // field has a bottom rule in a 2.5cm-high row, with the customer and cashier
                // captions in the row below.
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
                row.Height = "2.5cm";



                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                // A captured signature is saved as a PNG under a fixed temp name and then loaded
                // into the customer cell at 5cm with a locked aspect ratio. The file must be saved
                // before PdfImage.FromFile reads it.
                if (Unterschrift != null)
                {
                    var image = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile($""));
                    tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-unterschrift.png");
                    Unterschrift.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);
                    var shpUnterschrift = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile(tempPath));
                    shpUnterschrift.Height = "5cm";
                    shpUnterschrift.Width = "5cm";
                    shpUnterschrift.LockAspectRatio = true;
                    shpUnterschrift.RelativeVertical = RelativeVertical.Page;
                    shpUnterschrift.RelativeHorizontal = RelativeHorizontal.Margin;
                    shpUnterschrift.Top = ShapePosition.Top;
                    shpUnterschrift.Left = ShapePosition.Left;
                    shpUnterschrift.WrapFormat.Style = WrapStyle.TopBottom;
                }
                else
                {
                    row.Cells[2].AddParagraph($"");
                }
                // The customer and cashier fields get their bottom rule whether or not a signature
                // image was placed above it.
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[1].Borders.Bottom.Color = Colors.Black;
                row.Cells[1].Borders.Bottom.Width = 0.25;

                row.Cells[2].AddParagraph("");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;

                row.Cells[3].AddParagraph("");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;
                row.Cells[3].Borders.Bottom.Color = Colors.Black;
                row.Cells[3].Borders.Bottom.Width = 0.25;

                row.Cells[4].AddParagraph("");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;



                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Center;
                row.Shading.Color = Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

                row.Cells[1].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCustomer}");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

                row.Cells[2].AddParagraph("");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Bottom;

                row.Cells[3].AddParagraph($"{_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCashier}");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Bottom;

                row.Cells[4].AddParagraph("");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Bottom;



                // The renderer is created with its unicode flag set to true, so text such as "·",
                // "m³" and "▢" can be rendered. RenderDocument lays out the whole document and
                // must run before PdfDocument is saved.
                var renderer = new PdfDocumentRenderer(true)
                {
                    Document = document
                };

                renderer.RenderDocument();
                // The PDF is saved next to the temp images as "Lieferschein" followed by the
                // passed number, and that full path is what the caller receives.
                string filename = Path.Combine(Path.GetTempPath(), "Quasimix", $"Lieferschein {Lieferscheinnummer}.pdf");
                renderer.PdfDocument.Save(filename);

                return filename;
            }
        }
    }
}
