using System;
using System.Globalization;
using System.Text;
using RenriVel.Imap.Base;
using RenriVel.Mail;

namespace RenriVel.Imap
{
    /// <summary>
    /// Contains all relevant information for messages.
    /// </summary>
    internal class MailEnvelope : IMailEnvelope
    {
        private readonly DateTime date;
        private readonly string subject;
        private readonly MailAddress from;
        private readonly MailAddress sender;
        private readonly MailAddress replyTo;
        private readonly MailAddressCollection to;
        private readonly MailAddressCollection cc;
        private readonly MailAddressCollection bcc;
        private readonly MessageIdCollection inReplyTo;
        private readonly MessageIdCollection references;
        private readonly MessageId messageId;
        private readonly MailImportance importance;

        /// <summary>
        /// Initializes a new instance of the <see cref="MailEnvelope" /> class.
        /// </summary>
        public MailEnvelope()
        {
            // The defaults give an empty envelope: the current UTC time, an empty subject, invalid
            // addresses and read-only empty lists.
            date = DateTime.UtcNow;
            subject = string.Empty;
            from = sender = replyTo = MailAddress.Invalid;
            to = cc = bcc = new MailAddressCollection().AsReadOnly();
            inReplyTo = references = new MessageIdCollection().AsReadOnly();
            messageId = new MessageId(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailEnvelope" /> class.
        /// </summary>
        /// <param name="list">A <see cref="ListParameter" />.</param>
        public MailEnvelope(Base.ListParameter list, MessageIdCollection references, MailImportance importance)
        {
            date = new MailDateTime(StringFromListObject(list[0]));
            subject = MailHeaderDictionary.DecodeRfc2047Value(StringFromListObject(list[1]));
            MailAddressCollection froms = ParseAddressList(list[2]);
            // An empty from list leaves an empty address, not null, so the Address check below can
            // be read safely.
            if (froms.Count > 0)
                from = froms[0];
            else
                from = string.Empty;

            MailAddressCollection senders = ParseAddressList(list[3]);
            // Sender and from fill each other in. A blank from takes the sender. A missing sender
            // copies from, and a missing reply-to copies the final from.
            if (senders.Count > 0)
            {
                sender = senders[0];

                if (string.IsNullOrEmpty(from.Address))
                    from = sender;
            }
            else
                sender = from;

            MailAddressCollection replyTos = ParseAddressList(list[4]);
            if (replyTos.Count > 0)
                replyTo = replyTos[0];
            else
                replyTo = from;

            to = ParseAddressList(list[5]);
            cc = ParseAddressList(list[6]);
            bcc = ParseAddressList(list[7]);
            inReplyTo = new MessageIdCollection(StringFromListObject(list[8]));
            this.references = references;
            messageId = (MessageId)new MessageId(StringFromListObject(list[9])).Id;
            this.importance = importance;
        }

        /// <summary>
        /// Literals arrive as byte arrays and are decoded as UTF-8. A null element would throw
        /// here.
        /// </summary>
        private static string StringFromListObject(object listObject)
        {
            if (listObject is byte[])
                return Encoding.UTF8.GetString(listObject as byte[]);
            else
                return listObject.ToString();
        }

        /// <summary>
        /// Gets the origination date.
        /// </summary>
        /// <value>The origination date.</value>
        public DateTime OriginationDate
        {
            get { return date; }
        }

        /// <summary>
        /// Gets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject
        {
            get { return subject; }
        }

        /// <summary>
        /// Gets the from.
        /// </summary>
        /// <value>The from.</value>
        public MailAddress From
        {
            get { return from; }
        }

        /// <summary>
        /// Gets the sender.
        /// </summary>
        /// <value>The sender.</value>
        public MailAddress Sender
        {
            get { return sender; }
        }

        /// <summary>
        /// Gets the reply to.
        /// </summary>
        /// <value>The reply to.</value>
        public MailAddress ReplyTo
        {
            get { return replyTo; }
        }

        /// <summary>
        /// Gets the receipients.
        /// </summary>
        /// <value>The receipients.</value>
        public MailAddressCollection To
        {
            // Each call wraps the stored list again as read-only, so callers cannot change the
            // envelope's recipients.
            get { return to.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the CC'ed receipients.
        /// </summary>
        /// <value>The CC'ed receipients.</value>
        public MailAddressCollection CC
        {
            get { return cc.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the BCC'ed receipients.
        /// </summary>
        /// <value>The BCC'ed receipients.</value>
        public MailAddressCollection Bcc
        {
            get { return bcc.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the message id of the message this message is in reply to.
        /// </summary>
        /// <value>The message id of the message this message is in reply to.</value>
        public MessageIdCollection InReplyTo
        {
            get { return inReplyTo; }
        }

        /// <summary>
        /// Gets the ids of messages this message refers to.
        /// </summary>
        /// <value>Ids of messages this message refers to.</value>
        public MessageIdCollection References
        {
            get { return references; }
        }

        /// <summary>
        /// Gets the message id.
        /// </summary>
        /// <value>The message id.</value>
        public MessageId MessageId
        {
            get { return messageId; }
        }

        /// <summary>
        /// Gets the importance.
        /// </summary>
        /// <value>The importance.</value>
        public MailImportance Importance
        {
            get { return importance; }
        }

        /// <summary>
        /// A NIL list gives an empty collection. Any other non-list value is reported as a protocol
        /// error, with its text and type added to the exception data.
        /// </summary>
        private static MailAddressCollection ParseAddressList(object addressList)
        {
            if (addressList is ListParameter)
            {
                MailAddressCollection addressCollection = new MailAddressCollection();

                foreach (object i in addressList as ListParameter)
                {
                    // Reading stops at the first item that is not a list, so any address
                    // structures after it are dropped.
                    if (!(i is ListParameter))
                        break;

                    ListParameter h = i as ListParameter;
                    string n = MailHeaderDictionary.DecodeRfc2047Value(StringFromListObject(h[0]));
                    string m;

                    // Element 0 is the display name, element 2 the mailbox and element 3 the host.
                    // A NIL host leaves the mailbox on its own, which is how group markers appear.
                    if (h[3] is NilParameter)
                        m = StringFromListObject(h[2]);
                    else
                    {
                        IdnMapping idnMapping = new IdnMapping();
                        string r = StringFromListObject(h[3]);
                        m = StringFromListObject(h[2]) + "@";

                        // The host is turned from its punycode form to Unicode for display. A host
                        // that IdnMapping rejects is kept as received.
                        try
                        {
                            m += idnMapping.GetUnicode(r);
                        }
                        catch (ArgumentException)
                        {
                            m += r;
                        }
                    }

                    addressCollection.Add(new MailAddress(n, m.Trim()));
                }

                return addressCollection;
            }
            else if (addressList is NilParameter)
                return new MailAddressCollection();
            else
            {
                ImapException e = new ImapException("Invalid protocol");
                e.Data.Add("addressList", addressList.ToString());
                e.Data.Add("addressListType", addressList.GetType().ToString());

                throw e;
            }
        }
    }
}
