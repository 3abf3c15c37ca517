/*
 * Sieve "redirect" action that forwards a mail to one address through the account that owns it.
 * Perform builds a new message, either wrapping the original as an attachment or reusing its MIME
 * structure, adds it to the Sent folder and then calls Send on the account.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Resources.Filters;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using System;

namespace RenriVel.Filters.Sieve
{
    internal class RedirectAction : ISieveAction
    {
        private readonly string address;

        private readonly IMail mail;
        private readonly bool sendAsAttachment;

        public RedirectAction(IMail mail, string address, bool sendAsAttachment)
        {
            this.mail = mail;
            this.address = address;
            this.sendAsAttachment = sendAsAttachment;
        }

        /// <inheritdoc />
        public void Perform(System.Func<string, Folder> getFolderByPath)
        {
            MailAccount account;
            // The mail must be a MailItem with a resolvable account; otherwise a SieveException is
            // thrown and nothing is sent.
            if (!(mail is MailItem item) || (account = AccountUtils.GetMailAccount(item)) == null)
                throw new SieveException(RenriVel.Resources.Filters.Sieve.UnableToRedirectMailThat);

            // The single target address forms the recipient collection.
            MailAddressCollection collection = new MailAddressCollection {MailAddress.Create(address)};
            MailComposer composer;
            // Both branches build the same envelope: subject prefixed with "Fw: ", the account's
            // own address in three sender positions, empty further address and message-id
            // collections, a random Message-ID and the original importance; only the body differs.
            if (sendAsAttachment)
            {
                // The whole original mail becomes one attachment part of the new message.
                MimePartAttachment attachment = Attachment.Create(mail);
                composer = new MailComposer(
                    new MailEnvelope(
                        DateTime.Now,
                        $"Fw: {mail.Envelope.Subject}",
                        account.MailConfiguration.EmailAddress,
                        account.MailConfiguration.EmailAddress,
                        account.MailConfiguration.EmailAddress,
                        collection,
                        new MailAddressCollection(),
                        new MailAddressCollection(),
                        new MessageIdCollection(),
                        new MessageIdCollection(),
                        MessageId.Random,
                        item.Envelope.Importance),
                    attachment.MimePart);
            }
            else
            {
                composer = new MailComposer(
                    new MailEnvelope(
                        DateTime.Now,
                        $"Fw: {mail.Envelope.Subject}",
                        account.MailConfiguration.EmailAddress,
                        account.MailConfiguration.EmailAddress,
                        account.MailConfiguration.EmailAddress,
                        collection,
                        new MailAddressCollection(),
                        new MailAddressCollection(),
                        new MessageIdCollection(),
                        new MessageIdCollection(),
                        MessageId.Random,
                        item.Envelope.Importance),
                    mail.MimeStructure);
            }

            // The envelope date is local time while the item is stamped with UTC time and the
            // account's configuration UID, and the Outgoing flag is added to its flags.
            MailItem mailToSend = new MailItem(composer, account.Configuration.ConfigurationUID, DateTime.UtcNow);
            mailToSend.Flags |= MailFlags.Outgoing;
            Folder sentFolder = account.GetSpecialFolder(SpecialFolderType.Sent, true); 
            // When no Sent folder is obtained the item is stored nowhere, yet Send is still
            // called.
            sentFolder?.MailItems.Add(mailToSend);
            account.Send();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("redirect -> {0}", address);
        }
    }
}
