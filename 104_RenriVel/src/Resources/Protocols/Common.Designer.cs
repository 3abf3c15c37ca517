namespace RenriVel.Resources.Protocols
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Common
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Common()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Resources.Protocols.Common", typeof(Common).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AccountWiped
        {
            get { return ResourceManager.GetString("AccountWiped", resourceCulture); }
        }

        internal static string CalendarAccountName
        {
            get { return ResourceManager.GetString("CalendarAccountName", resourceCulture); }
        }

        internal static string CalendarAndContactsAccountName
        {
            get { return ResourceManager.GetString("CalendarAndContactsAccountName", resourceCulture); }
        }

        internal static string ChatAccountName
        {
            get { return ResourceManager.GetString("ChatAccountName", resourceCulture); }
        }

        internal static string ConflictText
        {
            get { return ResourceManager.GetString("ConflictText", resourceCulture); }
        }

        internal static string ContactsAccountName
        {
            get { return ResourceManager.GetString("ContactsAccountName", resourceCulture); }
        }

        internal static string DeleteFolder
        {
            get { return ResourceManager.GetString("DeleteFolder", resourceCulture); }
        }

        internal static string DeleteFolderError
        {
            get { return ResourceManager.GetString("DeleteFolderError", resourceCulture); }
        }

        internal static string DeleteItems
        {
            get { return ResourceManager.GetString("DeleteItems", resourceCulture); }
        }

        internal static string DeleteItemsError
        {
            get { return ResourceManager.GetString("DeleteItemsError", resourceCulture); }
        }

        internal static string FailedToUpload
        {
            get { return ResourceManager.GetString("FailedToUpload", resourceCulture); }
        }

        internal static string ItemTypeContact
        {
            get { return ResourceManager.GetString("ItemTypeContact", resourceCulture); }
        }

        internal static string ItemTypeEvent
        {
            get { return ResourceManager.GetString("ItemTypeEvent", resourceCulture); }
        }

        internal static string ItemTypeTask
        {
            get { return ResourceManager.GetString("ItemTypeTask", resourceCulture); }
        }

        internal static string MailAccountName
        {
            get { return ResourceManager.GetString("MailAccountName", resourceCulture); }
        }

        internal static string MoveItems
        {
            get { return ResourceManager.GetString("MoveItems", resourceCulture); }
        }

        internal static string MoveItemsError
        {
            get { return ResourceManager.GetString("MoveItemsError", resourceCulture); }
        }

        internal static string OverwriteLocal
        {
            get { return ResourceManager.GetString("OverwriteLocal", resourceCulture); }
        }

        internal static string OverwriteRemote
        {
            get { return ResourceManager.GetString("OverwriteRemote", resourceCulture); }
        }

        internal static string SendEmail
        {
            get { return ResourceManager.GetString("SendEmail", resourceCulture); }
        }

        internal static string SendEmailError
        {
            get { return ResourceManager.GetString("SendEmailError", resourceCulture); }
        }

        internal static string SynchronizationOfFolder
        {
            get { return ResourceManager.GetString("SynchronizationOfFolder", resourceCulture); }
        }

        internal static string SynchronizeFolders
        {
            get { return ResourceManager.GetString("SynchronizeFolders", resourceCulture); }
        }

        internal static string SynchronizeFoldersError
        {
            get { return ResourceManager.GetString("SynchronizeFoldersError", resourceCulture); }
        }

        internal static string SynchronizeItems
        {
            get { return ResourceManager.GetString("SynchronizeItems", resourceCulture); }
        }

        internal static string SynchronizeItemsError
        {
            get { return ResourceManager.GetString("SynchronizeItemsError", resourceCulture); }
        }

        internal static string UploadFolder
        {
            get { return ResourceManager.GetString("UploadFolder", resourceCulture); }
        }

        internal static string UploadFolderError
        {
            get { return ResourceManager.GetString("UploadFolderError", resourceCulture); }
        }

        internal static string UploadItems
        {
            get { return ResourceManager.GetString("UploadItems", resourceCulture); }
        }

        internal static string UploadItemsError
        {
            get { return ResourceManager.GetString("UploadItemsError", resourceCulture); }
        }
    }
}
