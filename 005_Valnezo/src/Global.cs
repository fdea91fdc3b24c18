/*
 * Application-wide helpers and shared state: version and build-date lookup, binary serialization,
 * byte rotation, PNG and Base64 image conversion, and a per-user registry switch for the embedded
 * browser control. Errors are broadcast through the static OnError event, which both Error
 * overloads raise with a fresh ErrorEventArgs. SyncResult keeps a volatile success flag and
 * message per synchronized table, and AnyFailed folds the flags into one answer. The current user,
 * admin group, current form and progress form are plain static properties shared by all callers.
 */
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;


namespace Valnezo
{
    public static class Global
    {
        /// <summary>
        /// Reads the assembly that contains this class, while AppVersion reads the entry assembly
        /// that was started; the two differ when this code is loaded as a library.
        /// </summary>
        public static string Version
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                var ver = assembly.GetName().Version;
                return ver.ToString();
            }
        }
        public static string AppVersion
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                var ver = assembly.GetName().Version;
                return ver.ToString();
            }
        }

        /// <summary>
        /// The object graph must be marked serializable or Serialize throws; ByteArrayToObject
        /// reverses this conversion.
        /// </summary>
        public static byte[] ObjectToByteArray(this object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        }
        public static object ByteArrayToObject(this byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                // The bytes are copied in and the stream is rewound to 0, because Deserialize
                // reads from the current position.
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                var obj = binForm.Deserialize(memStream);
                return obj;
            }
        }
        /// <summary>
        /// Returns the datetime of the last assembly build
        /// </summary>
        public static string BuildDate
        {
            get
            {
                // In the PE format the 32-bit value at offset 60 gives the PE header's offset, and
                // the linker timestamp lies 8 bytes after it; if that value reads 128, the seconds
                // are read at 136.
                const int c_PeHeaderOffset = 60;
                const int c_LinkerTimestampOffset = 8;

                var b = new byte[2048];

                // FileShare.ReadWrite lets the file of the running executable be opened. Only the
                // first 2048 bytes are read, so the header must lie within them.
                using (var fs = new System.IO.FileStream(Application.ExecutablePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    fs.Read(b, 0, 2048);
                }
                var i = BitConverter.ToInt32(b, c_PeHeaderOffset);
                // The timestamp counts seconds since the Unix epoch.
                var Seconds = BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
                var Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // d keeps UTC kind and is formatted in the current culture without conversion, so
                // the text shows UTC time.
                var d = Epoch.AddSeconds(Seconds);
                return d.ToString();
            }
        }

        #region "Error Handling"
        public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

        public static event ErrorEventHandler OnError;

        /// <summary>
        /// Both overloads do nothing when no handler is attached; the shorter one passes an empty
        /// Details string.
        /// </summary>
        public static void Error(object sender, ErrorLevel Level, string Message, string Details)
        {
            OnError?.Invoke(sender, new ErrorEventArgs(Level, Message, Details));
        }

        public static void Error(object sender, ErrorLevel Level, string Message)
        {
            OnError?.Invoke(sender, new ErrorEventArgs(Level, Message, string.Empty));
        }

        #endregion

        public static Benutzer CurrentUser { get; set; }
        public static Guid AdminGroupId { get; set; }
        public static Form CurrentForm { get; set; }

        /// <summary>
        /// Rotates one step per loop: bits 0 returns src unchanged and bits 8 returns the original
        /// byte.
        /// </summary>
        public static byte ROR(this byte src, byte bits)
        {
            for (int i = 0; i < bits; i++)
            {
                src = src.ROR();
            }
            return src;
        }

        public static byte ROR(this byte src)
        {
            // The low bit wraps to the top while the rest shift down: 0x03 (00000011) becomes 0x81
            // (10000001).
            return (byte)((src >> 1 & 0x7f) | ((src & 1) << 7));
        }
        public static byte ROL(this byte src, byte bits)
        {
            for (int i = 0; i < bits; i++)
            {
                src = src.ROL();
            }
            return src;
        }

        public static byte ROL(this byte src)
        {
            // The top bit wraps to the bottom: 0x81 becomes 0x03, undoing one ROR step.
            return (byte)(((src << 1) & 0xfe) | (src & 0x80) >> 7);
        }

        /// <summary>
        /// Always encodes as PNG, whatever the image's source format, so ImageToB64Uri's data URI
        /// also holds PNG bytes.
        /// </summary>
        public static string ToBase64(this Image i)
        {
            String encodedData = string.Empty;

            using (MemoryStream tmpStream = new MemoryStream())
            {
                i.Save(tmpStream, ImageFormat.Png);
                encodedData = Convert.ToBase64String(tmpStream.ToArray());
            }
            return encodedData;
        }
        public static byte[] ToBinary(this Image i)
        {
            using (MemoryStream tmpStream = new MemoryStream())
            {
                i.Save(tmpStream, ImageFormat.Png);
                return tmpStream.ToArray();
            }
        }

        public static string ImageToB64Uri(this Image i)
        {
            String encodedData = ToBase64(i);
            return "data:image/png;base64," + encodedData;
        }

        /// <summary>
        /// An empty string yields a blank 1x1 bitmap instead of failing; text that is not valid
        /// Base64 makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public static Image FromBase64String(this String base64)
        {
            byte[] binaryData = Convert.FromBase64String(base64);
            Image i = new Bitmap(1, 1);

            if (binaryData.Length > 0)
            {
                // The image keeps reading from this stream, so it must stay open for the image's lifetime.
                MemoryStream memstr = new MemoryStream(binaryData);
                i = Image.FromStream(memstr);
            }
            return i;
        }

        #region Browser Control Emulation
        /// <summary>
        /// Sets a DWORD under the current user's FEATURE_BROWSER_EMULATION key for exename, which
        /// defaults to the running executable's file name. An existing value is left untouched and
        /// uninstall removes it; every error is swallowed, including deleting an absent value.
        /// </summary>
        public static void EnsureBrowserEmulationEnabled(String exename = "", bool uninstall = false)
        {
            if (exename == "")
            {
                exename = new FileInfo(Application.ExecutablePath).Name;
            }

            try
            {
                using (var registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                        @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                {
                    if(!uninstall)
                    {
                        var value = registryKey.GetValue(exename);

                        if (value == null)
                        {
                            registryKey.SetValue(
                                exename, 11001, Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    } else {
                        registryKey.DeleteValue(exename);
                    }
                    
                }
            }
            catch
            {

            }
        }
        #endregion

        public static class SyncResult
        {
            /// <summary>
            /// True when at least one flag is false; every flag starts false, so this stays true
            /// until each table has been marked successful.
            /// </summary>
            public static bool AnyFailed
            {
                get
                {
                    return (Anlagenkonfiguation && 
                            Artikel &&
                            BarkaufArt && 
                            Benutzer && 
                            Benutzergruppe && 
                            Beton && 
                            Dokument &&
                            ECBeleg && 
                            ExtendedBeton && 
                            ExtendedBetonComponent && 
                            Feiertag && 
                            Gebühren && 
                            GebührenArtikel && 
                            Komponente && 
                            Kunde && 
                            MaschinenMixProtokoll && 
                            Model && 
                            ProduktKategorie && 
                            ProduktKategorien && 
                            Rabattsatz &&
                            RabattsatzArtikel && 
                            RabattsatzKunde && 
                            Rechnung && 
                            Staffelpreis && 
                            Warenkorb 
                            && WarenkorbPosten) == false;
                }
            }
            /// <summary>
            /// Starts at DateTime.MinValue. It is not volatile, because C# does not allow volatile
            /// on a DateTime field.
            /// </summary>
            public static DateTime LastSuccessful = DateTime.MinValue;

            /// <summary>
            /// Each table has a success flag and a message; volatile makes a write from one thread
            /// visible to readers on others without locking.
            /// </summary>
            public static volatile bool Anlagenkonfiguation = false; 
            public static volatile string AnlagenkonfiguationMessage = "";
            public static volatile bool Artikel = false;         
            public static volatile string ArtikelMessage = "";
            public static volatile bool BarkaufArt = false;
            public static volatile string BarkaufArtMessage = "";
            public static volatile bool Benutzer = false;
            public static volatile string BenutzertMessage = "";
            public static volatile bool Benutzergruppe = false;
            public static volatile string BenutzergruppeMessage = "";
            public static volatile bool Beton = false;
            public static volatile string BetonMessage = "";
            public static volatile bool Dokument = false;
            public static volatile string DokumentMessage = "";
            public static volatile bool ECBeleg = false;
            public static volatile string ECBelegMessage = "";
            public static volatile bool ExtendedBeton = false;
            public static volatile string ExtendedBetonMessage = "";
            public static volatile bool ExtendedBetonComponent = false;
            public static volatile string ExtendedBetonComponentMessage = "";
            public static volatile bool Feiertag = false;
            public static volatile string FeiertagMessage = "";
            public static volatile bool Gebühren = false;
            public static volatile string GebührenMessage = "";
            public static volatile bool GebührenArtikel = false;
            public static volatile string GebührenArtikelMessage = "";
            public static volatile bool Komponente = false;
            public static volatile string KomponenteMessage = "";
            public static volatile bool Kunde = false;
            public static volatile string KundeMessage = "";
            public static volatile bool MaschinenMixProtokoll = false;
            public static volatile string MaschinenMixProtokollMessage = "";
            public static volatile bool Model = false;
            public static volatile string ModelMessage = "";
            public static volatile bool ProduktKategorie = false;
            public static volatile string ProduktKategorieMessage = "";
            public static volatile bool ProduktKategorien = false;
            public static volatile string ProduktKategorienMessage = "";
            public static volatile bool Rabattsatz = false;
            public static volatile string RabattsatzMessage = "";
            public static volatile bool RabattsatzArtikel = false;
            public static volatile string RabattsatzArtikelMessage = "";
            public static volatile bool RabattsatzKunde = false;
            public static volatile string RabattsatzKundeMessage = "";
            public static volatile bool Rechnung = false;
            public static volatile string RechnungMessage = "";
            public static volatile bool Staffelpreis = false;
            public static volatile string StaffelpreisMessage = "";
            public static volatile bool Warenkorb = false;
            public static volatile string WarenkorbMessage = "";
            public static volatile bool WarenkorbPosten = false;
            public static volatile string WarenkorbPostenMessage = "";
        }

        public static ProgressHandlingFormInterface ProgressForm { get; set; } = null;
        /// <summary>
        /// Volatile, so a change made by one thread is seen by the others.
        /// </summary>
        public static volatile bool ForeGroundBlocked = false;

        /// <summary>
        /// Fixed install paths of two external programs, held as mutable static fields.
        /// </summary>
        public static string AnyDeskPath = @"C:\Program Files (x86)\AnyDesk\AnyDesk.exe";
        public static string HeidiPath = @"C:\Program Files\HeidiSQL\heidisql.exe";
        public static string SupportPassword = "<SUPPORT_PASSWORD>";
    }
}
