/*
 * Takes an Artikel chosen in the produktauswahl screen and routes it, and polls a serial barcode
 * reader for EAN codes. ApplyProduct sends a product linked to a Beton or ExtendedBeton record to
 * Betonmengenwahl, stopping the reader first when the scanner feature is active. It adds any other
 * product straight to the cart and redraws the cart view. OpenComPort2 builds qrcodePort from the
 * BarcodeReader settings and starts a 250 ms timer. Each tick reads the port buffer and, only in
 * PLU mode, looks up a 13-digit code with Artikel.ByEAN and feeds a hit back into ApplyProduct.
 * The qrcodeTimerRunning flag keeps ticks from overlapping.
 */
using static Valnezo.Configuration;
using Valnezo.Log;
using Valnezo.LocalDatabase.Tables;
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Log = Valnezo.Log;

namespace BRANELOR.Kasse.Forms
{
    partial class NewMainForm
    {
        internal partial class produktauswahl
        {
            /// <summary>
            /// Input modes of the screen; the scanner tick acts on a code only while Modus is PLU.
            /// </summary>
            private enum Eingabemodus : uint
            {
                PLU,
                Festpreis,
                Mengeneingabe,
                Rabatteingabe
            }
            private decimal lastFixedPrice = -1M;
            /// <summary>
            /// Last product applied here; produktsuche.SelectProdukt also writes it directly.
            /// </summary>
            internal Artikel SelectedProduct = null;

            internal void ApplyProduct(Artikel product)
            {
                SelectedProduct = product;
                // Both concrete references are cleared first, so a value left from an earlier
                // product cannot reach Betonmengenwahl or the cart.
                Parent.CurrentBeton = null;
                Parent.CurrentExtendedBeton = null;
                // Beton is tested before ExtendedBeton, so a product carrying both takes the Beton
                // path; Guid.Empty counts as no link.
                if (product.Beton.HasValue && product.Beton != Guid.Empty)
                {
                    // The reader is stopped before the quantity screen opens, so no further scan
                    // can apply another product meanwhile; errors while stopping or closing are
                    // ignored.
                    if (License.features_ean_scanner && BarcodeReader.Aktiv)
                    {
                        try
                        {
                            Manager.Add("QRCode-Leser", "gestoppt", Log.Type.Library);
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        }
                        catch
                        {
                            // Nothin to do here
                        }
                    }
                    // The cast cannot throw because HasValue was checked just above.
                    Parent.CurrentBeton = Beton.NachId((Guid)product.Beton);
                    Manager.Add("Produktauswahl", "Beton erkannt: " + Parent.CurrentBeton.Name, Log.Type.Library);
                    Parent.Betonmengenwahl.Activate();
                }
                else if (product.ExtendedBeton.HasValue && product.ExtendedBeton != Guid.Empty)
                {
                    if (License.features_ean_scanner && BarcodeReader.Aktiv)
                    {
                        try
                        {
                            Manager.Add("QRCode-Leser", "gestoppt", Log.Type.Library);
                            qrcodeTimer.Stop();
                            qrcodePort.Close();
                        }
                        catch
                        {
                            // Nothin to do here
                        }
                    }
                    Parent.CurrentExtendedBeton = ExtendedBeton.NachId((Guid)product.ExtendedBeton);
                    Manager.Add("Produktauswahl", "Beton erkannt: " + Parent.CurrentExtendedBeton.Name, Log.Type.Library);
                    Parent.Betonmengenwahl.Activate();
                }
                else
                {
                    Manager.Add("Produktauswahl", "Sonstiges Produkt erkannt: " + SelectedProduct.Name, Log.Type.Library);
                    // Ordinary products skip any quantity screen: they are added as-is, the input
                    // fields are cleared and the receipt HTML is reloaded.
                    Parent.Cart.AddProduct(SelectedProduct);
                    Parent.ProduktauswahlText.Text = "";
                    Parent.ProduktauswahlResult.Text = "";
                    Parent.ProduktauswahlWarenkorb.DocumentText = Parent.Cart.HtmlBon;
                    // Pending messages are processed and the tab is repainted so the updated cart
                    // shows at once.
                    Application.DoEvents();
                    Parent.ProduktsucheTab.Invalidate(true);
                }
            }

