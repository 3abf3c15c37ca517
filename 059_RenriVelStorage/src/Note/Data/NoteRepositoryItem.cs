/*
 * Holds one note's fields in memory with its folder, sync and version data and a case-insensitive
 * set of category names. Both constructors set the oid, and one also takes over a category set
 * supplied by the caller. Copy builds a duplicate with oid 0, clones the vNote component and
 * rebuilds the category set, so the copy's categories and note are separate objects from the
 * original's.
 */
using RenriVel.Collections;
using RenriVel.Storage.Data;
using RenriVel.VObject;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Note.Data
{
    public class NoteRepositoryItem : RepositoryItem, INoteRepositoryItem
    {
        private ISet<string> categoryNames;

        /// <summary>
        /// String keys for the item's stored fields, kept in one place so that reads and writes use
        /// the same names.
        /// </summary>
        public static class FieldNames
        {
            public const string Oid = "id";
            public const string UniqueId = "uniqueId";
            public const string VersionId = "versionId";
            public const string SynchronizationFlags = "syncFlags";
            public const string Folder = "folder";
            public const string SynchronizationFolder = "syncFolder";
            public const string Flags = "flags";
            public const string Title = "title";
            public const string LastModified = "lastModified";
            public const string PrivacyClass = "class";
            public const string Body = "body";
            public const string ItemUniqueId = "itemUid";
            public const string Created = "created";
            public const string RowId = "ROWID";
        }

        public ulong FolderId { get; set; }
        public ulong MoveFolderId { get; set; }
        public ItemFlags Flags { get; set; }
        public UniqueId UniqueId { get; set; }
        public VersionId VersionId { get; set; }
        public ulong SynchronizationFlags { get; set; }
        public ulong OldFolderId { get; set; }
        public string Uid { get; set; }
        public string Title { get; set; }
        public string PrivacyClass { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public string Body { get; set; }

        public virtual NoteBase vNote { get; set; }

        public ISet<string> CategoryNames { get => categoryNames; set => categoryNames = value; }

        public NoteRepositoryItem(ulong oid)
            : base(oid)
        {
            // OrdinalIgnoreCase makes "Work" and "work" the same category, so adding both leaves a
            // single entry.
            this.categoryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        public NoteRepositoryItem(ulong oid, ISet<string> categoryNames) : this(oid)
        {
            // The given set replaces the default one by reference, so this item uses that set's
            // own comparer and sees any later changes made to it.
            this.categoryNames = categoryNames;
        }

        public override IRepositoryItem Copy()
        {
            // Oid 0 keeps the copy from carrying the source's identity, and vNote is cloned
            // through Component so that edits to the copy's note leave the original unchanged.
            NoteRepositoryItem i = new NoteRepositoryItem(0)
            {
                Body = this.Body,
                Created = this.Created,
                FolderId = this.FolderId,
                MoveFolderId = this.MoveFolderId,
                LastModified = this.LastModified,
                OldFolderId = this.OldFolderId,
                PrivacyClass = this.PrivacyClass,
                SynchronizationFlags = this.SynchronizationFlags,
                Title = this.Title,
                Uid = this.Uid,
                UniqueId = this.UniqueId,
                VersionId = this.VersionId,
                Flags = this.Flags,
                vNote = this.vNote == null ? null : (NoteBase)((Component)this.vNote).Clone(),
            };
            // A synchronized set is converted through its own ToHashSet, and any other set is
            // enumerated into a new one; both results use the case-insensitive comparer.
            i.CategoryNames = this.categoryNames is ISynchronizedSet<string> c ? c.ToHashSet(StringComparer.OrdinalIgnoreCase) : new HashSet<string>(this.CategoryNames, StringComparer.OrdinalIgnoreCase);
            return i;
        }
    }
}
