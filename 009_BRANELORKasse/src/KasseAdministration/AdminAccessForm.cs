/*
 * Shows a fixed-size dialog with a ten-digit keypad and two four-digit entry fields that unlocks
 * the admin area for a user number and pin. Digits reach whichever field is active, from the
 * on-screen buttons or the keyboard. Completing the user field stores the number and moves input
 * to the pin field, and completing the pin field runs the login check. The dialog closes after
 * that single attempt, and the caller reads the outcome from DialogResult, which is OK only on
 * success, and from Benutzer, which then holds the logged-in user.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using Valnezo;
using Valnezo.Controls;
using Valnezo.LocalDatabase.Tables;
using static BRANELOR.Kasse._strings;
using Controls = Valnezo.Controls;
using Log = Valnezo.Log.Manager;

namespace KasseAdministration
{
    /// <summary>
    /// Diese Maske wird aufgerufen, um den Adminbereich freizuschalten
    /// </summary>
    public class AdminAccessForm : Form
    {
        /// <summary>
        /// Receives digits from both the buttons and the keyboard; it starts as the user field and
        /// switches to the pin field once the user number is complete.
        /// </summary>
        private Controls.PinField activeTextBox;
        /// <summary>
        /// User number captured when the user field completes, kept until the pin field completes
        /// and TryLogin needs it.
        /// </summary>
        private string userId;

        /// <summary>
        /// Aktueller Benutzer
        /// </summary>
        public Benutzer Benutzer { get; private set; }

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel AnmeldungHintergrund;
        private CustomButton AnmeldungButton0;
        private CustomButton AnmeldungButton1;
        private CustomButton AnmeldungButton2;
        private CustomButton AnmeldungButton3;
        private CustomButton AnmeldungButton4;
        private CustomButton AnmeldungButton5;
        private CustomButton AnmeldungButton6;
        private CustomButton AnmeldungButton7;
        private CustomButton AnmeldungButton8;
        private CustomButton AnmeldungButton9;
        private Controls.PinField AnmeldungNutzerFeld;
        private Controls.PinField AnmeldungPinFeld;

        /// <summary>
        /// Passwortfenster für den Adminzugang
        /// </summary>
        public AdminAccessForm()
        {
            Log.Add(en: "UI", message: "Passwort-Maske Adminbereich geladen");

            InitializeComponent();

            // Cancel stays the result unless TryLogin succeeds, so closing the dialog any other
            // way reads as a failed login.
            DialogResult = DialogResult.Cancel;

            // All ten digit buttons share one handler that takes the digit from the button's
            // caption.
            AnmeldungButton0.Click += ButtonPress;
            AnmeldungButton1.Click += ButtonPress;
            AnmeldungButton2.Click += ButtonPress;
            AnmeldungButton3.Click += ButtonPress;
            AnmeldungButton4.Click += ButtonPress;
            AnmeldungButton5.Click += ButtonPress;
            AnmeldungButton6.Click += ButtonPress;
            AnmeldungButton7.Click += ButtonPress;
            AnmeldungButton8.Click += ButtonPress;
            AnmeldungButton9.Click += ButtonPress;

            // The form previews every key press, so digits arrive whichever control inside the
            // panel has focus.
            KeyPreview = true;
            // base.KeyPress names the inherited event, because the class's own KeyPress method
            // hides that name.
            base.KeyPress += KeyPress;

            // The form's direct children are wired as well, which in this layout is just
            // AnmeldungHintergrund.
            foreach (Control ctrl in Controls)
            {
                ctrl.KeyPress += KeyPress;
            }

            AnmeldungNutzerFeld.OnPinFieldCompleted += (sender, args) =>
                {
                    // Hands input over to the pin field and swaps the highlight, so later digits
                    // no longer touch the user field.
                    activeTextBox = AnmeldungPinFeld;
                    AnmeldungNutzerFeld.ColorStyle = UIColorStyle.InActive;
                    AnmeldungPinFeld.ColorStyle = UIColorStyle.Active;
                    userId = args.Value;
                };

            // Completing the pin field attempts the login straight away, using the user number
            // stored earlier.
            AnmeldungPinFeld.OnPinFieldCompleted += (sender, args) => TryLogin(userId, args.Value);

            AnmeldungNutzerFeld.ForeColor = AnmeldungPinFeld.ForeColor = Config.Dark;
            // Input starts in the user field, and both fields are cleared and given their
            // captions.
            activeTextBox = AnmeldungNutzerFeld;
            AnmeldungNutzerFeld.ColorStyle = UIColorStyle.Active;
            AnmeldungNutzerFeld.Reset();
            AnmeldungNutzerFeld.Text = BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_UserLabel;
            AnmeldungPinFeld.Reset();
            AnmeldungPinFeld.Text = BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_PinLabel;
        }

        /// <summary>
        /// The sender is cast to CustomButton, so this handler may only be attached to such
        /// buttons. The first character of the caption is the digit passed on, e.g. caption "7"
        /// adds '7'.
        /// </summary>
        internal void ButtonPress(object sender, EventArgs args)
        {
            var button = (Controls.CustomButton)sender;

            activeTextBox.AddNumber(button.Text[0]);
        }

        /// <summary>
        /// Digits go to the active field and any other key beeps; either way the key is marked
        /// handled so no control processes it further.
        /// </summary>
        internal void KeyPress(object sender, KeyPressEventArgs args)
        {
            // The form and its children all route to this handler, so a key an earlier delivery
            // already consumed is skipped.
            if (args.Handled) return;

            switch (args.KeyChar)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    activeTextBox.AddNumber(args.KeyChar);
                    break;

                default:
                    SystemSounds.Beep.Play();

                    break;
            }

            args.Handled = true;
        }

        /// <summary>
        /// Looks up the user by number, then checks the pin. Only when both succeed is the last
        /// login time saved, Benutzer set and the result switched to OK. Every branch is logged,
        /// and the form closes after one attempt, so a wrong number or pin leaves the result at
        /// Cancel and Benutzer unset.
        /// </summary>
        protected void TryLogin(string userId, string pin)
        {
            var user = Benutzer.NachNummer(userId);

            Log.Add(en: "Anmeldung", message: "Anmeldung User-ID " + userId);

            if (user != null)
            {
                Log.Add(en: "Anmeldung", message: "User " + user.Name + " erkannt");

                if (user.PrüfePin(pin))
                {
                    Log.Add(en: "Anmeldung", message: "Anmeldung erfolgreich");
                    // The new timestamp is persisted before the caller receives the user.
                    user.LastLogin = DateTime.Now;
                    user.Save();

                    Benutzer = user;

                    DialogResult = DialogResult.OK;
                }
                else
                {
                    Log.Add(en: "Anmeldung", message: "Ungültige Pin");
                }
            }
            else
            {
                Log.Add(en: "Anmeldung", message: "Ungültige User-ID");
            }

            Close();
        }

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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminAccessForm));
            this.AnmeldungHintergrund = new System.Windows.Forms.Panel();
            this.AnmeldungButton0 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton1 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton2 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton3 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton4 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton5 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton6 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton7 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton8 = new Valnezo.Controls.CustomButton();
            this.AnmeldungButton9 = new Valnezo.Controls.CustomButton();
            this.AnmeldungNutzerFeld = new Valnezo.Controls.PinField();
            this.AnmeldungPinFeld = new Valnezo.Controls.PinField();
            this.AnmeldungHintergrund.SuspendLayout();
            this.SuspendLayout();
            // 
            // AnmeldungHintergrund
            // 
            resources.ApplyResources(this.AnmeldungHintergrund, "AnmeldungHintergrund");
            this.AnmeldungHintergrund.BackgroundImage = global::BRANELOR.Kasse.Properties.Resources.AnmeldungHintergrund;
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton0);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton1);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton2);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton3);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton4);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton5);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton6);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton7);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton8);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungButton9);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungNutzerFeld);
            this.AnmeldungHintergrund.Controls.Add(this.AnmeldungPinFeld);
            this.AnmeldungHintergrund.Name = "AnmeldungHintergrund";
            // 
            // AnmeldungButton0
            // 
            resources.ApplyResources(this.AnmeldungButton0, "AnmeldungButton0");
            this.AnmeldungButton0.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton0.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton0.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton0.Name = "AnmeldungButton0";
            this.AnmeldungButton0.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton1
            // 
            resources.ApplyResources(this.AnmeldungButton1, "AnmeldungButton1");
            this.AnmeldungButton1.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton1.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton1.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton1.Name = "AnmeldungButton1";
            this.AnmeldungButton1.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton2
            // 
            resources.ApplyResources(this.AnmeldungButton2, "AnmeldungButton2");
            this.AnmeldungButton2.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton2.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton2.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton2.Name = "AnmeldungButton2";
            this.AnmeldungButton2.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton3
            // 
            resources.ApplyResources(this.AnmeldungButton3, "AnmeldungButton3");
            this.AnmeldungButton3.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton3.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton3.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton3.Name = "AnmeldungButton3";
            this.AnmeldungButton3.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton4
            // 
            resources.ApplyResources(this.AnmeldungButton4, "AnmeldungButton4");
            this.AnmeldungButton4.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton4.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton4.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton4.Name = "AnmeldungButton4";
            this.AnmeldungButton4.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton5
            // 
            resources.ApplyResources(this.AnmeldungButton5, "AnmeldungButton5");
            this.AnmeldungButton5.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton5.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton5.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton5.Name = "AnmeldungButton5";
            this.AnmeldungButton5.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton6
            // 
            resources.ApplyResources(this.AnmeldungButton6, "AnmeldungButton6");
            this.AnmeldungButton6.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton6.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton6.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton6.Name = "AnmeldungButton6";
            this.AnmeldungButton6.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton7
            // 
            resources.ApplyResources(this.AnmeldungButton7, "AnmeldungButton7");
            this.AnmeldungButton7.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton7.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton7.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton7.Name = "AnmeldungButton7";
            this.AnmeldungButton7.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton8
            // 
            resources.ApplyResources(this.AnmeldungButton8, "AnmeldungButton8");
            this.AnmeldungButton8.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton8.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton8.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton8.Name = "AnmeldungButton8";
            this.AnmeldungButton8.UseVisualStyleBackColor = false;
            // 
            // AnmeldungButton9
            // 
            resources.ApplyResources(this.AnmeldungButton9, "AnmeldungButton9");
            this.AnmeldungButton9.BackColor = System.Drawing.Color.White;
            this.AnmeldungButton9.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungButton9.ForeColor = System.Drawing.Color.White;
            this.AnmeldungButton9.Name = "AnmeldungButton9";
            this.AnmeldungButton9.UseVisualStyleBackColor = false;
            // 
            // AnmeldungNutzerFeld
            // 
            resources.ApplyResources(this.AnmeldungNutzerFeld, "AnmeldungNutzerFeld");
            this.AnmeldungNutzerFeld.BackColor = System.Drawing.Color.White;
            this.AnmeldungNutzerFeld.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungNutzerFeld.FieldLength = ((ushort)(4));
            this.AnmeldungNutzerFeld.Mode = Valnezo.Controls.PinFieldMode.Text;
            this.AnmeldungNutzerFeld.Name = "AnmeldungNutzerFeld";
            // 
            // AnmeldungPinFeld
            // 
            resources.ApplyResources(this.AnmeldungPinFeld, "AnmeldungPinFeld");
            this.AnmeldungPinFeld.BackColor = System.Drawing.Color.White;
            this.AnmeldungPinFeld.ColorStyle = Valnezo.Controls.UIColorStyle.Bg2;
            this.AnmeldungPinFeld.FieldLength = ((ushort)(4));
            this.AnmeldungPinFeld.Name = "AnmeldungPinFeld";
            // 
            // AdminAccessForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AnmeldungHintergrund);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdminAccessForm";
            this.ShowIcon = false;
            this.AnmeldungHintergrund.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
