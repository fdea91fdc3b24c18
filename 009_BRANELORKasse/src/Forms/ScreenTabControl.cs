using System;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    /// <summary>
    /// The main window's page holder. The screens swap pages by removing every page and adding
    /// the next one; Mono's TabControl then moves the focus onto itself while it holds no page
    /// and fails looking up the selected page. Entering it without a page is skipped here.
    /// </summary>
    public class ScreenTabControl : TabControl
    {
        protected override void OnEnter(EventArgs e)
        {
            if (TabCount == 0 || SelectedIndex >= TabCount) return;
            base.OnEnter(e);
        }
    }
}
