/*
 * Holds one e-mail entry of a contact as an immutable value: a validated address, a purpose label,
 * a description and a preference between 1 and 100. The With methods build changed copies through
 * the four-argument constructor, so every copy passes the same null and range checks.
 * ContactEmailComparer orders instances by preference, then purpose group, then purpose text.
 */
using System;
using RenriVel.Mail;

namespace RenriVel.Contact
{
    public sealed class ContactEmail
    {
        private readonly MailAddress email;
        private readonly string purpose;
        private readonly string description;
        /// <summary>
        /// Kept within 1..100 by the constructor; the three-argument constructor supplies 100.
        /// </summary>
        private readonly int preference;

        public ContactEmail(MailAddress email, string purpose, string description, int preference)
        {
            if (email == null)
            {
                throw new ArgumentNullException("email");
            }

            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            if (preference < 1 || preference > 100)
            {
                throw new ArgumentOutOfRangeException("preference");
            }

            this.email = email;
            this.purpose = purpose;
            this.description = description;
            this.preference = preference;
        }

        /// <summary>
        /// Uses the top of the allowed preference range as the default.
        /// </summary>
        public ContactEmail(MailAddress email, string purpose, string description)
            : this(email, purpose, description, 100)
        { }

        public MailAddress Email
        {
            get { return email; }
        }

        public string Purpose
        {
            get { return purpose; }
        }

        public string Description
        {
            get { return description; }
        }

        public int Preference
        {
            get { return preference; }
        }

        /// <summary>
        /// An unchanged purpose (string equality) gives back this same instance; otherwise a copy
        /// is made, and a null purpose throws ArgumentNullException from the constructor.
        /// </summary>
        public ContactEmail WithPurpose(string purpose)
        {
            if (purpose == this.purpose)
            {
                return this;
            }

            return new ContactEmail(Email, purpose, Description, Preference);
        }

        public ContactEmail WithPreference(int preference)
        {
            if (preference == Preference)
            {
                return this;
            }

            return new ContactEmail(Email, Purpose, Description, preference);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            ContactEmail e = obj as ContactEmail;
            if (e == null)
            {
                return false;
            }

            // Email goes through object.Equals, which calls the address's own Equals; the strings
            // compare by value.
            return Equals(Email, e.Email) &&
                Purpose == e.Purpose &&
                Description == e.Description &&
                Preference == e.Preference;
        }

        /// <summary>
        /// Only Email feeds the hash, so instances that differ only in purpose, description or
        /// preference share one hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Email.GetHashCode();
        }
    }
}
