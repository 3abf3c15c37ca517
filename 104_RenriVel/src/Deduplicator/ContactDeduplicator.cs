/*
 * Finds duplicate contacts across the given folders, then merges, deletes or moves the extra
 * copies. DeduplicatePrepareWorkerInternal pools the contact items of contact-type folders and
 * groups them with ContactEqualityComparer, which builds on the name and e-mail comparers. It
 * splits each group of more than one item by contact type and records each result as a
 * DuplicatedItemGroup in duplicatedContactItems. DuplicatesMoveWorker must run after that step,
 * because it reads only that list. The action stored on each item, together with DuplicatedOption,
 * decides whether items are merged into a new contact, moved to DuplicateItemsCustomFolder or
 * removed.
 */
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Resources.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Deduplicator
{
    public class ContactDeduplicator : Deduplicator
    {
        #region Nested types

        /// <summary>
        /// Decides when two contacts count as duplicates. It is the key comparer for GroupBy, so
        /// GetHashCode picks the bucket and Equals settles matches within it.
        /// </summary>
        private class ContactEqualityComparer : IEqualityComparer<ContactItem>
        {
            #region Properties

            private readonly ContactNameEqualityComparer nameComparer = new();

            private readonly ContactEmailEqualityComparer emailComparer = new();

            #endregion

            #region Methods

            /// <summary>
            /// Two contacts match when their names match under ContactNameEqualityComparer and
            /// their organizations do not conflict; an empty organization on either side never
            /// conflicts. If x has no first name and no display name, the name alone is not enough:
            /// both must also have the same number of e-mails and of telephones, and each of x's
            /// e-mails and telephones must be found in y. Example: names match, x has empty first
            /// and display names and one e-mail, y has two e-mails; the counts 1 and 2 differ, so
            /// the result is false.
            /// </summary>
            public bool Equals(ContactItem? x, ContactItem? y)
            {
                if (x is null && y is null)
                {
                    return true;
                }

                if (x is null || y is null)
                {
                    return false;
                }

                if (nameComparer.Equals(x.Name, y.Name))
                {
                    if (!string.IsNullOrEmpty(x.Organization)
                        && !string.IsNullOrEmpty(y.Organization)
                        && !Equals(x.Organization, y.Organization))
                    {
                        return false;
                    }

                    // Only x's name parts are tested here, so whether the stricter contact-detail
                    // check runs depends on which contact is passed as x.
                    if (string.IsNullOrEmpty(
                        x.Name.FirstName.Trim())
                        && string.IsNullOrEmpty(x.Name.DisplayName.Trim()))
                    {
                        if (x.Emails.Count != y.Emails.Count)
                        {
                            return false;
                        }

                        if (x.Telephones.Count != y.Telephones.Count)
                        {
                            return false;
                        }

                        bool allEmailsAreEqual = true;

                        // The counts were already checked, so containment of each of x's e-mails
                        // in y is the remaining test. E-mails are compared by address through
                        // emailComparer, and the first miss returns false.
                        for (int i = 0; i < x.Emails.Count; i++)
                        {
                            allEmailsAreEqual = y.Emails.Contains(
                                x.Emails.ElementAt(i),
                                emailComparer);

                            if (!allEmailsAreEqual)
                            {
                                return false;
                            }
                        }

                        // Telephones are matched with their type's default equality rather than a
                        // custom comparer. The same flag variable from the e-mail loop is reused
                        // here.
                        for (int i = 0; i < x.Telephones.Count; i++)
                        {
                            allEmailsAreEqual = y.Telephones.Contains(
                                x.Telephones.ElementAt(i));

                            if (!allEmailsAreEqual)
                            {
                                return false;
                            }
                        }

                        return allEmailsAreEqual;
                    }

                    // The names matched, the organizations did not conflict and x carries a first
                    // or display name, so no further details are compared.
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Hashes only the name, so contacts with names that hash alike fall into one bucket
            /// and Equals decides the rest.
            /// </summary>
            public int GetHashCode(ContactItem obj)
            {
                return nameComparer.GetHashCode(obj.Name);
            }

            #endregion
        }

        /// <summary>
        /// Compares contact e-mails by address through EqualAddress; the hash comes from the
        /// Address string.
        /// </summary>
        private class ContactEmailEqualityComparer : IEqualityComparer<ContactEmail>
        {
            #region Methods

            public bool Equals(ContactEmail? x, ContactEmail? y)
            {
                if (x is null && y is null)
                {
                    return true;
                }

                if (x is null || y is null)
                {
                    return false;
                }

                return x.Email.EqualAddress(y.Email);
            }

            public int GetHashCode(ContactEmail obj)
            {
                return obj.Email.Address.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Compares names in two stages. First the trimmed first and last names are compared,
        /// ignoring case in the current culture. If those differ, the display names are compared,
        /// with a blank or whitespace display name replaced by ComposeDisplayName.
        /// </summary>
        private class ContactNameEqualityComparer : IEqualityComparer<ContactName>
        {
            #region Methods

            public bool Equals(ContactName? x, ContactName? y)
            {
                if (x is null && y is null)
                {
                    return true;
                }

                if (x is null || y is null)
                {
                    return false;
                }

                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                // Example: ' Ann ' / 'Lee' and 'ann' / 'LEE' match at this first stage after
                // trimming and case folding.
                string firstNameX = x.FirstName.Trim();
                string lastNameX = x.LastName.Trim();

                if (firstNameX.Equals(
                    y.FirstName.Trim(),
                    StringComparison.CurrentCultureIgnoreCase)
                    && lastNameX.Equals(
                    y.LastName.Trim(),
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                // In this fallback stage, a contact that has only a display name can still match
                // one whose first and last names compose to the same text.
                string displayXName = string.IsNullOrWhiteSpace(x.DisplayName)
                    ? x.ComposeDisplayName()
                    : x.DisplayName;

                string displayYName = string.IsNullOrWhiteSpace(y.DisplayName)
                    ? y.ComposeDisplayName()
                    : y.DisplayName;

                return displayXName.Equals(
                    displayYName,
                    StringComparison.CurrentCultureIgnoreCase);
            }

            /// <summary>
            /// Follows the two shapes a name can take. With no first or last name, the trimmed,
            /// lower-cased display name is hashed. Otherwise 'first last' is built, trimmed and
            /// lower-cased. Example: FirstName ' Ann ' and LastName '' give 'Ann ', which becomes
            /// 'ann'.
            /// </summary>
            public int GetHashCode(ContactName obj)
            {
                if (string.IsNullOrEmpty(obj.FirstName.Trim())
                    && string.IsNullOrEmpty(obj.LastName.Trim()))
                {
                    return obj.DisplayName.Trim().ToLower().GetHashCode();
                }
                else
                {
                    return (obj.FirstName.Trim()
                        + " " + obj.LastName.Trim()).Trim().ToLower().GetHashCode();
                }
            }

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the groups found by DeduplicatePrepareWorkerInternal. Each call appends to it, so
        /// in per-folder search it collects groups from every folder. DuplicatesMoveWorker reads it
        /// and GetDuplicatedContactItems returns it.
        /// </summary>
        private List<DuplicatedItemGroup<ContactItem>> duplicatedContactItems = [];

        #endregion

        #region Constructors

        public ContactDeduplicator(IEnumerable<Folder> folders) : base(folders)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Pools contacts from folders whose Type has the Contact flag and groups equal contacts.
        /// It then splits each group by ContactType, so only contacts of the same type are paired.
        /// The first item of each sub-group, in enumeration order, becomes the main item. Under
        /// Merge every item is marked Merge; otherwise the main item is marked Keep and the rest
        /// Delete. Example: three matching contacts, two of one type and one of another, give one
        /// group of two and count one duplicate.
        /// </summary>
        protected override void DeduplicatePrepareWorkerInternal(
            IEnumerable<Folder> folders,
            DoWorkEventArgs e)
        {
            var duplicates = new List<ContactItem>();
            // Used only to label progress reports; it stays null when folders is empty.
            Folder? firstFolder = null;

            foreach (Folder folder in folders)
            {
                if (firstFolder is null)
                {
                    firstFolder = folder;
                }

                if ((folder.Type & FolderType.Contact) != 0)
                {
                    duplicates.AddRange(folder.ContactItems);
                }
            }

            // Each contact is its own key, so a group gathers the contacts that the comparer finds
            // equal to the first contact that opened the group.
            var groups = duplicates.GroupBy(item => item, new ContactEqualityComparer());

            ReportProgressForFolder(firstFolder, 80);

            var duplicatedItemGroups = new List<IGrouping<ContactType, ContactItem>>();

            foreach (var group in groups)
            {
                // A group with one member has no duplicate and is dropped before the type split.
                if (group.Count() > 1)
                {
                    duplicatedItemGroups.AddRange(group.GroupBy(item => item.Type));
                }
            }

            ReportProgressForFolder(firstFolder, 90);

            int duplicatesNumber = 0;

            foreach (var group in duplicatedItemGroups)
            {
                // The type split can leave a single contact, which again has nothing to pair with.
                if (group.Count() > 1)
                {
                    var contactList = group.ToList();

                    // List order comes from the folders' contact collections; the first entry
                    // becomes the one to keep or merge into.
                    var oldestContact = contactList[0];
                    contactList.Remove(oldestContact);

                    // Only the items after the main one count as duplicates.
                    duplicatesNumber += contactList.Count;

                    var duplicates2 = new List<DuplicatedItem<ContactItem>>();

                    if (DuplicatedOption == DuplicatedItemOptions.Merge)
                    {
                        duplicates2.Add(new DuplicatedItem<ContactItem>(
                            oldestContact,
                            DuplicatedItemAction.Merge));

                        foreach (var item in contactList)
                        {
                            duplicates2.Add(new DuplicatedItem<ContactItem>(
                                item,
                                DuplicatedItemAction.Merge));
                        }
                    }
                    else
                    {
                        duplicates2.Add(new DuplicatedItem<ContactItem>(
                            oldestContact,
                            DuplicatedItemAction.Keep));

                        foreach (var item in contactList)
                        {
                            duplicates2.Add(new DuplicatedItem<ContactItem>(
                                item,
                                DuplicatedItemAction.Delete));
                        }
                    }

                    duplicatedContactItems.Add(
                        new DuplicatedItemGroup<ContactItem>(
                            oldestContact,
                            duplicates2));
                }
            }

            ReportProgressForFolder(firstFolder, 100);

            // Added rather than assigned, because per-folder search calls this method once per
            // folder.
            DuplicatedItemsCount += duplicatesNumber;
        }

        /// <summary>
        /// Carries out the decisions recorded during preparation. It first collects, per folder,
        /// every item marked Delete. Under Merge it then builds one merged contact per group and
        /// queues the merged originals in the same per-folder map. Finally it moves the queued
        /// items to DuplicateItemsCustomFolder or removes them, depending on DuplicatedOption. With
        /// any other option, or MoveToCustomFolder without a folder, nothing is moved or removed.
        /// </summary>
        public override void DuplicatesMoveWorker(
            IWin32Window owner,
            BackgroundWorker worker,
            DoWorkEventArgs e,
            CancellationToken cancellationToken)
        {
            int progress = 0;
            int max = 0;

            // max is the total of all items in all groups, main items included. It is the
            // denominator for every progress percentage below.
            foreach (var group in duplicatedContactItems)
            {
                max += group.DuplicatedItemsGeneric.Count();
            }

            // Holds the items to take out of each source folder, so each folder gets a single
            // batch move or remove call.
            var movedItems = new Dictionary<Folder, List<ContactItem>>();

            foreach (var group in duplicatedContactItems)
            {
                foreach (DuplicatedItem<ContactItem> item in group.DuplicatedItemsGeneric)
                {
                    if (item.Action == DuplicatedItemAction.Delete)
                    {
                        if (movedItems.TryGetValue(item.ItemGeneric.Folder, out List<ContactItem>? value))
                        {
                            value.Add(item.ItemGeneric);
                        }
                        else
                        {
                            movedItems.Add(
                                item.ItemGeneric.Folder,
                                new List<ContactItem>() { item.ItemGeneric });
                        }
                    }
                }
            }

            // A cancellation here returns before any item is merged, moved or removed.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (DuplicatedOption == DuplicatedItemOptions.Merge)
            {
                foreach (var group in duplicatedContactItems)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // max is nonzero here, because this loop only runs when a group exists, and
                    // each group holds at least two items.
                    worker.ReportProgress(
                        progress * 100 / max,
                        Resources.Deduplicator_base.MergingContacts);

                    progress += group.DuplicatedItemsGeneric.Count();

                    ContactItem? mainItem = null;
                    var itemsToMerge = new List<ContactItem>();

                    foreach (var item in group.DuplicatedItemsGeneric)
                    {
                        if (item.Action == DuplicatedItemAction.Merge)
                        {
                            // The reference check against the group's main item makes the merge
                            // build on that exact instance when it is among the Merge items.
                            if (ReferenceEquals(item.ItemGeneric, group.MainItemGeneric))
                            {
                                mainItem = item.ItemGeneric;
                            }

                            itemsToMerge.Add(item.ItemGeneric);
                        }
                    }

                    // Falls back to the first Merge item when the main item is not marked Merge.
                    if (mainItem is null && itemsToMerge.Count > 0)
                    {
                        mainItem = itemsToMerge[0];
                    }

                    if (mainItem is not null)
                    {
                        // When the main item's account cannot store distribution lists and the
                        // group contains one, the user is told and the whole group is skipped.
                        // None of its items are then merged or queued for removal.
                        if (mainItem.Folder!.Account is IContactAccount account
                            && account.UnsupportedContactFields.HasFlag(
                                UnsupportedFields.DistributionList))
                        {
                            bool hasDistributionList = itemsToMerge.Any(
                                c => c.Type == ContactType.DistributionList);

                            if (hasDistributionList)
                            {
                                string errorMessage =
                                    Application_base.FolderDoesNotSupportDistributionLists
                                    + Environment.NewLine + Environment.NewLine
                                    + Application_base.DeduplicatorDistributionListsWillNotBeMoved;

                                MessageBox.Show(
                                    owner,
                                    errorMessage,
                                    Resources.UI.Controls_base.ItemSavingFailed,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                                continue;
                            }
                        }
                    }

                    // A merge needs at least two items; a group with fewer is left untouched.
                    if (itemsToMerge.Count > 1)
                    {
                        var contact = BaseCommonOperations.CreateMergedContact(
                            mainItem,
                            itemsToMerge);

                        // The merged contact goes to the main item's own folder, or else to the
                        // fallback account's default contacts folder.
                        var toFolder = mainItem.Folder
                            ?? Program.AccountManager.FallbackMailAccount
                                .GetSpecialFolder(SpecialFolderType.DefaultContacts, true);

                        try
                        {
                            // A ghost target skips the group before anything is added, so its
                            // originals are not queued for removal either.
                            if (toFolder.IsGhost)
                            {
                                continue;
                            }

                            // The merged copy is added before the originals are queued. If adding
                            // throws, the loop below does not run and the originals stay in place.
                            toFolder.ContactItems.Add(new ContactItem(contact));

                            // Every merged original, main item included, is queued for removal,
                            // since the new merged contact replaces them all.
                            foreach (ContactItem item in itemsToMerge)
                            {
                                if (movedItems.TryGetValue(
                                    item.Folder,
                                    out List<ContactItem>? value))
                                {
                                    value.Add(item);
                                }
                                else
                                {
                                    movedItems.Add(
                                        item.Folder,
                                        new List<ContactItem>() { item });
                                }
                            }
                        }
                        catch (Protocols.Common.ReadOnlyAccountException)
                        {
                            // On a read-only account the group is skipped and its originals are
                            // not queued.
                            continue;
                        }
                        catch (OperationException ex)
                        {
                            // Other operation failures are shown to the user, and the loop goes on
                            // with the next group.
                            Program.ErrorReporterFactory.Create().ReportException(
                                ex,
                                ErrorReporter.ReporterMode.ShowForm);
                        }
                    }
                }
            }

            // This branch needs a chosen target folder. The map holds only Delete items here,
            // because Merge takes the removal branch.
            if (DuplicatedOption == DuplicatedItemOptions.MoveToCustomFolder
                && DuplicateItemsCustomFolder is not null)
            {
                foreach (var movedItem in movedItems)
                {
                    Folder fromFolder = movedItem.Key;
                    List<ContactItem> items = movedItem.Value;

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    Folder toFolder = DuplicateItemsCustomFolder;

                    worker.ReportProgress(
                        progress * 100 / max,
                        string.Format(
                            Resources.Deduplicator_base.MovingDuplicatedItemsFromTo,
                            fromFolder.DisplayName,
                            toFolder.DisplayName));

                    // When either folder is a ghost, nothing is moved and progress does not
                    // advance for that batch.
                    if (!fromFolder.IsGhost && !toFolder.IsGhost)
                    {
                        List<ContactItem> itemsToMove = items;

                        // If the target account cannot store distribution lists, they are filtered
                        // out and the user is told. A batch made only of distribution lists is
                        // skipped, but its count is still added to progress.
                        if (toFolder.Account is IContactAccount account
                            && account.UnsupportedContactFields.HasFlag(
                                UnsupportedFields.DistributionList))
                        {
                            List<ContactItem> itemsWithoutDistributionLists =
                                items.Where(
                                c => c.Type != ContactType.DistributionList).ToList();

                            if (itemsWithoutDistributionLists.Count != items.Count)
                            {
                                string errorMessage =
                                    Application_base.FolderDoesNotSupportDistributionLists
                                    + Environment.NewLine + Environment.NewLine
                                    + Application_base.DeduplicatorDistributionListsWillNotBeMoved;

                                MessageBox.Show(
                                    owner,
                                    errorMessage,
                                    Resources.UI.Controls_base.ItemSavingFailed,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                                if (itemsWithoutDistributionLists.Count == 0)
                                {
                                    progress += items.Count;
                                    continue;
                                }

                                itemsToMove = itemsWithoutDistributionLists;
                            }
                        }

                        try
                        {
                            fromFolder.ContactItems.MoveRange(
                                itemsToMove,
                                toFolder,
                                cancellationToken,
                                null);
                        }
                        catch (Protocols.Common.ReadOnlyAccountException)
                        {
                        }
                        catch (OperationException ex)
                        {
                            Program.ErrorReporterFactory.Create().ReportException(
                                ex,
                                ErrorReporter.ReporterMode.ShowForm);
                        }

                        // Progress advances by the full batch size even when distribution lists
                        // were filtered out or the move failed.
                        progress += items.Count;
                    }
                }
            }
            else if (DuplicatedOption == DuplicatedItemOptions.DeletePermanently
                || DuplicatedOption == DuplicatedItemOptions.Merge)
            {
                // In permanent-delete mode this removes the items marked Delete. In merge mode it
                // removes the originals that were queued after their merged copy was added.
                foreach (var movedItem in movedItems)
                {
                    Folder folder = movedItem.Key;
                    List<ContactItem> items = movedItem.Value;

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    worker.ReportProgress(
                        progress * 100 / max,
                        string.Format(
                            Resources.Deduplicator_base.RemovingDuplicatedItemsFrom,
                            folder.DisplayName));

                    try
                    {
                        // A read-only account is ignored silently. Other operation failures are
                        // reported, and the next folder is still processed.
                        folder.ContactItems.RemoveRange(items, cancellationToken);
                    }
                    catch (Protocols.Common.ReadOnlyAccountException)
                    {
                    }
                    catch (OperationException ex)
                    {
                        Program.ErrorReporterFactory.Create().ReportException(
                            ex,
                            ErrorReporter.ReporterMode.ShowForm);
                    }

                    progress += items.Count;
                }
            }
        }

        /// <summary>
        /// Returns the list built during preparation itself, not a copy.
        /// </summary>
        public override IEnumerable<DuplicatedItemGroup<ContactItem>> GetDuplicatedContactItems()
        {
            return duplicatedContactItems;
        }

        #endregion
    }
}
