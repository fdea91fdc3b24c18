using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// Customer administration opened from the start screen. Here it lists the customers (number,
    /// name, city); editing them is the sale issue's part of this form.
    /// </summary>
    public class KundenForm : Form
    {
        public KundenForm(Form parent)
        {
            Text = "Kundenverwaltung";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 600);
            Font = new Font("Microsoft Sans Serif", 14F);

            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Kundennummer", 200);
            list.Columns.Add("Name", 420);
            list.Columns.Add("Ort", 240);
            foreach (KeyValuePair<System.Guid, Kunde> customer in Kunde.Alle())
            {
                list.Items.Add(new ListViewItem(new[] { customer.Value.NumberFormatted, customer.Value.ToString(), customer.Value.City }) { Tag = customer.Value });
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button close = new Button { Text = "Schließen", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            buttons.Controls.Add(close);
            Controls.Add(list);
            Controls.Add(buttons);
            CancelButton = close;
        }
    }
}
