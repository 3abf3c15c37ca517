using System;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Contacts
{
    /// <summary>
    /// This class contains contains information about a suggestion for to:, cc: and bcc: text boxes.
    /// This suggestion can refer to a distribution list, a recipients history item or a contact email address.
    /// </summary>
    public class EmailSuggestion : IComparable<EmailSuggestion>
    {
        #region Constructors

        /// <summary>
        /// Creates new instance from given properties
        /// </summary>
        public EmailSuggestion(string caption, string detail, RenriVel.Mail.MailAddress mailAddress, ContactItem contact, double score)
            : this(caption, detail, mailAddress, contact, null, score)
        {

        }

        /// <summary>
        /// Creates new instance from given properties
        /// </summary>
        /// <param name="caption">The default display name of this suggestion</param>
        /// <param name="detail">The email address caption to display in the suggestion items</param>
        /// <param name="mailAddress">The email address of this suggestion</param>
        /// <param name="contact">The contact of this suggestion (if matched)</param>
        public EmailSuggestion(string caption, string detail, RenriVel.Mail.MailAddress mailAddress, ContactItem contact, ContactItem historyItem, double score)
        {
            this.caption = caption;
            this.detail = detail;
            this.mailAddress = mailAddress;
            this.contact = contact;
            this.historyItem = historyItem;
            this.score = score;
        }

        #endregion

        #region Fields

        string caption;
        string detail;
        RenriVel.Mail.MailAddress mailAddress;
        ContactItem contact;
        ContactItem historyItem;
        double score;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the default display name of this suggestion
        /// </summary>
        public string Caption
        {
            get { return caption; }
            internal set { caption = value; }
        }

        /// <summary>
        /// Gets the email address caption to display in the suggestion items
        /// </summary>
        public string Detail
        {
            get { return detail; }
        }

        /// <summary>
        /// Gets the email address of this suggestion
        /// </summary>
        public RenriVel.Mail.MailAddress MailAddress
        {
            get { return mailAddress; }
        }

        /// <summary>
        /// Gets the contact of this suggestion (if matched)
        /// </summary>
        public ContactItem Contact
        {
            get { return contact; }
            internal set { contact = value; }
        }

        /// <summary>
        /// Gets the recipients history item of this suggestion (if matched)
        /// </summary>
        public ContactItem HistoryItem
        {
            get { return historyItem; }
        }

        /// <summary>
        /// Gets the score of this suggestion - the higher score the better match this suggestion provides.
        /// </summary>
        public double Score
        {
            get { return score; }
            internal set { score = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares two instances of <see cref="EmailSuggestion"/>
        /// </summary>
        /// <param name="other">The other instance to compare to.</param>
        public int CompareTo(EmailSuggestion other)
        {
            int comp;
            // Negated so a higher score sorts first; ties are broken by ordinal caption, then
            // detail, giving a stable order for equal scores.
            if ((comp = this.Score.CompareTo(other.Score) * (-1)) != 0)
                return comp;

            if ((comp = string.CompareOrdinal(this.Caption, other.Caption)) != 0)
                return comp;

            if ((comp = string.CompareOrdinal(this.Detail, other.Detail)) != 0)
                return comp;

            return 0;
        }

        #endregion
    }
}
