namespace RenriVel.Branding.RalroVan {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Branding {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Branding() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Branding.RalroVan.Branding", typeof(Branding).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap about {
            get {
                object obj = ResourceManager.GetObject("about", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon application {
            get {
                object obj = ResourceManager.GetObject("application", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon application_titlebar {
            get {
                object obj = ResourceManager.GetObject("application_titlebar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string HomeUrl {
            get {
                return ResourceManager.GetString("HomeUrl", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap screen_aqua_mac {
            get {
                object obj = ResourceManager.GetObject("screen_aqua_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_aqua_win {
            get {
                object obj = ResourceManager.GetObject("screen_aqua_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_arctic_mac {
            get {
                object obj = ResourceManager.GetObject("screen_arctic_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap screen_arctic_win {
            get {
                object obj = ResourceManager.GetObject("screen_arctic_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bluelight_mac {
            get {
                object obj = ResourceManager.GetObject("screen_bluelight_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bluelight_win {
            get {
                object obj = ResourceManager.GetObject("screen_bluelight_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bordeaux_mac {
            get {
                object obj = ResourceManager.GetObject("screen_bordeaux_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bordeaux_win {
            get {
                object obj = ResourceManager.GetObject("screen_bordeaux_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_classic_win {
            get {
                object obj = ResourceManager.GetObject("screen_classic_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_dark_mac {
            get {
                object obj = ResourceManager.GetObject("screen_dark_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_dark_win {
            get {
                object obj = ResourceManager.GetObject("screen_dark_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_green_mac {
            get {
                object obj = ResourceManager.GetObject("screen_green_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_green_win {
            get {
                object obj = ResourceManager.GetObject("screen_green_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_industry_mac {
            get {
                object obj = ResourceManager.GetObject("screen_industry_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_industry_win {
            get {
                object obj = ResourceManager.GetObject("screen_industry_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_light_mac {
            get {
                object obj = ResourceManager.GetObject("screen_light_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_light_win {
            get {
                object obj = ResourceManager.GetObject("screen_light_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_modern_mac {
            get {
                object obj = ResourceManager.GetObject("screen_modern_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_modern_win {
            get {
                object obj = ResourceManager.GetObject("screen_modern_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_mystic_mac {
            get {
                object obj = ResourceManager.GetObject("screen_mystic_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_mystic_win {
            get {
                object obj = ResourceManager.GetObject("screen_mystic_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_pink_mac {
            get {
                object obj = ResourceManager.GetObject("screen_pink_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_pink_win {
            get {
                object obj = ResourceManager.GetObject("screen_pink_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_redeffect_mac {
            get {
                object obj = ResourceManager.GetObject("screen_redeffect_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_redeffect_win {
            get {
                object obj = ResourceManager.GetObject("screen_redeffect_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_rose_mac {
            get {
                object obj = ResourceManager.GetObject("screen_rose_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_rose_win {
            get {
                object obj = ResourceManager.GetObject("screen_rose_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_system_win {
            get {
                object obj = ResourceManager.GetObject("screen_system_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_viola_mac {
            get {
                object obj = ResourceManager.GetObject("screen_viola_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_viola_win {
            get {
                object obj = ResourceManager.GetObject("screen_viola_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_yellow_jacket_mac {
            get {
                object obj = ResourceManager.GetObject("screen_yellow_jacket_mac", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_yellow_jacket_win {
            get {
                object obj = ResourceManager.GetObject("screen_yellow_jacket_win", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap splashscreen {
            get {
                object obj = ResourceManager.GetObject("splashscreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap splashscreen_dark {
            get {
                object obj = ResourceManager.GetObject("splashscreen_dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
