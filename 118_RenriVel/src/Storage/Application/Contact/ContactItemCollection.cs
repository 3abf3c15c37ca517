using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Resources.Storage;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Application.Contact;

/// <summary>
/// Represents a collection of contact items.
/// </summary>
public class ContactItemCollection
    : ItemCollection<ContactItem, IContactRepositoryItem>
{
    /// <summary>
    /// The base collection needs a contact repository, so a folder without one fails here rather
    /// than on first use.
    /// </summary>
    internal ContactItemCollection(Folder folder)
        : base(folder, FolderType.Contact, folder.ItemRepositories.ContactRepository
                                           ?? throw new InvalidOperationException($"Folder {folder.DisplayPath} does not have contacts repository."))
    { }

    /// <inheritdoc/>
    public override ItemType ItemType => ItemType.Contact;

    /// <inheritdoc/>
    protected override void AddingItems(IEnumerable<ContactItem> items)
    {
        // Only new groups are refused: a group whose data object already has a UniqueId is let
        // through even when the account flags distribution lists as unsupported.
        if (folder.Account is IContactAccount contactAccount
            && contactAccount.UnsupportedContactFields.HasFlag(UnsupportedFields.DistributionList)
            && items.Any(i => i.Type == ContactType.DistributionList
                              && ((ISynchronizableRepositoryItem)i.DataObject).UniqueId is null))
        {
            // Thrown before base.AddingItems, so nothing from the batch is added when any item is
            // refused.
            throw new OperationException(Application_base.FolderDoesNotSupportDistributionLists);
        }

        base.AddingItems(items);
    }

    /// <summary>
    /// Saves the prototype attachments for the newly added items.
    /// </summary>
    /// <param name="items">The collection of added items.</param>
    protected override void AddedItems(IEnumerable<ContactItem> items)
    {
        // Prototype attachments are saved only after the base has stored the items, because the
        // attachments are linked to the parent's stored record.
        base.AddedItems(items);

        foreach (var item in items)
        {
            if (item.Attachments.Count > 0)
            {
                // The attachment save is wrapped in a BeginUpdate/EndUpdate pair so the item is
                // updated as one change.
                item.BeginUpdate();
                ((AttachmentItemCollection<ContactItem, IContactRepositoryItem>)(object)item.Attachments).SavePrototypeAttachments();
                item.EndUpdate();
            }
        }
    }

    /// <summary>
    /// Searches for items of this collection by <paramref name="uin"/> of the person.
    /// </summary>
    /// <param name="uin">Uin of person in contact.</param>
    /// <returns>Enumerator of found items.</returns>
    public IEnumerable<ContactItem> FindItemsByUin(string uin)
    {
        //create query
        QueryCondition query = folder.Query is null ?
            BooleanQuery.MatchAll(new ImUinQuery(uin)) :
            BooleanQuery.MatchAll(new ImUinQuery(uin), folder.Query.Condition);

        //search items
        foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
        {
            // Repository records that cannot be turned into item objects are skipped rather than
            // failing the whole search.
            if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                yield return itemObject;
        }
    }

    /// <summary>
    /// Searches for items of this collection by <paramref name="uinOrMail"/> of the person.
    /// </summary>
    /// <param name="uinOrMail">Uin / e-mail address of person in contact.</param>
    /// <returns>Enumerator of found items.</returns>
    public IEnumerable<ContactItem> FindItemsByUinOrMail(string uinOrMail)
    {
        //create query
        QueryCondition query = new ImUinQuery(uinOrMail);

        //search items
        if (folder.Query is not null)
            query = BooleanQuery.MatchAll(query, folder.Query.Condition);

        // The id match runs first and the e-mail match second; a contact matching both is yielded
        // twice, as nothing removes duplicates.
        foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
        {
            if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                yield return itemObject;
        }

        //search for e-mail address
        query = new RenriVel.Storage.Contact.Query.MailAddressQuery(uinOrMail);

        //search items
        if (folder.Query is not null)
            query = BooleanQuery.MatchAll(query, folder.Query.Condition);

        foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
        {
            if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                yield return itemObject;
        }
    }

    /// <summary>
    /// Searches for items of this collection by the person's name.
    /// </summary>
    /// <param name="fullName">Full name (e.g. first name, surname) of the person.</param>
    /// <param name="nickName">Nickname of the person.</param>
    /// <returns>Enumerator of found items.</returns>
    public IEnumerable<ContactItem> FindItemsByName(string fullName, string nickName)
    {
        // A name made only of spaces, or empty, skips both name searches and leaves only the
        // nickname search.
        if (fullName.Split(' ', StringSplitOptions.RemoveEmptyEntries) is { Length: not 0 } names)
        {
            // The last word is the surname and the first word the first name; middle words are
            // ignored. For "Ann Marie Lee" this gives first name "Ann" and surname "Lee".
            var surname = names[^1];
            // A single word is treated as a surname with an empty first name.
            var firstName = names.Length > 1 ? names[0] : string.Empty;

            //squential
            QueryCondition query = BooleanQuery.MatchAll(new FirstNameQuery(firstName), new LastNameQuery(surname));

            if (folder.Query is not null)
                query = BooleanQuery.MatchAll(query, folder.Query.Condition);

            // Matches first name then surname in the given order; the swapped search below catches
            // names entered surname first, and a contact can be yielded by both.
            foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
            {
                if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                    yield return itemObject;
            }

            //swapped
            query = BooleanQuery.MatchAll(new FirstNameQuery(surname), new LastNameQuery(firstName));

            if (folder.Query is not null)
                query = BooleanQuery.MatchAll(query, folder.Query.Condition);

            // With one word the swap searches the word as first name and an empty surname.
            foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
            {
                if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                    yield return itemObject;
            }
        }

        //nick
        if (nickName.Length > 0)
        {
            // An empty nickname runs no nickname search.
            QueryCondition query = folder.Query is not null ?
                BooleanQuery.MatchAll(new NickNameQuery(nickName), folder.Query.Condition) :
                BooleanQuery.MatchAll(new NickNameQuery(nickName));

            foreach (IContactRepositoryItem contactItem in itemRepository.Find(query))
            {
                if (TryCreateItemObject(contactItem, out ContactItem? itemObject))
                    yield return itemObject;
            }
        }
    }

    /// <summary>
    /// Search for item by the its <see cref="IContact.Uid"/>.
    /// </summary>
    /// <param name="uid">Universal identifier of this item.</param>
    /// <returns><see cref="ContactItem"/> object if item was found or null otherwise.</returns>
    public ContactItem? FindItemByComponentUid(string uid)
    {
        QueryCondition query = folder.Query is null ?
               BooleanQuery.MatchAll(new UidQuery(uid)) :
               BooleanQuery.MatchAll(new UidQuery(uid), folder.Query.Condition);

        // Only the first record that yields an item object is returned; later matches are ignored.
        foreach (var item in itemRepository.Find(query))
        {
            if (TryCreateItemObject(item, out ContactItem? itemObject))
                return itemObject;
        }

        // Null is also returned when matches exist but none could be turned into an item object.
        return null;
    }

    /// <summary>
    /// Search for item by the its <see cref="IContact.UniqueID"/>.
    /// </summary>
    /// <param name="uid">Unique identifier of this item.</param>
    /// <returns><see cref="ContactItem"/> object if item was found or null otherwise.</returns>
    public ContactItem? FindItemByUniqueId(string uid)
    {
        QueryCondition query = folder.Query is null ?
               BooleanQuery.MatchAll(new UniqueIdQuery<string>(uid)) :
               BooleanQuery.MatchAll(new UniqueIdQuery<string>(uid), folder.Query.Condition);

        foreach (var item in itemRepository.Find(query))
        {
            if (TryCreateItemObject(item, out ContactItem? itemObject))
                return itemObject;
        }

        return null;
    }

    /// <summary>
    /// Search for contact items by the its <see cref="IContact.Uid"/>.
    /// </summary>
    /// <param name="uid">On or more Universal identifier for items.</param>
    public IEnumerable<ContactItem> FindItemsBySpecificId(string uid)
    {
        QueryCondition query = folder.Query is null ?
               BooleanQuery.MatchAll(new SpecificIdQuery(uid)) :
               BooleanQuery.MatchAll(new SpecificIdQuery(uid), folder.Query.Condition);

        foreach (var item in itemRepository.Find(query))
        {
            // Unlike the other searches, every record is turned into an item with
            // CreateItemObject, with no skip for records that fail.
            yield return CreateItemObject(item);
        }
    }

    /// <summary>
    /// Resets UID of the copied contact card for items that are being copied inside the same account. Contact cards with duplicate UIDs
    /// can have unpredictable results. For example, when several folders on Android device are enabled for synchronization, even though
    /// resetting of UIDs was done here with newly generated random UUID string, these newly created copies of contact cards will not be
    /// refreshed on Android. However, they will be refreshed after their "<see cref="Name.First"/>" or "<see cref="Name.Last"/>" is changed.
    /// Therefore, we need reset their UIDs to null in order to regenerate them with new name in 
    /// <see cref="ContactItem.DataObject.UniqueId"/> for the purpose of refreshing these copied cards on Android device.
    /// </summary>
    protected override void AdditionalPreCopyActions(Folder sourceFolder,
                                                     ICollection<KeyValuePair<ContactItem, ContactItem>> itemClones,
                                                     Folder destinationFolder)
    {
        // Only copies within the same account get their UIDs reset; copies into another account
        // keep the source UID.
        if (ReferenceEquals(sourceFolder.Account, destinationFolder.Account))
        {
            foreach (var item in itemClones.Select(i => i.Value))
                item.ResetUid();
        }

        // UIDs are reset before the base pre-copy steps run.
        base.AdditionalPreCopyActions(sourceFolder, itemClones, destinationFolder);
    }

    /// <inheritdoc cref="ItemCollection{TItem, TStorageItem}.GetItemsByPersistentIdsQuery(List{string})"/>
    public override QueryCondition GetItemsByPersistentIdsQuery(List<string> itemsPersistentIds)
    {
        // Persistent ids of contacts are their UIDs, so the lookup matches on UID.
        return new UidQuery(itemsPersistentIds);
    }

    /// <summary>
    /// Optimized version of moving a range of items when the items are the same, the folders are the same and only the categories have been changed:
    /// updates only categories.
    /// </summary>
    /// <inheritdoc cref="ItemCollection{TItem,TStorageItem}.MoveRange(IReadOnlyList{TItem},IItemCollection)"/>
    protected override void MoveRangeUpdateCategoriesOnly(IReadOnlyList<ContactItem> items, List<string> categoriesToRemove, string? categoryToAdd)
    {
        // With nothing to remove and nothing to add, items are left untouched.
        if (!categoriesToRemove.Any() && categoryToAdd is null)
            return;

        foreach (var item in items)
        {
            // Category names are compared ignoring case, so removing "work" also removes "Work".
            HashSet<string> currentCategories = item.CategoryNames.ToHashSet(StringComparer.OrdinalIgnoreCase);
            currentCategories.ExceptWith(categoriesToRemove);

            if (categoryToAdd is not null)
                currentCategories.Add(categoryToAdd);

            // Categories are written item by item, since each item keeps its own remaining set.
            SetItemsCategories([item], [.. currentCategories]);
        }
    }
}
