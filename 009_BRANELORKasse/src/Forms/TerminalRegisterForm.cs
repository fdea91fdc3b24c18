using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MySqlConnector;
using Valnezo.Api;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shown at start while no terminal is assigned (Terminal.terminalId 0): the company logs in
    /// at the vendor API with its id and password, then this terminal is looked up by its number
    /// among the company's terminals in the remote database. OK when it was found and stored in
    /// the settings; Cancel ends the start.
    /// </summary>
    public class TerminalRegisterForm : Form
    {
        private readonly ComboBox company = new ComboBox { Width = 360 };
        private readonly TextBox password = new TextBox { Width = 360, UseSystemPasswordChar = true };
        private readonly NumericUpDown terminalNumber = new NumericUpDown { Width = 360, Minimum = 1, Maximum = 65535 };

        public TerminalRegisterForm()
        {
            Text = "Terminal registrieren";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(600, 300);
            Font = new Font("Microsoft Sans Serif", 14F);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(15) };
            fields.Controls.Add(new Label { Text = "Firma", AutoSize = true }, 0, 0);
            fields.Controls.Add(company, 1, 0);
            fields.Controls.Add(new Label { Text = "Passwort", AutoSize = true }, 0, 1);
            fields.Controls.Add(password, 1, 1);
            fields.Controls.Add(new Label { Text = "Terminal-Nr.", AutoSize = true }, 0, 2);
            fields.Controls.Add(terminalNumber, 1, 2);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button ok = new Button { Text = "Registrieren", Size = new Size(200, 55) };
            Button cancel = new Button { Text = "Abbrechen", Size = new Size(200, 55), DialogResult = DialogResult.Cancel };
            ok.Click += (sender, e) => Register();
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(fields);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            Shown += (sender, e) => LoadCompanies();
        }

        /// <summary>The companies the API knows ("id" = "name"); the id can also be typed in.</summary>
        private void LoadCompanies()
        {
            try
            {
                foreach (KeyValuePair<string, string> entry in Companies.List)
                {
                    if (entry.Key == "Error") continue;
                    company.Items.Add(new KeyValuePair<string, string>(entry.Key, entry.Value));
                }
                company.DisplayMember = "Value";
            }
            catch (Exception e)
            {
                Valnezo.Log.Manager.Add("TerminalRegisterForm", "Company list failed", e, Valnezo.Log.Type.Warning);
                ShowError(string.Format(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError3, e.InnerException?.Message ?? e.Message));
            }
        }

        private string CompanyId
        {
            get { return company.SelectedItem is KeyValuePair<string, string> selected ? selected.Key : company.Text.Trim(); }
        }

        private void Register()
        {
            Dictionary<string, string> response;
            try
            {
                response = Companies.Get(CompanyId, password.Text);
            }
            catch (Companies.WrongPasswordException)
            {
                ShowError(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_PasswordError);
                return;
            }
            catch (Exception e)
            {
                ShowError(string.Format(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError3, e.InnerException?.Message ?? e.Message));
                return;
            }
            if (response.ContainsKey("Error"))
            {
                ShowError(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError + "\r\n" + response["Error"]);
                return;
            }
            if (!int.TryParse(CompanyId, out int companyId))
            {
                ShowError(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_ApiError2);
                return;
            }

            int terminalId = 0;
            try
            {
                using (MySqlConnection connection = Valnezo.RemoteDatabase.Manager.NewConnection)
                {
                    using (MySqlCommand command = new MySqlCommand("SELECT id FROM terminal WHERE company_id = @company AND terminal_number = @number", connection))
                    {
                        command.Parameters.AddWithValue("@company", companyId);
                        command.Parameters.AddWithValue("@number", (int)terminalNumber.Value);
                        object id = command.ExecuteScalar();
                        if (id != null) terminalId = Convert.ToInt32(id);
                    }
                    Valnezo.RemoteDatabase.Manager.Release(connection);
                }
            }
            catch (Exception e)
            {
                Valnezo.Log.Manager.Add("TerminalRegisterForm", "Terminal lookup failed", e, Valnezo.Log.Type.Warning);
                ShowError(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_DbError);
                return;
            }
            if (terminalId == 0)
            {
                ShowError(_strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_DbError2);
                return;
            }

            Valnezo.Configuration.Terminal.companyId = companyId;
            Valnezo.Configuration.Terminal.companyPassword = password.Text;
            Valnezo.Configuration.Terminal.terminalId = terminalId;
            Valnezo.Log.Manager.Add("TerminalRegisterForm", "Terminal " + terminalId + " registered", Valnezo.Log.Type.Info);
            DialogResult = DialogResult.OK;
        }

        private void ShowError(string message)
        {
            MessageBox.Show(this, message, _strings.BRANELOR_Kasse_Forms_TerminalRegisterForm_ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
