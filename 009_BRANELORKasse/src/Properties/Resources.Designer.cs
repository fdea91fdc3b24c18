// Strongly typed access to the Kasse's images (Resources.resx). The images are placeholders:
// buttons drawn as pictures carry their caption.
namespace BRANELOR.Kasse.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BRANELOR.Kasse.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Abbrechen
        {
            get
            {
                object obj = ResourceManager.GetObject("Abbrechen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap AnmeldungHintergrund
        {
            get
            {
                object obj = ResourceManager.GetObject("AnmeldungHintergrund", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Dreieck
        {
            get
            {
                object obj = ResourceManager.GetObject("Dreieck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Drucken
        {
            get
            {
                object obj = ResourceManager.GetObject("Drucken", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Footer
        {
            get
            {
                object obj = ResourceManager.GetObject("Footer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Gefahrguthinweise
        {
            get
            {
                object obj = ResourceManager.GetObject("Gefahrguthinweise", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LanguageCzech
        {
            get
            {
                object obj = ResourceManager.GetObject("LanguageCzech", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LanguageEnglish
        {
            get
            {
                object obj = ResourceManager.GetObject("LanguageEnglish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LanguageGerman
        {
            get
            {
                object obj = ResourceManager.GetObject("LanguageGerman", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap preferences
        {
            get
            {
                object obj = ResourceManager.GetObject("preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap quasi_mix
        {
            get
            {
                object obj = ResourceManager.GetObject("quasi_mix", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap quasimix
        {
            get
            {
                object obj = ResourceManager.GetObject("quasimix", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap selbera_banner
        {
            get
            {
                object obj = ResourceManager.GetObject("selbera_banner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap selbera_MPA_BS
        {
            get
            {
                object obj = ResourceManager.GetObject("selbera_MPA_BS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartAbmeldung
        {
            get
            {
                object obj = ResourceManager.GetObject("StartAbmeldung", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartAdministration
        {
            get
            {
                object obj = ResourceManager.GetObject("StartAdministration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartAusschalten
        {
            get
            {
                object obj = ResourceManager.GetObject("StartAusschalten", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartGastkauf
        {
            get
            {
                object obj = ResourceManager.GetObject("StartGastkauf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartKundenkonto
        {
            get
            {
                object obj = ResourceManager.GetObject("StartKundenkonto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap StartKundenverwaltung
        {
            get
            {
                object obj = ResourceManager.GetObject("StartKundenverwaltung", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Warning
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Zurueck
        {
            get
            {
                object obj = ResourceManager.GetObject("Zurueck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
