/*
 * Implements part of the Teams account: the instant-messaging interface members, most of which
 * throw NotSupportedException or return fixed empty values, plus three private helpers that call
 * Microsoft Graph. ApplyReactionAsync posts a reaction to a chat or channel message, reads the
 * message back from Graph and hands it to the message synchronizer with the local item.
 * AddChannelMemberAsync adds a team member to a channel and records the new membership in the
 * channel's URIs. OpenChatInternalAsync reuses a stored one-on-one chat, or creates a chat through
 * the beta endpoint and returns the stored item whose id Graph reports back.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Teams.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application.Contact;
using RenriVel.Sync;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Teams.Item.Channels.Item.Members;
using Microsoft.Graph.Teams.Item.Channels.Item.Messages.Item.SetReaction;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using ChatSetReactionPostRequestBody = Microsoft.Graph.Chats.Item.Messages.Item.SetReaction.SetReactionPostRequestBody;
using Team = Microsoft.Graph.Models.Team;
using User = Microsoft.Graph.Models.User;

namespace RenriVel.Protocols.Teams;

public sealed partial class TeamsAccount : SynchronizableAccount, IIMAccount, IChatAccountWithSearch
{
    /// <summary>The account's contacts folder, which holds its users, chats, teams and channels.</summary>
    public Storage.Application.Folder ContactsFolder => GetHomeSet(Storage.Application.FolderType.Contact).FirstOrDefault();

    /// <summary>The account's chat folder, which holds its chat messages.</summary>
    public Storage.Application.Folder ChatFolder => GetHomeSet(Storage.Application.FolderType.Chat).FirstOrDefault();

    /// <summary>
    /// The account exposes no allowed reactions, no emoji version limit and a zero status text
    /// length, and every channel-management, multichat, decryption, save and snooze call throws
    /// NotSupportedException.
    /// </summary>
    Dictionary<string, string> global::RenriVel.Accounts.IIMAccount.AllowedReactions => new();
    Task global::RenriVel.Accounts.IIMAccount.ArchiveChannel(string channelId) => throw new NotSupportedException();
    /// <summary>
    /// Replies are refused for every channel, whatever its type.
    /// </summary>
    bool global::RenriVel.Accounts.IIMAccount.CanReplyToMessage(ContactIM channel) =>
        false;
    void global::RenriVel.Accounts.IIMAccount.ClearPassphrase() { }
    Task<string?> global::RenriVel.Accounts.IIMAccount.CreateChannel(CreateChannelInfo channelInfo) => throw new NotSupportedException();
    ChatMessagesContext global::RenriVel.Accounts.IIMAccount.CreateEmptyMessagesContext() => new ChatMessagesContext();
    string global::RenriVel.Accounts.IIMAccount.DecryptMessage(IIMMessage msg) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.DeleteChannel(string channelId) => throw new NotSupportedException();
    IReadOnlyDictionary<string, string> global::RenriVel.Accounts.IIMAccount.ForbiddenChannelNameCharacters => new Dictionary<string, string>();
    /// <summary>
    /// The member count is the number of entries in the channel's URIs, the list that
    /// AddChannelMemberAsync appends MEMBER entries to; every entry in that list is counted,
    /// whatever its kind.
    /// </summary>
    Task<int> global::RenriVel.Accounts.IIMAccount.GetChannelMembersCount(IContact channel) => Task.FromResult(channel.URIs.Count);
    Task global::RenriVel.Accounts.IIMAccount.InviteChannelMembers(IEnumerable<ContactIM> users, string channelId) => throw new NotSupportedException();
    bool global::RenriVel.Accounts.IIMAccount.IsThreadUnread(string channelId, string thread) => false;
    Task global::RenriVel.Accounts.IIMAccount.JoinChannel(string channelId) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.KickChannelMember(ContactIM user, string channelId) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.LeaveChannel(string channelId) => throw new NotSupportedException();
    double? global::RenriVel.Accounts.IIMAccount.MaxEmojiVersion => null;
    int global::RenriVel.Accounts.IIMAccount.MaxStatusTextLength => 0;
    Task<IContact?> global::RenriVel.Accounts.IIMAccount.OpenMultichat(ContactIM[] users) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.SaveMessage(string messageId, string channelId) => throw new NotSupportedException();
    /// <summary>
    /// User search returns ChatPage.Empty for any search text or page token.
    /// </summary>
    Task<ChatPage<IContact>> global::RenriVel.Accounts.IIMAccount.SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
        => Task.FromResult(ChatPage<IContact>.Empty);
    Task global::RenriVel.Accounts.IIMAccount.Snooze(bool enable,
        DateTime beginDate, DateTime endDate,
        CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// No URI is translated to a local id; the result is always null.
    /// </summary>
    Task<string?> global::RenriVel.Accounts.IIMAccount.TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);
    Task global::RenriVel.Accounts.IIMAccount.UnarchiveChannel(string channelId) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();
    Task global::RenriVel.Accounts.IIMAccount.UpdateChannel(IContact oldChannel, ContactIM newChannel) => throw new NotSupportedException();

    /// <summary>
    /// Sets a reaction on a stored message and refreshes that message from Graph; a null EmojiCode
    /// sends a null reaction type. A message that is not in the chat folder is ignored, and a 400
    /// error naming the emoji as unsupported is shown to the user instead of thrown.
    /// </summary>
    private async Task ApplyReactionAsync(MessageReaction reaction, ContactIM user, CancellationToken ct)
    {
        var message = ChatFolder.ChatMessageItems.FindItemByUniqueId(reaction.MessageId, false);

        if (message is null)
        {
            return;
        }

        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);

        // Removes the Fitzpatrick skin-tone modifiers U+1F3FB to U+1F3FF rune by rune, so a
        // thumbs-up with a medium skin tone (U+1F44D U+1F3FD) is sent as the plain U+1F44D.
        var reactionType = reaction.EmojiCode is null
            ? null
            : string.Concat(reaction.EmojiCode
                .EnumerateRunes()
                .Where(r => r.Value < 0x1F3FB || r.Value > 0x1F3FF)
                .Select(r => r.ToString()));

        ChatMessage? updatedMessage;

        try
        {
            // Room contacts are handled as team channels, addressed under the team id found from
            // the contact's ComponentUid; other contacts go through the chats endpoint with the
            // user's Uin as the chat id.
            if (user.ContactType == IMContactType.Room)
            {
                var teamId = FindTeamId(contact.ComponentUid);

                await GraphClient.Teams[teamId].Channels[user.Uin].Messages[reaction.MessageId].SetReaction
                    .PostAsync(new SetReactionPostRequestBody { ReactionType = reactionType }, null, ct)
                    .ConfigureAwait(false);

                // A thread reply is read back under its parent message, whose id is kept in
                // message.Thread; top-level posts are read directly by their own id.
                if (message.MessageType.HasFlag(MessageType.ThreadReply))
                {
                    updatedMessage = await GraphClient.Teams[teamId].Channels[user.Uin].Messages[message.Thread].Replies[reaction.MessageId]
                        .GetAsync(null, ct)
                        .ConfigureAwait(false);
                }
                else
                {
                    updatedMessage = await GraphClient.Teams[teamId].Channels[user.Uin].Messages[reaction.MessageId]
                        .GetAsync(null, ct)
                        .ConfigureAwait(false);
                }
            }
            else
            {
                await GraphClient.Chats[user.Uin].Messages[reaction.MessageId].SetReaction
                    .PostAsync(new ChatSetReactionPostRequestBody { ReactionType = reactionType }, null, ct)
                    .ConfigureAwait(false);

                updatedMessage = await GraphClient.Chats[user.Uin].Messages[reaction.MessageId]
                    .GetAsync(null, ct)
                    .ConfigureAwait(false);
            }
        }
        catch (ODataError error) when (error.ResponseStatusCode == 400 && error.Error?.Message != null)
        {
            // The check matches the exact ending of the Graph error text for a rejected emoji,
            // built from the stripped reaction type; any other 400 is rethrown unchanged.
            if (error.Error.Message.EndsWith($"Unicode '{reactionType}' in the payload is not supported\""))
            {
                Controller.ShowErrorMessage(string.Format(Teams_base.ReactionNotSupported, reactionType));
                return;
            }

            throw;
        }

        // A null read-back leaves the local message as it was.
        if (updatedMessage is not null)
        {
            await messageSynchronizer.UpdateMessage(message, updatedMessage, contact, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Adds a user to a channel only when the channel's team, the team's first channel and the
    /// user's contact item are all found locally, and the user's ComponentUid already appears among
    /// that first channel's URIs; any miss returns false without calling Graph.
    /// </summary>
    private async Task<bool> AddChannelMemberAsync(ContactIM member, ContactItem channel, ConversationMember body, CancellationToken ct)
    {
        var teamId = FindTeamId(channel.ComponentUid);
        var channelIM = channel.PrimaryIM;

        var team = ContactsFolder.ContactItems.FindItemByUniqueId(teamId);

        if (team is null)
        {
            return false;
        }

        var firstChannel = FindFirstTeamChannel(team);

        if (firstChannel is null)
        {
            return false;
        }

        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(member.Uin);

        if (contact is null)
        {
            return false;
        }

        // Membership of the team's first channel is checked by matching the contact's ComponentUid
        // against the Url of each of its URI entries.
        if (!firstChannel.URIs.Any(h => h.Url == contact.ComponentUid))
        {
            return false;
        }

        await GraphClient.Teams[teamId].Channels[channelIM.Uin].Members.PostAsync(body, null, ct).ConfigureAwait(false);

        // The new member's id is taken from a fresh read of the channel's member list, matched by
        // UserId against the member's Uin.
        var members = await GraphClient.Teams[teamId].Channels[channelIM.Uin].Members.GetAsync(null, ct).ConfigureAwait(false);

        var addedMember = members?.Value?.FirstOrDefault(m => m is AadUserConversationMember aadMember && aadMember.UserId == member.Uin);

        // If no matching member comes back, nothing is recorded, but the method still returns
        // true.
        if (addedMember?.Id != null)
        {
            channel.URIs.Add(new ContactHomepage(contact.ComponentUid, "MEMBER", addedMember.Id));
        }

        return true;
    }

    /// <summary>
    /// Returns an existing chat when exactly one user is given and the stored item with that user's
    /// SpecificUin is a Contact-type IM; otherwise it creates a chat on Graph and returns the
    /// stored item for the chat id Graph reports.
    /// </summary>
    private async Task<IContact> OpenChatInternalAsync(ContactIM[] users)
    {
        var chat = users.Length == 1 ? ContactsFolder.ContactItems.FindItemByUniqueId(users[0].SpecificUin) : null;

        if (chat?.PrimaryIM?.ContactType == IMContactType.Contact)
        {
            return chat;
        }

        var newChat = await ExecuteCommandAsync<ContactItem>(async (_, ct) =>
        {
            // The request names a oneOnOne chat for one user and a group chat for more; the first
            // user gets the owner role and the rest get none, so with three users only users[0] is
            // owner.
            var request = new
            {
#pragma warning disable IDE1006
                chatType = users.Length switch
#pragma warning restore IDE1006
                {
                    1 => "oneOnOne",
                    _ => "group"
                },
                members = users
                    .Select((member, index) => new
                    {
                        @odata_type = "#microsoft.graph.aadUserConversationMember",
                        roles = index == 0
                            ? new[] { "owner" }
                            : new string[0],
                        userId = member.SpecificUin,
                    })
                    .ToArray()
            };

            var body = new MemoryStream();

            await JsonSerializer.SerializeAsync(body, request, cancellationToken: ct).ConfigureAwait(false);

            // Rewinds the stream after serialization; left at its end, StreamContent would send an
            // empty body.
            body.Position = 0;

            var response = await _httpClient!.SendAsync(new HttpRequestMessage(HttpMethod.Post, "https://graph.microsoft.com/beta/chats")
            {
                Content = new StreamContent(body)
                {
                    Headers =
                    {
                        ContentType = new MediaTypeHeaderValue("application/json")
                    }
                }
            }, ct).ConfigureAwait(false);

            response.EnsureSuccessStatusCode();

            // The new chat's id comes from the Location header's path: the first parsed segment
            // must be chats, and the second is used as the chat's unique id.
            var path = response.Headers.Location!.AbsolutePath;

            var data = ParseGraphPath(path);

            if (data is null || data.Length == 0 || data[0] != "chats")
            {
                throw new InvalidOperationException("Invalid response");
            }

            // The chat is looked up in the local contacts folder by that id; because throwOnError
            // is false, a null command result is turned into InvalidOperationException below.
            return ContactsFolder.ContactItems.FindItemByUniqueId(data[1]);
        }, CancellationToken, throwOnError: false, writeAccess: true).ConfigureAwait(false);

        if (newChat is null)
        {
            throw new InvalidOperationException();
        }

        return newChat;
    }
}

/// <summary>
/// Pairs a conversation-member id with the user id and display name it belongs to.
/// </summary>
public record Membership(string MemberId, string UserId, string DisplayName);
