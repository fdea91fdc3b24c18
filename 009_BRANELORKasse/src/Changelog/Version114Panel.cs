/*
 * Configuration step for version 114 that checks the saved company ID and, when it is 0, tries to
 * restore the ID and its company password from the saved location number (standortnummer).
 * Initialize builds the result as labels, added at run time to the designer's flow panel. Mapped
 * location numbers are written to the settings and saved at once. For location numbers 16, 8 and
 * 10 the user picks one of two companies in a drop-down list, and the next-step button stays
 * disabled until the choice is confirmed. Clicking that button, or pressing Enter, raises
 * NextStepRequested with version 114.
 */
using Valnezo;
using Valnezo.Administration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Changelog
{
    public partial class Version114Panel : UserControl, IChangeLogPanel
    {
        /// <summary>
        /// Backs IsLast; true matches the designer caption "Schließen".
        /// </summary>
        private bool isLast = true;

        public int Version { get; set; } = 114;

        public Version114Panel()
        {
            InitializeComponent();

            // Lets Enter act like a click on the next-step button.
            KeyUp += (sender, args) =>
            {
                if(args.KeyCode == Keys.Return || args.KeyCode == Keys.Return)
                {
                    args.Handled = true;
                    necxtStepButton.PerformClick();
                }
            };

            necxtStepButton.Click += (sender, args) =>
            {
                // Passes this panel's Version so handlers know which step finished.
                NextStepRequested?.Invoke(Version);
            };
        }

        public event NextStepHandler NextStepRequested;
        public event RestartRequestedHandler RestartRequested;

        /// <summary>
        /// Caption is "Schließen" for the final panel and "Weiter" otherwise.
        /// </summary>
        public bool IsLast {
            get => isLast;
            set
            {
                isLast = value;
                necxtStepButton.Text = isLast ? "Schließen" : "Weiter";
            }
        }

        /// <summary>
        /// Run when the panel is shown. Each call adds new controls to flowLayoutPanel1 and, when
        /// the company ID is 0, may write and save settings again.
        /// </summary>
        public void Initialize()
        {
            necxtStepButton.Focus();

            // Designer controls use tab indexes 1 to 4, so the controls added here start at 4 and
            // the counter goes up by one per control. Control names use tabIndex - 3: the first
            // label gets TabIndex 4 and the name "label1", and the counter becomes 5.
            int tabIndex = 4;
            Label tmpLabel = new Label();
            tmpLabel.AutoSize = true;
            tmpLabel.Name = "label" + (tabIndex - 3).ToString();
            tmpLabel.TabIndex = tabIndex++;

            // A company ID of 0 is treated as missing; any other value only adds a green "ok"
            // label and leaves the settings as they are.
            if (Valnezo.Properties.Settings.Default.companyId == 0)
            {
                tmpLabel.Text = "fehlerhaft";
                tmpLabel.ForeColor = Color.Red;
                flowLayoutPanel1.Controls.Add(tmpLabel);
                // The flow break moves the next control to a new line, so the status label ends
                // the "Prüfung..." line that label2 starts.
                flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                // This label and the next one go on the same flow line: the restore prompt,
                // followed by its result.
                tmpLabel = new Label();
                tmpLabel.AutoSize = true;
                tmpLabel.Name = "label" + (tabIndex - 3).ToString();
                tmpLabel.TabIndex = tabIndex++;
                tmpLabel.Text = "Versuche Unternehmens-ID anhand der Standortnummer widerherzustellen:";
                flowLayoutPanel1.Controls.Add(tmpLabel);

                tmpLabel = new Label();
                tmpLabel.AutoSize = true;
                tmpLabel.Name = "label" + (tabIndex - 3).ToString();
                tmpLabel.TabIndex = tabIndex++;
                // Update for different companyIds + standortnummers
                switch(Valnezo.Properties.Settings.Default.standortnummer)
                {
                    // Each mapped case sets companyId and companyPassword together and calls Save,
                    // so both are stored before the green result label appears. Example: location
                    // number 7 stores company ID 6 and shows "ok [6 - ...]". Case order does not
                    // follow the numbers, so search by value when editing.
                    case 0:
                        Valnezo.Properties.Settings.Default.companyId = 1;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-1>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [1 - Musterfirma A]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 1:
                        Valnezo.Properties.Settings.Default.companyId = 4;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-4>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [4 - Musterfirma B]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 7:
                        Valnezo.Properties.Settings.Default.companyId = 6;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-6>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [6 - Musterfirma C]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 2:
                        Valnezo.Properties.Settings.Default.companyId = 7;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-7>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [7 - Musterfirma D]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 4:
                        Valnezo.Properties.Settings.Default.companyId = 9;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-9>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [9 - Musterfirma E]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 5:
                        Valnezo.Properties.Settings.Default.companyId = 10;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-10>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [10 - Musterfirma F]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 6:
                        Valnezo.Properties.Settings.Default.companyId = 11;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-11>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [11 - Musterfirma G]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    // Unlike the other mapped cases, this one sets no flow break after its label.
                    case 9:
                        Valnezo.Properties.Settings.Default.companyId = 13;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-13>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [13 - Musterfirma H]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        break;
                    case 11:
                        Valnezo.Properties.Settings.Default.companyId = 14;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-14>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [14 - Musterfirma I]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 12:
                        Valnezo.Properties.Settings.Default.companyId = 16;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-16>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [16 - Musterfirma J]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 201:
                        Valnezo.Properties.Settings.Default.companyId = 17;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-17>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [17 - Musterfirma K]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 200:
                        Valnezo.Properties.Settings.Default.companyId = 18;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-18>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [18 - Musterfirma L]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 15:
                        Valnezo.Properties.Settings.Default.companyId = 20;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-20>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [20 - Musterfirma M]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    case 13:
                        Valnezo.Properties.Settings.Default.companyId = 21;
                        Valnezo.Properties.Settings.Default.companyPassword = "<company-password-21>";
                        Valnezo.Properties.Settings.Default.Save();
                        tmpLabel.Text = "ok [21 - Musterfirma N]";
                        tmpLabel.ForeColor = Color.Green;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);
                        break;
                    // Location number 16 maps to two companies. The orange "nicht eindeutig" label
                    // is followed by a prompt, a drop-down list and a confirm button. Cases 8 and
                    // 10 repeat this pattern with their own pair of companies.
                    case 16:
                        tmpLabel.Text = "nicht eindeutig";
                        tmpLabel.ForeColor = Color.Orange;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        tmpLabel = new Label();
                        tmpLabel.AutoSize = true;
                        tmpLabel.Name = "label" + (tabIndex - 3).ToString();
                        tmpLabel.TabIndex = tabIndex++;
                        tmpLabel.Text = "Bitte Ihr entsprechendes Unternehmen wählen:";
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        // companySelector and submitButton are declared here but scoped to the
                        // whole switch, so cases 8 and 10 reuse these locals by assignment. Each
                        // lambda captures the variables, not the controls, and only one case runs
                        // per call, so each handler sees the controls of its own case.
                        ComboBox companySelector = new ComboBox();
                        // DropDownList allows only the listed items, so SelectedItem is always one
                        // of the KeyValuePair entries added below.
                        companySelector.DropDownStyle = ComboBoxStyle.DropDownList;
                        companySelector.FormattingEnabled = true;
                        companySelector.Name = "comboBox" + (tabIndex - 3).ToString();
                        companySelector.Size = new System.Drawing.Size(322, 21);
                        companySelector.TabIndex = tabIndex++;
                        // Each item carries the company ID as Key and a display name as Value.
                        companySelector.Items.Add(new KeyValuePair<uint, string>(22, "Musterfirma O"));
                        companySelector.Items.Add(new KeyValuePair<uint, string>(19, "Musterfirma P"));
                        // Preselects the first company so the confirm button works without an
                        // explicit choice.
                        companySelector.SelectedIndex = 0;
                        flowLayoutPanel1.Controls.Add(companySelector);

                        Button submitButton = new Button();
                        submitButton.AutoSize = true;
                        submitButton.Name = "button" + (tabIndex - 3).ToString();
                        submitButton.TabIndex = tabIndex++;
                        submitButton.Text = "Bestätigen";
                        submitButton.UseVisualStyleBackColor = true;
                        flowLayoutPanel1.Controls.Add(submitButton);

                        // Blocks moving on until the user confirms a company in the click handler
                        // below.
                        necxtStepButton.Enabled = false;
                        submitButton.Click += (sender, args) =>
                        {
                            // Guards the cast on the next line against having no selection.
                            if(companySelector.SelectedIndex >= 0)
                            {
                                KeyValuePair<uint, string> companyData = (KeyValuePair<uint, string>)companySelector.SelectedItem;
                                Valnezo.Properties.Settings.Default.companyId = companyData.Key;
                                // The password is chosen from the confirmed ID: the first listed
                                // ID gets its own password, and any other ID gets the second.
                                Valnezo.Properties.Settings.Default.companyPassword = companyData.Key == 22 ? "<company-password-22>" : "<company-password-19>";
                                Valnezo.Properties.Settings.Default.Save();
                                // Re-enables moving on, then locks the list and confirm button so
                                // the saved choice cannot be changed from this panel.
                                necxtStepButton.Enabled = true;
                                companySelector.Enabled = false;
                                submitButton.Enabled = false;
                            }
                        };
                        break;
                    case 8:
                        tmpLabel.Text = "nicht eindeutig";
                        tmpLabel.ForeColor = Color.Orange;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        tmpLabel = new Label();
                        tmpLabel.AutoSize = true;
                        tmpLabel.Name = "label" + (tabIndex - 3).ToString();
                        tmpLabel.TabIndex = tabIndex++;
                        tmpLabel.Text = "Bitte Ihr entsprechendes Unternehmen wählen:";
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        companySelector = new ComboBox();
                        companySelector.DropDownStyle = ComboBoxStyle.DropDownList;
                        companySelector.FormattingEnabled = true;
                        companySelector.Name = "comboBox" + (tabIndex - 3).ToString();
                        companySelector.Size = new System.Drawing.Size(322, 21);
                        companySelector.TabIndex = tabIndex++;
                        companySelector.Items.Add(new KeyValuePair<uint, string>(8, "Musterfirma Q"));
                        companySelector.Items.Add(new KeyValuePair<uint, string>(12, "Musterfirma R"));
                        companySelector.SelectedIndex = 0;
                        flowLayoutPanel1.Controls.Add(companySelector);

                        submitButton = new Button();
                        submitButton.AutoSize = true;
                        submitButton.Name = "button" + (tabIndex - 3).ToString();
                        submitButton.TabIndex = tabIndex++;
                        submitButton.Text = "Bestätigen";
                        submitButton.UseVisualStyleBackColor = true;
                        flowLayoutPanel1.Controls.Add(submitButton);

                        necxtStepButton.Enabled = false;
                        submitButton.Click += (sender, args) =>
                        {
                            if (companySelector.SelectedIndex >= 0)
                            {
                                KeyValuePair<uint, string> companyData = (KeyValuePair<uint, string>)companySelector.SelectedItem;
                                Valnezo.Properties.Settings.Default.companyId = companyData.Key;
                                Valnezo.Properties.Settings.Default.companyPassword = companyData.Key == 8 ? "<company-password-8>" : "<company-password-12>";
                                Valnezo.Properties.Settings.Default.Save();
                                necxtStepButton.Enabled = true;
                                companySelector.Enabled = false;
                                submitButton.Enabled = false;
                            }
                        };
                        break;
                    case 10:
                        tmpLabel.Text = "nicht eindeutig";
                        tmpLabel.ForeColor = Color.Orange;
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        tmpLabel = new Label();
                        tmpLabel.AutoSize = true;
                        tmpLabel.Name = "label" + (tabIndex - 3).ToString();
                        tmpLabel.TabIndex = tabIndex++;
                        tmpLabel.Text = "Bitte Ihr entsprechendes Unternehmen wählen:";
                        flowLayoutPanel1.Controls.Add(tmpLabel);
                        flowLayoutPanel1.SetFlowBreak(tmpLabel, true);

                        companySelector = new ComboBox();
                        companySelector.DropDownStyle = ComboBoxStyle.DropDownList;
                        companySelector.FormattingEnabled = true;
                        companySelector.Name = "comboBox" + (tabIndex - 3).ToString();
                        companySelector.Size = new System.Drawing.Size(322, 21);
                        companySelector.TabIndex = tabIndex++;
                        companySelector.Items.Add(new KeyValuePair<uint, string>(15, "Musterfirma S"));
                        companySelector.Items.Add(new KeyValuePair<uint, string>(5, "Valnezo GmbH"));
                        companySelector.SelectedIndex = 0;
                        flowLayoutPanel1.Controls.Add(companySelector);

                        submitButton = new Button();
                        submitButton.AutoSize = true;
                        submitButton.Name = "button" + (tabIndex - 3).ToString();
                        submitButton.TabIndex = tabIndex++;
                        submitButton.Text = "Bestätigen";
                        submitButton.UseVisualStyleBackColor = true;
                        flowLayoutPanel1.Controls.Add(submitButton);

                        necxtStepButton.Enabled = false;
                        submitButton.Click += (sender, args) =>
                        {
                            if (companySelector.SelectedIndex >= 0)
                            {
                                KeyValuePair<uint, string> companyData = (KeyValuePair<uint, string>)companySelector.SelectedItem;
                                Valnezo.Properties.Settings.Default.companyId = companyData.Key;
                                Valnezo.Properties.Settings.Default.companyPassword = companyData.Key == 5 ? "<company-password-5>" : "<company-password-15>";
                                Valnezo.Properties.Settings.Default.Save();
                                necxtStepButton.Enabled = true;
                                companySelector.Enabled = false;
                                submitButton.Enabled = false;
                            }
                        };
                        break;
                    // Location numbers 3 and 14, and any value with no case, add no result label
                    // and leave companyId at 0. The next-step button stays enabled.
                    case 3:
                        break;
                    case 14:
                        break;
                }
            }
            else
            {
                // The label created before the check reports that a company ID is already set.
                tmpLabel.Text = "ok";
                tmpLabel.ForeColor = Color.Green;
                flowLayoutPanel1.Controls.Add(tmpLabel);
            }
        }
    }
}
