namespace RenriVel.Protocols.Imap.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Imap {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Imap() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenriVel.Protocols.Imap.Resources.Imap", typeof(Imap).Assembly);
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
        
        internal static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        
        internal static string AllMailContent {
            get {
                return ResourceManager.GetString("AllMailContent", resourceCulture);
            }
        }
        
        internal static string AllMailTitle {
            get {
                return ResourceManager.GetString("AllMailTitle", resourceCulture);
            }
        }
        
        internal static string AppendAboveLimit {
            get {
                return ResourceManager.GetString("AppendAboveLimit", resourceCulture);
            }
        }
        
        internal static string AppendFailedRepeatedly {
            get {
                return ResourceManager.GetString("AppendFailedRepeatedly", resourceCulture);
            }
        }
        
        internal static string AppendNotAllowed {
            get {
                return ResourceManager.GetString("AppendNotAllowed", resourceCulture);
            }
        }
        
        internal static string AppendTooBig {
            get {
                return ResourceManager.GetString("AppendTooBig", resourceCulture);
            }
        }
        
        internal static string AuthenticationAborted {
            get {
                return ResourceManager.GetString("AuthenticationAborted", resourceCulture);
            }
        }
        
        internal static string CannotChangeFolder {
            get {
                return ResourceManager.GetString("CannotChangeFolder", resourceCulture);
            }
        }
        
        internal static string CannotDeleteINBOXFolder {
            get {
                return ResourceManager.GetString("CannotDeleteINBOXFolder", resourceCulture);
            }
        }
        
        internal static string CannotRenameINBOXFolder {
            get {
                return ResourceManager.GetString("CannotRenameINBOXFolder", resourceCulture);
            }
        }
        
        internal static string CanTSelectMailboxAfter {
            get {
                return ResourceManager.GetString("CanTSelectMailboxAfter", resourceCulture);
            }
        }
        
        internal static string CanTStartSecuredCommunication {
            get {
                return ResourceManager.GetString("CanTStartSecuredCommunication", resourceCulture);
            }
        }
        
        internal static string CanTStartSecuredCommunication2 {
            get {
                return ResourceManager.GetString("CanTStartSecuredCommunication2", resourceCulture);
            }
        }
        
        internal static string ConnectionCouldNotBeCreated {
            get {
                return ResourceManager.GetString("ConnectionCouldNotBeCreated", resourceCulture);
            }
        }
        
