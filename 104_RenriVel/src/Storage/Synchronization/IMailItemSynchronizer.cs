#region Usings

using System;
using System.IO;

using RenriVel.Storage.Data;
using RenriVel.Storage.Views;
using RenriVel.Storage.Threading;
using RenriVel.Storage.Application;

using RenriVel.Commands;
using Library = RenriVel.Mail;

#endregion


namespace RenriVel.Storage.Synchronization {
    /// <summary>
    /// Use to get mail item from remote storage.
    /// </summary>
    /// <remarks>
    /// Used on bacground thread, do not call any UI function from methods in this interface.
    /// </remarks>
    interface IMailItemSynchronizer : IItemSynchronizer<IMailRepositoryItem> {

        /// <summary>
        /// Gets the specified item Uri.
        /// </summary>
        Uri GetItemUri(Folder folder, IMailRepositoryItem item);

        /// <summary>
        /// Gets the specified MIME part Uri.
        /// </summary>
        Uri GetItemUri(Folder folder, IMailRepositoryItem item, Library::IMimePart basePart, string partName);

        /// <summary>
        /// Gets the message header as stream.
        /// </summary>
        Stream GetItemHeader(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName);

        /// <summary>
        /// Gets the message content as stream.
        /// </summary>
        Stream GetItemContent(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded);

        /// <summary>
        /// Creates the storage object for the specified item.
        /// </summary>
        IMailRepositoryItem CreateStorageObjectHook(Folder folder, IMailRepositoryItem item);
    }
}
