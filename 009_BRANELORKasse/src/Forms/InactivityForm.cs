using System;
using System.Windows.Forms;
using Valnezo;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Ein Formular, das die Inaktivität überwacht.
    /// </summary>
    public partial class InactivityForm : Form
    {
        /// <summary>
        /// Der Zeitpunkt, nach dem die letzt Aktivität zurückgesetzt wird.
        /// </summary>
        internal DateTime lastActivityReturnTarget;
        /// <summary>
        /// Der Timer, der die Zeit wiegt.
        /// </summary>
        internal Timer lastActivityReturnTimer;
        /// <summary>
        /// Das originale Text Label zwischenspeichern.
        /// </summary>
        private string text;

        /// <summary>
        /// Initialisiert die <see cref="InactivityForm"/> Instanz.
        /// </summary>
        public InactivityForm()
        {
            // Logging
            Log.Manager.Add("UI", "Inaktivitäts-Timer gestartet", Log.Type.Verbose);

            // Initialize controls first
            InitializeComponent();

            // set last activity return target for the message form
            lastActivityReturnTarget = DateTime.Now.AddSeconds(Valnezo.Configuration.Core.InactivityWarningTime);

            // Set timer and text
            lastActivityReturnTimer = new Timer { Interval = 100 };
            lastActivityReturnTimer.Tick += SetSeconds;
            // The remaining time is recomputed from the clock on every tick, so a late or skipped
            // tick never drifts the countdown. 100 ms keeps the label within a tenth of a second.
            text = label1.Text;
            // Fill the label once before the timer starts, so it never shows the raw template
            // during the first 100 ms.
            SetSeconds(null, null);

            // Wait for events
            btnCancel.Click += Cancel;
            btnContinue.Click += Continue;

            // Start the timer
            lastActivityReturnTimer.Start();
        }

        /// <summary>
        /// Fortsetzen gedrückt.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt.</param>
        /// <param name="e">Argumente der Routine.</param>
        private void Continue(object sender, EventArgs e)
        {
            // Logging
            Log.Manager.Add("Inaktivitäts-Timer", "Fortsetzen gedrückt", Log.Type.Verbose);

            // return retry and close
            lastActivityReturnTimer.Stop();
            DialogResult = DialogResult.Retry;
            Close();
        }

        /// <summary>
        /// Abbrechen gedrückt.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt.</param>
        /// <param name="e">Argumente der Routine.</param>
        private void Cancel(object sender, EventArgs e)
        {
            // Logging
            Log.Manager.Add("Inaktivitäts-Timer", "Abbrechen gedrückt", Log.Type.Verbose);

            // return cancel and close
            lastActivityReturnTimer.Stop();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Aktualisiert die verbleibenden Sekunden und schließt bei Ablauf.
        /// </summary>
        /// <param name="sender">Verursachendes Objekt.</param>
        /// <param name="e">Argumente der Routine.</param>
        private void SetSeconds(object sender, EventArgs e)
        {
            double ret = (lastActivityReturnTarget - DateTime.Now).TotalSeconds; // Differenz

            // N0 rounds rather than truncates. With 0.4 s left the label reads "0" while the form
            // is still open.
            label1.Text = string.Format(text, ret.ToString("N0")); // den formattierten Text holen

            // A late tick can make ret negative, so the test is <= rather than ==.
            if (ret <= 0) // 0 erreicht
            {
                // Logging
                Log.Manager.Add("Inaktivitäts-Timer", "Timer abgelaufen", Log.Type.Verbose);

                // Return CANCEL and close
                lastActivityReturnTimer?.Stop();
                // A timeout returns the same Cancel as the button does. Only the log entry tells
                // them apart.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Räumt nicht verwendete Ressourcen auf.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
