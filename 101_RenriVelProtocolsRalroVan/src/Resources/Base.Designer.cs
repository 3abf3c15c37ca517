namespace RenriVel.Protocols.RalroVan.Resources {
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Base() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.RalroVan.Resources.Base", typeof(Base).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Block/Allow list.
        /// </summary>
        public static string BlackAndWhiteListSettingsTitle {
            get {
                return ResourceManager.GetString("BlackAndWhiteListSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not block your own email..
        /// </summary>
        public static string BlackListError_BLOCK_EMAIL_CAN_NOT_BE_YOUR_EMAIL {
            get {
                return ResourceManager.GetString("BlackListError_BLOCK_EMAIL_CAN_NOT_BE_YOUR_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This email address has been already blocked..
        /// </summary>
        public static string BlackListError_ERR_BLACK_LIST_EMAIL_EXISTING {
            get {
                return ResourceManager.GetString("BlackListError_ERR_BLACK_LIST_EMAIL_EXISTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct Reports.
        /// </summary>
        public static string DirectoryDirectReports {
            get {
                return ResourceManager.GetString("DirectoryDirectReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extensions Attributes.
        /// </summary>
        public static string DirectoryExtensionsAttributes {
            get {
                return ResourceManager.GetString("DirectoryExtensionsAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function.
        /// </summary>
        public static string DirectoryFunction {
            get {
                return ResourceManager.GetString("DirectoryFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string DirectoryGroup {
            get {
                return ResourceManager.GetString("DirectoryGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manager.
        /// </summary>
        public static string DirectoryManagerAttribute {
            get {
                return ResourceManager.GetString("DirectoryManagerAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register No.
        /// </summary>
        public static string DirectoryRegisterNo {
            get {
                return ResourceManager.GetString("DirectoryRegisterNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports To.
        /// </summary>
        public static string DirectoryReportsTo {
            get {
                return ResourceManager.GetString("DirectoryReportsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Directory.
        /// </summary>
        public static string DirectorySpecialFolderName {
            get {
                return ResourceManager.GetString("DirectorySpecialFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Team.
        /// </summary>
        public static string DirectoryTeam {
            get {
                return ResourceManager.GetString("DirectoryTeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder &apos;{0}&apos; could not be created..
        /// </summary>
        public static string FolderCannotBeCreated {
            get {
                return ResourceManager.GetString("FolderCannotBeCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERR_SYS_CREATE_ROOT_FOLDER ({5000}).
        /// </summary>
        public static string FolderCreationFailed {
            get {
                return ResourceManager.GetString("FolderCreationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from the list.
        /// </summary>
        public static string FormDelegationRemoveItem {
            get {
                return ResourceManager.GetString("FormDelegationRemoveItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author - create and read items..
        /// </summary>
        public static string PermissionAuthor {
            get {
                return ResourceManager.GetString("PermissionAuthor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available only - view availability details..
        /// </summary>
        public static string PermissionAvailabilityOnly {
            get {
                return ResourceManager.GetString("PermissionAvailabilityOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor - create and edit items..
        /// </summary>
        public static string PermissionEditor {
            get {
                return ResourceManager.GetString("PermissionEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full details - view availability and meeting information..
        /// </summary>
        public static string PermissionFullDetails {
            get {
                return ResourceManager.GetString("PermissionFullDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limited details - view only availability information..
        /// </summary>
        public static string PermissionLimitedDetails {
            get {
                return ResourceManager.GetString("PermissionLimitedDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None..
        /// </summary>
        public static string PermissionNone {
            get {
                return ResourceManager.GetString("PermissionNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ralrovan said &quot;{1}&quot; while prefetching the folder {0}..
        /// </summary>
        public static string PrefetchFailed {
            get {
                return ResourceManager.GetString("PrefetchFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have reached your limit of mailbox..
        /// </summary>
        public static string QuotaLimitReached {
            get {
                return ResourceManager.GetString("QuotaLimitReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recover emails.
        /// </summary>
        public static string RecoverEmails {
            get {
                return ResourceManager.GetString("RecoverEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete this email permantently?.
        /// </summary>
        public static string RecoverEmailsDeleteDescription {
            get {
                return ResourceManager.GetString("RecoverEmailsDeleteDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to move this email to Inbox?.
        /// </summary>
        public static string RecoverEmailsMoveToFolderDescription {
            get {
                return ResourceManager.GetString("RecoverEmailsMoveToFolderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request e-mail folder access.
        /// </summary>
        public static string RequestCalendarAccess {
            get {
                return ResourceManager.GetString("RequestCalendarAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to request e-mail folder access.
        /// </summary>
        public static string UnableToRequestCalendarAccess {
            get {
                return ResourceManager.GetString("UnableToRequestCalendarAccess", resourceCulture);
            }
        }
    }
}
