/*
 * Turns Matrix reaction events into ItemReaction objects and keeps the stored chat messages and
 * the shared ReactionsCache in step. ProcessMessageReaction and HandleReactionContent both build
 * the reaction through GetReaction and use the cache's event ids to skip an event seen before.
 * Only ProcessMessageReaction also attaches the reaction to the stored message. RemoveReaction
 * undoes a reaction on redaction, given the reaction and message id the caller already looked up.
 */
using RenriVel.IM;
using RenriVel.Protocols.Matrix.Resources;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Emoji.Slack;
using System.Collections.Generic;
using MessageType = RenriVel.IM.MessageType;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Handles processing and management of message reactions in Matrix chat.
/// Processes reaction events, maps emoji keys, and updates message reactions.
/// </summary>
internal sealed class ReactionProcessor
{
    private readonly MatrixAccount account;
    private readonly ReactionsCache reactions;

    public ReactionProcessor(MatrixAccount account, ReactionsCache reactions)
    {
        this.account = account;
        this.reactions = reactions;
    }

    public void ProcessMessageReaction(
        MessageEvent messageEvent,
        ContactItem sender,
        MessageReactionContent reactionContent)
    {
        // A missing key or an emoji the Slack parser does not know yields null, and the event is
        // then dropped entirely.
        var reaction = GetReaction(reactionContent, sender);
        if (reaction != null)
        {
            if (reactionContent.RelatesTo?.EventId != null)
            {
                var msg = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(reactionContent.RelatesTo.EventId);

                // The cache is updated even when the target message is not stored locally, so a
                // later copy of this same event is still ignored.
                if (messageEvent.EventId != null && !reactions.HasEvent(messageEvent.EventId))
                {
                    msg?.Reactions.Add(reaction);
                    reactions.AddReaction(reactionContent.RelatesTo.EventId, reaction, messageEvent.EventId);
                }
            }
        }
    }

    public void RemoveReaction(
        RedactionMessageContent redactionContent,
        (ItemReaction reaction, string messageID) reaction)
    {
        var msg = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(reaction.messageID);

        // When the target message is not found, the cache entry is left in place as well.
        if (msg != null)
        {
            msg.Reactions.Remove(reaction.reaction);
            reactions.RemoveEvent(redactionContent.Redacts);
        }
    }

    public void HandleReactionContent(
        MessageReactionContent reactionContent,
        string eventId,
        ContactItem sender)
    {
        string? targetEventId = reactionContent.RelatesTo?.EventId;

        // Unlike ProcessMessageReaction, this records the reaction only in the cache and touches
        // no stored message.
        if (!string.IsNullOrEmpty(targetEventId) && !reactions.HasEvent(eventId))
        {
            var reaction = GetReaction(reactionContent, sender);

            if (reaction != null)
            {
                reactions.AddReaction(targetEventId, reaction, eventId);
            }
        }
    }

    private static ItemReaction? GetReaction(MessageReactionContent reactionContent, ContactItem sender)
    {
        string? key = reactionContent.RelatesTo?.Key;
        if (key == null)
        {
            return null;
        }

        // The key is first normalised to its unified emoji value, which is then matched against
        // the Slack emoji table.
        key = SlackEmojiParser.Instance.GetUnifiedValue(key, true);
        var slackEmoji = SlackEmojiParser.Instance.GetEmojiByUnifiedCode(key, out var matchedKey, out string diffTone);
        if (slackEmoji == null)
        {
            return null;
        }

        // A toned emoji gets its tone appended after a double colon, so short name n with tone t
        // becomes "n::t".
        string emojiText = string.IsNullOrEmpty(diffTone) ? slackEmoji.short_name : slackEmoji.short_name + "::" + diffTone;
        return new ItemReaction(sender.PrimaryIM.ContactOid, sender.PrimaryIM.Uin, emojiText, null);
    }
}
