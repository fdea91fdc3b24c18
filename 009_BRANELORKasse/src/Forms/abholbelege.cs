/*
 * Shows the pickup receipts of the current cart on the receipt tab, and prints or e-mails them.
 * Activate either prints at once when printing is skipped, or empties the tab control, calls Reset
 * and installs KeyPress as the active key handler. Reset builds one viewer per entry in Bons:
 * WebBrowser controls for format 1 and WebView2 controls for any other format. PrintCopy later
 * prints the WebBrowser controls by index. CurrentBon, moved by NextBon and PreviousBon, selects
 * the receipt ShowBon brings forward. The action buttons are hidden while printing or mailing and
 * shown again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Valnezo;
using Valnezo.Api;
using static Valnezo.Api.Bills;
using static Valnezo.Configuration;
using Valnezo.Controls;
using Valnezo.Log;
using Valnezo.LocalDatabase;
using Valnezo.LocalDatabase.Tables;
using static Valnezo.Machine;
using Environment = System.Environment;

namespace BRANELOR.Kasse.Forms {
    public partial class NewMainForm : Form, Valnezo.Forms.ProgressHandlingFormInterface {
        internal partial class abholbelege {
            /// <summary>
            /// WebView2 viewers that Reset fills when the format is not 1, one per receipt, in the
            /// same order as Bons; ShowBon brings them forward by index.
            /// </summary>
            private List<WebView2> Browser = new List<WebView2>();
            /// <summary>
            /// WebBrowser viewers that Reset creates for format 1; PrintCopy prints Browser2[i] for
            /// Bons[i], so both lists need the same length and order.
            /// </summary>
            private List<WebBrowser> Browser2 = new List<WebBrowser>();
            /// <summary>
            /// Counts format-1 viewers whose receipt has not finished navigating; the print button
            /// is shown again once it drops to zero.
            /// </summary>
            internal int browsersToLoad = 0;
            /// <summary>
            /// Index into Bons of the shown receipt; NextBon and PreviousBon keep it between 0 and
            /// Bons.Count - 1, and Reset sets it back to 0.
            /// </summary>
            private int CurrentBon = 0;
            /// <summary>
            /// Prints every receipt in Bons to the configured pickup printer, or returns false
            /// without printing when that printer is offline. The buttons are hidden and
            /// pictureBox1 shown for the whole run. Invalidate plus Refresh repaint the tab at
            /// once, because the print calls block the UI thread this handler runs on.
            /// </summary>
            private bool PrintCopy( object sender, EventArgs e ) {
                if( PrinterSpooler.IsPrinterOnline( Valnezo.Configuration.Print.Abholbelege.Printer ) ) {
                    Valnezo.Log.Manager.Add( "Abholbeleg", "Druck gestartet", Valnezo.Log.Type.Debug );
                    Parent.KassenbonSkipPrint.Visible = Parent.KassenbonPrintCopy.Visible = Parent.KassenbonPrint.Visible = false;
                    Parent.pictureBox1.Visible = true;
                    Parent.KassenbonTab.Invalidate();
                    Parent.KassenbonTab.Refresh();

                    // Format 0 prints the stored PDF of each receipt. With the copy-count license
                    // feature and a positive Copies setting, copies go to the copy printer for
                    // every receipt. Example: 2 receipts with Copies 3 give 2 originals and 2 copy
                    // jobs of 3 each.
                    if( Valnezo.Configuration.Print.Abholbelege.Format == 0 ) {
                        for( int i = 0; i < Bons.Count; i++ ) {
                            Printer.PrintPDF( Valnezo.Configuration.Print.Abholbelege.Printer, "", Bons[ i ].StoreLocally(), 1 );
                            if( Valnezo.Configuration.License.features_copy_count && Valnezo.Configuration.Print.Abholbelege.Copies > 0 ) {
                                Printer.PrintPDF( Valnezo.Configuration.Print.Abholbelege.CopyPrinter, "", Bons[ i ].StoreLocally(), Valnezo.Configuration.Print.Abholbelege.Copies );
                            }
                        }
                    }
                    else {
                        // In the HTML paths, copies are printed only for the first receipt, one
                        // job per copy. Example: 3 receipts with Copies 2 give 3 originals plus 2
                        // copies of the first.
                        if( Valnezo.Configuration.Print.UsePrintHtml ) {
                            for( int i = 0; i < Bons.Count; i++ ) {
                                Printer.PrintHtml( Valnezo.Configuration.Print.Abholbelege.Printer, Bons[ i ].StoreLocally() );
                                if( i == 0 && Valnezo.Configuration.License.features_copy_count && Valnezo.Configuration.Print.Abholbelege.Copies > 0 ) {
                                    for( int j = 0; j < Valnezo.Configuration.Print.Abholbelege.Copies; j++ ) {
                                        Printer.PrintHtml( Valnezo.Configuration.Print.Abholbelege.CopyPrinter, Bons[ i ].StoreLocally() );
                                    }
                                }
                            }
                        }
                        else {
                            // WebBrowser.Print prints to the system default printer. The default
                            // is therefore switched to the receipt printer before each original
                            // and to the copy printer before the copies; a blank name leaves the
                            // default as it is.
                            for( int i = 0; i < Bons.Count; i++ ) {
                                if( !string.IsNullOrWhiteSpace( Valnezo.Configuration.Print.Abholbelege.Printer ) ) PrinterSetter.SetDefaultPrinter( Valnezo.Configuration.Print.Abholbelege.Printer );
                                Browser2[ i ].Print();
                                if( i == 0 && Valnezo.Configuration.License.features_copy_count && Valnezo.Configuration.Print.Abholbelege.Copies > 0 ) {
                                    if( !string.IsNullOrWhiteSpace( Valnezo.Configuration.Print.Abholbelege.CopyPrinter ) ) PrinterSetter.SetDefaultPrinter( Valnezo.Configuration.Print.Abholbelege.CopyPrinter );
                                    for( int j = 0; j < Valnezo.Configuration.Print.Abholbelege.Copies; j++ ) {
                                        Browser2[ i ].Print();
                                    }
                                }
                            }
                        }
                        // ShowBon refreshes the navigation buttons and lastActivity for the
                        // receipt that is still selected.
                        ShowBon( CurrentBon );
                    }
                    // The buttons come back on success so the same receipts can be printed or
                    // copied again.
                    Parent.KassenbonSkipPrint.Visible = Parent.KassenbonPrintCopy.Visible = Parent.KassenbonPrint.Visible = true;
                    Parent.pictureBox1.Visible = false;
                    Parent.KassenbonTab.Invalidate();
                    Parent.KassenbonTab.Refresh();

                    return true;
                }
                else {
                    MessageBox.Show( "Der Drucker \"" + Valnezo.Configuration.Print.Abholbelege.Printer + "\" ist offline.\r\n\r\nBitte kontaktieren Sie das Personal.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return false;
                }
            }
            /// <summary>
            /// Moves to the next receipt and stays on the last one. With an empty Bons the index
            /// stays 0 and both navigation buttons end up hidden.
            /// </summary>
            private void NextBon( object sender, EventArgs e ) {
                if( CurrentBon < Bons.Count - 1 ) CurrentBon++;
                ShowBon( CurrentBon );
            }
            /// <summary>
            /// Moves to the previous receipt and stops at index 0.
            /// </summary>
            private void PreviousBon( object sender, EventArgs e ) {
                if( CurrentBon > 0 ) CurrentBon--;
                ShowBon( CurrentBon );
            }
            /// <summary>
            /// Opens the pickup receipt view. With Core.skipPrinting set, Bons is loaded with the
            /// same format rule as Reset and Print is called without showing a tab. Otherwise the
            /// tab control is emptied, and the receipt tab is translated, rebuilt and added with
            /// KeyPress as the key handler.
            /// </summary>
            internal void Activate() {
                Parent.SuspendLayout();
                Valnezo.Log.Manager.Add( "UI", "Ansicht Abholbelege geladen", Valnezo.Log.Type.Debug );

                if( Valnezo.Configuration.Core.skipPrinting ) {
                    Bons = Valnezo.Configuration.Print.Abholbelege.Format == 0 ? Parent.Cart.GetAbholLieferscheine() : Parent.Cart.GetAbholBons();
                    // Layout is resumed before Print so the form is not left suspended while
                    // printing.
                    Parent.ResumeLayout();
                    Print( null, EventArgs.Empty );
                    Valnezo.Log.Manager.Add( "UI", "Ansicht Abholbelege übersprungen", Valnezo.Log.Type.Debug );
                }
                else {
                    Parent.lastActivity = DateTime.Now;

                    while( Parent.TabControl.TabPages.Count > 0 ) Parent.TabControl.TabPages.RemoveAt( 0 );
                    Parent.SelectLangauge( Parent.KassenbonTab );
                    // Reset runs before the tab is added, so the viewers and buttons are already
                    // placed when it appears.
                    Reset();
                    Parent.ActiveKeyPressHandler = new KeyPressEventHandler( this.KeyPress );
                    Parent.TabControl.TabPages.Add( Parent.KassenbonTab );
                    // Pending window messages are processed before the footer is placed at the
                    // bottom, using the tab's current height.
                    System.Windows.Forms.Application.DoEvents();
                    Parent.KassenbonTab.Invalidate( true );
                    Parent.KassenbonFooter.Location = new Point( 0, Parent.KassenbonTab.Height - Parent.KassenbonFooter.Height );
                    Parent.ResumeLayout();
                }
            }
            /// <summary>
            /// Disposes the previous viewers, reloads Bons from the cart and builds one viewer per
            /// receipt. Format 0 loads GetAbholLieferscheine at 1010 px width; other formats load
            /// GetAbholBons at 372 px. The method returns before the viewers have loaded: format-1
            /// navigation starts 250 ms later through BeginInvoke, and the WebView2 loop runs only
            /// after the environment has been created.
            /// </summary>
            internal async void Reset() {
                // Old viewers are removed from the tab and disposed, so repeated calls do not pile
                // up controls.
                foreach( WebView2 browser in Browser ) {
                    Parent.KassenbonTab.Controls.Remove( browser );
                    browser.Dispose();
                }
                Browser.Clear();
                foreach( WebBrowser browser in Browser2 ) {
                    Parent.KassenbonTab.Controls.Remove( browser );
                    browser.Dispose();
                }
                Browser2.Clear();

                Bons = Valnezo.Configuration.Print.Abholbelege.Format == 0 ? Parent.Cart.GetAbholLieferscheine() : Parent.Cart.GetAbholBons();

                int browserWidth = Valnezo.Configuration.Print.Abholbelege.Format == 0 ? 1010 : 372;

                // Format 1 pauses database sync and hides the print button. The button reappears
                // once every viewer has navigated to its receipt.
                if( Valnezo.Configuration.Print.Abholbelege.Format == 1 ) {
                    Valnezo.LocalDatabase.Manager.PauseSync = true;
                    Parent.KassenbonPrint.Visible = false;
                    browsersToLoad = 0;
                    browserSTuckTimer.Start();
                    for( int i = 0; i < Bons.Count; i++ ) {
                        browsersToLoad++;
                        WebBrowser browser = new WebBrowser();
                        // Each viewer first loads about:blank. The Navigated handler ignores that
                        // URL, so only the receipt navigation decrements browsersToLoad.
                        browser.Navigate( "about:blank" );
                        Parent.KassenbonTab.Controls.Add( browser );
                        // Centred on the width of LieferscheinTab, 23 px from the top and 186 px
                        // shorter than that tab. Example: width 1000 in format 1 gives x = 500 -
                        // 186 = 314.
                        browser.Location = new Point( Parent.LieferscheinTab.Size.Width / 2 - browserWidth / 2, 23 );
                        browser.Size = new Size( browserWidth, Parent.LieferscheinTab.Size.Height - 186 );
                        browser.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
                        browser.Navigated += ( object o, WebBrowserNavigatedEventArgs e ) => {
                            if( e.Url != null && e.Url.ToString() == "about:blank" ) return;
                            browsersToLoad--;
                            if( browsersToLoad <= 0 ) {
                                Parent.KassenbonPrint.Visible = true;
                            }
                        };
                        // StoreLocally is called here with its result unused; the later Navigate
                        // call uses the value it returns as the receipt's address.
                        Bons[ i ].StoreLocally();
                        Browser2.Add( browser );
                    }
                    // After a 250 ms delay on a pool thread, BeginInvoke moves the navigation back
                    // to the UI thread, which owns the WebBrowser controls. Bons and Browser2 are
                    // read at that moment.
                    Task t = Task.Run( async () => {
                        await Task.Delay( 250 );
                        Parent.BeginInvoke( new Action( () => {
                            for( int i = 0; i < Bons.Count; i++ ) {
                                Browser2[ i ].Navigate( Bons[ i ].StoreLocally() );
                            }
                        } ) );
                    } );
                }
                else {
                    // Other formats resume sync and allow printing at once, without waiting for
                    // the viewers to load.
                    Valnezo.LocalDatabase.Manager.PauseSync = false;
                    Parent.KassenbonPrint.Visible = true;
                    // The async lambda runs synchronously only until its first await. Reset
                    // therefore goes on to the button layout while the environment is created, and
                    // the viewers are added to Browser afterwards on the UI thread.
                    new Action( async () => {
                        // One WebView2 environment, with the temp folder as its user data folder,
                        // is shared by every viewer of this reset.
                        CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync( null, System.IO.Path.GetTempPath() );
                        for( int i = 0; i < Bons.Count; i++ ) {
                            Bons[ i ].StoreLocally();
                            WebView2 browser = new WebView2();
                            // Initialization is not awaited. The continuation calls GetResult, so
                            // a failure is written to the console.
                            var getResult = browser.EnsureCoreWebView2Async( env ).GetAwaiter();
                            getResult.OnCompleted( () => {
                                try {
                                    getResult.GetResult();
                                }
                                catch( Exception e ) {
                                    Console.WriteLine( e );
                                }
                            } );
                            browser.Location = new Point( Parent.LieferscheinTab.Size.Width / 2 - browserWidth / 2, 23 );
                            browser.Size = new Size( browserWidth, Parent.LieferscheinTab.Size.Height - 186 );
                            browser.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
                            // Source is set to the value returned by StoreLocally, parsed as a
                            // Uri, and the receipt loads once the core is ready.
                            browser.Source = new Uri( Bons[ i ].StoreLocally() );
                            Parent.KassenbonTab.Controls.Add( browser );
                            Browser.Add( browser );
                        }      
                    } ).Invoke();
                }

                // Prev lines up with the left edge of the centred viewer and Next with its right
                // edge, 153 px above the tab bottom. Example: tab width 1200 and width 372 put
                // Prev at x 414 and make Next end at x 786.
                Parent.KassenbonPrev.Location = new Point( Parent.KassenbonTab.Size.Width / 2 - browserWidth / 2, Parent.KassenbonTab.Size.Height - 153 );
                Parent.KassenbonNext.Location = new Point( Parent.KassenbonTab.Size.Width / 2 + browserWidth / 2 - Parent.KassenbonNext.Size.Width, Parent.KassenbonTab.Size.Height - 153 );
                Parent.KassenbonDruckerEinstellungen.Visible = false;
                CurrentBon = 0;
                ShowBon( CurrentBon );
                // E-mail is offered only when it is enabled in the configuration and the current
                // customer has a non-blank address.
                Parent.KassenbonEmail.Visible = Valnezo.Configuration.Print.Abholbelege.EnableEmail && Parent.CurrentCustomer != null && !string.IsNullOrWhiteSpace( Parent.CurrentCustomer.EMail );
            }
            /// <summary>
            /// Brings the WebView2 viewer at the index to the front when one exists; WebBrowser
            /// viewers are not reordered. It also refreshes lastActivity and shows Prev and Next
            /// only where a neighbouring receipt exists.
            /// </summary>
            internal void ShowBon( Int32 number ) {
                Parent.lastActivity = DateTime.Now;

                if( Browser.Count > number ) Browser[ number ].BringToFront();

                Parent.KassenbonPrev.Visible = number > 0;
                Parent.KassenbonNext.Visible = number < Bons.Count - 1;
            }
            /// <summary>
            /// Enter, 'c' and 's' click the print, copy and printer-settings buttons, but only when
            /// those buttons are visible. Escape is swallowed silently and any other key beeps.
            /// Only lowercase letters match, and every key that arrives unhandled is marked
            /// handled.
            /// </summary>
            internal void KeyPress( object sender, KeyPressEventArgs args ) {
                if( args.Handled ) return;

                switch( args.KeyChar ) {
                    case (Char)27:
                        break;
                    case (Char)13:
                        if( Parent.KassenbonPrint.Visible )
                            Parent.KassenbonPrint.PerformClick();
                        break;
                    case 'c':
                        if( Parent.KassenbonPrintCopy.Visible )
                            Parent.KassenbonPrintCopy.PerformClick();
                        break;
                    case 's':
                        if( Parent.KassenbonDruckerEinstellungen.Visible )
                            Parent.KassenbonDruckerEinstellungen.PerformClick();
                        break;
                    default:
                        SystemSounds.Beep.Play();
                        break;
                }

                args.Handled = true;
            }

            /// <summary>
            /// Sends the pickup e-mails, optionally exports the documents, then opens the start
            /// view on success. Sync is paused, and the loop pumps messages until a running sync
            /// ends. The cart, cart item and document tables are then synced explicitly before
            /// sending.
            /// </summary>
            private void Email( object sender, EventArgs e ) {
                Valnezo.Log.Manager.Add( "Abholbeleg", "Abholbeleg E-Mail-Versand gestartet", Valnezo.Log.Type.Debug );
                Parent.KassenbonEmail.Visible = Parent.KassenbonPrintCopy.Visible = Parent.KassenbonPrint.Visible = false;
                Parent.Invalidate();
                System.Windows.Forms.Application.DoEvents();

                Valnezo.LocalDatabase.Manager.PauseSync = true;
                while( Valnezo.LocalDatabase.Manager.Syncing ) System.Windows.Forms.Application.DoEvents();
                Valnezo.LocalDatabase.Tables.Warenkorb.Sync();
                Valnezo.LocalDatabase.Tables.WarenkorbPosten.Sync();
                Valnezo.LocalDatabase.Tables.Dokument.Sync();
                try {
                    foreach( WarenkorbPosten p in Parent.Cart.Record.Posten ) {
                        // Mail goes out only for items whose product exists and has a non-empty
                        // Beton id; an EmailFormat of 0 is passed as true.
                        if( p.ProductId != null && Valnezo.LocalDatabase.Tables.Artikel.ById( p.ProductId.Value ) != null && Valnezo.LocalDatabase.Tables.Artikel.ById( p.ProductId.Value ).Beton != null && Valnezo.LocalDatabase.Tables.Artikel.ById( p.ProductId.Value ).Beton != Guid.Empty ) {
                            Valnezo.Api.OrderItems.SendMail( p, Valnezo.Configuration.Print.Abholbelege.EmailFormat == 0 );
                            Valnezo.Log.Manager.Add( "Abholbeleg", "Abholbeleg E-Mail-Versand erfolgreich", Valnezo.Log.Type.Debug );
                        }
                    }
                    for( int i = 0; i < Bons.Count; i++ ) {
                        // Export needs both the document-export license feature and the
                        // configuration switch. A blank or missing directory falls back to the
                        // desktop after a notice.
                        if( Valnezo.Configuration.License.features_document_export && Valnezo.Configuration.Print.Abholbelege.ExportDocuments ) {
                            string dir = Valnezo.Configuration.Print.Abholbelege.ExportDirectory;

                            if( string.IsNullOrWhiteSpace( Valnezo.Configuration.Print.Abholbelege.ExportDirectory ) || !System.IO.Directory.Exists( Valnezo.Configuration.Print.Abholbelege.ExportDirectory ) ) {
                                System.Windows.Forms.MessageBox.Show( owner: Parent, text: _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFound,
                                                                        caption: _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportDirectoryNotFoundTitle,
                                                                        buttons: System.Windows.Forms.MessageBoxButtons.OK,
                                                                        icon: System.Windows.Forms.MessageBoxIcon.Information );
                                Valnezo.Log.Manager.Add( "BRANELOR.Kasse.Forms.KassenBelegPanel::ctor", "Das für den Dokument-Export vorgesehene Verzeichnis ist nicht aufrufbar. Das Dokument wird deshalb auf dem Desktop hinterlegt.", Valnezo.Log.Type.Warning );

                                dir = Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
                            }

                            // The file name comes from the localized pattern, filled with the cart
                            // number and the zero-based receipt index.
                            string destination = System.IO.Path.Combine( dir, string.Format( _strings.BRANELOR_Kasse_Forms_NewMainForm_Kassenbon_ExportFilename, Parent.Cart.Record.NumberFormatted, i.ToString() ) );

                            // The exported document is taken from GetAbholLieferscheine at the
                            // same index, whichever list Bons was loaded from.
                            Parent.Cart.GetAbholLieferscheine()[ i ].StoreLocally( destination );
                        }
                    }
                    // Sync resumes and the start view opens only when sending and exporting
                    // finished without an exception.
                    Valnezo.LocalDatabase.Manager.PauseSync = false;
                    Parent.Start.Activate();
                }
                catch( MissingSmtpException ) {
                    Valnezo.Log.Manager.Add( "Abholbeleg", "Es wurden keine SMTP - Zugangsdaten hinterlegt.", Valnezo.Log.Type.Debug );
                    MessageBox.Show( owner: Parent, text: "Es wurden keine SMTP-Zugangsdaten hinterlegt.", caption: "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error );

                }
                catch( Exception ) {
                    Valnezo.Log.Manager.Add( "Abholbeleg", "Beim Versand ist ein unbekannter Fehler aufgetreten.", Valnezo.Log.Type.Debug );
                    MessageBox.Show( owner: Parent, text: "Beim Versand ist ein unbekannter Fehler aufgetreten.", caption: "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
                // The buttons are shown again on every path, including after the start view has
                // been activated.
                Parent.KassenbonEmail.Visible = Parent.KassenbonPrintCopy.Visible = Parent.KassenbonPrint.Visible = true;
                Parent.Invalidate();
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
