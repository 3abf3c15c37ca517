/*
 * Describes one attachment being indexed. It can be built from either of two repository item
 * shapes, and SetIndexerDetails adds the filter path and version later. ToString writes it as a
 * single line of seven "##"-separated fields, and CreateFromString reads that line back. Equality
 * looks only at the account, the item type and the parent item.
 */
using System;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.IndexedAttachment.Data;

namespace RenriVel.Storage.AttachmentIndexer;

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
    /// Private constructor used by CreateFromString, which sets all properties via an object initializer.
    /// </summary>
    private IndexingItem()
    {
    }

    /// <summary>
    /// A null AccountId becomes an empty string, and the filter path and version stay empty until
    /// SetIndexerDetails is called.
    /// </summary>
    public IndexingItem(IndexedAttachmentItem item)
    {
        FileName = item.Name;
        FileAccountId = item.AccountId ?? string.Empty;
        FileType = item.ParentItemType;
        ParentItemId = item.ParentItemId.ToString();
        OriginalAttachmentId = item.OriginalAttachmentId;
    }

    public IndexingItem(IIndexedAttachmentRepositoryItem iaItem, string accountId)
    {
        FileName = iaItem.Name;
        FileAccountId = accountId;
        // The cast keeps the numeric value of the repository's ParentItemType.
        FileType = (ItemType) iaItem.ParentItemType;
        ParentItemId = iaItem.ParentItemId.ToString();
        OriginalAttachmentId = iaItem.OriginalAttachmentId;
    }

    public void SetIndexerDetails(string filterFilePath, string filterFileVersion)
    {
        FilterFilePath = filterFilePath;
        FilterFileVersion = filterFileVersion;
    }

    public override string ToString()
    {
        // CreateFromString reads the fields back by index in this order, so the two methods must
        // change together. The round trip holds only while no field contains "##".
        return $"{FileName}##{FileAccountId}##{FileType}##{ParentItemId}##{OriginalAttachmentId}##{FilterFilePath}##{FilterFileVersion}";
    }

    /// <summary>
    /// Blank input returns null. So does any line that throws while parsing: fewer than seven parts
    /// fails on the index, and an unknown type name fails in Enum.Parse. Parts after the seventh
    /// are ignored.
    /// </summary>
    public static IndexingItem? CreateFromString(string str)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(str))
                return null;

            var props = str.Split("##");

            return new IndexingItem()
            {
                FileName = props[0],
                FileAccountId = props[1],
                FileType = (ItemType) Enum.Parse(typeof(ItemType), props[2]),
                ParentItemId = props[3],
                OriginalAttachmentId = props[4],
                FilterFilePath = props[5],
                FilterFileVersion = props[6],
            };
        }
        catch
        {
            return null;
        }
    }

    public override bool Equals(object? obj)
    {
        var item = obj as IndexingItem;
        // Two different attachments of the same parent item compare equal, because FileName and
        // the attachment and filter fields are not compared. GetHashCode combines the same three
        // fields.
        return item is not null &&
            item.FileAccountId == FileAccountId &&
            item.FileType == FileType &&
            item.ParentItemId == ParentItemId;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(FileAccountId, FileType, ParentItemId);
    }
}
