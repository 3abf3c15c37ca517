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
        if (bot == null)
            return null;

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
}
