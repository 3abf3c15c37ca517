/*
 * Represents one member of a distribution list: either a bare name and email, or a contact whose
 * caption becomes the name. Equality and hashing use the email, combined with the linked contact
 * when there is one.
 */
using System;

using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Contacts
{
    public class DistributionMember
    {
        private string email = null;
        private string name = null;
        private RenriVel.Storage.Application.Contact.ContactItem contact;

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string DisplayName
        {
            get { return name; }
            set { name = value; }
        }

        public RenriVel.Storage.Application.Contact.ContactItem Contact
        {
            get { return contact; }
            set { contact = value; }
        }

        public DistributionMember(string name, string email)
        {
            this.name = name;
            this.email = email;
        }

        /// <summary>
        /// Uses the contact's primary email address, or an empty string when it has none; contact
        /// itself must not be null, because PrimaryEmail is read before any check.
        /// </summary>
        public DistributionMember(RenriVel.Storage.Application.Contact.ContactItem contact)
            : this(contact, contact.PrimaryEmail != null ? contact.PrimaryEmail.Email.Address : "")
        {
        }

        public DistributionMember(RenriVel.Storage.Application.Contact.ContactItem contact, string email)
        {
            this.contact = contact;
            this.name = contact.Caption;
            this.email = email;
        }

        /// <summary>
        /// Two members match when their emails are equal and either this member has no contact or
        /// both contacts are equal. For example, a name-only member equals a contact-linked member
        /// with the same email when compared from the name-only side.
        /// </summary>
        override public bool Equals(object obj)
        {
            DistributionMember dm = obj as DistributionMember;
            if (dm == null)
            {
                return false;
            }

            if (object.Equals(email, dm.Email))
            {
                if (contact == null)
                {
                    return true;
                }
                else if (object.Equals(contact, dm.contact))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Without a contact the hash comes from the email alone; otherwise the contact's hash is
        /// XORed in.
        /// </summary>
        public override int GetHashCode()
        {
            if (contact == null)
            {
                return email.GetHashCode();
            }
            else
            {
                return email.GetHashCode() ^ contact.GetHashCode();
            }
        }
    }
}
