/*
 * Writes log entries to a text file in a per-user directory, opening a new timestamped file for
 * each instance. If rotation is configured, it switches to a fresh file once the hour or the day
 * changes. A Windows Forms timer checks for rotation every five seconds, and the rotation and
 * every Add share one lock, so no entry is written to a closed stream. After startup and after
 * each rotation, a background thread compresses or deletes the other files in the directory, but
 * skips the current log and the three configured Zvt files.
 */
namespace Valnezo.Log
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Threading;
    using System.Windows.Forms;

    public class FileLogger : IOutputChannel
    {
        public static string Directory { get; private set; }
        protected StreamWriter handle;
        /// <summary>
        /// The timer is created only when RotationInterval is 0 or 1; otherwise it stays null and
        /// the file is never rotated.
        /// </summary>
        private System.Windows.Forms.Timer rotateTimer;
        string appName;
        /// <summary>
        /// Full path of the file being written. The cleanup thread reads it to skip that file, and
        /// rotation replaces it.
        /// </summary>
        string file;
        private DateTime lastLogRotation = DateTime.MinValue;
        /// <summary>
        /// Shared by every Add and by rotation, so the handle is never swapped in the middle of a
        /// write.
        /// </summary>
        private readonly object writeLock = new object();

        public FileLogger(string appName)
        {
            this.appName = appName;
            lastLogRotation = DateTime.Now;
            string Path = System.IO.Path.Combine(Directory, string.Format(appName + "-debug-log-{0:yyyy-MM-dd-HH-mm-ss}.log", DateTime.Now));
            file = Path;
            handle = new StreamWriter(Path);
            handle.AutoFlush = true;
            // Interval 0 means hourly rotation and 1 means daily rotation (see
            // CheckForLogRotation); values of 2 or more disable the timer.
            if (Configuration.Logging.RotationInterval < 2)
            {
                rotateTimer = new System.Windows.Forms.Timer();
                rotateTimer.Interval = 5000;
                rotateTimer.Tick += CheckForLogRotation;
                rotateTimer.Start();
            }
            CheckForCleanup();
        }

        /// <summary>
        /// Resolves the log directory once, as "Kassenlog" under the user's Personal folder, and
        /// creates it if it is missing, so every instance can open its file there.
        /// </summary>
        static FileLogger()
        {
            Directory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Kassenlog");
            if (!System.IO.Directory.Exists(Directory))
                System.IO.Directory.CreateDirectory(Directory);
        }

        #region Destructor
        /// <summary>
        /// Flushes and closes the writer at finalization. Errors are ignored, because the stream
        /// may already be closed or finalized.
        /// </summary>
        ~FileLogger()
        {
            try
            {
                handle.Flush();
                handle.Close();
            }
            catch
            {
            }
        }
        #endregion


        /// <summary>
        /// Does nothing unless compression or deletion is enabled. The scan runs on its own thread,
        /// so the constructor and the timer tick are not kept waiting.
        /// </summary>
        private void CheckForCleanup()
        {
            if (!Configuration.Logging.Compress && !Configuration.Logging.Delete)
                return;

            Thread storageCleanupThread = new Thread(
                () =>
                {
                    DirectoryInfo di = new DirectoryInfo(Directory);
                    foreach (FileInfo fi in di.GetFiles())
                    {
                        if (fi.FullName == Configuration.Zvt.LogFile)
                            continue;
                        if (fi.FullName == Configuration.Zvt.MessageFile)
                            continue;
                        if (fi.FullName == Configuration.Zvt.PrintFile)
                            continue;
                        if (fi.FullName == file)
                            continue;
                        // Compression takes precedence: when both settings are on, files are
                        // zipped rather than deleted.
                        if (Configuration.Logging.Compress)
                        {
                            // Existing archives are skipped; otherwise each cleanup run would wrap
                            // an earlier .zip in another .zip.
                            if (fi.Extension == ".zip")
                                continue;
                            try
                            {
                                // Each log becomes <name>.zip containing one entry under its
                                // original file name. The source file is deleted only after the
                                // archive has been written without error, and failures are ignored
                                // per file, so a locked file does not stop the rest.
                                using (FileStream fs = new FileStream(fi.FullName + ".zip", FileMode.Create))
                                {
                                    using (ZipArchive za = new ZipArchive(fs, ZipArchiveMode.Create))
                                    {
                                        za.CreateEntryFromFile(fi.FullName, fi.Name);
                                    }
                                }
                                fi.Delete();
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (Configuration.Logging.Delete)
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch
                            { }
                        }
                    }
                }
                );
            storageCleanupThread.Start();
        }

        /// <summary>
        /// Timer callback. It rotates only when the current hour (for interval 0) or date (for
        /// interval 1) differs from that of the last rotation. For example, with a last rotation at
        /// 10:58, a tick at 11:00 rotates.
        /// </summary>
        private void CheckForLogRotation(object sender, EventArgs e)
        {
            // Only the Hour component is compared for interval 0, so a gap of exactly 24 hours at
            // the same hour does not count as a change.
            if (!((Configuration.Logging.RotationInterval == 0 && DateTime.Now.Hour != lastLogRotation.Hour) ||
                (Configuration.Logging.RotationInterval == 1 && DateTime.Now.Date != lastLogRotation.Date)))
                return;
            lock (writeLock)
            {
                handle.Flush();
                handle.Close();
                lastLogRotation = DateTime.Now;
                // The new name has second resolution, like the one set in the constructor.
                file = System.IO.Path.Combine(Directory, string.Format(appName + "-debug-log-{0:yyyy-MM-dd-HH-mm-ss}.log", DateTime.Now));
                handle = new StreamWriter(file);
                handle.AutoFlush = true;
            }
            // Called after the lock is released, so the new file name is already set when the
            // cleanup thread starts and that file is skipped.
            CheckForCleanup();
        }

        #region Interface
         /// <summary>
        /// Add a notification to the log.
        /// </summary>
        /// <param name="Time">Time of event.</param>
        /// <param name="Module">Module of logged event.</param>
        /// <param name="Message">Log message.</param>
        /// <param name="Exception">The exception.</param>
        /// <param name="Type">The type of the log.</param>
        public void Add(DateTime Time, string Module, string Message, Exception Exception, Type Type)
        {
            // Builds an indented tail of lines that start with "\t< ": first the exception
            // message, then each inner exception's message in order, then each trimmed line of the
            // stack trace. The tail is written after the header line and the "@module" line.
            lock (writeLock)
            {
                string st = string.Format("\t< {0}", Exception.Message);
                Exception ex = Exception;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    st += string.Format("\r\n\t< {0}", ex.Message);
                }
                string[] pd = Exception.StackTrace.Split('\n');
                foreach (string s in pd)
                    st += string.Format("\r\n\t< {0}", s.Trim());
                // WriteLineAsync is awaited with Wait() while the lock is held, so the write
                // completes before another entry or a rotation can use the handle.
                handle.WriteLineAsync(string.Format("{0:yyyy-MM-dd-hh-mm-ss-ffff}\t[{1}] {2}\r\n\t@{3}\r\n{4}",
                  Time,
                  Type.ToString(),
                  Message,
                  Module,
                  st)).Wait();
            }
        }

        /// <summary>
        /// Add a notification to the log.
        /// </summary>
        /// <param name="Time">Time of event.</param>
        /// <param name="Module">Module of logged event.</param>
        /// <param name="Message">Log message.</param>
        /// <param name="Type">The type of the log.</param>
        public void Add(DateTime Time, string Module, string Message, Type Type)
        {
            lock (writeLock)
            {
                handle.WriteLineAsync(string.Format("{0:yyyy-MM-dd-hh-mm-ss-ffff}\t[{1}] {2}\r\n\t@{3}",
                  Time,
                  Type.ToString(),
                  Message,
                  Module)).Wait();
            }
        }

        /// <summary>
        /// Add a notification to the log.
        /// </summary>
        /// <param name="Time">Time of event.</param>
        /// <param name="Module">Module of logged event.</param>
        /// <param name="Message">Log message.</param>
        public void Add(DateTime Time, string Module, string Message)
        {
            Add(Time, Module, Message, Type.Info);
        }


        /// <summary>
        /// Add a notification to the error log.
        /// </summary>
        /// <param name="Item">Cachable log item.</param>
        public void Add(CachedItem Item)
        {
            // Entries that carry an exception take the overload that writes the message and
            // stack-trace tail; all others take the short form.
            if (Item.Exception != null)
                Add(Item.Time, Item.Module, Item.Message, Item.Exception, Item.Type);
            else
                Add(Item.Time, Item.Module, Item.Message, Item.Type);
        }
        #endregion
    }
}
