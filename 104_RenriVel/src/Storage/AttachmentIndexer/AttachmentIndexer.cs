/*
 * Keeps one process-wide attachment indexer, built on the base indexer with a built-in item
 * indexer, an optional external indexer client, the program settings and the last indexed item
 * read from the registry. Initialize replaces the static instance, and Uninitialize clears it
 * before shutting the old one down, so Instance is null before Initialize and after Uninitialize.
 * Each item the built-in indexer handles is written to the registry before filtering, the same
 * value StoreIndexingItem writes, so a later start reads it back as its resume point. Thumbnails
 * are resized toward 256 by 256 and saved as JPEG or PNG by file extension.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using RenriVel.Common.UI;
using RenriVel.Interop.AttachmentIndexer;
using RenriVel.Streams;
using RenriVel.UI.Attachments;
using RenriVel.Utils;
using Microsoft.Win32;

namespace RenriVel.Storage.AttachmentIndexer
{
    public class AttachmentIndexer : BaseAttachmentIndexer
    {
        private static AttachmentIndexer instance;

        private const string LastIndexedItemRegistryKey = "LastIndexedItem";
        private const string DisableExternalIndexerRegistryKey = "DisableExternalIndexer";

        private readonly Size thumbnailSize = new Size(256, 256);

        protected override string UserAgent { get; } = BrandingUtils.UserAgent;

        /// <summary>
        /// An absent registry value gives an empty string as the last indexed item.
        /// </summary>
        private AttachmentIndexer(Accounts.AccountManager accountManager, ExternalItemIndexerClientConfig externalItemIndexerClientConfig, bool reindex = false)
            : base(accountManager, CreateItemIndexer(), CreateExternalItemIndexerClient(externalItemIndexerClientConfig), Program.Settings, RegistrySettings.GetValue(LastIndexedItemRegistryKey, string.Empty), reindex)
        {
        }

        public static AttachmentIndexer Instance
        {
            get
            {
                return instance;
            }
        }

        public static void Initialize(Accounts.AccountManager accountManager, ExternalItemIndexerClientConfig externalItemIndexerClientConfig, bool reindex = false)
        {
            instance = new AttachmentIndexer(accountManager, externalItemIndexerClientConfig, reindex);
        }

        public static void Uninitialize()
        {
            // The field is cleared before UninitializeInternal runs, so Instance no longer hands
            // out an indexer that is being shut down; a second call finds null and does nothing.
            var instance = AttachmentIndexer.instance;
            AttachmentIndexer.instance = null;

            instance?.UninitializeInternal();
        }

        private static IItemIndexer CreateItemIndexer()
        {
            var indexer = new ItemIndexer();
            // The item is recorded before filtering, so it is stored even if the filter later
            // drops it.
            indexer.BeforeFilter += (_, ea) => DoStoreIndexingItem(ea.Item.ToString());

            return indexer;
        }

        private static Indexer.Contracts.IExternalItemIndexerClient CreateExternalItemIndexerClient(ExternalItemIndexerClientConfig config)
        {
            // The external indexer is used unless the registry value is nonzero. A null client
            // means that only the built-in indexer runs. On Mono a named memory-mapped file is
            // private to its process, so the server's result cannot reach this one: there the
            // value defaults to 1.
            if (RegistrySettings.GetValue<int>(DisableExternalIndexerRegistryKey, Type.GetType("Mono.Runtime") != null ? 1 : 0) == 0)
            {
                return ExternalItemIndexerClient.CreateExternalItemIndexerClient(config);
            }

            return null;
        }

        private static void DoStoreIndexingItem(string storeString)
        {
            RegistrySettings.SetValue(LastIndexedItemRegistryKey, storeString);
        }

        protected override void StoreIndexingItem(string storeString)
        {
            DoStoreIndexingItem(storeString);
        }

        protected override ScatteredMemoryStream? ConvertImageThumbnailStream(string fileName, Stream input)
        {
            var extension = Path.GetExtension(fileName);

            using (var image = CommonPaintUtils.TryResizeStreamImage(input, thumbnailSize))
            {
                // The extension test is case-sensitive: "photo.jpeg" is saved as JPEG, but
                // "photo.JPG" or "photo.gif" as PNG.
                return CommonPaintUtils.SaveImage(image, extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg : ImageFormat.Png, 70);
            }
        }

        protected override void GetCredentials(Attachments.IAttachmentsItem item, out string host, out Accounts.ICredentials credentials)
        {
            // An out argument must have exactly the parameter's type, so the concrete credentials
            // are received into a local and then assigned to the interface-typed out parameter.
            CommonOperations.GetCredentials(item, out host, out Accounts.Credentials itemCredentials);
            credentials = itemCredentials;
        }
    }
}
