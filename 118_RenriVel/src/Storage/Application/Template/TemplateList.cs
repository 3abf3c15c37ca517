/*
 * Presents the templates stored in a data-store repository as a mutable collection, wrapping each
 * stored record in a fresh Template on every enumeration or lookup. The constructor opens the
 * repository and sets up live backup over it. When the initial database version is above 0 and
 * below 5, it migrates each template by turning a local background image file and images found
 * while rewriting the body into attachments referenced by content id. Repository add, remove and
 * modify events are relayed as CollectionChanged notifications until Dispose unsubscribes and
 * disposes the repository.
 */
using System.Runtime.CompilerServices;
using IO = System.IO;
using Lng = System.Linq;
using RenriVel.Collections;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Template.Data;
using RenriVel.Storage.Template.Query;
using RenriVel.Sync;
using RenriVel.Attachments;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Path = System.IO.Path;

namespace RenriVel.Storage.Application.Template
{
    using Collections = System.Collections.Generic;

    public class TemplateList : Collections.ICollection<Template>, IDisposable, ILiveBackupCapable, INotifyCollectionChanged<Template>, IUniquelyIdentified<Template>, IEmSyncCollection<Template>
    {
        /// <summary>
        /// Modified passes the same list as both new and old items and attaches the names of the
        /// changed properties.
        /// </summary>
        public class NotifyTemplateListChangedEventArgs :
            NotifyCollectionChangedEventArgs<Template>
        {
            /// <summary>
            /// Stays empty unless the args are built through Modified.
            /// </summary>
            public Collections.IReadOnlyList<string> PropertyNames { get; private set; } = [];
            NotifyTemplateListChangedEventArgs(NotifyCollectionChangedAction action, Collections.IReadOnlyList<Template> changedItems) : base(action, changedItems.ToList())
            {
            }
            NotifyTemplateListChangedEventArgs(NotifyCollectionChangedAction action, Collections.IReadOnlyList<Template> newItems, Collections.IReadOnlyList<Template> oldItems) : base(action, newItems.ToList(), oldItems.ToList())
            {
            }
            public static NotifyTemplateListChangedEventArgs Add(Collections.IReadOnlyList<Template> newItems)
            {
                return new NotifyTemplateListChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    newItems);
            }
            public static NotifyTemplateListChangedEventArgs Remove(Collections.IReadOnlyList<Template> oldItems)
            {
                return new NotifyTemplateListChangedEventArgs(
                    NotifyCollectionChangedAction.Remove,
                    oldItems);
            }
            public static NotifyTemplateListChangedEventArgs Modified(Collections.IReadOnlyList<Template> items, Collections.IReadOnlyList<string> propertyNames)
            {
                return new NotifyTemplateListChangedEventArgs(
                    NotifyCollectionChangedAction.Modified, items, items)
                {
                    PropertyNames = propertyNames
                };
            }
        }
        public event EventHandler<NotifyCollectionChangedEventArgs<Template>>? CollectionChanged;

        /// <summary>
        /// Builds a new list on each read by enumerating the whole repository and sorting with
        /// TemplateComparer, so every access costs a full query.
        /// </summary>
        public Collections.IReadOnlyList<Template> Sorted
        {
            get
            {
                Collections.List<Template> sorted = [.. this];
                sorted.Sort(new TemplateComparer());
                return sorted;
            }
        }

        readonly Data.IRepository<ITemplateRepositoryItem> repository;
        readonly RepositoryBackupTool backupTool;

        public TemplateList(DataStore dataStore, Func<string, string> filenameToMimeType, GetHtmlImageEmbeddingRewriterHandler getHtmlImageEmbeddingRewriterHandler)
        {
            var dbRepository = new DbTemplateRepository(dataStore, string.Empty);
            repository = dbRepository;

            // The backup tool covers only this template repository; DoLiveBackup and TotalSize
            // delegate to it.
            backupTool = new RepositoryBackupTool([repository]);

            if (dbRepository.InitialDbVersion > 0 && dbRepository.InitialDbVersion < 5)
            {
                // upgrade

                foreach (var t in this)
                {
                    var attachments = new Collections.List<IAttachment>();

                    // Only a non-blank path that is not already a cid: reference and names an
                    // existing file is converted. The stored value then becomes cid: plus the new
                    // content id, for example cid: followed by the generated id.
                    if (!string.IsNullOrWhiteSpace(t.BackgroundImage) &&
                        !t.BackgroundImage.StartsWith("cid:") &&
                        IO.File.Exists(t.BackgroundImage))
                    {
                        // Failures while opening the file or building the attachment are
                        // swallowed, leaving BackgroundImage unchanged and adding no attachment
                        // for that template.
                        try
                        {
                            using var file = IO.File.OpenRead(t.BackgroundImage);
                            string filename = Path.GetFileName(t.BackgroundImage);
                            string mimeType = filenameToMimeType(filename);
                            string contentId = MessageId.GenerateNewId();

                            var attachment = new AttachmentComposer(AttachmentType.Local, filename, string.Empty, file,
                                null, mimeType)
                            {
                                ContentId = contentId
                            };
                            t.BackgroundImage = "cid:" + contentId;
                            attachments.Add(attachment);
                        }
                        catch
                        {
                            /* ignore errors */
                        }
                    }

                    // process images embedded as data URL

                    var embeddedParts = new Collections.List<IMimePart>();
                    // The caller's handler receives embeddedParts to fill during the rewrite, and
                    // the rewritten HTML replaces the body.
                    using var r = new HtmlRewriter(t.Body);
                    r.Rewrite(getHtmlImageEmbeddingRewriterHandler(embeddedParts));
                    t.Body = r.GetRewrittenHtml();

                    // Each collected part becomes a local attachment that keeps its content id, so
                    // references in the rewritten body still match; a missing file name,
                    // description or media type becomes an empty string.
                    var embeddedParts2 = Lng.Enumerable.Select(embeddedParts,
                        mp => new AttachmentComposer(AttachmentType.Local,
                                mp.ContentDisposition?.FileName ?? string.Empty,
                                mp.ContentDescription ?? string.Empty,
                                mp.ContentStream, null,
                                mp.ContentType.MediaType ?? string.Empty)
                        { ContentId = mp.ContentId }).ToList();
                    attachments.AddRange(embeddedParts2);

                    // New attachments are appended to the existing ones rather than replacing
                    // them; templates where nothing was found are left alone.
                    if (attachments.Count > 0)
                    {
                        t.AllAttachments = t.AllAttachments.Concat(attachments);
                    }
                }
            }

            repository.AddedItems += Repository_AddedItems;
            repository.RemovedItems += Repository_RemovedItems;
            repository.ModifiedItems += Repository_ModifiedItems;
        }

