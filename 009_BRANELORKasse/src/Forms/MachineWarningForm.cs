/*
 * Polls the remote `machine_messages` table every 5 seconds and keeps a two-column grid of the
 * machine warnings that are not yet handled. Each tick reads only rows newer than
 * `Configuration.Core.LastErrorMessageId` through `NewMessages`, copies each one to
 * `MaschinenProtokoll`, then merges them into the grid by message text. If any row's id is not in
 * `dismissedIds`, the form either raises itself above other windows or shows the parent's warning
 * icon, depending on `Configuration.Core.Anlagenwarnungen`. `Global.ForeGroundBlocked` is shared
 * with other windows: this form sets it while it is raised and clears it when it hides.
 */
using MySqlConnector;
using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using Valnezo.RemoteDatabase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Log = Valnezo.Log;
namespace BRANELOR.Kasse.Forms
{
    public class MachineWarningForm : Form
    {
        /// <summary>
        /// Ids of the rows that were in the grid when "Verwerfen" was last pressed. Each press
        /// replaces the whole list. If a row's tag is later swapped for a newer message with the
        /// same text, that row counts as not dismissed again. Example: row id 5 is dismissed, then
        /// id 9 arrives with the same text, so the form comes back.
        /// </summary>
        List<ulong> dismissedIds = new List<ulong>();
        Timer errorTimer;
        NewMainForm parent;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;

        public MachineWarningForm(NewMainForm parent)
        {
            this.parent = parent;
            // The icon starts hidden. Clicking it raises the form whatever the `Anlagenwarnungen`
            // mode is.
            parent.machineWarningErrorIcon.Visible = false;
            parent.machineWarningErrorIcon.Click += (o, e) =>
            {
                Valnezo.Log.Manager.Add("Maschinenwarnungen", "Fenster aufgrund Clicks auf Icon angezeigt", Valnezo.Log.Type.DEBUG);
                this.TopMost = Global.ForeGroundBlocked = true;
                this.Show();
            };

            Valnezo.Log.Manager.Add("UI", "Maschinenwarnungen-Fenster vorbereitet", Valnezo.Log.Type.DEBUG);

            InitializeComponent();

            this.button2.Click += (o, e) =>
            {
                Valnezo.Log.Manager.Add("Maschinenwarnungen", "Verwerfen angeklickt", Valnezo.Log.Type.DEBUG);
                // Only the rows shown at this moment are recorded as dismissed, because the
                // previous list is thrown away here.
                dismissedIds = new List<ulong>();
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    MachineWarningMessage message = (row.Tag as MachineWarningMessage);
                    dismissedIds.Add(message.Id);
                    this.TopMost = Global.ForeGroundBlocked = false;
                    this.Hide();
                }
            };

