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
        
        // Plain form: the first commit has no .resx (nor images) for this resource class; each picture or icon
        // is a blank placeholder (theme previews 160x100, icons 32x32, the others 400x300), made on first read.
        private static readonly global::System.Collections.Generic.Dictionary<string, object> placeholders = new global::System.Collections.Generic.Dictionary<string, object>();
        
        private static object Placeholder(string name, bool icon) {
            lock (placeholders) {
                if (!placeholders.TryGetValue(name, out var image)) {
                    var bitmap = icon ? new System.Drawing.Bitmap(32, 32) : name.StartsWith("screen_") ? new System.Drawing.Bitmap(160, 100) : new System.Drawing.Bitmap(400, 300);
                    image = icon ? System.Drawing.Icon.FromHandle(bitmap.GetHicon()) : bitmap;
                    placeholders[name] = image;
                }
                return image;
            }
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
                object obj = Placeholder("about", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon application {
            get {
                object obj = Placeholder("application", true);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon application_titlebar {
            get {
                object obj = Placeholder("application_titlebar", true);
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
                object obj = Placeholder("screen_aqua_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_aqua_win {
            get {
                object obj = Placeholder("screen_aqua_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_arctic_mac {
            get {
                object obj = Placeholder("screen_arctic_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap screen_arctic_win {
            get {
                object obj = Placeholder("screen_arctic_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bluelight_mac {
            get {
                object obj = Placeholder("screen_bluelight_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bluelight_win {
            get {
                object obj = Placeholder("screen_bluelight_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bordeaux_mac {
            get {
                object obj = Placeholder("screen_bordeaux_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_bordeaux_win {
            get {
                object obj = Placeholder("screen_bordeaux_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_classic_win {
            get {
                object obj = Placeholder("screen_classic_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_dark_mac {
            get {
                object obj = Placeholder("screen_dark_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_dark_win {
            get {
                object obj = Placeholder("screen_dark_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_green_mac {
            get {
                object obj = Placeholder("screen_green_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_green_win {
            get {
                object obj = Placeholder("screen_green_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_industry_mac {
            get {
                object obj = Placeholder("screen_industry_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_industry_win {
            get {
                object obj = Placeholder("screen_industry_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_light_mac {
            get {
                object obj = Placeholder("screen_light_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_light_win {
            get {
                object obj = Placeholder("screen_light_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_modern_mac {
            get {
                object obj = Placeholder("screen_modern_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_modern_win {
            get {
                object obj = Placeholder("screen_modern_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_mystic_mac {
            get {
                object obj = Placeholder("screen_mystic_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_mystic_win {
            get {
                object obj = Placeholder("screen_mystic_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_pink_mac {
            get {
                object obj = Placeholder("screen_pink_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_pink_win {
            get {
                object obj = Placeholder("screen_pink_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_redeffect_mac {
            get {
                object obj = Placeholder("screen_redeffect_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_redeffect_win {
            get {
                object obj = Placeholder("screen_redeffect_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_rose_mac {
            get {
                object obj = Placeholder("screen_rose_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_rose_win {
            get {
                object obj = Placeholder("screen_rose_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_system_win {
            get {
                object obj = Placeholder("screen_system_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_viola_mac {
            get {
                object obj = Placeholder("screen_viola_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_viola_win {
            get {
                object obj = Placeholder("screen_viola_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_yellow_jacket_mac {
            get {
                object obj = Placeholder("screen_yellow_jacket_mac", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap screen_yellow_jacket_win {
            get {
                object obj = Placeholder("screen_yellow_jacket_win", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap splashscreen {
            get {
                object obj = Placeholder("splashscreen", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap splashscreen_dark {
            get {
                object obj = Placeholder("splashscreen_dark", false);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
