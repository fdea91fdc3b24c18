/*
 * Sends documents to printers in two ways. HTML files are handed to a separate PrintHtml.exe
 * beside the application, and PDF files are rendered with PdfiumViewer and printed through
 * System.Drawing.Printing.
 */
using System;
using System.Drawing.Printing;
using PdfiumViewer;

namespace Valnezo {
    public class Printer {

        /// <summary>
        /// Starts the helper and returns without waiting for it. The immediately invoked async
        /// lambda contains no await, so it runs to completion on the calling thread.
        /// </summary>
        public static void PrintHtml( string printer, string filename ) {
            new Action(async () => {
                string exePath = new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).DirectoryName;
                exePath = System.IO.Path.Combine(exePath, "PrintHtml.exe");
                // Embedded double quotes are backslash-escaped so the printer name and the path
                // each stay one quoted argument.
                string safePrinter = printer?.Replace("\"", "\\\"");
                string safeFilename = filename?.Replace("\"", "\\\"");
                // Whether -p is passed depends on the configured Abholbelege printer being
                // non-blank, not on the printer argument.
                if ( !string.IsNullOrWhiteSpace(Configuration.Print.Abholbelege.Printer) ) {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exePath, "-p \"" + safePrinter + "\" \"" + safeFilename + "\""));
                }else {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exePath, "\"" + safeFilename + "\""));
                }
            }).Invoke();
        }


        /// <summary>
        /// Returns true once Print returns, and false on any exception while loading or printing.
        /// </summary>
        public static bool PrintPDF( string printer, string paperName, string filename, int copies ) {
            try {

                PrinterSettings printerSettings;
                // A blank printer name keeps the system default printer.
                if ( !string.IsNullOrWhiteSpace(printer) ) {
                    printerSettings = new PrinterSettings { PrinterName = printer, Copies = (short)copies };
                }else {
                    printerSettings = new PrinterSettings { Copies = (short)copies };
                }

                PageSettings pageSettings = new PageSettings( printerSettings ) {
                    Margins = new Margins(0, 0, 0, 0)
                };

                // Paper is matched by exact name; if none matches, the page keeps the printer's
                // default size.
                foreach ( PaperSize paperSize in printerSettings.PaperSizes ) {
                    if ( paperSize.PaperName == paperName ) {
                        pageSettings.PaperSize = paperSize;
                        break;
                    }
                }

                using ( PdfDocument document = PdfDocument.Load( filename ) ) {
                    using ( PrintDocument printDocument = document.CreatePrintDocument() ) {
                        printDocument.PrinterSettings = printerSettings;
                        printDocument.DefaultPageSettings = pageSettings;
                        // StandardPrintController prints without the progress dialog that
                        // PrintDocument shows by default.
                        printDocument.PrintController = new StandardPrintController();
                        printDocument.Print();
                    }
                }

                return true;
            } catch {
                return false;
            }
        }


    }

}
