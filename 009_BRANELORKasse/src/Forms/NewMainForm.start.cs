/*
 * Drives the start screen of the main form. `Init` shows the configured logo and connects the six
 * start buttons to their handlers. `Activate` clears the tab control, shows only the start tab and
 * installs `KeyPress` as the active keyboard handler, so the letter and digit keys mirror the
 * buttons. `Reset` decides which buttons are visible from the current user's group and kiosk mode.
 * Guest purchase and customer account both start a new cart before they switch the view.
 */
using BRANELOR.Kasse.Properties;
using MySqlConnector;
using Valnezo;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using Valnezo.RemoteDatabase;
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static BRANELOR.Kasse.Forms.NewMainForm.unterschrift;
using Manager = Valnezo.Log.Manager;
using LogType = Valnezo.Log.Type;

namespace BRANELOR.Kasse.Forms
{
	public partial class NewMainForm : Form
	{
		internal class start
		{
			/// <summary>
			/// Set by `Init`. Every other member uses it, so `Init` has to run first.
			/// </summary>
			NewMainForm Parent;

			internal void Init(NewMainForm parent)
			{
				this.Parent = parent;

				// The logo is stored in the configuration as a Base64 string and decoded here.
				Parent.StartLogo.Image = Valnezo.Global.FromBase64String(Valnezo.Configuration.Print.logo);

				// Each call of `Init` adds another subscription, so after a second call a click
				// would run its handler twice.
				Parent.StartKundenverwaltuingButton.Click += Kundenverwaltung;
				Parent.StartAdminButton.Click += StartAdminInterface;
				Parent.StartAbmeldungButton.Click += Abmeldung;
				Parent.StartAusschaltenButton.Click += Ausschalten;
				Parent.StartGastkaufButton.Click += Gastkauf;
				Parent.StartKundenkontoButton.Click += Kundenkonto;
			}

			private void Kundenkonto(object sender, EventArgs e)
			{
                Manager.Add("Start", "Kundenkonto gedrückt", LogType.DEBUG);
                // A fresh cart is created, then the customer selection view takes over. The
                // current customer is not cleared here.
                Parent.Cart = new cart(Parent);
				Parent.Kundenwahl.Activate();
			}

			private void Gastkauf(object sender, EventArgs e)
			{
				Manager.Add("Start", "Gastkauf gedrückt", LogType.DEBUG);
				Parent.lastActivity = DateTime.Now;
				// A guest purchase clears any previous customer before it starts a new cart.
				Parent.CurrentCustomer = null;
				Parent.Cart = new cart(Parent);
                // Kiosk terminals go to the product search, others to the product selection.
                if (Configuration.Terminal.kioskMode)
                {
                    Parent.Produktsuche.Activate();
                }
                else
                {
                    Parent.Produktauswahl.Activate();
                }
            }

			private void Kundenverwaltung(object sender, EventArgs e)
			{
                Manager.Add("Start", "Kundenverwaltung gedrückt", LogType.DEBUG);
                Parent.lastActivity = DateTime.Now;
                // The customer dialog is modal and is disposed as soon as it closes.
                using (KasseAdministration.KundenForm dialog = new KasseAdministration.KundenForm(Parent))
                {
                    dialog.ShowDialog(Parent);
                }

			}

			private void Ausschalten(object sender, EventArgs e)
			{
				Manager.Add("Start", "Ausschalten gedrückt", LogType.DEBUG);
				Parent.lastActivity = DateTime.Now;
				// On a VM the whole machine is shut down; otherwise only the form closes and the
				// application exits.
				if (Program.isVM)
				{
					Valnezo.Machine.Shutdown();
				} else
				{
					Parent.Close();
					Application.Exit();
				}
			}

			private void Abmeldung(object sender, EventArgs e)
			{
				Manager.Add("Start", "Abmeldung gedrückt", LogType.DEBUG);
				Parent.lastActivity = DateTime.Now;
				// Logging out restarts the whole application.
				Application.Restart();
			}
			private void StartAdminInterface(object sender, EventArgs e)
			{
				Manager.Add("Start", "Administration gedrückt", LogType.DEBUG);
				Parent.lastActivity = DateTime.Now;
				// When reached from `KeyPress`, `e` is the key event's arguments.
				this.Parent.OpenAdminForm(sender, e);
			}

