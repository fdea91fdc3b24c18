using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valnezo.Controls
{
    /// <summary>
    /// Color, size and style of one side of a CustomLabel's border.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border
    {
        public Color BorderColor { get; set; } = Color.Black;

        public int BorderSize { get; set; } = 1;

        public ButtonBorderStyle BorderStyle { get; set; } = ButtonBorderStyle.Solid;
    }
}
