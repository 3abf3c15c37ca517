namespace RenriVel.Resources.SASL {
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledávání lokalizovaných řetězců atp.
    /// </summary>
    // Tato třída byla automaticky generována třídou StronglyTypedResourceBuilder
    // generátorem třídy StronglyTypedResourceBuilder znovu vytvoří.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Mechanisms {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Mechanisms() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager, kterou tato třída používá.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.SASL.Mechanisms", typeof(Mechanisms).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků pomocí této třídy prostředků se silnými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Got an unexpected server challenge.
        /// </summary>
        internal static string GotAnUnexpectedServer {
            get {
                return ResourceManager.GetString("GotAnUnexpectedServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Got the shared secret twice.
        /// </summary>
        internal static string GotTheSharedSecretTwice {
            get {
                return ResourceManager.GetString("GotTheSharedSecretTwice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Invalid challenge string.
        /// </summary>
        internal static string InvalidChallengeString {
            get {
                return ResourceManager.GetString("InvalidChallengeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Invalid state.
        /// </summary>
        internal static string InvalidState {
            get {
                return ResourceManager.GetString("InvalidState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný No challenge was expected in this step.
        /// </summary>
        internal static string NoChallengeWasExpected {
            get {
                return ResourceManager.GetString("NoChallengeWasExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Unable to parse right category in challenge sequence.
        /// </summary>
        internal static string UnableToParseSequence {
            get {
                return ResourceManager.GetString("UnableToParseSequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Unsupported hash algorithm on the server.
        /// </summary>
        internal static string UnsupportedHashEncountered {
            get {
                return ResourceManager.GetString("UnsupportedHashEncountered", resourceCulture);
            }
        }
    }
}
