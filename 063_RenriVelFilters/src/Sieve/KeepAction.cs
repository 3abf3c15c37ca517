/*
 * Keeps the mail where it is and only applies the stored MailUpdate to it; Perform never uses the
 * folder lookup it is given. ToString lists the updates after "keep" when the update description
 * is non-empty.
 */
using System;
using RenriVel.Storage.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// Keep the mail on the server
    /// </summary>
    public class KeepAction : ISieveAction
    {
        private readonly IMail mail;
        private readonly MailUpdate mailUpdate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mail">The mail</param>
        /// <param name="mailUpdate">The mail updates</param>
        public KeepAction(IMail mail, MailUpdate mailUpdate)
        {
            this.mail = mail;
            this.mailUpdate = mailUpdate;
        }

        /// <inheritdoc />
        public void Perform(Func<string, RenriVel.Storage.Application.Folder> getFolderByPath)
        {
            // MailUpdate.Apply changes only MailItem instances, so any other IMail passes through
            // unchanged.
            mailUpdate.Apply(mail);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var mailUpdateString = mailUpdate.ToString();
            // An empty description gives plain "keep".
            return !string.IsNullOrEmpty(mailUpdateString) ? $"keep with {mailUpdateString}" : "keep";
        }
    }
}
