/*
 * Holds the string keys for account settings in one place, so code that reads settings and code
 * that writes them use the same spelling. Every value is the constant's name with the _KEY suffix
 * removed; for example, TLSSet_KEY is "TLSSet" and CalDAV_KEY is "CalDAV". Keep that pattern when
 * adding a key. Changing an existing value changes the key that lookups use.
 */
namespace RenriVel.Accounts
{
    /// <summary>
    /// These are const, not static readonly, so each string is copied into the referencing
    /// assemblies at build time. Changing a value therefore requires rebuilding those assemblies.
    /// </summary>
    public static class ManagedConfigurationConsts
    {
        #region UserSettingsConsts

        /// <summary>
        /// Many keys in this group end in Set, such as EmailSet or PasswordSet. Apart from that
        /// suffix, the constants only name keys, and the code that reads a key decides what it
        /// stores.
        /// </summary>
        public const string AvatarUrl_KEY = "AvatarUrl";
        public const string AvatarUrlDownloadTask_KEY = "AvatarUrlDownloadTask";
        public const string UseAutoDiscover_KEY = "UseAutoDiscover";
        public const string AccountNameSet_KEY = "AccountNameSet";
        public const string EmailSet_KEY = "EmailSet";
        public const string PersonName_KEY = "PersonName";
        public const string SaveToSentSet_KEY = "SaveToSentSet";
        public const string SaveSentReplyToOriginalFolderSet_KEY = "SaveSentReplyToOriginalFolderSet";
        public const string AdvancedParametersSet_KEY = "AdvancedParametersSet";
        public const string UsernameSet_KEY = "UsernameSet";
        public const string UseOAuth_KEY = "UseOAuth";
        public const string PasswordSet_KEY = "PasswordSet";
        public const string CredentialsSet_KEY = "CredentialsSet";
        public const string ShowLocalTagsOnlySet_KEY = "ShowLocalTagsOnlySet";
        public const string SyncMessagesRawSet_KEY = "SyncMessagesRawSet";
        public const string DeleteMessageInDaysSet_KEY = "DeleteMessageInDaysSet";
        public const string LeaveMessagesOnServerSet_KEY = "LeaveMessagesOnServerSet";
        public const string RemoveWhenDeletedSet_KEY = "RemoveWhenDeletedSet";
        public const string UseSeparateFolderTreeSet_KEY = "UseSeparateFolderTreeSet";
        public const string CalDAV_KEY = "CalDAV";
        public const string UseClientSchedulingSet_KEY = "UseClientSchedulingSet";
        public const string CardDAV_KEY = "CardDAV";
        public const string TLSSet_KEY = "TLSSet";
        public const string LimitedSyncSet_KEY = "LimitedSyncSet";
        public const string DisablePushNotifications_KEY = "DisablePushNotifications";

        /// <summary>
        /// Permission keys, one per action named after Allow, such as AllowPrint for printing and
        /// AllowLogs for logs.
        /// </summary>
        public const string AllowReplyOrForwardFromOtherAccounts_KEY = "AllowReplyOrForwardFromOtherAccounts";
        public const string AllowMoveOrCopyToOtherAccounts_KEY = "AllowMoveOrCopyToOtherAccounts";
        public const string AllowMoveOrCopyToLocalFolders_KEY = "AllowMoveOrCopyToLocalFolders";
        public const string AllowSystemContacts_KEY = "AllowSystemContacts";
        public const string AllowShareOrSaveAttachments_KEY = "AllowShareOrSaveAttachments";
        public const string AllowPrint_KEY = "AllowPrint";
        public const string AllowLogs_KEY = "AllowLogs";

        /// <summary>
        /// Three keys sharing the Managed prefix, including ManagedConfiguration, after which this
        /// class is named.
        /// </summary>
        public const string Managed_KEY = "Managed";
        public const string ManagedReadOnly_KEY = "ManagedReadOnly";
        public const string ManagedConfiguration_KEY = "ManagedConfiguration";
        #endregion
    }
}
