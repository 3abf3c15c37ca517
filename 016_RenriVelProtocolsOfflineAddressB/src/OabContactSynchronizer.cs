/*
 * Loads contacts for a folder from a local .oab file named after the folder's unique id; writes
 * and deletes throw. A version number read from the file header is compared with the stored
 * content version, and only on a mismatch are all records run through a full synchronization. Each
 * record is keyed by the Base64 SHA-1 of its raw data and converted lazily to a contact item.
 */
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Import.Mapi;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;

using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Memory;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

namespace RenriVel.Protocols.OfflineAddressBook;

internal class OabContactSynchronizer : ItemSynchronizer<ContactItem, Storage.Contact.Data.IContactRepositoryItem>
{
    public OabContactSynchronizer(OabAccount account) : base(account)
    {
    }

    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        return new OabGenericCommand((OabAccount)account, action, cancellationToken, errorFormat, errorParams);
    }

    protected override bool IsReadOnly => true;

    protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Records whose properties throw InvalidDataException or convert to null are skipped, so fewer
    /// items than records may result.
    /// </summary>
    private IEnumerable<ContactItem> OabRecordsToItems(IEnumerable<OabRecord> records)
    {
        foreach (var record in records)
        {
            IContact? contact = null;
            try
            {
                contact = MapiContactConvert.ToContact(record.Properties);
            }
            catch (InvalidDataException)
            {
                
            }

            if (contact != null)
            {
                // Uses the same SHA-1 string as the record key in Synchronize, so records and
                // items match.
                yield return new ContactItem(contact, Convert.ToBase64String(SHA1.HashData(record.Data)), 0);
            }        
        }
    }

    protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
    {
        string path = Path.Combine(account.ItemRepositories.Path, folder.dataObject.UniqueId + ".oab");
        // Stays -1 when the header has no matching property.
        int lastVersion = -1;
        
        if (!File.Exists(path))
        {
            // Without a file nothing is synchronized and the stored content version is left
            // unchanged.
            return;
        }

        using var reader = new OabReader(File.OpenRead(path));
        var header = reader.ReadHeader();

        // If several properties match, the last one wins.
        foreach (var p in header.Properties)
        {
            if (p.Id == 26625 && p.Type == Mapi.Base.MapiPropertyDataType.Long)
            {
                // The boxed value must be unboxed as uint before narrowing to int.
                lastVersion = (int)(uint)p.Value!;
            }
        }

        // Example: a stored version of 7 with a header version of 7 skips the work; a header
        // version of 8, or no stored version, triggers a full resync.
        if (synchronizeContext.ContentVersionId == null || Convert.ToInt32(synchronizeContext.ContentVersionId) != lastVersion)
        {
            synchronizeContext.ItemCountEstimate = (int)reader.TotalRecords;
            // Apart from the key, the callbacks return null or false for every record.
            synchronizeContext.Synchronize<OabRecord>(SynchronizationType.Full, reader.ReadAllRecords(),
                (OabRecord c) => Convert.ToBase64String(SHA1.HashData(c.Data)), c => null, (c, v) => false, c => false,
                OabRecordsToItems);

            // Set only after Synchronize returns, so an exception there leaves the old version and
            // the next run retries.
            synchronizeContext.ContentVersionId = lastVersion;
        }
    }

    protected override void Upload(IItemUploadContext<ContactItem> uploadContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        // Like Delete, uploading is refused because the account is read-only.
        throw new NotSupportedException();
    }
}
