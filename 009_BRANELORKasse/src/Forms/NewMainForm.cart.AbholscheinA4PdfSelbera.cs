/*
 * Builds a one-page A4 pickup and delivery note as a PDF for a single concrete cart item, using
 * MigraDocCore for layout and QRCoder for a ticket QR code, and returns the path of the saved
 * file. The method first defines styles. It then places a header banner and two absolutely
 * positioned frames (recipient address and sender details). After that come the body tables in
 * reading order: document numbers, optional customer reference, item line, QR code with recipe
 * data, certificate images and signature lines. It reads cart state such as Record,
 * Parent.CurrentCustomer, Referenz, Kundenadresse and Unterschrift, plus the global Core, Terminal
 * and Global.CurrentUser. Every embedded image is first written as a PNG into the system temp
 * folder because images are loaded from file paths, and those files are overwritten on each call.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using static Valnezo.Configuration;


using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Fields;
using MigraDocCore.Rendering;
using QRCoder;
using System.Security.Policy;
using System.Security.Cryptography;

using Color = MigraDocCore.DocumentObjectModel.Color;
using TabAlignment = MigraDocCore.DocumentObjectModel.TabAlignment;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm
    {
        internal partial class cart
        {
            /// <summary>
            /// Lays out the whole note in one pass and renders it at the end. The item supplies
            /// quantity, article and concrete settings, while Lieferscheinnummer is used only in
            /// the output file name. Record.CreateDate and item.Artikel.Beton must hold values,
            /// because both are read through .Value, which throws InvalidOperationException when
            /// empty. Global.CurrentUser must be set, because its Name is read. The return value is
            /// the full path of the written PDF.
            /// </summary>
            internal string GenerateAbholscheinA4PdfSelbera(CartItem item, string Lieferscheinnummer)
            {
                Document document = new Document();
                // Colons in the localized label are stripped before the formatted record number is
                // appended, so the title reads "<label> <number>" rather than keeping a trailing
                // colon.
                document.Info.Title = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo.Replace(":", "") + " " + Record.NumberFormatted;
                // The 6.5cm top margin reserves space for the header banner and the sender frame,
                // which is placed 3.8cm from the page top. The address frame starts 5cm from the
                // top and is 3cm high, so it ends at 8cm and overlaps the first 1.5cm of the body
                // area. The zero bottom margin lets body content run to the page edge.
                document.DefaultPageSetup.TopMargin = "6.5cm";
                document.DefaultPageSetup.BottomMargin = "0cm";

                // Setting the font on Normal carries over to every style derived from it below,
                // because each AddStyle call names Normal as its base.
                Style style = document.Styles["Normal"];
                style.Font.Name = "Verdana";
                style = document.Styles[StyleNames.Header];
                // The right-aligned tab at 16cm places tabbed header text at the right edge of the
                // text area.
                style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
                style = document.Styles[StyleNames.Footer];
                style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

                // Create a new style called TableRight based on style Normal
                style = document.Styles.AddStyle("TableRight", "Normal");
                // TableRight is the 7pt base style for the sender-details table and the recipe
                // table. The recipe table overrides the size to 6pt at table level.
                style.Font.Size = 7;

                // Create a new style called Headline1 based on style Normal
                style = document.Styles.AddStyle("Headline1", "Normal");
                // Headline1 spacing controls how far the main title sits below the top margin,
                // where the absolutely positioned address frame (5cm to 8cm from page top)
                // overlaps the body area that begins at 6.5cm.
                style.Font.Size = 12;
                style.Font.Bold = true;
                style.ParagraphFormat.SpaceBefore = "2.5cm";
                style.ParagraphFormat.SpaceAfter = "0.5cm";

                // Create a new style called Headline2 based on style Normal
                style = document.Styles.AddStyle("Headline2", "Normal");
                style.Font.Size = 12;
                style.ParagraphFormat.SpaceBefore = "0.25cm";
                style.ParagraphFormat.SpaceAfter = "0.25cm";

                // Create a new style called Table based on style Normal
                style = document.Styles.AddStyle("Table", "Normal");
                // The default body table style, used by the number table, the reference table, the
                // item table and the signature table.
                style.Font.Size = 7;

                // Create a new style called Reference based on style Normal
                style = document.Styles.AddStyle("Reference", "Normal");
                // Reference adds 5mm above and below and a right tab at 16cm, matching the header
                // tab stop.
                style.ParagraphFormat.SpaceBefore = "5mm";
                style.ParagraphFormat.SpaceAfter = "5mm";
                style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);


                // Resolves the billing customer. When a customer is selected, the customer record
                // is looked up by that customer's Parent id, and if the lookup returns null the
                // selected customer itself is used. With no customer selected, the value stays
                // null. Later branches test Parent.CurrentCustomer rather than this variable, so
                // the two checks must stay in step or RechnungsKunde will be dereferenced while
                // null.
                Kunde RechnungsKunde = Parent.CurrentCustomer != null ? (Kunde.NachId(Parent.CurrentCustomer.Parent) ?? Parent.CurrentCustomer) : null;

                string paymentType = "";
                // Maps the payment type to its localized label. Any value other than the three
                // listed leaves the empty string.
                switch (Bezahlung)
                {
                    case PaymentType.Bar:
                        paymentType = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCash;
                        break;
                    case PaymentType.Card:
                        paymentType = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentCard;
                        break;
                    case PaymentType.Invoice:
                        paymentType = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_PaymentInvoice;
                        break;
                }

                // These locals are reused for every table, row and paragraph below. Each
                // reassignment of table starts a new table, so all rows of one table must be added
                // before the next AddTable call.
                Paragraph paragraph;
                Table table;
                Column column;
                Row row;
                Row row2;
                string path;

                // The subfolder must exist before any image or the final PDF is saved into it,
                // because Image.Save and the PDF save do not create missing directories.
                // CreateDirectory is skipped when the folder is already present.
                string tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                Section section = document.AddSection();

                // The banner comes from embedded resources as a System.Drawing image. It is
                // written to a PNG file so that it can be loaded through PdfImage.FromFile, which
                // takes a path.
                System.Drawing.Image elementsImage = Properties.Resources.selbera_banner;

                path = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
                elementsImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                // Adding the banner to the primary header repeats it on every page that uses this
                // header. Width is fixed at 13cm and LockAspectRatio lets the height follow. It is
                // centred against the margins at the top of its line, and the Through wrap keeps
                // it from pushing header text aside.
                Image image = section.Headers.Primary.AddImage(Valnezo.Bills.PdfImage.FromFile(path));
                image.Width = "13.0cm";
                image.LockAspectRatio = true;
                image.RelativeVertical = RelativeVertical.Line;
                image.RelativeHorizontal = RelativeHorizontal.Margin;
                image.Top = ShapePosition.Top;
                image.Left = ShapePosition.Center;
                image.WrapFormat.Style = WrapStyle.Through;

                // The recipient frame belongs to the section body, not the header. It is
                // positioned relative to the page (5cm down) and the left margin, with a fixed
                // size of 7cm by 3cm, so longer addresses are limited to that box.
                TextFrame hTextFrame = section.AddTextFrame();
                hTextFrame.Height = "3.0cm";
                hTextFrame.Width = "7.0cm";
                hTextFrame.Left = ShapePosition.Left;
                hTextFrame.RelativeHorizontal = RelativeHorizontal.Margin;
                hTextFrame.Top = "5.0cm";
                hTextFrame.RelativeVertical = RelativeVertical.Page;

                // The first frame line is a 4pt underlined sender line with 3pt below it, printed
                // above the recipient address.
                paragraph = hTextFrame.AddParagraph("Musterhandel Beispielstadt Erika Muster, Musterstr. 1, 12345 Beispielstadt");
                paragraph.Format.Font.Underline = Underline.Single;
                paragraph.Format.Font.Size = 4;
                paragraph.Format.SpaceAfter = 3;

                // The recipient paragraph starts with a line break, which leaves one empty line
                // between the sender line and the first address line.
                paragraph = hTextFrame.AddParagraph();
                paragraph.AddLineBreak();

                if (Parent.CurrentCustomer != null)
                {
                    // Because && binds tighter than ||, the personal name prints when the setting
                    // is Always, or when it is OnlyIfNoCompanyName and the company name is blank.
                    // For example, a customer with a company name prints only the company under
                    // OnlyIfNoCompanyName, but both name and company under Always.
                    if (String.IsNullOrWhiteSpace(RechnungsKunde.CompanyName) && Valnezo.Configuration.Print.printName == Valnezo.PrintSettings.Name.OnlyIfNoCompanyName || Valnezo.Configuration.Print.printName == Valnezo.PrintSettings.Name.Always)
                    {
                        // Title, first and last name are joined with single spaces and trimmed. An
                        // empty title therefore produces no leading space, but an empty first name
                        // still leaves a double space between title and last name.
                        paragraph.AddText((RechnungsKunde.Title + ' ' + RechnungsKunde.FirstName + ' ' + RechnungsKunde.LastName).Trim());
                        paragraph.AddLineBreak();
                    }
                    if (!String.IsNullOrWhiteSpace(RechnungsKunde.CompanyName))
                    {
                        paragraph.AddText(RechnungsKunde.CompanyName);
                        paragraph.AddLineBreak();
                    }
                    // Each address line is printed only when it is non-blank, so missing lines
                    // collapse instead of leaving gaps.
                    if (!String.IsNullOrWhiteSpace(RechnungsKunde.Adress.Line1))
                    {
                        paragraph.AddText(RechnungsKunde.Adress.Line1);
                        paragraph.AddLineBreak();
                    }
                    if (!String.IsNullOrWhiteSpace(RechnungsKunde.Adress.Line2))
                    {
                        paragraph.AddText(RechnungsKunde.Adress.Line2);
                        paragraph.AddLineBreak();
                    }
                    // Zip code and city are printed only when the city is non-blank, so a zip code
                    // without a city is dropped. Trim removes the leading space when the zip is
                    // empty. This last line gets no trailing line break.
                    if (!String.IsNullOrWhiteSpace(RechnungsKunde.City))
                    {
                        paragraph.AddText((RechnungsKunde.ZipCode + ' ' + RechnungsKunde.City).Trim());
                    }
                }
                else
                {
                    // For guest sales, the free-text address is used only when the configuration
                    // allows guest addresses and the text is non-blank. Otherwise the localized
                    // guest label stands in the address field.
                    if (Valnezo.Configuration.Core.adressForGuests && !string.IsNullOrWhiteSpace(Kundenadresse))
                    {
                        paragraph.AddText(Kundenadresse);
                    }
                    else
                    {
                        paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Guest);
                    }
                }

                // This frame sits in the primary header, 3.8cm from the page top and 11cm right of
                // the left margin, with a 7cm width. That places it in the upper right beside the
                // address frame.
                TextFrame footerTextFrame = section.Headers.Primary.AddTextFrame();
                footerTextFrame.Width = "7.0cm";
                footerTextFrame.Left = "11cm";
                footerTextFrame.RelativeHorizontal = RelativeHorizontal.Margin;
                footerTextFrame.Top = "3.8cm";
                footerTextFrame.RelativeVertical = RelativeVertical.Page;

                // A borderless two-column table with 1.25cm labels and 5.75cm values, which
                // together exactly fill the 7cm frame width.
                table = footerTextFrame.AddTable();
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

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Inh. Erika Muster");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                // MergeRight = 1 spans the cell across both columns, so single-text rows can use
                // the full 7cm instead of the narrow label column.
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("Musterstr. 1");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("12345 Beispielstadt");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                // Label and value rows fill both cells separately and are not merged, so the value
                // lines up in the second column.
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
                row.Cells[0].AddParagraph("info@musterhandel.example");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                // An empty merged row acts as a vertical spacer between the contact block and the
                // bank block. The row at 274 does the same before the tax block.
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

                // The title paragraph uses Headline1, so its size, weight and spacing come from
                // that style.
                paragraph = section.AddParagraph("LIEFERSCHEIN / ABHOLBELEG BETON", "Headline1");

                // Four bordered columns of 4.25cm each make 17cm. Only cells 1 to 3 receive text,
                // so cell 0 stays an empty bordered box at the left.
                table = section.AddTable();
                table.Style = "Table";
                table.Borders.Color = Colors.Black;
                table.Borders.Width = 1.3;
                table.Rows.LeftIndent = 0;

                column = table.AddColumn("4.25cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;

                column = table.AddColumn("4.25cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;

                column = table.AddColumn("4.25cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;

                column = table.AddColumn("4.25cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column.Format.SpaceBefore = 5;
                column.Format.SpaceAfter = 5;

                row = table.AddRow();
                row.Format.Alignment = ParagraphAlignment.Center;
                row.Shading.Color = Color.Empty;
                // Each cell holds a label paragraph followed by a separate bold paragraph with the
                // value. Only the value paragraph is made bold.
                paragraph = row.Cells[1].AddParagraph("Lieferschein-Nr.");
                paragraph.AddLineBreak();
                paragraph = row.Cells[1].AddParagraph(Record.NumberFormatted);
                paragraph.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                paragraph = row.Cells[2].AddParagraph("Kunden-Nr.");
                paragraph.AddLineBreak();
                // The billing customer's local reference is shown for known customers, and the
                // fixed value "19999" for guests.
                paragraph = row.Cells[2].AddParagraph(Parent.CurrentCustomer != null ? RechnungsKunde.LocalReference : "19999");
                paragraph.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                paragraph = row.Cells[3].AddParagraph("Datum / Uhrzeit");
                paragraph.AddLineBreak();
                // Formats day.month.year with 24-hour time, for example 03.07.2024 14:05:09. The
                // .Value access throws if the record has no creation date.
                paragraph = row.Cells[3].AddParagraph(Record.CreateDate.Value.ToString("dd.MM.yyyy HH:mm:ss"));
                paragraph.Format.Font.Bold = true;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;

                // The reference table appears only when Referenz has visible text. Its two columns
                // total 5 + 12 = 17cm, it uses 11pt text, and it has 15pt of space above.
                if (!String.IsNullOrWhiteSpace(Referenz))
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


                    row = table.AddRow();
                    row.Format.Alignment = ParagraphAlignment.Left;
                    row.Shading.Color = Color.Empty;
                    paragraph = row.Cells[0].AddParagraph("Kundenreferenz:");
                    paragraph.Format.Font.Size = 11;
                    row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                    paragraph = row.Cells[1].AddParagraph(Referenz);
                    paragraph.Format.Font.Size = 11;
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                }

                // The item table has five borderless columns totalling 18cm (2 + 1 + 6 + 4.5 +
                // 4.5). Columns 3 and 4 hold the delivery-mode texts and have empty headings.
                table = section.AddTable();
                table.Style = "Table";
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Format.SpaceBefore = 15;

                column = table.AddColumn("2cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("1cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("6cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("4.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn("4.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                row = table.AddRow();
                // HeadingFormat marks the bold title row for repetition at the top of each page if
                // the table breaks across pages.
                row.HeadingFormat = true;
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = Color.Empty;
                row.Borders.Bottom.Width = 0.25;
                row.Borders.Bottom.Color = Colors.Black;
                row.Cells[0].AddParagraph("Menge");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph("Eh");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Center;
                row.Cells[2].AddParagraph("Bezeichnung");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[3].AddParagraph("");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[3].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[4].AddParagraph("");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[4].Format.Alignment = ParagraphAlignment.Right;

                row = table.AddRow();
                row.Format.SpaceBefore = "2mm";
                row.Format.SpaceAfter = "2mm";
                row.Format.Alignment = ParagraphAlignment.Left;
                row.Shading.Color = Color.Empty;
                // N2 formats with two decimals in the current culture, so a quantity of 1.5
                // appears as "1.50" or "1,50" depending on the culture.
                row.Cells[0].AddParagraph($"{item.Menge:N2}");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[1].AddParagraph(item.Artikel.Unit);
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                paragraph = row.Cells[2].AddParagraph(item.Artikel.Name);
                // A water value of zero adds no line. Otherwise the stored value is divided by 10
                // as a decimal before formatting, so a stored 25 is passed as 2.5.
                if (item.BetonProperties.Water != 0)
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_BonInvoiceWaterAmount, ((decimal)item.BetonProperties.Water / 10)));
                }
                if (item.BetonProperties.Verzoegerer)
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteWithAdditive);
                }
                row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                // The portion text appears only for portioned delivery, meaning neither continuous
                // nor variable. It divides the total quantity by the portion count to get the
                // volume per portion.
                if (!item.BetonProperties.AtOnce && !item.BetonProperties.VariableMenge)
                {
                    paragraph = row.Cells[3].AddParagraph($"{item.BetonProperties.Portionen} Portionan à {(item.Menge / item.BetonProperties.Portionen):N2} cbm");
                }
                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                // AtOnce is checked before VariableMenge, so an item with both flags set is shown
                // as continuous. The same precedence decides the "Abgabe" value in the recipe
                // table.
                if (item.BetonProperties.AtOnce)
                {
                    paragraph = row.Cells[4].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteAtOnce);
                }
                else if (item.BetonProperties.VariableMenge)
                {
                    paragraph = row.Cells[4].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_HtmlBon_ConcreteVariableAmount);
                }
                row.Cells[4].VerticalAlignment = VerticalAlignment.Top;

                string data = $"https://{Core.shopDomain.Replace("http://", "").Replace("https://", "")}/ticket/{Convert.ToBase64String(item.BetonProperties.Code)}";
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                // ECC level Q lets a scanner recover the content with roughly a quarter of the
                // symbol damaged, at the cost of a denser code.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
                QRCode qrCode = new QRCode(qrCodeData);
                // The argument 20 sets each QR module to 20 by 20 pixels. The final bitmap size
                // therefore depends on how many modules the URL needs, but the image is scaled to
                // 6cm when placed.
                System.Drawing.Bitmap qrCodeImage = qrCode.GetGraphic(20);

                // Loads the recipe by the article's concrete id. It supplies the weight, the
                // composition and the classification texts for the table below, and Value throws
                // if the article has no concrete id.
                Beton Rezept = Beton.NachId(item.Artikel.Beton.Value);

                // The recipe table has five columns totalling 18cm (6.5 + 2.5 + 3 + 3.5 + 2.5) and
                // uses 6pt text. Column 0 holds the QR code, columns 1 and 2 hold order facts, and
                // columns 3 and 4 hold recipe classes.
                table = section.AddTable();
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Style = "TableRight";
                table.Format.Font.Size = 6;

                column = table.AddColumn();
                column.Width = "6.5cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn();
                column.Width = "2.5cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn();
                column.Width = "3cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn();
                column.Width = "3.5cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                column = table.AddColumn();
                column.Width = "2.5cm";
                column.Format.Alignment = ParagraphAlignment.Left;

                // Exactly 18 rows are added to this table below, and the QR cell merges down
                // mergeRange - 1 = 17 rows to span all of them. MergeDown must not reach past the
                // last row, so adding or removing a row here requires changing this number.
                int mergeRange = 18;

                // row and row2 refer to the same Row object. The format settings go through row2
                // and the cell contents through row.
                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row2.Cells[0].MergeDown = mergeRange - 1;
                paragraph = row.Cells[0].AddParagraph("");
                // The QR bitmap is written directly into the temp folder, not the subfolder, and
                // is overwritten on each call.
                path = Path.Combine(Path.GetTempPath(), "betontankstelle-qrcode.png");
                qrCodeImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                // The QR image is anchored inside the merged first cell at 6cm by 6cm, which fills
                // most of the 6.5cm column.
                image = paragraph.AddImage(Valnezo.Bills.PdfImage.FromFile(path));
                image.Height = "6cm";
                image.Width = "6cm";
                image.LockAspectRatio = true;
                image.RelativeVertical = RelativeVertical.Line;
                image.RelativeHorizontal = RelativeHorizontal.Margin;
                image.Top = ShapePosition.Top;
                image.Left = ShapePosition.Left;
                image.WrapFormat.Style = WrapStyle.Through;
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                // Cells 1 to 3 of this row share the same leading CR/LF prefix, so their texts
                // begin at the same height next to the QR code.
                row.Cells[1].AddParagraph("\r\n\r\nProdukt:");
                row.Cells[2].AddParagraph("\r\n\r\n" + item.Artikel.Name);
                paragraph = row.Cells[3].AddParagraph("\r\n\r\nZusammensetzung:");

                // Each recipe component becomes one line. Water is passed without the division by
                // 10 used in the item row. Every component amount is divided by 10 and shown with
                // one decimal, so an amount of 3200 prints as "320.0", followed by its unit, "/",
                // the configured volume unit and the label.
                foreach (Beton.Component component in Rezept.GetReciept((decimal)item.BetonProperties.Water, item.BetonProperties.Verzoegerer, true))
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText($"{component.Amount / 10:N1}{component.Unit}/{Core.volumeUnit} {component.Label} ");
                }
                // The composition text spans columns 3 and 4 and rows 0 to 5, since MergeDown 5
                // covers six rows. That is why the next five rows fill only cells 1 and 2, and
                // columns 3 and 4 are used again from the "Abgabe" row on.
                row.Cells[3].MergeRight = 1;
                row.Cells[3].MergeDown = 5;
                row.Cells[3].Format.Font.Size = 6;

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Gesamtmenge:");
                row.Cells[2].AddParagraph($"{item.Menge:N2} m³");

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Gesamtgewicht:");
                // Total weight is quantity times recipe weight, shown with two decimals. For
                // example, 2 times 2300 gives 4,600.00 kg in an English culture.
                row.Cells[2].AddParagraph($"{item.Menge * (decimal)Rezept.Weight:N2} kg");

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Portionszahl:");
                row.Cells[2].AddParagraph($"{item.BetonProperties.Portionen}");

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Portionsgröße:");
                // Portion size uses the same division as the portion text in the item table, here
                // labelled in m³.
                row.Cells[2].AddParagraph($"{(item.Menge / item.BetonProperties.Portionen):N2} m³");

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Portionsgewicht:");
                // The multiplication happens first and produces a decimal, so the division by the
                // portion count is decimal. For example, 3 times 2300 divided by 4 gives 1,725.00
                // kg.
                row.Cells[2].AddParagraph($"{(item.Menge * (decimal)Rezept.Weight / item.BetonProperties.Portionen):N2} kg");


                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Abgabe:");
                // Shows one of three delivery modes with the same precedence as the item table:
                // continuous beats variable, and anything else counts as single portions.
                if (item.BetonProperties.AtOnce)
                {
                    row.Cells[2].AddParagraph("kontinuierlich");
                }
                else if (item.BetonProperties.VariableMenge)
                {
                    row.Cells[2].AddParagraph("variabel");
                }
                else
                {
                    row.Cells[2].AddParagraph("einzeln");
                }
                row.Cells[3].AddParagraph("Artikelnummer:");
                row.Cells[4].AddParagraph(item.Artikel.PLU);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("");
                row.Cells[2].AddParagraph("");
                row.Cells[3].AddParagraph("Druckfestigkeitsklasse:");
                row.Cells[4].AddParagraph(Rezept.CompressiveStrengthClass);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Datum:");
                row.Cells[2].AddParagraph(Record.CreateDate.Value.ToString("dd.MM.yyyy HH:mm:ss"));
                row.Cells[3].AddParagraph("Menge:");
                // The quantity is shown again with three decimals and no space before the unit, so
                // 2.5 appears as "2.500m³".
                row.Cells[4].AddParagraph(item.Menge.ToString("N3") + "m³");

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Beleg-Nr.:");
                // The document number field is always printed as a plain dash.
                row.Cells[2].AddParagraph("-");
                row.Cells[3].AddParagraph("Expositionsklasse:");
                row.Cells[4].AddParagraph(Rezept.ExposureClass);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Code-Nr.:");
                row.Cells[2].AddParagraph(item.BetonProperties.CodeNumber.ToString());
                row.Cells[3].AddParagraph("Konsistenzklasse:");
                row.Cells[4].AddParagraph(Rezept.ConsistencyClass);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Lieferschein-Nr.:");
                row.Cells[2].AddParagraph(Record.NumberFormatted);
                row.Cells[3].AddParagraph("Art der Verwendung:");
                row.Cells[4].AddParagraph(Rezept.TypeOfUse);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Terminal:");
                // Prints the terminal's location number in its default string form.
                row.Cells[2].AddParagraph(Terminal.standortnummer.ToString());
                row.Cells[3].AddParagraph("Klasse des Chloridgehaltes:");
                row.Cells[4].AddParagraph(Rezept.ChlorideClass);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("Bediener:");
                // Prints the operator's name. This throws if no user is set.
                row.Cells[2].AddParagraph(Global.CurrentUser.Name);
                row.Cells[3].AddParagraph("Festigkeitsentwicklung:");
                row.Cells[4].AddParagraph(Rezept.StrengthDevelopment);


                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("");
                row.Cells[2].AddParagraph("");
                row.Cells[3].AddParagraph("Feuchtigkeitsklasse:");
                row.Cells[4].AddParagraph(Rezept.HumidityClass);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("");
                row.Cells[2].AddParagraph("");
                row.Cells[3].AddParagraph("Zementart:");
                row.Cells[4].AddParagraph(Rezept.CementType);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("");
                row.Cells[2].AddParagraph("");
                row.Cells[3].AddParagraph("Größtkorn:");
                row.Cells[4].AddParagraph(Rezept.LargestGrain);

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Left;
                row2.Shading.Color = Color.Empty;
                row.Cells[1].AddParagraph("");
                row.Cells[2].AddParagraph("");
                row.Cells[3].AddParagraph("Wasserzementwert:");
                row.Cells[4].AddParagraph(Rezept.WaterCementValue);

                // The certificate row has columns totalling 17cm (2.5 + 5.5 + 1 + 5.5 + 2.5). The
                // two images go in the 5.5cm columns and the narrow columns act as margins and
                // gap, with 5pt of space above the table.
                table = section.AddTable();
                table.Borders.Color = Color.Empty;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                table.Style = "TableRight";
                table.Format.SpaceBefore = 5;

                column = table.AddColumn();
                column.Width = "2.5cm";
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn();
                column.Width = "5.5cm";
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn();
                column.Width = "1cm";
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn();
                column.Width = "5.5cm";
                column.Format.Alignment = ParagraphAlignment.Center;

                column = table.AddColumn();
                column.Width = "2.5cm";
                column.Format.Alignment = ParagraphAlignment.Center;

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Center;
                row2.Shading.Color = Color.Empty;
                paragraph = row.Cells[1].AddParagraph("");
                row.Cells[1].VerticalAlignment = VerticalAlignment.Center;
                // Each resource image is saved under its own file name, so the banner file and the
                // first certificate file remain intact until the document is rendered at the end.
                elementsImage = Properties.Resources.selbera_MPA_BS;
                path = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-zert1.png");
                elementsImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                // Width matches the 5.5cm column and the locked aspect ratio sets the height. The
                // cell is centred vertically, so different image heights stay aligned in the row.
                image = paragraph.AddImage(Valnezo.Bills.PdfImage.FromFile(path));
                image.Width = "5.5cm";
                image.LockAspectRatio = true;
                paragraph = row.Cells[3].AddParagraph("");
                row.Cells[3].VerticalAlignment = VerticalAlignment.Center;
                elementsImage = Properties.Resources.Gefahrguthinweise;
                path = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-zert2.png");
                elementsImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                image = paragraph.AddImage(Valnezo.Bills.PdfImage.FromFile(path));
                image.Width = "5.5cm";
                image.LockAspectRatio = true;

                // Two legal notices in one 6pt paragraph, separated by a line break, with 0.5cm
                // above them.
                paragraph = section.AddParagraph();
                paragraph.Format.SpaceBefore = "0.5cm";
                paragraph.AddFormattedText("Unsere allgemeinen Geschäftsbedingungen sind Vertragsinhalt und gelten spätestens durch die Annahme der Lieferung als anerkannt.", TextFormat.NoUnderline);
                paragraph.AddLineBreak();
                paragraph.AddFormattedText("Prüfen Sie Ihr zulässiges Gesamtgewicht! Sie tragen die alleinige Verantwortung für jede Überladung.", TextFormat.NoUnderline);
                paragraph.Format.Font.Size = 6;

                // The signature table has columns totalling 18cm (2 + 6 + 2 + 6 + 2). The 6cm
                // columns 1 and 3 carry the signature lines, and the 2cm columns keep them apart
                // and away from the edges.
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

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Center;
                row2.Shading.Color = Color.Empty;
                // A fixed 3cm row height gives room to sign above the bottom borders even when no
                // signature image is present.
                row.Height = "3cm";
                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                // When a captured signature exists, cell 1 first receives an image loaded from the
                // path held in a localized string. The signature bitmap is then saved as a PNG and
                // placed at 5cm by 5cm. Without a signature, only an empty paragraph is added to
                // cell 2.
                if (Unterschrift != null)
                {
                    row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Product));
                    path = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-unterschrift.png");
                    Unterschrift.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                    image = row.Cells[1].AddImage(Valnezo.Bills.PdfImage.FromFile(path));
                    image.Height = "5cm";
                    image.Width = "5cm";
                    image.LockAspectRatio = true;
                    image.RelativeVertical = RelativeVertical.Line;
                    image.RelativeHorizontal = RelativeHorizontal.Margin;
                    image.Top = ShapePosition.Top;
                    image.Left = ShapePosition.Left;
                    image.WrapFormat.Style = WrapStyle.Through;
                }
                else
                {
                    row.Cells[2].AddParagraph("");
                }
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                // The 0.25pt bottom borders on cells 1 and 3 draw the two signature lines. The
                // labels in the next row sit directly beneath them.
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

                row = row2 = table.AddRow();
                row2.Format.Alignment = ParagraphAlignment.Center;
                row2.Shading.Color = Color.Empty;
                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
                // Localized captions for the customer line on the left and the cashier line on the
                // right.
                row.Cells[1].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCustomer);
                row.Cells[1].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[2].AddParagraph("");
                row.Cells[2].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[3].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4SignatureCashier);
                row.Cells[3].VerticalAlignment = VerticalAlignment.Top;
                row.Cells[4].AddParagraph("");
                row.Cells[4].VerticalAlignment = VerticalAlignment.Top;

                // A centred 6pt note that closes the page below the signature block.
                paragraph = section.AddParagraph();
                paragraph.Format.SpaceBefore = "0.5cm";
                paragraph.Format.Alignment = ParagraphAlignment.Center;
                paragraph.AddFormattedText("Coronabedingt auch ohne Unterschrift gültig", TextFormat.NoUnderline);
                paragraph.Format.Font.Size = 6;

                // The true argument selects Unicode encoding. This is needed for characters such
                // as ä, ö, ü, ß and ³, which appear in the labels and units.
                PdfDocumentRenderer pdfDocumentRenderer = new PdfDocumentRenderer(true)
                {
                    Document = document
                };
                // Rendering lays out the whole document and creates PdfDocument. It must run
                // before Save, which reads that object.
                pdfDocumentRenderer.RenderDocument();
                // The file name is built from the given delivery note number. A later call with
                // the same number overwrites the earlier PDF in the temp subfolder.
                path = Path.Combine(Path.GetTempPath(), "Quasimix", "Abholbeleg " + Lieferscheinnummer + ".pdf");
                pdfDocumentRenderer.PdfDocument.Save(path);

                // The caller receives the absolute path. The PDF and the image files written above
                // stay in the temp folders after return.
                return path;
            }
        }
    }
}