            this.TopMost = this.Visible = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            errorTimer = new Timer();
            errorTimer.Interval = 5000;
            errorTimer.Tick += (o, e) =>
            {
                // Another window holds the foreground block, so the whole tick is skipped,
                // including the database poll. `LastErrorMessageId` therefore does not move, and
                // those messages are fetched on a later tick.
                if (Global.ForeGroundBlocked && !this.TopMost) return;

                List<MachineWarningMessage> messages = NewMessages;
                // With no new rows the window state is left as it is, so hiding on dismissal also
                // waits for a tick that brings new messages.
                if (messages.Count == 0)
                {
                    return;
                }

                // Rows are keyed by the raw `Message` text, not by id. Each text has at most one
                // row, and later messages with that text update or remove it.
                Dictionary<string, DataGridViewRow> map = new Dictionary<string, DataGridViewRow>();
                foreach (DataGridViewRow r in dataGridView1.Rows)
                {
                    MachineWarningMessage message = (r.Tag as MachineWarningMessage);
                    map.Add(message.Message, r);
                }

                foreach (MachineWarningMessage m in messages)
                {
                    try
                    {
                        // Errors while writing the protocol entry are swallowed, so they do not
                        // stop the grid update.
                        MaschinenProtokoll.Create(m.Id, m.Timestamp, m.Timestamp, m.Message, m.Param, m.Handled);
                    } catch { }

                    // A handled message removes the matching row; an unhandled one replaces the
                    // row's tag. The new tag carries the newer id and handled state, but the shown
                    // cells are not rewritten. A handled message with no matching row is ignored.
                    if (map.ContainsKey(m.Message))
                    {
                        if (m.Handled)
                        {
                            dataGridView1.Rows.Remove(map[m.Message]);
                            map.Remove(m.Message);
                        }
                        else
                        {
                            map[m.Message].Tag = m;
                        }
                    }
                    else if (!m.Handled)
                    {
                        // insert new error message 
                        DataGridViewRow row = new DataGridViewRow();
                        // The first cell holds the timestamp and the second the decoded text,
                        // matching `Column1` and `Column2`.
                        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                        cell.Value = m.Timestamp.ToString();
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        cell = new DataGridViewTextBoxCell();
                        cell.Value = m.DecodedMessage;
                        row.Cells.Add(cell);
                        cell.ReadOnly = true;

                        row.Tag = m;
                        // As high as the cells' font needs: Mono draws a cell's text only when the whole line fits.
                        row.Height = dataGridView1.DefaultCellStyle.Font.Height + 8;

                        dataGridView1.Rows.Add(row);
                        // Added to the map so that a later message with the same text in this same
                        // batch updates or removes this new row.
                        map.Add(m.Message, row);
                        Log.Manager.Add("Maschinenwarnungen", "Neu Meldung: " + m.DecodedMessage, Log.Type.DEBUG);
                    }
                }

                // `error` becomes true if at least one row's id was not dismissed. An empty grid
                // leaves it false.
                bool error = false;
                foreach (DataGridViewRow r in dataGridView1.Rows)
                {
                    MachineWarningMessage mes = (r.Tag as MachineWarningMessage);
                    if (!dismissedIds.Contains(mes.Id))
                    {
                        error = true;
                    }
                }

                if (error)
                {
                    // Mode 0 raises the form and mode 1 only shows the parent's icon. Any other
                    // value does neither.
                    if (Configuration.Core.Anlagenwarnungen == 0)
                    {
                        Valnezo.Log.Manager.Add("Maschinenwarnungen", "Fenster aufgrund neuer Meldungen angezeigt", Valnezo.Log.Type.DEBUG);
                        this.TopMost = Global.ForeGroundBlocked = true;
                        this.Show();
                    }
                    else if (Configuration.Core.Anlagenwarnungen == 1)
                    {
                        parent.machineWarningErrorIcon.Visible = true;
                    }
                }
                else
                {
                    // Reached when every remaining row was dismissed or the grid is now empty. The
                    // form and the icon are both hidden and the foreground block is released.
                    Valnezo.Log.Manager.Add("Maschinenwarnungen", "Fenster aufgrund verworfener Meldungen ausgeblendet", Valnezo.Log.Type.DEBUG);
                    this.TopMost = Global.ForeGroundBlocked = false;
                    this.Hide();
                    parent.machineWarningErrorIcon.Visible = false;
                }
            };

            errorTimer.Start();
        }


        /// <summary>
        /// Each read queries the database and then advances `LastErrorMessageId`, so reading it
        /// twice loses the first batch. Example: stored id 40 and rows 41 and 43 are returned, 43
        /// is stored, and the next read starts above 43. On an exception the error is logged and
        /// the rows read so far are returned without advancing the id.
        /// </summary>
        public static List<MachineWarningMessage> NewMessages
        {
            get
            {
                List<MachineWarningMessage> messages = new List<MachineWarningMessage>();
                try
                {
                    using (var c = Valnezo.RemoteDatabase.Manager.NewConnection)
                    {
                        try
                        {
                            c.Open();
                        }
                        catch { }

                        using (var cmd = new MySqlCommand("SELECT `id`, `crdate`, `name`, `param`, `handled` FROM `machine_messages` WHERE `id` > @id;", c))
                        {
                            // Only rows whose id is greater than the last stored id are selected.
                            cmd.Parameters.AddWithValue("@id", Configuration.Core.LastErrorMessageId);
                            Valnezo.RemoteDatabase.Manager.DatabaseQuery(null, cmd);
                            using (var r = cmd.ExecuteReader())
                            {
                                ulong maximalId = 0;
                                while (r.Read())
                                {
                                    ulong id = r.GetUInt64("Id");
                                    DateTime dt = r.GetDateTime("crdate");
                                    string name = r.GetString("name");
                                    string param = r.GetString("param");
                                    // Any non-zero `handled` value counts as handled.
                                    bool handled = r.GetUInt16("handled") > 0 ? true : false;
                                    messages.Add(new MachineWarningMessage(id, dt, name, param, handled));
                                    if (id > maximalId)
                                    {
                                        maximalId = id;
                                    }
                                }

                                // A maximum of 0 means no rows were read, so the stored id stays
                                // as it is.
                                if (maximalId != 0) Configuration.Core.LastErrorMessageId = (long)maximalId;
                            }
                        }

                        Valnezo.RemoteDatabase.Manager.Release(c);
                    }
                } catch (Exception e)
                {
                    Log.Manager.Add("Program.Main", "An error occured while querying the machine error messages", e, Log.Type.ERROR);
                }

                return messages;
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer-created components when the form is disposed explicitly.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineWarningForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Name = "label1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.Color.LightCoral;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::BRANELOR.Kasse.Properties.Resources.quasimix;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // MachineWarningForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MachineWarningForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
