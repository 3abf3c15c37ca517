/*
 * Builds the settings object over a key-value store, upgrades an older store step by step to the
 * current schema version, and relays every write to subscribers. The constructor that takes a
 * DataStore opens the store and runs UpgradeStore, which walks a chain of numbered steps; each
 * step rewrites or renames keys, saves, and records its own version. A store marked newer than
 * this code is disposed and the exception rethrown. The ValueStored handler marks the client as
 * modified when a sync-tracked key changes and skips the sync bookkeeping keys it writes itself.
 */
namespace RenriVel.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using RenriVel.Security;
    using RenriVel.Security.CertificateStorage;
    using RenriVel.Settings.Schema;
    using RenriVel.Storage;
    using RenriVel.Storage.Backup;
    using RenriVel.Storage.Data;

    public partial class Settings : IDisposable, ILiveBackupCapable, ISecuritySettingsReader, ILanguageSettings, IEncryptionSettings, ICertificateLookupServiceSettings, IAccountManagerSettings
    {
        /// <summary>
        /// The single store behind every accessor in both parts of this class.
        /// </summary>
        private readonly KeyValueStore store;
        /// <summary>
        /// Schema version this code upgrades stores to; it is handed to the store when opening it,
        /// and stores marked higher are refused.
        /// </summary>
        private const int HeadUserVersion = 11;

        /// <summary>
        /// Relays the store's own ValueStored notifications with the store's sender and arguments.
        /// </summary>
        public event EventHandler<KeyValueStore.ValueStoredEventArgs> ValueStored;

        public Settings(KeyValueStore store)
        {
            this.store = store;
            // Subscribes before any upgrade runs, so writes made by the upgrade steps are relayed
            // and can mark sync-tracked keys as modified.
            store.ValueStored += this.Store_ValueStored;
        }

        /// <summary>
        /// Opens a KeyValueStore over the data store with fixed file, table and column names plus
        /// HeadUserVersion, then upgrades it in place.
        /// </summary>
        public Settings(DataStore dataStore)
            : this(new KeyValueStore(
                dataStore,
                "settings.dat",
                "GeneralSettings",
                "key",
                "value",
                HeadUserVersion))
        {
            try
            {
                this.UpgradeStore();
            }
            catch (DatabaseHasNewerVersionException)
            {
                // Releases the store opened above before the exception propagates to the caller.
                this.Dispose();
                throw;
            }
        }

        private void Store_ValueStored(object sender, KeyValueStore.ValueStoredEventArgs e)
        {
            // Forwards first, so listeners see every write, including the bookkeeping keys
            // filtered out below.
            this.ValueStored?.Invoke(sender, e);

            // The four sync bookkeeping keys are skipped, so writing them (including the
            // IsModifiedOnClient write below) does not trigger this handler's marking.
            if (e.Key is "IsModifiedOnClient" or "SyncServerVersion" or "SyncServerId" or "EmSyncPayloadFormatVersion")
            {
                return;
            }

            // Only keys that GeneralSettings recognises as sync-tracked mark the client as
            // modified; other keys pass through unmarked.
            if (!GeneralSettings.IsEmSyncSettingKey(e.Key))
            {
                return;
            }

            // Writes only when the flag is not already true, so a burst of tracked changes costs
            // one extra write; null and false both trigger it.
            if (this.IsModifiedOnClient != true)
            {
                this.store.SetValue("IsModifiedOnClient", true);
            }
        }

        /// <summary>
        /// Gets a setting by prefix.
        /// </summary>
        public Dictionary<string, object> GetValuesWithPrefix(string prefix)
        {
            return this.store.GetValuesWithPrefix(prefix);
        }

        /// <summary>
        /// Returns all settings.
        /// </summary>
        public Dictionary<string, object> GetAllValues(bool includeVolatile = false)
        {
            return this.store.GetAllValues(includeVolatile);
        }

        public void ForceSave(bool checkpoint = false)
        {
            // The checkpoint flag is passed to the store unchanged.
            this.store.ForceSave(checkpoint);
        }

        public void DeleteValue(string key)
        {
            this.store.DeleteValue(key);
        }

        private void UpgradeStore()
        {
            int userVersion = this.store.GetUserVersion();

            // A version above HeadUserVersion means the store was written with a later schema;
            // this throws, and the constructor disposes the store.
            if (userVersion > HeadUserVersion)
            {
                throw new DatabaseHasNewerVersionException(HeadUserVersion, userVersion, null);
            }

            // Steps run in ascending order and each tests the version the previous step left, so a
            // store at 6 runs steps 7 through 11 in one call. Each step records its own version,
            // so an interrupted run resumes after the last completed step. Version 0 goes straight
            // to step 2.
            if (userVersion == 0)
            {
                this.UpgradeToVersion2_UpdateChineseSimplifiedCode();
                userVersion = 2;
            }

            if (userVersion == 2)
            {
                this.UpgradeToVersion3_RenameAttachSignatureToExternalMails();
                userVersion = 3;
            }

            if (userVersion == 3)
            {
                this.UpgrateToVersion4_AutofillTaskDates();
                userVersion = 4;
            }

            if (userVersion == 4)
            {
                this.UpgradeToVersion5_CategorySearchFoldersVisibility();
                userVersion = 5;
            }

            if (userVersion == 5)
            {
                this.UpgradeToVersion6_MailPrivacy();
                userVersion = 6;
            }

            if (userVersion == 6)
            {
                this.UpgradeToVersion7_NewEnumSettings();
                userVersion = 7;
            }

            if (userVersion == 7)
            {
                this.UpgradeToVersion8_DeleteSpamOlderThan();
                userVersion = 8;
            }

            if (userVersion == 8)
            {
                this.UpgradeToVersion9_FolderRsvpColumn();
                userVersion = 9;
            }

            if (userVersion == 9)
            {
                this.UpgradeToVersion10_RemoveUndoSend60();
                userVersion = 10;
            }

            if (userVersion == 10)
            {
                this.UpgradeToVersion11_EmailForRepliesAndForwards();
                userVersion = 11;
            }
        }

        private void UpgradeMailPanelPosition()
        {
            bool visible = this.store.GetValue("ShowMailPanel", true);
            bool atBottom = this.store.GetValue("MailPanelOnBottom", false);

            // Both keys missing gives "right"; MailPanelOnBottom true gives "bottom";
            // ShowMailPanel false gives "hidden" whatever the other flag holds.
            string value = visible
                ? atBottom ? "bottom" : "right"
                : "hidden";

            this.store.SetValue("MailPanelPosition", value);
            this.store.DeleteValue("ShowMailPanel");
            this.store.DeleteValue("MailPanelOnBottom");
        }

        private void UpgradeSidebarState()
        {
            bool visible = this.store.GetValue("SidebarVisible", true);
            bool minimized = this.store.GetValue("SidebarMinimized", true);

            // Both missing gives "minimized"; SidebarMinimized false gives "expanded";
            // SidebarVisible false gives "hidden".
            string value = visible
                ? minimized ? "minimized" : "expanded"
                : "hidden";

            this.store.SetValue("SidebarState", value);
            this.store.DeleteValue("SidebarVisible");
            this.store.DeleteValue("SidebarMinimized");
        }

        private void UpgradeSendMessagesBeforeClose()
        {
            bool showDialog = this.store.GetValue("DontShowFormApplicationClosing", false);
            bool sendAll = this.store.GetValue("SendAllApplicationClosing", false);

            // DontShowFormApplicationClosing true with SendAllApplicationClosing false gives
            // "closeWithoutSending"; a missing or false first flag gives "alwaysAsk".
            string value = showDialog
                ? sendAll ? "sendAndClose" : "closeWithoutSending"
                : "alwaysAsk";

            this.store.SetValue("SendMessagesBeforeClose", value);
            this.store.DeleteValue("DontShowFormApplicationClosing");
            this.store.DeleteValue("SendAllApplicationClosing");
        }

        private void UpgradeToVersion9_FolderRsvpColumn()
        {
            foreach (KeyValuePair<string, object> item in this.GetAllValues(false))
            {
                // Only keys that start with "global_" and end in one of the two multiline
                // column-name suffixes are touched, comparing without regard to case.
                if (item.Key.StartsWith("global_", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (item.Key.EndsWith(
                            "_ConversationsWithFolder_multiline_ColumnNames",
                            StringComparison.InvariantCultureIgnoreCase)
                        || item.Key.EndsWith(
                            "_MailsWithFolder_multiline_ColumnNames",
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Cuts the trailing "ColumnNames" so the paired width key can be built by
                        // appending "ColumnWidths".
                        string baseKey = item.Key[..^"ColumnNames".Length];
                        // Text that already names a Folder column gets only RSVP appended; other
                        // text gets both Folder and RSVP.
                        if (item.Value is string value
                            && value.Contains("Folder", StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.store.SetValue(item.Key, item.Value + ";RSVP");
                            this.store.SetValue(baseKey + "ColumnWidths", item.Value + ";24");
                        }
                        else
                        {
                            this.store.SetValue(item.Key, item.Value + ";Folder;RSVP");
                            this.store.SetValue(baseKey + "ColumnWidths", item.Value + ";24;24");
                        }
                    }
                }
            }

            // Saves the rewritten values, then records version 9; each later step ends with the
            // same save-then-stamp order.
            this.store.ForceSave(false);
            this.store.SetUserVersion(9);
        }

        private void UpgradeToVersion10_RemoveUndoSend60()
        {
            // Only a stored 8 changes, to 7; every other value is left as it is.
            if (this.UndoSend == 8)
            {
                this.UndoSend = 7;
            }

            this.store.ForceSave(false);
            this.store.SetUserVersion(10);
        }

        private void UpgradeToVersion11_EmailForRepliesAndForwards()
        {
            // True becomes MainEmailAddress and false RecipientEmailAddress, then the old key is
            // deleted; a store without it keeps the raw default.
            if (this.store.TryGetValue("UseMainEmailAddressOfAccountForReplyAndForward", out bool useMainEmailAddressOfAccount))
            {
                this.EmailForRepliesAndForwardsOptions = useMainEmailAddressOfAccount
                    ? EmailForRepliesAndForwardsOption.MainEmailAddress
                    : EmailForRepliesAndForwardsOption.RecipientEmailAddress;
                this.store.DeleteValue("UseMainEmailAddressOfAccountForReplyAndForward");
            }

            this.store.ForceSave(false);
            // Stamps HeadUserVersion instead of a literal, so the last step lands on the head
            // value.
            this.store.SetUserVersion(HeadUserVersion);
        }

        private void UpgradeToVersion7_NewEnumSettings()
        {
            // Each helper folds two old boolean keys into one string key and deletes the old pair.
            this.UpgradeMailPanelPosition();
            this.UpgradeSidebarState();
            this.UpgradeSendMessagesBeforeClose();

            this.store.ForceSave(false);
            this.store.SetUserVersion(7);
        }

        private void UpgradeToVersion8_DeleteSpamOlderThan()
        {
            // A count above 0 switches DeleteSpamOnExit on; -1 (missing) or 0 switches it off,
            // overwriting any stored flag.
            bool deleteSpamOnExitOlderThanDays = this.store.GetValue("DeleteSpamOnExitOlderThanDays", -1) > 0;

            this.store.SetValue("DeleteSpamOnExit", deleteSpamOnExitOlderThanDays);

            this.store.ForceSave(false);
            this.store.SetUserVersion(8);
        }

        private void UpgradeToVersion6_MailPrivacy()
        {
            // The "-1" fallback marks a missing key, so only stores that had the old setting are
            // mapped.
            string oldValue = this.store.GetValue("DisplayUnsafeContentForContacts", "-1");

            if (oldValue != "-1")
            {
                // Only "1" and "all" are mapped; other old values leave the new keys alone, and
                // the old key is deleted in every case.
                switch (oldValue)
                {
                    case "1":
                        this.store.SetValue("PrivacyExternalContent", "1");
                        this.store.SetValue("PrivacyExternalContentBlockExceptions", "2");
                        break;
                    case "all":
                        this.store.SetValue("PrivacyExternalContent", "3");
                        break;
                }
            }

            this.store.DeleteValue("DisplayUnsafeContentForContacts");

            this.store.ForceSave(false);
            this.store.SetUserVersion(6);
        }

        private void UpgradeToVersion5_CategorySearchFoldersVisibility()
        {
            // A missing key counts as true here, so absent and true both turn on
            // ShowCategoryFolders; only an explicit false keeps the old key.
            bool? category = this.store.GetValue("ShowGlobalRoot_Category", true);

            if (category == true)
            {
                this.store.SetValue("ShowCategoryFolders", true);
                this.store.DeleteValue("ShowGlobalRoot_Category");
            }

            bool? custom = this.store.GetValue("ShowGlobalRoot_Custom", true);

            if (custom == true)
            {
                this.store.SetValue("ShowSearchFolders", true);
                this.store.DeleteValue("ShowGlobalRoot_Custom");
            }

            this.store.ForceSave(false);
            this.store.SetUserVersion(5);
        }

        private void UpgrateToVersion4_AutofillTaskDates()
        {
            // Set unconditionally, overwriting any stored false.
            this.TasksAutofillStart = true;

            this.store.ForceSave(false);
            this.store.SetUserVersion(4);
        }

        private void UpgradeToVersion3_RenameAttachSignatureToExternalMails()
        {
            // Renames only when the old key exists, and saves only then; the version is stamped
            // either way.
            if (this.store.TryGetValue("AttachSignatureToExternalMails", out bool attachSignatureToExternalMails))
            {
                this.store.SetValue("ApplyTemplateSignatureToExternalMails", attachSignatureToExternalMails);
                this.store.DeleteValue("AttachSignatureToExternalMails");
                this.store.ForceSave(false);
            }

            this.store.SetUserVersion(3);
        }

        private void UpgradeToVersion2_UpdateChineseSimplifiedCode()
        {
            if (this.store.TryGetValue("DefaultTranslateActions", out string value))
            {
                // Replaces every "-zh)" with "-zh-Hans)", so "(en-zh)" becomes "(en-zh-Hans)".
                string updated = value?.Replace(@"-zh)", @"-zh-Hans)");
                this.store.SetValue("DefaultTranslateActions", updated);
            }

            this.store.SetUserVersion(2);
        }

        /// <summary>
        /// Backs up the settings store into the target data store.
        /// </summary>
        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            // Copies the whole store into the target, honouring the cancellation token.
            this.store.Backup(targetDataStore, token);
        }

        public long TotalSize => 0;

        /// <summary>
        /// Reads a setting by key; a missing value, or one that does not convert to
        /// <typeparamref name="T"/>, gives <paramref name="defaultValue"/>.
        /// </summary>
        public T GetValue<T>(string key, T defaultValue) => this.store.GetValue(key, defaultValue);

        /// <summary>
        /// Writes a setting by key; a null value deletes it.
        /// </summary>
        public void SetValue<T>(string key, T value) => this.store.SetValue(key, value);

        /// <summary>
        /// Returns false when the key is missing.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value) => this.store.TryGetValue(key, out value);

        public bool AddMessageId
        {
            get => this.store.GetValue("AddMessageId", true);
            set => this.store.SetValue("AddMessageId", value);
        }

        public bool AttachBelvaRex
        {
            get => this.store.GetValue("AttachBelvaRex", false);
            set => this.store.SetValue("AttachBelvaRex", value);
        }

        public bool CloseComposeWindowDialog
        {
            get => this.store.GetValue("CloseComposeWindowDialog", true);
            set => this.store.SetValue("CloseComposeWindowDialog", value);
        }

        public string ForwardHeaderCustomStyle
        {
            // Same key as TryGetForwardHeaderCustomStyle, but a missing key reads as an empty
            // string.
            get => this.store.GetValue("ForwardHeaderCustomStyle", string.Empty);
            set => this.store.SetValue("ForwardHeaderCustomStyle", value);
        }

        public bool LogIceWarpAPI
        {
            get => this.store.GetValue("LogIceWarpAPI", false);
            set => this.store.SetValue("LogIceWarpAPI", value);
        }

        public bool PositionCursorNearTopLinesBelowBody
        {
            get => this.store.GetValue("PositionCursorNearTopLinesBelowBody", true);
            set => this.store.SetValue("PositionCursorNearTopLinesBelowBody", value);
        }

        public string ReplyHeaderCustomStyle
        {
            // Same key as TryGetReplyHeaderCustomStyle, with an empty-string fallback.
            get => this.store.GetValue("ReplyHeaderCustomStyle", string.Empty);
            set => this.store.SetValue("ReplyHeaderCustomStyle", value);
        }

        public bool SendUnicodeString
        {
            // On by default; written through with no event.
            get => this.store.GetValue("SendUnicodeString", true);
            set => this.store.SetValue("SendUnicodeString", value);
        }
    }
}
