/*
 * Runs the Ladungswarnung screen in NewMainForm's tab flow. Init is called once with the owning
 * form: it sets the logo and wires the Abbruch and Weiter buttons. Activate either hands straight
 * over to the Gebühren screen or makes LadungswarnungHinweis the form's only tab page. Parent must
 * be set by Init before Activate or Reset run, because both dereference it.
 */
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Log;
using System;
using System.Windows.Forms;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    partial class NewMainForm
    {
        internal class ladungswarnung
        {
            /// <summary>
            /// Owning form, assigned in Init and used by every other member; it stays null until
            /// Init has run.
            /// </summary>
            private NewMainForm Parent;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                Parent.LadungswarnungLogo.Image = Global.FromBase64String(Print.logo);

                // Abbruch returns to the product picker for the current mode: Produktsuche on a
                // kiosk terminal, Produktauswahl otherwise.
                Parent.LadungswarnungAbbruch.Click += (sender, args) =>
                {
                    Manager.Add("Ladungswarnung", "Abbruch geklickt", Log.Type.Library);
                    if (Terminal.kioskMode)
                        Parent.Produktsuche.Activate();
                    else
                        Parent.Produktauswahl.Activate();
                };
                Parent.LadungswarnungWeiter.Click += (o, e) =>
                {
                    Manager.Add("Ladungswarnung", "Weiter geklickt", Log.Type.Library);
                    // The checks run in a fixed order, so License.featuresFees wins over
                    // everything else. Kundenadresse is reached only for a guest (no
                    // CurrentCustomer) when Core.adressForGuests is set, and Kennzeichen only if
                    // neither of those applies.
                    if (License.featuresFees)
                    {
                        Parent.Gebühren.Activate();
                    }
                    else if (Parent.CurrentCustomer == null && Core.adressForGuests)
                    {
                        Parent.Kundenadresse.Activate();
                    }
                    else if (Core.kennzeichen)
                    {
                        Parent.Kennzeichen.Activate();
                    }
                    else
                    {
                        Parent.Bezahlung.Activate();
                    }
                };
            }

            internal void Activate()
            {
                Parent.SuspendLayout();
                Manager.Add("UI", "Ansicht Ladungswarnung geladen", Log.Type.Library);
                // On the skip path, layout is resumed before Gebühren.Activate runs, so the
                // SuspendLayout at the top of this method is balanced on both branches.
                if (!Parent.Cart.EnthältBeton || Core.skipLadungswarnung)
                {
                    Manager.Add("Ladungswarnung", "Ladungswarnung übersprungen", Log.Type.Library);
                    Parent.ResumeLayout();
                    Parent.Gebühren.Activate();
                }
                else
                {
                    Parent.lastActivity = DateTime.Now;
                    // Removing every page leaves the tab control showing only this screen once it
                    // is added below.
                    while (Parent.TabControl.TabPages.Count > 0)
                        Parent.TabControl.TabPages.RemoveAt(0);
                    Parent.SelectLangauge(Parent.LadungswarnungHinweis);
                    Reset();
                    Parent.ActiveKeyPressHandler = KeyPress;
                    Parent.TabControl.TabPages.Add(Parent.LadungswarnungHinweis);
                    // Pending messages are processed so the freshly added page has its final
                    // Height before the footer is placed against it.
                    Application.DoEvents();
                    Parent.LadungswarnungHinweis.Invalidate(true);
                    // Pins the footer to the bottom edge: a page 768 high with an 80-high footer
                    // puts it at y = 688.
                    Parent.LadungswarnungFooter.Location = new System.Drawing.Point(0, Parent.LadungswarnungHinweis.Height - Parent.LadungswarnungFooter.Height);
                    Parent.ResumeLayout();
                }
            }

            internal void Reset()
            {
                Manager.Add("Ladungswarnung", "Gewicht: " + Parent.Cart.GesamtBetonGewicht, Log.Type.Library);
                // The message gets two values: the raw GesamtBetonGewicht and the same value
                // divided by 1000.
                Parent.LadungswarnungLabel.Text = string.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Ladungswarnung_Message, Parent.Cart.GesamtBetonGewicht, Parent.Cart.GesamtBetonGewicht / 1000);
            }

            /// <summary>
            /// Installed as ActiveKeyPressHandler so that typed keys have no effect while this
            /// screen is shown.
            /// </summary>
            internal void KeyPress(object sender, KeyPressEventArgs args)
            {
            }
        }
    }
}
