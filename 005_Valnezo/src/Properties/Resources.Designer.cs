namespace Valnezo.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Valnezo.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Bitmap b4d657e7ef262b88eb5f7ac021edda87
        {
            get
            {
                object obj = ResourceManager.GetObject("b4d657e7ef262b88eb5f7ac021edda87", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueL
        {
            get
            {
                object obj = ResourceManager.GetObject("blueL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueM
        {
            get
            {
                object obj = ResourceManager.GetObject("blueM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueO
        {
            get
            {
                object obj = ResourceManager.GetObject("blueO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueOL
        {
            get
            {
                object obj = ResourceManager.GetObject("blueOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueOR
        {
            get
            {
                object obj = ResourceManager.GetObject("blueOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueR
        {
            get
            {
                object obj = ResourceManager.GetObject("blueR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueU
        {
            get
            {
                object obj = ResourceManager.GetObject("blueU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueUL
        {
            get
            {
                object obj = ResourceManager.GetObject("blueUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap blueUR
        {
            get
            {
                object obj = ResourceManager.GetObject("blueUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyL
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyM
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyO
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyOL
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyOR
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyR
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyU
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyUL
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap darkGreyUR
        {
            get
            {
                object obj = ResourceManager.GetObject("darkGreyUR", resourceCulture);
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

        internal static System.Drawing.Bitmap selbera_gefahrguthinweise
        {
            get
            {
                object obj = ResourceManager.GetObject("selbera_gefahrguthinweise", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap selbera_logo
        {
            get
            {
                object obj = ResourceManager.GetObject("selbera_logo", resourceCulture);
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

        internal static System.Drawing.Bitmap Gefahrguthinweise
        {
            get
            {
                object obj = ResourceManager.GetObject("Gefahrguthinweise", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetL
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetM
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetO
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetOL
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetOR
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetR
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetU
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetUL
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap greenInsetUR
        {
            get
            {
                object obj = ResourceManager.GetObject("greenInsetUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap haken
        {
            get
            {
                object obj = ResourceManager.GetObject("haken", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetL
        {
            get
            {
                object obj = ResourceManager.GetObject("insetL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetM
        {
            get
            {
                object obj = ResourceManager.GetObject("insetM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetO
        {
            get
            {
                object obj = ResourceManager.GetObject("insetO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetOL
        {
            get
            {
                object obj = ResourceManager.GetObject("insetOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetOR
        {
            get
            {
                object obj = ResourceManager.GetObject("insetOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetR
        {
            get
            {
                object obj = ResourceManager.GetObject("insetR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetU
        {
            get
            {
                object obj = ResourceManager.GetObject("insetU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetUL
        {
            get
            {
                object obj = ResourceManager.GetObject("insetUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap insetUR
        {
            get
            {
                object obj = ResourceManager.GetObject("insetUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyL
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyM
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyO
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyOL
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyOR
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyR
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyU
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyUL
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lightGreyUR
        {
            get
            {
                object obj = ResourceManager.GetObject("lightGreyUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static byte[] mail
        {
            get
            {
                object obj = ResourceManager.GetObject("mail", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Print
        {
            get
            {
                object obj = ResourceManager.GetObject("Print", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap product_placeholder
        {
            get
            {
                object obj = ResourceManager.GetObject("product_placeholder", resourceCulture);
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

        internal static System.Drawing.Bitmap redL
        {
            get
            {
                object obj = ResourceManager.GetObject("redL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redM
        {
            get
            {
                object obj = ResourceManager.GetObject("redM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redO
        {
            get
            {
                object obj = ResourceManager.GetObject("redO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redOL
        {
            get
            {
                object obj = ResourceManager.GetObject("redOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redOR
        {
            get
            {
                object obj = ResourceManager.GetObject("redOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redR
        {
            get
            {
                object obj = ResourceManager.GetObject("redR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redU
        {
            get
            {
                object obj = ResourceManager.GetObject("redU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redUL
        {
            get
            {
                object obj = ResourceManager.GetObject("redUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap redUR
        {
            get
            {
                object obj = ResourceManager.GetObject("redUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteL
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteM
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteO
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteOL
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteOL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteOR
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteR
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteU
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteUL
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteUL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap whiteUR
        {
            get
            {
                object obj = ResourceManager.GetObject("whiteUR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap zellamehlis
        {
            get
            {
                object obj = ResourceManager.GetObject("zellamehlis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap zertselbera
        {
            get
            {
                object obj = ResourceManager.GetObject("zertselbera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
