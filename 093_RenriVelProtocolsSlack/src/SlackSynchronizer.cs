/*
 * Mirrors a Slack workspace into the account's contacts folder. SynchronizeContactsAsync pages
 * through users and then conversations, 200 per request, following each response's next cursor. It
 * hands every entry to StoreContact, which adds new contacts and renames known ones by unique id.
 * GetAndStoreBot reads one bot by id and adds it without looking for an existing one. Both paths
 * build contacts the same way, with the Slack id as unique id and IM uin.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Protocols.Slack.Client;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// Keeps the account's contacts folder in step with the workspace.
/// </summary>
class SlackSynchronizer
{
    /// <summary>
    /// Source of the chat client for every request and of the folder that receives every contact.
    /// </summary>
    readonly SlackAccount account;

    public SlackSynchronizer(SlackAccount account)
    {
        this.account = account;
    }

    /// <summary>
    /// Bots are not workspace members, so a bot first met as a message author is read with
    /// bots.info and stored as a Bot contact whose unique id (and IM uin) is the bot id.
    /// Returns null when the service knows no such bot.
    /// </summary>
    public async Task<ContactItem?> GetAndStoreBot(string botId, CancellationToken cancellationToken)
    {
        var info = await account.ChatClient.GetBotInfoAsync(botId, cancellationToken).ConfigureAwait(false);
        var bot = info?.bot;
        // A null response and a response without a bot both end here, so nothing is stored.
        if (bot == null)
            return null;

        // An empty or missing bot name falls back to the bot id, so the contact still gets a
        // display and file-as name.
        var name = string.IsNullOrEmpty(bot.name) ? botId : bot.name;
        var now = DateTime.UtcNow;

        var im = new ContactIM(name, IMType.Slack, botId, string.Empty, botId, string.Empty, string.Empty, string.Empty,
            null, null, 0, IMContactType.Bot, ChatNotificationsType.None, null, null, default, default, default);

        var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        var contact = new ContactItem(new ContactComposer(
            ContactType.Contact,
            Gender.Unknown,
            default,
            cName,
            name,
            string.Empty, string.Empty, string.Empty,
            null, null, null, null,
            new[] { im },
            string.Empty, string.Empty, string.Empty, string.Empty,
            null, null, null,
            null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            now, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            ContactClass.None),
            botId,
            string.Empty);

        account.ContactsFolder.ContactItems.Add(contact);
        return contact;
    }

    /// <summary>
    /// Stores the workspace's users (deleted ones left out) and the conversations the user is in:
    /// direct messages as chats, group direct messages as multichats, channels as rooms. Contacts
    /// already stored are kept; a renamed one gets its new name.
    /// </summary>
    public async Task SynchronizeContactsAsync(CancellationToken cancellationToken)
    {
        string? cursor = null;
        do
        {
            // Each pass asks for up to 200 users from the cursor; the first pass sends a null
            // cursor.
            var users = await account.ChatClient.GetUsersAsync(new PageInfo(cursor, 200), cancellationToken).ConfigureAwait(false);
            // A null response counts as an empty page, and its missing cursor then ends the loop.
            foreach (var user in users?.members ?? [])
            {
                if (!user.deleted)
                {
                    // The first non-empty of display name, real name and user name wins, so a user
                    // with an empty display name and real name Sam is stored as Sam.
                    var name = !string.IsNullOrEmpty(user.profile?.display_name) ? user.profile!.display_name : !string.IsNullOrEmpty(user.real_name) ? user.real_name : user.name;
                    // Bot users in the member list become Bot contacts, everyone else a Contact.
                    StoreContact(user.id, name, user.is_bot ? IMContactType.Bot : IMContactType.Contact);
                }
            }

            cursor = users?.response_metadata?.next_cursor;
        } while (!string.IsNullOrEmpty(cursor));

        // The user loop only ends with a null or empty cursor, and the channel listing starts from
        // that value.
        do
        {
            var channels = await account.ChatClient.GetChannelsAsync(new PageInfo(cursor, 200), cancellationToken).ConfigureAwait(false);
            foreach (var channel in channels?.value?.channels ?? [])
            {
                // Direct messages map to Chat, conversations of type mpim to Multichat, and any
                // other conversation to Room.
                var type = channel.is_im ? IMContactType.Chat : channel.type == "mpim" ? IMContactType.Multichat : IMContactType.Room;
                // A conversation with an empty name is filed under its id instead.
                StoreContact(channel.id, string.IsNullOrEmpty(channel.name) ? channel.id : channel.name, type);
            }

            cursor = channels?.value?.response_metadata?.next_cursor;
        } while (!string.IsNullOrEmpty(cursor));
    }

    /// <summary>
    /// Adds a contact for a Slack id or renames the stored one; an existing contact keeps its IM
    /// entry and kind, and only its FileAs can change.
    /// </summary>
    private void StoreContact(string id, string name, IMContactType type)
    {
        var existing = account.ContactsFolder.ContactItems.FindItemByUniqueId(id);
        if (existing != null)
        {
            if (existing.FileAs != name)
            {
                existing.FileAs = name;
            }

            return;
        }

        var now = DateTime.UtcNow;
        // The IM entry carries the Slack id as uin and the kind the caller chose.
        var im = new ContactIM(name, IMType.Slack, id, string.Empty, id, string.Empty, string.Empty, string.Empty,
            null, null, 0, type, ChatNotificationsType.None, null, null, default, default, default);
        var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        account.ContactsFolder.ContactItems.Add(new ContactItem(new ContactComposer(
            ContactType.Contact, Gender.Unknown, default, cName, name,
            string.Empty, string.Empty, string.Empty,
            null, null, null, null,
            new[] { im },
            string.Empty, string.Empty, string.Empty, string.Empty,
            null, null, null,
            null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            now, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            ContactClass.None),
            id,
            string.Empty));
    }
}
