using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Teams;

/// <summary>
/// Turns Graph chat messages into the account's stored chat messages: a message already stored is
/// kept, a new one is composed from its sender, text, reply parent and reactions and added to the
/// history; an edited one is written over its stored copy.
/// </summary>
internal sealed class TeamsMessageSynchronizer
{
    private readonly TeamsAccount account;
    private readonly MessageTextFormatter textFormatter;

    public TeamsMessageSynchronizer(TeamsAccount account)
    {
        this.account = account;
        textFormatter = new MessageTextFormatter(account);
    }

    /// <summary>Stores the messages not stored yet and returns all of them, oldest first.</summary>
    public List<IIMMessage> StoreMessages(IEnumerable<ChatMessage> messages, ContactItem channel, MessageType messageType)
    {
        var history = new IMHistory(account);
        var result = new List<IIMMessage>();
        foreach (var message in messages.Where(m => m.Id != null))
        {
            IIMMessage? stored = account.ChatFolder.ChatMessageItems.FindItemByUniqueId(message.Id!, false);
            stored ??= history.AddIMMessage(MapMessage(message, channel, messageType));
            result.Add(stored);
        }

        return result.OrderBy(m => m.Time).ToList();
    }

    /// <summary>Writes the text and reactions of the read-back message over its stored copy.</summary>
    public Task UpdateMessage(IMMessage message, ChatMessage updated, ContactItem channel, CancellationToken cancellationToken)
    {
        message.Message = GetText(updated);
        message.Reactions.Clear();
        foreach (var reaction in MapReactions(updated))
        {
            message.Reactions.Add(reaction);
        }

        return Task.CompletedTask;
    }

    private IIMMessage MapMessage(ChatMessage message, ContactItem channel, MessageType messageType)
    {
        var senderId = message.From?.User?.Id;
        var sender = senderId is null ? null : account.ContactsFolder.ContactItems.FindItemByUniqueId(senderId);
        var flags = senderId == account.UserUin ? IMFlags.Outgoing : IMFlags.Incoming;

        // A channel reply names its parent message, which is its thread.
        if (message.ReplyToId != null)
        {
            messageType |= MessageType.ThreadReply;
        }

        return new IMMessageComposer(channel.DataObject.Oid, sender ?? channel, channel, IMType.Teams, senderId ?? channel.PrimaryIM.Uin,
            flags, message.CreatedDateTime?.UtcDateTime ?? DateTime.UtcNow, message.ReplyToId, message.Subject ?? string.Empty, GetText(message),
            messageType, message.Id, null, null, MapReactions(message));
    }

    private string GetText(ChatMessage message)
        => textFormatter.GetSystemMessageText(message) ?? textFormatter.ParseMessageBody(message, out _);

    private List<ItemReaction> MapReactions(ChatMessage message)
    {
        var reactions = new List<ItemReaction>();
        foreach (var reaction in message.Reactions ?? [])
        {
            var userId = reaction.User?.User?.Id;
            if (userId is null || reaction.ReactionType is null)
            {
                continue;
            }

            var user = account.ContactsFolder.ContactItems.FindItemByUniqueId(userId);
            reactions.Add(new ItemReaction(user?.DataObject.Oid ?? 0, userId, reaction.ReactionType, null!));
        }

        return reactions;
    }
}