        /// <summary>
        /// Each handler wraps the repository records in new Template objects, so receivers get
        /// instances distinct from any they already hold.
        /// </summary>
        void Repository_ModifiedItems(object? sender,
            ItemPropertyChangedEventArgs<ITemplateRepositoryItem> e)
        {
            CollectionChanged?.Invoke(
                this,
                NotifyTemplateListChangedEventArgs.Modified(
                [.. e.Items.Select(i => new Template(repository, i))],
                e.PropertyNames.ToList()));
        }
        void Repository_AddedItems(object? sender,
            ItemEventArgs<ITemplateRepositoryItem> e)
        {
            CollectionChanged?.Invoke(
                this,
                NotifyTemplateListChangedEventArgs.Add([.. e.Items.Select(i => new Template(repository, i))]));
        }
        void Repository_RemovedItems(object? sender,
            ItemEventArgs<ITemplateRepositoryItem> e)
        {
            CollectionChanged?.Invoke(
                this,
                NotifyTemplateListChangedEventArgs.Remove([.. e.Items.Select(i => new Template(repository, i))]));
        }

        /// <summary>
        /// Unsubscribes before disposing the repository so no further notifications are relayed.
        /// </summary>
        public void Dispose()
        {
            repository.AddedItems -= Repository_AddedItems;
            repository.RemovedItems -= Repository_RemovedItems;
            repository.ModifiedItems -= Repository_ModifiedItems;
            repository.Dispose();
        }

        public Collections.IEnumerator<Template> GetEnumerator()
        {
            // Each enumeration runs a fresh unfiltered Find and yields new wrappers, so two passes
            // produce different objects.
            foreach (var dataObj in repository.Find())
            {
                yield return new Template(repository, dataObj);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Asks the repository for the count with a null query instead of enumerating, and narrows
        /// the long result to int.
        /// </summary>
        public int Count => (int)repository.GetCount(null);

        public bool IsReadOnly => false;

        public void Add(Template template)
        {
            // Swaps in the data object the repository returns and binds the template to this
            // repository, so afterwards it refers to the stored record.
            template.DataObject = repository.Add([template.DataObject]).First();
            template.Repository = repository;
        }

        public bool Remove(Template template)
        {
            return Remove(template, false);
        }

        public bool Remove(Template template, bool isDeletedFromSyncServer)
        {
            // Set true for a local deletion and false when the deletion came from the sync server;
            // the method returns true whether or not the record existed.
            template.IsModifiedOnClient = !isDeletedFromSyncServer;

            repository.Remove([template.DataObject]);
            return true;
        }

        public Template? GetByUniqueId(System.Guid uniqueId)
        {
            // An empty GUID returns null without querying.
            if (uniqueId == Guid.Empty)
            {
                return null;
            }

            var dataObj = repository.Find(
                new UniqueIdQuery(uniqueId)).FirstOrDefault();

            if (dataObj is not null)
            {
                return new Template(repository, dataObj);
            }
            return null;
        }

        public Template? GetByName(string name)
        {
            // Takes the first match if several templates share the name, and returns null when
            // none do.
            var dataObj = repository.Find(new NameQuery(name)).FirstOrDefault();

            if (dataObj is not null)
            {
                return new Template(repository, dataObj);
            }
            return null;
        }

        public bool TemplateExists(string name) => GetByName(name) is not null;

        public void Clear()
        {
            // Enumerates every template first, then removes all their records in one batch call.
            repository.Remove([.. this.Select(t => t.DataObject)]);
        }

        public bool Contains(Template item)
        {
            // Throws for any argument; lookups go through GetByUniqueId or GetByName.
            throw new NotSupportedException();
        }

        public void CopyTo(Template[] array, int arrayIndex)
        {
            // Writes templates in enumeration order starting at arrayIndex; an array too short
            // raises the runtime's index exception partway through.
            foreach (var t in this)
            {
                array[arrayIndex++] = t;
            }
        }

        public void DoLiveBackup(DataStore targetDataStore, System.Threading.CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        public long TotalSize => backupTool.TotalSize;

        /// <summary>
        /// Given a collection to fill, returns a rewriter handler; the constructor reads that
        /// collection after the rewrite to build attachments.
        /// </summary>
        public delegate IHtmlRewriterHandler GetHtmlImageEmbeddingRewriterHandler(Collections.ICollection<IMimePart> embeddedParts);
    }
}
