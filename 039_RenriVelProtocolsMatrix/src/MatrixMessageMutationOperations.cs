/*
 * Sends, toggles and removes the signed-in user's emoji reactions on messages, and deletes
 * messages, through the Matrix chat client. The reaction methods first find the user's own contact
 * in ContactsFolder by account.UserUin and give up quietly if it or its primary IM is missing.
 * They make the server call first and then update the local message's Reactions list and the
 * ReactionsCache, which pairs each reaction with the server event id that created it. AddReaction
 * acts as a toggle: if MessageSynchronizer already records the same emoji from this user on the
 * message, it hands off to DeleteReaction.
 */
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.IM;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;

namespace RenriVel.Protocols.Matrix
{
    // Add and delete operations for messages and reactions.
    internal sealed class MatrixMessageMutationOperations
    {
        private readonly MatrixAccount account;
        private readonly MessageSynchronizer messageSynchronizer;
        /// <summary>
        /// Pairs reactions with their server event ids, so a later delete can find the event to
        /// drop and a repeated event is not applied twice.
        /// </summary>
        private readonly ReactionsCache reactions;


        public MatrixMessageMutationOperations(MatrixAccount account,
                                               MessageSynchronizer messageSynchronizer,
                                               ReactionsCache reactions)
        {
            this.account = account;
            this.messageSynchronizer = messageSynchronizer;
            this.reactions = reactions;
        }

        public async Task AddReaction(ContactIM channel, MessageReaction reaction)
        {
            var sender = account.ContactsFolder.ContactItems.FindItemByUniqueId(account.UserUin ?? string.Empty);
            if (sender?.PrimaryIM == null)
            {
                return;
            }

            // If the reaction already has the emoji then delete it
            if (messageSynchronizer.HasReaction(reaction.EmojiName ?? string.Empty, reaction.MessageId, sender.PrimaryIM.Uin))
            {
                // DeleteReaction looks the sender up again and needs EmojiCode; a reaction with no
                // code returns there without removing anything.
                await DeleteReaction(channel, reaction).ConfigureAwait(false);
                return;
            }

            if (reaction.EmojiCode == null)
            {
                return;
            }

            // The server call comes before any local change, so if it throws, the message's
            // Reactions and the cache are left as they were.
            var response = await account.ChatClient.SendReaction(channel.Uin, reaction.MessageId, reaction.EmojiCode, account.CancellationToken)
                .ConfigureAwait(false);
            var ir = new ItemReaction(sender.PrimaryIM.ContactOid, sender.PrimaryIM.Uin, reaction.EmojiName ?? string.Empty, null);
            var reactionEventId = response.EventId ?? string.Empty;
            var message = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(reaction.MessageId, false);
            // The HasEvent guard stops the same reaction event from being added twice; a message
            // not present locally gets no local entry, though the reaction was still sent.
            if (message != null && !reactions.HasEvent(reactionEventId))
            {
                // Recording the event id here is what later lets DeleteReaction find it through
                // GetReactionEventId.
                reactions.AddReaction(reaction.MessageId, ir, reactionEventId);
                message.Reactions.Add(ir);
            }
        }

        /// <summary>
        /// Arguments come message id first, channel id second, while ChatClient.DeleteEvent takes
        /// the room first.
        /// </summary>
        public Task DeleteMessage(string messageId, string channelId)
        {
            return account.ExecuteCommandAsync(async (_, ct) =>
            {
                await account.ChatClient.DeleteEvent(channelId, messageId, ct).ConfigureAwait(false);
            }, account.CancellationToken, true);
        }

        public async Task DeleteReaction(ContactIM channel, MessageReaction reaction)
        {
            var sender = account.ContactsFolder.ContactItems.FindItemByUniqueId(account.UserUin ?? string.Empty);
            if (reaction.EmojiCode == null || sender?.PrimaryIM == null)
            {
                return;
            }

            // The short name is derived from EmojiCode through the Slack emoji parser, and that
            // name identifies the ItemReaction to remove.
            var emojiName = Emoji.Slack.SlackEmojiParser.Instance.GetSlackEmojiShortName(reaction.EmojiCode);
            var itemReaction = new ItemReaction(sender.PrimaryIM.ContactOid, sender.PrimaryIM.Uin, emojiName, null);
            await messageSynchronizer
                .DeleteReaction(channel.Uin, reaction.MessageId, itemReaction, account.CancellationToken).ConfigureAwait(false);
            var message = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(reaction.MessageId, false);
            if (message != null)
            {
                // The event id is read while the cache still holds the reaction, because
                // RemoveEvent needs it after the entry is gone from the message.
                var reactionEventId = reactions.GetReactionEventId(itemReaction, reaction.MessageId);
                message.Reactions.Remove(itemReaction);
                reactions.RemoveEvent(reactionEventId);
            }
        }
    }
}
