namespace BRANELOR.Kasse.Changelog
{
    partial class CommonPanel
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
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.necxtStepButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowser.Location = new System.Drawing.Point(3, 3);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(909, 491);
            this.webBrowser.TabIndex = 0;
            // 
            // necxtStepButton
            // 
            this.necxtStepButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.necxtStepButton.Location = new System.Drawing.Point(796, 507);
            this.necxtStepButton.Name = "necxtStepButton";
            this.necxtStepButton.Size = new System.Drawing.Size(106, 23);
            this.necxtStepButton.TabIndex = 1;
            this.necxtStepButton.Text = "Schließen";
            this.necxtStepButton.UseVisualStyleBackColor = true;
            // 
            // CommonPanel
            // 
            this.Controls.Add(this.necxtStepButton);
            this.Controls.Add(this.webBrowser);
            this.Name = "CommonPanel";
            this.Size = new System.Drawing.Size(912, 540);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Button necxtStepButton;
    }
}
