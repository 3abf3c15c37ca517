/*
 * Holds the identity of an attachment being indexed and the details of the filter used to index
 * it. The record round-trips through a "##"-delimited string. An instance built from an
 * IndexedAttachmentItem receives its filter path and version through SetIndexerDetails, which then
 * passes it to AttachmentIndexer.StoreIndexingItem. CreateFromString rebuilds an instance from the
 * output of ToString.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;
using System;

namespace RenriVel.Storage.AttachmentIndexer.ItemIndexer
{
    public class IndexingItem
    {
        public string FileName { get; private set; } = string.Empty;

        public string FileAccountId { get; private set; } = string.Empty;
        public ItemType FileType { get; private set; }

        public string ParentItemId { get; private set; } = string.Empty;

        public string OriginalAttachmentId { get; private set; } = string.Empty;

        public string FilterFilePath { get; private set; } = string.Empty;
        public string FilterFileVersion { get; private set; } = string.Empty;

        /// <summary>
        /// Used only by CreateFromString, whose object initializer sets every field.
        /// </summary>
        private IndexingItem() { }

        public IndexingItem(IndexedAttachmentItem item)
        {
            this.FileName = item.FileName;
            this.FileAccountId = item.AccountId;
            this.FileType = item.ParentItemType;
            this.ParentItemId = item.ParentItemId.ToString();
            this.OriginalAttachmentId = item.OriginalAttachmentId;
        }

        public static IndexingItem CreateFromString(string str) 
        {
            try
            {
                // Null or blank input returns null. Any parse failure below also returns null
                // through the catch, for example fewer than seven parts or an unknown ItemType
                // name.
                if (String.IsNullOrWhiteSpace(str)) return null;

                // The parts come back in the order that ToString writes them, so index 0 is the
                // file name and index 6 is the filter version.
                var data = str.Split("##");

                return new IndexingItem()
                {
                    FileName = data[0],
                    FileAccountId = data[1],
                    FileType = Enum.Parse<ItemType>(data[2]),
                    ParentItemId = data[3],
                    OriginalAttachmentId = data[4],
                    FilterFilePath = data[5],
                    FilterFileVersion = data[6]
                };
            }
            catch { return null; }
        }

        /// <summary>
        /// ItemIndexer passes this method as the callback to FilterReader, so the filter reports
        /// its path and version here.
        /// </summary>
        public void SetIndexerDetails(String filterFilePath, String filterFileVersion)
        {
            this.FilterFilePath = filterFilePath;
            this.FilterFileVersion = filterFileVersion;

            // The item is stored after both filter fields are set, so the stored record carries
            // them.
            AttachmentIndexer.StoreIndexingItem(this);
        }

        public override string ToString()
        {
            // The field order must match the indexes read in CreateFromString.
            return $"{this.FileName}##{this.FileAccountId}##{this.FileType.ToString()}##{ParentItemId}##{OriginalAttachmentId}##{FilterFilePath}##{FilterFileVersion}";
        }

        public override bool Equals(object obj)
        {
            // Equality compares only the account, type and parent id; the file name, attachment id
            // and filter details are not compared.
            if (!(obj is IndexingItem indexingItem)) return false;

            return indexingItem.FileAccountId == this.FileAccountId 
                && indexingItem.FileType == this.FileType
                && indexingItem.ParentItemId == this.ParentItemId
                ;
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(this.FileName, this.FileAccountId, this.FileType, this.ParentItemId, this.OriginalAttachmentId);
        }
    }
}
