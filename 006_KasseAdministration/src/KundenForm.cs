using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valnezo;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Customer administration opened from the Kasse's start screen: lists the customers (number,
    /// name, city); a user group that may write customers creates and edits them in
    /// KundenDetailForm and deletes them, once more asked when the customer has purchases or open bills.
    /// </summary>
    public class KundenForm : Form
    {
        private readonly ListView list;

        public KundenForm(Form parent)
        {
            Text = "Kundenverwaltung";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 600);
            Font = new Font("Microsoft Sans Serif", 14F);

            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            list.Columns.Add("Kundennummer", 200);
            list.Columns.Add("Name", 420);
            list.Columns.Add("Ort", 240);

            bool schreiben = Global.CurrentUser != null && Global.CurrentUser.Benutzergruppe.KundenSchreiben;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button close = new Button { Text = "Schließen", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            Button delete = new Button { Name = "btnDelete", Text = _strings.GenericButton_Delete, Size = new Size(200, 55), Enabled = schreiben };
            Button edit = new Button { Name = "btnEdit", Text = _strings.GenericButton_Edit, Size = new Size(200, 55), Enabled = schreiben };
            Button create = new Button { Name = "btnCreate", Text = "Neu", Size = new Size(200, 55), Enabled = schreiben };
            buttons.Controls.AddRange(new Control[] { close, delete, edit, create });
            Controls.Add(list);
            Controls.Add(buttons);
            CancelButton = close;

            create.Click += (o, e) => Bearbeiten(null);
            edit.Click += (o, e) => { if (Gewählt != null) Bearbeiten(Gewählt); };
            list.ItemActivate += (o, e) => { if (schreiben) Bearbeiten(Gewählt); };
            delete.Click += (o, e) => { if (Gewählt != null) Löschen(Gewählt); };
            Shown += (o, e) => LoadKunden();
        }

        private Kunde Gewählt => list.SelectedItems.Count > 0 ? (Kunde)list.SelectedItems[0].Tag : null;

        public void LoadKunden()
        {
            list.Items.Clear();
            try
            {
                foreach (KeyValuePair<Guid, Kunde> customer in Kunde.Alle(true))
                {
                    list.Items.Add(new ListViewItem(new[] { customer.Value.NumberFormatted, customer.Value.ToString(), customer.Value.City }) { Tag = customer.Value });
                }
            }
            catch
            {
                MessageBox.Show(this, _strings.KundenForm_LoadError, _strings.GenericDialogTitle_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Bearbeiten(Kunde kunde)
        {
            using (KundenDetailForm form = new KundenDetailForm(kunde))
            {
                if (form.ShowDialog(this) == DialogResult.OK) LoadKunden();
            }
        }

        private void Löschen(Kunde kunde)
        {
            if (Frage(string.Format(_strings.KundenForm_DeleteConfirm1, kunde))
                && (Warenkorb.ByCustomer(kunde.Id.Value).Count == 0 || Frage(_strings.KundenForm_DeleteConfirm2))
                && (!kunde.HatOffeneRechnungen || Frage(_strings.KundenForm_DeleteConfirm3)))
            {
                kunde.Delete();
                LoadKunden();
            }
        }

        private bool Frage(string text)
        {
            return MessageBox.Show(this, text, _strings.GenericDialogTitle_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
