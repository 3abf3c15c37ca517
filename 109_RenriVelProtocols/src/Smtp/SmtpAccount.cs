/*
 * Sends mail items over SMTP; it only sends and does no work of its own when going online or
 * offline. SendAsync hands RunIfOnline two delegates. The first picks credentials from this
 * account's own configuration or from the binding account, builds an SmtpSendCommand, wires its
 * events to the caller's callbacks and queues it. The second reports an AccountOffline completion
 * instead.
 */
using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Smtp
{
    /// <summary>
    /// Implements a SMTP messages sending property.
    /// </summary>
    /// <description>
    /// The class doesn't implement <see cref="T:RenriVel.Accounts.IReceiveAccount"/> because of its outgoing-only property.
    /// </description>
    /// <threadsafety instance="true"/>
    public sealed class SmtpAccount : AccountBase, ISendAccount<MailItem>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpAccount"/> class.
        /// </summary>
        internal SmtpAccount(IBindingAccount bindingAccount, SmtpAccountConfiguration config, IInteractionController controller
            )
            : base(bindingAccount, config, controller)
        {
        }
        #endregion

        #region Actions

        protected override void GoOnlineInt()
        {
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
        }
        #endregion

        #region Operations

        /// <summary>
        /// The callbacks run when the queued command raises its events, not during this call.
        /// </summary>
        public void SendAsync(System.Collections.Generic.IEnumerable<MailItem> items,
            Action<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed, System.Threading.CancellationToken cancellationToken)
        {
            // The second delegate is the offline path. It reports AccountOffline through completed
            // and queues no command.
            RunIfOnline(() =>
            {
                // Create a command
                var credentials =
                    Controller.CreateCredentials(SMTPConfiguration.AccountCredentialsModel ==
                                                       CredentialsModelTypes.Account
                        ? SMTPConfiguration
                        : BindingAccount.Configuration);

                // The query casts each item to IMail. It runs only when the command enumerates it,
                // so changes made to items before then are seen.
                var cmd = new SmtpSendCommand(this, credentials, from IMail item in items select item);
                // Each sent IMail is cast back to MailItem, so sent items are expected to be the
                // MailItem instances that were passed in.
                cmd.SentMails += (sender, e) => sentItem(new ItemEventArgs<MailItem>(from IMail item in e.Items select (MailItem)item));
                if (completed != null)
                    cmd.Completed +=
                        (s, c) => completed(c);

                // Cancelling the token aborts the command, whether it is still waiting in the
                // queue or already running.
                cancellationToken.Register(() => cmd.Abort());

                // Execute it using own queue.
                Queue.AddCommand(cmd);
            }, () =>
            {
                // completed is optional, so both paths check it for null before calling it.
                if (completed != null) completed(new CompletionEventArgs(CompletionStatus.AccountOffline));
            });
        }
        #endregion

        #region Properties

        /// <see cref="T:RenriVel.Accounts.IAccount"/>
        /// <threadsafety static="true"/>
        public override AccountType AccountType
        {
            get { return AccountType.Smtp; }
        }

        #region Configuration cast properties

        public SmtpAccountConfiguration SMTPConfiguration
        {
            // The constructor gives the base class an SmtpAccountConfiguration, so this cast
            // matches what was passed in.
            get { return (SmtpAccountConfiguration)Configuration; }
        }
        #endregion
        #endregion

        public override string ToString()
        {
            // When Configuration is an SmtpAccountConfiguration, its AccountName override falls
            // back to Host whenever the stored name is empty.
            return Configuration.AccountName;
        }
    }
}
