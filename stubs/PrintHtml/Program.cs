// Stands in for PrintHtml.exe, the helper Valnezo.Printer.PrintHtml starts to print an HTML file
// ("PrintHtml.exe [-p printer] file"). A printer is a device: the job is written to the spool
// folder (see PdfiumViewer.Spool) instead of being printed.
using System;

namespace PrintHtml
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string printer = "";
            string file = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-p" && i + 1 < args.Length)
                    printer = args[++i];
                else
                    file = args[i];
            }
            if (file == null || !System.IO.File.Exists(file))
            {
                Console.Error.WriteLine("usage: PrintHtml.exe [-p printer] file");
                return 1;
            }
            Console.WriteLine(PdfiumViewer.Spool.Write(printer, 1, "", file));
            return 0;
        }
    }
}
