// Stands in for PdfiumViewer.PdfDocument (pdfium is not here): loads a PDF file and hands out a print
// document that, instead of rendering to a printer device, writes the job to the spool folder (see Spool).
using System;
using System.Drawing.Printing;
using System.IO;
using System.Text;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private readonly string file;

        private PdfDocument(string file)
        {
            this.file = file;
        }

        public static PdfDocument Load(string path)
        {
            byte[] head = new byte[5];
            using (FileStream stream = File.OpenRead(path))
            {
                if (stream.Read(head, 0, 5) < 5 || Encoding.ASCII.GetString(head) != "%PDF-")
                {
                    throw new PdfException("Not a PDF document: " + path);
                }
            }
            return new PdfDocument(path);
        }

        public PrintDocument CreatePrintDocument()
        {
            return new SpoolPrintDocument(file);
        }

        public void Dispose()
        {
        }

        private class SpoolPrintDocument : PrintDocument
        {
            private readonly string file;

            public SpoolPrintDocument(string file)
            {
                this.file = file;
                DocumentName = Path.GetFileName(file);
            }

            // Print() starts here; the job is handed to the spool folder and the device part is cancelled.
            protected override void OnBeginPrint(PrintEventArgs e)
            {
                base.OnBeginPrint(e);
                Spool.Write(PrinterSettings.PrinterName, PrinterSettings.Copies, DefaultPageSettings.PaperSize?.PaperName ?? "", file);
                e.Cancel = true;
            }
        }
    }

    public class PdfException : Exception
    {
        public PdfException(string message) : base(message)
        {
        }
    }
}
