namespace RenriVel.Protocols.Resources.Protocols {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DravaNor {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DravaNor() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.Resources.Protocols.DravaNor", typeof(DravaNor).Assembly);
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
        ///   Looks up a localized string similar to Authentication rejected.
        /// </summary>
        internal static string AuthenticationRejected {
            get {
                return ResourceManager.GetString("AuthenticationRejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conflict notification text.
        /// </summary>
        internal static string ConflictNotificationText {
            get {
                return ResourceManager.GetString("ConflictNotificationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conflict notification title.
        /// </summary>
        internal static string ConflictNotificationTitle {
            get {
                return ResourceManager.GetString("ConflictNotificationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials missing.
        /// </summary>
        internal static string CredentialsMissing {
            get {
                return ResourceManager.GetString("CredentialsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decision action failed retry.
        /// </summary>
        internal static string DecisionActionFailedRetry {
            get {
                return ResourceManager.GetString("DecisionActionFailedRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete account description.
        /// </summary>
        internal static string DeleteAccountDescription {
            get {
                return ResourceManager.GetString("DeleteAccountDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the account {0}?.
        /// </summary>
        internal static string DeleteAccountPrompt {
            get {
                return ResourceManager.GetString("DeleteAccountPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption key password mismatch error.
        /// </summary>
        internal static string EncryptionKeyPasswordMismatchError {
            get {
                return ResourceManager.GetString("EncryptionKeyPasswordMismatchError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption key unavailable.
        /// </summary>
        internal static string EncryptionKeyUnavailable {
            get {
                return ResourceManager.GetString("EncryptionKeyUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import account description.
        /// </summary>
        internal static string ImportAccountDescription {
            get {
                return ResourceManager.GetString("ImportAccountDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to import the account {0}?.
        /// </summary>
        internal static string ImportAccountPrompt {
            get {
                return ResourceManager.GetString("ImportAccountPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity accounts.
        /// </summary>
        internal static string InvalidEntityAccounts {
            get {
                return ResourceManager.GetString("InvalidEntityAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity delete cancel.
        /// </summary>
        internal static string InvalidEntityDeleteCancel {
            get {
                return ResourceManager.GetString("InvalidEntityDeleteCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity delete confirm.
        /// </summary>
        internal static string InvalidEntityDeleteConfirm {
            get {
                return ResourceManager.GetString("InvalidEntityDeleteConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete {0} invalid items of {1} from the server?.
        /// </summary>
        internal static string InvalidEntityDeleteConfirmationText {
            get {
                return ResourceManager.GetString("InvalidEntityDeleteConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity delete confirmation title.
        /// </summary>
        internal static string InvalidEntityDeleteConfirmationTitle {
            get {
                return ResourceManager.GetString("InvalidEntityDeleteConfirmationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity disable.
        /// </summary>
        internal static string InvalidEntityDisable {
            get {
                return ResourceManager.GetString("InvalidEntityDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some synchronized {0} could not be read ({1} items)..
        /// </summary>
        internal static string InvalidEntityNotificationText {
            get {
                return ResourceManager.GetString("InvalidEntityNotificationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity notification title.
        /// </summary>
        internal static string InvalidEntityNotificationTitle {
            get {
                return ResourceManager.GetString("InvalidEntityNotificationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity quick texts.
        /// </summary>
        internal static string InvalidEntityQuickTexts {
            get {
                return ResourceManager.GetString("InvalidEntityQuickTexts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity repair.
        /// </summary>
        internal static string InvalidEntityRepair {
            get {
                return ResourceManager.GetString("InvalidEntityRepair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity settings.
        /// </summary>
        internal static string InvalidEntitySettings {
            get {
                return ResourceManager.GetString("InvalidEntitySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity signatures.
        /// </summary>
        internal static string InvalidEntitySignatures {
            get {
                return ResourceManager.GetString("InvalidEntitySignatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid entity templates.
        /// </summary>
        internal static string InvalidEntityTemplates {
            get {
                return ResourceManager.GetString("InvalidEntityTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load encryption keys error.
        /// </summary>
        internal static string LoadEncryptionKeysError {
            get {
                return ResourceManager.GetString("LoadEncryptionKeysError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation failed.
        /// </summary>
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolve.
        /// </summary>
        internal static string Resolve {
            get {
                return ResourceManager.GetString("Resolve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported entity acknowledge.
        /// </summary>
        internal static string UnsupportedEntityAcknowledge {
            get {
                return ResourceManager.GetString("UnsupportedEntityAcknowledge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronized {0} of a newer version are not supported by this version..
        /// </summary>
        internal static string UnsupportedEntityNotificationText {
            get {
                return ResourceManager.GetString("UnsupportedEntityNotificationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported entity notification title.
        /// </summary>
        internal static string UnsupportedEntityNotificationTitle {
            get {
                return ResourceManager.GetString("UnsupportedEntityNotificationTitle", resourceCulture);
            }
        }
    }
}
