namespace RenriVel.Resources.Storage {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Application_base {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Application_base() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Storage.Application_base", typeof(Application_base).Assembly);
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
        ///   Looks up a localized string similar to Items cannot be added to a virtual folder..
        /// </summary>
        public static string CannotAddItemsToVirtualFolder {
            get {
                return ResourceManager.GetString("CannotAddItemsToVirtualFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The special folder cannot be created..
        /// </summary>
        public static string CannotCreateSpecialFolder {
            get {
                return ResourceManager.GetString("CannotCreateSpecialFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The destination folder has been deleted..
        /// </summary>
        public static string DestinationFolderHasBeen {
            get {
                return ResourceManager.GetString("DestinationFolderHasBeen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The destination folder has been deleted..
        /// </summary>
        public static string DestinationFolderHasBeen2 {
            get {
                return ResourceManager.GetString("DestinationFolderHasBeen2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This folder does not support distribution lists..
        /// </summary>
        public static string FolderDoesNotSupportDistributionLists {
            get {
                return ResourceManager.GetString("FolderDoesNotSupportDistributionLists", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder has been deleted..
        /// </summary>
        public static string FolderHasBeenDeleted {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder has been deleted..
        /// </summary>
        public static string FolderHasBeenDeleted2 {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder has been deleted..
        /// </summary>
        public static string FolderHasBeenDeleted3 {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder has been deleted..
        /// </summary>
        public static string FolderHasBeenDeleted4 {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder has been deleted..
        /// </summary>
        public static string FolderHasBeenDeleted5 {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid operation..
        /// </summary>
        public static string InvalidOperation {
            get {
                return ResourceManager.GetString("InvalidOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The items could not be downloaded from the server..
        /// </summary>
        public static string PrefetchFailed {
            get {
                return ResourceManager.GetString("PrefetchFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sent message could not be saved to the Sent folder..
        /// </summary>
        public static string SentMessageNotSaved {
            get {
                return ResourceManager.GetString("SentMessageNotSaved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sent message not saved.
        /// </summary>
        public static string SentMessageNotSavedTitle {
            get {
                return ResourceManager.GetString("SentMessageNotSavedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sent message could not be saved to the Sent folder of the account; it was saved to Local Folders instead..
        /// </summary>
        public static string SentMessageSavedToLocalFolders {
            get {
                return ResourceManager.GetString("SentMessageSavedToLocalFolders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to complete the move operation: {0}.
        /// </summary>
        public static string UnableToCompleteMoveOperation0 {
            get {
                return ResourceManager.GetString("UnableToCompleteMoveOperation0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distribution lists will not be moved..
        /// </summary>
        public static string DeduplicatorDistributionListsWillNotBeMoved {
            get {
                return ResourceManager.GetString("DeduplicatorDistributionListsWillNotBeMoved", resourceCulture);
            }
        }
    }
}
