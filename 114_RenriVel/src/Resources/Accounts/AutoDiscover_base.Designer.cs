namespace RenriVel.Resources.Accounts {
    using System.Reflection;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AutoDiscover_base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AutoDiscover_base() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Accounts.AutoDiscover_base", typeof(AutoDiscover_base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AuthorizationFailedStatusLong {
            get {
                return ResourceManager.GetString("AuthorizationFailedStatusLong", resourceCulture);
            }
        }
        
        public static string AuthorizationFailedStatusShort {
            get {
                return ResourceManager.GetString("AuthorizationFailedStatusShort", resourceCulture);
            }
        }
        
        public static string CommonConfigurations {
            get {
                return ResourceManager.GetString("CommonConfigurations", resourceCulture);
            }
        }
        
        public static string ContactingOffice365 {
            get {
                return ResourceManager.GetString("ContactingOffice365", resourceCulture);
            }
        }
        
        public static string CreatingAccount {
            get {
                return ResourceManager.GetString("CreatingAccount", resourceCulture);
            }
        }
        
        public static string DomainVerifier {
            get {
                return ResourceManager.GetString("DomainVerifier", resourceCulture);
            }
        }
        
        public static string InitializingSearch {
            get {
                return ResourceManager.GetString("InitializingSearch", resourceCulture);
            }
        }
        
        public static string KnownServices {
            get {
                return ResourceManager.GetString("KnownServices", resourceCulture);
            }
        }
        
        public static string LookingForServerRecords {
            get {
                return ResourceManager.GetString("LookingForServerRecords", resourceCulture);
            }
        }
        
        public static string Obtaining {
            get {
                return ResourceManager.GetString("Obtaining", resourceCulture);
            }
        }
        
        public static string ObtainingConfigurationRecords {
            get {
                return ResourceManager.GetString("ObtainingConfigurationRecords", resourceCulture);
            }
        }
        
        public static string ObtainingMXRecords {
            get {
                return ResourceManager.GetString("ObtainingMXRecords", resourceCulture);
            }
        }
        
        public static string Office365Autodiscover {
            get {
                return ResourceManager.GetString("Office365Autodiscover", resourceCulture);
            }
        }
        
        public static string SearchingDatabase {
            get {
                return ResourceManager.GetString("SearchingDatabase", resourceCulture);
            }
        }
        
        public static string SearchingDomainRecords {
            get {
                return ResourceManager.GetString("SearchingDomainRecords", resourceCulture);
            }
        }
        
        public static string ServerAutodiscover {
            get {
                return ResourceManager.GetString("ServerAutodiscover", resourceCulture);
            }
        }
        
        public static string Trying {
            get {
                return ResourceManager.GetString("Trying", resourceCulture);
            }
        }
        
        public static string TryingCommonConfigurations {
            get {
                return ResourceManager.GetString("TryingCommonConfigurations", resourceCulture);
            }
        }
    }
}
