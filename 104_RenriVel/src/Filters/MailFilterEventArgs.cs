using System;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters
{
    /// <summary>
    /// The argument for mail filter events.
    /// </summary>
    public class MailFilterEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new filter event argument.
        /// </summary>
        /// <param name="account">The account that is being filtered.</param>
        /// <param name="folder">The folder where the mail is stored.</param>
        /// <param name="targetMail">The mail being filtered.</param>
        public MailFilterEventArgs(IAccount account, Folder folder, IMail targetMail)
        {
            Account = account;
            Folder = folder;
            TargetMail = targetMail;
            // By default a filter leaves the mail untouched and still lets the new-mail
            // notification be shown. Filters change these only when they need to.
            Action = MailAction.None;
            Notify = true;
        }

        /// <summary>
        /// The folder where the mail is being filtered on. You may change the value to change the destination folder of the filtered mail.
        /// </summary>
        public Folder Folder { get; set; }

        /// <summary>
        /// The mail being filtered.
        /// </summary>
        public IMail TargetMail { get; private set; }

        /// <summary>
        /// The account that is being filtered.
        /// </summary>
        public IAccount Account { get; private set; }

        /// <summary>
        /// Gets or sets a new mail notification.
        /// </summary>
        public MailItem NotificationMail { get; set; }

        /// <summary>
        /// Gets or sets the action of the filtered mail. 
        /// </summary>
        public MailAction Action { get; set; }

        /// <summary>
        /// Gets or sets a value which indicates whether a new mail notification is shown. The <see cref="NotificationMail"/> should be the mail to show.
        /// </summary>
        public bool Notify { get; set; }
    }
}
