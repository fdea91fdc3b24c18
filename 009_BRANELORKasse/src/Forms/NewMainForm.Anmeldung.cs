/*
 * Drives the login screen of the main form's nested anmeldung part. Reset puts the user and PIN
 * fields back to their prompts with the user field selected, and in kiosk mode calls TryLogin
 * straight away. TryLogin looks the user up by number and checks the PIN. On success it stores the
 * login time, sets the global current user and activates the Start part. On either failure it
 * starts the wait timer, shows the error label and hides the login background, both fields and the
 * ten digit buttons.
 */
using System;
using System.Windows.Forms;
using Valnezo;
using Valnezo.Controls;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm:Form, ProgressHandlingFormInterface
    {
        private partial class anmeldung
        {
           protected void TryLogin(string userId, string pin)
            {
                // The wait deadline is set before the lookup, so every attempt, successful or not,
                // renews it to the configured number of seconds from now.
                loginWaitTime = DateTime.Now.AddSeconds(Valnezo.Configuration.Core.FailedLoginWaitTime);
                // A null result means no user has that number, which the last branch handles.
                Benutzer bn = Benutzer.NachNummer(userId);
                Valnezo.Log.Manager.Add("Anmeldung", $"Anmeldung User-ID {userId}",
                    Valnezo.Log.Type.Debug);
                if (bn != null)
                {
                    Valnezo.Log.Manager.Add("Anmeldung", $"User {bn.Name} erkannt",
                        Valnezo.Log.Type.Debug);
                    if (bn.PrüfePin(pin))
                    {
                        Valnezo.Log.Manager.Add("Anmeldung", $"Anmeldung erfolgreich",
                            Valnezo.Log.Type.Debug);
                        // The login time is saved to the user record before the user becomes the
                        // global current user.
                        bn.LastLogin = DateTime.Now;
                        bn.Save();
                        Global.CurrentUser = bn;

                        this.Parent.AnmeldungStatusLabel.Text = String.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_LoggedInUserLabel, bn.Name);
	
                        this.Parent.Start.Activate();
                    }
                    else
                    {
                        Valnezo.Log.Manager.Add("Anmeldung", $"Ungültige Pin",
                            Valnezo.Log.Type.Debug);
                        // This failure handling matches the unknown user ID branch below, so the
                        // error shown does not tell which of the two was wrong.
                        loginWaitTimeTimer.Start();
                        this.Parent.AnmeldungFehlerLabel.Visible = true;
                            // One chained assignment sets Visible to false on every listed
                            // control, so the error label is the only one of these controls left
                            // showing.
                            this.Parent.AnmeldungHintergrund.Visible = this.Parent.AnmeldungPinFeld.Visible = this.Parent.AnmeldungNutzerFeld.Visible =
                                this.Parent.AnmeldungButton0.Visible = this.Parent.AnmeldungButton1.Visible = this.Parent.AnmeldungButton2.Visible =
                                    this.Parent.AnmeldungButton3.Visible = this.Parent.AnmeldungButton4.Visible = this.Parent.AnmeldungButton5.Visible =
                                        this.Parent.AnmeldungButton6.Visible = this.Parent.AnmeldungButton7.Visible = this.Parent.AnmeldungButton8.Visible =
                                            this.Parent.AnmeldungButton9.Visible = false;

                    }
                }
                else
                {
                    Valnezo.Log.Manager.Add("Anmeldung", $"Ungültige User-ID",
                        Valnezo.Log.Type.Debug);
                    loginWaitTimeTimer.Start();
                    this.Parent.AnmeldungFehlerLabel.Visible = true;
                        // These are the same controls hidden for a wrong PIN.
                        this.Parent.AnmeldungHintergrund.Visible = this.Parent.AnmeldungPinFeld.Visible = this.Parent.AnmeldungNutzerFeld.Visible =
                            this.Parent.AnmeldungButton0.Visible = this.Parent.AnmeldungButton1.Visible = this.Parent.AnmeldungButton2.Visible =
                                this.Parent.AnmeldungButton3.Visible = this.Parent.AnmeldungButton4.Visible = this.Parent.AnmeldungButton5.Visible =
                                    this.Parent.AnmeldungButton6.Visible = this.Parent.AnmeldungButton7.Visible = this.Parent.AnmeldungButton8.Visible =
                                        this.Parent.AnmeldungButton9.Visible = false;
                }
            }

            public void Reset()
            {
                this.Parent.AnmeldungStatusLabel.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_NotLoggedInMessage;
  
                // The user field becomes the active text box and is highlighted, so entry starts
                // there after every reset.
                this.activeTextBox = this.Parent.AnmeldungNutzerFeld;
                this.Parent.AnmeldungNutzerFeld.ColorStyle = UIColorStyle.Selected;
                this.Parent.AnmeldungNutzerFeld.Reset();
                this.Parent.AnmeldungNutzerFeld.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_UserLabel;
                this.Parent.AnmeldungPinFeld.Reset();
                this.Parent.AnmeldungPinFeld.Text = _strings.BRANELOR_Kasse_Forms_NewMainForm_Anmeldung_PinLabel;
                    if (Valnezo.Configuration.Terminal.kioskMode)
                    {
                        Valnezo.Log.Manager.Add("Anmeldung", "Kiosk-Modus - automatische Anmeldung",
                            Valnezo.Log.Type.Debug);
                        // Kiosk mode skips manual entry by trying a fixed user ID and PIN. If no
                        // stored user matches them, the screen ends up in the normal failure
                        // state.
                        this.TryLogin("0000", "0000");
                    }
            }
        }
        
        internal partial class betonmengenwahl 
         {
           private NewMainForm Parent;
           private double value;
        }
    }
}
