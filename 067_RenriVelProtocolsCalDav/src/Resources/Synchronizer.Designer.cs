namespace RenriVel.Protocols.CalDav.Resources {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Synchronizer {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Synchronizer() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.CalDav.Resources.Synchronizer", typeof(Synchronizer).Assembly);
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

        // Usage: ResourceManager.GetString("AccountPropertiesCaption", resourceCulture)
        internal static string AccountPropertiesCaption { get {
            return ResourceManager.GetString("AccountPropertiesCaption", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("AccountPropertiesDetail", resourceCulture)
        internal static string AccountPropertiesDetail { get {
            return ResourceManager.GetString("AccountPropertiesDetail", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("AreYouSureYouWantToDelete", resourceCulture)
        internal static string AreYouSureYouWantToDelete { get {
            return ResourceManager.GetString("AreYouSureYouWantToDelete", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("CannotCreateFolder", resourceCulture)
        internal static string CannotCreateFolder { get {
            return ResourceManager.GetString("CannotCreateFolder", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("DeleteCaption", resourceCulture)
        internal static string DeleteCaption { get {
            return ResourceManager.GetString("DeleteCaption", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("DeleteItem", resourceCulture)
        internal static string DeleteItem { get {
            return ResourceManager.GetString("DeleteItem", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("DeleteItemLocally", resourceCulture)
        internal static string DeleteItemLocally { get {
            return ResourceManager.GetString("DeleteItemLocally", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("ErrorWhenSynchronizing", resourceCulture)
        internal static string ErrorWhenSynchronizing { get {
            return ResourceManager.GetString("ErrorWhenSynchronizing", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToBootstrap", resourceCulture)
        internal static string FailedToBootstrap { get {
            return ResourceManager.GetString("FailedToBootstrap", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToDeleteItem", resourceCulture)
        internal static string FailedToDeleteItem { get {
            return ResourceManager.GetString("FailedToDeleteItem", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToGetAcl", resourceCulture)
        internal static string FailedToGetAcl { get {
            return ResourceManager.GetString("FailedToGetAcl", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToGetPrincipals", resourceCulture)
        internal static string FailedToGetPrincipals { get {
            return ResourceManager.GetString("FailedToGetPrincipals", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToSetAcl", resourceCulture)
        internal static string FailedToSetAcl { get {
            return ResourceManager.GetString("FailedToSetAcl", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("FailedToUploadMesssage3", resourceCulture)
        internal static string FailedToUploadMesssage3 { get {
            return ResourceManager.GetString("FailedToUploadMesssage3", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("Ignore", resourceCulture)
        internal static string Ignore { get {
            return ResourceManager.GetString("Ignore", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("ItemWasnTDeletedFromCalDAV", resourceCulture)
        internal static string ItemWasnTDeletedFromCalDAV { get {
            return ResourceManager.GetString("ItemWasnTDeletedFromCalDAV", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("ItemWasnTUploadedToCaldav4", resourceCulture)
        internal static string ItemWasnTUploadedToCaldav4 { get {
            return ResourceManager.GetString("ItemWasnTUploadedToCaldav4", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("NoMkcalendar", resourceCulture)
        internal static string NoMkcalendar { get {
            return ResourceManager.GetString("NoMkcalendar", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("NoMkcol", resourceCulture)
        internal static string NoMkcol { get {
            return ResourceManager.GetString("NoMkcol", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("RenameFailedDueToError", resourceCulture)
        internal static string RenameFailedDueToError { get {
            return ResourceManager.GetString("RenameFailedDueToError", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SkipDelete", resourceCulture)
        internal static string SkipDelete { get {
            return ResourceManager.GetString("SkipDelete", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SubfolderSynchronizationForFolder", resourceCulture)
        internal static string SubfolderSynchronizationForFolder { get {
            return ResourceManager.GetString("SubfolderSynchronizationForFolder", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SynchronizationOfFolder", resourceCulture)
        internal static string SynchronizationOfFolder { get {
            return ResourceManager.GetString("SynchronizationOfFolder", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SynchronizingItemsCaption", resourceCulture)
        internal static string SynchronizingItemsCaption { get {
            return ResourceManager.GetString("SynchronizingItemsCaption", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SynchronizingItemsDetail", resourceCulture)
        internal static string SynchronizingItemsDetail { get {
            return ResourceManager.GetString("SynchronizingItemsDetail", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SynchronizingSubfoldersCaption", resourceCulture)
        internal static string SynchronizingSubfoldersCaption { get {
            return ResourceManager.GetString("SynchronizingSubfoldersCaption", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SynchronizingSubfoldersDetail", resourceCulture)
        internal static string SynchronizingSubfoldersDetail { get {
            return ResourceManager.GetString("SynchronizingSubfoldersDetail", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SyncOf01FailedDueToError", resourceCulture)
        internal static string SyncOf01FailedDueToError { get {
            return ResourceManager.GetString("SyncOf01FailedDueToError", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SyncOf0Finished1Uploaded", resourceCulture)
        internal static string SyncOf0Finished1Uploaded { get {
            return ResourceManager.GetString("SyncOf0Finished1Uploaded", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SyncOfItem0FailedDueTo", resourceCulture)
        internal static string SyncOfItem0FailedDueTo { get {
            return ResourceManager.GetString("SyncOfItem0FailedDueTo", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("SyncOfItemsFailedDueTo", resourceCulture)
        internal static string SyncOfItemsFailedDueTo { get {
            return ResourceManager.GetString("SyncOfItemsFailedDueTo", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("UploadingItemsCaption", resourceCulture)
        internal static string UploadingItemsCaption { get {
            return ResourceManager.GetString("UploadingItemsCaption", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("UploadingItemsDetail", resourceCulture)
        internal static string UploadingItemsDetail { get {
            return ResourceManager.GetString("UploadingItemsDetail", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("UseThisChoiceForAllItem", resourceCulture)
        internal static string UseThisChoiceForAllItem { get {
            return ResourceManager.GetString("UseThisChoiceForAllItem", resourceCulture);
        }}

        // Usage: ResourceManager.GetString("YouChoseToResolveTheUpload", resourceCulture)
        internal static string YouChoseToResolveTheUpload { get {
            return ResourceManager.GetString("YouChoseToResolveTheUpload", resourceCulture);
        }}
    }
}
