/*
 * Holds the plain, in-memory form of an indexed attachment record, with every string property
 * defaulting to empty rather than null. The attachment flags double as the synchronization flags
 * through an explicit interface cast, FieldNames gives the string key for each stored field, and
 * Copy clones the values under a zero oid. Thumbnail and Content stay null here; a subclass
 * overrides them to load their data lazily.
 */
using RenriVel.Mail;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.IndexedAttachment.Data
{
    public class IndexedAttachmentRepositoryItem : RepositoryItem, IIndexedAttachmentRepositoryItem
    {
        #region Properties

        public string Name { get; set; } = string.Empty;

        public IndexedAttachmentFlags Flags { get; set; }

        /// <summary>
        /// Reached only through an ISynchronizableRepositoryItem reference; both casts keep the
        /// integer bits as they are, so bits set here land in the public Flags property and read
        /// back unchanged.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get
            {
                return (ItemFlags)Flags;
            }
            set
            {
                Flags = (IndexedAttachmentFlags)value;
            }
        }

        public long Size { get; set; }

        public bool? Outgoing { get; set; }

        public string ContentType { get; set; } = string.Empty;

        public string OriginalAttachmentId { get; set; } = string.Empty;

        public string SenderReceiverDisplayName { get; set; } = string.Empty;

        public string SenderReceiverEmailAddress { get; set; } = string.Empty;

        public int ParentItemType { get; set; }

        public ulong ParentItemId { get; set; }

        public string ParentItemSubject { get; set; } = string.Empty;

        public DateTime ParentItemDate { get; set; }

        public ulong ParentItemFolderId { get; set; }

        /// <summary>
        /// Virtual so a subclass backed by storage can load the thumbnail on demand; this base item
        /// has none and returns null.
        /// </summary>
        public virtual byte[]? Thumbnail { get { return null; } }

        /// <summary>
        /// Likewise null here; overriding types fetch the indexed text.
        /// </summary>
        public virtual string? Content { get { return null; } }
        #endregion

        #region Constructors

        public IndexedAttachmentRepositoryItem(ulong oid) : base(oid)
        {
        }

        #endregion

        #region Static

        /// <summary>
        /// String keys for the stored fields; Oid maps to the identifier inherited from the base
        /// class, and IsDeleted has no property of its own in this class.
        /// </summary>
        public static class FieldNames
        {
            public const string Oid = "id";

            public const string Flags = "flags";

            public const string Name = "name";

            public const string Size = "size";

            public const string Outgoing = "outgoing";

            public const string ContentType = "contentType";

            public const string OriginalAttachmentId = "originalAttachmentId";

            public const string SenderReceiverDisplayName = "senderReceiverDisplayName";

            public const string SenderReceiverEmailAddress = "senderReceiverEmailAddress";

            public const string ParentItemType = "parentItemType";

            public const string ParentItemId = "parentItemId";

            public const string ParentItemSubject = "parentItemSubject";

            public const string ParentItemDate = "parentItemDate";

            public const string ParentItemFolderId = "parentItemFolderId";

            public const string IsDeleted = "isDeleted";
        }
        #endregion

        #region IRepositoryItemEx Members

        /// <summary>
        /// Builds a new item with oid 0, so the copy does not carry the source's identity, and
        /// copies each settable value. The result is always this base type, so copying a
        /// thumbnail-backed item yields one whose Thumbnail and Content return null; Addresses is
        /// the same collection reference, not a clone.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new IndexedAttachmentRepositoryItem(0)
            {
                Flags = Flags,
                Name = Name,
                Size = Size,
                Outgoing = Outgoing,
                ContentType = ContentType,
                OriginalAttachmentId = OriginalAttachmentId,
                SenderReceiverEmailAddress = SenderReceiverEmailAddress,
                SenderReceiverDisplayName = SenderReceiverDisplayName,
                ParentItemType = ParentItemType,
                ParentItemId = ParentItemId,
                ParentItemSubject = ParentItemSubject,
                ParentItemDate = ParentItemDate,
                ParentItemFolderId = ParentItemFolderId,
                Addresses = Addresses
            };
        }

        #endregion

        #region IRepositoryItemWithFolder Members

        /// <summary>
        /// The item keeps no folder of its own here: the getter always reports 0 and assignments
        /// are discarded, while the parent item's folder lives in ParentItemFolderId.
        /// </summary>
        public ulong FolderId
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public ulong MoveFolderId
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }
        #endregion

        #region ISynchronizableRepositoryItem Members

        public UniqueId UniqueId
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public VersionId VersionId
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public ulong SynchronizationFlags
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public ulong OldFolderId
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        #endregion

        #region ICategorizableRepositoryItem Members

        public ISet<string?> CategoryNames
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        #endregion

        /// <summary>
        /// Only code in this assembly can read the collection back, which lets Copy hand it to the
        /// new item while the interface exposes it as write-only; it starts out null.
        /// </summary>
        public MailAddressCollection Addresses { internal get; set; }
    }
}
