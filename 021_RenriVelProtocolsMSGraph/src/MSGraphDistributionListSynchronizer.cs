/*
 * Synchronizes the mailbox's distribution lists with local contact items through the Microsoft
 * Graph beta API. Synchronize pages through every list with its members expanded and hands them to
 * the sync context as a full snapshot. Each list becomes a distribution-list contact whose members
 * are mailto URIs or opaque urn addresses. Uploads create the list or fetch its current state,
 * patch the name only when it differs, then diff members by SMTP address and post removals before
 * additions. Deletes and name patches send the stored version as If-Match, and the void overrides
 * block on the async Graph calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.MSGraph.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using Microsoft.Graph.Models;
using Folder = RenriVel.Storage.Application.Folder;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Beta.Models;
using Microsoft.Graph.Beta.Users.Item.DistributionLists;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.AddMembers;
using Microsoft.Graph.Beta.Users.Item.DistributionLists.Item.DeleteMembers;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// Specializes the generic Graph item synchronizer for distribution lists. Local items are
    /// ContactItem and remote items are DistributionList, and SupportsRepair reports false.
    /// </summary>
    internal class MSGraphDistributionListSynchronizer(MSGraphAccount account)
        : MSGraphItemSynchronizer<ContactItem, IContactRepositoryItem, DistributionList>(account)
    {
        /// <summary>
        /// Blocks on one DELETE per item that has a server ID and is a distribution list; any other
        /// item is only committed locally. Commit runs after the request returns, so a failing
        /// request throws and leaves that item and all later ones uncommitted.
        /// </summary>
        protected override void Delete(
            IItemDeleteContext<ContactItem> deleteContext,
            Folder folder,
            IEnumerable<ContactItem> items,
            CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                if (item.DataObject.UniqueId is not null && item.Type == RenriVel.Contact.ContactType.DistributionList)
                {
                    UserItemRequestBuilder
                        .DistributionLists[item.DataObject.UniqueId.ToString()!]
                        .DeleteAsync(config =>
                        {
                            // Sending the stored version as If-Match makes the server refuse the
                            // delete when the list changed after the last sync.
                            if (item.DataObject.VersionId is not null)
                            {
                                config.Headers.Add("If-Match", [item.DataObject.VersionId.ToString()!]);
                            }
                        }, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                }

                deleteContext.Commit(item);
            }
        }

        /// <summary>
        /// Besides the base checks, rejects the whole batch if even one item is not a distribution
        /// list.
        /// </summary>
        protected override void VerifyCanAddItemsToFolder(Folder folder, IEnumerable<IContactRepositoryItem> items)
        {
            base.VerifyCanAddItemsToFolder(folder, items);

            if (items.Any(item => item.Type != RenriVel.Contact.ContactType.DistributionList))
            {
                throw new OperationException(MSGraph_base.DistributionListFolderOnlySupportsDistributionLists);
            }
        }

        /// <summary>
        /// Distribution lists are always uploaded. Other types that already have a server ID are
        /// skipped. Other types without one throw, because this folder cannot create them.
        /// </summary>
        protected override bool ShouldUpload(Folder folder, ContactItem item)
        {
            if (item.Type == RenriVel.Contact.ContactType.DistributionList)
            {
                return true;
            }

            if (item.DataObject.UniqueId is null)
            {
                throw new OperationException(MSGraph_base.DistributionListFolderOnlySupportsDistributionLists);
            }

            return false;
        }

        protected override void Synchronize(
            IItemSynchronizeContext<ContactItem> synchronizeContext,
            Folder folder,
            CancellationToken cancellationToken)
        {
            List<DistributionList> distributionLists;

            // Only 403 and 404 are absorbed: the error is logged and the method returns before the
            // context is touched, so local items stay as they are. Every other error propagates.
            try
            {
                distributionLists = GetDistributionListsAsync(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            catch (ODataError error) when (error.ResponseStatusCode is 403 or 404)
            {
                LoggingWriter?.WriteLine($"MSGraph distribution lists skipped: folder={folder.DisplayPath}; status={error.ResponseStatusCode}; error={error.Error?.Code}");
                return;
            }

            // IDs and versions are taken from Id and ChangeKey with null-forgiveness.
            // GetDistributionListsAsync has already dropped lists whose Id is null or empty.
            synchronizeContext.Synchronize(
                SynchronizationType.Full,
                distributionLists,
                list => (UniqueId)list.Id!,
                list => (VersionId)list.ChangeKey!,
                (_, _) => true,
                _ => false,
                lists => lists.Select(ConvertFromDistributionList),
                null);
        }

        /// <summary>
        /// Members are selected and expanded so conversion needs no per-list request; Top asks for
        /// at most 100 lists per page.
        /// </summary>
        private async Task<List<DistributionList>> GetDistributionListsAsync(CancellationToken cancellationToken)
        {
            List<DistributionList> result = [];

            var requestInfo = UserItemRequestBuilder.DistributionLists.ToGetRequestInformation(config =>
            {
                config.QueryParameters.Select = ["id", "changeKey", "categories", "displayName", "createdDateTime", "lastModifiedDateTime", "members"];
                config.QueryParameters.Expand = ["members"];
                config.QueryParameters.Top = 100;
            });

            while (requestInfo is not null)
            {
                DistributionListCollectionResponse? page = await GraphServiceClient.RequestAdapter
                    .SendAsync<DistributionListCollectionResponse>(requestInfo, DistributionListCollectionResponse.CreateFromDiscriminatorValue, cancellationToken: cancellationToken).ConfigureAwait(false);

                // Lists with an empty Id are filtered out here so the snapshot never holds an
                // unidentifiable entry.
                if (page?.Value is not null)
                {
                    result.AddRange(page.Value.Where(distributionList => !string.IsNullOrEmpty(distributionList.Id)));
                }

                // The loop ends when the page is null or carries no next link. Otherwise the next
                // link is followed as a plain GET, with its "/PersonalDistributionLists?" segment
                // rewritten to "/distributionLists?".
                requestInfo = string.IsNullOrEmpty(page?.OdataNextLink)
                    ? null
                    : new RequestInformation
                    {
                        HttpMethod = Method.GET,
                        URI = new Uri(page.OdataNextLink.Replace("/PersonalDistributionLists?", "/distributionLists?")),
                    };
            }

            return result;
        }

        /// <summary>
        /// Fetches one list with the same field selection as the paged query, so both paths convert
        /// identical shapes. A null response throws InvalidDataException.
        /// </summary>
        private async Task<DistributionList> GetDistributionListAsync(string uniqueId, CancellationToken cancellationToken)
        {
            return await UserItemRequestBuilder
                .DistributionLists[uniqueId]
                .GetAsync(config =>
                {
                    config.QueryParameters.Select = ["id", "changeKey", "categories", "displayName", "createdDateTime", "lastModifiedDateTime", "members"];
                    config.QueryParameters.Expand = ["members"];
                }, cancellationToken).ConfigureAwait(false)
                ?? throw new InvalidDataException("The distribution-list response was empty.");
        }

        protected override IEnumerable<ContactItem> ConvertFromGraphItem(Folder folder, DistributionList distributionList)
        {
            yield return ConvertFromDistributionList(distributionList);
        }

        protected override DistributionList ConvertToGraphItem(ContactItem item)
        {
            return ConvertToDistributionList(item);
        }

        /// <summary>
        /// For a new item the list is POSTed carrying only its name, and currentDistributionList
        /// stays null. Every member with an email is then added, since the existing set is empty.
        /// For an existing item the current list is fetched first, and members are diffed against
        /// that fetch rather than against the patch response.
        /// </summary>
        protected override async Task<(DistributionList, string[]?)> UploadItemAsync(Folder folder, ContactItem item, CancellationToken cancellationToken)
        {
            if (item.Type != RenriVel.Contact.ContactType.DistributionList)
            {
                throw new NotSupportedException("Only distribution lists can be uploaded to the distribution-list folder.");
            }

            bool isNew = item.DataObject.UniqueId is null;

            DistributionList? currentDistributionList = null;

            string uniqueId;
            DistributionList? distributionList;

            if (isNew)
            {
                distributionList = await UserItemRequestBuilder.DistributionLists
                    .PostAsync(ConvertToDistributionList(item), cancellationToken: cancellationToken).ConfigureAwait(false);
                uniqueId = distributionList?.Id ?? throw new InvalidDataException("The distribution-list response did not contain an ID.");
            }
            else
            {
                uniqueId = item.DataObject.UniqueId.ToString()!;

                currentDistributionList = await GetDistributionListAsync(uniqueId, cancellationToken).ConfigureAwait(false);
                distributionList = currentDistributionList;

                // The comparison is ordinal, so "Team" against "team" still triggers a PATCH. An
                // unchanged name sends no PATCH at all.
                if (!string.Equals(item.Name.DisplayName, currentDistributionList.DisplayName, StringComparison.Ordinal))
                {
                    distributionList = await UserItemRequestBuilder.DistributionLists[uniqueId]
                        .PatchAsync(ConvertToDistributionList(item), config =>
                        {
                            if (item.DataObject.VersionId is not null)
                            {
                                config.Headers.Add("If-Match", [item.DataObject.VersionId.ToString()!]);
                            }
                        }, cancellationToken).ConfigureAwait(false);
                }
            }

            var existingMembers = currentDistributionList?.Members ?? [];
            var (addedMembers, removedMembers) = GetDistributionListMemberChanges(item, existingMembers);

            // Removals run before additions. The generated request body is empty, and its content
            // is replaced with the custom members body before sending. Each member call's response
            // replaces distributionList, so the last call made supplies the returned state.
            if (removedMembers.Count > 0)
            {
                var requestInfo = UserItemRequestBuilder.DistributionLists[uniqueId].DeleteMembers
                    .ToPostRequestInformation(new DeleteMembersPostRequestBody());
                requestInfo.SetContentFromParsable(GraphServiceClient.RequestAdapter, "application/json", new MSGraphDistributionListMembersRequestBody { Members = removedMembers });

                distributionList = await GraphServiceClient.RequestAdapter
                    .SendAsync<DistributionList>(requestInfo, DistributionList.CreateFromDiscriminatorValue, cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            if (addedMembers.Count > 0)
            {
                var requestInfo = UserItemRequestBuilder.DistributionLists[uniqueId].AddMembers
                    .ToPostRequestInformation(new AddMembersPostRequestBody());
                requestInfo.SetContentFromParsable(GraphServiceClient.RequestAdapter, "application/json", new MSGraphDistributionListMembersRequestBody { Members = addedMembers });

                distributionList = await GraphServiceClient.RequestAdapter
                    .SendAsync<DistributionList>(requestInfo, DistributionList.CreateFromDiscriminatorValue, cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            if (distributionList is null)
            {
                throw new InvalidDataException("The distribution-list response was empty.");
            }

            // Member-call responses may lack Id or ChangeKey, so these are filled from the fetched
            // list. For a new list the fallback is null, so the last response must carry its own
            // Id or the check below throws.
            distributionList.Id ??= currentDistributionList?.Id;
            distributionList.ChangeKey ??= currentDistributionList?.ChangeKey;

            if (string.IsNullOrWhiteSpace(distributionList.Id))
            {
                throw new InvalidDataException("The distribution-list response did not contain an ID.");
            }

            // ChangeKey is mirrored into the "@odata.etag" additional data when present. The
            // second tuple element is always null here.
            if (!string.IsNullOrEmpty(distributionList.ChangeKey))
            {
                distributionList.AdditionalData["@odata.etag"] = distributionList.ChangeKey;
            }

            return (distributionList, null);
        }

        protected override Task<DistributionList> GetSingleItemAsync(Folder folder, string uniqueId, CancellationToken cancellationToken)
        {
            return GetDistributionListAsync(uniqueId, cancellationToken);
        }

        protected override RequestInformation GetSingleItemRequest(Folder folder, string uniqueId)
        {
            return UserItemRequestBuilder.DistributionLists[uniqueId].ToGetRequestInformation();
        }

        public override bool SupportsRepair => false;

        /// <summary>
        /// The display name fills the sixth ContactName slot and FileAs. A missing timestamp
        /// becomes the default DateTimeOffset, converted to UTC.
        /// </summary>
        internal static ContactItem ConvertFromDistributionList(DistributionList distributionList)
        {
            var displayName = distributionList.DisplayName ?? string.Empty;
            ContactComposer contact = new(RenriVel.Contact.ContactType.DistributionList)
            {
                Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, displayName, string.Empty, string.Empty, string.Empty),
                FileAs = displayName,
                Created = distributionList.CreatedDateTime.GetValueOrDefault().UtcDateTime,
                Updated = distributionList.LastModifiedDateTime.GetValueOrDefault().UtcDateTime,
            };

            contact.CategoryNames.UnionWith(distributionList.Categories ?? []);

            // A member whose Id parses as SMTP becomes "mailto:" plus the address, keeping the
            // email. Otherwise Id or MemberId is escaped into an urn; for example, MemberId "x y"
            // gives "urn:msgraph:distribution-list-member:x%20y" with a null email. Members with
            // neither identifier are dropped.
            foreach (var member in distributionList.Members ?? [])
            {
                if (TryGetSmtpAddress(member, out var smtpAddress) &&
                    Uri.TryCreate("mailto:" + smtpAddress, UriKind.RelativeOrAbsolute, out var memberUri))
                {
                    contact.Members.Add(new ContactMember(memberUri, smtpAddress, member.DisplayName ?? string.Empty));
                    continue;
                }

                var memberAddress = CreateOpaqueDistributionListMemberAddress(member);
                if (memberAddress is null)
                {
                    continue;
                }

                contact.Members.Add(new ContactMember(memberAddress, null, member.DisplayName ?? string.Empty));
            }

            return new(contact, (UniqueId)distributionList.Id!, (VersionId?)distributionList.ChangeKey);
        }

        /// <summary>
        /// Clearing the backing store after construction leaves DisplayName as the only value set.
        /// POST and PATCH bodies therefore carry just the name, and members travel through the
        /// separate member calls.
        /// </summary>
        internal static DistributionList ConvertToDistributionList(ContactItem item)
        {
            DistributionList distributionList = new();
            distributionList.BackingStore.Clear();
            distributionList.DisplayName = item.Name.DisplayName;
            return distributionList;
        }

        internal static (List<Member> addedMembers, List<Member> removedMembers) GetDistributionListMemberChanges(
            ContactItem item,
            IReadOnlyList<DistributionListMember> existingMembers)
        {
            var desiredMembers = item.Members.Where(member => !string.IsNullOrWhiteSpace(member.Email)).ToList();
            var addedMembers = desiredMembers
                .Where(member => !existingMembers.Any(existing =>
                    TryGetSmtpAddress(existing, out var existingEmail) &&
                    string.Equals(existingEmail, member.Email, StringComparison.OrdinalIgnoreCase)))
                .Select(ConvertToDistributionListMember)
                .ToList();

            var removedMembers = existingMembers
                .Where(existing =>
                    TryGetSmtpAddress(existing, out var existingEmail) &&
                    !desiredMembers.Any(member => string.Equals(existingEmail, member.Email, StringComparison.OrdinalIgnoreCase)))
                .Select(ConvertToDistributionListMember)
                .ToList();

            return (addedMembers, removedMembers);
        }

        /// <summary>
        /// Treats the member's Id as an address. It fails on blank input, on a parse failure in
        /// Mail.MailAddress.TryCreate, or on a result equal to Mail.MailAddress.Invalid, leaving
        /// email empty. On success it outputs the parsed Address.
        /// </summary>
        private static bool TryGetSmtpAddress(DistributionListMember member, out string email)
        {
            email = member.Id ?? string.Empty;

            if (string.IsNullOrWhiteSpace(email) ||
                !Mail.MailAddress.TryCreate(email, out var mailAddress) ||
                mailAddress.Address == Mail.MailAddress.Invalid.Address)
            {
                email = string.Empty;
                return false;
            }

            email = mailAddress.Address;
            return true;
        }

        /// <summary>
        /// Prefers Id over MemberId. Escaping keeps characters such as spaces or colons from
        /// breaking the urn.
        /// </summary>
        private static Uri? CreateOpaqueDistributionListMemberAddress(DistributionListMember member)
        {
            var identifier = member.Id ?? member.MemberId;
            if (!string.IsNullOrWhiteSpace(identifier))
            {
                return new Uri("urn:msgraph:distribution-list-member:" + Uri.EscapeDataString(identifier), UriKind.Absolute);
            }

            return null;
        }

        /// <summary>
        /// New members are keyed by email with an empty MemberId and typed as User.
        /// </summary>
        private static Member ConvertToDistributionListMember(ContactMember member)
        {
            return new Member
            {
                DisplayName = member.CommonName,
                Key = member.Email,
                MemberId = string.Empty,
                Type = RecipientType.User,
            };
        }

        /// <summary>
        /// Existing members keep their server Id as Key and their MemberId, so the delete call
        /// targets the same entries. A missing type defaults to User.
        /// </summary>
        private static Member ConvertToDistributionListMember(DistributionListMember member)
        {
            return new Member
            {
                Key = member.Id,
                MemberId = member.MemberId,
                Type = member.Type ?? RecipientType.User,
            };
        }
    }
}