        internal static string ConnectionFailed {
            get {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }
        
        internal static string CopyingMessagesCaption {
            get {
                return ResourceManager.GetString("CopyingMessagesCaption", resourceCulture);
            }
        }
        
        internal static string CopyingMessagesDetail {
            get {
                return ResourceManager.GetString("CopyingMessagesDetail", resourceCulture);
            }
        }
        
        internal static string CreateFolder {
            get {
                return ResourceManager.GetString("CreateFolder", resourceCulture);
            }
        }
        
        internal static string CreateFolderFailed {
            get {
                return ResourceManager.GetString("CreateFolderFailed", resourceCulture);
            }
        }
        
        internal static string DownloadingMessagePart {
            get {
                return ResourceManager.GetString("DownloadingMessagePart", resourceCulture);
            }
        }
        
        internal static string DuplicateFolderNamesWarning {
            get {
                return ResourceManager.GetString("DuplicateFolderNamesWarning", resourceCulture);
            }
        }
        
        internal static string ExchangeUserIsAuthenticatedButNotConnectedError {
            get {
                return ResourceManager.GetString("ExchangeUserIsAuthenticatedButNotConnectedError", resourceCulture);
            }
        }
        
        internal static string FailedToUpdateAcl {
            get {
                return ResourceManager.GetString("FailedToUpdateAcl", resourceCulture);
            }
        }
        
        internal static string FailedToUploadMesssage3 {
            get {
                return ResourceManager.GetString("FailedToUploadMesssage3", resourceCulture);
            }
        }
        
        internal static string FolderWithThisNameAlreadyExists {
            get {
                return ResourceManager.GetString("FolderWithThisNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string GmailFoldersDisabledContent {
            get {
                return ResourceManager.GetString("GmailFoldersDisabledContent", resourceCulture);
            }
        }
        
        internal static string GmailFoldersDisabledTitle {
            get {
                return ResourceManager.GetString("GmailFoldersDisabledTitle", resourceCulture);
            }
        }
        
        internal static string GoOfflineSelected {
            get {
                return ResourceManager.GetString("GoOfflineSelected", resourceCulture);
            }
        }
        
        internal static string InsufficientAccessRights {
            get {
                return ResourceManager.GetString("InsufficientAccessRights", resourceCulture);
            }
        }
        
        internal static string InvalidExpungeNotification {
            get {
                return ResourceManager.GetString("InvalidExpungeNotification", resourceCulture);
            }
        }
        
        internal static string IwRemoteArchiveAccountName {
            get {
                return ResourceManager.GetString("IwRemoteArchiveAccountName", resourceCulture);
            }
        }
        
        internal static string LimitedSyncNotSupported {
            get {
                return ResourceManager.GetString("LimitedSyncNotSupported", resourceCulture);
            }
        }
        
        internal static string MessageWasnTUploadedTo3 {
            get {
                return ResourceManager.GetString("MessageWasnTUploadedTo3", resourceCulture);
            }
        }
        
        internal static string QQMailMessageAlreadyUPloadedBySmtpMessage {
            get {
                return ResourceManager.GetString("QQMailMessageAlreadyUPloadedBySmtpMessage", resourceCulture);
            }
        }
        
        internal static string QQMailMessageAlreadyUPloadedBySmtpTitle {
            get {
                return ResourceManager.GetString("QQMailMessageAlreadyUPloadedBySmtpTitle", resourceCulture);
            }
        }
        
        internal static string SkipUpload {
            get {
                return ResourceManager.GetString("SkipUpload", resourceCulture);
            }
        }
        
        internal static string SourceMessageNotDownloaded {
            get {
                return ResourceManager.GetString("SourceMessageNotDownloaded", resourceCulture);
            }
        }
        
        internal static string SourceMessageNotDownloadedWithDetail {
            get {
                return ResourceManager.GetString("SourceMessageNotDownloadedWithDetail", resourceCulture);
            }
        }

        internal static string SynchronizationOfAccount {
            get {
                return ResourceManager.GetString("SynchronizationOfAccount", resourceCulture);
            }
        }
        
        internal static string SynchronizingMessageFlagsCaption {
            get {
                return ResourceManager.GetString("SynchronizingMessageFlagsCaption", resourceCulture);
            }
        }
        
        internal static string SynchronizingMessageFlagsDetail {
            get {
                return ResourceManager.GetString("SynchronizingMessageFlagsDetail", resourceCulture);
            }
        }
        
        internal static string SynchronizingMessageListCaption {
            get {
                return ResourceManager.GetString("SynchronizingMessageListCaption", resourceCulture);
            }
        }
        
        internal static string SynchronizingMessageListDetail {
            get {
                return ResourceManager.GetString("SynchronizingMessageListDetail", resourceCulture);
            }
        }
        
        internal static string SynchronizingSubfolderCaption {
            get {
                return ResourceManager.GetString("SynchronizingSubfolderCaption", resourceCulture);
            }
        }
        
        internal static string SynchronizingSubfolderDetail {
            get {
                return ResourceManager.GetString("SynchronizingSubfolderDetail", resourceCulture);
            }
        }
        
        internal static string UnableToCreateFolderNoAllMailAvailable {
            get {
                return ResourceManager.GetString("UnableToCreateFolderNoAllMailAvailable", resourceCulture);
            }
        }
        
        internal static string UnableToCreateFolderNoParent {
            get {
                return ResourceManager.GetString("UnableToCreateFolderNoParent", resourceCulture);
            }
        }
        
        internal static string UnableToCreateFolderOffline {
            get {
                return ResourceManager.GetString("UnableToCreateFolderOffline", resourceCulture);
            }
        }
        
        internal static string UnableToCreateFolderTrailingWhitespace {
            get {
                return ResourceManager.GetString("UnableToCreateFolderTrailingWhitespace", resourceCulture);
            }
        }
        
        internal static string UnableToCreateFolderWithoutImapSelectPath {
            get {
                return ResourceManager.GetString("UnableToCreateFolderWithoutImapSelectPath", resourceCulture);
            }
        }
        
        internal static string UnableToCreateSpecialFolder {
            get {
                return ResourceManager.GetString("UnableToCreateSpecialFolder", resourceCulture);
            }
        }
        
        internal static string UnableToCreateSubfolder {
            get {
                return ResourceManager.GetString("UnableToCreateSubfolder", resourceCulture);
            }
        }
        
        internal static string UnableToGetAclOffline {
            get {
                return ResourceManager.GetString("UnableToGetAclOffline", resourceCulture);
            }
        }
        
        internal static string UnableToGetQuotaError {
            get {
                return ResourceManager.GetString("UnableToGetQuotaError", resourceCulture);
            }
        }
        
        internal static string UnableToGetQuotaOffline {
            get {
                return ResourceManager.GetString("UnableToGetQuotaOffline", resourceCulture);
            }
        }
        
        internal static string UnableToPrefetch {
            get {
                return ResourceManager.GetString("UnableToPrefetch", resourceCulture);
            }
        }
        
        internal static string UnableToPrefetchOffline {
            get {
                return ResourceManager.GetString("UnableToPrefetchOffline", resourceCulture);
            }
        }
        
        internal static string UnableToSetAclOffline {
            get {
                return ResourceManager.GetString("UnableToSetAclOffline", resourceCulture);
            }
        }
        
        internal static string UpdatingDatabaseCaption {
            get {
                return ResourceManager.GetString("UpdatingDatabaseCaption", resourceCulture);
            }
        }
        
        internal static string UpdatingGMailconversationsCaption {
            get {
                return ResourceManager.GetString("UpdatingGMailconversationsCaption", resourceCulture);
            }
        }
        
        internal static string UploadFailed {
            get {
                return ResourceManager.GetString("UploadFailed", resourceCulture);
            }
        }
        
        internal static string UploadingMessagesCaption {
            get {
                return ResourceManager.GetString("UploadingMessagesCaption", resourceCulture);
            }
        }
        
        internal static string UploadingMessagesDetail {
            get {
                return ResourceManager.GetString("UploadingMessagesDetail", resourceCulture);
            }
        }
        
        internal static string UploadLocalTagsCaption {
            get {
                return ResourceManager.GetString("UploadLocalTagsCaption", resourceCulture);
            }
        }
        
        internal static string UploadLocalTagsToFolderCaption {
            get {
                return ResourceManager.GetString("UploadLocalTagsToFolderCaption", resourceCulture);
            }
        }
    }
}
