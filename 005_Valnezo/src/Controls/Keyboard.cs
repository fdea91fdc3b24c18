using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valnezo.Controls
{
    /// <summary>
    /// On-screen keyboard (German layout) built from KeyboardButtons. A key press raises
    /// OnStringAdded with the key's character, the backspace key raises OnBackspacePressed.
    /// Shift holds for one character. The keys are laid out to fill whatever size the control has.
    /// </summary>
    public class Keyboard : UserControl
    {
        public class StringAddedEventArgs : EventArgs
        {
            public string Value { get; private set; }

            public StringAddedEventArgs(string value)
            {
                Value = value;
            }
        }

        public event EventHandler<StringAddedEventArgs> OnStringAdded;
        public event EventHandler OnBackspacePressed;

        // Base and shifted character of each key, row by row.
        private static readonly string[][] rows = {
            new[] { "1!", "2\"", "3§", "4$", "5%", "6&", "7/", "8(", "9)", "0=", "ß?" },
            new[] { "qQ", "wW", "eE", "rR", "tT", "zZ", "uU", "iI", "oO", "pP", "üÜ" },
            new[] { "aA", "sS", "dD", "fF", "gG", "hH", "jJ", "kK", "lL", "öÖ", "äÄ" },
            new[] { "yY", "xX", "cC", "vV", "bB", "nN", "mM", ",;", ".:", "-_", "@@" },
        };

        private readonly KeyboardButton shiftKey;
        private readonly KeyboardButton spaceKey;
        private readonly KeyboardButton backspaceKey;
        private bool shifted = false;

        public Keyboard()
        {
            foreach (string[] row in rows)
            {
                foreach (string key in row)
                {
                    KeyboardButton button = NewKey(key[0], key[1]);
                    button.Click += (sender, args) => AddString(Char.ConvertFromUtf32(((KeyboardButton)sender).UnicodeValue));
                }
            }
            shiftKey = NewKey('\u21E7', '\u21E7');
            shiftKey.UnicodeCanCap = false;
            shiftKey.Click += (sender, args) => SetShift(!shifted);
            spaceKey = NewKey(' ', ' ');
            spaceKey.Click += (sender, args) => AddString(" ");
            backspaceKey = NewKey('\u2190', '\u2190');
            backspaceKey.Click += BackspacePressed;
            Resize += (sender, args) => LayoutKeys();
            LayoutKeys();
        }

        private KeyboardButton NewKey(char baseValue, char shiftValue)
        {
            KeyboardButton button = new KeyboardButton();
            button.UnicodeBaseValue = ((int)baseValue).ToString("X4");
            button.UnicodeShiftValue = ((int)shiftValue).ToString("X4");
            button.Font = new Font("Arial", 16F, FontStyle.Bold);
            Controls.Add(button);
            return button;
        }

        /// <summary>Places four rows of eleven keys and a last row of shift, space and backspace.</summary>
        private void LayoutKeys()
        {
            int keyWidth = Math.Max(1, ClientSize.Width / 11);
            int keyHeight = Math.Max(1, ClientSize.Height / (rows.Length + 1));
            int index = 0;
            for (int row = 0; row < rows.Length; row++)
            {
                for (int column = 0; column < rows[row].Length; column++)
                {
                    Controls[index++].SetBounds(column * keyWidth, row * keyHeight, keyWidth, keyHeight);
                }
            }
            int lastRow = rows.Length * keyHeight;
            shiftKey.SetBounds(0, lastRow, keyWidth * 2, keyHeight);
            spaceKey.SetBounds(keyWidth * 2, lastRow, keyWidth * 7, keyHeight);
            backspaceKey.SetBounds(keyWidth * 9, lastRow, keyWidth * 2, keyHeight);
        }

        private void SetShift(bool value)
        {
            shifted = value;
            foreach (Control control in Controls)
            {
                if (value) ((KeyboardButton)control).Shift();
                else ((KeyboardButton)control).Unshift();
            }
        }

        private void AddString(string value)
        {
            OnStringAdded?.Invoke(this, new StringAddedEventArgs(value));
            KeyPressed();
        }

        /// <summary>A character was typed (here or on a real keyboard): shift is released.</summary>
        public void KeyPressed()
        {
            if (shifted) SetShift(false);
        }

        /// <summary>Backspace from the on-screen key or a real keyboard.</summary>
        public void BackspacePressed(object sender, EventArgs args)
        {
            OnBackspacePressed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Back to the unshifted keys.</summary>
        public void Reset()
        {
            SetShift(false);
        }
    }
}
