using System;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Editor for one customer of KundenForm: name, address, contact, service PIN (required when
    /// one is entered) and whether the customer may buy on account. A null customer is created on
    /// save, with the next customer number.
    /// </summary>
    public class KundenDetailForm : Form
    {
        private readonly Kunde kunde;
        private readonly TableLayoutPanel felder = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10), AutoScroll = true };
        private readonly TextBox txtFirma, txtVorname, txtNachname, txtStraße, txtPlz, txtOrt, txtLand, txtTelefon, txtEmail, txtServicePin;
        private readonly CheckBox chkRechnungskauf = new CheckBox { Name = "chkRechnungskauf", Text = "Kauf auf Rechnung", AutoSize = true };

        public KundenDetailForm(Kunde kunde)
        {
            this.kunde = kunde;
            Text = kunde == null ? _strings.KundenDetailForm_NewTitle : string.Format(_strings.KundenDetailForm_ExistingTitle, kunde);
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(700, 620);
            Font = new Font("Microsoft Sans Serif", 14F);

            txtFirma = Feld("txtFirma", "Firma", kunde?.CompanyName);
            txtVorname = Feld("txtVorname", "Vorname", kunde?.FirstName);
            txtNachname = Feld("txtNachname", "Nachname", kunde?.LastName);
            txtStraße = Feld("txtStraße", "Straße", kunde?.Adress.Line1);
            txtPlz = Feld("txtPlz", "PLZ", kunde?.ZipCode);
            txtOrt = Feld("txtOrt", "Ort", kunde?.City);
            txtLand = Feld("txtLand", "Land", kunde == null ? "DE" : kunde.Country);
            txtTelefon = Feld("txtTelefon", "Telefon", kunde?.Phone);
            txtEmail = Feld("txtEmail", "E-Mail", kunde?.EMail);
            txtServicePin = Feld("txtServicePin", "Service-PIN", kunde != null && kunde.ServicePinRequired ? kunde.ServicePin : "");
            chkRechnungskauf.Checked = kunde != null && kunde.MayBuyOnCredit;
            felder.Controls.Add(chkRechnungskauf, 1, felder.RowCount++);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button cancel = new Button { Text = _strings.GenericButton_Cancel, Size = new Size(200, 55), DialogResult = DialogResult.Cancel };
            Button save = new Button { Name = "btnSave", Text = "Speichern", Size = new Size(200, 55) };
            buttons.Controls.AddRange(new Control[] { cancel, save });
            Controls.Add(felder);
            Controls.Add(buttons);
            CancelButton = cancel;
            save.Click += Speichern;
        }

        private TextBox Feld(string name, string beschriftung, string wert)
        {
            felder.Controls.Add(new Label { Text = beschriftung, AutoSize = true, Anchor = AnchorStyles.Left }, 0, felder.RowCount);
            TextBox feld = new TextBox { Name = name, Text = wert ?? "", Width = 420 };
            felder.Controls.Add(feld, 1, felder.RowCount++);
            return feld;
        }

        private void Speichern(object sender, EventArgs e)
        {
            Kunde gespeichert = kunde ?? Kunde.Create("", txtVorname.Text, txtNachname.Text, txtFirma.Text, txtStraße.Text, "", txtLand.Text, txtPlz.Text, txtOrt.Text,
                txtTelefon.Text, txtEmail.Text, false, chkRechnungskauf.Checked, Guid.Empty, 0, 0, 0, "", false, false, "", "", "", false, false);
            if (gespeichert == null) return;
            gespeichert.CompanyName = txtFirma.Text;
            gespeichert.FirstName = txtVorname.Text;
            gespeichert.LastName = txtNachname.Text;
            gespeichert.Adress.Line1 = txtStraße.Text;
            gespeichert.ZipCode = txtPlz.Text;
            gespeichert.City = txtOrt.Text;
            gespeichert.Country = txtLand.Text;
            gespeichert.Phone = txtTelefon.Text;
            gespeichert.EMail = txtEmail.Text;
            gespeichert.MayBuyOnCredit = chkRechnungskauf.Checked;
            gespeichert.ServicePin = txtServicePin.Text;
            gespeichert.ServicePinRequired = txtServicePin.Text.Length > 0;
            gespeichert.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
