using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace Valnezo.Forms
{
    /// <summary>
    /// Shows the carts with a new A4 delivery note (from KioskManager.CheckForOpenBills) and prints
    /// their delivery notes. Closing it frees the foreground and the bill check again.
    /// </summary>
    public class KioskForm : Form
    {
        private readonly List<Warenkorb> items;
        private readonly ListView list = new ListView();
        private readonly Button drucken = new Button();
        private readonly Button schliessen = new Button();

        public KioskForm(List<Warenkorb> items)
        {
            this.items = items;

            Text = "Offene Lieferscheine";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(800, 500);
            Font = new Font("Microsoft Sans Serif", 14F);
            TopMost = true;

            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.Columns.Add("Nummer", 200);
            list.Columns.Add("Datum", 220);
            list.Columns.Add("Kunde", 240);
            list.Columns.Add("Summe", 120, HorizontalAlignment.Right);
            foreach (Warenkorb cart in items)
            {
                list.Items.Add(new ListViewItem(new[] { cart.NumberFormatted, cart.CreateDate?.ToString("g"), cart.CustomerString, cart.Sum.ToString("C2") }) { Tag = cart });
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 70, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(5) };
            schliessen.Text = "Schließen";
            schliessen.Size = new Size(200, 55);
            schliessen.Click += (sender, e) => Close();
            drucken.Text = "Drucken";
            drucken.Size = new Size(200, 55);
            drucken.Click += (sender, e) => Drucken();
            buttons.Controls.Add(schliessen);
            buttons.Controls.Add(drucken);

            Controls.Add(list);
            Controls.Add(buttons);
            CancelButton = schliessen;
        }

        /// <summary>
        /// Prints the delivery notes of the selected carts, or of all carts when none is selected.
        /// </summary>
        private void Drucken()
        {
            foreach (ListViewItem item in list.Items)
            {
                if (list.SelectedItems.Count > 0 && !item.Selected)
                    continue;
                Dokument pdf = ((Warenkorb)item.Tag).LieferscheinA4Pdf;
                if (pdf == null || !Printer.PrintPDF(Configuration.Print.Lieferscheine.Printer, "", pdf.StoreLocally(), 1))
                {
                    MessageBox.Show(this, "Der Lieferschein " + item.Text + " konnte nicht gedruckt werden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Global.ForeGroundBlocked = false;
            Config.BillManagerLock = false;
        }
    }
}