            #region QR-Code
            /// <summary>
            /// Guards the tick handler against re-entry. Tick runs on the UI thread, but
            /// ApplyProduct calls Application.DoEvents, which can deliver another Tick before the
            /// first one returns.
            /// </summary>
            internal volatile bool qrcodeTimerRunning = false;
            internal void OpenComPort2()
            {

                Manager.Add("QRCode-Leser", "gestartet", Log.Type.Library);
                try
                {
                    // Parity strings other than Odd, Even, Mark and Space fall back to
                    // Parity.None.
                    Parity parity = Parity.None;
                    switch (BarcodeReader.Parity)
                    {
                        case "Odd": parity = Parity.Odd; break;
                        case "Even": parity = Parity.Even; break;
                        case "Mark": parity = Parity.Mark; break;
                        case "Space": parity = Parity.Space; break;
                    }
                    // The stop-bit string "1,5" is matched with a comma; other strings leave
                    // StopBits.None.
                    StopBits stopBits = StopBits.None;
                    switch (BarcodeReader.StopBits)
                    {
                        case "1": stopBits = StopBits.One; break;
                        case "1,5": stopBits = StopBits.OnePointFive; break;
                        case "2": stopBits = StopBits.Two; break;
                    }

                    // int.Parse throws on a non-numeric Baud or DataBits; control then drops into
                    // the outer catch and neither the port nor the timer is started. The 250 ms
                    // read timeout matches the timer interval.
                    qrcodePort = new SerialPort
                    {
                        PortName = BarcodeReader.Port,
                        BaudRate = int.Parse(BarcodeReader.Baud),
                        Parity = parity,
                        DataBits = int.Parse(BarcodeReader.DataBits),
                        StopBits = stopBits,
                        Handshake = Handshake.None,
                        ReadTimeout = 250,
                        WriteTimeout = 250
                    };

                    if (qrcodePort.IsOpen)
                        qrcodePort.Close();
                    qrcodePort.Open();

                    // This is a Windows Forms timer, so Tick fires on the UI thread and can touch
                    // controls directly.
                    qrcodeTimer = new Timer
                    {
                        Interval = 250
                    };
                    qrcodeTimer.Tick += (o, e) =>
                    {
                        if (qrcodeTimerRunning)
                            return;
                        qrcodeTimerRunning = true;
                        try
                        {
                            // ReadExisting returns whatever is buffered without waiting; Trim
                            // drops the surrounding whitespace and line endings a scanner sends.
                            string result = qrcodePort.ReadExisting().Trim();
                            if (result.Length > 0)
                            {
                                // Data read in any other mode is consumed and dropped, so it
                                // cannot be applied later.
                                if (Modus == Eingabemodus.PLU)
                                {
                                    Manager.Add("QRCode-Leser", "Code gescannt: " + result, Log.Type.Library);
                                    if (isEAN(result))
                                    {
                                        Artikel p = Artikel.ByEAN(result);
                                        if (p == null)
                                        {
                                            Manager.Add("QRCode-Leser", "Produkt nicht gefunden", Log.Type.Library);
                                        }
                                        else
                                        {
                                            Manager.Add("QRCode-Leser", "Produkt gefunden: " + p.Name, Log.Type.Library);
                                            ApplyProduct(p);
                                            // Button states are refreshed after a scan, just as
                                            // they must be after any product change.
                                            CheckButtons();
                                        }
                                    }
                                    else
                                    {
                                        Manager.Add("QRCode-Leser", "Code ist keien EAN", Log.Type.Library);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Read or lookup errors are only logged; the timer keeps running and
                            // the next tick tries again.
                            Manager.Add("QRCode-Leser", "Fehler: " + ex.Message, Log.Type.Library);
                        }
                        finally
                        {
                            // Reset in finally so that an exception cannot leave the guard set and
                            // block every later tick.
                            qrcodeTimerRunning = false;
                        }
                    };

                    qrcodeTimer.Start();
                }
                catch (Exception)
                {

                }

            }

            /// <summary>
            /// A code counts as an EAN only if it is exactly 13 digits: "4006381333931" passes,
            /// while a 12-digit code or one containing a letter fails. char.IsDigit also accepts
            /// non-ASCII Unicode decimal digits.
            /// </summary>
            private bool isEAN(string result)
            {
                return result.Length == 13 && result.All(c => char.IsDigit(c));
            }

            internal Guid lastUserGuid = Guid.Empty;
            #endregion
        }
    }
}
