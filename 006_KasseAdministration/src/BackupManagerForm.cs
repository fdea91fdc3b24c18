/*
 * Runs a Windows Forms dialog for backups of the local database (SQL dumps) and of the
 * configuration (registry dumps), and edits the automatic-backup settings. When the form is shown
 * it copies Valnezo.Configuration.Backups into the controls and calls Loadbackups, which sorts
 * every Backups record into one of two grids by its Type and tags each row with its record. Clicks
 * on a grid button read that Tag back to restore or delete. The manual backup buttons write a dump
 * file, optionally compress it, register it with Backups.Create and reload the grids. Save writes
 * the settings back and closes, and the current user group's flags decide which actions are
 * enabled or offered.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

using Valnezo;
using Valnezo.LocalDatabase.Tables;
using LocalDatabase = Valnezo.LocalDatabase;

namespace KasseAdministration {
	public class BackupManagerForm : Form {

		private Button btnSave;
		private Button btnCancel;
		private Label label1;
		private GroupBox groupBox1;
		private DataGridView dgvDatabase;
		private GroupBox groupBox2;
		private Label label4;
		private Button btnChooseTargetDirectory;
		private TextBox txtTargetDirectory;
		private Label label2;
		private CheckBox chkAutoBackupActive;
		private Label label5;
		private NumericUpDown numInterval;
		private CheckBox chkCompressAutoBackups;
		private GroupBox groupBox3;
		private DataGridView dgvRegistry;
		private GroupBox groupBox4;
		private CheckBox chkCompressManualBackup;
		private Button btnCreateDbBackup;
		private Button btnCreateRegistryBackup;
		private TextBox txtBackupName;
		private CheckBox chkNameBackup;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column7;
		private DataGridViewButtonColumn Column5;
		private DataGridViewButtonColumn Column6;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewButtonColumn dataGridViewButtonColumn1;
		private DataGridViewButtonColumn dataGridViewButtonColumn2;
		private Button button1;
		/// <summary>
		/// Set to the path picked in either save dialog by BackupRegistry and BackupDatabase.
		/// </summary>
		private string lastRegFilename = "";
		private IContainer components = null;

		public BackupManagerForm() {
			InitializeComponent();
			
			// Settings load at Shown, when the CheckedChanged handler below is already attached.
			// The chained assignment gives the checkbox and the three dependent controls the same
			// Active value. NumericUpDown throws if the configured Interval falls outside the 1–14
			// range set in InitializeComponent.
			Shown += (o, e) => {
				btnChooseTargetDirectory.Enabled = numInterval.Enabled = chkCompressAutoBackups.Enabled = chkAutoBackupActive.Checked = Valnezo.Configuration.Backups.Active;
				numInterval.Value = Valnezo.Configuration.Backups.Interval;
				chkCompressAutoBackups.Checked = Valnezo.Configuration.Backups.Compress;
				txtTargetDirectory.Text = Valnezo.Configuration.Backups.TargetPath;
				Loadbackups();
			};

			// The button text doubles as the action key: it is compared with the localized Restore
			// and Delete labels. Cells that Loadbackups left as "" match neither label, so nothing
			// happens. A header click (row index -1) throws in Rows[], and the outer catch
			// silently drops it.
			dgvDatabase.CellContentClick += (sender, args) => {
				try {
					var cell = dgvDatabase.Rows[args.RowIndex].Cells[args.ColumnIndex];
					if (cell is DataGridViewButtonCell) {
						if (cell.Value == null)
							return;

						Backups backup = dgvDatabase.Rows[args.RowIndex].Tag as Backups;

						// If the stored path cannot be parsed, file stays null and RestoreDatabase
						// reports failure.
						FileInfo file = null;
						try {
							file = new FileInfo(backup.Filename);
						}
						catch {
						}

						if (cell.Value.ToString() == _strings.GenericButton_Restore) {
							RestoreDatabase(file);
						}
						if (cell.Value.ToString() == _strings.GenericButton_Delete) {
							bool result = MessageBox.Show(Program.MainForm, string.Format(_strings.BackupManagerForm_DeleteVerification, backup.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
							if (result) {
								// A failed file delete is ignored, so the record and the grid row
								// are removed anyway.
								if (file != null) {
									try {
										file.Delete();
									}
									catch {
									}
								}
								backup.Delete();
								dgvDatabase.Rows.RemoveAt(args.RowIndex);
							}
						}
					}
				}
				catch {
				}
			};

			// Same flow as the database grid, but Restore routes to RestoreRegistry.
			dgvRegistry.CellContentClick += (sender, args) => {
				try {
					var cell = dgvRegistry.Rows[args.RowIndex].Cells[args.ColumnIndex];
					if (cell is DataGridViewButtonCell) {
						if (cell.Value == null)
							return;

						Backups backup = dgvRegistry.Rows[args.RowIndex].Tag as Backups;

						FileInfo file = null;
						try {
							file = new FileInfo(backup.Filename);
						}
						catch {
						}

						if (cell.Value.ToString() == _strings.GenericButton_Restore) {							
							RestoreRegistry(file);
						}
						if (cell.Value.ToString() == _strings.GenericButton_Delete) {
							bool result = MessageBox.Show(Program.MainForm, string.Format(_strings.BackupManagerForm_DeleteVerification, backup.Name), _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
							if (result) {
								if (file != null) {
									try {
										file.Delete();
									}
									catch {
									}
								}
								backup.Delete();
								dgvRegistry.Rows.RemoveAt(args.RowIndex);
							}
						}
					}
				}
				catch {
				}
			};			

			// Keeps MainForm.ActiveForm pointing at this form while it has focus. Deactivate
			// clears it only if it still points here, so it does not overwrite another form that
			// has just become active.
			Activated += (o, e) => {
				Program.MainForm.ActiveForm = this;
			};
			Deactivate += (o, e) => {
				if (Program.MainForm.ActiveForm == this) {
					Program.MainForm.ActiveForm = null;
				}
			};

			chkNameBackup.CheckedChanged += (o, e) => {
				txtBackupName.Enabled = chkNameBackup.Checked;
			};
		
			chkAutoBackupActive.CheckedChanged += (o, e) => {
				numInterval.Enabled = chkAutoBackupActive.Checked;
				btnChooseTargetDirectory.Enabled = chkAutoBackupActive.Checked;
				chkCompressAutoBackups.Enabled = chkAutoBackupActive.Checked;
			};

			btnChooseTargetDirectory.Click += (o, e) => {
				using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
					dlg.SelectedPath = txtTargetDirectory.Text;
					dlg.ShowNewFolderButton = true;
					if (dlg.ShowDialog() == DialogResult.OK) {
						txtTargetDirectory.Text = dlg.SelectedPath;
					}
				}
			};
			btnSave.Click += Speichern;
			btnCancel.Click += (o, e) => {
				Close();
			};
			btnCreateDbBackup.Click += BackupDatabase;
			btnCreateRegistryBackup.Click += BackupRegistry;

			FormClosed += (o, e) => {
				Program.MainForm.CurrentBackupManagerForm =  null;
			};

			// Without BackupsSchreiben the user can view, restore and delete backups but cannot
			// create them or save settings.
			btnCreateDbBackup.Enabled = btnCreateRegistryBackup.Enabled = btnSave.Enabled = Program.CurrentUserGroup.BackupsSchreiben;
		}

		/// <summary>
		/// The dialog filter and default extension follow the compress checkbox.
		/// </summary>
		private void BackupRegistry(object sender, EventArgs e) {
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.Filter = chkCompressManualBackup.Checked ? "Zip-Archiv (*.zip)|*.zip" : "Registrierungsdatei (*.reg)|*.reg";
				dlg.DefaultExt = chkCompressManualBackup.Checked ? "zip" : "reg";
				dlg.OverwritePrompt = true;
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					lastRegFilename = dlg.FileName;

					// Drops the chosen extension, so "D:\B\kasse.zip" becomes "D:\B\kasse" and the
					// dump goes to "D:\B\kasse.reg". This relies on DefaultExt giving the name a
					// dot. Old .reg and .reg.zip files are removed first, the .reg.zip only when
					// compressing.
					string fileName = dlg.FileName.Substring(0, dlg.FileName.LastIndexOf("."));
					if (File.Exists(fileName + ".reg")) {
						File.Delete(fileName + ".reg");
					}
					if (chkCompressManualBackup.Checked && File.Exists(fileName + ".reg.zip")) {
						File.Delete(fileName + ".reg.zip");
					}
					Configuration.Dump(fileName + ".reg");
					FileInfo regFileInfo = new FileInfo(fileName + ".reg");
					if (chkCompressManualBackup.Checked) {
						// CompressFile returns the FileInfo that gets registered, so the record
						// stores its path rather than the .reg path.
						regFileInfo = Valnezo.Environment.CompressFile(regFileInfo, true);
					}
					// A custom name is used only when the checkbox is ticked and the text is not
					// blank, and it is trimmed. Otherwise the record is named "Manual Backup".
					Backups.Create(regFileInfo.FullName, "reg", chkNameBackup.Checked && !string.IsNullOrWhiteSpace(txtBackupName.Text) ? txtBackupName.Text.Trim() : "Manual Backup");

					Loadbackups();
				}
			}
		}

		/// <summary>
		/// Mirrors BackupRegistry with .sql files. Here a dump failure shows its message and
		/// returns before any record is created.
		/// </summary>
		void BackupDatabase(object sender, EventArgs e) {
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.Filter = chkCompressManualBackup.Checked ? "Zip-Archiv (*.zip)|*.zip" : "SQL-Export (*.sql)|*.sql";
				dlg.DefaultExt = chkCompressManualBackup.Checked ? "zip" : "sql";
				dlg.OverwritePrompt = true;
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					lastRegFilename = dlg.FileName;

					string fileName = dlg.FileName.Substring(0, dlg.FileName.LastIndexOf("."));
					if (File.Exists(fileName + ".sql")) {
						File.Delete(fileName + ".sql");
					}
					if (chkCompressManualBackup.Checked && File.Exists(fileName + ".sql.zip")) {
						File.Delete(fileName + ".sql.zip");
					}
					try {
						LocalDatabase.Dumper.Dump(fileName + ".sql");
					} catch (Exception ex) {
						MessageBox.Show(this, ex.Message, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					FileInfo regFileInfo = new FileInfo(fileName + ".sql");
					if (chkCompressManualBackup.Checked) {
						regFileInfo = Valnezo.Environment.CompressFile(regFileInfo, true);
					}
					Backups.Create(regFileInfo.FullName, "sql", chkNameBackup.Checked && !string.IsNullOrWhiteSpace(txtBackupName.Text) ? txtBackupName.Text.Trim() : "Manual Backup");
					
					Loadbackups();
				}
			}
		}

		/// <summary>
		/// Asks for confirmation before anything else. A null file, or a .zip whose ExtractFile
		/// result is null, ends with the failure message.
		/// </summary>
		protected void RestoreDatabase(FileInfo file) {
			if (MessageBox.Show(_strings.BackupManagerForm_RestoreWarning, _strings.GenericDialogTitle_Notice, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK) {

				if (file == null) {
					MessageBox.Show(_strings.BackupManagerForm_RestoreFailed, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				if (file.Extension == ".zip") {
					file = Valnezo.Environment.ExtractFile(file);
				}
				if (file == null) {
					MessageBox.Show(_strings.BackupManagerForm_RestoreFailed, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				// Pauses sync and spins with DoEvents until any running sync finishes, so the
				// restore never overlaps it. The UI keeps processing messages during the wait. The
				// finally block releases the pause even when Restore throws.
				LocalDatabase.Manager.PauseSync = true;
				try {
				while (LocalDatabase.Manager.Syncing)
					System.Windows.Forms.Application.DoEvents();

				LocalDatabase.Dumper.Restore(file.FullName);

				
				MessageBox.Show(_strings.BackupManagerForm_RestoreCompleted, _strings.GenericDialogTitle_Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				catch (Exception) {
					MessageBox.Show(_strings.BackupManagerForm_RestoreFailed, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				finally {
					LocalDatabase.Manager.PauseSync = false;
				}
			}
		}

		/// <summary>
		/// Unlike RestoreDatabase, this asks for no confirmation and has no local try. An exception
		/// from Configuration.Restore therefore reaches the grid click handler's catch, and no
		/// message is shown.
		/// </summary>
		protected void RestoreRegistry(FileInfo file) { 

			if (file == null) {
				MessageBox.Show(_strings.BackupManagerForm_RestoreFailed, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
				
			if (file.Extension == ".zip") {
				file = Valnezo.Environment.ExtractFile(file);
			}
			if (file == null) {
				MessageBox.Show(_strings.BackupManagerForm_RestoreFailed, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			Configuration.Restore(file.FullName);

			MessageBox.Show(_strings.BackupManagerForm_RestoreCompleted, _strings.GenericDialogTitle_Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Both grids are cleared and rebuilt from all records, so every create and delete path can
		/// simply call this to refresh.
		/// </summary>
		protected void Loadbackups() {
			dgvRegistry.Rows.Clear();
			dgvDatabase.Rows.Clear();
			try {
				dgvDatabase.Rows.Clear();

				var backups = Backups.Alle();
				foreach (var backup in backups) {
					FileInfo file = null;
					try {
						file = new FileInfo(backup.Value.Filename);
					}
					catch {
					}

					// The five cells must match the column order in InitializeComponent: date,
					// name, size, restore button, delete button.
					DataGridViewRow dataGridViewRow = new DataGridViewRow();
					DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
					cell1.Value = backup.Value.CreateDate;
					dataGridViewRow.Cells.Add(cell1);				
					cell1.ReadOnly = true;					
					
					cell1 = new DataGridViewTextBoxCell();
					cell1.Value = backup.Value.Name;
					dataGridViewRow.Cells.Add(cell1);
					cell1.ReadOnly = true;

					cell1 = new DataGridViewTextBoxCell();
					try {
						// FileInfo.Length throws when the file no longer exists, so a missing
						// backup shows "gelöscht" through the catch.
						cell1.Value = file == null ? "gelöscht" : file.Length.AsHumanFileSize();
					}
					catch {
						cell1.Value = "gelöscht";
					}
					dataGridViewRow.Cells.Add(cell1);
					cell1.ReadOnly = true;

					var bt = new DataGridViewButtonCell();
					// file is non-null whenever the path parsed, even if the file is gone. Restore
					// can therefore be offered next to "gelöscht". An empty label marks the button
					// as inactive for the click handler.
					bt.Value = file != null && Program.CurrentUserGroup.BackupsWiederherstellen ? _strings.GenericButton_Restore : "";
					dataGridViewRow.Cells.Add(bt);
					bt.ReadOnly = true;
					
					bt = new DataGridViewButtonCell();
					bt.Value = Program.CurrentUserGroup.BackupsLöschen ? _strings.GenericButton_Delete : "";					
					dataGridViewRow.Cells.Add(bt);
					bt.ReadOnly = true;

					// The click handlers read this Tag back to get the Backups record.
					dataGridViewRow.Tag = backup.Value;

					// Records whose Type is neither "sql" nor "reg" are not shown.
					if (backup.Value.Type == "sql")
						dgvDatabase.Rows.Add(dataGridViewRow);
					if (backup.Value.Type == "reg")
						dgvRegistry.Rows.Add(dataGridViewRow);
				}

				dgvDatabase.Sort(dgvDatabase.Columns[0], ListSortDirection.Descending);

			}
			catch {
				
			}

			// Sorting runs after the catch, so both grids are ordered by the first (date) column,
			// newest first, even if loading stopped partway.
			dgvDatabase.Sort(dgvDatabase.Columns[0], ListSortDirection.Descending);
			dgvRegistry.Sort(dgvRegistry.Columns[0], ListSortDirection.Descending);
		}
		
		/// <summary>
		/// Writes only the automatic-backup settings. Manual backups are not affected, and closing
		/// without Save discards the changes.
		/// </summary>
		private void Speichern(object sender, EventArgs e) {
			Valnezo.Configuration.Backups.Interval = numInterval.Value;
			Valnezo.Configuration.Backups.Active = chkAutoBackupActive.Checked;
			Valnezo.Configuration.Backups.Compress = chkCompressAutoBackups.Checked;
			Valnezo.Configuration.Backups.TargetPath = txtTargetDirectory.Text;
			Close();
		}
		/// <summary>
		/// Opens the backups help page through the main form, using a relative help path.
		/// </summary>
		private void button1_Click(object sender, EventArgs e) {
			Program.MainForm.OpenHelpForm("Kassensoftware/Administrationsbereich/Sie-brauchen-Hilfe/Support/Backups.html");
		}
		/// <summary>
		/// Disposes the designer component container before the base form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout, with texts and positions taken from resources. numInterval allows 1–14
		/// and starts at 1. Both grids are read-only, select full rows and have five columns each,
		/// which Loadbackups fills by position.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupManagerForm));
			this.btnSave = new Button();
			this.btnCancel = new Button();
			this.label1 = new Label();
			this.groupBox1 = new GroupBox();
			this.chkCompressManualBackup = new CheckBox();
			this.btnCreateDbBackup = new Button();
			this.btnCreateRegistryBackup = new Button();
			this.txtBackupName = new TextBox();
			this.chkNameBackup = new CheckBox();
			this.chkCompressAutoBackups = new CheckBox();
			this.btnChooseTargetDirectory = new Button();
			this.txtTargetDirectory = new TextBox();
			this.label2 = new Label();
			this.chkAutoBackupActive = new CheckBox();
			this.label5 = new Label();
			this.numInterval = new NumericUpDown();
			this.label4 = new Label();
			this.dgvDatabase = new DataGridView();
			this.Column1 = new DataGridViewTextBoxColumn();
			this.Column3 = new DataGridViewTextBoxColumn();
			this.Column7 = new DataGridViewTextBoxColumn();
			this.Column5 = new DataGridViewButtonColumn();
			this.Column6 = new DataGridViewButtonColumn();
			this.groupBox2 = new GroupBox();
			this.groupBox3 = new GroupBox();
			this.dgvRegistry = new DataGridView();
			this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
			this.dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
			this.dataGridViewButtonColumn2 = new DataGridViewButtonColumn();
			this.groupBox4 = new GroupBox();
			this.button1 = new Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDatabase)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvRegistry)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.chkCompressManualBackup);
			this.groupBox1.Controls.Add(this.btnCreateDbBackup);
			this.groupBox1.Controls.Add(this.btnCreateRegistryBackup);
			this.groupBox1.Controls.Add(this.txtBackupName);
			this.groupBox1.Controls.Add(this.chkNameBackup);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// chkCompressManualBackup
			// 
			resources.ApplyResources(this.chkCompressManualBackup, "chkCompressManualBackup");
			this.chkCompressManualBackup.Name = "chkCompressManualBackup";
			this.chkCompressManualBackup.UseVisualStyleBackColor = true;
			// 
			// btnCreateDbBackup
			// 
			resources.ApplyResources(this.btnCreateDbBackup, "btnCreateDbBackup");
			this.btnCreateDbBackup.Name = "btnCreateDbBackup";
			this.btnCreateDbBackup.UseVisualStyleBackColor = true;
			// 
			// btnCreateRegistryBackup
			// 
			resources.ApplyResources(this.btnCreateRegistryBackup, "btnCreateRegistryBackup");
			this.btnCreateRegistryBackup.Name = "btnCreateRegistryBackup";
			this.btnCreateRegistryBackup.UseVisualStyleBackColor = true;
			// 
			// txtBackupName
			// 
			resources.ApplyResources(this.txtBackupName, "txtBackupName");
			this.txtBackupName.Name = "txtBackupName";
			// 
			// chkNameBackup
			// 
			resources.ApplyResources(this.chkNameBackup, "chkNameBackup");
			this.chkNameBackup.Name = "chkNameBackup";
			this.chkNameBackup.UseVisualStyleBackColor = true;
			// 
			// chkCompressAutoBackups
			// 
			resources.ApplyResources(this.chkCompressAutoBackups, "chkCompressAutoBackups");
			this.chkCompressAutoBackups.Name = "chkCompressAutoBackups";
			this.chkCompressAutoBackups.UseVisualStyleBackColor = true;
			// 
			// btnChooseTargetDirectory
			// 
			resources.ApplyResources(this.btnChooseTargetDirectory, "btnChooseTargetDirectory");
			this.btnChooseTargetDirectory.Name = "btnChooseTargetDirectory";
			this.btnChooseTargetDirectory.UseVisualStyleBackColor = true;
			// 
			// txtTargetDirectory
			// 
			resources.ApplyResources(this.txtTargetDirectory, "txtTargetDirectory");
			this.txtTargetDirectory.Name = "txtTargetDirectory";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// chkAutoBackupActive
			// 
			resources.ApplyResources(this.chkAutoBackupActive, "chkAutoBackupActive");
			this.chkAutoBackupActive.Name = "chkAutoBackupActive";
			this.chkAutoBackupActive.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// numInterval
			// 
			resources.ApplyResources(this.numInterval, "numInterval");
			this.numInterval.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
			this.numInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numInterval.Name = "numInterval";
			this.numInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// dgvDatabase
			// 
			resources.ApplyResources(this.dgvDatabase, "dgvDatabase");
			this.dgvDatabase.AllowUserToAddRows = false;
			this.dgvDatabase.AllowUserToDeleteRows = false;
			this.dgvDatabase.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDatabase.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column3,
            this.Column7,
            this.Column5,
            this.Column6});
			this.dgvDatabase.Name = "dgvDatabase";
			this.dgvDatabase.ReadOnly = true;
			this.dgvDatabase.RowHeadersVisible = false;
			this.dgvDatabase.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column3
			// 
			this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.Column3, "Column3");
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			// 
			// Column7
			// 
			this.Column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.Column7, "Column7");
			this.Column7.Name = "Column7";
			this.Column7.ReadOnly = true;
			// 
			// Column5
			// 
			this.Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.Column5, "Column5");
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			// 
			// Column6
			// 
			this.Column6.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.Column6, "Column6");
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.dgvDatabase);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.dgvRegistry);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// dgvRegistry
			// 
			resources.ApplyResources(this.dgvRegistry, "dgvRegistry");
			this.dgvRegistry.AllowUserToAddRows = false;
			this.dgvRegistry.AllowUserToDeleteRows = false;
			this.dgvRegistry.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvRegistry.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewButtonColumn1,
            this.dataGridViewButtonColumn2});
			this.dgvRegistry.Name = "dgvRegistry";
			this.dgvRegistry.ReadOnly = true;
			this.dgvRegistry.RowHeadersVisible = false;
			this.dgvRegistry.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// dataGridViewButtonColumn1
			// 
			this.dataGridViewButtonColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
			this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
			this.dataGridViewButtonColumn1.ReadOnly = true;
			// 
			// dataGridViewButtonColumn2
			// 
			this.dataGridViewButtonColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
			this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
			this.dataGridViewButtonColumn2.ReadOnly = true;
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.btnCancel);
			this.groupBox4.Controls.Add(this.btnSave);
			this.groupBox4.Controls.Add(this.btnChooseTargetDirectory);
			this.groupBox4.Controls.Add(this.chkCompressAutoBackups);
			this.groupBox4.Controls.Add(this.txtTargetDirectory);
			this.groupBox4.Controls.Add(this.chkAutoBackupActive);
			this.groupBox4.Controls.Add(this.label2);
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.numInterval);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// BackupManagerForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "BackupManagerForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDatabase)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvRegistry)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
