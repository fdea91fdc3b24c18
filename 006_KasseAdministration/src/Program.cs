using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Valnezo.LocalDatabase.Tables;

namespace KasseAdministration
{
    /// <summary>
    /// What the administration forms share: the open administration window and the rights of
    /// the user who opened it, both set by AdminForm, and small list helpers.
    /// </summary>
    public static class Program
    {
        public static AdminForm MainForm { get; set; }

        public static Benutzergruppe CurrentUserGroup { get; set; }

        /// <summary>
        /// Fills the combo box with the values of an enum; SelectedValue is then the enum value.
        /// </summary>
        public static void BindEnumToCombobox<T>(ComboBox comboBox, T defaultSelection) where T : struct
        {
            comboBox.DisplayMember = "Key";
            comboBox.ValueMember = "Value";
            comboBox.DataSource = Enum.GetValues(typeof(T)).Cast<T>().Select(value => new KeyValuePair<string, T>(value.ToString(), value)).ToList();
            comboBox.SelectedValue = defaultSelection;
        }

        public static void Swap<T>(IList<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        /// <summary>
        /// Moves the row at indexA to indexB; for neighbouring rows this swaps them.
        /// </summary>
        public static void SwapRows(DataGridView grid, int indexA, int indexB)
        {
            DataGridViewRow row = grid.Rows[indexA];
            grid.Rows.RemoveAt(indexA);
            grid.Rows.Insert(indexB, row);
        }
    }
}
