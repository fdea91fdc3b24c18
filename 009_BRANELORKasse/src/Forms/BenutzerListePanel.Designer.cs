using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using MySql.Data.MySqlClient;

using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
	public partial class BenutzerListePanel
	{
		private DataGridView dataGridView1;
		private DataGridViewTextBoxColumn colId;
		private DataGridViewTextBoxColumn colTstamp;
		private DataGridViewTextBoxColumn colNumber;
		private DataGridViewTextBoxColumn colName;
		private DataGridViewTextBoxColumn colGroup;
		private DataGridViewTextBoxColumn colDisabled;
		private DataGridViewTextBoxColumn colLastLogin;
		private DataGridViewButtonColumn colEdit;
		private DataGridViewButtonColumn colDelete;
		private Button btnCreate1;
		private Button btnCreate2;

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
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.btnCreate1 = new System.Windows.Forms.Button();
			this.btnCreate2 = new System.Windows.Forms.Button();
			this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTstamp = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDisabled = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLastLogin = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colEdit = new System.Windows.Forms.DataGridViewButtonColumn();
			this.colDelete = new System.Windows.Forms.DataGridViewButtonColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
		this.colId,
		this.colTstamp,
		this.colNumber,
		this.colName,
		this.colGroup,
		this.colDisabled,
		this.colLastLogin,
		this.colEdit,
		this.colDelete});
			this.dataGridView1.Location = new System.Drawing.Point(15, 41);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.Size = new System.Drawing.Size(1124, 756);
			this.dataGridView1.TabIndex = 0;
			// 
			// btnCreate1
			// 
			this.btnCreate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreate1.Location = new System.Drawing.Point(939, 803);
			this.btnCreate1.Name = "btnCreate1";
			this.btnCreate1.Size = new System.Drawing.Size(200, 23);
			this.btnCreate1.TabIndex = 1;
			this.btnCreate1.Text = "Neuen Benutzer anlegen";
			this.btnCreate1.UseVisualStyleBackColor = true;
			// 
			// btnCreate2
			// 
			this.btnCreate2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreate2.Location = new System.Drawing.Point(939, 12);
			this.btnCreate2.Name = "btnCreate2";
			this.btnCreate2.Size = new System.Drawing.Size(200, 23);
			this.btnCreate2.TabIndex = 2;
			this.btnCreate2.Text = "Neuen Benutzer anlegen";
			this.btnCreate2.UseVisualStyleBackColor = true;
			// 
			// colId
			// 
			this.colId.HeaderText = "ID#";
			this.colId.Name = "colId";
			this.colId.ReadOnly = true;
			// 
			// colTstamp
			// 
			this.colTstamp.HeaderText = "Geändert";
			this.colTstamp.Name = "colTstamp";
			this.colTstamp.ReadOnly = true;
			// 
			// colNumber
			// 
			this.colNumber.HeaderText = "Nummer";
			this.colNumber.Name = "colNumber";
			this.colNumber.ReadOnly = true;
			// 
			// colName
			// 
			this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colName.HeaderText = "Name";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colGroup
			// 
			this.colGroup.HeaderText = "Gruppe";
			this.colGroup.Name = "colGroup";
			this.colGroup.ReadOnly = true;
			// 
			// colDisabled
			// 
			this.colDisabled.HeaderText = "Anmeldung gesperrt";
			this.colDisabled.Name = "colDisabled";
			this.colDisabled.ReadOnly = true;
			// 
			// colLastLogin
			// 
			this.colLastLogin.HeaderText = "Letzte Anmeldung";
			this.colLastLogin.Name = "colLastLogin";
			this.colLastLogin.ReadOnly = true;
			// 
			// colEdit
			// 
			this.colEdit.HeaderText = "";
			this.colEdit.Name = "colEdit";
			this.colEdit.ReadOnly = true;
			// 
			// colDelete
			// 
			this.colDelete.HeaderText = "";
			this.colDelete.Name = "colDelete";
			this.colDelete.ReadOnly = true;
			// 
			// BenutzerListePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCreate2);
			this.Controls.Add(this.btnCreate1);
			this.Controls.Add(this.dataGridView1);
			this.Name = "BenutzerListePanel";
			this.Size = new System.Drawing.Size(1156, 847);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
