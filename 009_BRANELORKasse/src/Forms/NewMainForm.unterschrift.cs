/*
 * Runs the signature step. `Reset` shows a "searching" label and then, on a one-shot 250 ms timer,
 * opens the signature pad dialog with the cart total. It stores the signature if the dialog
 * returns OK, calls `Next` in both outcomes, and hides the label.
 */
using Valnezo;
using System;
using System.Windows.Forms;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form
    {
        internal partial class unterschrift
        {
            internal void Reset()
            {
                Parent.UnterschriftErrorLabel.Visible = true;
                Parent.UnterschriftErrorLabel.Text = "suche nach Unterschriftenpad ...";
                // The dialog opens only after `Reset` has returned and the label has been
                // invalidated.
                Timer t = new Timer();
                t.Interval = 250;
                Parent.Invalidate();
                t.Tick += (o, e) =>
                {
                    // The timer is stopped first, so the dialog opens only once.
                    t.Stop();
                    SignoPad.MainWindow pad = new SignoPad.MainWindow();
                    // `{0:C2}` formats the total as currency with two decimals in the current
                    // culture.
                    pad.DisplayText = string.Format("Ich bestätige hiermit den Kauf i.H.v. {0:C2}", Parent.Cart.Gesamtsumme);
                    if (pad.ShowDialog(Parent) == DialogResult.OK)
                    {
                        Log.Manager.Add("SignPad", "Unterschrift erfasst", Log.Type.DEBUG);
                        Parent.Cart.Unterschrift = pad.Signature;
                        Next(this, EventArgs.Empty);
                    } else
                    {
                        Log.Manager.Add("SignPad", "Abbruch via Hardware", Log.Type.DEBUG);
                        // When the pad is cancelled, `Cart.Unterschrift` is not set, but the flow
                        // still moves on.
                        Next(this, EventArgs.Empty);
                    }

                    Parent.UnterschriftErrorLabel.Visible = false;
                };
                t.Start();
            }
        }
    }
}
