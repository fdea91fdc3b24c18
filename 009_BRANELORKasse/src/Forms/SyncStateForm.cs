using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// Shows the result of the last table sync (Global.SyncResult): one row per table with its
    /// state and message, and the time of the last fully successful sync.
    /// </summary>
    public class SyncStateForm : Form
    {
        public SyncStateForm()
        {
            Text = "Synchronisation";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 600);
            Font = new Font("Microsoft Sans Serif", 12F);

            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Tabelle", 250);
            list.Columns.Add("Status", 100);
            list.Columns.Add("Meldung", 420);

            FieldInfo[] fields = typeof(Valnezo.Global.SyncResult).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields.Where(f => f.FieldType == typeof(bool)))
            {
                // Each table's flag has a message field beside it named after the table.
                FieldInfo message = fields.Where(f => f.FieldType == typeof(string) && f.Name.StartsWith(field.Name) && f.Name.EndsWith("Message"))
                    .OrderBy(f => f.Name.Length).FirstOrDefault();
                bool ok = (bool)field.GetValue(null);
                ListViewItem item = new ListViewItem(new[] { field.Name, ok ? "OK" : "Fehler", message == null ? "" : (string)message.GetValue(null) });
                item.ForeColor = ok ? Color.DarkGreen : Color.DarkRed;
                list.Items.Add(item);
            }

            Label last = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = Valnezo.Global.SyncResult.LastSuccessful == DateTime.MinValue
                    ? "Noch keine vollständig erfolgreiche Synchronisation"
                    : "Letzte erfolgreiche Synchronisation: " + Valnezo.Global.SyncResult.LastSuccessful.ToString("g")
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            Button close = new Button { Text = "Schließen", Size = new Size(200, 55), DialogResult = DialogResult.OK };
            buttons.Controls.Add(close);

            Controls.Add(list);
            Controls.Add(last);
            Controls.Add(buttons);
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
