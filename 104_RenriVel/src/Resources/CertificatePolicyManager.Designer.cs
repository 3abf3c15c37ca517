namespace RenriVel.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CertificatePolicyManager {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CertificatePolicyManager() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.CertificatePolicyManager", typeof(CertificatePolicyManager).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot verify the identity of the server {1}.
        /// </summary>
        internal static string CantVerifyIdentity {
            get {
                return ResourceManager.GetString("CantVerifyIdentity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect.
        /// </summary>
        internal static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not connect.
        /// </summary>
        internal static string DoNotConnect {
            get {
                return ResourceManager.GetString("DoNotConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show certificate.
        /// </summary>
        internal static string ShowCertificate {
            get {
                return ResourceManager.GetString("ShowCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify certificate.
        /// </summary>
        internal static string VerifyCertificate {
            get {
                return ResourceManager.GetString("VerifyCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}  Server: {1} Subject: {2} Issuer: {3} Expires: {4}.
        /// </summary>
        internal static string VerifyCertificateContent {
            get {
                return ResourceManager.GetString("VerifyCertificateContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}  Server: {1}.
        /// </summary>
        internal static string VerifyCertificateContent2 {
            get {
                return ResourceManager.GetString("VerifyCertificateContent2", resourceCulture);
            }
        }
    }
}
