/*
 * Contact synchronizer: item synchronization and priority, plus the contact conversion options and
 * a Card payload for a contact in a folder.
 */
using RenriVel.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Application;
using RenriVel.VObject;

namespace RenriVel.Storage.Synchronization;

public interface IContactItemSynchronizer : IItemSynchronizer<IContactRepositoryItem>, ISyncPriorityItemSynchronizer
{
    ContactConvertOptions GetContactConvertOptions();
    Card GetPayload(Folder folder, IContactRepositoryItem item);
}
