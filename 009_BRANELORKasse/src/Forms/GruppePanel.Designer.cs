namespace BRANELOR.Kasse.Forms
{
    partial class GruppePanel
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
            this.benutzerListePanel1 = new BRANELOR.Kasse.Forms.GruppenListePanel();
            this.benutzerFormPanel1 = new BRANELOR.Kasse.Forms.GruppenFormPanel();
            this.SuspendLayout();
            // 
            // benutzerListePanel1
            // 
            this.benutzerListePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.benutzerListePanel1.Location = new System.Drawing.Point(0, 0);
            this.benutzerListePanel1.Name = "benutzerListePanel1";
            this.benutzerListePanel1.Size = new System.Drawing.Size(1156, 847);
            this.benutzerListePanel1.TabIndex = 0;
            // 
            // benutzerFormPanel1
            // 
            this.benutzerFormPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.benutzerFormPanel1.Location = new System.Drawing.Point(0, 0);
            this.benutzerFormPanel1.Name = "benutzerFormPanel1";
            this.benutzerFormPanel1.Size = new System.Drawing.Size(1156, 847);
            this.benutzerFormPanel1.TabIndex = 0;
            // 
            // BenutzerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.benutzerListePanel1);
            this.Controls.Add(this.benutzerFormPanel1);
            this.Name = "BenutzerPanel";
            this.Size = new System.Drawing.Size(1156, 847);
            this.ResumeLayout(false);

        }

        #endregion

        private GruppenListePanel benutzerListePanel1;
        private GruppenFormPanel benutzerFormPanel1;
    }
}
