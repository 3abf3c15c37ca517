/*
 * Describes an attachment queued for indexing and stores it as a single "##"-delimited string. It
 * is built from an IndexedAttachmentItem, and SetIndexerDetails then adds the filter path and
 * version. ToString writes seven fields in a fixed order, which CreateFromString reads back by
 * position. Equality looks only at account, item type and parent id.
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
        public ItemType FileType { get; private set; } = ItemType.Mail;
        public string ParentItemId { get; private set; } = string.Empty;
        public string OriginalAttachmentId { get; private set; } = string.Empty;
        public string FilterFilePath { get; private set; } = string.Empty;
        public string FilterFileVersion { get; private set; } = string.Empty;

        private IndexingItem() { }


        public IndexingItem(IndexedAttachmentItem item)
        {
            FileName = item.FileName;
            // A null account id is stored as empty, so ToString still writes an empty field.
            FileAccountId = item.AccountId ?? string.Empty;
            FileType = item.ParentItemType;
            ParentItemId = item.ParentItemId.ToString();
            OriginalAttachmentId = item.OriginalAttachmentId;
        }

        public void SetIndexerDetails(string filterFilePath, string filterFileVersion)
        {
            FilterFilePath = filterFilePath;
            FilterFileVersion = filterFileVersion;
        }

        public static IndexingItem? CreateFromString(string str)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(str))
                    return null;

                // A field that itself contains "##" yields extra pieces and shifts every later
                // field.
                var split = str.Split("##");

                var item = new IndexingItem();
                item.FileName = split[0];
                item.FileAccountId = split[1];
                // Parses the enum name exactly as ToString writes it.
                item.FileType = (ItemType)Enum.Parse(typeof(ItemType), split[2]);
                item.ParentItemId = split[3];
                item.OriginalAttachmentId = split[4];
                item.FilterFilePath = split[5];
                item.FilterFileVersion = split[6];

                return item;
            }
            catch
            {
                // Any failure gives null rather than an exception; for example "a##b##Mail" splits
                // into three pieces, so split[3] throws.
                return null;
            }
        }

        public override string ToString()
        {
            // For example, "x.pdf", "a1", Mail, "7", "3" with empty filter details give
            // "x.pdf##a1##Mail##7##3####", which splits back into seven pieces.
            return $"{FileName}##{FileAccountId}##{FileType}##{ParentItemId}##{OriginalAttachmentId}##{FilterFilePath}##{FilterFileVersion}";
        }

        public override bool Equals(object? obj)
        {
            var other = obj as IndexingItem;
            if (other != null)
                return other.FileAccountId == this.FileAccountId && other.FileType == this.FileType && other.ParentItemId == this.ParentItemId;
            return false;
        }

        public override int GetHashCode() => HashCode.Combine(FileName, FileAccountId, FileType, ParentItemId, OriginalAttachmentId);
    }
}
