/*
 * Sets up the storage layout for the mobile account manager and declares its shared serialization
 * members. The constructor joins six fixed subfolder names onto the storage folder, stores those
 * paths, and creates each folder. It then records each folder's UTC creation time and deletes any
 * `.logs` folder under storage, with its contents. A static event and a static one-slot semaphore
 * are shared by every instance, and a source-generated JSON context lists the configuration types
 * it can serialize.
 */
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Smtp;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Mobile-specific AccountManager with Mobile implementations and extensions.
    /// </summary>
    public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
    {
        #region Application Folder Paths

        /// <summary>
        /// Each name is joined onto the storage folder in the constructor, both to build a path
        /// field and to create the directory, so renaming one moves where that data is kept.
        /// </summary>
        private const string BACKUP_FOLDER = ".backup";
        private const string ATTACHMENTS_FOLDER = ".attachments";
        private const string AVATARS_FOLDER = ".avatars";
        private const string SIGNATURES_FOLDER = "Signatures";
        private const string CONTACT_PHOTOS_FOLDER = "ContactPhotos";
        private const string SCHEDULE_ATTACHMENTS_FOLDER = "ScheduleAttachments";

        #endregion

        /// <summary>
        /// The manager instance should reload its configurations from disk and
        /// reinitialize by calling the <see cref="InitializeAccounts"></see> method again.
        /// </summary>
        public static event EventHandler<object>? ManagerInitializationRequested;
        /// <summary>
        /// Initial and maximum counts of 1 let only one holder in at a time; because it is static,
        /// every instance in the process shares it.
        /// </summary>
        private static readonly SemaphoreSlim SERIALIZE_LOCK = new(1, 1);

        public MobileAccountManager(string storageFolderPath, bool logEnabled) : base(storageFolderPath)
        {
            // The paths are built from the constructor argument, while the directories below are
            // created from the base class's `StorageFolderPath` property.
            this.logEnabled = logEnabled;
            backupFolderPath = Path.Combine(storageFolderPath, BACKUP_FOLDER);
            attachmentsFolderPath = Path.Combine(storageFolderPath, ATTACHMENTS_FOLDER);
            avatarsFolderPath = Path.Combine(storageFolderPath, AVATARS_FOLDER);
            signaturesPath = Path.Combine(storageFolderPath, SIGNATURES_FOLDER);
            contactPhotosPath = Path.Combine(storageFolderPath, CONTACT_PHOTOS_FOLDER);
            scheduleAttachmentsPath = Path.Combine(storageFolderPath, SCHEDULE_ATTACHMENTS_FOLDER);

            // `CreateSubdirectory` creates a folder only when it is missing and otherwise returns
            // the existing one, so constructing the manager again over the same storage keeps
            // existing folder contents.
            DirectoryInfo storage = new(StorageFolderPath);
            DirectoryInfo backupFolder = storage.CreateSubdirectory(BACKUP_FOLDER);
            DirectoryInfo attachmentsFolder = storage.CreateSubdirectory(ATTACHMENTS_FOLDER);
            DirectoryInfo avatarsFolder = storage.CreateSubdirectory(AVATARS_FOLDER);
            DirectoryInfo signaturesFolder = storage.CreateSubdirectory(SIGNATURES_FOLDER);
            DirectoryInfo contactPhotosFolder = storage.CreateSubdirectory(CONTACT_PHOTOS_FOLDER);
            DirectoryInfo scheduleAttachmentsFolder = storage.CreateSubdirectory(SCHEDULE_ATTACHMENTS_FOLDER);
            // For a folder that already existed, `CreationTimeUtc` reports when it was first made,
            // not when this instance was built.
            BackupFolderCreatedDate = backupFolder.CreationTimeUtc;
            AttachmentsFolderCreatedDate = attachmentsFolder.CreationTimeUtc;
            AvatarsFolderCreatedDate = avatarsFolder.CreationTimeUtc;
            SignaturesFolderCreatedDate = signaturesFolder.CreationTimeUtc;
            ContactPhotosFolderCreatedDate = contactPhotosFolder.CreationTimeUtc;
            ScheduleAttachmentsFolderCreatedDate = scheduleAttachmentsFolder.CreationTimeUtc;
            // This runs on every construction: an existing `.logs` folder is removed recursively,
            // and a missing one is skipped.
            DirectoryInfo logsFolder = new(Path.Combine(storageFolderPath, ".logs"));
            if(logsFolder.Exists)
            {
                logsFolder.Delete(true);
            }
        }

        /// <summary>
        /// The source generator emits serialization metadata only for the types listed here. The
        /// three `UnsupportedFields` types share one simple name, so each is given its own
        /// `TypeInfoPropertyName` to keep their generated properties from clashing.
        /// </summary>
        [JsonSerializable(typeof(IAccountConfiguration))]
        [JsonSerializable(typeof(Mail.MailAccountConfiguration))]
        [JsonSerializable(typeof(DataFileAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.AirSync.AirSyncAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.CalDav.CalDavAccountConfiguration))]
        [JsonSerializable(typeof(ExchangeAccountConfiguration))]
        [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
        [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
        [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.ImageWay.ImageWaySettingsAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
        [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
        [JsonSerializable(typeof(ImapAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Jabber.JabberAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.OfflineAddressBook.OabAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.Pop3.Pop3AccountConfiguration))]
        [JsonSerializable(typeof(Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration))]
        [JsonSerializable(typeof(SmtpAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.RalroVan.RalroVanAccountConfiguration))]
        [JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
        [JsonSerializable(typeof(Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
        [JsonSerializable(typeof(Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
        private partial class MobileAccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext { }
    }
}
