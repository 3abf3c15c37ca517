/*
 * Holds the addresses and flags for composing one mail: To, Cc, Bcc, Sender and From, plus
 * DontSend and DontShow. All values are set at construction and only exposed through getters, and
 * Copy builds a new instance from them.
 */
using RenriVel.Mail;

namespace RenriVel.UI.Mail.Composing
{
    public class MailRecipientInfo
    {
        /// <summary>
        /// The five-argument form leaves both DontSend and DontShow false.
        /// </summary>
        public MailRecipientInfo(MailAddressCollection to, MailAddressCollection cc, MailAddressCollection bcc, MailAddress sender, MailAddress from)
            : this(to, cc, bcc, sender, from, false, false)
        {
        }

        public MailRecipientInfo(MailAddressCollection to, MailAddressCollection cc, MailAddressCollection bcc, MailAddress sender, MailAddress from, bool dontSend, bool dontShow)
        {
            // Null collections become empty ones, so To, Cc and Bcc are never null, while Sender
            // and From keep a null as given.
            To = to ?? new MailAddressCollection();
            Cc = cc ?? new MailAddressCollection();
            Bcc = bcc ?? new MailAddressCollection();
            Sender = sender;
            From = from;
            DontSend = dontSend;
            DontShow = dontShow;
        }

        public MailAddressCollection To { get; }
        public MailAddressCollection Cc { get; }
        public MailAddressCollection Bcc { get; }
        public MailAddress Sender { get; }
        public MailAddress From { get; }
        public bool DontSend { get; }
        public bool DontShow { get; }

        /// <summary>
        /// The current collection objects go straight back into the constructor, so the copy shares
        /// To, Cc and Bcc with this instance, and a change to one collection shows in both.
        /// </summary>
        public MailRecipientInfo Copy()
        {
            return new MailRecipientInfo(To, Cc, Bcc, Sender, From, DontSend, DontShow);
        }
    }
}
