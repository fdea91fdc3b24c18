// compensate missing mysqldump by calling the windows application
namespace Valnezo.LocalDatabase
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    public static class Dumper
    {
        /// <summary>
        /// Runs mysqldump with the configured user, host and database and writes the dump to
        /// targetFile. It blocks until the process exits and throws InvalidOperationException on
        /// any nonzero exit code.
        /// </summary>
        public static void Dump(String targetFile)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            // ProcessStartInfo.EnvironmentVariables can only be passed to the child process when
            // UseShellExecute is false.
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            // The first path that exists wins. If none exists, the program is looked up on the
            // PATH.
            String bin = @"C:\Program Files\MariaDB 10.5\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.6\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.7\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.8\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.9\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.10\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 11.6\bin\mysqldump.exe";
            if (!File.Exists(bin))
                bin = "mysqldump";
            psi.FileName = bin;
            // MYSQL_PWD hands the password to the client through its environment, so it does not
            // appear in the argument list.
            psi.EnvironmentVariables["MYSQL_PWD"] = Config.LocalDatabase.Password;
            // The placeholders are not in index order: the database ({2}) is placed last, after
            // every option, because mysqldump takes it as a positional argument.
            psi.Arguments = string.Format("-u {0} -h {1} --quote-names --result-file {3} --add-drop-table {2}",
                Quote(Config.LocalDatabase.UserID),
                Quote(Config.LocalDatabase.Host),
                Quote(Config.LocalDatabase.Database),
                Quote(targetFile));
            using (Process p = new Process())
            {
                p.StartInfo = psi;
                p.Start();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("mysqldump exited with code " + p.ExitCode);
                p.Close();
            }
        }

        /// <summary>
        /// Runs the mysql client in batch mode (-B) against the configured database and executes
        /// the dump file through the client's source command, passed with -e. It blocks until exit
        /// and throws on a nonzero exit code.
        /// </summary>
        public static void Restore(String targetFile)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.RedirectStandardInput = true;
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            String bin = @"C:\Program Files\MariaDB 10.5\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.6\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.7\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.8\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.9\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 10.10\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = @"C:\Program Files\MariaDB 11.6\bin\mysql.exe";
            if (!File.Exists(bin))
                bin = "mysql";
            psi.FileName = bin;
            psi.EnvironmentVariables["MYSQL_PWD"] = Config.LocalDatabase.Password;
            psi.Arguments = string.Format("-B -u {0} -h {1} --database {2} -e {3}",
                Quote(Config.LocalDatabase.UserID),
                Quote(Config.LocalDatabase.Host),
                Quote(Config.LocalDatabase.Database),
                Quote("source " + targetFile));
            using (Process p = new Process())
            {
                p.StartInfo = psi;
                p.Start();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("mysql exited with code " + p.ExitCode);
                p.Close();
            }
        }

        /// <summary>
        /// Quotes a value for a Windows command line so it is parsed back as exactly one argument.
        /// A run of backslashes stays as it is unless it comes before a double quote or the closing
        /// quote, where it must be doubled. For example, a"b becomes "a\"b" and C:\dir\ becomes
        /// "C:\dir\\". Null is treated as empty and gives "".
        /// </summary>
        private static string Quote(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // If the run is followed by a quote, it is doubled and one more backslash escapes
                // the quote: \" (1 backslash) becomes \\\" (3). Before any other character, the
                // run is written unchanged.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that the last one cannot escape the closing
            // quote.
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }
    }
}
