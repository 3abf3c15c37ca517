using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Category;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Commands;
using RenriVel.Schedule;
using RenriVel.Schedule.Imip;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Utils;
using RenriVel.VObject;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Upload context for one item type, tracking per-item and total upload progress reported
    /// through the worker status.
    /// </summary>
    internal class ItemUploadContext<TItem, TStorageItem> : ItemContext, IItemUploadContext<TItem>
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly WorkerStatus workerStatus;

        /// <summary>
        /// Keyed by item id; each entry holds the item, bytes processed so far and its total size.
        /// </summary>
        private readonly Dictionary<ulong, (TItem Item, long Processed, long Size)> items;

        private readonly string workerCaption;
        private long totalProgress, totalMaxProgress;
        private int percentage;

        /// <summary>
        /// Base returns null, so items have no parent unless a model-specific subclass supplies
        /// one.
        /// </summary>
        public virtual TItem? GetParent(TItem item)
        {
            return null; // Override in model specific implementation
        }

        /// <summary>
        /// Base returns an empty sequence; subclasses that model hierarchies override this.
        /// </summary>
        public virtual IEnumerable<TItem> GetChildren(TItem item)
        {
            return Enumerable.Empty<TItem>(); // Override in model specific implementation
        }


        /// <summary>
        /// Properties common to every item kind.
        /// </summary>
        private static readonly string[] BASE_PROPERTIES = ["uniqueId", "versionId", "syncFlags"];
    }
}
