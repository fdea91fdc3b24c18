/*
 * Edits this terminal's location settings: company, location and model names, a receipt logo, head
 * and foot text, a key file, a location number and a QR version flag. Reset loads all controls
 * from the application settings, and the constructor wires the buttons. Save writes the values
 * first to the terminal row in the remote MySQL database and only then to the local settings. The
 * key file is held in a field between import and save, so imported bytes reach neither store until
 * Save succeeds.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    public partial class StandortEinstellungenPanel : UserControl
    {
        /// <summary>
        /// Raw key file bytes, as loaded by Reset or replaced by an import; only Save writes them
        /// to the database and settings.
        /// </summary>
        byte[] keyFile;

        public StandortEinstellungenPanel()
        {
            InitializeComponent();
            // The controls are filled from the saved settings before any button handler is
            // attached.
            Reset();

            //
            // btnResetRegistration_Click
            //
            btnResetRegistration.Click += delegate
            {
                // Restores every setting to its default, including the terminal id and key file,
                // persists that, and restarts the application so it starts again with those
                // defaults.
                Valnezo.Properties.Settings.Default.Reset();
                Valnezo.Properties.Settings.Default.Save();
                Application.Restart();
            };

            //
            // btnSave_Click
            //
            btnSave.Click += delegate
            {
                // Retries the remote update until it succeeds or the user picks Cancel in the
                // error dialog; any exception inside the block counts as a failed attempt.
                bool cancelSave = false;
                bool ok = false;
                do
                {
                    try
                    {
                        using (var conn = Valnezo.RemoteDatabase.Manager.NewConnection)
                        {
                            // The row is chosen by the terminalId setting; if no row matches, the
                            // update changes nothing and still counts as success.
                            using (var cmd = new MySql.Data.MySqlClient.MySqlCommand("UPDATE terminal SET logo = @logo, header_text = @header_text, footer_text = @footer_text, number_offset = @number_offset, terminal_number = @nummer, keyfile = @keyfile WHERE id = @id", conn))
                            {
                                cmd.Parameters.AddWithValue("@id", Valnezo.Properties.Settings.Default.terminalId);
                                cmd.Parameters.AddWithValue("@header_text", txtOfflineHead.Text);
                                cmd.Parameters.AddWithValue("@footer_text", txtOfflineFoot.Text);
                                // The logo is sent as bytes by encoding the image to Base64 and
                                // decoding it again; with no image an empty array is stored.
                                cmd.Parameters.AddWithValue("@logo", picOffline.Image == null ? new byte[0] : Convert.FromBase64String(Valnezo.Global.ToBase64(picOffline.Image)));
                                cmd.Parameters.AddWithValue("@number_offset", numNumberOffset.Value);
                                cmd.Parameters.AddWithValue("@nummer", numTerminalNumber.Value);
                                cmd.Parameters.AddWithValue("@keyfile", keyFile);
                                cmd.Prepare();
                                cmd.ExecuteNonQuery();
                                ok = true;
                            }
                            Valnezo.RemoteDatabase.Manager.Release(conn);
                        }
                    }
                    catch
                    {
                        cancelSave = MessageBox.Show(this, "Beim Übertragen der Standorteinstellungen auf die Webplattform trat ein Fehler auf.\n\nErneut versuchen?", "Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel;
                    }
                }
                while (!ok && !cancelSave);

                // After Cancel nothing is stored locally, so local settings change only once the
                // remote row has been written.
                if (cancelSave)
                    return;

                // save local
                Valnezo.Properties.Settings.Default.logo = picOffline.Image != null ? Valnezo.Global.ToBase64(picOffline.Image) : "";
                Valnezo.Properties.Settings.Default.kopftext = txtOfflineHead.Text;
                Valnezo.Properties.Settings.Default.fusstext = txtOfflineFoot.Text;
                Valnezo.Properties.Settings.Default.orderNumberOffset = (uint)numNumberOffset.Value;
                Valnezo.Properties.Settings.Default.keyFile = keyFile;
                // numTerminalNumber is capped at 65535 in the designer, which fits the ushort
                // cast.
                Valnezo.Properties.Settings.Default.standortnummer = (ushort)numTerminalNumber.Value;
                Valnezo.Properties.Settings.Default.forceVersion1Code = checkBox1.Checked;
                Valnezo.Properties.Settings.Default.Save();

                // The success label stays visible until the next Reset hides it.
                lblSaveOk.Visible = true;
            };

            //
            // btnReset_Click
            //
            btnReset.Click += delegate {
                // Discards unsaved edits, including an imported key file, by reloading every
                // control from the local settings.
                Reset();
            };

            //
            // btnOfflineChooseFile_Click
            //
            btnOfflineCHooseFile.Click += delegate
            {
                using (OpenFileDialog diag = new OpenFileDialog())
                {
                    diag.CheckFileExists = true;
                    diag.Filter = "Bilder (PNG/JPG/GIF)|*.PNG;*.JPG;*.JPEG;*.GIF";

                    // Reopens the dialog at the previously chosen file, if there is one.
                    if (!String.IsNullOrWhiteSpace(txtOfflineFilename.Text))
                        diag.FileName = txtOfflineFilename.Text;

                    if (diag.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            // Preview and path are replaced only after the image loads; a failing
                            // file leaves the previous image and path in place.
                            Image img = Image.FromFile(diag.FileName);

                            picOffline.Image = img;
                            txtOfflineFilename.Text = diag.FileName;
                        }
                        catch
                        {
                            MessageBox.Show(this, "Die Bilddatei konnte nicht geladen werden und ist evtl. beschädigt.", "Fehler beim Ladend er Grafik", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            };

            //
            // btnImportKeyFile_Click
            //
            btnImportKeyFile.Click += delegate
            {
                using (OpenFileDialog diag = new OpenFileDialog())
                {
                    diag.CheckFileExists = true;
                    if (diag.ShowDialog(Program.MainForm) == DialogResult.OK)
                    {
                        try
                        {
                            // An import only replaces the in-memory bytes and the size label; Save
                            // must still be pressed to store them.
                            keyFile = File.ReadAllBytes(diag.FileName);
                            lblKeyfileSize.Text = keyFile.Length + " Bytes";

                            MessageBox.Show(Program.MainForm, "Der Import wurde erfolgreich ausgeführt.\r\n\r\nDie neue Schlüsseldatei wird nach dem Speichern verwendet.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(Program.MainForm, "Beim Import trat ein Fehler auf:\r\n\r\n" + ex.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            };

            //
            // btnOfflineDeleteImage_Click
            //
            btnOfflineDeleteImage.Click += delegate
            {
                // A missing image is later saved as an empty logo, both remotely and locally.
                picOffline.Image = null;
                txtOfflineFilename.Text = String.Empty;
            };
        }

        public void Reset()
        {
            // An exception at any step ends the reload silently, leaving that control and all
            // later ones with their earlier values.
            try
            {
                txtUnternehmen.Text = Valnezo.Properties.Settings.Default.companyName;
                txtTerminal.Text = Valnezo.Properties.Settings.Default.terminalName;
                // Shows "n/a" when the stored model id has no entry in the local model table.
                txtModel.Text = Valnezo.LocalDatabase.Tables.Model.ById(Valnezo.Properties.Settings.Default.modelId) == null ? "n/a" : Valnezo.LocalDatabase.Tables.Model.ById(Valnezo.Properties.Settings.Default.modelId).Name;
                picOffline.Image = Valnezo.Global.FromBase64String(Valnezo.Properties.Settings.Default.logo);
                txtOfflineFoot.Text = Valnezo.Properties.Settings.Default.fusstext;
                txtOfflineHead.Text = Valnezo.Properties.Settings.Default.kopftext;
                numNumberOffset.Value = Valnezo.Properties.Settings.Default.orderNumberOffset;
                keyFile = Valnezo.Properties.Settings.Default.keyFile;

                lblKeyfileSize.Text = keyFile.Length + " Bytes";
                numTerminalNumber.Value = Valnezo.Properties.Settings.Default.standortnummer;

                checkBox1.Checked = Valnezo.Properties.Settings.Default.forceVersion1Code;

                lblSaveOk.Visible = false;
            }
            catch
            {
            }
        }
    }
}
