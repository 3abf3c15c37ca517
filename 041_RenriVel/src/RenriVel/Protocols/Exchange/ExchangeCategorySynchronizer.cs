/*
 * Keeps the account's category list in step with an Exchange mailbox, where the whole list lives
 * as one XML blob in the Calendar folder's "CategoryList" user configuration. Every delete or
 * upload follows the same cycle: GetServerCategories reads and parses the blob, the category list
 * is edited in memory, and UploadToEWS writes the whole list back at once. Local items are matched
 * to server categories by their UniqueId, which holds the category Guid as a string. Colors travel
 * as indexes into a fixed 25-entry palette, and GetColorFromIndex and GetIndexFromColor convert
 * between the two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using RenriVel.Attachments;
using RenriVel.Categories.Common;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange.Categories;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using Microsoft.Exchange.WebServices.Data;
using Task = System.Threading.Tasks.Task;

namespace RenriVel.Protocols.Exchange
{
    public class ExchangeCategorySynchronizer : CategoriesSynchronizer
    {
        /// <summary>
        /// Exposes the palette, so the colors callers can choose are exactly the values the index
        /// conversions can reproduce.
        /// </summary>
        public static IEnumerable<int> AvailableColors => colors;

        /// <summary>
        /// Delete below only edits the server category list and never touches items tagged with a
        /// removed category.
        /// </summary>
        public override bool DeletedCategoriesAreRemovedFromItems => false;

        /// <summary>
        /// The `as` cast yields null for any other account type, and every member that uses it
        /// would then throw NullReferenceException.
        /// </summary>
        private ExchangeAccount ExchangeAccount => account as ExchangeAccount;

        internal ExchangeCategorySynchronizer(SynchronizableAccount account) : base(account) { }

        protected override Command CreateRequestCommand(
            Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken,
            string errorFormat, params object[] errorParams)
        {
            return new ExchangeGenericCommand(ExchangeAccount, action, cancellationToken, errorFormat, errorParams);
        }

        protected override async IAsyncEnumerable<SyncResult> DeleteAsync(IEnumerable<ICategoryRepositoryItem> items,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Task.FromResult is already completed, so each result of the synchronous iterator is
            // passed through without a real await.
            foreach (var onDelete in Delete(items))
                yield return await Task.FromResult(onDelete).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs lazily as an iterator, so nothing is read or uploaded until the caller starts
        /// enumerating.
        /// </summary>
        private IEnumerable<SyncResult> Delete(IEnumerable<ICategoryRepositoryItem> items)
        {
            var categories = GetServerCategories();
            foreach (var item in items)
            {
                if (item.UniqueId != null)
                {
                    // new Guid throws FormatException when UniqueId is not a Guid string, and that
                    // ends the whole batch before any upload.
                    var category = categories.CategoryList.FirstOrDefault(c => c.Id == new Guid(item.UniqueId.ToString()));
                    if (category != null)
                    {
                        categories.CategoryList.Remove(category);
                    }
                }
            }
            // One upload covers the whole batch, so the items are removed together or not at all.
            UploadToEWS(categories);

            // Every input item is committed, including those with no UniqueId or no matching
            // server category, since they are already absent on the server.
            foreach (var item in items)
            {
                yield return SyncResult.Commit(item);
            }
        }

        protected override Task<List<ICategoryRepositoryItem>> ListCategoriesAsync(WorkerStatus workerStatus,
            CancellationToken cancellationToken)
        {
            try
            {
                const CategoryObjectFlags baseFlags = CategoryObjectFlags.DisableDeleteNotification
                    | CategoryObjectFlags.DisableUndoAll | CategoryObjectFlags.DisableUndoNoteClassTestFailed
                    | CategoryObjectFlags.DisableUndoNothing;

                var categories = GetServerCategories();
                // Grouping by name keeps only the first category for each name, so duplicate names
                // on the server appear once locally; unnamed categories are dropped.
                var exchangeCategories = categories?.CategoryList
                    .GroupBy(g => g.Name)
                    .Select(c => c.First())
                    .Where(g => g.Name != string.Empty)
                    .Select(c =>
                    {
                        // RenameOnFirstUse == 1 marks the category as never used. A ColorIndex
                        // outside 0..24 gives color 0.
                        ICategoryRepositoryItem item = new CategoryRepositoryItem(0, c.Id.ToString(), c.RenameOnFirstUse == 1
                            ? CategoryObjectFlags.NeverUsed | baseFlags
                            : baseFlags, c.Name,
                            GetColorFromIndex(c.ColorIndex), 0, 0);
                        // -1 is the server's "no color" marker; it also gives color 0, so the flag
                        // is what tells it apart from black.
                        if (c.ColorIndex == -1)
                        {
                            item.Flags |= CategoryObjectFlags.WithoutColor;
                        }

                        return item;
                    })
                    .ToList();
                return Task.FromResult(exchangeCategories ?? new List<ICategoryRepositoryItem>());
            }
            catch
            {
                // Any failure, whether in the network, the XML or a missing account, is reported
                // as an empty list rather than thrown.
                return Task.FromResult<List<ICategoryRepositoryItem>>(new List<ICategoryRepositoryItem>());
            }
           
        }

        protected override async IAsyncEnumerable<SyncResult> UploadAsync(WorkerStatus workerStatus,
            IEnumerable<ICategoryRepositoryItem> items, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            foreach (var onUpload in Upload(items))
                yield return await Task.FromResult(onUpload).ConfigureAwait(false);
        }

        /// <summary>
        /// Sorts items into added, changed and missing buckets while editing one in-memory copy of
        /// the server list, then uploads once before yielding any result.
        /// </summary>
        private IEnumerable<SyncResult> Upload(IEnumerable<ICategoryRepositoryItem> items)
        {
            var itemsToAdd = new List<ICategoryRepositoryItem>();
            var itemsToChange = new List<ICategoryRepositoryItem>();
            var itemsToRemove = new List<ICategoryRepositoryItem>();
            var categories = GetServerCategories();
            var categoriesToRename = new Dictionary<string, string>();
            foreach (var item in items)
            {
                if (item.UniqueId == null)
                {
                    // New items get a fresh Guid, which is written back to UniqueId so later syncs
                    // can match them.
                    var newId = Guid.NewGuid();
                    categories.CategoryList.Add(new Category
                    {
                        Id = newId,
                        Name = item.Name,
                        ColorIndex = item.WithoutColor ? -1 : GetIndexFromColor(item.Color & 0xFFFFFF)
                    });
                    item.UniqueId = newId.ToString();
                    itemsToAdd.Add(item);
                }
                else
                {

                    var category = categories.CategoryList.FirstOrDefault(c => c.Id == new Guid(item.UniqueId.ToString()));
                    if (category == null)
                    {
                        // The server no longer has this category, so the item is reported for
                        // local removal instead of being recreated.
                        itemsToRemove.Add(item);
                    }
                    else
                    {
                        // Only the first old name seen is recorded. category.Name is overwritten
                        // just below, so a second item pointing at the same category would see the
                        // new name.
                        if (!categoriesToRename.ContainsKey(category.Name))
                        {
                            categoriesToRename[category.Name] = item.Name;
                        }

                        category.Name = item.Name;
                        category.ColorIndex = item.WithoutColor ? -1 : GetIndexFromColor(item.Color & 0xFFFFFF);
                        itemsToChange.Add(item);
                    }
                }
            }

            // Items are renamed only after the upload succeeds; if UploadToEWS throws, no item
            // tags change.
            UploadToEWS(categories);
            foreach (var rename in categoriesToRename)
            {
                AccountManager.RenameCategoryForItems(rename.Key, rename.Value, ExchangeAccount, true);
            }

            // Union drops duplicates, so an item listed twice is committed once.
            foreach (var item in itemsToAdd.Union(itemsToChange))
            {
                yield return SyncResult.Commit(item);
            }

            foreach (var item in itemsToRemove)
            {
                yield return SyncResult.Remove(item);
            }
        }

        #region Private members

        /// <summary>
        /// Index 14 is 0x000000, which is also the fallback in GetIndexFromColor.
        /// </summary>
        private static readonly int[] colors = new int[]
        {
            0xE74856, 0xFF8C00, 0xFFAB45, 0xFFF100, 0x47D041, 0x30C6CC, 0x73AA24, 0x00BCF2, 0x8764B8, 0xF495BF, 0xA0AEB2, 0x004B60, 0xB1ADAB, 0x5D5A58, 0x000000, 0x750B1C, 0xCA5010, 0xAB620D, 0xC19C00, 0x004B1C, 0x004B50, 0x0B6A0B, 0x002050, 0x32145A, 0x5C005C
        };

        private static int GetColorFromIndex(int index)
        {
            // Out-of-range indexes, including the -1 "no color" marker, map to 0. For example,
            // index 1 gives 0xFF8C00 and index 30 gives 0.
            return index >= colors.Length || index <= -1 ? 0 : colors[index];
        }

        private static int GetIndexFromColor(int color)
        {
            var index = Array.IndexOf(colors, color);
            // An unknown color falls back to 14. For example, 0x123456 gives 14, and 0 gives 14,
            // so a color that came from an out-of-range index returns as index 14.
            return index == -1 ? 14 : index;
        }

        private Categories.Categories GetServerCategories()
        {
            var service = ExchangeAccount.ExchangeService;
            var result = new Categories.Categories();
            try
            {
                // Reads the configuration from the Calendar folder of the configured MailboxId,
                // asking only for its XML data.
                var userConfiguration = UserConfiguration.Bind(service,
                    "CategoryList",
                    new FolderId(WellKnownFolderName.Calendar,
                        ExchangeAccount.ExchangeConfiguration.MailboxId),
                    UserConfigurationProperties.XmlData);
                var forRead = new MemoryStream(userConfiguration.XmlData);
                var xmlReaderSettings = new XmlReaderSettings
                {
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true
                };

                using (var reader = XmlReader.Create(forRead, xmlReaderSettings))
                {
                    result.ReadXml(reader);
                }
            }
            catch (ServiceResponseException ex) 
                when(ex.ErrorCode == ServiceError.ErrorItemNotFound) { }
            
            return result;
        }

        private void UploadToEWS(Categories.Categories categories)
        {
            // Checked before anything is serialized or sent, so a read-only account fails the
            // whole batch with OperationException.
            if (ExchangeAccount.ReadOnlyCategoryAccount)
                throw new OperationException("Account categories are read-only.");

            using (var memoryStream = new MemoryStream())
            {
                using (var xmlWriter = XmlWriter.Create(memoryStream,
                    new XmlWriterSettings { Indent = true }))
                {
                    xmlWriter.WriteStartDocument();
                    categories.WriteXml(xmlWriter);
                    xmlWriter.WriteEndDocument();
                }

                memoryStream.Position = 0L;
                var exchangeService = ExchangeAccount.ExchangeService;
                // The write binds the well-known Calendar folder with no mailbox id, unlike the
                // read in GetServerCategories.
                var folder = Microsoft.Exchange.WebServices.Data.Folder.Bind(exchangeService, new FolderId(WellKnownFolderName.Calendar), PropertySet.IdOnly);
                try
                {
                    var userConfiguration = UserConfiguration.Bind(exchangeService,
                        "CategoryList", folder.Id, UserConfigurationProperties.XmlData);
                    userConfiguration.XmlData = memoryStream.ToArray();
                    // Update replaces the whole stored blob with the serialized list.
                    userConfiguration.Update();
                }
                catch (ServiceResponseException ex)
                    when (ex.ErrorCode == ServiceError.ErrorItemNotFound)
                {
                    // When no configuration exists yet, a new one is created under the same name
                    // in that folder.
                    new UserConfiguration(exchangeService)
                    {
                        XmlData = memoryStream.ToArray()
                    }.Save("CategoryList", folder.Id);
                }
            }
        }

        #endregion
    }
}
