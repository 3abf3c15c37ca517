/*
 * Nested helpers of the Teams account that call Microsoft Graph. Leaving a contact either hides a
 * group or meeting chat for the signed-in user, deletes one matching chat membership and drops the
 * local contact, or deletes one matching team membership. Chat search sends one paged search
 * query, then batches a GET for each hit's full message and turns the batch reply into a page
 * whose cursor is the next offset as text. A reaction context carries an account, a reaction and a
 * user together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using Microsoft.Graph;
using Microsoft.Graph.Models;

namespace RenriVel.Protocols.Teams
{
    public sealed partial class TeamsAccount : SynchronizableAccount, IIMAccount,IChatAccountWithSearch
    {
        private sealed partial class ContactMembershipRemover
        {
            /// <summary>
            /// The contact's primary IM type picks the branch: group and meeting chats go through
            /// the chats API, rooms through the teams API, and any other type does nothing.
            /// </summary>
            internal async Task RemoveMembersAsync(CancellationToken ct)
            {
                var contact = nt.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

                if (contact.PrimaryIM.ContactType == IMContactType.Multichat || contact.PrimaryIM.ContactType == IMContactType.Meeting)
                {
                    var requestBody = new Microsoft.Graph.Chats.Item.HideForUser.HideForUserPostRequestBody
                    {
                        User = new Microsoft.Graph.Models.TeamworkUserIdentity
                        {
                            Id = nt.UserUin,
                            AdditionalData = new Dictionary<string, object>
                            {
                                 {
                                    "tenantId", nt.TeamsConfiguration.TenantId
                                 }
                            }
                        }
                    };

                    // The chat is hidden before membership is looked up, so it stays hidden even
                    // when no member matches.
                    await nt.GraphClient.Chats[channelId].HideForUser.PostAsync(requestBody, cancellationToken: ct);

                    var members = await nt.GraphClient.Chats[channelId].Members.GetAsync(cancellationToken: ct);

                    // Only the first member that satisfies nx is removed; a null member list or no
                    // match skips both deletes.
                    var member = members?.Value?.FirstOrDefault(nx);

                    if(member is not null)
                    {
                        await nt.GraphClient.Chats[channelId].Members[member.Id].DeleteAsync();

                        // The local contact is dropped only after the Graph delete returns; the
                        // room branch leaves the local contact in place.
                        nt.ContactsFolder.ContactItems.Remove(contact);
                    }
                }
                else if (contact.PrimaryIM.ContactType == IMContactType.Room)
                {
                    // Here channelId is used as a team id.
                    var members = await nt.GraphClient.Teams[channelId].Members.GetAsync(cancellationToken: ct);

                    var member = members?.Value?.FirstOrDefault(ny);

                    if(member is not null)
                    {
                        await nt.GraphClient.Teams[channelId].Members[member.Id].DeleteAsync(cancellationToken: ct);
                    }
                }
            }
        }

        private sealed class ChatSearchContext
        {
            public string query;
            public TeamsAccount Account;
            public ContactIM currentChannel;
            public string nextPageCursor;

            internal async Task<ChatPage> SearchChatPageAsync(WorkerStatus ws, CancellationToken ct)
            {
                query = Account.ConvertQuery(query, currentChannel);

                int startFrom = 0;
                int count = 20;

                // TryParse sets startFrom to 0 when the cursor is null or not a number, so a first
                // call fetches from the start.
                _ = int.TryParse(nextPageCursor, out startFrom);

                // Only chat messages are searched. An offset of 0 is sent as a null From, so the
                // first page carries no offset.
                var requestBody = new Microsoft.Graph.Search.Query.QueryPostRequestBody
                {
                    Requests = new List<SearchRequest>
                    {
                        new SearchRequest
                        {
                            EntityTypes = new List<EntityType?>
                            {
                                EntityType.ChatMessage
                            },
                            Query = new SearchQuery
                            {
                                QueryString = query,
                            },
                            From = startFrom is not 0 ? startFrom : null,
                            Size = count
                        }
                    }
                };

                var result = await Account.GraphClient.Search.Query.PostAsQueryPostResponseAsync(requestBody, cancellationToken: ct);
                // A missing response or value list counts as a failure, whereas a response without
                // hits yields an empty page.
                if(result is not { Value: not null})
                {
                    return ChatPage.Failed;
                }

                var searchResponse = result.Value.FirstOrDefault();

                var hitsContainers = searchResponse?.HitsContainers?.FirstOrDefault();

                if(hitsContainers is not { Hits: { } })
                {
                    return ChatPage.Empty;
                }

                var searchResults = Account.MapSearchResults(hitsContainers.Hits);

                var batchRequestContent = new Microsoft.Graph.BatchRequestContentCollection(Account.GraphClient);

                foreach(SearchChatMessageResult searchResult in searchResults)
                {
                    // A hit with both team and channel ids is fetched as a team channel message; a
                    // hit with only a channel id is fetched as a chat message; a hit with neither
                    // gets no request.
                    if (!string.IsNullOrEmpty(searchResult.TeamId) && !string.IsNullOrEmpty(searchResult.ChannelId))
                    {
                        var itemRequestInformation = Account.GraphClient.Teams[searchResult.TeamId]
                            .Channels[searchResult.ChannelId].Messages[searchResult.MessageId].ToGetRequestInformation();

                        await batchRequestContent.AddBatchRequestStepAsync(itemRequestInformation);
                    }
                    else if (!string.IsNullOrEmpty(searchResult.ChannelId))
                    {
                        var itemRequestInformation = Account.GraphClient.Chats[searchResult.ChannelId]
                            .Messages[searchResult.MessageId].ToGetRequestInformation();

                        await batchRequestContent.AddBatchRequestStepAsync(itemRequestInformation);
                    }
                }

                // All message fetches go out as one batch request instead of one call per hit.
                var batchResult = await Account.GraphClient.Batch.PostAsync(batchRequestContent, ct);

                var messages = await Account.LoadChatSearchMessages(batchResult, ct);

                int? totalCount = hitsContainers.Total;
                // For example, with 45 total hits, offset 0 gives cursor "20", offset 20 gives
                // "40", and offset 40 gives no cursor. A null total makes the comparison false, so
                // paging stops.
                bool moreAvailable = totalCount > startFrom + count;
                string nextCursor = moreAvailable ? (startFrom + count).ToString() : null;

                return new ChatPage(messages, nextCursor, moreAvailable, null, null);
            }
        }

        private sealed partial class MessageReactionContext
        {
            /// <summary>
            /// Groups the account, the reaction and the user that a reaction operation needs.
            /// </summary>
            public TeamsAccount Account;
            public MessageReaction reaction;
            public ContactIM user;
        }
    }
}
