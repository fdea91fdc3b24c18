/*
 * Shows either a group list or a group form at the same size and position, never both at once.
 * Reset returns to the list and refreshes it, while ShowEditForm and ShowCreateForm switch to the
 * form for an existing or a new group.
 */
using System.Windows.Forms;

namespace BRANELOR.Kasse.Forms
{
    public partial class GruppePanel : UserControl
    {
        public GruppePanel()
        {
            InitializeComponent();

            Reset();
        }

        public void Reset()
        {
            benutzerFormPanel1.Visible = false;
            benutzerListePanel1.Visible = true;
            // The list reloads its own content each time the panel returns to it.
            benutzerListePanel1.Reset();
        }

        public void ShowEditForm(Valnezo.LocalDatabase.Tables.Group user)
        {
            benutzerFormPanel1.Visible = true;
            benutzerListePanel1.Visible = false;
            benutzerFormPanel1.EditGruppe(user);
        }

        public void ShowCreateForm()
        {
            benutzerFormPanel1.Visible = true;
            benutzerListePanel1.Visible = false;
            benutzerFormPanel1.CreateGruppe();

        }
    }
}
