/*
 * Declares an item synchronizer for contact repository items. It also supplies the conversion
 * options and builds the Card that represents an item.
 */
namespace RenriVel.CalDav
{
    using RenriVel.Caching;
    using RenriVel.Categories;
    using RenriVel.Contact;
    using RenriVel.Storage.Contact.Data;
    using RenriVel.iCalendar;
    using RenriVel.Net;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Categories;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Synchronization;

    using Contact = RenriVel.Storage.Application.Contact;
    using ContactConvertFilter = RenriVel.Contact.ContactConvertFilter;
    using Folder = RenriVel.Storage.Application.Folder;
    using FolderType = RenriVel.Storage.Application.FolderType;

    public interface IContactItemSynchronizer : IItemSynchronizer<IContactRepositoryItem>
    {
        /// <summary>
        /// Returns ContactConvertOptions flags, which can combine several conversion options in one
        /// value.
        /// </summary>
        ContactConvertOptions GetContactConvertOptions();

        /// <summary>
        /// Builds the Card payload for an item in the given folder.
        /// </summary>
        Card GetPayload(Folder folder, IContactRepositoryItem item);
    }
}
