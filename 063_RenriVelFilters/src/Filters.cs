using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Filters.Sieve;
using RenriVel.Mail;

namespace RenriVel.Filters;

public class MailFilterEventArgs : EventArgs
{
    public MailFilterEventArgs(IAccount account, Folder folder, IMail targetMail)
    {
        Account = account;
        Folder = folder;
        TargetMail = targetMail;

        // Every new instance starts as MailAction.Added; a filter that needs a different outcome
        // must set Action itself.
        Action = MailAction.Added;
    }

    public Folder Folder { get; set; }

    public IMail TargetMail { get; private set; }

    public IAccount Account { get; private set; }

    public MailItem? NotificationMail { get; set; }

    public MailAction Action { get; set; }

    /// <summary>
    /// Starts empty and is never null; filters append the actions to run for this mail.
    /// </summary>
    public List<ISieveAction> ActionsToProcess { get; private set; } = new();
}

public class ItemWithChangeSubjectEventArgs<T> : ItemEventArgs<T>
{
    /// <summary>
    /// Prefix and suffix are stored as given, with no null or empty check.
    /// </summary>
    public ItemWithChangeSubjectEventArgs(T item, string prefixText, string postfixText) : base(item)
    {
        PrefixText = prefixText;
        PostfixText = postfixText;
    }

    public string PrefixText { get; init; }

    public string PostfixText { get; init; }
    public MailItem? NewMail { get; set; }
}
