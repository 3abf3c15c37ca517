/*
 * Gives the compose window one categorizable item for the category commands, and builds the
 * envelopes of outgoing messages. The category members pass the single categories container to the
 * shared category operations, adding or removing categories as the tag menu reports. Each envelope
 * overload gathers the sender and recipients into a MailRecipientInfo and ends in
 * CreateEnvelope(MailRecipientInfo, IMailEnvelope). That method takes the subject, importance,
 * Reply-To and reply references from the window's controls unless an original envelope is given.
 * The mass-mail overload can then rebuild the envelope with a subject filled in for each
 * recipient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.UI.Categories;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.MassMail;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Forms
{
    public partial class formSendMail
    {
        #region ICategoryGroupEditable

        /// <summary>
        /// The message being written has one set of categories, kept until it is sent.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            // The iterator yields the same container each time, so every group operation below
            // acts on exactly one item.
            get { yield return categoriesContainer; }
        }

        public IEnumerable<ICategorizableItem> SelectedCategoriesItems => ActiveCategoriesItems;

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            UI.Categories.CommonOperations.AddCategories(items, categories);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            UI.Categories.CommonOperations.RemoveCategories(items, categories);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            UI.Categories.CommonOperations.ToggleCategory(items, category);
        }

        private void menuItem_Main_Message_Tag_CategoriesChanged(object sender, CategoryChangedEventArgs e)
        {
            // Any change other than Added is treated as a removal.
            if (e.Change == CategoryChangeType.Added)
            {
                GroupCategorize(SelectedCategoriesItems, e.Categories);
            }
            else
            {
                GroupUncategorize(SelectedCategoriesItems, e.Categories);
            }
        }

        #endregion

        #region Envelopes

        /// <summary>
        /// The envelope of the message to the recipients in the To, Cc and Bcc boxes.
        /// </summary>
        private IMailEnvelope CreateEnvelope(bool replaceVariables)
        {
            var sender = SelectedAddressTuple;
            // Only contacts that carry an address enter the collections; Sender and From come from
            // the selected sending address.
            var recipients = new MailRecipientInfo(
                new MailAddressCollection(textTo.GetContactsWithAddresses().Select(c => c.Address)),
                new MailAddressCollection(textCC.GetContactsWithAddresses().Select(c => c.Address)),
                new MailAddressCollection(textBCC.GetContactsWithAddresses().Select(c => c.Address)),
                sender.Sender,
                sender.From);

            return CreateEnvelope(recipients, null);
        }

        /// <summary>
        /// The envelope of the copy of a mass mail to one recipient; with replaceVariables the
        /// variables of the subject are filled in for that recipient.
        /// </summary>
        private IMailEnvelope CreateEnvelope(MassMailRecipient recipient, bool replaceVariables)
        {
            var sender = SelectedAddressTuple;
            // Each mass-mail copy goes to a single To address, with no Cc or Bcc.
            var recipients = new MailRecipientInfo(new MailAddressCollection(recipient.MailAddress), null, null, sender.Sender, sender.From);
            IMailEnvelope envelope = CreateEnvelope(recipients, null);

            if (!replaceVariables)
                return envelope;

            // The envelope is rebuilt with every field copied and only the subject replaced by the
            // recipient's filled-in subject.
            string subject = PlatformVariableContainer.Current.ReplaceVariables(envelope.Subject, recipient.ContactItem);
            return new MailEnvelope(envelope.OriginationDate, subject, envelope.From, envelope.Sender, envelope.ReplyTo,
                envelope.To, envelope.CC, envelope.Bcc, envelope.InReplyTo, envelope.References, envelope.MessageId, envelope.Importance);
        }

        /// <summary>
        /// The envelope for the recipients: the subject, importance, Reply-To and reply references of
        /// this window, or those of the original envelope when one is given (a re-encoded copy keeps
        /// its message id).
        /// </summary>
        public IMailEnvelope CreateEnvelope(MailRecipientInfo recipient, IMailEnvelope? originalEnvelope = null)
        {
            // A From in the recipient info wins over the selected address, and the Sender falls
            // back to From when none is given.
            MailAddress from = recipient.From ?? SelectedAddress;
            // Reply-To is set only while the button is checked and an address has been chosen;
            // otherwise it stays null.
            MailAddress replyTo = stripButton_ReplyTo.Checked && replyToAddress is not null ? replyToAddress : null;

            MessageIdCollection references = replyReferences != null ? new MessageIdCollection(replyReferences) : new MessageIdCollection();
            // In-Reply-To holds only the last reference: for references a, b, c it is c. With no
            // references, both collections are empty.
            MessageIdCollection inReplyTo = references.Count > 0 ? new MessageIdCollection(references[references.Count - 1]) : new MessageIdCollection();

            // With an original envelope only From, Sender and the recipients are new; the date,
            // subject, Reply-To, reply references, message id and importance are kept.
            if (originalEnvelope != null)
            {
                return new MailEnvelope(originalEnvelope.OriginationDate, originalEnvelope.Subject, from, recipient.Sender ?? from,
                    originalEnvelope.ReplyTo, recipient.To, recipient.Cc, recipient.Bcc,
                    originalEnvelope.InReplyTo, originalEnvelope.References, originalEnvelope.MessageId, originalEnvelope.Importance);
            }

            // A new message gets the current UTC time and a random message id, and High importance
            // only while the Important button is checked. A null subject becomes empty.
            return new MailEnvelope(DateTime.UtcNow, textSubject.Text ?? string.Empty, from, recipient.Sender ?? from, replyTo,
                recipient.To, recipient.Cc, recipient.Bcc, inReplyTo, references, MessageId.Random,
                stripButton_Important.Checked ? MailImportance.High : MailImportance.Normal);
        }

        #endregion
    }
}
