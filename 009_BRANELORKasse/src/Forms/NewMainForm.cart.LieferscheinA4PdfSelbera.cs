/*
 * Builds an A4 delivery-note PDF for the cart and returns where it was saved. The method first
 * sets up page margins and paragraph styles on a MigraDocCore document. It then fills the document
 * by calling a three-argument overload once or twice, depending on the payment type and on
 * hasNonConcreteProduct, which scans the cart items. Finally it renders the document and saves it
 * under the temp folder.
 */
namespace BRANELOR.Kasse.Forms {
    public partial class NewMainForm : System.Windows.Forms.Form, Valnezo.Forms.ProgressHandlingFormInterface {
        internal partial class cart {
            /// <summary>
            /// Returns true at the first item that counts as non-concrete and false otherwise,
            /// including for an empty cart. An item with an Artikel counts when neither Beton nor
            /// ExtendedBeton holds a non-empty Guid. An item without an Artikel counts when it has
            /// a positive FixedPrice.
            /// </summary>
            internal bool hasNonConcreteProduct {
                get {
                    foreach (NewMainForm.CartItem item in Items) {
                        if (!(item.Artikel is null)) {
                            bool isConcrete =
                                (item.Artikel.Beton.HasValue && item.Artikel.Beton.Value != System.Guid.Empty) ||
                                (item.Artikel.ExtendedBeton.HasValue && item.Artikel.ExtendedBeton.Value != System.Guid.Empty);
                            if (!isConcrete) {
                                return true;
                            }
                        } else {
                            // A positive Percent skips the item even if it also has a FixedPrice,
                            // so Percent 5 with FixedPrice 10 never returns true.
                            if (item.Percent > decimal.Zero) {
                                continue;
                            }
                            if (item.FixedPrice > decimal.Zero) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            internal string GenerateLieferscheinA4PDFSelbera(string Lieferscheinnummer) {
                MigraDocCore.DocumentObjectModel.Document document = new MigraDocCore.DocumentObjectModel.Document();
                // Colons are stripped from the localized label, and the title takes
                // Record.NumberFormatted rather than the Lieferscheinnummer parameter.
                document.Info.Title = _strings.BRANELOR_Kasse_Forms_NewMainForm_Cart_A4DeliveryNo.Replace(":", "") + " " + Record.NumberFormatted;
                document.DefaultPageSetup.TopMargin = "6.5cm";
                document.DefaultPageSetup.BottomMargin = "4.5cm";

                MigraDocCore.DocumentObjectModel.Style style = document.Styles["Normal"];
                style.Font.Name = "Verdana";

                style = document.Styles["Header"];
                style.ParagraphFormat.AddTabStop("16cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);

                style = document.Styles["Footer"];
                style.ParagraphFormat.AddTabStop("8cm", MigraDocCore.DocumentObjectModel.TabAlignment.Center);

                style = document.Styles.AddStyle("TableRight", "Normal");
                style.Font.Size = 7;

                style = document.Styles.AddStyle("Headline1", "Normal");
                style.Font.Size = 12;
                style.Font.Bold = true;
                style.ParagraphFormat.SpaceBefore = "2.5cm";
                style.ParagraphFormat.SpaceAfter = "0.5cm";

                style = document.Styles.AddStyle("Headline2", "Normal");
                style.Font.Size = 12;
                style.ParagraphFormat.SpaceBefore = "0.25cm";
                style.ParagraphFormat.SpaceAfter = "0.25cm";

                style = document.Styles.AddStyle("Table", "Normal");
                style.Font.Size = 7;

                style = document.Styles.AddStyle("Reference", "Normal");
                style.ParagraphFormat.SpaceBefore = "5mm";
                style.ParagraphFormat.SpaceAfter = "5mm";
                style.ParagraphFormat.TabStops.AddTabStop("16cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);

                // With Invoice, only the false pass runs. With any other payment, the true pass
                // runs, preceded by the false pass when a non-concrete item exists. At least one
                // pass always adds content to the same document.
                if (hasNonConcreteProduct || Bezahlung == NewMainForm.PaymentType.Invoice) {
                    GenerateLieferscheinA4PDFSelbera(document, Lieferscheinnummer, false);
                }
                if (Bezahlung != NewMainForm.PaymentType.Invoice) {
                    GenerateLieferscheinA4PDFSelbera(document, Lieferscheinnummer, true);
                }

                // The true argument requests Unicode text encoding. RenderDocument must run before
                // PdfDocument can be saved.
                MigraDocCore.Rendering.PdfDocumentRenderer renderer = new MigraDocCore.Rendering.PdfDocumentRenderer(true) { Document = document };
                renderer.RenderDocument();
                // The file name comes from the Lieferscheinnummer parameter, and the returned
                // value is this saved path.
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Quasimix", "Lieferschein " + Lieferscheinnummer + ".pdf");
                renderer.PdfDocument.Save(path);
                return path;
            }
        }
    }
}
