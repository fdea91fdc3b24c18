using System.Windows.Forms;
using System.Drawing;

using MySql.Data.MySqlClient;

using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
	public partial class BenutzerFormPanel
	{
		private System.Windows.Forms.Label lblId;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Label lblNummer;
		private System.Windows.Forms.TextBox txtNummer;
		private System.Windows.Forms.TextBox txtPIN1;
		private System.Windows.Forms.Label lblPIN;
		private System.Windows.Forms.TextBox txtPIN2;
		private System.Windows.Forms.Label lblPINbest;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.CheckBox chkDisabled;
		private System.Windows.Forms.TextBox txtTstamp;
		private System.Windows.Forms.Label lblTstamp;
		private System.Windows.Forms.TextBox txtLastLogin;
		private System.Windows.Forms.Label lblLastLogin;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ComboBox cmbGroup;
		private System.Windows.Forms.Label lblGruppe;

		private System.ComponentModel.IContainer components = null;


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblId = new System.Windows.Forms.Label();
			this.txtID = new System.Windows.Forms.TextBox();
			this.lblNummer = new System.Windows.Forms.Label();
			this.txtNummer = new System.Windows.Forms.TextBox();
			this.txtPIN1 = new System.Windows.Forms.TextBox();
			this.lblPIN = new System.Windows.Forms.Label();
			this.txtPIN2 = new System.Windows.Forms.TextBox();
			this.lblPINbest = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.chkDisabled = new System.Windows.Forms.CheckBox();
			this.txtTstamp = new System.Windows.Forms.TextBox();
			this.lblTstamp = new System.Windows.Forms.Label();
			this.txtLastLogin = new System.Windows.Forms.TextBox();
			this.lblLastLogin = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.cmbGroup = new System.Windows.Forms.ComboBox();
			this.lblGruppe = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblId
			// 
			this.lblId.AutoSize = true;
			this.lblId.Location = new System.Drawing.Point(234, 129);
			this.lblId.Name = "lblId";
			this.lblId.Size = new System.Drawing.Size(25, 13);
			this.lblId.TabIndex = 0;
			this.lblId.Text = "ID#";
			// 
			// txtID
			// 
			this.txtID.Location = new System.Drawing.Point(350, 126);
			this.txtID.Name = "txtID";
			this.txtID.ReadOnly = true;
			this.txtID.Size = new System.Drawing.Size(100, 20);
			this.txtID.TabIndex = 1;
			this.txtID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblNummer
			// 
			this.lblNummer.AutoSize = true;
			this.lblNummer.Location = new System.Drawing.Point(234, 156);
			this.lblNummer.Name = "lblNummer";
			this.lblNummer.Size = new System.Drawing.Size(46, 13);
			this.lblNummer.TabIndex = 2;
			this.lblNummer.Text = "Nummer";
			// 
			// txtNummer
			// 
			this.txtNummer.Location = new System.Drawing.Point(350, 153);
			this.txtNummer.Name = "txtNummer";
			this.txtNummer.Size = new System.Drawing.Size(100, 20);
			this.txtNummer.TabIndex = 3;
			this.txtNummer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtPIN1
			// 
			this.txtPIN1.Location = new System.Drawing.Point(350, 179);
			this.txtPIN1.Name = "txtPIN1";
			this.txtPIN1.Size = new System.Drawing.Size(100, 20);
			this.txtPIN1.TabIndex = 5;
			this.txtPIN1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtPIN1.UseSystemPasswordChar = true;
			// 
			// lblPIN
			// 
			this.lblPIN.AutoSize = true;
			this.lblPIN.Location = new System.Drawing.Point(234, 182);
			this.lblPIN.Name = "lblPIN";
			this.lblPIN.Size = new System.Drawing.Size(25, 13);
			this.lblPIN.TabIndex = 4;
			this.lblPIN.Text = "PIN";
			// 
			// txtPIN2
			// 
			this.txtPIN2.Enabled = false;
			this.txtPIN2.Location = new System.Drawing.Point(350, 205);
			this.txtPIN2.Name = "txtPIN2";
			this.txtPIN2.Size = new System.Drawing.Size(100, 20);
			this.txtPIN2.TabIndex = 7;
			this.txtPIN2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtPIN2.UseSystemPasswordChar = true;
			// 
			// lblPINbest
			// 
			this.lblPINbest.AutoSize = true;
			this.lblPINbest.Enabled = false;
			this.lblPINbest.Location = new System.Drawing.Point(255, 208);
			this.lblPINbest.Name = "lblPINbest";
			this.lblPINbest.Size = new System.Drawing.Size(56, 13);
			this.lblPINbest.TabIndex = 6;
			this.lblPINbest.Text = "bestätigen";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(350, 231);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(209, 20);
			this.txtName.TabIndex = 9;
			this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(234, 234);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(71, 13);
			this.lblName.TabIndex = 8;
			this.lblName.Text = "Anzeigename";
			// 
			// chkDisabled
			// 
			this.chkDisabled.AutoSize = true;
			this.chkDisabled.Location = new System.Drawing.Point(350, 257);
			this.chkDisabled.Name = "chkDisabled";
			this.chkDisabled.Size = new System.Drawing.Size(95, 17);
			this.chkDisabled.TabIndex = 10;
			this.chkDisabled.Text = "Konto gesperrt";
			this.chkDisabled.UseVisualStyleBackColor = true;
			// 
			// txtTstamp
			// 
			this.txtTstamp.Location = new System.Drawing.Point(350, 309);
			this.txtTstamp.Name = "txtTstamp";
			this.txtTstamp.ReadOnly = true;
			this.txtTstamp.Size = new System.Drawing.Size(209, 20);
			this.txtTstamp.TabIndex = 12;
			this.txtTstamp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblTstamp
			// 
			this.lblTstamp.AutoSize = true;
			this.lblTstamp.Location = new System.Drawing.Point(234, 312);
			this.lblTstamp.Name = "lblTstamp";
			this.lblTstamp.Size = new System.Drawing.Size(81, 13);
			this.lblTstamp.TabIndex = 11;
			this.lblTstamp.Text = "letzte Änderung";
			// 
			// txtLastLogin
			// 
			this.txtLastLogin.Location = new System.Drawing.Point(350, 335);
			this.txtLastLogin.Name = "txtLastLogin";
			this.txtLastLogin.ReadOnly = true;
			this.txtLastLogin.Size = new System.Drawing.Size(209, 20);
			this.txtLastLogin.TabIndex = 14;
			this.txtLastLogin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblLastLogin
			// 
			this.lblLastLogin.AutoSize = true;
			this.lblLastLogin.Location = new System.Drawing.Point(234, 338);
			this.lblLastLogin.Name = "lblLastLogin";
			this.lblLastLogin.Size = new System.Drawing.Size(61, 13);
			this.lblLastLogin.TabIndex = 13;
			this.lblLastLogin.Text = "letzer Login";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(350, 396);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "Verwerfen";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(484, 396);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 16;
			this.btnSave.Text = "Speichern";
			this.btnSave.UseVisualStyleBackColor = true;
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.FormattingEnabled = true;
			this.cmbGroup.Location = new System.Drawing.Point(350, 280);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(209, 21);
			this.cmbGroup.TabIndex = 17;
			// 
			// lblGruppe
			// 
			this.lblGruppe.AutoSize = true;
			this.lblGruppe.Location = new System.Drawing.Point(234, 283);
			this.lblGruppe.Name = "lblGruppe";
			this.lblGruppe.Size = new System.Drawing.Size(42, 13);
			this.lblGruppe.TabIndex = 18;
			this.lblGruppe.Text = "Gruppe";
			// 
			// BenutzerFormPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblGruppe);
			this.Controls.Add(this.cmbGroup);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.txtLastLogin);
			this.Controls.Add(this.lblLastLogin);
			this.Controls.Add(this.txtTstamp);
			this.Controls.Add(this.lblTstamp);
			this.Controls.Add(this.chkDisabled);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtPIN2);
			this.Controls.Add(this.lblPINbest);
			this.Controls.Add(this.txtPIN1);
			this.Controls.Add(this.lblPIN);
			this.Controls.Add(this.txtNummer);
			this.Controls.Add(this.lblNummer);
			this.Controls.Add(this.txtID);
			this.Controls.Add(this.lblId);
			this.Name = "BenutzerFormPanel";
			this.Size = new System.Drawing.Size(1156, 847);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
