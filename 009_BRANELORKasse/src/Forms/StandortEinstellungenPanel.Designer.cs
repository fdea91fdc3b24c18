namespace BRANELOR.Kasse.Forms
{
    partial class StandortEinstellungenPanel
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpOfflineLogo = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblHeadText = new System.Windows.Forms.Label();
            this.numTerminalNumber = new System.Windows.Forms.NumericUpDown();
            this.lblTerminalNumber = new System.Windows.Forms.Label();
            this.btnImportKeyFile = new System.Windows.Forms.Button();
            this.lblKeyfileSize = new System.Windows.Forms.Label();
            this.txtOfflineHead = new System.Windows.Forms.TextBox();
            this.lblKeyfile = new System.Windows.Forms.Label();
            this.txtOfflineFoot = new System.Windows.Forms.TextBox();
            this.txtOfflineFilename = new System.Windows.Forms.TextBox();
            this.numNumberOffset = new System.Windows.Forms.NumericUpDown();
            this.btnOfflineCHooseFile = new System.Windows.Forms.Button();
            this.lblNummernKreis = new System.Windows.Forms.Label();
            this.btnOfflineDeleteImage = new System.Windows.Forms.Button();
            this.picOffline = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.btnResetRegistration = new System.Windows.Forms.Button();
            this.txtTerminal = new System.Windows.Forms.TextBox();
            this.lblTerminal = new System.Windows.Forms.Label();
            this.txtUnternehmen = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.lblSaveOk = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.grpOfflineLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTerminalNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumberOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOffline)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOfflineLogo
            // 
            this.grpOfflineLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.grpOfflineLogo.Controls.Add(this.label1);
            this.grpOfflineLogo.Controls.Add(this.lblHeadText);
            this.grpOfflineLogo.Controls.Add(this.numTerminalNumber);
            this.grpOfflineLogo.Controls.Add(this.lblTerminalNumber);
            this.grpOfflineLogo.Controls.Add(this.btnImportKeyFile);
            this.grpOfflineLogo.Controls.Add(this.lblKeyfileSize);
            this.grpOfflineLogo.Controls.Add(this.txtOfflineHead);
            this.grpOfflineLogo.Controls.Add(this.lblKeyfile);
            this.grpOfflineLogo.Controls.Add(this.txtOfflineFoot);
            this.grpOfflineLogo.Controls.Add(this.txtOfflineFilename);
            this.grpOfflineLogo.Controls.Add(this.numNumberOffset);
            this.grpOfflineLogo.Controls.Add(this.btnOfflineCHooseFile);
            this.grpOfflineLogo.Controls.Add(this.lblNummernKreis);
            this.grpOfflineLogo.Controls.Add(this.btnOfflineDeleteImage);
            this.grpOfflineLogo.Controls.Add(this.picOffline);
            this.grpOfflineLogo.Font = new System.Drawing.Font("Roboto", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpOfflineLogo.Location = new System.Drawing.Point(122, 259);
            this.grpOfflineLogo.Name = "grpOfflineLogo";
            this.grpOfflineLogo.Size = new System.Drawing.Size(891, 449);
            this.grpOfflineLogo.TabIndex = 8;
            this.grpOfflineLogo.TabStop = false;
            this.grpOfflineLogo.Text = "Standortspezifische Einstellungen";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(466, 209);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 19);
            this.label1.TabIndex = 10;
            this.label1.Text = "Fußtext:";
            // 
            // lblHeadText
            // 
            this.lblHeadText.AutoSize = true;
            this.lblHeadText.Location = new System.Drawing.Point(18, 209);
            this.lblHeadText.Name = "lblHeadText";
            this.lblHeadText.Size = new System.Drawing.Size(73, 19);
            this.lblHeadText.TabIndex = 9;
            this.lblHeadText.Text = "Kopftext:";
            // 
            // numTerminalNumber
            // 
            this.numTerminalNumber.Location = new System.Drawing.Point(567, 165);
            this.numTerminalNumber.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numTerminalNumber.Name = "numTerminalNumber";
            this.numTerminalNumber.Size = new System.Drawing.Size(120, 27);
            this.numTerminalNumber.TabIndex = 8;
            // 
            // lblTerminalNumber
            // 
            this.lblTerminalNumber.AutoSize = true;
            this.lblTerminalNumber.Location = new System.Drawing.Point(265, 167);
            this.lblTerminalNumber.Name = "lblTerminalNumber";
            this.lblTerminalNumber.Size = new System.Drawing.Size(208, 19);
            this.lblTerminalNumber.TabIndex = 7;
            this.lblTerminalNumber.Text = "Anlagen-/Standort-Nummer:";
            // 
            // btnImportKeyFile
            // 
            this.btnImportKeyFile.Location = new System.Drawing.Point(567, 132);
            this.btnImportKeyFile.Name = "btnImportKeyFile";
            this.btnImportKeyFile.Size = new System.Drawing.Size(118, 27);
            this.btnImportKeyFile.TabIndex = 6;
            this.btnImportKeyFile.Text = "Importieren";
            this.btnImportKeyFile.UseVisualStyleBackColor = true;
            // 
            // lblKeyfileSize
            // 
            this.lblKeyfileSize.AutoSize = true;
            this.lblKeyfileSize.Location = new System.Drawing.Point(391, 134);
            this.lblKeyfileSize.Name = "lblKeyfileSize";
            this.lblKeyfileSize.Size = new System.Drawing.Size(68, 19);
            this.lblKeyfileSize.TabIndex = 5;
            this.lblKeyfileSize.Text = "xx Bytes";
            // 
            // txtOfflineHead
            // 
            this.txtOfflineHead.Location = new System.Drawing.Point(22, 232);
            this.txtOfflineHead.Multiline = true;
            this.txtOfflineHead.Name = "txtOfflineHead";
            this.txtOfflineHead.Size = new System.Drawing.Size(424, 196);
            this.txtOfflineHead.TabIndex = 5;
            this.txtOfflineHead.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblKeyfile
            // 
            this.lblKeyfile.AutoSize = true;
            this.lblKeyfile.Location = new System.Drawing.Point(265, 134);
            this.lblKeyfile.Name = "lblKeyfile";
            this.lblKeyfile.Size = new System.Drawing.Size(116, 19);
            this.lblKeyfile.TabIndex = 4;
            this.lblKeyfile.Text = "Schlüsseldatei:";
            // 
            // txtOfflineFoot
            // 
            this.txtOfflineFoot.Location = new System.Drawing.Point(461, 232);
            this.txtOfflineFoot.Multiline = true;
            this.txtOfflineFoot.Name = "txtOfflineFoot";
            this.txtOfflineFoot.Size = new System.Drawing.Size(412, 196);
            this.txtOfflineFoot.TabIndex = 4;
            this.txtOfflineFoot.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtOfflineFilename
            // 
            this.txtOfflineFilename.Enabled = false;
            this.txtOfflineFilename.Location = new System.Drawing.Point(265, 28);
            this.txtOfflineFilename.Name = "txtOfflineFilename";
            this.txtOfflineFilename.Size = new System.Drawing.Size(547, 27);
            this.txtOfflineFilename.TabIndex = 3;
            // 
            // numNumberOffset
            // 
            this.numNumberOffset.Location = new System.Drawing.Point(567, 99);
            this.numNumberOffset.Maximum = new decimal(new int[] {
            -294967296,
            0,
            0,
            0});
            this.numNumberOffset.Name = "numNumberOffset";
            this.numNumberOffset.Size = new System.Drawing.Size(120, 27);
            this.numNumberOffset.TabIndex = 3;
            this.numNumberOffset.Visible = false;
            // 
            // btnOfflineCHooseFile
            // 
            this.btnOfflineCHooseFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOfflineCHooseFile.Location = new System.Drawing.Point(818, 28);
            this.btnOfflineCHooseFile.Name = "btnOfflineCHooseFile";
            this.btnOfflineCHooseFile.Size = new System.Drawing.Size(55, 27);
            this.btnOfflineCHooseFile.TabIndex = 2;
            this.btnOfflineCHooseFile.Text = "...";
            this.btnOfflineCHooseFile.UseVisualStyleBackColor = true;
            // 
            // lblNummernKreis
            // 
            this.lblNummernKreis.AutoSize = true;
            this.lblNummernKreis.Location = new System.Drawing.Point(265, 101);
            this.lblNummernKreis.Name = "lblNummernKreis";
            this.lblNummernKreis.Size = new System.Drawing.Size(257, 19);
            this.lblNummernKreis.TabIndex = 2;
            this.lblNummernKreis.Text = "Nummernkreis Quittungsnummern:";
            this.lblNummernKreis.Visible = false;
            // 
            // btnOfflineDeleteImage
            // 
            this.btnOfflineDeleteImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOfflineDeleteImage.Location = new System.Drawing.Point(265, 61);
            this.btnOfflineDeleteImage.Name = "btnOfflineDeleteImage";
            this.btnOfflineDeleteImage.Size = new System.Drawing.Size(126, 27);
            this.btnOfflineDeleteImage.TabIndex = 1;
            this.btnOfflineDeleteImage.Text = "Grafik löschen";
            this.btnOfflineDeleteImage.UseVisualStyleBackColor = true;
            // 
            // picOffline
            // 
            this.picOffline.Image = global::BRANELOR.Kasse.Properties.Resources.logo;
            this.picOffline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picOffline.Location = new System.Drawing.Point(22, 26);
            this.picOffline.Name = "picOffline";
            this.picOffline.Size = new System.Drawing.Size(237, 153);
            this.picOffline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picOffline.TabIndex = 0;
            this.picOffline.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.txtModel);
            this.groupBox1.Controls.Add(this.lblModel);
            this.groupBox1.Controls.Add(this.btnResetRegistration);
            this.groupBox1.Controls.Add(this.txtTerminal);
            this.groupBox1.Controls.Add(this.lblTerminal);
            this.groupBox1.Controls.Add(this.txtUnternehmen);
            this.groupBox1.Controls.Add(this.lblCompany);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(122, 94);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(891, 147);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Standortzuordnung";
            // 
            // txtModel
            // 
            this.txtModel.Location = new System.Drawing.Point(583, 33);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(290, 26);
            this.txtModel.TabIndex = 6;
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(466, 36);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(118, 20);
            this.lblModel.TabIndex = 5;
            this.lblModel.Text = "Anlagenmodell:";
            // 
            // btnResetRegistration
            // 
            this.btnResetRegistration.Location = new System.Drawing.Point(583, 68);
            this.btnResetRegistration.Name = "btnResetRegistration";
            this.btnResetRegistration.Size = new System.Drawing.Size(290, 29);
            this.btnResetRegistration.TabIndex = 4;
            this.btnResetRegistration.Text = "Zuordnung aufheben";
            this.btnResetRegistration.UseVisualStyleBackColor = true;
            // 
            // txtTerminal
            // 
            this.txtTerminal.Location = new System.Drawing.Point(125, 68);
            this.txtTerminal.Name = "txtTerminal";
            this.txtTerminal.Size = new System.Drawing.Size(321, 26);
            this.txtTerminal.TabIndex = 3;
            // 
            // lblTerminal
            // 
            this.lblTerminal.AutoSize = true;
            this.lblTerminal.Location = new System.Drawing.Point(18, 71);
            this.lblTerminal.Name = "lblTerminal";
            this.lblTerminal.Size = new System.Drawing.Size(75, 20);
            this.lblTerminal.TabIndex = 2;
            this.lblTerminal.Text = "Standort:";
            // 
            // txtUnternehmen
            // 
            this.txtUnternehmen.Location = new System.Drawing.Point(125, 33);
            this.txtUnternehmen.Name = "txtUnternehmen";
            this.txtUnternehmen.Size = new System.Drawing.Size(321, 26);
            this.txtUnternehmen.TabIndex = 1;
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(18, 36);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(111, 20);
            this.lblCompany.TabIndex = 0;
            this.lblCompany.Text = "Unternehmen:";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Font = new System.Drawing.Font("Roboto", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(913, 714);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 27);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Speichern";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnReset.Font = new System.Drawing.Font("Roboto", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReset.Location = new System.Drawing.Point(807, 714);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(100, 27);
            this.btnReset.TabIndex = 12;
            this.btnReset.Text = "Verwerfen";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // lblSaveOk
            // 
            this.lblSaveOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSaveOk.AutoSize = true;
            this.lblSaveOk.Font = new System.Drawing.Font("Roboto", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSaveOk.ForeColor = System.Drawing.Color.Red;
            this.lblSaveOk.Location = new System.Drawing.Point(140, 718);
            this.lblSaveOk.Name = "lblSaveOk";
            this.lblSaveOk.Size = new System.Drawing.Size(174, 19);
            this.lblSaveOk.TabIndex = 13;
            this.lblSaveOk.Text = "Erfolgreich gespeichert.";
            this.lblSaveOk.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(23, 110);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(443, 24);
            this.checkBox1.TabIndex = 7;
            this.checkBox1.Text = "Version 1-QR-Code erzwingen (deaktiviert einige Features)";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // StandortEinstellungenPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSaveOk);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpOfflineLogo);
            this.Name = "StandortEinstellungenPanel";
            this.Size = new System.Drawing.Size(1156, 847);
            this.grpOfflineLogo.ResumeLayout(false);
            this.grpOfflineLogo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTerminalNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumberOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOffline)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpOfflineLogo;
        private System.Windows.Forms.TextBox txtOfflineFilename;
        private System.Windows.Forms.Button btnOfflineCHooseFile;
        private System.Windows.Forms.Button btnOfflineDeleteImage;
        private System.Windows.Forms.PictureBox picOffline;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnResetRegistration;
        private System.Windows.Forms.TextBox txtTerminal;
        private System.Windows.Forms.Label lblTerminal;
        private System.Windows.Forms.TextBox txtUnternehmen;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblSaveOk;
        private System.Windows.Forms.NumericUpDown numNumberOffset;
        private System.Windows.Forms.Label lblNummernKreis;
        private System.Windows.Forms.Button btnImportKeyFile;
        private System.Windows.Forms.Label lblKeyfileSize;
        private System.Windows.Forms.Label lblKeyfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHeadText;
        private System.Windows.Forms.NumericUpDown numTerminalNumber;
        private System.Windows.Forms.Label lblTerminalNumber;
        private System.Windows.Forms.TextBox txtOfflineHead;
        private System.Windows.Forms.TextBox txtOfflineFoot;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
