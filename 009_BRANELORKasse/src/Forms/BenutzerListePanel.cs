/*
 * Lists every user in a grid with Edit and Delete buttons per row, plus two buttons for creating a
 * new user. Reset rebuilds the rows from User.All and stores each User in its row's Tag. Clicks
 * are handled here or forwarded to the hosting BenutzerPanel, which is captured when the parent
 * changes and is needed by both the edit and create actions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MySql.Data.MySqlClient;

using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
	public partial class BenutzerListePanel : UserControl
	{
		protected BenutzerPanel parent;
		
		public BenutzerListePanel()
		{
			InitializeComponent();

			dataGridView1.CellContentClick += (object sender, DataGridViewCellEventArgs args) =>
			{
				// Negative indices come from header clicks, which carry no row or cell.
				if (args.RowIndex < 0 || args.ColumnIndex < 0)
				{
					return;
				}
				DataGridViewCell cell = dataGridView1.Rows[args.RowIndex].Cells[args.ColumnIndex];
				if (cell is DataGridViewButtonCell)
				{
					User user = dataGridView1.Rows[args.RowIndex].Tag as User;
					// The two button kinds are told apart only by their text, which has to match
					// the values set in Reset.
					if (cell.Value.ToString() == "Bearbeiten")
					{
						parent.ShowEditForm(user);
					}
					else if (cell.Value.ToString() == "Löschen")
					{
						if (MessageBox.Show(Program.MainForm, 
							"Wollen Sie den Benutzer " + user.Name + " mit der Nummer " 
							+ user.Nummer + " wirklich löschen?\r\nDies kann nicht rückgängig gemacht werden!",
							"Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							// The record is deleted before its row is removed, and only after the
							// user confirms with Yes.
							user.Delete();
							dataGridView1.Rows.RemoveAt(args.RowIndex);
						}
					}
				}
			};

			btnCreate1.Click += (object sender, EventArgs args) => parent.ShowCreateForm();
			btnCreate2.Click += (object sender, EventArgs args) => parent.ShowCreateForm();

			ParentChanged += (object sender, EventArgs args) => 
			{ 
				parent = Parent as BenutzerPanel;
			};
		}

		public void Reset()
		{
			// Rows are rebuilt from scratch on every call, so the grid matches the current
			// contents of User.All.
			dataGridView1.Rows.Clear();
			try
			{
				RecordCollection<User> users = User.All();
				foreach (uint key in users.Keys)
				{
					DataGridViewRow row = new DataGridViewRow();

					// Cells are added in the same order as the designer's columns, and each new
					// cell has to keep that position.
					DataGridViewTextBoxCell colId = new DataGridViewTextBoxCell();
					colId.Value = key.ToString();
					row.Cells.Add(colId);
					colId.ReadOnly = true;

					DataGridViewTextBoxCell colTstamp = new DataGridViewTextBoxCell();
					colTstamp.Value = users[key].Timestamp.ToString();
					row.Cells.Add(colTstamp);
					colTstamp.ReadOnly = true;

					DataGridViewTextBoxCell colNumber = new DataGridViewTextBoxCell();
					colNumber.Value = users[key].Nummer.ToString();
					row.Cells.Add(colNumber);
					colNumber.ReadOnly = true;

					DataGridViewTextBoxCell colName = new DataGridViewTextBoxCell();
					colName.Value = users[key].Name;
					row.Cells.Add(colName);
					colName.ReadOnly = true;

					DataGridViewTextBoxCell colGroup = new DataGridViewTextBoxCell();
					colGroup.Value = users[key].Group.Name;
					row.Cells.Add(colGroup);
					colGroup.ReadOnly = true;

					DataGridViewTextBoxCell colDisabled = new DataGridViewTextBoxCell();
					colDisabled.Value = users[key].Disabled ? "Ja" : "Nein";
					row.Cells.Add(colDisabled);
					colDisabled.ReadOnly = true;

					DataGridViewTextBoxCell colLastLogin = new DataGridViewTextBoxCell();
					colLastLogin.Value = users[key].LastLogin.ToString();
					row.Cells.Add(colLastLogin);
					colLastLogin.ReadOnly = true;

					DataGridViewButtonCell colEdit = new DataGridViewButtonCell();
					colEdit.Value = "Bearbeiten";
					row.Cells.Add(colEdit);

					DataGridViewButtonCell colDelete = new DataGridViewButtonCell();
					colDelete.Value = "Löschen";
					row.Cells.Add(colDelete);

					// The click handler reads the User from this Tag to edit or delete it.
					row.Tag = users[key];

					dataGridView1.Rows.Add(row);
				}
			}
			catch
			{
				// Any error while loading shows this warning, and rows added before the error stay
				// in the grid.
				MessageBox.Show("Fehler beim Laden der lokalen Benutzer.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
