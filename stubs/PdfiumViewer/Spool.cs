// Stands in for the printers (devices): each print job is written to a spool folder on this machine,
// one text file per job (printer, copies, paper, document) plus a copy of the printed document.
// The folder is $VALNEZO_SPOOL, else "valnezo-spool" in the temp folder.
using System;
using System.IO;

namespace PdfiumViewer
{
    public static class Spool
    {
        public static string Folder
        {
            get
            {
                string folder = System.Environment.GetEnvironmentVariable("VALNEZO_SPOOL");
                return string.IsNullOrWhiteSpace(folder) ? Path.Combine(Path.GetTempPath(), "valnezo-spool") : folder;
            }
        }

        /// <summary>Writes one job and returns the path of its job file.</summary>
        public static string Write(string printer, int copies, string paper, string file)
        {
            Directory.CreateDirectory(Folder);
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string copy = Path.Combine(Folder, name + Path.GetExtension(file));
            File.Copy(file, copy);
            string job = Path.Combine(Folder, name + ".job");
            File.WriteAllText(job, "printer=" + printer + "\ncopies=" + copies + "\npaper=" + paper + "\nfile=" + file + "\ncopy=" + copy + "\n");
            return job;
        }
    }
}
