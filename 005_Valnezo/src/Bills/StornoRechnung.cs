/*
 * Builds the cancellation bill for an existing bill, together with its PDF. The constructor loads
 * the bill's orders and customer. CreateStornoRechnung creates the new bill record, cancels each
 * order, renders the PDF, stores it as a document and syncs. Rendering uses one of two MigraDoc
 * layouts, PdfSelbera or Pdf, chosen by Configuration.Print.Layout. Both walk the orders' items,
 * sum gross amounts per tax rate under the letters A, B and so on, print every amount negated, and
 * close with net, tax and gross totals. Both share PdfCache, so later calls return the first file.
 * Bill must be set before a bill without a customer is rendered.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using _strings = Valnezo.Properties.Resources;

namespace Valnezo.Bills
{
    using MigraDoc = MigraDocCore;
    /// <summary>
    /// Holds one bill being cancelled, with its orders and customer, and produces the cancellation
    /// bill record and its PDF from them. The rendered file is cached for the lifetime of the
    /// instance, so each cancellation needs its own instance.
    /// </summary>
    public class StornoRechnung
    {
        /// <summary>
        /// The customer of the original bill. It is null when the bill has no customer id or has
        /// the empty Guid; the PDF builders then fall back to Bill's custom address field or to a
        /// guest label.
        /// </summary>
        public LocalDatabase.Tables.Kunde Customer { get; protected set; } = null;
        /// <summary>
        /// The cancellation bill. It stays null until CreateStornoRechnung assigns it, and the PDF
        /// builders read its CustomAdressField only when there is no customer.
        /// </summary>
        public LocalDatabase.Tables.Rechnung Bill { get; set; } = null;
        /// <summary>
        /// The bill being cancelled. The constructor sets it once, and both layouts print its
        /// number as the bill being reversed.
        /// </summary>
        public LocalDatabase.Tables.Rechnung OriginalBill { get; set; } = null;
        /// <summary>
        /// The orders attached to the original bill, in the order the lookup's dictionary
        /// enumerates them. Both PDF layouts number their positions in this order, and
        /// CreateStornoRechnung cancels each of them.
        /// </summary>
        public List<LocalDatabase.Tables.Warenkorb> Orders { get; protected set; }

        /// <summary>
        /// The gross total of all orders as stored on each order, with no negation and regardless
        /// of payment type. An empty list gives 0.
        /// </summary>
        public decimal Sum
        {
            get
            {
                decimal sum = 0;
                foreach (var order in Orders)
                {
                    sum += order.Sum;
                }

                return sum;
            }
        }

        /// <summary>
        /// Path of the PDF produced by the first successful call to PdfSelbera or Pdf. Once it is
        /// set, both methods return it unchanged and ignore their number argument, so a later call
        /// with another number still gets the first file.
        /// </summary>
        protected string PdfCache = null;

        public StornoRechnung(LocalDatabase.Tables.Rechnung rechnung)
        {
            // Kept apart from Bill, which later becomes the new cancellation record; the layouts
            // print this bill's number as the one being reversed.
            OriginalBill = rechnung;

            // Id.Value throws when the bill has no id, so the bill must already be stored. The
            // lookup returns a dictionary, and only its values are kept, as a list.
            Orders = LocalDatabase.Tables.Warenkorb.ByInvoice(rechnung.Id.Value).Values.ToList();

            // A customer id equal to Guid.Empty counts as no customer and leaves Customer null,
            // exactly as a missing id does.
            if (rechnung.CustomerId.HasValue && rechnung.CustomerId != Guid.Empty)
            {
                Customer = LocalDatabase.Tables.Kunde.NachId(rechnung.CustomerId.Value);
            }
        }

        /// <summary>
        /// Renders the fixed-layout cancellation PDF: a banner from the resources, a built-in
        /// sender block, and an info table with the bill number, customer number and render time.
        /// One net-priced table of all non-LOCAL orders and their totals follows. Returns the path
        /// of a new, uniquely named file in the temp subfolder, or the cached path from an earlier
        /// call.
        /// </summary>
        public string PdfSelbera(string number)
        {
            // Returns any file already rendered by this method or by Pdf, so the document is built
            // at most once per instance.
            if (PdfCache != null)
            {
                return PdfCache;
            }

            // Prefers the customer's parent record when one exists, otherwise the customer itself.
            // Without a customer this stays null, so the address falls back further down.
            LocalDatabase.Tables.Kunde customer = Customer != null ? (LocalDatabase.Tables.Kunde.NachId(Customer.Parent) ?? Customer) : null;

            //MigraDoc
            MigraDoc.DocumentObjectModel.Document document = new MigraDoc.DocumentObjectModel.Document();
            // The subfolder of the system temp path must exist before the banner image is written
            // into it further down.
            string tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            // The PDF title uses the same headline resource as Pdf, followed by the number passed
            // in.
            document.Info.Title = _strings.Bills_Manager_OrderCollection_HTML_Headline + " " + number;
            // Reserves 6.5cm at the top of every page for the header content. This layout adds no
            // footer and uses no bottom margin.
            document.DefaultPageSetup.TopMargin = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(6.5);
            document.DefaultPageSetup.BottomMargin = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(0);

            //styles
            MigraDoc.DocumentObjectModel.Style style = document.Styles["Normal"];
            // All styles are set up before any content is added. Header and Footer get a right and
            // a centred tab stop, and the added styles set the font sizes and spacing used by the
            // tables and headlines below.
            style.Font.Name = "Verdana";
            style = document.Styles["Header"];
            style.ParagraphFormat.AddTabStop("16cm", MigraDoc.DocumentObjectModel.TabAlignment.Right);
            style = document.Styles["Footer"];
            style.ParagraphFormat.AddTabStop("8cm", MigraDoc.DocumentObjectModel.TabAlignment.Center);

            // TableRight, at 7pt, is the style of the sender info table in the header frame.
            style = document.Styles.AddStyle("TableRight", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(7);

            // Create a new style called Headline1.
            style = document.Styles.AddStyle("Headline1", "Normal");
            // Headline1 adds 2.5cm of space above the headline paragraph, on top of the page's
            // 6.5cm top margin.
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(16);
            style.ParagraphFormat.SpaceBefore = "2.5cm";

            // Create a new style called Headline2.
            style = document.Styles.AddStyle("Headline2", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(12);
            style.ParagraphFormat.SpaceBefore = "0.25cm";
            style.ParagraphFormat.SpaceAfter = "0.25cm";

            // Create a new style called Table.
            style = document.Styles.AddStyle("Table", "Normal");
            // The Table style, at 7pt, is used by all three body tables.
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(7);

            // Create a new style called References.
            style = document.Styles.AddStyle("Reference", "Normal");
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            style.ParagraphFormat.TabStops.AddTabStop("16cm", MigraDoc.DocumentObjectModel.TabAlignment.Right);

            //page
            MigraDoc.DocumentObjectModel.Section section;

            #region "Kopfbereich"

            //Header

            MigraDoc.DocumentObjectModel.Shapes.Image headerImage;
            // A single section holds the whole document, and its primary header repeats on every
            // page.
            section = document.AddSection();

            // The banner comes from the compiled resources rather than from configuration, so this
            // layout always shows the same image.
            System.Drawing.Image headerLogo = Properties.Resources.selbera_banner;

            // The image is saved under a fixed file name in the temp subfolder so it can be loaded
            // by path. Each render overwrites the previous copy, and Pdf writes its configured
            // logo to the same name.
            tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
            headerLogo.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);

            // The banner is added to the primary header, so it appears on every page.
            headerImage = section.Headers.Primary.AddImage(PdfImage.FromFile(tempPath));
            // The width is fixed at 13cm, and LockAspectRatio derives the height from the image's
            // proportions.
            headerImage.Width = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(13);
            headerImage.LockAspectRatio = true;
            // The banner sits at the top of the header line and is centred between the margins.
            // WrapStyle.Through lets other content overlap the image instead of flowing around it.
            headerImage.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Line;
            headerImage.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
            headerImage.Top = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Top;
            headerImage.Left = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Center;
            headerImage.WrapFormat.Style = MigraDoc.DocumentObjectModel.Shapes.WrapStyle.Through;

            //Anschrift
            //Name

            MigraDoc.DocumentObjectModel.Shapes.TextFrame tfAddressSender = section.AddTextFrame();
            // The address frame belongs to the section body rather than the header, so it appears
            // once, on the first page. It is 7cm wide and 3cm high, placed at the left margin and
            // 5cm below the top of the page.
            tfAddressSender.Height = "3.0cm";
            tfAddressSender.Width = "7.0cm";
            tfAddressSender.Left = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Left;
            tfAddressSender.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
            tfAddressSender.Top = "5.0cm";
            tfAddressSender.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Page;

            // The first paragraph is a single sender line in 4pt underlined text, with 3pt of
            // space after it.
            MigraDoc.DocumentObjectModel.Paragraph paragraph = tfAddressSender.AddParagraph("Baustoffe Musterstadt Erika Beispiel, Musterweg 1, 12345 Musterstadt");
            paragraph.Format.Font.Underline = MigraDoc.DocumentObjectModel.Underline.Single;
            paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(4);
            paragraph.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(3);

            // A second paragraph, opening with a line break, takes all recipient lines below; each
            // line is added as text followed by a line break.
            paragraph = tfAddressSender.AddParagraph(); paragraph.AddLineBreak();

            //Side
            if (customer != null)
            {
                // The name line appears when printName is 1, or when printName is 0 and the
                // customer has no company name; any other value never prints it. For example,
                // printName 0 with a company prints only the company line, while printName 1
                // prints both name and company.
                if ((string.IsNullOrWhiteSpace(customer.CompanyName) && Configuration.Print.printName == 0) || Configuration.Print.printName == 1)
                {
                    // Title, first name and last name are joined with spaces and trimmed, so an
                    // empty title leaves no leading space. An empty first name leaves a double
                    // space between title and last name.
                    paragraph.AddText((customer.Title + " " + customer.FirstName + " " + customer.LastName).Trim());
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.CompanyName))
                {
                    paragraph.AddText(customer.CompanyName);
                    paragraph.AddLineBreak();
                }

                // Each address line and the city line is skipped when blank, and the zip code is
                // printed only together with a non-blank city.
                if (!string.IsNullOrWhiteSpace(customer.Adress.Line1))
                {
                    paragraph.AddText(customer.Adress.Line1);
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.Adress.Line2))
                {
                    paragraph.AddText(customer.Adress.Line2);
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.City))
                {
                    paragraph.AddText((customer.ZipCode + " " + customer.City).Trim());
                }
            }
            else if (!string.IsNullOrWhiteSpace(Bill.CustomAdressField))
            {
                // Reached only when there is no customer. Bill must be assigned by then, as
                // CreateStornoRechnung does before it renders.
                paragraph.AddText(Bill.CustomAdressField);
            }
            else
            {
                // Used when there is neither a customer nor a custom address.
                paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Guest);
            }

            //Absenderangaben
            MigraDoc.DocumentObjectModel.Shapes.TextFrame tfInfo = section.Headers.Primary.AddTextFrame();
            // The sender info frame sits in the primary header, so it repeats on every page. It is
            // 7cm wide, 11cm from the left margin and 3.8cm below the top of the page.
            tfInfo.Width = "7.0cm";
            tfInfo.Left = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(11).ToString();
            tfInfo.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
            tfInfo.Top = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(3.8).ToString();
            tfInfo.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Page;

            //Header Tabelle
            MigraDoc.DocumentObjectModel.Tables.Table table;
            MigraDoc.DocumentObjectModel.Tables.Column column;
            MigraDoc.DocumentObjectModel.Tables.Row row;

            // A borderless two-column table inside the frame: 1.25cm for labels and 5.75cm for
            // values, together the frame's 7cm width.
            table = tfInfo.AddTable();
            table.Borders.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;
            table.Style = "TableRight";

            column = table.AddColumn();
            column.Width = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1.25);
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn();
            column.Width = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.75);
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            #region "Inhaberangaben"

            // Each row below either holds one line merged across both columns (MergeRight = 1) or
            // puts a label in the first column and a value in the second. Rows with an empty
            // paragraph act as spacers.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("Inh. Erika Beispiel");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("Musterweg 1");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("12345 Musterstadt");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            // Label-and-value rows leave MergeRight unset, so the label stays in the narrow first
            // column.
            row.Cells[0].AddParagraph("Tel.");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("0 12 34 - 56 78 90");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("Fax");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("0 12 34 - 56 78 91");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("info@baustoffe-musterstadt.example");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            // This empty merged row leaves a gap between the contact lines and the bank lines.
            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("Beispielbank");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("IBAN:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("DE00 0000 0000 0000 0000 00");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("BIC:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("BEISDEXX");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;


            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            // Another empty spacer row, placed before the tax number rows.
            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("St.-Nr.:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("000/000/00000");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("UStID:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph("DE000000000");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            #endregion
            #endregion
            #region "Rechnungsangaben"

            // The headline is a fixed letter-spaced text in the Headline1 style, not a resource
            // string as in Pdf.
            paragraph = section.AddParagraph("S T O R N O R E C H N U N G", "Headline1");

            // A bordered three-column table, 3 × 5.66cm = 16.98cm wide, that shows the bill
            // number, customer number and render time side by side.
            table = section.AddTable();
            table.Style = "Table";
            table.Borders.Color = MigraDoc.DocumentObjectModel.Colors.Black;
            table.Borders.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(1.3);
            table.Rows.LeftIndent = 0;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.66));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            column.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);
            column.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.66));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            column.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);
            column.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.66));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            column.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);
            column.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(5);

            // A single row in which each cell holds a caption paragraph ending in a line break,
            // followed by a bold value paragraph.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            paragraph = row.Cells[0].AddParagraph("Rechnung-Nr.");
            paragraph.AddLineBreak();
            // This is the number argument, which is the cancellation bill's number when
            // CreateStornoRechnung makes the call.
            paragraph = row.Cells[0].AddParagraph(number);
            paragraph.Format.Font.Bold = true;
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            paragraph = row.Cells[1].AddParagraph("Kunden-Nr.");
            paragraph.AddLineBreak();
            // The customer number is the LocalReference of the resolved customer, which may be the
            // parent record; it is empty when there is no customer.
            paragraph = row.Cells[1].AddParagraph(customer != null ? customer.LocalReference : "");
            paragraph.Format.Font.Bold = true;
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            paragraph = row.Cells[2].AddParagraph("Datum / Uhrzeit");
            paragraph.AddLineBreak();
            // Date and time of rendering, in a fixed day.month.year hour:minute format that does
            // not depend on the culture.
            paragraph = row.Cells[2].AddParagraph(DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
            paragraph.Format.Font.Bold = true;
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;


            // A borderless two-column table, 5cm plus 12cm, placed 15pt below the info table, that
            // names the original bill.
            table = section.AddTable();
            table.Style = "Table";
            table.Borders.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;
            table.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromPoint(15);

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(12));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            paragraph = row.Cells[0].AddParagraph("Ursprungs-Rechnung:");
            paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(11);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // Reads OriginalBill rather than Bill, so this row shows the number of the bill being
            // reversed.
            paragraph = row.Cells[1].AddParagraph(OriginalBill.NumberFormatted);
            paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(11);
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // An empty paragraph with 15pt of space after it separates this table from the item
            // table.
            section.AddParagraph().Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(15);

            #endregion

            #region "Produktliste"

            // The item table has seven columns, 0.75 + 1.5 + 1 + 5.75 + 3.5 + 3.5 + 1 = 17cm:
            // position, quantity, unit, description, net unit price, net total and tax letter.
            table = section.AddTable();
            table.Style = "Table";
            table.Borders.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;
            table.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromPoint(0);

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(0.75));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.75));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(3.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(3.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;


            #region "Tabellenkopf"

            // HeadingFormat makes MigraDoc repeat this row at the top of every page the table
            // continues on. Its bottom rule separates it from the items.
            row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            row.Borders.Bottom.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);
            row.Borders.Bottom.Color = MigraDoc.DocumentObjectModel.Colors.Black;

            row.Cells[0].AddParagraph("Pos.");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[1].AddParagraph("Menge");
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[2].AddParagraph("Eh");
            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Center;

            row.Cells[3].AddParagraph("Bezeichnung");
            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[4].AddParagraph("Einzelpreis");
            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[5].AddParagraph("Gesamtpreis");
            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

            // The last header cell explains the marks in that column: the tax letter, and an
            // asterisk for items the customer discount applies to.
            paragraph = row.Cells[6].AddParagraph("USt");
            paragraph.AddLineBreak();
            paragraph.AddText("*Rabatt");
            paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(6);
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            #endregion

            #region "Produktposten"
            // Running state for the item loop. posCount numbers the orders, sum collects gross and
            // netTotal collects net. taxClasses gives each distinct rate a letter in order of
            // first appearance, taxAmounts holds gross per rate, and itemDiscounts maps each rate
            // to order discount percent to discountable gross.
            int posCount = 0;
            decimal sum = 0;
            decimal netTotal = 0;
            Dictionary<decimal, char> taxClasses = new Dictionary<decimal, char>();
            Dictionary<decimal, decimal> taxAmounts = new Dictionary<decimal, decimal>();
            Dictionary<decimal, Dictionary<decimal, decimal>> itemDiscounts = new Dictionary<decimal, Dictionary<decimal, decimal>>();

            foreach (LocalDatabase.Tables.Warenkorb order in Orders)
            {
                // Orders whose payment is LOCAL are skipped entirely: they get no header row, no
                // items and no share of the totals.
                if (order.Payment == "LOCAL")
                {
                    continue;
                }

                // The order header row holds the position number, the order number merged over
                // quantity and unit, and the creation date merged over the remaining four columns
                // (MergeRight 3).
                row = table.AddRow();
                row.Format.SpaceBefore = "5mm";
                row.Format.SpaceAfter = "2mm";
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph((++posCount).ToString());
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[1].AddParagraph(order.NumberFormatted);
                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[1].MergeRight = 1;
                // CreateDate must be set, since Value on a null date throws
                // InvalidOperationException.
                row.Cells[3].AddParagraph("vom " + order.CreateDate.Value.ToString("dd.MM.yyyy"));
                row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[3].MergeRight = 3;

                foreach (LocalDatabase.Tables.WarenkorbPosten item in order.Posten)
                {
                    // Items with a product id are ordinary goods. Items without one fall through
                    // to the discount branch (a percentage off a base item) or the fixed-price
                    // branch. Items that match none of these produce no row and add nothing.
                    if (item.ProductId != null && item.ProductId != Guid.Empty)
                    {
                        if (!taxClasses.ContainsKey(item.Steuersatz))
                        {
                            // Letters follow first appearance: the first rate seen becomes 'A',
                            // the next new rate 'B', and so on. A 27th distinct rate would get the
                            // character after 'Z'.
                            taxClasses.Add(item.Steuersatz, (char)('A' + taxClasses.Count));
                            taxAmounts.Add(item.Steuersatz, 0);
                        }

                        // taxAmounts holds gross per rate, and the tax is split off only at the
                        // end. For example, 2 × 11.90 at rate 19 adds 23.80 to the entry for 19.
                        taxAmounts[item.Steuersatz] += (item.Einzelpreis * (decimal)item.Amount);

                        // Discountable gross is collected only when the order carries a customer
                        // discount. It is grouped first by tax rate and then by discount percent,
                        // because orders with different percentages can share a rate.
                        if (item.Discountable && order.Discount > 0)
                        {
                            if (!itemDiscounts.ContainsKey(item.Steuersatz))
                                itemDiscounts[item.Steuersatz] = new Dictionary<decimal, decimal> { };
                            if (!itemDiscounts[item.Steuersatz].ContainsKey(order.Discount))
                                itemDiscounts[item.Steuersatz][order.Discount] = 0;

                            itemDiscounts[item.Steuersatz][order.Discount] += (item.Einzelpreis * (decimal)item.Amount);
                        }

                        // sum stays gross, while netTotal divides each line by 1 + rate/100; 23.80
                        // at rate 19 adds 20.00. Nothing is rounded here, only when the value is
                        // formatted.
                        sum += item.Einzelpreis * (decimal)item.Amount;
                        netTotal += item.Einzelpreis * (decimal)item.Amount / (1 + item.Steuersatz / 100);

                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
                        row.Format.SpaceAfter = "2mm";

                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        // Quantities are printed negated because the document reverses the
                        // original bill, so 2 becomes -2.00.
                        row.Cells[1].AddParagraph(string.Format("{0:N2}", -1 * item.Amount));
                        row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph(item.Einheit);
                        row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                        paragraph = row.Cells[3].AddParagraph(item.ProductName);
                        // Only items with portions get extra lines: the item id after the
                        // Abholbeleg-Nr. label, the portion count with the amount per portion, the
                        // mixing mode, and the water and additive lines. For example, Amount 6
                        // over Portionen 4 shows 1.50 per portion with N2.
                        if (item.Portionen != null && item.Portionen > 0)
                        {
                            paragraph.AddLineBreak();
                            paragraph.AddText("Abholbeleg-Nr. " + item.Id);
                            paragraph.AddLineBreak();
                            paragraph.AddText("   " + string.Format("{0} Portionen à {1:N2} cbm", item.Portionen, item.Amount / item.Portionen));
                            paragraph.AddLineBreak();
                            // The mixing mode text is picked in priority order: AtOnce wins over
                            // Variable, and when neither is set the third fixed text is printed.
                            if (item.AtOnce)
                            {
                                paragraph.AddText("kontinuirliche Mischung");
                            }
                            else if (item.Variable)
                            {
                                paragraph.AddText("variable Abgabemenge");
                            }
                            else
                            {
                                paragraph.AddText("einzelne Chargen");
                            }

                            // The water line appears only for a non-zero value, which is divided
                            // by 10 before it fills the resource format.
                            if (item.Water != 0)
                            {
                                paragraph.AddLineBreak();
                                paragraph.AddText(string.Format(_strings.Bills_Manager_OrderCollection_HTML_Water, item.Water / 10));
                            }
                            if (item.Verzoegerer)
                            {
                                paragraph.AddLineBreak();
                                paragraph.AddText(_strings.Bills_Manager_OrderCollection_HTML_Additive);
                            }
                        }
                        row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                        // The unit price is shown net and positive, while the line total next to
                        // it is negated. For example, 11.90 at rate 19 prints 10.00.
                        row.Cells[4].AddParagraph(string.Format("{0:C2}", item.Einzelpreis / (1 + item.Steuersatz / 100)));
                        row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                        // The net line total, negated: 2 × 11.90 at rate 19 prints -20.00.
                        row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * item.Einzelpreis * (decimal)item.Amount / (1 + item.Steuersatz / 100)));
                        row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                        // The letter of the item's tax rate, plus an asterisk when the item is
                        // discountable, whether or not the order has a discount.
                        row.Cells[6].AddParagraph(taxClasses[item.Steuersatz].ToString() + (item.Discountable ? "*" : ""));
                        row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    }
                    else if (item.Discount > 0 && item.BaseItem != null && item.BaseItem != Guid.Empty)
                    {
                        // A discount item points to the item it reduces. The base item is loaded
                        // by id, and its gross line value is scaled by the percentage; a base of 2
                        // × 50.00 with Discount 10 gives a discountValue of 10.00.
                        LocalDatabase.Tables.WarenkorbPosten baseItem = LocalDatabase.Tables.WarenkorbPosten.ById((Guid)item.BaseItem);
                        decimal discountValue = (baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100;

                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
                        row.Format.SpaceAfter = "2mm";

                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        // The quantity column shows the percentage itself, and the unit column
                        // shows a percent sign.
                        row.Cells[1].AddParagraph(string.Format("{0:N2}", item.Discount));
                        row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph("%");
                        row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        paragraph = row.Cells[3].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Discount);
                        row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        // The unit price column shows the base item's net line value negated. The
                        // total column shows the discount's net value as a positive amount,
                        // because reversing a reduction adds it back.
                        row.Cells[4].AddParagraph(string.Format("{0:C2}", -1 * baseItem.Einzelpreis * (decimal)baseItem.Amount / (1 + baseItem.Steuersatz / 100)));
                        row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[5].AddParagraph(string.Format("{0:C2}", discountValue / (1 + baseItem.Steuersatz / 100)));
                        row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        // Uses the letter of the base item's rate, so that rate must already be in
                        // taxClasses; this holds when the base item's product row came earlier.
                        row.Cells[6].AddParagraph(taxClasses[baseItem.Steuersatz].ToString());
                        row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                        // The discount comes off the rate's gross. When the base item is
                        // discountable and the order has a discount, it also comes off the nested
                        // customer-discount bucket, so the customer discount later applies to the
                        // reduced value.
                        taxAmounts[baseItem.Steuersatz] -= discountValue;
                        if (baseItem.Discountable && order.Discount > 0)
                        {
                            if (!itemDiscounts.ContainsKey(baseItem.Steuersatz))
                                itemDiscounts[baseItem.Steuersatz] = new Dictionary<decimal, decimal> { };
                            if (!itemDiscounts[baseItem.Steuersatz].ContainsKey(order.Discount))
                                itemDiscounts[baseItem.Steuersatz][order.Discount] = 0;

                            itemDiscounts[baseItem.Steuersatz][order.Discount] -= discountValue;
                        }

                        // The totals drop by the discount: gross by discountValue, and net by
                        // discountValue / (1 + rate/100). For example, 10.00 at rate 19 takes
                        // about 8.40 off the net.
                        sum -= discountValue;
                        netTotal -= discountValue / (1 + baseItem.Steuersatz / 100);
                    }
                    else if (item.Preis > 0)
                    {
                        // Fixed-price items carry their gross price in Preis. The rate still gets
                        // a letter so that the row and the tax totals can refer to it.
                        if (!taxClasses.ContainsKey(item.Steuersatz))
                        {
                            taxClasses.Add(item.Steuersatz, (char)('A' + taxClasses.Count));
                            taxAmounts.Add(item.Steuersatz, 0);
                        }

                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
                        row.Format.SpaceAfter = "2mm";

                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        // Printed as one unit reversed: a quantity of -1 and no unit.
                        row.Cells[1].AddParagraph(string.Format("{0:N2}", -1));
                        row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[1].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[2].AddParagraph("");
                        row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        paragraph = row.Cells[3].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_FixedPrice);
                        row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        // The net unit price and the negated net total both come from the gross
                        // Preis; 119.00 at rate 19 shows 100.00 and -100.00.
                        row.Cells[4].AddParagraph(string.Format("{0:C2}", item.Preis.Value / (1 + item.Steuersatz / 100)));
                        row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[4].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * item.Preis.Value / (1 + item.Steuersatz / 100)));
                        row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                        row.Cells[6].AddParagraph(taxClasses[item.Steuersatz].ToString());
                        row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                        // Fixed prices never enter itemDiscounts, so the customer discount does
                        // not reduce them.
                        taxAmounts[item.Steuersatz] += item.Preis.Value;
                        sum += item.Preis.Value;
                        netTotal += item.Preis.Value / (1 + item.Steuersatz / 100);
                    }
                }

                #region "Absatz"

                // An empty row merged across the first six cells separates one order from the
                // next.
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 5;

                #endregion
            }
            #endregion

            // Subtotal row with a top rule, showing net before customer discounts, negated. It is
            // emitted before the discount loop below changes netTotal.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            row.Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);
            row.Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;

            row.Cells[0].AddParagraph("Zwischensumme:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 4;
            row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * netTotal));
            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[6].AddParagraph("");
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // Customer discounts are applied only here, after all orders, from the gross buckets
            // collected per rate and percent.
            if (itemDiscounts.Count > 0)
            {
                Dictionary<decimal, decimal> netDiscounts = new Dictionary<decimal, decimal>();

                foreach (KeyValuePair<decimal, Dictionary<decimal, decimal>> taxDiscounts in itemDiscounts)
                {
                    foreach (KeyValuePair<decimal, decimal> discount in taxDiscounts.Value)
                    {
                        if (!netDiscounts.ContainsKey(discount.Key))
                            netDiscounts[discount.Key] = 0;

                        // The gross discount for one rate and percent; the net value divides it by
                        // 1 + rate/100. For example, 238.00 discountable at rate 19 with 5 % gives
                        // 11.90 gross and 10.00 net.
                        decimal grossValue = discount.Value / 100 * discount.Key;
                        decimal netValue = grossValue / (1 + taxDiscounts.Key / 100);

                        // Net discounts are summed per percent across all rates, so one row
                        // appears for each distinct percentage. sum, netTotal and the rate's gross
                        // each drop by the per-rate amounts.
                        netDiscounts[discount.Key] += netValue;
                        sum -= grossValue;
                        netTotal -= netValue;
                        taxAmounts[taxDiscounts.Key] -= grossValue;
                    }
                }

                // One row per percent, in the order the dictionary enumerates them, with the net
                // discount printed as a positive amount.
                foreach (KeyValuePair<decimal, decimal> discount in netDiscounts)
                {
                    row = table.AddRow();
                    row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                    row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                    // The asterisk in this text refers to the marks in the tax column of
                    // discountable items.
                    row.Cells[0].AddParagraph(string.Format("- {0} % Kundenrabatt auf *", discount.Key));
                    row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    row.Cells[0].MergeRight = 3;
                    row.Cells[4].AddParagraph("-");
                    row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    row.Cells[5].AddParagraph(string.Format("{0:C2}", discount.Value));
                    row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                    row.Cells[6].AddParagraph("");
                    row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                }
            }

            // The net total after customer discounts, negated.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            row.Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);
            row.Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;

            row.Cells[0].AddParagraph("Nettosumme:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 4;
            row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * netTotal));
            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[6].AddParagraph("");
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // One tax row per rate, in the order the dictionary enumerates them. The rate's gross
            // after all discounts is split as net = gross / (1 + rate/100) and tax = gross - net,
            // so 119.00 at 19 % prints -19.00.
            foreach (KeyValuePair<decimal, char> taxClass in taxClasses)
            {
                decimal netSum = taxAmounts[taxClass.Key] / (1 + (taxClass.Key / 100));

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph(string.Format("+ {0} % USt ({1})", taxClass.Key, taxClass.Value));
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 4;
                row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * (taxAmounts[taxClass.Key] - netSum)));
                row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                row.Cells[6].AddParagraph("");
                row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            }

            // Bold gross total, negated. By this point sum has been reduced by both item discounts
            // and customer discounts.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            row.Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);
            row.Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;

            row.Cells[0].AddParagraph("Bruttosumme:");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 4;
            row.Cells[5].AddParagraph(string.Format("{0:C2}", -1 * sum));
            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[5].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[6].AddParagraph("");
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            #endregion

            //Render
            MigraDoc.Rendering.PdfDocumentRenderer renderer = new MigraDoc.Rendering.PdfDocumentRenderer(true);
            // The renderer is created with Unicode enabled. RenderDocument lays the document out
            // into renderer.PdfDocument, which is saved afterwards.
            renderer.Document = document;
            renderer.RenderDocument();

            // The folder is checked again right before the output is saved.
            tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);

            // A fresh Guid name is drawn until no file with that name exists, so an existing PDF
            // is never overwritten.
            do
            {
                tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "Rechnung " + Guid.NewGuid() + ".pdf");
            } while (File.Exists(tempPath));

            renderer.PdfDocument.Save(tempPath);

            // The path is cached only after a successful save, so if saving throws, the next call
            // renders again.
            PdfCache = tempPath;

            return tempPath;
        }

        /// <summary>
        /// Renders the cancellation PDF in the configurable layout, unless
        /// Configuration.Print.Layout is 1, which hands over to PdfSelbera. The logo, footer text,
        /// sender line and header text come from configuration. Items are grouped per order with
        /// gross prices, followed by per-rate tax lines, the net total and the gross total. Returns
        /// the path of a new temp file, or the cached path.
        /// </summary>
        public string Pdf(string number)
        {
            // The layout switch comes before the cache check, but PdfSelbera checks the same
            // cache, so an existing file is returned on either path.
            if (Configuration.Print.Layout == 1)
            {
                return PdfSelbera(number);
            }

            if (PdfCache != null)
            {
                return PdfCache;
            }

            // Unlike PdfSelbera, this layout uses the bill's customer directly, without looking up
            // a parent record.
            LocalDatabase.Tables.Kunde customer = Customer;

            //MigraDoc
            MigraDoc.DocumentObjectModel.Document document = new MigraDoc.DocumentObjectModel.Document();
            string tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            document.Info.Title = _strings.Bills_Manager_OrderCollection_HTML_Headline + " " + number;
            // A 4.5cm bottom margin leaves room for the optional footer text added below.
            document.DefaultPageSetup.TopMargin = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(6.5);
            document.DefaultPageSetup.BottomMargin = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(4.5);

            //styles
            MigraDoc.DocumentObjectModel.Style style = document.Styles["Normal"];
            style.Font.Name = "Verdana";
            style = document.Styles["Header"];
            style.ParagraphFormat.AddTabStop("16cm", MigraDoc.DocumentObjectModel.TabAlignment.Right);
            style = document.Styles["Footer"];
            style.ParagraphFormat.AddTabStop("8cm", MigraDoc.DocumentObjectModel.TabAlignment.Center);

            style = document.Styles.AddStyle("TableRight", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(7);

            // Create a new style called Headline1.
            style = document.Styles.AddStyle("Headline1", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(16);
            style.ParagraphFormat.SpaceBefore = "2.5cm";

            // Create a new style called Headline2.
            style = document.Styles.AddStyle("Headline2", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(12);
            style.ParagraphFormat.SpaceBefore = "0.25cm";
            style.ParagraphFormat.SpaceAfter = "0.25cm";

            // Create a new style called Table.
            style = document.Styles.AddStyle("Table", "Normal");
            style.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(7);

            // Create a new style called References.
            style = document.Styles.AddStyle("Reference", "Normal");
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            style.ParagraphFormat.TabStops.AddTabStop("16cm", MigraDoc.DocumentObjectModel.TabAlignment.Right);


            //page
            MigraDoc.DocumentObjectModel.Paragraph paragraph;
            MigraDoc.DocumentObjectModel.Section section;

            #region "Kopfbereich"
            //Header

            section = document.AddSection();
            // The logo is drawn only when it is configured: Logo holds base64 image data and
            // PrintKopflogo turns it on. An empty string skips it, and invalid base64 makes
            // Convert.FromBase64String throw FormatException.
            if (Configuration.Print.Common.Logo.Length > 0 && Configuration.Print.Sammelrechnung.PrintKopflogo)
            {
                MigraDoc.DocumentObjectModel.Shapes.Image headerImage;
                Byte[] bytes = Convert.FromBase64String(Configuration.Print.Common.Logo);
                // The decoded bytes go to a fixed file name in the temp subfolder so the image can
                // be added by path; each render overwrites the previous copy.
                tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "betontankstelle-logo.png");
                File.WriteAllBytes(tempPath, bytes);

                headerImage = section.Headers.Primary.AddImage(PdfImage.FromFile(tempPath));
                // The height is fixed at 2.5cm and the width follows the aspect ratio. The image
                // sits at the top left of the header on every page.
                headerImage.Height = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(2.5);
                headerImage.LockAspectRatio = true;
                headerImage.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Line;
                headerImage.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
                headerImage.Top = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Top;
                headerImage.Left = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Left;
                headerImage.WrapFormat.Style = MigraDoc.DocumentObjectModel.Shapes.WrapStyle.Through;
            }

            //Fuss
            if (Configuration.Print.Sammelrechnung.PrintFusstext)
            {
                // The footer text is configurable, with bracketed placeholders replaced by company
                // and division settings; for example, [devision_city] becomes
                // Configuration.Core.DevisionCity. Placeholders not in this list stay as written.
                paragraph = section.Footers.Primary.AddParagraph();
                paragraph.AddText((Configuration.Print.Sammelrechnung.Fusstext)
                    .Replace("[company_name]", Configuration.Terminal.companyName)
                    .Replace("[devision_name]", Configuration.Core.DevisionName)
                    .Replace("[devision_address]", Configuration.Core.DevisionAdress)
                    .Replace("[devision_street]", Configuration.Core.DevisionStreet)
                    .Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber)
                    .Replace("[devision_zipcode]", Configuration.Core.DevisionZip)
                    .Replace("[devision_city]", Configuration.Core.DevisionCity)
                    .Replace("[devision_ustid]", Configuration.Core.DevisionUstid));
                // 9pt centred text in the primary footer, so it repeats on every page.
                paragraph.Format.Font.Size = 9;
                paragraph.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Center;
            }


            //Anschrift
            //Name

            MigraDoc.DocumentObjectModel.Shapes.TextFrame tfAddressSender = section.AddTextFrame();
            // The same 7 × 3cm address frame as in PdfSelbera, at the left margin and 5cm below
            // the top of the page. It is added to the body, so it appears on the first page.
            tfAddressSender.Height = "3.0cm";
            tfAddressSender.Width = "7.0cm";
            tfAddressSender.Left = MigraDoc.DocumentObjectModel.Shapes.ShapePosition.Left;
            tfAddressSender.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
            tfAddressSender.Top = "5.0cm";
            tfAddressSender.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Page;

            // With PrintSenderField, the first paragraph is a one-line sender address built from
            // the division settings and separated by middle dots. Otherwise an empty paragraph
            // with the same 4pt size and 3pt spacing takes its place, which keeps the recipient
            // lines at the same height.
            if (Configuration.Print.PrintSenderField)
            {
                paragraph = tfAddressSender.AddParagraph(Configuration.Core.DevisionName
                    + " · " + Configuration.Core.DevisionStreet + " " + Configuration.Core.DevisionNumber
                    + " · " + Configuration.Core.DevisionZip + " " + Configuration.Core.DevisionCity);
                paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(4);
                paragraph.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(3);
            }
            else
            {
                paragraph = tfAddressSender.AddParagraph("");
                paragraph.Format.Font.Size = MigraDoc.DocumentObjectModel.Unit.FromPoint(4);
                paragraph.Format.SpaceAfter = MigraDoc.DocumentObjectModel.Unit.FromPoint(3);
            }
            // Recipient lines go into this paragraph after an initial line break, with the same
            // fallbacks as in PdfSelbera.
            paragraph = tfAddressSender.AddParagraph(); paragraph.AddLineBreak();


            //Side
            if (customer != null)
            {
                // The same printName rule as in PdfSelbera: 1 always prints the name, and 0 prints
                // it only when there is no company name.
                if ((string.IsNullOrWhiteSpace(customer.CompanyName) && Configuration.Print.printName == 0) || Configuration.Print.printName == 1)
                {
                    paragraph.AddText((customer.Title + " " + customer.FirstName + " " + customer.LastName).Trim());
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.CompanyName))
                {
                    paragraph.AddText(customer.CompanyName);
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.Adress.Line1))
                {
                    paragraph.AddText(customer.Adress.Line1);
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.Adress.Line2))
                {
                    paragraph.AddText(customer.Adress.Line2);
                    paragraph.AddLineBreak();
                }

                if (!string.IsNullOrWhiteSpace(customer.City))
                {
                    paragraph.AddText((customer.ZipCode + " " + customer.City).Trim());
                }
            }
            else if (!string.IsNullOrWhiteSpace(Bill.CustomAdressField))
            {
                // Reached only when there is no customer, so Bill must be set before rendering.
                paragraph.AddText(Bill.CustomAdressField);
            }
            else
            {
                paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_Guest);
            }



            //Absenderangaben
            int headerLines = 0;
            // The info frame sits in the primary header and repeats on every page. It is 11cm from
            // the left margin and 1.5cm below the top of the page, which is higher than in
            // PdfSelbera.
            MigraDoc.DocumentObjectModel.Shapes.TextFrame tfInfo = section.Headers.Primary.AddTextFrame();
            tfInfo.Width = "7.0cm";
            tfInfo.Left = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(11).ToString();
            tfInfo.RelativeHorizontal = MigraDoc.DocumentObjectModel.Shapes.RelativeHorizontal.Margin;
            tfInfo.Top = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1.5).ToString();
            tfInfo.RelativeVertical = MigraDoc.DocumentObjectModel.Shapes.RelativeVertical.Page;

            //Header Tabelle
            MigraDoc.DocumentObjectModel.Tables.Table table;
            MigraDoc.DocumentObjectModel.Tables.Column column;
            MigraDoc.DocumentObjectModel.Tables.Row row;

            // A borderless label-and-value table, 3cm plus 4cm, filling the frame's 7cm width.
            table = tfInfo.AddTable();
            table.Borders.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;
            table.Style = "TableRight";

            column = table.AddColumn();
            column.Width = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(3);
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn();
            column.Width = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(4);
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            // With PrintKopftext, the configured header text fills the top of the table, followed
            // by a page counter and two spacer rows. Without it, the table starts with the date
            // row.
            if (Configuration.Print.Sammelrechnung.PrintKopftext)
            {
                // Placeholders are replaced as in the footer, and the text is then split at each
                // newline, giving one table row per line. A carriage return before a newline stays
                // at the end of its line.
                string[] headerText = (Configuration.Print.Abholbelege.Kopftext)
                    .Replace("[company_name]", Configuration.Terminal.companyName)
                    .Replace("[devision_name]", Configuration.Core.DevisionName)
                    .Replace("[devision_address]", Configuration.Core.DevisionAdress)
                    .Replace("[devision_street]", Configuration.Core.DevisionStreet)
                    .Replace("[devision_streetnumber]", Configuration.Core.DevisionNumber)
                    .Replace("[devision_zipcode]", Configuration.Core.DevisionZip)
                    .Replace("[devision_city]", Configuration.Core.DevisionCity)
                    .Replace("[devision_ustid]", Configuration.Core.DevisionUstid).Split('\n');
                bool firstRow = true;
                foreach (string s in headerText)
                {
                    // A line with a colon becomes a label and a value. The label is everything
                    // before the first colon, plus the colon; the value is the rest, with any
                    // later colons put back. For example, "Hours: 8:00-17:00" gives "Hours:" and "
                    // 8:00-17:00", keeping the leading space.
                    if (s.Contains(":"))
                    {
                        string[] ex = s.Split(':');
                        string btr = "";
                        for (int i = 1; i < ex.Length; i++)
                        {
                            if (i > 1)
                                btr += ":";
                            btr += ex[i];
                        }
                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        // Only the first line is bold, whether or not it contains a colon.
                        row.Format.Font.Bold = firstRow;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                        row.Cells[0].AddParagraph(ex[0] + ":");
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[1].AddParagraph(btr);
                        row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    }
                    else
                    {
                        // Lines without a colon span both columns.
                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        row.Format.Font.Bold = firstRow;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                        row.Cells[0].AddParagraph(s);
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[0].MergeRight = 1;
                    }
                    firstRow = false;
                    headerLines++;
                }

                // Page row: the label from the resources, then MigraDoc's current-page field, the
                // resource separator with its placeholders filled by empty strings, and the
                // total-page-count field. MigraDoc fills in the numbers at render time.
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Page);
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                paragraph = row.Cells[1].AddParagraph();
                paragraph.AddPageField();
                paragraph.AddText(string.Format(_strings.Bills_Manager_OrderCollection_HTML_Page2, "", ""));
                paragraph.AddNumPagesField();
                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                // Two empty merged rows separate the header text from the bill details.
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 1;
            }

            // Date of rendering, in the current culture's short date format.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Date);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph(DateTime.Now.ToShortDateString());
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_BillNumber);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            // This is the number argument, which is the cancellation bill's number when
            // CreateStornoRechnung makes the call.
            row.Cells[1].AddParagraph(number);
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_OriginalBillNumber);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            // The number of the bill being reversed.
            row.Cells[1].AddParagraph(OriginalBill.NumberFormatted);
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            // Only a bill with a customer gets the customer number row and, when present, the
            // trimmed tax id and tax number rows.
            if (customer != null)
            {
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_CustomerNumber);
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[1].AddParagraph(customer.NumberFormatted);
                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                if (!string.IsNullOrWhiteSpace(customer.SteuerID))
                {
                    row = table.AddRow();
                    row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                    row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                    row.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxID);
                    row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    row.Cells[1].AddParagraph(customer.SteuerID.Trim());
                    row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                }
                if (!string.IsNullOrWhiteSpace(customer.SteuerNummer))
                {
                    row = table.AddRow();
                    row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                    row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                    row.Cells[0].AddParagraph(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4TaxNo);
                    row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                    row.Cells[1].AddParagraph(customer.SteuerNummer.Trim());
                    row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                }
            }


            // A trailing spacer row at the end of the info table.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 1;

            #endregion
            #region "Rechnungsangaben"

            //Header

            paragraph = section.AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_StornoHeadline + " " + number, "Headline1");

            // Rechnungssubheader
            section.AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_SubHeadline, "Headline2");
            #endregion
            #region "Produktliste"

            // The item table has eight columns, 0.75 + 5.75 + 2.5 + 1.5 + 1 + 2 + 2.5 + 1 = 17cm.
            // Order rows use them for position, order number, customer, delivery date and price.
            // Item rows use them for position, product, unit price, quantity, unit, a blank
            // column, line total and tax letter.
            table = section.AddTable();
            table.Style = "Table";
            table.Borders.Color = MigraDoc.DocumentObjectModel.Color.Empty;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(0.75));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(5.75));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(2.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(2));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(2.5));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;

            column = table.AddColumn(MigraDoc.DocumentObjectModel.Unit.FromCentimeter(1));
            column.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;


            // Two heading rows, the captions and an empty spacer, both repeated on each new page
            // through HeadingFormat.
            row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_Position);
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_DeliveryList);
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[2].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_Customer);
            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            // The customer caption spans three columns and the price caption spans the last two,
            // matching the order rows below.
            row.Cells[2].MergeRight = 2;

            row.Cells[5].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_DeliveryDate);
            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[6].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_Price);
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[6].MergeRight = 1;

            row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 7;

            #region "Produktposten"
            // Running totals across all orders: sum is gross, taxClasses assigns letters by first
            // appearance of a rate, and taxAmounts holds gross per rate. Unlike PdfSelbera, this
            // method keeps no running net total; net is derived per rate at the end.
            int posCount = 0;
            decimal sum = 0;
            Dictionary<decimal, char> taxClasses = new Dictionary<decimal, char>();
            Dictionary<decimal, decimal> taxAmounts = new Dictionary<decimal, decimal>();
            foreach (LocalDatabase.Tables.Warenkorb order in Orders)
            {
                // Per-order state. itemDiscounts maps each tax rate to the discountable gross of
                // this order only, and discountSum is this order's running gross, shown by
                // subtotal items.
                Dictionary<decimal, decimal> itemDiscounts = new Dictionary<decimal, decimal>();
                // The customer named on the order itself, which can differ from the bill's
                // customer. Without a customer id the name cell stays empty.
                LocalDatabase.Tables.Kunde entryCustomer = order.CustomerId.HasValue ? LocalDatabase.Tables.Kunde.NachId(order.CustomerId.Value) : null;
                decimal discountSum = 0;

                // Each order opens with an empty row carrying a top rule. The row is kept in
                // keepRow so KeepWith can be set once the order's row count is known.
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 7;
                row.Cells[0].Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;
                row.Cells[0].Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);
                MigraDoc.DocumentObjectModel.Tables.Row keepRow = row;

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                // The order row holds the position number; the order number with optional
                // Kennzeichen and Reference lines; the order's customer name across three columns;
                // the creation date; and the order's stored sum, negated, across the last two
                // columns.
                row.Cells[0].AddParagraph((++posCount).ToString());
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                paragraph = row.Cells[1].AddParagraph(order.NumberFormatted);

                if (!string.IsNullOrWhiteSpace(order.Kennzeichen))
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Kennzeichen + " " + order.Kennzeichen);
                }
                if (!string.IsNullOrWhiteSpace(order.Reference))
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(_strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4Reference + " " + order.Reference);
                }

                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[2].AddParagraph((entryCustomer == null ? "" : entryCustomer.Title + " " + entryCustomer.FirstName + " " + entryCustomer.LastName).Trim());
                row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[2].MergeRight = 2;
                // Throws InvalidOperationException if the order has no creation date.
                row.Cells[5].AddParagraph(order.CreateDate.Value.ToShortDateString());
                row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                // This is the order's own Sum and is printed even for LOCAL orders, while the
                // totals below count only the items of other orders.
                row.Cells[6].AddParagraph((-1 * order.Sum).ToString("C2"));
                row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                row.Cells[6].MergeRight = 1;

                #region "Absatz"

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 7;

                #endregion

                // Sub-header captions for this order's item rows, placed between two empty spacer
                // rows.
                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_Position);
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Sub_Product);
                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                row.Cells[2].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Sub_Price);
                row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                row.Cells[3].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Sub_Amount);
                row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                row.Cells[4].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Sub_Unit);
                row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[4].MergeRight = 1;

                row.Cells[6].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Main_Price);
                row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                row.Cells[7].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Sub_Tax);
                row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 7;

                // LOCAL orders keep their order row and sub-header but list no items and add
                // nothing to the totals.
                if (order.Payment != "LOCAL")
                {
                    // KeepWith keeps the opening row on one page with the rows that follow. Each
                    // item adds a row and a spacer, and the order row, spacer, sub-header and
                    // spacer add four more; 3 items give 3 × 2 + 4 = 10.
                    keepRow.KeepWith = order.Posten.Count * 2 + 4;
                    int posNum = 0;
                    foreach (LocalDatabase.Tables.WarenkorbPosten item in order.Posten)
                    {
                        // Item branches, checked in order: product, named line without a product,
                        // subtotal marker, discount on a base item, and fixed price. An item that
                        // matches none of them adds only the spacer row after it.
                        if (item.ProductId != null && item.ProductId != Guid.Empty)
                        {
                            if (!taxClasses.ContainsKey(item.Steuersatz))
                            {
                                taxClasses.Add(item.Steuersatz, (char)('A' + taxClasses.Count));
                                taxAmounts.Add(item.Steuersatz, 0);
                            }

                            // Adds gross per rate. For discountable items it also adds gross per
                            // rate to this order's discount bucket, whether or not the order has a
                            // discount.
                            taxAmounts[item.Steuersatz] += (item.Einzelpreis * (decimal)item.Amount);

                            if (item.Discountable)
                            {
                                if (!itemDiscounts.ContainsKey(item.Steuersatz))
                                    itemDiscounts[item.Steuersatz] = 0;

                                itemDiscounts[item.Steuersatz] += (item.Einzelpreis * (decimal)item.Amount);
                            }

                            // sum counts the whole document, while discountSum counts only this
                            // order, for its subtotal rows.
                            sum += item.Einzelpreis * (decimal)item.Amount;
                            discountSum += item.Einzelpreis * (decimal)item.Amount;

                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            // Items are numbered as order.item, so the third numbered item of the
                            // second order is 2.3. Discount and subtotal rows take no number.
                            row.Cells[0].AddParagraph(posCount + "." + (++posNum));
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                            paragraph = row.Cells[1].AddParagraph(item.ProductName);
                            // A bulk quantity adds a line from the BulkPrice resource, showing the
                            // quantity, unit and unit price.
                            if (item.Staffelmenge > 0)
                            {
                                paragraph.AddLineBreak();
                                paragraph.AddText("   " + string.Format(_strings.Bills_Manager_OrderCollection_HTML_BulkPrice, item.Staffelmenge, item.Einheit, item.Einzelpreis));
                            }
                            // Portioned items add the amount line, then one mixing line: AtOnce
                            // first, else Variable, else the portion count with the amount per
                            // portion (6 over 4 portions gives 1.5). Water (divided by 10) and
                            // additive lines follow when set.
                            if (item.Portionen != null && item.Portionen > 0)
                            {
                                paragraph.AddLineBreak();
                                paragraph.AddText("   " + string.Format(_strings.Bills_Manager_OrderCollection_HTML_Amount, item.Amount, item.Einheit, item.Einzelpreis));
                                if (item.AtOnce)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText("   " + _strings.Bills_Manager_OrderCollection_HTML_AtOnce);
                                }
                                else if (item.Variable)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText("   " + _strings.Bills_Manager_OrderCollection_HTML_Variable);

                                }
                                else
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText("   " + string.Format(_strings.Bills_Manager_OrderCollection_HTML_Portions, item.Portionen, item.Amount / item.Portionen));

                                }
                                if (item.Water != 0)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText("   " + string.Format(_strings.Bills_Manager_OrderCollection_HTML_Water, item.Water / 10));
                                }
                                if (item.Verzoegerer)
                                {
                                    paragraph.AddLineBreak();
                                    paragraph.AddText("   " + _strings.Bills_Manager_OrderCollection_HTML_Additive);
                                }
                            }

                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            // The unit price is gross and positive, while the quantity and line
                            // total are negated; 2 × 11.90 shows 11.90, -2.00 and -23.80.
                            row.Cells[2].AddParagraph(string.Format("{0:C2}", item.Einzelpreis));
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                            row.Cells[3].AddParagraph(string.Format("{0:N2}", -1 * item.Amount));
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph(item.Einheit);
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * item.Einzelpreis * (decimal)item.Amount));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            // The tax letter, plus an asterisk for discountable items.
                            row.Cells[7].AddParagraph(taxClasses[item.Steuersatz].ToString() + (item.Discountable ? "*" : ""));
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        }
                        else if (!string.IsNullOrWhiteSpace(item.ProductName))
                        {
                            // A named line without a product counts like a product in the gross
                            // totals and the per-rate amounts. It does not feed this order's
                            // discount bucket, so the customer discount below leaves it out.
                            if (!taxClasses.ContainsKey(item.Steuersatz))
                            {
                                taxClasses.Add(item.Steuersatz, (char)('A' + taxClasses.Count));
                                taxAmounts.Add(item.Steuersatz, 0);
                            }
                            taxAmounts[item.Steuersatz] += (item.Einzelpreis * (decimal)item.Amount);
                            sum += (item.Einzelpreis * (decimal)item.Amount);
                            discountSum += (item.Einzelpreis * (decimal)item.Amount);

                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph(posCount + "." + (++posNum));
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                            paragraph = row.Cells[1].AddParagraph(item.ProductName);
                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].AddParagraph(string.Format("{0:C2}", item.Einzelpreis));
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;

                            row.Cells[3].AddParagraph(string.Format("{0:N2}", -1 * item.Amount));
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph(item.Einheit);
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * item.Einzelpreis * (decimal)item.Amount));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph(taxClasses[item.Steuersatz].ToString() + (item.Discountable ? "*" : ""));
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        }
                        else if (item.Zws)
                        {
                            // Subtotal marker that prints this order's running gross so far,
                            // negated; after items of 100.00 and 50.00 it shows -150.00. It
                            // changes no total.
                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            paragraph = row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_SubTotal);
                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].AddParagraph("");
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph("");
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph("");
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * discountSum));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph("");
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        }
                        else if (item.Discount > 0 && item.BaseItem != null && item.BaseItem != Guid.Empty)
                        {
                            // Discount item: the base item is loaded by id and its gross line
                            // value is reduced by the percentage, so 100.00 with Discount 10 takes
                            // off 10.00.
                            LocalDatabase.Tables.WarenkorbPosten baseItem = LocalDatabase.Tables.WarenkorbPosten.ById((Guid)item.BaseItem);
                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            paragraph = row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_Discount);
                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            // The price column shows the base item's gross line value negated, and
                            // the quantity column shows the percentage.
                            row.Cells[2].AddParagraph(string.Format("{0:C2}", (-1 * baseItem.Einzelpreis * (decimal)baseItem.Amount)));
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph(string.Format("{0:N2}", item.Discount));
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph("%");
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("-{0:C2}", (-1 * baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            // Uses the letter of the base item's rate, so that rate must already
                            // be in taxClasses.
                            row.Cells[7].AddParagraph(taxClasses[baseItem.Steuersatz].ToString());
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            // The reduction comes off the rate's gross. For a discountable base
                            // item it also comes off this order's discount bucket, whose entry
                            // must then already exist from the base item's row.
                            taxAmounts[baseItem.Steuersatz] -= (baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100;
                            if (baseItem.Discountable)
                            {
                                itemDiscounts[baseItem.Steuersatz] -= (baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100;
                            }

                            sum -= (baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100;
                            discountSum -= (baseItem.Einzelpreis * (decimal)baseItem.Amount) * (decimal)item.Discount / 100;
                        }
                        else if (item.Preis > 0)
                        {
                            // Fixed price: Preis is the gross price of one unit, shown as quantity
                            // -1 with a negated total. It is added to the gross totals and to the
                            // rate's amount, but never to the discount bucket.
                            if (!taxClasses.ContainsKey(item.Steuersatz))
                            {
                                taxClasses.Add(item.Steuersatz, (char)('A' + taxClasses.Count));
                                taxAmounts.Add(item.Steuersatz, 0);
                            }

                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph(posCount + "." + (++posNum));
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            paragraph = row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_FixedPrice);
                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].AddParagraph(string.Format("{0:C2}", item.Preis.Value));
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph(string.Format("{0:N2}", -1));
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph("");
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * item.Preis.Value));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph(taxClasses[item.Steuersatz].ToString());
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            taxAmounts[item.Steuersatz] += item.Preis.Value;
                            sum += item.Preis.Value;
                            discountSum += item.Preis.Value;
                        }

                        // A spacer row follows every item, including items that matched no branch.
                        row = table.AddRow();
                        row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                        row.Format.Font.Bold = true;
                        row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                        row.Cells[0].AddParagraph("");
                        row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                        row.Cells[0].MergeRight = 7;
                    }

                    // The customer discount applies per tax rate to this order's discountable
                    // gross after all items, so base-item discounts have already reduced it.
                    if (order.Discount > 0)
                    {
                        // KeepWith is widened by two rows per discounted rate; 3 items and 2 rates
                        // give 3 × 2 + 2 × 2 + 4 = 14.
                        keepRow.KeepWith = order.Posten.Count * 2 + itemDiscounts.Count * 2 + 4;
                        foreach (KeyValuePair<decimal, decimal> item in itemDiscounts)
                        {
                            // value = discountable gross × percent / 100, so 200.00 at 5 % gives
                            // 10.00. The value is printed positive in the total column, while the
                            // discountable base is shown negated.
                            decimal value = item.Value / 100 * (decimal)order.Discount;
                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            paragraph = row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_CustomerDiscount);
                            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].AddParagraph(string.Format("{0:C2}", (-1 * item.Value)));
                            row.Cells[2].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[2].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[3].AddParagraph(string.Format("-{0}", order.Discount.ToString()));
                            row.Cells[3].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[3].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[4].AddParagraph("%");
                            row.Cells[4].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[5].AddParagraph("");
                            row.Cells[5].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].AddParagraph(string.Format("{0:C2}", value));
                            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                            row.Cells[7].AddParagraph(taxClasses[item.Key].ToString());
                            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                            // The discount comes off the document gross, this order's subtotal and
                            // the rate's gross, so the tax rows below already include it.
                            sum -= value;
                            discountSum -= value;
                            taxAmounts[item.Key] -= value;

                            row = table.AddRow();
                            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                            row.Format.Font.Bold = true;
                            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                            row.Cells[0].AddParagraph("");
                            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                            row.Cells[0].MergeRight = 7;
                        }
                    }
                }
            }
            #endregion

            #region "Absatz"

            // An empty row with a top rule closes the item list.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 7;
            row.Cells[0].Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;
            row.Cells[0].Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);

            #endregion

            decimal netto = 0;
            // Keeps this rule on one page with the tax block. The block has two rows per rate,
            // plus the closing rule, net total, spacer and gross total; 2 rates give 2 × 2 + 4 =
            // 8.
            row.KeepWith = taxClasses.Count * 2 + 4;
            foreach (KeyValuePair<decimal, char> taxClass in taxClasses)
            {
                // Net per rate from the discounted gross, so 119.00 at rate 19 gives 100.00. netto
                // adds up these nets, so the net total comes from the tax split rather than from a
                // per-line sum.
                decimal netSum = taxAmounts[taxClass.Key] / (1 + (taxClass.Key / 100));
                netto += netSum;

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                // The Tax resource is filled with the rate letter, the rate and the net base. The
                // tax itself, gross minus net, goes negated into the total column.
                paragraph = row.Cells[1].AddParagraph(string.Format(_strings.Bills_Manager_OrderCollection_HTML_Tax, taxClass.Value, taxClass.Key, netSum));
                row.Cells[1].MergeRight = 4;
                row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * (taxAmounts[taxClass.Key] - netSum)));
                row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
                row.Cells[7].AddParagraph("");
                row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

                #region "Absatz"

                row = table.AddRow();
                row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
                row.Format.Font.Bold = true;
                row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

                row.Cells[0].AddParagraph("");
                row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
                row.Cells[0].MergeRight = 7;

                #endregion
            }

            #region "Absatz"

            // A top rule before the net and gross totals.
            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 7;
            row.Cells[0].Borders.Top.Color = MigraDoc.DocumentObjectModel.Colors.Black;
            row.Cells[0].Borders.Top.Width = MigraDoc.DocumentObjectModel.Unit.FromPoint(0.25);

            #endregion

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_NetSum);
            row.Cells[1].MergeRight = 4;
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            // The net total, negated.
            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * netto));
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[7].AddParagraph("");
            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            #region "Absatz"

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[0].MergeRight = 7;

            #endregion

            row = table.AddRow();
            row.Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Left;
            row.Format.Font.Bold = true;
            row.Shading.Color = MigraDoc.DocumentObjectModel.Color.Empty;

            row.Cells[0].AddParagraph("");
            row.Cells[0].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            row.Cells[1].AddParagraph(_strings.Bills_Manager_OrderCollection_HTML_GrandTotal);
            row.Cells[1].MergeRight = 4;
            row.Cells[1].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // The gross total, negated. It equals the sum of the per-rate gross amounts, because
            // every step changed sum and taxAmounts by the same amount.
            row.Cells[6].AddParagraph(string.Format("{0:C2}", -1 * sum));
            row.Cells[6].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;
            row.Cells[6].Format.Alignment = MigraDoc.DocumentObjectModel.ParagraphAlignment.Right;
            row.Cells[7].AddParagraph("");
            row.Cells[7].VerticalAlignment = MigraDoc.DocumentObjectModel.Tables.VerticalAlignment.Top;

            #endregion


            #region "PrintFooter"

            // Optional payment notice from the resources, placed after two blank lines.
            if (Configuration.Print.PrintPaymentNotice)
            {
                paragraph = section.AddParagraph();
                paragraph.AddLineBreak();
                paragraph.AddLineBreak();
                paragraph.AddText(_strings.Bills_Manager_OrderCollection_HTML_Disclaimer);
            }

            // Optional certification notice from configuration, in bold and 0.5cm below the
            // previous content.
            if (Configuration.Print.PrintCertificationNotice)
            {
                paragraph = section.AddParagraph();
                paragraph.Format.SpaceBefore = MigraDoc.DocumentObjectModel.Unit.FromCentimeter(0.5);
                paragraph.AddFormattedText(Configuration.Print.CertificationNotice, MigraDoc.DocumentObjectModel.TextFormat.Bold);
            }

            #endregion

            //Render
            MigraDoc.Rendering.PdfDocumentRenderer renderer = new MigraDoc.Rendering.PdfDocumentRenderer(true);
            // Rendering, file naming and caching follow the same steps as at the end of
            // PdfSelbera.
            renderer.Document = document;
            renderer.RenderDocument();

            tempPath = Path.Combine(Path.GetTempPath(), "Quasimix");
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            do
            {
                tempPath = Path.Combine(Path.GetTempPath(), "Quasimix", "Rechnung " + Guid.NewGuid() + ".pdf");
            } while (File.Exists(tempPath));

            renderer.PdfDocument.Save(tempPath);

            PdfCache = tempPath;

            return tempPath;
        }

        /// <summary>
        /// Creates the cancellation bill from the orders, cancels the orders, stores the PDF for
        /// the customer (none for a bill without customer) and syncs.
        /// </summary>
        public LocalDatabase.Tables.Rechnung CreateStornoRechnung()
        {
            // ErzeugeStornoAusBestellung receives the orders collected under their ids.
            LocalDatabase.GuidRecordCollection<LocalDatabase.Tables.Warenkorb> collection = new LocalDatabase.GuidRecordCollection<LocalDatabase.Tables.Warenkorb>();

            foreach (var item in Orders)
            {
                // Casting a null id to Guid throws InvalidOperationException, so every order must
                // have an id.
                collection.Add((Guid)item.Id, item);
            }

            // The new bill record is created from the orders and the bill's customer. It is
            // assigned to Bill before rendering, which reads Bill for the custom address and the
            // number.
            Bill = LocalDatabase.Tables.Rechnung.ErzeugeStornoAusBestellung(collection, Customer);

            // For each order, Paid is cleared and saved before Stornieren runs on it.
            foreach (var order in Orders)
            {
                order.Paid = false;
                order.Save();

                order.Stornieren();
            }

            // The HTML body is left empty; the bill instead links to the PDF document created
            // next.
            Bill.Html = "";
            // Renders the PDF, numbered with the new bill's formatted number unless an earlier
            // call already cached a file. Its bytes are stored as a document under the customer's
            // id, or under a null id when there is no customer.
            LocalDatabase.Tables.Dokument doc = LocalDatabase.Tables.Dokument.Create(Customer?.Id, "Rechnung " + Bill.NumberFormatted + ".pdf", File.ReadAllBytes(Pdf(Bill.NumberFormatted)));
            // The document id is set on the bill before the bill is saved, and both tables are
            // synced after the save.
            Bill.RechnungA4PdfGuid = doc.Id.Value;
            Bill.Save();
            LocalDatabase.Tables.Rechnung.Sync();
            LocalDatabase.Tables.Dokument.Sync();
            return Bill;
        }
    }
}
