/*
 * Keeps a contact folder's contacts in step with Microsoft Graph. Synchronize reads delta pages
 * that carry only contact ids. For each page it splits removed entries from changed ones, fetches
 * the changed contacts in one batch and hands all of them to the synchronize context, which
 * converts them through ConvertFromGraphItem. Local changes go the other way: UploadItemAsync
 * converts with ConvertToGraphItem and then patches an existing contact or posts a new one, while
 * Delete removes contacts one by one; both send the stored version as If-Match when there is one.
 * Every request addresses the folder by the unique id of its repository object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users.Item.ContactFolders.Item.Contacts.Delta;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Folder = RenriVel.Storage.Application.Folder;
using GraphContact = Microsoft.Graph.Beta.Models.Contact;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// The contacts of a contact folder, through the folder's contacts delta and the contact conversions.
    /// </summary>
    internal class MSGraphContactItemSynchronizer(MSGraphAccount account)
        : MSGraphItemSynchronizer<ContactItem, IContactRepositoryItem, GraphContact>(account)
    {
        /// <summary>
        /// The folder's data object must be an ISynchronizableRepositoryItem, or the cast throws;
        /// the text of its unique id is the Graph folder id in every request path.
        /// </summary>
        private static string FolderId(Folder folder) => ((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString();

        protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            // The stored content version lets the delta continue where the previous run ended.
            var deltaToken = GetDeltaTokenInfo(synchronizeContext.ContentVersionId);

            // Delta pages carry only ids; the contacts are fetched per id in a batch.
            var deltaRequest = UserItemRequestBuilder.ContactFolders[FolderId(folder)].Contacts.Delta.ToGetRequestInformation(config =>
            {
                // Only ids are selected. The page mapper below copies AdditionalData along with
                // each id, because IsRemoved must judge removal from these thin contacts alone.
                config.QueryParameters.Select = ["id"];
            });

            // Each page is mapped to thin contacts and passed, with its synchronization type, to
            // the private Synchronize overload below.
            IterateDeltaPages(synchronizeContext, folder, deltaRequest, deltaToken, DeltaGetResponse.CreateFromDiscriminatorValue,
                page => page.Value?.Select(c => new GraphContact { Id = c.Id, AdditionalData = c.AdditionalData }),
                Synchronize,
                cancellationToken);
        }

        /// <summary>
        /// Works one page at a time: removed contacts pass through as they came, and every other
        /// contact is replaced by its full form fetched in one batch. Example: a page of five ids,
        /// two of them removed, gives two thin entries plus three batch results, five items in all.
        /// </summary>
        void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder,
            SynchronizationType synchronizationType, List<GraphContact> contacts, CancellationToken cancellationToken)
        {
            if (!contacts.Any()) return;

            var items = contacts.Where(c => IsRemoved(folder, c)).ToList();
            // Each changed id becomes the same single-item GET request that GetSingleItemAsync
            // sends.
            var changed = contacts.Where(c => !IsRemoved(folder, c)).Select(c => GetSingleItemRequest(folder, c.Id!)).ToList();

            // Blocks until the batch returns; a page holding only removals sends no request at
            // all.
            if (changed.Any())
                items.AddRange(RunAsBatch<GraphContact>(changed, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult());

            // Ids and versions are read from the Graph contacts, and removed entries are
            // recognised by the same IsRemoved check used to split the page.
            synchronizeContext.Synchronize(synchronizationType, items,
                e => (UniqueId)e.Id,
                e => GetVersionId(e),
                null,
                e => IsRemoved(folder, e),
                m => m.SelectMany(c => ConvertFromGraphItem(folder, c)),
                null);
        }

        /// <summary>
        /// Maps one Graph contact to exactly one ContactItem. Absent text fields become empty
        /// strings, so the composer never receives null for them.
        /// </summary>
        protected override IEnumerable<ContactItem> ConvertFromGraphItem(Folder folder, GraphContact c)
        {
            var contact = new ContactComposer(RenriVel.Contact.ContactType.Contact)
            {
                Name = FromMSGraphContactConversion.ConvertName(c),
                Gender = FromMSGraphContactConversion.ConvertGender(c.Gender!),
                FileAs = c.FileAs ?? string.Empty,
                Organization = c.CompanyName ?? string.Empty,
                Title = c.JobTitle ?? string.Empty,
                Department = c.Department ?? string.Empty,
                Profession = c.Profession ?? string.Empty,
                Office = c.OfficeLocation ?? string.Empty,
                Comment = c.PersonalNotes ?? string.Empty,
                Spouse = c.SpouseName ?? string.Empty,
                ManagersName = c.Manager ?? string.Empty,
                AssistantsName = c.AssistantName ?? string.Empty,
            };

            // Only a present birthday is set, and only its UTC date is kept; a birthday at 23:30
            // with offset -02:00 is 01:30 UTC on the next day, so it lands on that next date.
            if (c.Birthday is DateTimeOffset birthday)
                contact.Birthday = birthday.UtcDateTime.Date;

            foreach (var email in FromMSGraphContactConversion.ConvertEmails(c.Emails)) contact.Emails.Add(email);
            foreach (var phone in FromMSGraphContactConversion.ConvertPhones(c.Phones)) contact.Telephones.Add(phone);
            foreach (var address in FromMSGraphContactConversion.ConvertAddresses(c.PostalAddresses)) contact.Addresses.Add(address);
            foreach (var website in FromMSGraphContactConversion.ConvertWebsites(c.Websites)) contact.URIs.Add(website);
            foreach (var im in FromMSGraphContactConversion.ConvertIM(c.ImAddresses)) contact.InstantMessengers.Add(im);
            // A contact without categories adds none.
            foreach (var category in c.Categories ?? []) contact.CategoryNames.Add(category);

            // The Graph id and version become the item's unique id and version id, the same values
            // Synchronize passes to the context.
            yield return new ContactItem(contact, (UniqueId)c.Id, GetVersionId(c));
        }

        /// <summary>
        /// Writes back the fields ConvertFromGraphItem reads. A birthday of DateTime.MinValue means
        /// none and is sent as null; any other birthday is sent as midnight UTC of its date, which
        /// ConvertFromGraphItem reads back as the same date.
        /// </summary>
        protected override GraphContact ConvertToGraphItem(ContactItem item)
        {
            return new GraphContact
            {
                Title = item.Name.Prefix,
                GivenName = item.Name.FirstName,
                MiddleName = item.Name.MiddleName,
                Surname = item.Name.LastName,
                Generation = item.Name.Suffix,
                DisplayName = item.Name.DisplayName,
                NickName = item.Name.NickName,
                Initials = item.Name.Initials,
                Gender = ToMSGraphContactConversion.ConvertGender(item.Gender),
                Birthday = item.Birthday == DateTime.MinValue ? null : new DateTimeOffset(DateTime.SpecifyKind(item.Birthday.Date, DateTimeKind.Utc)),
                FileAs = item.FileAs,
                CompanyName = item.Organization,
                JobTitle = item.Title,
                Department = item.Department,
                Profession = item.Profession,
                OfficeLocation = item.Office,
                PersonalNotes = item.Comment,
                SpouseName = item.Spouse,
                Manager = item.ManagersName,
                AssistantName = item.AssistantsName,
                Emails = ToMSGraphContactConversion.ConvertEmails(item.Emails),
                Phones = ToMSGraphContactConversion.ConvertPhones(item.Telephones).ToList(),
                PostalAddresses = ToMSGraphContactConversion.ConvertAddresses(item.Addresses),
                Websites = ToMSGraphContactConversion.ConvertWebsites(item.URIs),
                ImAddresses = ToMSGraphContactConversion.ConvertIM(item.InstantMessengers),
                Categories = item.CategoryNames.ToList(),
            };
        }

        protected override async Task<(GraphContact, string[]?)> UploadItemAsync(Folder folder, ContactItem item, CancellationToken cancellationToken)
        {
            var contact = ConvertToGraphItem(item);
            var contacts = UserItemRequestBuilder.ContactFolders[FolderId(folder)].Contacts;
            RequestInformation request;

            // An item with a unique id already exists on the server and is patched; an item
            // without one is posted to the folder as a new contact.
            if (item.DataObject.UniqueId != (UniqueId)null)
            {
                request = contacts[item.DataObject.UniqueId.ToString()].ToPatchRequestInformation(contact, rc =>
                {
                    // With a known version, the If-Match header makes the server refuse the patch
                    // if the contact has changed since that version.
                    if (item.DataObject.VersionId != (VersionId)null)
                        rc.Headers.Add("If-Match", item.DataObject.VersionId.ToString());
                });
            }
            else
            {
                request = contacts.ToPostRequestInformation(contact);
            }

            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> { { "XXX", ODataError.CreateFromDiscriminatorValue } };
            // The answer is the contact as the server stored it, carrying the id and version that
            // result from the upload.
            var updated = await GraphServiceClient.RequestAdapter.SendAsync(request, GraphContact.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
            return (updated!, null);
        }

        /// <summary>
        /// Sends one delete request per item and reports every item to the context exactly once,
        /// either committed or reverted.
        /// </summary>
        protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                if (item.DataObject.UniqueId != (UniqueId)null)
                {
                    try
                    {
                        // The item's version goes along as If-Match, so a contact changed on the
                        // server since that version is not deleted.
                        UserItemRequestBuilder.ContactFolders[FolderId(folder)].Contacts[item.DataObject.UniqueId.ToString()].DeleteAsync(rc =>
                        {
                            if (item.DataObject.VersionId != (VersionId)null)
                                rc.Headers.Add("If-Match", item.DataObject.VersionId.ToString());
                        }, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    }
                    catch (ODataError ex) when (ex.Error?.Code == "ErrorItemNotFound")
                    {
                    }
                    catch (ODataError ex) when (IsChangeKeyConflict(ex))
                    {
                        // A change-key conflict means the server copy changed, so the local
                        // deletion is reverted instead of committed.
                        deleteContext.Revert(item);
                        continue;
                    }
                }

                // Reached after a successful delete, after ErrorItemNotFound (the contact is
                // already gone), and for items with no unique id.
                deleteContext.Commit(item);
            }
        }

        /// <summary>
        /// Shared by the batch in Synchronize and by GetSingleItemAsync, so both address a contact
        /// in the same way.
        /// </summary>
        protected override RequestInformation GetSingleItemRequest(Folder folder, string uniqueId)
        {
            return UserItemRequestBuilder.ContactFolders[FolderId(folder)].Contacts[uniqueId].ToGetRequestInformation();
        }

        protected override async Task<GraphContact?> GetSingleItemAsync(Folder folder, string uniqueId, CancellationToken cancellationToken)
        {
            // No error mapping is passed to SendAsync here, unlike UploadItemAsync.
            return await GraphServiceClient.RequestAdapter.SendAsync(GetSingleItemRequest(folder, uniqueId), GraphContact.CreateFromDiscriminatorValue, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
