using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    public partial class InactivityForm
    {
        private Label label1;
        private Valnezo.Controls.CustomButton btnContinue;
        private Valnezo.Controls.CustomButton btnCancel;
        private IContainer components = null;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InactivityForm));
            this.label1 = new Label();
            this.btnContinue = new Valnezo.Controls.CustomButton();
            this.btnCancel = new Valnezo.Controls.CustomButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.ColorStyle = Valnezo.Controls.UIColorStyle.Success;
            this.btnContinue.ForeColor = Color.White;
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ColorStyle = Valnezo.Controls.UIColorStyle.Danger;
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // InactivityForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "InactivityForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
