/*
 * Pages messages around a given message id through an account-created ChatMessagesContext, which
 * keeps the paging position and supplies the flags and dates exposed here. Reset swaps in a fresh
 * empty context seeded with that id. The constructor calls Reset so that context exists before any
 * property is read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Chat;

public class OldMessageHistoryProvider : MessageHistoryProvider
{
    private ChatMessagesContext context;
    private readonly ContactItem contact;
    private readonly string messageId;

    public OldMessageHistoryProvider(IIMAccount account, ContactItem contact, string messageId)
        : base(account)
    {
        this.contact = contact;
        this.messageId = messageId;

        Reset();
    }

    public override DateTime OldestMessageDate => context.OldestMessageDate;
    public override DateTime LatestMessageDate => context.LatestMessageDate;

    public override bool HasOlderMessages => context.HasOlderMessages;
    public override bool HasLaterMessages => context.HasLatterMessages;

    public override void Reset()
    {
        // Replacing the context discards all previous paging position and flags.
        context = account.CreateEmptyMessagesContext();
        context.MessageId = messageId;
    }

    protected override Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
    {
        // Older pages are requested ten messages at a time.
        return account.GetMessages(contact.PrimaryIM, context, MessagesDirection.Older, 10, cancellationToken);
    }

    protected override Task<ChatPage> GetLatterMessagesInt(CancellationToken cancellationToken)
    {
        // Later pages pass a null pageSize, so the account chooses how many to return.
        return account.GetMessages(contact.PrimaryIM, context, MessagesDirection.Latter, pageSize: null, cancellationToken: cancellationToken);
    }
}
