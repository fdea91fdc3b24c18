/*
 * Stores the program's settings as values under one per-user registry tree, with one nested class
 * per settings group, each bound to its own subkey. Every group derives from Configuration, whose
 * constructor creates the subkey when needed and records its hive-qualified path. Its typed Get
 * and Set helpers map .NET types onto registry value types: DWORD for bool and int, QWORD for
 * long, binary for byte arrays, and text for everything else. Typed getters write their default
 * back when a value is absent, so reading a setting also creates it. Static properties hold one
 * shared instance per group, built during type initialization. The static Dump and Restore methods
 * pass the whole tree through reg.exe.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

namespace Valnezo
{
    /// <summary>
    /// Klasse zum Lesen/Speichern von Registry-Keys
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Root of every group's subkey, relative to HKEY_CURRENT_USER. Static field and
        /// auto-property initializers run in textual order, and the group instances created further
        /// down read this field in their constructors. It therefore has to stay above them; if it
        /// were placed below, those constructors would read null instead of the root path.
        /// </summary>
        private static string BasePath = @"Software\Valnezo\Quasimix";

        /// <summary>
        /// Exports the whole tree under BasePath to targetFile through reg.exe EXPORT. The export
        /// includes every group subkey, because all of them are nested under BasePath. The /y
        /// switch overwrites an existing file without prompting. The call blocks until reg.exe
        /// exits, and its exit code is not read, so the caller learns nothing about whether the
        /// export succeeded.
        /// </summary>
        public static void Dump(string targetFile)
        {
            // UseShellExecute must be false for CreateNoWindow to take effect, so reg.exe runs
            // directly as a hidden console process instead of through the shell.
            ProcessStartInfo info = new ProcessStartInfo();
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.FileName = "reg.exe";

            // Double quotes are stripped so the path cannot leave its quoted argument, and a null
            // path becomes an empty one. Example: C:\tmp\a"b.reg produces the arguments EXPORT
            // "HKEY_CURRENT_USER\<BasePath>" "C:\tmp\ab.reg" /y.
            info.Arguments = string.Format("EXPORT \"HKEY_CURRENT_USER\\{0}\" \"{1}\" /y", BasePath, (targetFile ?? "").Replace("\"", ""));
            Process p = new Process();
            p.StartInfo = info;
            p.Start();
            // Waiting before Close means the export file is complete when Dump returns. Close only
            // releases the process handle; it does not end reg.exe.
            p.WaitForExit();
            p.Close();
        }


        /// <summary>
        /// Imports a .reg file through reg.exe IMPORT. The keys written are whatever the file
        /// names, so a file produced by Dump recreates the values under BasePath. Existing group
        /// instances need no refresh afterwards, because every getter reads the registry on each
        /// call rather than caching a value.
        /// </summary>
        public static void Restore(string targetFile)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.FileName = "reg.exe";

            // Quotes are stripped as in Dump, and a null path turns into IMPORT "", which reg.exe
            // has no file to import from.
            info.Arguments = string.Format("IMPORT \"{0}\"", (targetFile ?? "").Replace("\"", ""));
            Process p = new Process();
            p.StartInfo = info;
            p.Start();
            // Blocks until the import has finished. As with Dump, the exit code is not checked.
            p.WaitForExit();
            p.Close();
        }

        /// <summary>
        /// Binds the instance to BasePath plus an optional component subkey and creates that subkey
        /// if it does not exist. Example: component Druck\Lieferscheine yields
        /// HKEY_CURRENT_USER\&lt;BasePath&gt;\Druck\Lieferscheine. A null or empty component binds
        /// to BasePath itself, as CoreConfiguration does. Multi-level components work because
        /// CreateSubKey creates every missing level of the path.
        /// </summary>
        public Configuration(string component)
        {
            var newBasePath = BasePath;
            // IsNullOrEmpty treats null and "" alike, so neither adds a trailing backslash to the
            // path.
            if (!String.IsNullOrEmpty(component))
            {
                newBasePath = BasePath + @"\" + component;
            }

            // Opens the current-user hive explicitly in the 64-bit registry view for the existence
            // check and the creation that follow.
            var localMachine = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);

            // Opened writable only to test whether the subkey exists; a null result means it is
            // absent.
            var key = localMachine.OpenSubKey(newBasePath, true);
            if (key == null)
            {
                // Runs only when the key is absent, so constructing an instance never touches
                // values that already exist. The returned key is not kept by the instance.
                localMachine.CreateSubKey(newBasePath);
            }

            // Stored as a hive-qualified string because the static Registry.GetValue and
            // Registry.SetValue calls used by every accessor take a key name rather than an open
            // RegistryKey.
            registryKey = @"HKEY_CURRENT_USER\" + newBasePath;
        }

        /// <summary>
        /// Full path of this group's key. It is set once in the constructor, and every getter and
        /// setter of the instance reads it.
        /// </summary>
        public string registryKey { get; private set; }

        /// <summary>
        /// Untyped read that returns defaultValue when the value name is absent. Unlike the typed
        /// getters below, it writes nothing back.
        /// </summary>
        protected object Get(string key, object defaultValue)
        {
            return Registry.GetValue(registryKey, key, defaultValue);
        }

        /// <summary>
        /// Untyped write that every typed Set overload funnels into; kind decides the registry
        /// value type. Registry.SetValue creates the key path if it has been deleted since
        /// construction.
        /// </summary>
        protected void Set(string key, object value, RegistryValueKind kind)
        {
            Registry.SetValue(registryKey, key, value, kind);
        }

        /// <summary>
        /// Reads a boolean stored as a DWORD. An absent value, or an absent key, makes
        /// Registry.GetValue return the null passed in, so the default is written and returned. A
        /// present value must unbox to int: any positive number gives true, while 0 and negative
        /// numbers give false. A value of any other registry type throws InvalidCastException.
        /// </summary>
        public bool GetBool(string key, bool defaultValue = false)
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                // Overload resolution picks Set(string, bool), so the seeded value is the DWORD 1
                // or 0 that the cast below expects.
                Set(key, defaultValue);
                return defaultValue;
            }
            // Example: a stored DWORD 5 reads as true, and a stored 0 reads as false.
            return (int)value > 0;
        }

        /// <summary>
        /// Booleans are stored as DWORD 1 or 0, which is the form GetBool parses.
        /// </summary>
        public void Set(string key, bool value)
        {
            Set(key, value ? 1 : 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Uses the same read-or-seed pattern as GetBool. A present value must be a DWORD, which
        /// Registry.GetValue returns as a boxed int. Unboxing to int fails for any other type,
        /// including a QWORD or a string.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0)
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                // Resolves to Set(string, int), so the default is seeded as a DWORD.
                Set(key, defaultValue);
                return defaultValue;
            }
            return (int)value;
        }

        /// <summary>
        /// Stores the value as a DWORD, the only type GetInt can unbox.
        /// </summary>
        public void Set(string key, int value)
        {
            Set(key, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Expects a QWORD, which Registry.GetValue returns as a boxed long. A value written by the
        /// int setter is a DWORD and fails this unbox, so a given value name must always be written
        /// and read with the same width.
        /// </summary>
        public long GetLong(string key, long defaultValue = 0)
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                // Resolves to Set(string, long), so the default is seeded as a QWORD.
                Set(key, defaultValue);
                return defaultValue;
            }
            return (long)value;
        }

        /// <summary>
        /// Stores the value as a QWORD, which matches GetLong's unbox.
        /// </summary>
        public void Set(string key, long value)
        {
            Set(key, value, RegistryValueKind.QWord);
        }

        /// <summary>
        /// Returns the stored text. An absent value is seeded with defaultValue, so a default
        /// computed at call time (a new GUID, the current culture, another setting) is frozen by
        /// the first read and later reads return the stored copy. A value of a non-string registry
        /// type fails the cast.
        /// </summary>
        public string GetString(string key, string defaultValue = "")
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                Set(key, defaultValue);
                return defaultValue;
            }
            return (string)value;
        }

        /// <summary>
        /// Strings are stored as REG_SZ. The DateTime, float and decimal setters below also store
        /// their values as text through this kind.
        /// </summary>
        public void Set(string key, string value)
        {
            Set(key, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Dates are kept as text. If the value is absent, or its text cannot be parsed, the
        /// default is written back and returned, so a damaged entry is repaired on the next read.
        /// Example: stored text "not a date" fails TryParse, is replaced by the default's text, and
        /// the default is returned.
        /// </summary>
        public DateTime GetDateTime(string key, DateTime defaultValue = new DateTime())
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                Set(key, defaultValue);
                return defaultValue;
            }
            DateTime result;
            // The cast throws if the value has a non-string type. TryParse uses the current thread
            // culture, which is the same culture Set(string, DateTime) formatted with.
            var parsed = DateTime.TryParse((string)value, out result);
            if (!parsed)
            {
                // Overwrites the unparseable text, so the next read finds a valid date.
                Set(key, defaultValue);
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// ToString() uses the current culture's general date and time format, which has no time
        /// zone and no fraction of a second. Reading the text back depends on the same culture, and
        /// sub-second precision is lost on the round trip.
        /// </summary>
        public void Set(string key, DateTime value)
        {
            Set(key, value.ToString(), RegistryValueKind.String);
        }

        /// <summary>
        /// Floats are stored as text rather than as a registry number. Reading follows the same
        /// parse-or-reseed path as GetDateTime. Example: under a culture with a decimal comma,
        /// stored text "20,5" parses to 20.5f.
        /// </summary>
        public float GetFloat(string key, float defaultValue = 0)
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                Set(key, defaultValue);
                return defaultValue;
            }
            float result;
            var parsed = float.TryParse((string)value, out result);
            if (!parsed)
            {
                // Unparseable text is replaced by the default's text, in the same way as for
                // dates.
                Set(key, defaultValue);
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// ToString uses the current culture, so the decimal separator in the stored text follows
        /// that culture.
        /// </summary>
        public void Set(string key, float value)
        {
            Set(key, value.ToString(), RegistryValueKind.String);
        }

        /// <summary>
        /// Decimals are stored as text, so a value written by Set under the same culture
        /// round-trips digit for digit, with no binary rounding. Absent or unparseable text is
        /// replaced by the default. Example: the default 80 is stored as "80" and read back as 80.
        /// </summary>
        public decimal GetDecimal(string key, decimal defaultValue = new decimal())
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                Set(key, defaultValue);
                return defaultValue;
            }
            decimal result;
            var parsed = decimal.TryParse((string)value, out result);
            if (!parsed)
            {
                Set(key, defaultValue);
                return defaultValue;
            }
            return result;
        }

        public void Set(string key, decimal value)
        {
            // Decimal ToString keeps trailing zeros from the value's scale, so 80.50m is stored as
            // "80.50" in an invariant-like culture.
            Set(key, value.ToString(), RegistryValueKind.String);
        }

        /// <summary>
        /// Reads raw bytes stored as REG_BINARY, which Registry.GetValue returns as byte[]. A null
        /// default is returned without writing anything, because there is nothing to store. A
        /// non-null default is seeded in the same way as the other types.
        /// </summary>
        public byte[] GetBinary(string key, byte[] defaultValue = default)
        {
            var value = Registry.GetValue(registryKey, key, null);
            if (value == null)
            {
                if (defaultValue != null)
                {
                    Set(key, defaultValue);
                }
                return defaultValue;
            }
            // A value of any non-binary type fails this cast.
            return (byte[])value;
        }

        /// <summary>
        /// Stored as REG_BINARY; a null array reaches Registry.SetValue, which throws
        /// ArgumentNullException.
        /// </summary>
        public void Set(string key, byte[] value)
        {
            Set(key, value, RegistryValueKind.Binary);
        }

        /// <summary>
        /// Turns an int-to-string dictionary into a flat XML text that fits in one string value.
        /// Each entry becomes a Key element: the integer goes in its value attribute, and the text
        /// goes in a single Value child. Example: {7: "a&lt;b"} becomes
        /// &lt;DictionaryIntString&gt;&lt;Key
        /// value="7"&gt;&lt;Value&gt;a&amp;lt;b&lt;/Value&gt;&lt;/Key&gt;&lt;/DictionaryIntString&gt;.
        /// </summary>
        public string Serialize(Dictionary<Int32, string> classObject)
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();
            strB.Append("<DictionaryIntString>");
            // Entries appear in the dictionary's enumeration order. A null dictionary throws here,
            // before any text is produced.
            foreach (Int32 key in classObject.Keys)
            {
                strB.Append($"<Key value=\"{key}\">");
                // Only the text is escaped; SecurityElement.Escape replaces the XML special
                // characters so the document stays well formed.
                strB.Append($"<Value>{System.Security.SecurityElement.Escape(classObject[key])}</Value></Key>");
            }
            strB.Append("</DictionaryIntString>");
            return strB.ToString();
        }

        /// <summary>
        /// Reverses Serialize. Every Key element anywhere in the document adds one entry: the
        /// attribute parsed as int is the key, and the text of the first child, unescaped by the
        /// XML parser, is the value. output is assigned before parsing, so callers always get a
        /// non-null dictionary. Any exception stops the loop and keeps the entries read so far:
        /// empty or malformed input, a missing attribute or child, a non-numeric key, or a
        /// duplicate key.
        /// </summary>
        public void Deserialize(String input, out Dictionary<Int32, String> output)
        {
            output = new Dictionary<int, String>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the input.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(input);

                // The root element's name is not checked, so a document from the int-to-int
                // Serialize is read here as well.
                foreach (XmlNode node in xmlDoc.GetElementsByTagName("Key"))
                {
                    // Add, unlike the indexer, throws on a repeated key. The catch below then ends
                    // reading at the second occurrence.
                    output.Add(Int32.Parse(node.Attributes["value"].InnerText), node.FirstChild.InnerText);

                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the same layout as the string variant, under a DictionaryIntInt root and without
        /// escaping, since both sides are integers. Example: {3: 7, 5: 1} becomes
        /// &lt;DictionaryIntInt&gt;&lt;Key
        /// value="3"&gt;&lt;Value&gt;7&lt;/Value&gt;&lt;/Key&gt;&lt;Key
        /// value="5"&gt;&lt;Value&gt;1&lt;/Value&gt;&lt;/Key&gt;&lt;/DictionaryIntInt&gt;.
        /// </summary>
        public string Serialize(Dictionary<Int32, Int32> classObject)
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();
            strB.Append("<DictionaryIntInt>");
            foreach (Int32 key in classObject.Keys)
            {
                strB.Append($"<Key value=\"{key}\">");
                strB.Append($"<Value>{classObject[key]}</Value></Key>");
            }
            strB.Append("</DictionaryIntInt>");
            return strB.ToString();
        }

        /// <summary>
        /// Works like the string overload, except that the Value text must also parse as int. The
        /// first failure stops the loop and leaves only the entries read before it. Example: input
        /// "" makes LoadXml throw, and the result is an empty dictionary.
        /// </summary>
        public void Deserialize(String input, out Dictionary<Int32, Int32> output)
        {
            output = new Dictionary<int, Int32>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(input);

                foreach (XmlNode node in xmlDoc.GetElementsByTagName("Key"))
                {
                    // A non-numeric Value throws FormatException here, and that exception is
                    // swallowed by the catch below.
                    output.Add(Int32.Parse(node.Attributes["value"].InnerText), Int32.Parse(node.FirstChild.InnerText));

                }
            }
            catch { }
        }

        /// <summary>
        /// One shared tree of saved form settings, created during Configuration's type
        /// initialization together with the other static groups below. Only code inside
        /// Configuration can replace it.
        /// </summary>
        public static SavedFormDataConfiguration SavedFormData { get; private set; } = new SavedFormDataConfiguration();

        /// <summary>
        /// This class is not bound to a registry key itself. It only groups the export-form
        /// configurations, and each of those derives from Configuration and owns a subkey under
        /// SavedFormData\KasseAdministration.
        /// </summary>
        public class SavedFormDataConfiguration
        {
            public SavedFormDataConfiguration()
            {
                // Creating this object creates the KasseAdministration group, whose constructor in
                // turn creates the subkeys of all four export forms.
                KasseAdministration = new KasseAdministrationConfiguration();
            }

            public KasseAdministrationConfiguration KasseAdministration { get; }

            /// <summary>
            /// Holds one settings object per export form. The four forms share value names such as
            /// perPage and MinDate, but each one writes to its own subkey, so the same name is
            /// stored separately per form.
            /// </summary>
            public class KasseAdministrationConfiguration
            {
                /// <summary>
                /// Each constructor call creates its form's subkey if it does not exist, so all
                /// four subkeys exist once this constructor returns.
                /// </summary>
                public KasseAdministrationConfiguration()
                {
                    RechnungenExportForm = new RechnungenExportFormConfiguration();
                    KassenbuchExportForm = new KassenbuchExportFormConfiguration();
                    KundenExportForm = new KundenExportFormConfiguration();
                    ProdukteExportForm = new ProdukteExportFormConfiguration();
                }

                public RechnungenExportFormConfiguration RechnungenExportForm { get; }
                public KassenbuchExportFormConfiguration KassenbuchExportForm { get; }
                public KundenExportFormConfiguration KundenExportForm { get; }
                public ProdukteExportFormConfiguration ProdukteExportForm { get; }

                /// <summary>
                /// Settings of one export form, stored under
                /// SavedFormData\KasseAdministration\RechnungenExportForm below BasePath.
                /// </summary>
                public class RechnungenExportFormConfiguration : Configuration
                {
                    public RechnungenExportFormConfiguration() : base(@"SavedFormData\KasseAdministration\RechnungenExportForm") { }

                    /// <summary>
                    /// Exposed as decimal but stored as a DWORD int. The setter's explicit
                    /// conversion truncates toward zero, so 25.9 is stored as 25, and a value
                    /// outside the int range throws OverflowException. The getter widens the int
                    /// back to decimal, and the first read seeds 50.
                    /// </summary>
                    public decimal perPage
                    {
                        get
                        {
                            return GetInt("perPage", 50);
                        }
                        set
                        {
                            Set("perPage", (int)value);
                        }
                    }
                    /// <summary>
                    /// The default DateTime.MinValue marks an unset lower bound. The first read
                    /// writes its text, so the value then exists in the registry holding that date.
                    /// </summary>
                    public DateTime MinDate
                    {
                        get
                        {
                            return GetDateTime("minDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("minDate", value);
                        }
                    }
                    /// <summary>
                    /// Also defaults to DateTime.MinValue rather than MaxValue, so a range that was
                    /// never set has both bounds equal.
                    /// </summary>
                    public DateTime MaxDate
                    {
                        get
                        {
                            return GetDateTime("maxDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("maxDate", value);
                        }
                    }
                    /// <summary>
                    /// Stored as a DWORD, with 0 seeded on first read.
                    /// </summary>
                    public int Type
                    {
                        get
                        {
                            return GetInt("type", 0);
                        }
                        set
                        {
                            Set("type", value);
                        }
                    }

                    /// <summary>
                    /// Stored as text under customer2. On the first read, GetString seeds an empty
                    /// string, Guid.Parse("") throws FormatException, and the catch yields
                    /// Guid.Empty. Any exception inside the try, including unparseable text or a
                    /// non-string value, gives the same result, so this getter does not throw
                    /// because of stored content.
                    /// </summary>
                    public Guid Customer
                    {
                        get
                        {
                            try
                            {
                                return Guid.Parse(GetString("customer2", ""));
                            }
                            catch { }
                            return Guid.Empty;
                        }
                        set
                        {
                            // ToString() writes the hyphenated default format, which Guid.Parse
                            // accepts on the next read.
                            Set("customer2", value.ToString());
                        }
                    }
                    /// <summary>
                    /// Defaults to the current user's Desktop folder path as resolved at the first
                    /// read. That path is then stored, so later reads return it even if the Desktop
                    /// location changes.
                    /// </summary>
                    public string LastSaveDir
                    {
                        get
                        {
                            return GetString("lastSavedir", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                        }
                        set
                        {
                            Set("lastSavedir", value);
                        }
                    }
                }

                /// <summary>
                /// Uses the same layout as the invoice export form but has no Type property, and is
                /// stored under its own KassenbuchExportForm subkey.
                /// </summary>
                public class KassenbuchExportFormConfiguration : Configuration
                {
                    public KassenbuchExportFormConfiguration() : base(@"SavedFormData\KasseAdministration\KassenbuchExportForm") { }

                    /// <summary>
                    /// Same decimal-to-int conversion and default of 50 as the other forms. The
                    /// stored value is independent of theirs because the subkey differs.
                    /// </summary>
                    public decimal perPage
                    {
                        get
                        {
                            return GetInt("perPage", 50);
                        }
                        set
                        {
                            Set("perPage", (int)value);
                        }
                    }
                    /// <summary>
                    /// Same MinValue default and text storage as the invoice form's MinDate, but
                    /// kept in this form's subkey.
                    /// </summary>
                    public DateTime MinDate
                    {
                        get
                        {
                            return GetDateTime("minDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("minDate", value);
                        }
                    }
                    public DateTime MaxDate
                    {
                        get
                        {
                            return GetDateTime("maxDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("maxDate", value);
                        }
                    }

                    /// <summary>
                    /// Also reads customer2, but in this form's own subkey. A text that does not
                    /// parse yields Guid.Empty, exactly as in the invoice form.
                    /// </summary>
                    public Guid Customer
                    {
                        get
                        {
                            try
                            {
                                return Guid.Parse(GetString("customer2", ""));
                            }
                            catch { }
                            return Guid.Empty;
                        }
                        set
                        {
                            Set("customer2", value.ToString());
                        }
                    }
                    /// <summary>
                    /// The Desktop default is resolved and frozen separately for this form at its
                    /// first read.
                    /// </summary>
                    public string LastSaveDir
                    {
                        get
                        {
                            return GetString("lastSavedir", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                        }
                        set
                        {
                            Set("lastSavedir", value);
                        }
                    }
                }

                /// <summary>
                /// Settings of the customer export form. Here Customer is an int stored as a DWORD
                /// under the value name customer, unlike the GUID that the invoice and cash-book
                /// forms keep under customer2.
                /// </summary>
                public class KundenExportFormConfiguration : Configuration
                {
                    public KundenExportFormConfiguration() : base(@"SavedFormData\KasseAdministration\KundenExportForm") { }

                    public decimal perPage
                    {
                        get
                        {
                            return GetInt("perPage", 50);
                        }
                        set
                        {
                            Set("perPage", (int)value);
                        }
                    }
                    public DateTime MinDate
                    {
                        get
                        {
                            return GetDateTime("minDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("minDate", value);
                        }
                    }
                    public DateTime MaxDate
                    {
                        get
                        {
                            return GetDateTime("maxDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("maxDate", value);
                        }
                    }
                    /// <summary>
                    /// An int with 0 seeded on first read. It does not share storage with the
                    /// customer2 GUID used by the other forms, even where both exist.
                    /// </summary>
                    public int Customer
                    {
                        get
                        {
                            return GetInt("customer", 0);
                        }
                        set
                        {
                            Set("customer", value);
                        }
                    }
                    public string LastSaveDir
                    {
                        get
                        {
                            return GetString("lastSavedir", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                        }
                        set
                        {
                            Set("lastSavedir", value);
                        }
                    }
                }

                /// <summary>
                /// Settings of the product export form under the ProdukteExportForm subkey. It has
                /// the same properties as the customer export form.
                /// </summary>
                public class ProdukteExportFormConfiguration : Configuration
                {
                    public ProdukteExportFormConfiguration() : base(@"SavedFormData\KasseAdministration\ProdukteExportForm") { }

                    /// <summary>
                    /// Truncates on write and seeds 50 on first read, like the other forms'
                    /// perPage.
                    /// </summary>
                    public decimal perPage
                    {
                        get
                        {
                            return GetInt("perPage", 50);
                        }
                        set
                        {
                            Set("perPage", (int)value);
                        }
                    }
                    public DateTime MinDate
                    {
                        get
                        {
                            return GetDateTime("minDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("minDate", value);
                        }
                    }
                    public DateTime MaxDate
                    {
                        get
                        {
                            return GetDateTime("maxDate", DateTime.MinValue);
                        }
                        set
                        {
                            Set("maxDate", value);
                        }
                    }
                    /// <summary>
                    /// Same DWORD customer value as in the customer export form, kept in this
                    /// form's own subkey.
                    /// </summary>
                    public int Customer
                    {
                        get
                        {
                            return GetInt("customer", 0);
                        }
                        set
                        {
                            Set("customer", value);
                        }
                    }
                    /// <summary>
                    /// Desktop default frozen at the first read, as in the other forms.
                    /// </summary>
                    public string LastSaveDir
                    {
                        get
                        {
                            return GetString("lastSavedir", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                        }
                        set
                        {
                            Set("lastSavedir", value);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Shared instance for the synchronisation switches, kept under the Synchronisation subkey.
        /// </summary>
        public static SyncConfiguration Sync { get; private set; } = new SyncConfiguration();
        /// <summary>
        /// Each switch is a DWORD read through GetBool, and most default to false. A few take their
        /// default from another switch's current value. If the source switch is enabled before the
        /// dependent switch is first read, the dependent switch starts out enabled too.
        /// </summary>
        public class SyncConfiguration : Configuration
        {
            public SyncConfiguration()
                : base("Synchronisation") { }

            /// <summary>
            /// Seeded as 0 on first read, so the value exists in the registry from then on.
            /// </summary>
            public bool syncUsers
            {
                get
                {
                    return GetBool("syncUsers", false);
                }
                set
                {
                    Set("syncUsers", value);
                }
            }

            public bool syncOrders
            {
                get
                {
                    return GetBool("syncOrders", false);
                }
                set
                {
                    Set("syncOrders", value);
                }
            }

            public bool syncBills
            {
                get
                {
                    return GetBool("syncBills", false);
                }
                set
                {
                    Set("syncBills", value);
                }
            }

            public bool syncCarts
            {
                get
                {
                    return GetBool("syncCarts", false);
                }
                set
                {
                    Set("syncCarts", value);
                }
            }

            /// <summary>
            /// Defaults to the current value of syncCarts. The argument is evaluated on every read,
            /// so the syncCarts getter runs, and may seed its own value, even when syncDokumente
            /// already exists. Example: syncCarts is stored as 1 and syncDokumente is absent, so
            /// syncDokumente is written as 1 and true is returned. After that, changes to syncCarts
            /// no longer affect it.
            /// </summary>
            public bool syncDokumente
            {
                get
                {
                    // The syncCarts getter is evaluated before GetBool runs, so its value is read
                    // regardless of whether syncDokumente is stored.
                    return GetBool("syncDokumente", syncCarts);
                }
                set
                {
                    Set("syncDokumente", value);
                }
            }

            public bool syncInvoices
            {
                get
                {
                    return GetBool("syncInvoices", false);
                }
                set
                {
                    Set("syncInvoices", value);
                }
            }

            public bool syncProducts
            {
                get
                {
                    return GetBool("syncProducts", false);
                }
                set
                {
                    Set("syncProducts", value);
                }
            }

            public bool syncBeton
            {
                get
                {
                    return GetBool("syncBeton", false);
                }
                set
                {
                    Set("syncBeton", value);
                }
            }

            public bool syncStaffelpreise
            {
                get
                {
                    return GetBool("syncStaffelpreise", false);
                }
                set
                {
                    Set("syncStaffelpreise", value);
                }
            }

            /// <summary>
            /// Defaults to syncStaffelpreise as it is at the first read, and then keeps its own
            /// stored value. Registry value names are Unicode, so the umlaut is stored as written.
            /// </summary>
            public bool syncRabattsätze
            {
                get
                {
                    return GetBool("syncRabattsätze", syncStaffelpreise);
                }
                set
                {
                    Set("syncRabattsätze", value);
                }
            }

            public bool syncECBelege
            {
                get
                {
                    return GetBool("syncECBelege", false);
                }
                set
                {
                    Set("syncECBelege", value);
                }
            }

            /// <summary>
            /// Takes its default from the same switch as syncRabattsätze, so both start equal when
            /// each is first read while syncStaffelpreise is unchanged. After that they are set
            /// independently.
            /// </summary>
            public bool syncGebühren
            {
                get
                {
                    return GetBool("syncGebühren", syncStaffelpreise);
                }
                set
                {
                    Set("syncGebühren", value);
                }
            }

            public bool syncProduktkategorien
            {
                get
                {
                    return GetBool("syncProduktkategorien", false);
                }
                set
                {
                    Set("syncProduktkategorien", value);
                }
            }

            /// <summary>
            /// Defaults to syncProduktkategorien at its first read. Example: if
            /// syncProduktkategorien is 0 at that moment, the extended switch is seeded as 0 and
            /// stays 0 until it is set, even if syncProduktkategorien is later enabled.
            /// </summary>
            public bool syncProduktkategorienExtended
            {
                get
                {
                    return GetBool("syncProduktkategorienExtended", syncProduktkategorien);
                }
                set
                {
                    Set("syncProduktkategorienExtended", value);
                }
            }

            public bool syncBenutzer
            {
                get
                {
                    return GetBool("syncBenutzer", false);
                }
                set
                {
                    Set("syncBenutzer", value);
                }
            }

            /// <summary>
            /// One of the few switches that default to true, so it is on until it is explicitly
            /// cleared.
            /// </summary>
            public bool syncFeiertage
            {
                get
                {
                    return GetBool("syncFeiertage", true);
                }
                set
                {
                    Set("syncFeiertage", value);
                }
            }

            public bool syncBenutzergruppen
            {
                get
                {
                    return GetBool("syncBenutzergruppen", false);
                }
                set
                {
                    Set("syncBenutzergruppen", value);
                }
            }

            public bool syncAdditivPreis
            {
                get
                {
                    return GetBool("syncAdditivPreis", false);
                }
                set
                {
                    Set("syncAdditivPreis", value);
                }
            }

            public bool syncExtendedBeton
            {
                get
                {
                    return GetBool("syncExtendedBeton", false);
                }
                set
                {
                    Set("syncExtendedBeton", value);
                }
            }

            public bool syncZahlarten
            {
                get
                {
                    return GetBool("syncZahlarten", false);
                }
                set
                {
                    Set("syncZahlarten", value);
                }
            }

            public bool syncMischProtokoll
            {
                get
                {
                    return GetBool("syncMischProtokoll", false);
                }
                set
                {
                    Set("syncMischProtokoll", value);
                }
            }

            public bool syncQrCode
            {
                get
                {
                    return GetBool("syncQrCode", false);
                }
                set
                {
                    Set("syncQrCode", value);
                }
            }

            public bool syncDrucker
            {
                get
                {
                    return GetBool("syncDrucker", false);
                }
                set
                {
                    Set("syncDrucker", value);
                }
            }

            /// <summary>
            /// Defaults to syncDrucker at its first read, in the same way the other dependent
            /// switches follow their source.
            /// </summary>
            public bool syncTexts
            {
                get
                {
                    return GetBool("syncTexts", syncDrucker);
                }
                set
                {
                    Set("syncTexts", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for printing settings under the Druck subkey. Five sub-groups for
        /// specific document types live in their own subkeys below it.
        /// </summary>
        public static PrinterConfiguration Print { get; private set; } = new PrinterConfiguration();
        public class PrinterConfiguration : Configuration
        {
            /// <summary>
            /// base("Druck") runs first and creates the Druck key. Each sub-group constructor below
            /// then creates its own Druck\... subkey.
            /// </summary>
            public PrinterConfiguration() : base("Druck")
            {
                Lieferscheine = new LieferscheineConfiguration();
                Abholbelege = new AbholbelegeConfiguration();
                Sammelrechnung = new SammelrechnungConfiguration();
                Common = new CommonConfiguration();
                IdCard = new IdCardConfiguration();
            }

            /// <summary>
            /// The default depends on another group: it is 1 when Terminal.companyId is 12 and 0
            /// otherwise. Reading this property therefore also reads, and may seed, companyId. It
            /// relies on Terminal being assigned, which holds once Configuration's static
            /// initialization has finished, so it must not be read from a constructor that runs
            /// during that initialization.
            /// </summary>
            public int Layout
            {
                get
                {
                    return GetInt("Layout", Configuration.Terminal.companyId == 12 ? 1 : 0);
                }
                set
                {
                    Set("Layout", value);
                }
            }

            /// <summary>
            /// This flag is stored under Druck and is separate from Core.migrated, which is stored
            /// at the base key.
            /// </summary>
            public bool Migrated
            {
                get
                {
                    return GetBool("Migrated", false);
                }
                set
                {
                    Set("Migrated", value);
                }
            }

            /// <summary>
            /// Defaults to true, so it is on until it is cleared.
            /// </summary>
            public bool EnableWatchdog
            {
                get
                {
                    return GetBool("EnableWatchdog", true);
                }
                set
                {
                    Set("EnableWatchdog", value);
                }
            }

            /// <summary>
            /// A plain DWORD with a default of 120. It has no range check, so the setter also
            /// stores zero or negative values.
            /// </summary>
            public int WatchdogWaitTime
            {
                get
                {
                    return GetInt("WatchdogWaitTime", 120);
                }
                set
                {
                    Set("WatchdogWaitTime", value);
                }
            }

            /// <summary>
            /// DWORD default 180. Whatever relationship this value has to WatchdogWaitTime is not
            /// enforced here; each is stored independently.
            /// </summary>
            public int WatchdogLockTime
            {
                get
                {
                    return GetInt("WatchdogLockTime", 180);
                }
                set
                {
                    Set("WatchdogLockTime", value);
                }
            }

            /// <summary>
            /// DWORD default 5000, seeded on first read like the other watchdog values.
            /// </summary>
            public int WatchdogCheckInterval
            {
                get
                {
                    return GetInt("WatchdogCheckInterval", 5000);
                }
                set
                {
                    Set("WatchdogCheckInterval", value);
                }
            }

            public bool UsePrintHtml
            {
                get
                {
                    return GetBool("UsePrintHtml", false);
                }
                set
                {
                    Set("UsePrintHtml", value);
                }
            }

            /// <summary>
            /// One of several print switches under Druck that default to true.
            /// </summary>
            public bool PrintFullDate
            {
                get
                {
                    return GetBool("PrintFullDate", true);
                }
                set
                {
                    Set("PrintFullDate", value);
                }
            }

            public bool PrintPaymentNotice
            {
                get
                {
                    return GetBool("PrintPaymentNotice", true);
                }
                set
                {
                    Set("PrintPaymentNotice", value);
                }
            }

            public bool PrintDeliveryTimeTable
            {
                get
                {
                    return GetBool("PrintDeliveryTimeTable", false);
                }
                set
                {
                    Set("PrintDeliveryTimeTable", value);
                }
            }

            public bool PrintSenderField
            {
                get
                {
                    return GetBool("PrintSenderField", true);
                }
                set
                {
                    Set("PrintSenderField", value);
                }
            }

            /// <summary>
            /// Defaults to false. The text it refers to is stored separately in
            /// CertificationNotice.
            /// </summary>
            public bool PrintCertificationNotice
            {
                get
                {
                    return GetBool("PrintCertificationNotice", false);
                }
                set
                {
                    Set("PrintCertificationNotice", value);
                }
            }

            /// <summary>
            /// Text with an empty default, written on the first read.
            /// </summary>
            public string CertificationNotice
            {
                get
                {
                    return GetString("CertificationNotice", "");
                }
                set
                {
                    Set("CertificationNotice", value);
                }
            }

            /// <summary>
            /// These getter-only properties are assigned once in the constructor, and each one
            /// points at its own Druck subkey.
            /// </summary>
            public LieferscheineConfiguration Lieferscheine { get; }
            public AbholbelegeConfiguration Abholbelege { get; }
            public IdCardConfiguration IdCard { get; }
            public SammelrechnungConfiguration Sammelrechnung { get; }
            public CommonConfiguration Common { get; }

            /// <summary>
            /// Part of the group-wide settings stored directly under Druck. The Lieferscheine,
            /// Abholbelege and Sammelrechnung groups keep their own ExportDirectory in their
            /// subkeys, so these values do not overlap even though registry value names ignore
            /// case.
            /// </summary>
            public string exportDirectory
            {
                get
                {
                    return GetString("exportDirectory", "");
                }
                set
                {
                    Set("exportDirectory", value);
                }
            }
            public bool abholBonKurz
            {
                get
                {
                    return GetBool("abholBonKurz", false);
                }
                set
                {
                    Set("abholBonKurz", value);
                }
            }
            public bool exportDocuments
            {
                get
                {
                    return GetBool("exportDocuments", false);
                }
                set
                {
                    Set("exportDocuments", value);
                }
            }
            /// <summary>
            /// The bon copy printer switch and printer name are two separate values; the name in
            /// bonCopyPrinter is stored whether or not this switch is set.
            /// </summary>
            public bool bonCopyPrinterEnabled
            {
                get
                {
                    return GetBool("bonCopyPrinterEnabled", false);
                }
                set
                {
                    Set("bonCopyPrinterEnabled", value);
                }
            }
            public bool lieferscheinCopyPrinterEnabled
            {
                get
                {
                    return GetBool("lieferscheinCopyPrinterEnabled", false);
                }
                set
                {
                    Set("lieferscheinCopyPrinterEnabled", value);
                }
            }
            public bool printBon
            {
                get
                {
                    return GetBool("printBon", false);
                }
                set
                {
                    Set("printBon", value);
                }
            }
            public bool printLieferschein
            {
                get
                {
                    return GetBool("printLieferschein", false);
                }
                set
                {
                    Set("printLieferschein", value);
                }
            }
            /// <summary>
            /// Printer names are stored as plain text with an empty default. Nothing here checks
            /// that the named printer exists.
            /// </summary>
            public string bonCopyPrinter
            {
                get
                {
                    return GetString("bonCopyPrinter", "");
                }
                set
                {
                    Set("bonCopyPrinter", value);
                }
            }
            public string bonPrinter
            {
                get
                {
                    return GetString("bonPrinter", "");
                }
                set
                {
                    Set("bonPrinter", value);
                }
            }
            public string lieferscheinCopyPrinter
            {
                get
                {
                    return GetString("lieferscheinCopyPrinter", "");
                }
                set
                {
                    Set("lieferscheinCopyPrinter", value);
                }
            }
            public string lieferscheinPrinter
            {
                get
                {
                    return GetString("lieferscheinPrinter", "");
                }
                set
                {
                    Set("lieferscheinPrinter", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 0 and no range check, so negative counts can be stored.
            /// </summary>
            public int bonCopies
            {
                get
                {
                    return GetInt("bonCopies", 0);
                }
                set
                {
                    Set("bonCopies", value);
                }
            }
            public int lieferscheinCopies
            {
                get
                {
                    return GetInt("lieferscheinCopies", 0);
                }
                set
                {
                    Set("lieferscheinCopies", value);
                }
            }
            /// <summary>
            /// Lowercase printName under Druck. Common.PrintName lives under Druck\Common and is a
            /// separate value.
            /// </summary>
            public int printName
            {
                get
                {
                    return GetInt("printName", 0);
                }
                set
                {
                    Set("printName", value);
                }
            }
            /// <summary>
            /// Footer text stored directly under Druck. The sub-groups keep their own Fusstext
            /// values.
            /// </summary>
            public string fusstext
            {
                get
                {
                    return GetString("fusstext", "");
                }
                set
                {
                    Set("fusstext", value);
                }
            }
            public string kopftext
            {
                get
                {
                    return GetString("kopftext", "");
                }
                set
                {
                    Set("kopftext", value);
                }
            }
            /// <summary>
            /// Stored under Druck, separate from Common.Logo, which lives in the Druck\Common
            /// subkey.
            /// </summary>
            public string logo
            {
                get
                {
                    return GetString("logo", "");
                }
                set
                {
                    Set("logo", value);
                }
            }
            public int signPadMode
            {
                get
                {
                    return GetInt("signPadMode", 0);
                }
                set
                {
                    Set("signPadMode", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 500, seeded on first read.
            /// </summary>
            public int PrintDelay
            {
                get
                {
                    return GetInt("PrintDelay", 500);
                }
                set
                {
                    Set("PrintDelay", value);
                }
            }

            /// <summary>
            /// Settings for one document type, stored under Druck\Lieferscheine. Its value names
            /// recur in the Abholbelege, Sammelrechnung and IdCard groups, but each group has its
            /// own subkey, so none of them share values.
            /// </summary>
            public class LieferscheineConfiguration : Configuration
            {
                public LieferscheineConfiguration() : base(@"Druck\Lieferscheine") { }

                /// <summary>
                /// An int, not a bool, with a default of 0, so values other than 0 and 1 can be
                /// stored.
                /// </summary>
                public int Enabled
                {
                    get
                    {
                        return GetInt("Enabled", 0);
                    }
                    set
                    {
                        Set("Enabled", value);
                    }
                }
                public int Format
                {
                    get
                    {
                        return GetInt("Format", 0);
                    }
                    set
                    {
                        Set("Format", value);
                    }
                }
                public string Printer
                {
                    get
                    {
                        return GetString("Printer", "");
                    }
                    set
                    {
                        Set("Printer", value);
                    }
                }
                /// <summary>
                /// DWORD with a default of 0, read in the same way as the group-level bonCopies.
                /// </summary>
                public int Copies
                {
                    get
                    {
                        return GetInt("Copies", 0);
                    }
                    set
                    {
                        Set("Copies", value);
                    }
                }
                public bool CopyPrinterEnabled
                {
                    get
                    {
                        return GetBool("CopyPrinterEnabled", false);
                    }
                    set
                    {
                        Set("CopyPrinterEnabled", value);
                    }
                }
                public string CopyPrinter
                {
                    get
                    {
                        return GetString("CopyPrinter", "");
                    }
                    set
                    {
                        Set("CopyPrinter", value);
                    }
                }
                /// <summary>
                /// Int stored under Druck\Lieferscheine, independent of the group-level signPadMode
                /// under Druck.
                /// </summary>
                public int SignPadMode
                {
                    get
                    {
                        return GetInt("SignPadMode", 0);
                    }
                    set
                    {
                        Set("SignPadMode", value);
                    }
                }
                public bool ExportDocuments
                {
                    get
                    {
                        return GetBool("ExportDocuments", false);
                    }
                    set
                    {
                        Set("ExportDocuments", value);
                    }
                }
                public string ExportDirectory
                {
                    get
                    {
                        return GetString("ExportDirectory", "");
                    }
                    set
                    {
                        Set("ExportDirectory", value);
                    }
                }

                /// <summary>
                /// Defaults to false; EmailFormat below is stored whether or not this switch is
                /// set.
                /// </summary>
                public bool EnableEmail
                {
                    get
                    {
                        return GetBool("EnableEmail", false);
                    }
                    set
                    {
                        Set("EnableEmail", value);
                    }
                }

                public int EmailFormat
                {
                    get
                    {
                        return GetInt("EmailFormat", 0);
                    }
                    set
                    {
                        Set("EmailFormat", value);
                    }
                }

                public bool PrintFusstext
                {
                    get
                    {
                        return GetBool("PrintFusstext", false);
                    }
                    set
                    {
                        Set("PrintFusstext", value);
                    }
                }
                public string Fusstext
                {
                    get
                    {
                        return GetString("Fusstext", "");
                    }
                    set
                    {
                        Set("Fusstext", value);
                    }
                }
                public bool PrintKopftext
                {
                    get
                    {
                        return GetBool("PrintKopftext", false);
                    }
                    set
                    {
                        Set("PrintKopftext", value);
                    }
                }

                /// <summary>
                /// Unlike most switches in this group it defaults to true. No other print group has
                /// this value.
                /// </summary>
                public bool ShowPrices
                {
                    get
                    {
                        return GetBool("ShowPrices", true);
                    }
                    set
                    {
                        Set("ShowPrices", value);
                    }
                }
                public string Kopftext
                {
                    get
                    {
                        return GetString("Kopftext", "");
                    }
                    set
                    {
                        Set("Kopftext", value);
                    }
                }
                public bool PrintFusslogo
                {
                    get
                    {
                        return GetBool("PrintFusslogo", false);
                    }
                    set
                    {
                        Set("PrintFusslogo", value);
                    }
                }
                public bool PrintKopflogo
                {
                    get
                    {
                        return GetBool("PrintKopflogo", false);
                    }
                    set
                    {
                        Set("PrintKopflogo", value);
                    }
                }
                /// <summary>
                /// DWORD with a default of 0. The two column property sets below exist regardless
                /// of this count.
                /// </summary>
                public int CustomTextColumns
                {
                    get
                    {
                        return GetInt("CustomTextColumns", 0);
                    }
                    set
                    {
                        Set("CustomTextColumns", value);
                    }
                }
                /// <summary>
                /// A decimal stored as text. The default 80 is written as "80" on first read, and
                /// unparseable text is reset to it.
                /// </summary>
                public decimal CustomTextColumn1Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn1Width", value);
                    }
                }
                /// <summary>
                /// Decimal text with a default of 20, read with the same parse-or-reseed rule as
                /// the width.
                /// </summary>
                public decimal CustomTextColumn1ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn1ImageHeight", value);
                    }
                }
                public string CustomTextColumn1Image
                {
                    get
                    {
                        return GetString("CustomTextColumn1Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Image", value);
                    }
                }
                public string CustomTextColumn1Text
                {
                    get
                    {
                        return GetString("CustomTextColumn1Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Text", value);
                    }
                }
                /// <summary>
                /// Defaults to false while CustomTextColumn1UseText defaults to true, so a new
                /// column shows text and no image.
                /// </summary>
                public bool CustomTextColumn1UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseImage", value);
                    }
                }
                /// <summary>
                /// Defaults to true, the only true default among the column switches.
                /// </summary>
                public bool CustomTextColumn1UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseText", value);
                    }
                }

                /// <summary>
                /// Mirrors the column 1 values under column 2 names, with the same defaults of 80,
                /// 20, image off and text on.
                /// </summary>
                public decimal CustomTextColumn2Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn2Width", value);
                    }
                }
                public decimal CustomTextColumn2ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn2ImageHeight", value);
                    }
                }
                public string CustomTextColumn2Image
                {
                    get
                    {
                        return GetString("CustomTextColumn2Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Image", value);
                    }
                }
                public string CustomTextColumn2Text
                {
                    get
                    {
                        return GetString("CustomTextColumn2Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Text", value);
                    }
                }
                public bool CustomTextColumn2UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseImage", value);
                    }
                }
                public bool CustomTextColumn2UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseText", value);
                    }
                }
            }

            /// <summary>
            /// The same pattern under Druck\Abholbelege. It has no Enabled, SignPadMode or
            /// ShowPrices, but adds PrintData, PrintMixture and PrintConcreteData.
            /// </summary>
            public class AbholbelegeConfiguration : Configuration
            {
                public AbholbelegeConfiguration() : base(@"Druck\Abholbelege") { }

                /// <summary>
                /// An int with a default of 0, stored separately from Lieferscheine.Format in this
                /// group's own subkey.
                /// </summary>
                public int Format
                {
                    get
                    {
                        return GetInt("Format", 0);
                    }
                    set
                    {
                        Set("Format", value);
                    }
                }
                public string Printer
                {
                    get
                    {
                        return GetString("Printer", "");
                    }
                    set
                    {
                        Set("Printer", value);
                    }
                }
                public int Copies
                {
                    get
                    {
                        return GetInt("Copies", 0);
                    }
                    set
                    {
                        Set("Copies", value);
                    }
                }
                public bool CopyPrinterEnabled
                {
                    get
                    {
                        return GetBool("CopyPrinterEnabled", false);
                    }
                    set
                    {
                        Set("CopyPrinterEnabled", value);
                    }
                }
                public string CopyPrinter
                {
                    get
                    {
                        return GetString("CopyPrinter", "");
                    }
                    set
                    {
                        Set("CopyPrinter", value);
                    }
                }

                public bool ExportDocuments
                {
                    get
                    {
                        return GetBool("ExportDocuments", false);
                    }
                    set
                    {
                        Set("ExportDocuments", value);
                    }
                }
                public string ExportDirectory
                {
                    get
                    {
                        return GetString("ExportDirectory", "");
                    }
                    set
                    {
                        Set("ExportDirectory", value);
                    }
                }

                public bool EnableEmail
                {
                    get
                    {
                        return GetBool("EnableEmail", false);
                    }
                    set
                    {
                        Set("EnableEmail", value);
                    }
                }

                public int EmailFormat
                {
                    get
                    {
                        return GetInt("EmailFormat", 0);
                    }
                    set
                    {
                        Set("EmailFormat", value);
                    }
                }

                public bool PrintFusstext
                {
                    get
                    {
                        return GetBool("PrintFusstext", false);
                    }
                    set
                    {
                        Set("PrintFusstext", value);
                    }
                }
                public string Fusstext
                {
                    get
                    {
                        return GetString("Fusstext", "");
                    }
                    set
                    {
                        Set("Fusstext", value);
                    }
                }
                public bool PrintKopftext
                {
                    get
                    {
                        return GetBool("PrintKopftext", false);
                    }
                    set
                    {
                        Set("PrintKopftext", value);
                    }
                }
                public string Kopftext
                {
                    get
                    {
                        return GetString("Kopftext", "");
                    }
                    set
                    {
                        Set("Kopftext", value);
                    }
                }
                public bool PrintFusslogo
                {
                    get
                    {
                        return GetBool("PrintFusslogo", false);
                    }
                    set
                    {
                        Set("PrintFusslogo", value);
                    }
                }
                public bool PrintKopflogo
                {
                    get
                    {
                        return GetBool("PrintKopflogo", false);
                    }
                    set
                    {
                        Set("PrintKopflogo", value);
                    }
                }
                /// <summary>
                /// One of three switches that only this group has. All three default to false.
                /// </summary>
                public bool PrintData
                {
                    get
                    {
                        return GetBool("PrintData", false);
                    }
                    set
                    {
                        Set("PrintData", value);
                    }
                }
                public bool PrintMixture
                {
                    get
                    {
                        return GetBool("PrintMixture", false);
                    }
                    set
                    {
                        Set("PrintMixture", value);
                    }
                }
                public bool PrintConcreteData
                {
                    get
                    {
                        return GetBool("PrintConcreteData", false);
                    }
                    set
                    {
                        Set("PrintConcreteData", value);
                    }
                }
                /// <summary>
                /// The column settings below repeat the Lieferscheine column layout, with the same
                /// defaults, in this subkey.
                /// </summary>
                public int CustomTextColumns
                {
                    get
                    {
                        return GetInt("CustomTextColumns", 0);
                    }
                    set
                    {
                        Set("CustomTextColumns", value);
                    }
                }
                /// <summary>
                /// Decimal text with a default of 80. Unparseable text is overwritten with "80" on
                /// read.
                /// </summary>
                public decimal CustomTextColumn1Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn1Width", value);
                    }
                }
                public decimal CustomTextColumn1ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn1ImageHeight", value);
                    }
                }
                public string CustomTextColumn1Image
                {
                    get
                    {
                        return GetString("CustomTextColumn1Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Image", value);
                    }
                }
                public string CustomTextColumn1Text
                {
                    get
                    {
                        return GetString("CustomTextColumn1Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Text", value);
                    }
                }
                public bool CustomTextColumn1UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseImage", value);
                    }
                }
                public bool CustomTextColumn1UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseText", value);
                    }
                }

                /// <summary>
                /// Column 2 width for this group, also with a default of 80.
                /// </summary>
                public decimal CustomTextColumn2Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn2Width", value);
                    }
                }
                public decimal CustomTextColumn2ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn2ImageHeight", value);
                    }
                }
                public string CustomTextColumn2Image
                {
                    get
                    {
                        return GetString("CustomTextColumn2Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Image", value);
                    }
                }
                public string CustomTextColumn2Text
                {
                    get
                    {
                        return GetString("CustomTextColumn2Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Text", value);
                    }
                }
                public bool CustomTextColumn2UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseImage", value);
                    }
                }
                public bool CustomTextColumn2UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseText", value);
                    }
                }
            }

            /// <summary>
            /// Only header and footer text and the two logo switches, stored under Druck\IdCard.
            /// </summary>
            public class IdCardConfiguration : Configuration
            {
                public IdCardConfiguration() : base(@"Druck\IdCard") { }

                /// <summary>
                /// Defaults to false. This is a different value from the Lieferscheine and
                /// Abholbelege switches of the same name because the subkey differs.
                /// </summary>
                public bool PrintFusstext
                {
                    get
                    {
                        return GetBool("PrintFusstext", false);
                    }
                    set
                    {
                        Set("PrintFusstext", value);
                    }
                }
                public string Fusstext
                {
                    get
                    {
                        return GetString("Fusstext", "");
                    }
                    set
                    {
                        Set("Fusstext", value);
                    }
                }
                public bool PrintKopftext
                {
                    get
                    {
                        return GetBool("PrintKopftext", false);
                    }
                    set
                    {
                        Set("PrintKopftext", value);
                    }
                }
                public string Kopftext
                {
                    get
                    {
                        return GetString("Kopftext", "");
                    }
                    set
                    {
                        Set("Kopftext", value);
                    }
                }
                public bool PrintFusslogo
                {
                    get
                    {
                        return GetBool("PrintFusslogo", false);
                    }
                    set
                    {
                        Set("PrintFusslogo", value);
                    }
                }
                public bool PrintKopflogo
                {
                    get
                    {
                        return GetBool("PrintKopflogo", false);
                    }
                    set
                    {
                        Set("PrintKopflogo", value);
                    }
                }
            }

            /// <summary>
            /// Invoice-summary print settings under Druck\Sammelrechnung. Unlike the delivery
            /// groups it has no Format and no e-mail settings.
            /// </summary>
            public class SammelrechnungConfiguration : Configuration
            {
                public SammelrechnungConfiguration() : base(@"Druck\Sammelrechnung") { }

                /// <summary>
                /// Printer name text with an empty default, kept separately from the other groups'
                /// Printer values.
                /// </summary>
                public string Printer
                {
                    get
                    {
                        return GetString("Printer", "");
                    }
                    set
                    {
                        Set("Printer", value);
                    }
                }
                public int Copies
                {
                    get
                    {
                        return GetInt("Copies", 0);
                    }
                    set
                    {
                        Set("Copies", value);
                    }
                }
                public bool CopyPrinterEnabled
                {
                    get
                    {
                        return GetBool("CopyPrinterEnabled", false);
                    }
                    set
                    {
                        Set("CopyPrinterEnabled", value);
                    }
                }
                public string CopyPrinter
                {
                    get
                    {
                        return GetString("CopyPrinter", "");
                    }
                    set
                    {
                        Set("CopyPrinter", value);
                    }
                }

                public bool ExportDocuments
                {
                    get
                    {
                        return GetBool("ExportDocuments", false);
                    }
                    set
                    {
                        Set("ExportDocuments", value);
                    }
                }
                public string ExportDirectory
                {
                    get
                    {
                        return GetString("ExportDirectory", "");
                    }
                    set
                    {
                        Set("ExportDirectory", value);
                    }
                }

                public bool PrintFusstext
                {
                    get
                    {
                        return GetBool("PrintFusstext", false);
                    }
                    set
                    {
                        Set("PrintFusstext", value);
                    }
                }
                public string Fusstext
                {
                    get
                    {
                        return GetString("Fusstext", "");
                    }
                    set
                    {
                        Set("Fusstext", value);
                    }
                }
                public bool PrintKopftext
                {
                    get
                    {
                        return GetBool("PrintKopftext", false);
                    }
                    set
                    {
                        Set("PrintKopftext", value);
                    }
                }
                public string Kopftext
                {
                    get
                    {
                        return GetString("Kopftext", "");
                    }
                    set
                    {
                        Set("Kopftext", value);
                    }
                }
                public bool PrintFusslogo
                {
                    get
                    {
                        return GetBool("PrintFusslogo", false);
                    }
                    set
                    {
                        Set("PrintFusslogo", value);
                    }
                }
                public bool PrintKopflogo
                {
                    get
                    {
                        return GetBool("PrintKopflogo", false);
                    }
                    set
                    {
                        Set("PrintKopflogo", value);
                    }
                }
                /// <summary>
                /// Column count and the per-column values below use the same defaults as the
                /// Lieferscheine group, stored in this group's subkey.
                /// </summary>
                public int CustomTextColumns
                {
                    get
                    {
                        return GetInt("CustomTextColumns", 0);
                    }
                    set
                    {
                        Set("CustomTextColumns", value);
                    }
                }
                public decimal CustomTextColumn1Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn1Width", value);
                    }
                }
                public decimal CustomTextColumn1ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn1ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn1ImageHeight", value);
                    }
                }
                public string CustomTextColumn1Image
                {
                    get
                    {
                        return GetString("CustomTextColumn1Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Image", value);
                    }
                }
                public string CustomTextColumn1Text
                {
                    get
                    {
                        return GetString("CustomTextColumn1Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn1Text", value);
                    }
                }
                public bool CustomTextColumn1UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseImage", value);
                    }
                }
                public bool CustomTextColumn1UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn1UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn1UseText", value);
                    }
                }

                public decimal CustomTextColumn2Width
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2Width", 80);
                    }
                    set
                    {
                        Set("CustomTextColumn2Width", value);
                    }
                }
                public decimal CustomTextColumn2ImageHeight
                {
                    get
                    {
                        return GetDecimal("CustomTextColumn2ImageHeight", 20);
                    }
                    set
                    {
                        Set("CustomTextColumn2ImageHeight", value);
                    }
                }
                public string CustomTextColumn2Image
                {
                    get
                    {
                        return GetString("CustomTextColumn2Image", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Image", value);
                    }
                }
                public string CustomTextColumn2Text
                {
                    get
                    {
                        return GetString("CustomTextColumn2Text", "");
                    }
                    set
                    {
                        Set("CustomTextColumn2Text", value);
                    }
                }
                public bool CustomTextColumn2UseImage
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseImage", false);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseImage", value);
                    }
                }
                public bool CustomTextColumn2UseText
                {
                    get
                    {
                        return GetBool("CustomTextColumn2UseText", true);
                    }
                    set
                    {
                        Set("CustomTextColumn2UseText", value);
                    }
                }
            }

            /// <summary>
            /// PrintName and Logo under Druck\Common. They are distinct from the lowercase
            /// printName and logo stored directly under Druck.
            /// </summary>
            public class CommonConfiguration : Configuration
            {
                public CommonConfiguration() : base(@"Druck\Common") { }

                /// <summary>
                /// DWORD with a default of 0.
                /// </summary>
                public int PrintName
                {
                    get
                    {
                        return GetInt("PrintName", 0);
                    }
                    set
                    {
                        Set("PrintName", value);
                    }
                }

                /// <summary>
                /// Text with an empty default, seeded on first read.
                /// </summary>
                public string Logo
                {
                    get
                    {
                        return GetString("Logo", "");
                    }
                    set
                    {
                        Set("Logo", value);
                    }
                }
            }
        }

        /// <summary>
        /// Shared instance for license data and feature switches, kept under the License subkey.
        /// </summary>
        public static LicenseConfiguration License { get; private set; } = new LicenseConfiguration();
        /// <summary>
        /// Every feature switch defaults to false and is written on first read, so reading a switch
        /// creates its value as 0.
        /// </summary>
        public class LicenseConfiguration : Configuration
        {
            public LicenseConfiguration() : base("License") { }

            /// <summary>
            /// Defaults to false. The contract details below are stored as independent strings
            /// regardless of this switch.
            /// </summary>
            public bool wartungsvertrag
            {
                get
                {
                    return GetBool("wartungsvertrag", false);
                }
                set
                {
                    Set("wartungsvertrag", value);
                }
            }

            /// <summary>
            /// The property and the value name are identical. Renaming either one would make the
            /// getter read a different value name and lose the stored one.
            /// </summary>
            public string wartungsvertrag_projektnummmer
            {
                get
                {
                    return GetString("wartungsvertrag_projektnummmer", "");
                }
                set
                {
                    Set("wartungsvertrag_projektnummmer", value);
                }
            }

            public string wartungsvertrag_nummer
            {
                get
                {
                    return GetString("wartungsvertrag_nummer", "");
                }
                set
                {
                    Set("wartungsvertrag_nummer", value);
                }
            }

            /// <summary>
            /// Dates are kept as plain strings, not through GetDateTime, so nothing parses,
            /// validates or reseeds them.
            /// </summary>
            public string wartungsvertrag_beginn
            {
                get
                {
                    return GetString("wartungsvertrag_beginn", "");
                }
                set
                {
                    Set("wartungsvertrag_beginn", value);
                }
            }

            public string wartungsvertrag_ende
            {
                get
                {
                    return GetString("wartungsvertrag_ende", "");
                }
                set
                {
                    Set("wartungsvertrag_ende", value);
                }
            }

            public string wartungsvertrag_modell
            {
                get
                {
                    return GetString("wartungsvertrag_modell", "");
                }
                set
                {
                    Set("wartungsvertrag_modell", value);
                }
            }

            public string projektnummer
            {
                get
                {
                    return GetString("projektnummer", "");
                }
                set
                {
                    Set("projektnummer", value);
                }
            }
            public string seriennummer
            {
                get
                {
                    return GetString("seriennummer", "");
                }
                set
                {
                    Set("seriennummer", value);
                }
            }

            /// <summary>
            /// Stored as text, so any format is accepted unchanged.
            /// </summary>
            public string lieferschein_nummer
            {
                get
                {
                    return GetString("lieferschein_nummer", "");
                }
                set
                {
                    Set("lieferschein_nummer", value);
                }
            }

            public string lieferschein_datum
            {
                get
                {
                    return GetString("lieferschein_datum", "");
                }
                set
                {
                    Set("lieferschein_datum", value);
                }
            }

            /// <summary>
            /// Stored as a DWORD with a default of 0 and no range check.
            /// </summary>
            public int license_pcs
            {
                get
                {
                    return GetInt("license_pcs", 0);
                }
                set
                {
                    Set("license_pcs", value);
                }
            }

            /// <summary>
            /// Property and value name match, as for every switch up to features_order_journal.
            /// </summary>
            public bool features_ean_scanner
            {
                get
                {
                    return GetBool("features_ean_scanner", false);
                }
                set
                {
                    Set("features_ean_scanner", value);
                }
            }

            public bool features_digital_id
            {
                get
                {
                    return GetBool("features_digital_id", false);
                }
                set
                {
                    Set("features_digital_id", value);
                }
            }

            public bool features_log_manager
            {
                get
                {
                    return GetBool("features_log_manager", false);
                }
                set
                {
                    Set("features_log_manager", value);
                }
            }

            public bool features_backup_manager
            {
                get
                {
                    return GetBool("features_backup_manager", false);
                }
                set
                {
                    Set("features_backup_manager", value);
                }
            }

            public bool features_variable_menge
            {
                get
                {
                    return GetBool("features_variable_menge", false);
                }
                set
                {
                    Set("features_variable_menge", value);
                }
            }

            public bool features_bill_journal
            {
                get
                {
                    return GetBool("features_bill_journal", false);
                }
                set
                {
                    Set("features_bill_journal", value);
                }
            }

            public bool features_copy_count
            {
                get
                {
                    return GetBool("features_copy_count", false);
                }
                set
                {
                    Set("features_copy_count", value);
                }
            }

            public bool features_custom_articles
            {
                get
                {
                    return GetBool("features_custom_articles", false);
                }
                set
                {
                    Set("features_custom_articles", value);
                }
            }

            public bool features_document_export
            {
                get
                {
                    return GetBool("features_document_export", false);
                }
                set
                {
                    Set("features_document_export", value);
                }
            }

            public bool features_journal_export
            {
                get
                {
                    return GetBool("features_journal_export", false);
                }
                set
                {
                    Set("features_journal_export", value);
                }
            }

            public bool features_order_journal
            {
                get
                {
                    return GetBool("features_order_journal", false);
                }
                set
                {
                    Set("features_order_journal", value);
                }
            }

            /// <summary>
            /// From here on the property names are camel case while the stored value names keep the
            /// snake_case form, here features_automatic_billing. Code that reads the registry
            /// directly must use the value name.
            /// </summary>
            public bool featuresAutomaticBilling
            {
                get
                {
                    return GetBool("features_automatic_billing", false);
                }
                set
                {
                    Set("features_automatic_billing", value);
                }
            }

            public bool featuresCardPayment
            {
                get
                {
                    return GetBool("features_card_payment", false);
                }
                set
                {
                    Set("features_card_payment", value);
                }
            }

            /// <summary>
            /// The stored value name keeps the spelling features_continous_mixing. The property
            /// name carries the same spelling.
            /// </summary>
            public bool featuresContinousMixing
            {
                get
                {
                    return GetBool("features_continous_mixing", false);
                }
                set
                {
                    Set("features_continous_mixing", value);
                }
            }

            public bool featuresDiscounts
            {
                get
                {
                    return GetBool("features_discounts", false);
                }
                set
                {
                    Set("features_discounts", value);
                }
            }

            public bool featuresLieferschein
            {
                get
                {
                    return GetBool("features_lieferschein", false);
                }
                set
                {
                    Set("features_lieferschein", value);
                }
            }

            public bool featuresLinkedCustomers
            {
                get
                {
                    return GetBool("features_linked_customers", false);
                }
                set
                {
                    Set("features_linked_customers", value);
                }
            }

            public bool featuresOnlineshop
            {
                get
                {
                    return GetBool("features_onlineshop", false);
                }
                set
                {
                    Set("features_onlineshop", value);
                }
            }

            public bool featuresRfid
            {
                get
                {
                    return GetBool("features_rfid", false);
                }
                set
                {
                    Set("features_rfid", value);
                }
            }

            public bool featuresSammelrechnung
            {
                get
                {
                    return GetBool("features_sammelrechnung", false);
                }
                set
                {
                    Set("features_sammelrechnung", value);
                }
            }

            public bool featuresSignpad
            {
                get
                {
                    return GetBool("features_signpad", false);
                }
                set
                {
                    Set("features_signpad", value);
                }
            }

            public bool featuresSync
            {
                get
                {
                    return GetBool("features_sync", false);
                }
                set
                {
                    Set("features_sync", value);
                }
            }

            public bool featuresRezepte
            {
                get
                {
                    return GetBool("features_rezepte", false);
                }
                set
                {
                    Set("features_rezepte", value);
                }
            }

            /// <summary>
            /// The stored value name is features_multi_categories, with an underscore that the
            /// property name does not have.
            /// </summary>
            public bool featuresMulticategories
            {
                get
                {
                    return GetBool("features_multi_categories", false);
                }
                set
                {
                    Set("features_multi_categories", value);
                }
            }

            /// <summary>
            /// The value name is features_auto_export, which is shorter than the property name.
            /// </summary>
            public bool featuresAutomaticExport
            {
                get
                {
                    return GetBool("features_auto_export", false);
                }
                set
                {
                    Set("features_auto_export", value);
                }
            }

            public bool featuresMultiRabatt
            {
                get
                {
                    return GetBool("features_multi_rabatt", false);
                }
                set
                {
                    Set("features_multi_rabatt", value);
                }
            }

            public bool featuresFees
            {
                get
                {
                    return GetBool("features_fees", false);
                }
                set
                {
                    Set("features_fees", value);
                }
            }

            /// <summary>
            /// From here on the property names are snake_case again and match their value names.
            /// </summary>
            public bool features_anlagen_status
            {
                get
                {
                    return GetBool("features_anlagen_status", false);
                }
                set
                {
                    Set("features_anlagen_status", value);
                }
            }

            public bool features_sms_communication
            {
                get
                {
                    return GetBool("features_sms_communication", false);
                }
                set
                {
                    Set("features_sms_communication", value);
                }
            }

            public bool features_email_communication
            {
                get
                {
                    return GetBool("features_email_communication", false);
                }
                set
                {
                    Set("features_email_communication", value);
                }
            }

            public bool features_mix_protocol
            {
                get
                {
                    return GetBool("features_mix_protocol", false);
                }
                set
                {
                    Set("features_mix_protocol", value);
                }
            }

            public bool features_statistik
            {
                get
                {
                    return GetBool("features_statistik", false);
                }
                set
                {
                    Set("features_statistik", value);
                }
            }

            /// <summary>
            /// Last license switch. Like all the others it defaults to false.
            /// </summary>
            public bool features_erechnung
            {
                get
                {
                    return GetBool("features_erechnung", false);
                }
                set
                {
                    Set("features_erechnung", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for site and terminal settings under the Standort subkey.
        /// </summary>
        public static TerminalConfiguration Terminal { get; private set; } = new TerminalConfiguration();
        /// <summary>
        /// Holds identity, number ranges and formats, and unit pricing. Several values are read by
        /// other groups to form their defaults, namely companyId and companyName.
        /// </summary>
        public class TerminalConfiguration : Configuration
        {
            public TerminalConfiguration() : base("Standort") { }
            /// <summary>
            /// Seeded as 0 on first read.
            /// </summary>
            public bool canMixAtOnce
            {
                get
                {
                    return GetBool("canMixAtOnce", false);
                }
                set
                {
                    Set("canMixAtOnce", value);
                }

            }
            public bool kioskMode
            {
                get
                {
                    return GetBool("kioskMode", false);
                }
                set
                {
                    Set("kioskMode", value);
                }
            }
            /// <summary>
            /// DWORD switch with a default of false.
            /// </summary>
            public bool ValidTimeInQrCode
            {
                get
                {
                    return GetBool("ValidTimeInQrCode", false);
                }
                set
                {
                    Set("ValidTimeInQrCode", value);
                }
            }
            /// <summary>
            /// A new GUID in hexadecimal without hyphens (32 characters) is generated on every
            /// read, but GetString stores it only when no value exists. The first read therefore
            /// fixes a random password that later reads return unchanged.
            /// </summary>
            public string kioskPassword
            {
                get
                {
                    return GetString("kioskPassword", Guid.NewGuid().ToString("N"));
                }
                set
                {
                    Set("kioskPassword", value);
                }
            }
            public bool forceVersion1Code
            {
                get
                {
                    return GetBool("forceVersion1Code", false);
                }
                set
                {
                    Set("forceVersion1Code", value);
                }

            }
            public bool lokaleReferenzInKundennummer
            {
                get
                {
                    return GetBool("lokaleReferenzInKundennummer", false);
                }
                set
                {
                    Set("lokaleReferenzInKundennummer", value);
                }

            }
            /// <summary>
            /// Binary data with a null default. Nothing is seeded, so the getter returns null until
            /// bytes have been set.
            /// </summary>
            public byte[] keyFile
            {
                get
                {
                    return GetBinary("keyFile", null);
                }
                set
                {
                    Set("keyFile", value);
                }
            }
            public int modelId
            {
                get
                {
                    return GetInt("modelId", 0);
                }
                set
                {
                    Set("modelId", value);
                }

            }
            /// <summary>
            /// DWORD with a default of 1.
            /// </summary>
            public int qrcodeVersion
            {
                get
                {
                    return GetInt("qrcodeVersion", 1);
                }
                set
                {
                    Set("qrcodeVersion", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 1, seeded on first read.
            /// </summary>
            public int standortnummer
            {
                get
                {
                    return GetInt("standortnummer", 1);
                }
                set
                {
                    Set("standortnummer", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 1 and no range check.
            /// </summary>
            public int baender
            {
                get
                {
                    return GetInt("baender", 1);
                }
                set
                {
                    Set("baender", value);
                }

            }
            /// <summary>
            /// A float stored as culture-formatted text. The default 20.0 is written on first read
            /// and unparseable text is reset to it.
            /// </summary>
            public float maxVolume
            {
                get
                {
                    return GetFloat("maxVolume", 20.0f);
                }
                set
                {
                    Set("maxVolume", value);
                }

            }
            /// <summary>
            /// Also read by Print.Layout to choose its default, so reading Layout can seed this
            /// value.
            /// </summary>
            public int companyId
            {
                get
                {
                    return GetInt("companyId", 0);
                }
                set
                {
                    Set("companyId", value);
                }

            }
            public string terminalAdress
            {
                get
                {
                    return GetString("terminalAdress", "");
                }
                set
                {
                    Set("terminalAdress", value);
                }

            }
            public string terminalName
            {
                get
                {
                    return GetString("terminalName", "");
                }
                set
                {
                    Set("terminalName", value);
                }
            }
            public string terminalModel
            {
                get
                {
                    return GetString("terminalModel", "");
                }
                set
                {
                    Set("terminalModel", value);
                }

            }
            /// <summary>
            /// DWORD with a default of 5.
            /// </summary>
            public int terminalId
            {
                get
                {
                    return GetInt("terminalId", 5);
                }
                set
                {
                    Set("terminalId", value);
                }

            }
            /// <summary>
            /// A uint stored in a DWORD through int casts. In an unchecked context, values above
            /// int.MaxValue wrap on write and wrap back on read: 3000000000 is stored as
            /// -1294967296 and returned as 3000000000. The default is 100000.
            /// </summary>
            public uint customerNumberOffset
            {
                get
                {
                    return (uint)GetInt("customerNumberOffset", 100000);
                }
                set
                {
                    Set("customerNumberOffset", (int)value);
                }

            }
            /// <summary>
            /// A ulong stored as a QWORD through long casts. In an unchecked context
            /// 9223372036854775808 is stored as long.MinValue and read back unchanged. The default
            /// is 0.
            /// </summary>
            public ulong orderNumberOffset
            {
                get
                {
                    return (ulong)GetLong("orderNumberOffset", 0);
                }
                set
                {
                    Set("orderNumberOffset", (long)value);
                }
            }
            /// <summary>
            /// The same uint-over-DWORD round trip as customerNumberOffset, with a default of 0.
            /// </summary>
            public uint deliveryNumberOffset
            {
                get
                {
                    return (uint)GetInt("deliveryNumberOffset", 0);
                }
                set
                {
                    Set("deliveryNumberOffset", (int)value);
                }

            }

            /// <summary>
            /// The same ulong-over-QWORD round trip as orderNumberOffset.
            /// </summary>
            public ulong codeNumberOffset
            {
                get
                {
                    return (ulong)GetLong("codeNumberOffset", 0);
                }
                set
                {
                    Set("codeNumberOffset", (long)value);
                }

            }

            /// <summary>
            /// Also the default for Core.ERechnungBG6Name, which copies this value the first time
            /// that property is read.
            /// </summary>
            public string companyName
            {
                get
                {
                    return GetString("companyName", "");
                }
                set
                {
                    Set("companyName", value);
                }
            }
            /// <summary>
            /// Kept as a REG_SZ string with an empty default, like the other text values.
            /// </summary>
            public string companyPassword
            {
                get
                {
                    return GetString("companyPassword", "");
                }
                set
                {
                    Set("companyPassword", value);
                }

            }
            /// <summary>
            /// The default "%8" is stored verbatim on first read; nothing here validates the format
            /// text.
            /// </summary>
            public string deliveryNumberFormat
            {
                get
                {
                    return GetString("deliveryNumberFormat", "%8");
                }
                set
                {
                    Set("deliveryNumberFormat", value);
                }

            }
            public string orderNumberFormat
            {
                get
                {
                    return GetString("orderNumberFormat", "%8");
                }
                set
                {
                    Set("orderNumberFormat", value);
                }

            }
            public string customerNumberFormat
            {
                get
                {
                    return GetString("customerNumberFormat", "%8");
                }
                set
                {
                    Set("customerNumberFormat", value);
                }

            }
            /// <summary>
            /// A decimal kept through GetFloat and Set(float), so the value passes through float.
            /// Only about seven significant digits survive: 24.123456789 comes back as 24.12346.
            /// The default is 24.
            /// </summary>
            public decimal validHours
            {
                get
                {
                    return (decimal)GetFloat("validHours", 24);
                }
                set
                {
                    Set("validHours", (float)value);
                }

            }
            /// <summary>
            /// Passes through float in the same way as validHours, with a default of 0.
            /// </summary>
            public decimal priceAdditiv
            {
                get
                {
                    return (decimal)GetFloat("priceAdditiv", 0);
                }
                set
                {
                    Set("priceAdditiv", (float)value);
                }

            }
            /// <summary>
            /// Unit text with a default of m³, stored as Unicode REG_SZ.
            /// </summary>
            public string priceTypeAdditiv
            {
                get
                {
                    return GetString("priceTypeAdditiv", "m³");
                }
                set
                {
                    Set("priceTypeAdditiv", value);
                }

            }
            /// <summary>
            /// An int sort selector with a default of 0. It is separate from
            /// Core.ProductSortingType, which is stored under a different key.
            /// </summary>
            public int productSorting
            {
                get
                {
                    return GetInt("productSorting", 0);
                }
                set
                {
                    Set("productSorting", value);
                }

            }
            public bool productSortingDescending
            {
                get
                {
                    return GetBool("productSortingDescending", false);
                }
                set
                {
                    Set("productSortingDescending", value);
                }

            }


            /// <summary>
            /// Date stored as text with a MinValue default; unparseable text is reset on read.
            /// </summary>
            public DateTime additivTimestamp
            {
                get
                {
                    return GetDateTime("additivTimestamp", DateTime.MinValue);
                }
                set
                {
                    Set("additivTimestamp", value);
                }

            }
        }

        /// <summary>
        /// Shared instance for a serial payment-device group under the Zvt subkey.
        /// </summary>
        public static ZvtConfiguration Zvt { get; private set; } = new ZvtConfiguration();
        /// <summary>
        /// Holds the enable flags, the end-of-day schedule, the port parameters and the file paths.
        /// Port parameters are stored as text, so their parsing happens wherever they are used.
        /// </summary>
        public class ZvtConfiguration : Configuration
        {
            public ZvtConfiguration() : base("Zvt") { }
            /// <summary>
            /// The value name is lowercase aktiv, while the property name is capitalized.
            /// </summary>
            public bool Aktiv
            {
                get
                {
                    return GetBool("aktiv", false);
                }
                set
                {
                    Set("aktiv", value);
                }

            }
            /// <summary>
            /// Defaults to Aktiv as it is at the first read. Example: with aktiv stored as 1, a
            /// first read of EndOfDay writes 1 and returns true.
            /// </summary>
            public bool EndOfDay
            {
                get
                {
                    return GetBool("EndOfDay", Aktiv);
                }
                set
                {
                    Set("EndOfDay", value);
                }

            }
            public bool PlanEndOfDay
            {
                get
                {
                    return GetBool("PlanEndOfDay", false);
                }
                set
                {
                    Set("PlanEndOfDay", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 12 * 60, which is 720.
            /// </summary>
            public int EndOfDayTime
            {
                get
                {
                    return GetInt("EndOfDayTime", 12 * 60);
                }
                set
                {
                    Set("EndOfDayTime", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 3.
            /// </summary>
            public int StartDelay
            {
                get
                {
                    return GetInt("StartDelay", 3);
                }
                set
                {
                    Set("StartDelay", value);
                }
            }
            /// <summary>
            /// Stored under the lowercase name port, with an empty default, so no port is chosen
            /// until one is set.
            /// </summary>
            public string Port
            {
                get
                {
                    return GetString("port", "");
                }
                set
                {
                    Set("port", value);
                }

            }
            /// <summary>
            /// Text rather than a number, with a default of "9600".
            /// </summary>
            public string Baud
            {
                get
                {
                    return GetString("baud", "9600");
                }
                set
                {
                    Set("baud", value);
                }

            }
            /// <summary>
            /// The default here is "2", while the Nfc and Barcode groups default to "1".
            /// </summary>
            public string StopBits
            {
                get
                {
                    return GetString("stop_bits", "2");
                }
                set
                {
                    Set("stop_bits", value);
                }

            }
            public string DataBits
            {
                get
                {
                    return GetString("data_bits", "8");
                }
                set
                {
                    Set("data_bits", value);
                }

            }
            public string Parity
            {
                get
                {
                    return GetString("parity", "None");
                }
                set
                {
                    Set("parity", value);
                }

            }
            /// <summary>
            /// Stored as text, so the leading zero of the default is kept, which a DWORD would
            /// drop.
            /// </summary>
            public string CurrencyCode
            {
                get
                {
                    return GetString("CurrencyCode", "0978");
                }
                set
                {
                    Set("CurrencyCode", value);
                }
            }
            /// <summary>
            /// Kept as text, so the default's leading zeros are preserved.
            /// </summary>
            public string Password
            {
                get
                {
                    return GetString("Password", "000000");
                }
                set
                {
                    Set("Password", value);
                }
            }
            /// <summary>
            /// Two-character text default, stored and returned unchanged.
            /// </summary>
            public string ConfigByte
            {
                get
                {
                    return GetString("ConfigByte", "EE");
                }
                set
                {
                    Set("ConfigByte", value);
                }
            }
            /// <summary>
            /// The default is a fixed absolute path, seeded on first read. It does not follow the
            /// current user's profile folder.
            /// </summary>
            public string PrintFile
            {
                get
                {
                    return GetString("PrintFile", @"C:\Users\Quasimix\Documents\Kassenlog\cardterm.prn");
                }
                set
                {
                    Set("PrintFile", value);
                }
            }
            public string LogFile
            {
                get
                {
                    return GetString("LogFile", @"C:\Users\Quasimix\Documents\Kassenlog\cardterm.log");
                }
                set
                {
                    Set("LogFile", value);
                }
            }
            public string MessageFile
            {
                get
                {
                    return GetString("MessageFile", @"C:\Users\Quasimix\Documents\Kassenlog\cardterm-messages.log");
                }
                set
                {
                    Set("MessageFile", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for the Nfc subkey.
        /// </summary>
        public static NfcConfiguration Nfc { get; private set; } = new NfcConfiguration();
        /// <summary>
        /// Uses the same serial-parameter layout as the Zvt group, with its own defaults, including
        /// one stop bit and a preset port.
        /// </summary>
        public class NfcConfiguration : Configuration
        {
            public NfcConfiguration() : base("Nfc") { }

            public bool Aktiv
            {
                get
                {
                    return GetBool("aktiv", false);
                }
                set
                {
                    Set("aktiv", value);
                }

            }

            /// <summary>
            /// Defaults to true and is stored under the lowercase name shortUUID.
            /// </summary>
            public bool ShortUUID
            {
                get
                {
                    return GetBool("shortUUID", true);
                }
                set
                {
                    Set("shortUUID", value);
                }

            }
            /// <summary>
            /// Text with a preset port default, written on first read.
            /// </summary>
            public string Port
            {
                get
                {
                    return GetString("port", "COM7");
                }
                set
                {
                    Set("port", value);
                }

            }
            public string Baud
            {
                get
                {
                    return GetString("baud", "9600");
                }
                set
                {
                    Set("baud", value);
                }

            }
            /// <summary>
            /// The default "1" differs from the Zvt group's "2".
            /// </summary>
            public string StopBits
            {
                get
                {
                    return GetString("stop_bits", "1");
                }
                set
                {
                    Set("stop_bits", value);
                }

            }
            public string DataBits
            {
                get
                {
                    return GetString("data_bits", "8");
                }
                set
                {
                    Set("data_bits", value);
                }

            }
            public string Parity
            {
                get
                {
                    return GetString("parity", "None");
                }
                set
                {
                    Set("parity", value);
                }

            }
        }

        /// <summary>
        /// Shared instance for the Barcode subkey.
        /// </summary>
        public static BarcodeReaderConfiguration BarcodeReader { get; private set; } = new BarcodeReaderConfiguration();
        /// <summary>
        /// The same serial layout as the Nfc group, with a different default port.
        /// </summary>
        public class BarcodeReaderConfiguration : Configuration
        {
            public BarcodeReaderConfiguration() : base("Barcode") { }

            public bool Aktiv
            {
                get
                {
                    return GetBool("aktiv", false);
                }
                set
                {
                    Set("aktiv", value);
                }

            }

            /// <summary>
            /// Text default written on first read, independent of the Nfc port value.
            /// </summary>
            public string Port
            {
                get
                {
                    return GetString("port", "COM11");
                }
                set
                {
                    Set("port", value);
                }

            }
            public string Baud
            {
                get
                {
                    return GetString("baud", "9600");
                }
                set
                {
                    Set("baud", value);
                }

            }
            public string StopBits
            {
                get
                {
                    return GetString("stop_bits", "1");
                }
                set
                {
                    Set("stop_bits", value);
                }

            }
            public string DataBits
            {
                get
                {
                    return GetString("data_bits", "8");
                }
                set
                {
                    Set("data_bits", value);
                }

            }
            public string Parity
            {
                get
                {
                    return GetString("parity", "None");
                }
                set
                {
                    Set("parity", value);
                }

            }
        }

        /// <summary>
        /// Shared instance for automatic export settings under the Export subkey.
        /// </summary>
        public static ExportConfiguration Export { get; private set; } = new ExportConfiguration();
        /// <summary>
        /// For each export kind there is an enable switch plus an int time range and format;
        /// Interval, Day, TargetDir and LastExport are shared by all kinds.
        /// </summary>
        public class ExportConfiguration : Configuration
        {
            public ExportConfiguration() : base("Export") { }

            /// <summary>
            /// Defaults to false. The related range, format and content ints are seeded
            /// independently of this switch.
            /// </summary>
            public bool Kassenbuch
            {
                get
                {
                    return GetBool("Kassenbuch", false);
                }
                set
                {
                    Set("Kassenbuch", value);
                }

            }

            public int KassenbuchTimerange
            {
                get
                {
                    return GetInt("KassenbuchTimerange", 0);
                }
                set
                {
                    Set("KassenbuchTimerange", value);
                }

            }
            public int KassenbuchFormat
            {
                get
                {
                    return GetInt("KassenbuchFormat", 0);
                }
                set
                {
                    Set("KassenbuchFormat", value);
                }

            }
            public int KassenbuchContent
            {
                get
                {
                    return GetInt("KassenbuchContent", 0);
                }
                set
                {
                    Set("KassenbuchContent", value);
                }

            }
            /// <summary>
            /// The invoice export switch, with range and format stored in their own ints below.
            /// </summary>
            public bool Rechnungen
            {
                get
                {
                    return GetBool("Rechnungen", false);
                }
                set
                {
                    Set("Rechnungen", value);
                }

            }

            public int RechnungenTimerange
            {
                get
                {
                    return GetInt("RechnungenTimerange", 0);
                }
                set
                {
                    Set("RechnungenTimerange", value);
                }

            }
            public int RechnungenFormat
            {
                get
                {
                    return GetInt("RechnungenFormat", 0);
                }
                set
                {
                    Set("RechnungenFormat", value);
                }

            }

            /// <summary>
            /// The customer export switch, defaulting to false like the other two.
            /// </summary>
            public bool Kunden
            {
                get
                {
                    return GetBool("Kunden", false);
                }
                set
                {
                    Set("Kunden", value);
                }

            }

            public int KundenTimerange
            {
                get
                {
                    return GetInt("KundenTimerange", 0);
                }
                set
                {
                    Set("KundenTimerange", value);
                }

            }
            public int KundenFormat
            {
                get
                {
                    return GetInt("KundenFormat", 0);
                }
                set
                {
                    Set("KundenFormat", value);
                }

            }
            /// <summary>
            /// DWORD with a default of 0; it has no range check.
            /// </summary>
            public int Interval
            {
                get
                {
                    return GetInt("Interval", 0);
                }
                set
                {
                    Set("Interval", value);
                }

            }
            public int Day
            {
                get
                {
                    return GetInt("Day", 0);
                }
                set
                {
                    Set("Day", value);
                }

            }
            /// <summary>
            /// Text path with an empty default.
            /// </summary>
            public string TargetDir
            {
                get
                {
                    return GetString("TargetDir", "");
                }
                set
                {
                    Set("TargetDir", value);
                }

            }
            /// <summary>
            /// Stored under the name LastExport, as is Kiosk.LastExport, but in a different subkey,
            /// so the two are independent.
            /// </summary>
            public DateTime LastExport
            {
                get
                {
                    return GetDateTime("LastExport", DateTime.MinValue);
                }
                set
                {
                    Set("LastExport", value);
                }
            }

            /// <summary>
            /// Defaults to false.
            /// </summary>
            public bool SameWorkbook
            {
                get
                {
                    return GetBool("SameWorkbook", false);
                }
                set
                {
                    Set("SameWorkbook", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for the Kiosk subkey.
        /// </summary>
        public static KioskConfiguration Kiosk { get; private set; } = new KioskConfiguration();
        public class KioskConfiguration : Configuration
        {
            public KioskConfiguration() : base("Kiosk") { }

            public DateTime LastExport
            {
                get
                {
                    return GetDateTime("LastExport", DateTime.MinValue);
                }
                set
                {
                    Set("LastExport", value);
                }
            }

            /// <summary>
            /// Defaults to true.
            /// </summary>
            public bool ShowExport
            {
                get
                {
                    return GetBool("ShowExport", true);
                }
                set
                {
                    Set("ShowExport", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for logging settings under the Logging subkey.
        /// </summary>
        public static LoggingConfiguration Logging { get; private set; } = new LoggingConfiguration();
        public class LoggingConfiguration : Configuration
        {
            public LoggingConfiguration() : base("Logging") { }

            /// <summary>
            /// DWORD with a default of 1.
            /// </summary>
            public int RotationInterval
            {
                get
                {
                    return GetInt("RotationInterval", 1);
                }
                set
                {
                    Set("RotationInterval", value);
                }

            }
            /// <summary>
            /// DWORD with a default of 4 and no range check.
            /// </summary>
            public int LogLevel
            {
                get
                {
                    return GetInt("LogLevel", 4);
                }
                set
                {
                    Set("LogLevel", value);
                }

            }

            /// <summary>
            /// Defaults to true, while Backups.Compress defaults to false. The two are different
            /// values in different subkeys.
            /// </summary>
            public bool Compress
            {
                get
                {
                    return GetBool("Compress", true);
                }
                set
                {
                    Set("Compress", value);
                }

            }

            /// <summary>
            /// Defaults to false.
            /// </summary>
            public bool Delete
            {
                get
                {
                    return GetBool("Delete", false);
                }
                set
                {
                    Set("Delete", value);
                }

            }
        }

        /// <summary>
        /// Shared instance for backup settings under the Backups subkey.
        /// </summary>
        public static BackupsConfiguration Backups { get; private set; } = new BackupsConfiguration();
        public class BackupsConfiguration : Configuration
        {
            public BackupsConfiguration() : base("Backups") { }

            /// <summary>
            /// Date text with a MinValue default, so a backup that never ran reads as MinValue.
            /// </summary>
            public DateTime LastBackup
            {
                get
                {
                    return GetDateTime("LastBackup", DateTime.MinValue);
                }
                set
                {
                    Set("LastBackup", value);
                }
            }

            /// <summary>
            /// A decimal stored as text with a default of 7. Unparseable text is reset to "7".
            /// </summary>
            public decimal Interval
            {
                get
                {
                    return GetDecimal("Interval", 7);
                }
                set
                {
                    Set("Interval", value);
                }
            }

            public string TargetPath
            {
                get
                {
                    return GetString("TargetPath", "");
                }
                set
                {
                    Set("TargetPath", value);
                }
            }

            public bool Compress
            {
                get
                {
                    return GetBool("Compress", false);
                }
                set
                {
                    Set("Compress", value);
                }
            }

            /// <summary>
            /// Defaults to false.
            /// </summary>
            public bool Active
            {
                get
                {
                    return GetBool("Active", false);
                }
                set
                {
                    Set("Active", value);
                }
            }
        }

        /// <summary>
        /// Shared instance for the general settings, which are stored directly in the base key.
        /// </summary>
        public static CoreConfiguration Core { get; private set; } = new CoreConfiguration();
        public class CoreConfiguration : Configuration
        {
            /// <summary>
            /// The empty component adds no subkey, so these values sit beside the group subkeys and
            /// are included in a Dump together with them.
            /// </summary>
            public CoreConfiguration() : base("")
            {
            }
            /// <summary>
            /// Defaults to true.
            /// </summary>
            public bool cleancacheFolderOnStartup
            {
                get
                {
                    return GetBool("cleancacheFolderOnStartup", true);
                }
                set
                {
                    Set("cleancacheFolderOnStartup", value);
                }
            }

            /// <summary>
            /// Defaults to true, like cleancacheFolderOnStartup.
            /// </summary>
            public
bool rechnungslegungAktiv
            {
                get
                {
                    return GetBool("rechnungslegungAktiv", true);
                }
                set
                {
                    Set("rechnungslegungAktiv", value);
                }
            }

            public
                bool windowMode
            {
                get
                {
                    return GetBool("windowMode", false);
                }
                set
                {
                    Set("windowMode", value);
                }
            }
            public
                bool officeMode
            {
                get
                {
                    return GetBool("officeMode", false);
                }
                set
                {
                    Set("officeMode", value);
                }
            }

            /// <summary>
            /// A separate switch from License.features_erechnung; each is stored under its own key.
            /// </summary>
            public bool eRechnungActive
            {
                get
                {
                    return GetBool("eRechnungActive", false);
                }
                set
                {
                    Set("eRechnungActive", value);
                }
            }


            /// <summary>
            /// A long stored as a QWORD. Code that writes the same name as a DWORD would make
            /// GetLong's unbox fail.
            /// </summary>
            public long LastErrorMessageId
            {
                get
                {
                    return GetLong("LastErrorMessageId", 0);
                }
                set
                {
                    Set("LastErrorMessageId", value);
                }
            }
            /// <summary>
            /// A decimal stored as text with a default of 19.
            /// </summary>
            public decimal baseTax
            {
                get
                {
                    return GetDecimal("baseTax", 19m);
                }
                set
                {
                    Set("baseTax", value);
                }
            }
            public bool adressForGuests
            {
                get
                {
                    return GetBool("adressForGuests", false);
                }
                set
                {
                    Set("adressForGuests", value);
                }
            }
            public bool documentNetPrices
            {
                get
                {
                    return GetBool("documentNetPrices", false);
                }
                set
                {
                    Set("documentNetPrices", value);
                }
            }
            public bool hideProductPictures
            {
                get
                {
                    return GetBool("hideProductPictures", false);
                }
                set
                {
                    Set("hideProductPictures", value);
                }
            }
            public bool kennzeichen
            {
                get
                {
                    return GetBool("kennzeichen", false);
                }
                set
                {
                    Set("kennzeichen", value);
                }
            }
            public bool skipAdditive
            {
                get
                {
                    return GetBool("skipAdditive", false);
                }
                set
                {
                    Set("skipAdditive", value);
                }
            }
            public bool skipProductFees
            {
                get
                {
                    return GetBool("skipProductFees", false);
                }
                set
                {
                    Set("skipProductFees", value);
                }
            }
            public bool skipCart
            {
                get
                {
                    return GetBool("skipCart", false);
                }
                set
                {
                    Set("skipCart", value);
                }
            }
            public bool skipLadungswarnung
            {
                get
                {
                    return GetBool("skipLadungswarnung", false);
                }
                set
                {
                    Set("skipLadungswarnung", value);
                }
            }
            public bool skipCartFees
            {
                get
                {
                    return GetBool("skipCartFees", false);
                }
                set
                {
                    Set("skipCartFees", value);
                }
            }
            public bool useLocalReference
            {
                get
                {
                    return GetBool("useLocalReference", false);
                }
                set
                {
                    Set("useLocalReference", value);
                }
            }
            /// <summary>
            /// Defaults to false.
            /// </summary>
            public bool buyOnInvoiceOnly
            {
                get
                {
                    return GetBool("buyOnInvoiceOnly", false);
                }
                set
                {
                    Set("buyOnInvoiceOnly", value);
                }
            }
            /// <summary>
            /// An int with a default of 0.
            /// </summary>
            public int Anlagenwarnungen
            {
                get
                {
                    return GetInt("Anlagenwarnungen", 0);
                }
                set
                {
                    Set("Anlagenwarnungen", value);
                }
            }
            public bool skipPayment
            {
                get
                {
                    return GetBool("skipPayment", false);
                }
                set
                {
                    Set("skipPayment", value);
                }
            }
            public bool skipPrinting
            {
                get
                {
                    return GetBool("skipPrinting", false);
                }
                set
                {
                    Set("skipPrinting", value);
                }
            }
            /// <summary>
            /// Each channel switch is an independent DWORD. Nothing here keeps them mutually
            /// exclusive.
            /// </summary>
            public
bool betaChannel
            {
                get
                {
                    return GetBool("betaChannel", false);
                }
                set
                {
                    Set("betaChannel", value);
                }
            }

            /// <summary>
            /// Defaults to false. version3plus below is a separate value.
            /// </summary>
            public bool version3
            {
                get
                {
                    return GetBool("version3", false);
                }
                set
                {
                    Set("version3", value);
                }
            }

            public bool version3plus
            {
                get
                {
                    return GetBool("version3plus", false);
                }
                set
                {
                    Set("version3plus", value);
                }
            }

            /// <summary>
            /// Defaults to false.
            /// </summary>
            public bool randomCodeNumber
            {
                get
                {
                    return GetBool("randomCodeNumber", false);
                }
                set
                {
                    Set("randomCodeNumber", value);
                }
            }

            public bool alphaChannel
            {
                get
                {
                    return GetBool("alphaChannel", false);
                }
                set
                {
                    Set("alphaChannel", value);
                }
            }
            public bool devChannel
            {
                get
                {
                    return GetBool("devChannel", false);
                }
                set
                {
                    Set("devChannel", value);
                }
            }
            public bool nightlyChannel
            {
                get
                {
                    return GetBool("nightlyChannel", false);
                }
                set
                {
                    Set("nightlyChannel", value);
                }
            }

            /// <summary>
            /// A stored switch with a default of false. Nothing in this class checks the
            /// installation it refers to.
            /// </summary>
            public bool acrobatInstalled
            {
                get
                {
                    return GetBool("acrobatInstalled", false);
                }
                set
                {
                    Set("acrobatInstalled", value);
                }
            }


            /// <summary>
            /// Defaults to true, as does periodicalUpdateCheck.
            /// </summary>
            public bool updateCheck
            {
                get
                {
                    return GetBool("updateCheck", true);
                }
                set
                {
                    Set("updateCheck", value);
                }
            }

            public bool periodicalUpdateCheck
            {
                get
                {
                    return GetBool("periodicalUpdateCheck", true);
                }
                set
                {
                    Set("periodicalUpdateCheck", value);
                }
            }

            /// <summary>
            /// Date text with a MinValue default, so a check that never ran reads as MinValue.
            /// </summary>
            public DateTime lastPeriodicalUpdateCheck
            {
                get
                {
                    return GetDateTime("lastPeriodicalUpdateCheck", DateTime.MinValue);
                }
                set
                {
                    Set("lastPeriodicalUpdateCheck", value);
                }
            }

            /// <summary>
            /// DWORD with a default of 30.
            /// </summary>
            public int SyncInterval
            {
                get
                {
                    return GetInt("SyncInterval", 30);
                }
                set
                {
                    Set("SyncInterval", value);
                }
            }

            /// <summary>
            /// Defaults to 0. InactivityWarningTime is stored independently and defaults to 20.
            /// </summary>
            public int InactivityTime
            {
                get
                {
                    return GetInt("InactivityTime", 0);
                }
                set
                {
                    Set("InactivityTime", value);
                }
            }

            public int InactivityWarningTime
            {
                get
                {
                    return GetInt("InactivityWarningTime", 20);
                }
                set
                {
                    Set("InactivityWarningTime", value);
                }
            }

            /// <summary>
            /// The value name starts lowercase, lastZvtSync, unlike the property name.
            /// </summary>
            public DateTime LastZvtSync
            {
                get
                {
                    return GetDateTime("lastZvtSync", DateTime.MinValue);
                }
                set
                {
                    Set("lastZvtSync", value);
                }
            }

            /// <summary>
            /// Stored as one XML string through the int-to-int Serialize and Deserialize pair. The
            /// first read seeds "" through GetString, Deserialize("") fails in LoadXml, and the
            /// result is an empty dictionary. Each read builds a new dictionary, so changes to the
            /// returned object are not saved until it is assigned back.
            /// </summary>
            public Dictionary<Int32, Int32> productSortingOrder
            {
                get
                {
                    Dictionary<Int32, Int32> output;
                    // GetString's default is "" here, so a missing value yields an empty
                    // dictionary rather than an exception.
                    Deserialize(GetString("productSortingOrder"), out output);
                    return output;
                }
                set
                {
                    // A null dictionary makes Serialize throw before anything is written.
                    Set("productSortingOrder", Serialize(value));
                }
            }
            /// <summary>
            /// Host name text with a fixed default, seeded on first read.
            /// </summary>
            public string apiDomain
            {
                get
                {
                    return GetString("apiDomain", "portal.example");
                }
                set
                {
                    Set("apiDomain", value);
                }
            }

            /// <summary>
            /// The default is the current culture's name at the first read. It is stored then, so a
            /// later change of system culture does not alter this value.
            /// </summary>
            public string culture
            {
                get
                {
                    return GetString("culture", System.Globalization.CultureInfo.CurrentCulture.Name);
                }
                set
                {
                    Set("culture", value);
                }
            }
            /// <summary>
            /// Text with a fixed default, stored separately from apiDomain.
            /// </summary>
            public string shopDomain
            {
                get
                {
                    return GetString("shopDomain", "portal.example");
                }
                set
                {
                    Set("shopDomain", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 5.
            /// </summary>
            public int FailedLoginWaitTime
            {
                get
                {
                    return GetInt("FailedLoginWaitTime", 5);
                }
                set
                {
                    Set("FailedLoginWaitTime", value);
                }
            }
            /// <summary>
            /// DWORD with a default of 9 and no range check.
            /// </summary>
            public int ProductsPerPage
            {
                get
                {
                    return GetInt("ProductsPerPage", 9);
                }
                set
                {
                    Set("ProductsPerPage", value);
                }
            }
            /// <summary>
            /// Stored under the base key, separate from Terminal.productSorting under Standort.
            /// </summary>
            public int ProductSortingType
            {
                get
                {
                    return GetInt("ProductSortingType", 0);
                }
                set
                {
                    Set("ProductSortingType", value);
                }
            }
            /// <summary>
            /// Date text with a MinValue default.
            /// </summary>
            public DateTime lastBillCheck
            {
                get
                {
                    return GetDateTime("lastBillCheck", DateTime.MinValue);
                }
                set
                {
                    Set("lastBillCheck", value);
                }
            }
            public DateTime lastTerminalVersion
            {
                get
                {
                    return GetDateTime("lastTerminalVersion", DateTime.MinValue);
                }
                set
                {
                    Set("lastTerminalVersion", value);
                }
            }
            /// <summary>
            /// Connection text with an empty default, stored as plain REG_SZ.
            /// </summary>
            public string remoteDatabaseString
            {
                get
                {
                    return GetString("remoteDatabaseString", "");
                }
                set
                {
                    Set("remoteDatabaseString", value);
                }
            }
            public string localDatabaseString
            {
                get
                {
                    return GetString("localDatabaseString", "");
                }
                set
                {
                    Set("localDatabaseString", value);
                }
            }
            /// <summary>
            /// Unit text with a default of kg.
            /// </summary>
            public string weightUnit
            {
                get
                {
                    return GetString("weightUnit", "kg");
                }
                set
                {
                    Set("weightUnit", value);
                }
            }
            public string volumeUnit
            {
                get
                {
                    return GetString("volumeUnit", "m³");
                }
                set
                {
                    Set("volumeUnit", value);
                }
            }
            /// <summary>
            /// A float stored as culture-formatted text with a default of 1.0.
            /// </summary>
            public float volumeFactor
            {
                get
                {
                    return GetFloat("volumeFactor", 1.0f);
                }
                set
                {
                    Set("volumeFactor", value);
                }
            }
            public float weightFactor
            {
                get
                {
                    return GetFloat("weightFactor", 1.0f);
                }
                set
                {
                    Set("weightFactor", value);
                }
            }
            /// <summary>
            /// A byte stored as a DWORD. The (byte) conversion keeps only the low 8 bits in an
            /// unchecked context, so a stored 300 reads back as 44. The default is 2.
            /// </summary>
            public byte volumeDecimals
            {
                get
                {
                    return (byte)GetInt("volumeDecimals", 2);
                }
                set
                {
                    Set("volumeDecimals", (int)value);
                }
            }
            /// <summary>
            /// Uses the same byte-over-DWORD conversion as volumeDecimals, with a default of 2.
            /// </summary>
            public byte volumeMaxDecimalsBefore
            {
                get
                {
                    return (byte)GetInt("volumeMaxDecimalsBefore", 2);
                }
                set
                {
                    Set("volumeMaxDecimalsBefore", (int)value);
                }
            }
            /// <summary>
            /// A decimal kept through float text, so about seven significant digits survive. The
            /// default 1.0 is separate from baseTax's 19.
            /// </summary>
            public decimal steuersatz
            {
                get
                {
                    return (decimal)GetFloat("steuersatz", 1.0f);
                }
                set
                {
                    Set("steuersatz", (float)value);
                }
            }
            /// <summary>
            /// Stored at the base key, separate from Print.Migrated under Druck.
            /// </summary>
            public bool migrated
            {
                get
                {
                    return GetBool("migrated", false);
                }
                set
                {
                    Set("migrated", value);
                }
            }
            /// <summary>
            /// The directory default is a fixed absolute path. The executable's file name is stored
            /// separately in VBoxTrayExecutable.
            /// </summary>
            public string VBoxTrayPath
            {
                get
                {
                    return GetString("VBoxTrayPath", @"C:\Program Files\Oracle\VirtualBox Guest Additions");
                }
                set
                {
                    Set("VBoxTrayPath", value);
                }
            }
            public string VBoxTrayExecutable
            {
                get
                {
                    return GetString("VBoxTrayExecutable", @"VBoxTray.exe");
                }
                set
                {
                    Set("VBoxTrayExecutable", value);
                }
            }
            /// <summary>
            /// These executable values hold file names only, without a directory.
            /// </summary>
            public string AdminInterfaceExecutable
            {
                get
                {
                    return GetString("AdminInterfaceExecutable", @"KasseAdministration.exe");
                }
                set
                {
                    Set("AdminInterfaceExecutable", value);
                }
            }
            public string UpdaterExecutable
            {
                get
                {
                    return GetString("UpdaterExecutable", @"Valnezo.Updater.exe");
                }
                set
                {
                    Set("UpdaterExecutable", value);
                }
            }
            public string SyncServiceExecutable
            {
                get
                {
                    return GetString("SyncServiceExecutable", @"Valnezo.Service.Sync.exe");
                }
                set
                {
                    Set("SyncServiceExecutable", value);
                }
            }
            public string LogServiceExecutable
            {
                get
                {
                    return GetString("LogServiceExecutable", @"Valnezo.Service.Log.exe");
                }
                set
                {
                    Set("LogServiceExecutable", value);
                }
            }


            /// <summary>
            /// Also serves as the default for ERechnungBG6OrgUnit, which copies this value at its
            /// first read.
            /// </summary>
            public string DevisionName
            {
                get
                {
                    return GetString("DevisionName", "");
                }
                set
                {
                    Set("DevisionName", value);
                }
            }

            public string DevisionAdress
            {
                get
                {
                    return GetString("DevisionAdress", "");
                }
                set
                {
                    Set("DevisionAdress", value);
                }
            }

            public string DevisionStreet
            {
                get
                {
                    return GetString("DevisionStreet", "");
                }
                set
                {
                    Set("DevisionStreet", value);
                }
            }

            public string DevisionNumber
            {
                get
                {
                    return GetString("DevisionNumber", "");
                }
                set
                {
                    Set("DevisionNumber", value);
                }
            }

            public string DevisionZip
            {
                get
                {
                    return GetString("DevisionZip", "");
                }
                set
                {
                    Set("DevisionZip", value);
                }
            }

            public string DevisionCity
            {
                get
                {
                    return GetString("DevisionCity", "");
                }
                set
                {
                    Set("DevisionCity", value);
                }
            }
            public string DevisionUstid
            {
                get
                {
                    return GetString("DevisionUstid", "");
                }
                set
                {
                    Set("DevisionUstid", value);
                }
            }

            /// <summary>
            /// Kept as text with a default of "0", so no culture-dependent number parsing happens
            /// here.
            /// </summary>
            public string DevisionLat
            {
                get
                {
                    return GetString("DevisionLat", "0");
                }
                set
                {
                    Set("DevisionLat", value);
                }
            }
            public string DevisionLon
            {
                get
                {
                    return GetString("DevisionLon", "0");
                }
                set
                {
                    Set("DevisionLon", value);
                }
            }

            /// <summary>
            /// An interpolated string with no placeholders, so the text is used literally as the
            /// default.
            /// </summary>
            public string ERechnungBT32
            {
                get
                {
                    return GetString("ERechnungBT32", $"urn:fdc:peppol.eu:2017:poacc:billing:01:1.0");
                }
                set
                {
                    Set("ERechnungBT32", value);
                }
            }

            /// <summary>
            /// DWORD with a fixed default, seeded on first read.
            /// </summary>
            public int ERechnungBT34
            {
                get
                {
                    return GetInt("ERechnungBT34", 9964);
                }
                set
                {
                    Set("ERechnungBT34", value);
                }
            }

            /// <summary>
            /// Stored as a DWORD, so a value with leading zeros cannot be kept here.
            /// </summary>
            public int ERechnungCurrencyCode
            {
                get
                {
                    return GetInt("ERechnungCurrencyCode", 978);
                }
                set
                {
                    Set("ERechnungCurrencyCode", value);
                }
            }

            /// <summary>
            /// Text with a fixed default, seeded on first read.
            /// </summary>
            public string ERechnungBT34Val
            {
                get
                {
                    return GetString("ERechnungBT34Val", $"info@beispiel.de");
                }
                set
                {
                    Set("ERechnungBT34Val", value);
                }
            }

            /// <summary>
            /// The default text contains the literal markers &lt;tage&gt; and &lt;datum&gt;. They
            /// are stored as written, with no substitution here.
            /// </summary>
            public string ERechnungBG16
            {
                get
                {
                    return GetString("ERechnungBG16", $"Zahlbar innerhalb <tage> Tagen brutto bis <datum>");
                }
                set
                {
                    Set("ERechnungBG16", value);
                }
            }

            /// <summary>
            /// A decimal stored as text with a default of 14.
            /// </summary>
            public decimal ERechnungBG16Val
            {
                get
                {
                    return GetDecimal("ERechnungBG16Val", 14);
                }
                set
                {
                    Set("ERechnungBG16Val", value);
                }
            }

            /// <summary>
            /// Defaults to Terminal.companyName, which is read on every call and may itself be
            /// seeded. Example: with companyName stored and this value absent, the first read
            /// copies the company name here; later renames of the company do not change it.
            /// </summary>
            public string ERechnungBG6Name
            {
                get
                {
                    return GetString("ERechnungBG6Name", Configuration.Terminal.companyName);
                }
                set
                {
                    Set("ERechnungBG6Name", value);
                }
            }

            /// <summary>
            /// Defaults to DevisionName of the shared Core instance at the first read, and after
            /// that keeps its own stored copy.
            /// </summary>
            public string ERechnungBG6OrgUnit
            {
                get
                {
                    return GetString("ERechnungBG6OrgUnit", Configuration.Core.DevisionName);
                }
                set
                {
                    Set("ERechnungBG6OrgUnit", value);
                }
            }

            /// <summary>
            /// Text with an empty default.
            /// </summary>
            public string ERechnungBG6EMail
            {
                get
                {
                    return GetString("ERechnungBG6EMail", $"");
                }
                set
                {
                    Set("ERechnungBG6EMail", value);
                }
            }

            public string ERechnungBG6Phone
            {
                get
                {
                    return GetString("ERechnungBG6Phone", "");
                }
                set
                {
                    Set("ERechnungBG6Phone", value);
                }
            }

            public string ERechnungBG6Fax
            {
                get
                {
                    return GetString("ERechnungBG6Fax", "");
                }
                set
                {
                    Set("ERechnungBG6Fax", value);
                }
            }

            /// <summary>
            /// The three SEPA values are independent strings with empty defaults, and nothing here
            /// checks their format.
            /// </summary>
            public string ERechnungSepaName
            {
                get
                {
                    return GetString("ERechnungSepaName", "");
                }
                set
                {
                    Set("ERechnungSepaName", value);
                }
            }
            public string ERechnungSepaIban
            {
                get
                {
                    return GetString("ERechnungSepaIban", "");
                }
                set
                {
                    Set("ERechnungSepaIban", value);
                }
            }
            public string ERechnungSepaBic
            {
                get
                {
                    return GetString("ERechnungSepaBic", "");
                }
                set
                {
                    Set("ERechnungSepaBic", value);
                }
            }
        }
    }
}
