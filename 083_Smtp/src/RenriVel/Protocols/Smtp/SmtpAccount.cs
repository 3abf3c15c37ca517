namespace RenriVel.Protocols.Smtp;

using RenriVel;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>SMTP account.</summary>
public sealed class SmtpAccount : AccountBase, ISendAccount<MailItem>
{
    /// <summary>Initializes a new instance of the <see cref="SmtpAccount"/> class.</summary>
    /// <param name="bindingAccount">The unique identifier of the account.</param>
    /// <param name="config">The configuration for the account.</param>
    /// <param name="controller">The UI events implementator.</param>
    internal SmtpAccount(IBindingAccount bindingAccount, SmtpAccountConfiguration config, IInteractionController controller)
        : base(bindingAccount, config, controller)
    { }

    /// <summary>
    /// Going online or offline opens and closes nothing here; each send is handled by its queued
    /// command.
    /// </summary>
    protected override void GoOnlineInt() { }

    protected override void GoOfflineInt(OfflineReason reason) { }

    /// <inheritdoc />
    public bool CanSend => this.BindingAccount?.Configuration is not RenriVel.Accounts.Mail.MailAccountConfiguration { ProviderName: "Windows Live Hotmail" } || !Controller.GetExternalSettingValue<bool>("UseAirSyncSendMail", false);

    /// <inheritdoc />
    public void SendAsync(IEnumerable<MailItem> items, Action<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
    {
        // When the account is not online, the second callback reports Aborted, so the caller still
        // gets a completion.
        RunIfOnline(() =>
                    {
                        SmtpSendCommand sendCommand = new(this, Credentials, items, cancellationToken);
                        // Each sent batch is cast back to MailItem; an item of another type throws
                        // when the sequence is enumerated.
                        sendCommand.SentMails += (_, e) => sentItem.Invoke(new ItemEventArgs<MailItem>(e.Items.Cast<MailItem>()));
                        sendCommand.Completed += (_, c) => completed.Invoke(c);

                        // Queued only after both handlers are attached, so events raised as soon
                        // as the command runs are not missed.
                        Queue.AddCommand(sendCommand);
                    },
                    () => completed.Invoke(CompletionEventArgs.Aborted));
    }

    /// <summary>Gets the type of the account.</summary>
    /// <value>One of the enumeration values that specifies the type of the account.</value>
    public override AccountType AccountType => AccountType.Mail;

    /// <summary>Gets the configuration for the account.</summary>
    /// <value>A <see cref="SmtpAccountConfiguration"/> object for the account.</value>
    public SmtpAccountConfiguration SMTPConfiguration => (SmtpAccountConfiguration)Configuration;

    /// <summary>
    /// Hides the base member to expose the same writer at internal scope to this assembly.
    /// </summary>
    internal new System.IO.TextWriter? LoggingWriter => base.LoggingWriter;
}
