/*
 * Runs the pickup slips screen of the main form and writes each slip to disk after it is printed
 * or skipped. Init stores the parent form, which every handler reads, and creates the
 * stuck-preview timer, so it must run before any button is clicked. Print and Skip both loop over
 * Bons and save the slip at the same index from the cart's pickup list to the export directory, or
 * to the desktop. They then resume local database sync and show the start screen. Print only gets
 * there when PrintCopy returns true.
 */
using Valnezo;
using Valnezo.Controls;
using Valnezo.LocalDatabase.Tables;
using Valnezo.Log;
using static Valnezo.Machine;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using Environment = System.Environment;
using Type = Valnezo.Log.Type;


namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface
    {
        internal partial class abholbelege
        {
            /// <summary>
            /// Set once by Init. Every handler reaches the form's controls, cart and other screens
            /// through it.
            /// </summary>
            private NewMainForm Parent;

            /// <summary>
            /// Only its Count is read here, and it bounds the export loops in Skip and Print. With
            /// no entries, neither of them exports anything.
            /// </summary>
            private List<Dokument> Bons;

            /// <summary>
            /// A one-shot watchdog that is created in Init. Its Tick handler stops it before doing
            /// anything else.
            /// </summary>
            private System.Windows.Forms.Timer browserSTuckTimer;

            internal void Init(NewMainForm parent)
            {
                Parent = parent;

                // The logo arrives from the print configuration as a Base64 string and is turned
                // into an image here.
                Parent.KassenbonLogo.Image = Global.FromBase64String(Configuration.Print.logo);

                // Layout is suspended for the whole drag-resize and resumed with a full pass when
                // it ends, so the controls are not laid out again at every size in between.
                Parent.ResizeBegin += (s, e) => Parent.SuspendLayout();
                Parent.ResizeEnd += (s, e) => Parent.ResumeLayout(true);

                Parent.KassenbonPrev.Click += PreviousBon;
                Parent.KassenbonNext.Click += NextBon;

                // The lambda throws away PrintCopy's bool, because a Click handler returns
                // nothing. Print uses that result to decide whether to go on.
                Parent.KassenbonPrintCopy.Click += (o, e) => { PrintCopy(o, e); };
                Parent.KassenbonPrint.Click += Print;

                Parent.KassenbonDruckerEinstellungen.Click += DruckeinstellungenZeigen;
                // The settings button is wired but starts hidden.
                Parent.KassenbonDruckerEinstellungen.Visible = false;

                Parent.KassenbonSkipPrint.Click += Skip;

                Parent.KassenbonEmail.Click += Email;

                browserSTuckTimer = new System.Windows.Forms.Timer();
                browserSTuckTimer.Interval = 5000;
                // Fires once, 5000 ms after the timer is started. Reset is called only if
                // browsersToLoad is still above zero at that moment.
                browserSTuckTimer.Tick += (o, e) =>
                {
                    browserSTuckTimer.Stop();
                    if (browsersToLoad > 0)
                    {
                        Reset();
                    }
                };
            }

            /// <summary>
            /// Skipping still exports every slip when export is enabled, then resumes sync and
            /// returns to the start screen.
            /// </summary>
            private void Skip(object sender, EventArgs e)
            {
                Valnezo.Log.Manager.Add("Abholbeleg", "Druck übersprungen", Valnezo.Log.Type.Info);

                // Exportiere wenn gewünscht
                for (int i = 0; i < Bons.Count; i++)
                {
                    // Both the licence feature and the ExportDocuments setting must be true. The
                    // test sits inside the loop, so it is made again for every slip.
                    if (Valnezo.Configuration.License.features_document_export && Valnezo.Configuration.Print.Abholbelege.ExportDocuments)
                    {
                        string outDir = Valnezo.Configuration.Print.Abholbelege.ExportDirectory;

                        // if inexistent or null, set a default
                        if (String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Abholbelege.ExportDirectory) ||
                            !System.IO.Directory.Exists(Valnezo.Configuration.Print.Abholbelege.ExportDirectory))
                        {
                            MessageBox.Show(
                                Parent,
                                _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound,
                                _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information
                            );

                            Valnezo.Log.Manager.Add("BRANELOR.Kasse.Forms.KassenBelegPanel::ctor",
                                "Das für den Dokument-Export vorgesehene Verzeichnis ist nicht aufrufbar. Das Dokument wird deshalb auf dem Desktop hinterlegt.",
                                Valnezo.Log.Type.Warn);

                            outDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        }

                        // The localized format string gets the record number and the zero-based
                        // slip index i, so the first slip is saved with index 0.
                        string path =
                            System.IO.Path.Combine(
                                outDir,
                                String.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportFilename, Parent.Cart.Record.NumberFormatted, i.ToString())
                            );

                        // The cart's pickup list is fetched again on each pass and indexed by the
                        // same i that counts Bons.
                        Parent.Cart.GetAbholLieferscheine()[i].StoreLocally(path);
                    }
                }

                // Sync is resumed only after every export has finished.
                Valnezo.LocalDatabase.Manager.PauseSync = false;
                Parent.Start.Activate();
            }

            /// <summary>
            /// Only a true result from PrintCopy leads on to export, resuming sync and the start
            /// screen. On false the screen stays and sync remains as it was.
            /// </summary>
            private void Print(object sender, EventArgs e)
            {
                // Druck und Plugins konfigurieren
                if (!PrintCopy(sender, e)) return;

                // Exportiere wenn gewünscht
                for (int i = 0; i < Bons.Count; i++)
                {
                    if (Valnezo.Configuration.License.features_document_export && Valnezo.Configuration.Print.Abholbelege.ExportDocuments)
                    {
                        string outDir = Valnezo.Configuration.Print.Abholbelege.ExportDirectory;

                        // if inexistent or null, set a default
                        if (String.IsNullOrWhiteSpace(Valnezo.Configuration.Print.Abholbelege.ExportDirectory) ||
                            !System.IO.Directory.Exists(Valnezo.Configuration.Print.Abholbelege.ExportDirectory))
                        {
                            MessageBox.Show(
                                Parent,
                                _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound,
                                _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information
                            );

                            Valnezo.Log.Manager.Add("BRANELOR.Kasse.Forms.KassenBelegPanel::ctor",
                                "Das für den Dokument-Export vorgesehene Verzeichnis ist nicht aufrufbar. Das Dokument wird deshalb auf dem Desktop hinterlegt.",
                                Valnezo.Log.Type.Warn);

                            outDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        }

                        string path =
                            System.IO.Path.Combine(
                                outDir,
                                String.Format(_strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportFilename, Parent.Cart.Record.NumberFormatted, i.ToString())
                            );

                        Parent.Cart.GetAbholLieferscheine()[i].StoreLocally(path);
                    }
                }

                // As in Skip, sync is resumed after the export loop and before the start screen is
                // shown.
                Valnezo.LocalDatabase.Manager.PauseSync = false;
				Parent.Start.Activate();
            }

            // Zeige Druckeinstellungen für diesen Bon
            private void DruckeinstellungenZeigen(object sender, EventArgs e)
            {
            }
        }
    }
}
