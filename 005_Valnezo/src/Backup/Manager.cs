namespace Valnezo.Backup {
	using System;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// The backup manager starts and manages async backup jobs.
	/// </summary>
	public static class Manager {
		/// <summary>
		/// The call timer.
		/// </summary>
		private static System.Windows.Forms.Timer timer;

		/// <summary>
		/// A value if the backup manager was locked by an active backup job.
		/// </summary>
		private static volatile bool backupRunning = false;

		/// <summary>
		/// Creates a new timer to check backup jobs.
		/// </summary>
		public static void Init() {
			// A WinForms timer raises Tick on the UI thread, so the check below never overlaps
			// itself; the backup work runs on its own thread.
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 5000;
			timer.Tick += CheckForBackupJobs;
			timer.Start();
		}

		/// <summary>
		/// Checks if any backups where in this interval executed.
		/// </summary>
		/// <param name="sender">null</param>
		/// <param name="e">null</param>
		private static void CheckForBackupJobs(Object sender, EventArgs e) {
			if (!Configuration.Backups.Active || backupRunning) return;
			TimeSpan span = (DateTime.Now - Configuration.Backups.LastBackup);
			// Whole days only: 1.9 days since the last backup counts as 1, so with Interval 2 no
			// backup starts until 2 full days have passed.
			decimal days = (Math.Floor((decimal)span.TotalDays));
			if (days >= Configuration.Backups.Interval)
				RunBackups();
		}

		/// <summary>
		/// Runs all backups.
		/// </summary>
		private static void RunBackups() {
			if (!Directory.Exists(Configuration.Backups.TargetPath)) return;
			// Set before the thread starts so ticks during the backup return early; any exception
			// inside the thread leaves it true and stops further backups.
			backupRunning = true;
			Thread thread = new Thread(() => {
				// The name holds only the date, so a second backup on the same day reuses the same
				// file names.
				string filename = "Automatic Backup " + DateTime.Now.ToShortDateString();
				string dump = Path.Combine(Configuration.Backups.TargetPath, filename);
				Configuration.Dump(dump + ".reg");
				FileInfo info = new FileInfo(dump + ".reg");
				if (Configuration.Backups.Compress) {
					info = Valnezo.Environment.CompressFile(info, true);
				}
				// When compression returns null the database dump is skipped and LastBackup is not
				// updated.
				if (info == null ) { backupRunning = false; return; }
				LocalDatabase.Tables.Backups.Create(info.FullName, "reg", filename);
				try {
					LocalDatabase.Dumper.Dump(dump + ".sql");
				} catch (Exception ex) {
					Log.Manager.Add("Valnezo.Backup.Manager", "Datenbanksicherung fehlgeschlagen", ex, Log.Type.Warning);
					backupRunning = false;
					return;
				}
				info = new FileInfo(dump + ".sql");
				if (Configuration.Backups.Compress) {
					info = Valnezo.Environment.CompressFile(info, true);
				}
				if (info == null ) { backupRunning = false; return; }
				LocalDatabase.Tables.Backups.Create(info.FullName, "sql", filename);
				// Stored only after both dumps are recorded, so the interval counts from the last
				// complete run.
				Configuration.Backups.LastBackup = DateTime.Now;
				backupRunning = false;
			});
			thread.Start();
		}
	}
}
