/*
 * Holds the product-selection screen's state: a back-reference to the main form, the current input
 * mode, and a serial port and timer for a QR code reader.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using Valnezo;
using static Valnezo.Configuration;
using Valnezo.Controls;
using Valnezo.Log;
using s2industries.ZUGFeRD;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ZVT;
using Timer = System.Windows.Forms.Timer;

namespace BRANELOR.Kasse.Forms
{
    using Global = Valnezo.Global;

    public partial class NewMainForm
    {
        internal partial class produktauswahl
        {
            NewMainForm Parent;

            Eingabemodus Modus;

            #region QRCode

            internal SerialPort qrcodePort;

            /// <summary>
            /// Through the Timer alias this is a System.Windows.Forms.Timer, so its Tick event runs
            /// on the UI thread.
            /// </summary>
            internal Timer qrcodeTimer;

            #endregion QRCode

        }
    }
}
