/*
 * Shows the changelog dialog when there are changes newer than the saved lastKnownVersion setting.
 * The collected fragments are wrapped in a full HTML page with a body font style. They are passed,
 * together with the panels for the same version range, to a modal ChangelogWindow.
 */
using Valnezo;
using System.Windows.Forms;

namespace BRANELOR.Kasse.Changelog
{
    public static class Manager
    {
        public static void ShowChangelog()
        {
            string changes = Data.ChangesSince(Valnezo.Properties.Settings.Default.lastKnownVersion);
            // An empty string means no version above lastKnownVersion has a fragment, and no
            // window is opened.
            if (!string.IsNullOrEmpty(changes))
            {
                changes = @"
<html>
    <head>
        <style>
            body {
                font-family: Roboto, sans-serif;
            }
        </style>
    </head>
    <body>
" + changes + @"
    </body>
</html>";
                // The using block disposes the window once the modal dialog returns. The code here
                // does not write lastKnownVersion.
                using (ChangelogWindow changelog = new ChangelogWindow(changes, Data.PanelsSince(Valnezo.Properties.Settings.Default.lastKnownVersion)))
                {
                    changelog.ShowDialog();
                }
            }
        }
    }
}
