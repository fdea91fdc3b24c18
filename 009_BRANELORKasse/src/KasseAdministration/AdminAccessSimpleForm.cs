/*
 * Offers a plain login for the admin area: a user-number box, a pin box and a button that runs the
 * check. Both boxes accept only digits and control keys, and input moves on to the next box or the
 * button on Enter or at the fourth key. The button looks up the user, checks the pin and closes
 * the form. It leaves DialogResult OK with both User and Benutzer set on success, No after a
 * failed check, and Cancel when the form is closed any other way. Reset lets one instance be shown
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;
using Controls = Valnezo.Controls;
using Log = Valnezo.Log.Manager;

namespace KasseAdministration
{
	/// <summary>
	/// Diese Maske wird aufgerufen, um den Adminbereich freizuschalten
	/// </summary>
	public class AdminAccessSimpleForm : Form
	{
		private Controls.PinField activeTextBox;
		private string userId;

		/// <summary>
		/// Aktueller Benutzer
		/// </summary>
		public Benutzer Benutzer { get; private set; }

		/// <summary>
		/// Aktueller Benutzer
		/// </summary>
		public Benutzer User { get; private set; } = null;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label BenutzerLabel;
		private Label label1;
		private TextBox textBox1;
		private TextBox textBox2;
		private Button button1;
		private PictureBox OfficeLogo2;

		/// <summary>
		/// Passwortfenster für den Adminzugang
		/// </summary>
		public AdminAccessSimpleForm()
		{
			Log.Add(en: "UI", message: "Passwort-Maske [2] Adminbereich geladen");

			InitializeComponent();

			DialogResult = DialogResult.Cancel;

			textBox1.KeyPress += (sender, e) =>
			{
				// Marking other characters handled keeps them out of the box.
				if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
				{
					e.Handled = true;
				}
				else
				{
					// Length is read before the key's character is inserted, so at length 3 the
					// next accepted key moves focus to the pin box.
					if (textBox1.Text.Length == 3)
					{
						textBox2.Focus();
					}
				}
			};
			textBox1.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				{
					textBox2.Focus();
				}
			};

			textBox2.KeyPress += (sender, e) =>
			{
				if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
				{
					e.Handled = true;
				}
				else
				{
					// Same rule as the user box: at length 3 the next accepted key moves focus to
					// the button.
					if (textBox2.Text.Length == 3)
					{
						button1.Focus();
					}
				}
			};
			textBox2.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				{
					button1.Focus();
				}
			};

			// Enter in a box only moves focus; the check starts from the button's Click and reads
			// both boxes as they stand.
			button1.Click += (s, e) => TryLogin(textBox1.Text, textBox2.Text);
		}

		/// <summary>
		/// Clears both boxes, restores Cancel as the result and puts focus back on the user box.
		/// </summary>
		public void Reset()
		{
			textBox1.Text = "";
			textBox2.Text = "";
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			textBox1.Focus();

		}

		protected void TryLogin(string userId, string pin)
		{
			var user = Benutzer.NachNummer(userId);
			// No is set before the lookup, so a rejected number or pin is distinguishable from
			// simply closing the form.
			DialogResult = DialogResult.No;

			Log.Add(en: "Anmeldung", message: "Anmeldung User-ID " + userId);

			if (user != null)
			{
				Log.Add(en: "Anmeldung", message: "User " + user.Name + " erkannt");

				if (user.PrüfePin(pin))
				{
					Log.Add(en: "Anmeldung", message: "Anmeldung erfolgreich");
					user.LastLogin = DateTime.Now;
					user.Save();

					// Both properties receive the same user, so callers may read either one.
					User = user;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminAccessSimpleForm));
			this.BenutzerLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.OfficeLogo2 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.OfficeLogo2)).BeginInit();
			this.SuspendLayout();
			// 
			// BenutzerLabel
			// 
			resources.ApplyResources(this.BenutzerLabel, "BenutzerLabel");
			this.BenutzerLabel.Name = "BenutzerLabel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.Name = "textBox1";
			// 
			// textBox2
			// 
			resources.ApplyResources(this.textBox2, "textBox2");
			this.textBox2.Name = "textBox2";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// OfficeLogo2
			// 
			resources.ApplyResources(this.OfficeLogo2, "OfficeLogo2");
			this.OfficeLogo2.Image = global::BRANELOR.Kasse.Properties.Resources.quasi_mix;
			this.OfficeLogo2.Name = "OfficeLogo2";
			this.OfficeLogo2.TabStop = false;
			// 
			// AdminAccessSimpleForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.OfficeLogo2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BenutzerLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdminAccessSimpleForm";
			this.ShowIcon = false;
			((System.ComponentModel.ISupportInitialize)(this.OfficeLogo2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
