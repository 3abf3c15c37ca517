using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Contacts
{
    /// <summary>
    /// A simple POCO class that represents a member of a distribution list. It can represent and email and a name,
    /// or an email and a contact from address book which may not have any email addresses.
    /// </summary>
    public class DistributionMember
    {
        #region Fields

        private string email;
        private string name;
        private ContactItem contact;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the email address.
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        /// <summary>
        /// Gets the name of the person that this email address (and possibly Contact) belongs to.
        /// </summary>
        public string DisplayName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets the contact to which this email belongs to (may be null).
        /// </summary>
        public ContactItem Contact
        {
            get { return contact; }
            set { contact = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new instance of <see cref="DistributionMember"/> by name and email.
        /// </summary>
        /// <param name="name">The name of the contact or the name mentiondin the email message.</param>
        /// <param name="email">The email address.</param>
        public DistributionMember(string name, string email)
        {
            this.name = name;
            this.email = email;
        }

        /// <summary>
        /// Creates a new instance of <see cref="DistributionMember"/> by contact, using its primary email.
        /// </summary>
        /// <param name="contact">The contact.</param>
        public DistributionMember(ContactItem contact)
            : this(contact, contact.PrimaryEmail != null ? contact.PrimaryEmail.Email.Address : "")
        {

        }

        /// <summary>
        /// The display name always comes from the contact's caption; the email may be any of its
        /// addresses or empty.
        /// </summary>
        public DistributionMember(ContactItem contact, string email)
        {
            this.contact = contact;
            this.name = contact.Caption;
            this.email = email;
        }

        /// <summary>
        /// Equal emails with a null contact here match any other member, whatever its contact, so
        /// Equals is not symmetric: a member with a contact does not match one without.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DistributionMember;
            if (other == null) return false;

            if (object.Equals(email, other.Email))
            {
                if (contact == null)
                {
                    return true;
                }
                else
                {
                    if (object.Equals(this.contact, other.contact))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            if (this.contact == null)
            {
                // Throws when email is null, which Equals itself allows.
                return this.email.GetHashCode();
            }
            else
            {
                // Members that Equals treats as equal through the null-contact branch can hash
                // differently when the other has a contact.
                return this.email.GetHashCode() ^ this.contact.GetHashCode();
            }
        }

        #endregion
    }
}
