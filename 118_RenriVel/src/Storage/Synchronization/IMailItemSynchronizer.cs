/*
 * Mail synchronizer that adds streamed access to message content and headers for a MIME part, item
 * URIs with or without a part, and a hook that returns the storage object to use for an item.
 */
using System;
using System.IO;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Storage.Synchronization;

public interface IMailItemSynchronizer : IItemSynchronizer<IMailRepositoryItem>, ISyncPriorityItemSynchronizer
{
    Stream GetItemContent(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded);
    Stream GetItemHeader(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName);

    Uri GetItemUri(Folder folder, IMailRepositoryItem item);
    Uri GetItemUri(Folder folder, IMailRepositoryItem item, IMimePart basePart, string partName);

    IMailRepositoryItem CreateStorageObjectHook(Folder folder, IMailRepositoryItem item);
}