			internal void Activate()
			{
                /*
                 * prepare
                 */
                Parent.SuspendLayout();
                Manager.Add("UI", "Ansicht Start geladen", LogType.DEBUG);

				/*
				 * <init>
				 */
				Parent.lastActivity = DateTime.Now;

				/*
				 * clean Frontend
				 */
				while (Parent.TabControl.TabPages.Count > 0)
					Parent.TabControl.TabPages.RemoveAt(0);
				// The start tab's language is applied while it is still detached from the tab
				// control.
				Parent.SelectLangauge(Parent.StartTab);

				/*
				 * <setup elements>
				 */
				Reset();

				/*
				 * mount panel
				 */
				Parent.ActiveKeyPressHandler = KeyPress;
				// This is the only tab page left after the loop above cleared them all.
				Parent.TabControl.TabPages.Add(Parent.StartTab);

				// Pending window messages are processed here, before the footer position below is
				// computed from `StartTab.Height`.
				Application.DoEvents();

				Parent.BetonmengenwahlTab.Invalidate(true);
				// The footer is pinned to the bottom of the start tab. Example: a tab 768 high and
				// a footer 100 high give y = 668.
				Parent.StartFooter.Location = new Point(0, Parent.StartTab.Height - Parent.StartFooter.Height);

                /*
                 * done
                 */
                Parent.ResumeLayout();
            }

			internal void KeyPress(object sender, KeyPressEventArgs args)
			{
				// A key already consumed by another handler is ignored.
				if (args.Handled) return;

				switch (args.KeyChar)
				{
					case 'A':
					case 'a':
						Manager.Add("Start", "Admin-Interface gestartet via [A]", LogType.DEBUG);
						StartAdminInterface(sender, args);
						break;
					case 'K':
					case 'k':
						// The same conditions hide the customer management button in `Reset`: a
						// user group with `KundenLesen` is needed, and kiosk mode is off.
						if (Global.CurrentUser.Benutzergruppe == null || !Global.CurrentUser.Benutzergruppe.KundenLesen || Configuration.Terminal.kioskMode)
						{
							SystemSounds.Beep.Play();
							break;
						}
                        Manager.Add("Start", "Kundenverwaltung gestartet via [K]", LogType.DEBUG);
						Kundenverwaltung(sender, args);
						break;
					case 'M':
					case 'm':
						Manager.Add("Start", "Abmeldung gestartet via [M]", LogType.DEBUG);
						Abmeldung(sender, args);
						break;
					case 'S':
					case 's':
						// Power off is blocked in kiosk mode, just as `Reset` hides its button
						// there.
						if (Configuration.Terminal.kioskMode)
						{
							SystemSounds.Beep.Play();
							break;
						}
						Manager.Add("Start", "Ausschalten gestartet via [S]", LogType.DEBUG);
						Ausschalten(sender, args);
						break;
					case '1':
                        Manager.Add("Start", "Kundenkonto gewähltvia [1]", LogType.DEBUG);
						Kundenkonto(sender, args);
						break;
					case '2':
						Manager.Add("Start", "Gastkauf gewählt via [2]", LogType.DEBUG);
						Gastkauf(sender, args);
						break;
					default:
						SystemSounds.Beep.Play();
						break;
				}

				// Every key is marked handled, including rejected and unknown ones that only beep.
				args.Handled = true;
			}

			internal void Reset()
			{
				// With no user group, admin, logout and customer management are hidden. The power
				// button is set below.
				if (Global.CurrentUser.Benutzergruppe == null)
				{
					Parent.StartAdminButton.Visible = Parent.StartAbmeldungButton.Visible = Parent.StartKundenverwaltuingButton.Visible = false;
				}
				else
				{
					Parent.StartAbmeldungButton.Visible = true;
					Parent.StartAdminButton.Visible = Global.CurrentUser.Benutzergruppe.FrontendAdministration;
					Parent.StartKundenverwaltuingButton.Visible = Global.CurrentUser.Benutzergruppe.KundenLesen;
				}

				// Kiosk mode overrides the group rights. Example: a group with
				// `FrontendAdministration` still gets no admin button in kiosk mode.
				if (Configuration.Terminal.kioskMode)
				{
					Parent.StartAdminButton.Visible = Parent.StartAbmeldungButton.Visible = Parent.StartKundenverwaltuingButton.Visible = Parent.StartAusschaltenButton.Visible = false;
				} else
				{
					Parent.StartAusschaltenButton.Visible = true;
				}
			}
		}
    }
}
