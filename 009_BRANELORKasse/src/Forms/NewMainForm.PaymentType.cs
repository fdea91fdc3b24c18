/*
 * Adds two members to `NewMainForm`: the `PaymentType` values Unknown, Bar, Card and Invoice, and
 * a delegate for progress reports that carry a name, a total, a current count and a finished flag.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using MySqlConnector;
using Valnezo;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using Valnezo.RemoteDatabase;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using Valnezo.Log;
using System.Windows.Forms.Design;
using static Valnezo.Configuration;
using BRANELOR.Kasse.Properties;
using System.CodeDom;
using System.Media;
using KasseAdministration;
using System.Web;
using s2 = s2industries.ZUGFeRD;
using ZVT;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using static BRANELOR.Kasse.Forms.NewMainForm.unterschrift;

namespace BRANELOR.Kasse.Forms
{
    public partial class NewMainForm : Form, ProgressHandlingFormInterface
    {
        internal enum PaymentType
        {
            /// <summary>
            /// Unknown is 0, so a `PaymentType` that was never assigned reads as Unknown.
            /// </summary>
            Unknown = 0,
            Bar = 1,
            Card = 2,
            Invoice = 3,
        }

        /// <summary>
        /// `total` and `progress` are unsigned counts.
        /// </summary>
        private delegate void ProgressCallbackHandler(string name, uint total, uint progress, bool finished);
    }
}
