/*
 * Edits a single user record: EditBenutzer loads an existing User into the fields and
 * CreateBenutzer clears them for a new one, and the Save button then writes the fields back
 * through User. The Number and PIN boxes take their digits from key handlers instead of normal
 * typing. The pinChanged flag, shared by those handlers and Save, decides whether a PIN is written
 * at all. Cancel and Save both end by calling Reset on the hosting BenutzerPanel, so the panel
 * only works once it sits inside one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MySql.Data.MySqlClient;

using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Forms
{
	public partial class BenutzerFormPanel : UserControl
	{
		/// <summary>
		/// Entry for the group combo box; it pairs a group's Id with the Name that the list shows.
		/// </summary>
		public class EditUserGrroupItem
		{
			public uint? Id { get; private set; }
			public string Name { get; private set; }

			public EditUserGrroupItem(uint? id, string name)
			{
				Id = id;
				Name = name;
			}

			/// <summary>
			/// The ComboBox shows each item's ToString, so users see the group name while Save
			/// reads Id from the selected item.
			/// </summary>
			public override string ToString()
			{
				return Name;
			}
		}

		protected BenutzerPanel parent;
		protected User user = null;
		/// <summary>
		/// Stays false until the first key press in the PIN box, so a user can be saved without
		/// touching the PIN.
		/// </summary>
		private bool pinChanged = false;

		public BenutzerFormPanel()
		{
			InitializeComponent();
			ResetMouseEventArgs();

			// Keeps the number at four digits: each digit shifts the last three left and appends
			// the new one, so 0000 then 4 gives 0004, then 2 gives 0042. Any other key, backspace
			// included, is swallowed because Handled is set.
			txtNummer.KeyPress += (object sender, KeyPressEventArgs args) =>
			{
				switch (args.KeyChar)
				{
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						txtNummer.Text = txtNummer.Text.Substring(1, 3) + args.KeyChar.ToString();
						break;
				}
				args.Handled = true;
			};

			txtPIN1.Enter += (object sender, EventArgs args) =>
			{
				txtPIN1.UseSystemPasswordChar = false;
			};

			txtPIN1.Leave += (object sender, EventArgs args) =>
			{
				txtPIN1.UseSystemPasswordChar = true;
			};

			txtPIN1.KeyPress += (object sender, KeyPressEventArgs args) =>
			{
				// The first key press replaces the "****" placeholders in both boxes with "0000"
				// and unlocks the confirmation box, so digits shift into a real value.
				if (!pinChanged)
				{
					txtPIN1.Text = "0000";
					txtPIN2.Text = "0000";
					txtPIN2.Enabled = lblPINbest.Enabled = true;
					pinChanged = true;
				}

				switch (args.KeyChar)
				{
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						txtPIN1.Text = txtPIN1.Text.Substring(1, 3) + args.KeyChar.ToString();
						break;
				}
				args.Handled = true;
			};

			txtPIN2.Enter += (object sender, EventArgs args) =>
			{
				txtPIN2.UseSystemPasswordChar = false;
			};

			txtPIN2.Leave += (object sender, EventArgs args) =>
			{
				txtPIN2.UseSystemPasswordChar = true;
			};

			txtPIN2.KeyPress += (object sender, KeyPressEventArgs args) =>
			{
				switch (args.KeyChar)
				{
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						txtPIN2.Text = txtPIN2.Text.Substring(1, 3) + args.KeyChar.ToString();
						break;
				}
				args.Handled = true;
			};

			btnCancel.Click += (object sender, EventArgs args) =>
			{
				parent.Reset();
			};

			btnSave.Click += (object sender, EventArgs args) =>
			{
				// The two PIN boxes are compared only after the PIN has been edited; otherwise
				// they still hold the placeholder.
				if (pinChanged && txtPIN1.Text != txtPIN2.Text)
				{
					MessageBox.Show(Program.MainForm, "Die PIN-Nummern stimmen nicht überein!", "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					if (user == null)
					{
						// A new user gets an empty PIN when none was typed, and the selected
						// group's Id is required here.
						User.Create(txtNummer.Text, pinChanged ? txtPIN1.Text : "", txtName.Text, 
							((EditUserGrroupItem)cmbGroup.SelectedItem).Id.Value, chkDisabled.Checked);
						parent.Reset();
					}
					else
					{
						user.Nummer = txtNummer.Text;
						user.Name = txtName.Text;

						if (pinChanged)
						{
							txtPIN1.UseSystemPasswordChar = false;
							user.Pin = txtPIN1.Text;
							txtPIN1.UseSystemPasswordChar = true;
						}

						user.Disabled = chkDisabled.Checked;
						// With no group selected, the user keeps their current GroupId.
						if (cmbGroup.SelectedItem != null)
							user.GroupId = ((EditUserGrroupItem)cmbGroup.SelectedItem).Id.Value;
						user.Save();

						parent.Reset();
					}
				}
			};

			// Cancel and Save reach the host through this field, which is null unless the parent
			// is a BenutzerPanel.
			ParentChanged += (object sender, EventArgs args) =>
			{
				parent = Parent as BenutzerPanel;
			};
		}

		public void Reset()
		{
		}

		public void EditBenutzer(User user)
		{
			pinChanged = false;

			// Loading a user resets the PIN boxes to masked placeholders and disables confirmation
			// until the PIN is edited again.
			txtID.Text = user.Id.ToString();

			txtNummer.Text = user.Nummer;
			txtPIN1.Text = "****";
			txtPIN2.Text = "****";
			txtPIN1.UseSystemPasswordChar = txtPIN2.UseSystemPasswordChar = true;
			txtPIN2.Enabled = lblPINbest.Enabled = false;

			txtName.Text = user.Name;
			txtLastLogin.Text = user.LastLogin.ToString();
			txtTstamp.Text = user.Timestamp.ToString();
			chkDisabled.Checked = user.Disabled;

			cmbGroup.Items.Clear();
			RecordCollection<Group> groups = Group.All();
			foreach (KeyValuePair<uint, Group> kv in groups)
			{
				cmbGroup.Items.Add(new EditUserGrroupItem(kv.Value.Id, kv.Value.Name));
				// Selects the entry that matches the user's group; if none matches, nothing is
				// selected.
				if (kv.Value.Id == user.GroupId)
				{
					cmbGroup.SelectedIndex = cmbGroup.Items.Count - 1;
				}
			}

			// The user is stored last, which switches Save from creating to updating.
			this.user = user;
		}

		public void CreateBenutzer()
		{
			user = null;
			pinChanged = false;

			txtID.Text = "";
			txtNummer.Text = "0000";
			txtPIN1.Text = "****";
			txtPIN2.Text = "****";
			txtPIN1.UseSystemPasswordChar = txtPIN2.UseSystemPasswordChar = true;
			txtPIN2.Enabled = lblPINbest.Enabled = false;
			txtName.Text = "";
			txtLastLogin.Text = "nie";
			txtTstamp.Text = "nie";
			chkDisabled.Checked = false;

			cmbGroup.Items.Clear();
			RecordCollection<Group> groups = Group.All();
			foreach (KeyValuePair<uint, Group> kv in groups)
			{
				cmbGroup.Items.Add(new EditUserGrroupItem(kv.Value.Id, kv.Value.Name));
			}
			// A new user starts in the first group that Group.All returns.
			cmbGroup.SelectedIndex = 0;
		}
	}
}
