/*
 * Holds one member of a contact group as an immutable value: an address URI, an optional e-mail
 * and a required common name. When no e-mail is given and the address is a mailto URI, the
 * constructor fills the e-mail from it.
 */
using System;

namespace RenriVel.Contact
{
    public sealed class ContactMember
    {
        private readonly Uri address;
        private readonly string email;
        private readonly string commonName;

        public ContactMember(Uri address, string email, string commonName)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (commonName == null)
            {
                throw new ArgumentNullException("commonName");
            }

            if (email == null)
            {
                if (address.IsAbsoluteUri && address.Scheme == "mailto")
                {
                    // Uri.Scheme is lower-case whatever the input, so "MAILTO:" also matches;
                    // Substring(7) drops the seven-character scheme and colon from the original
                    // text.
                    email = address.OriginalString.Substring(7);
                }
            }

            this.address = address;
            this.commonName = commonName;
            this.email = email;
        }

        public Uri Address
        {
            get { return address; }
        }

        public string Email
        {
            get { return email; }
        }

        public string CommonName
        {
            get { return commonName; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            ContactMember m = obj as ContactMember;
            if (m == null)
            {
                return false;
            }

            // Addresses compare by their original text, so two URIs that differ only in letter
            // case or escaping are unequal.
            return address.OriginalString.Equals(m.Address.OriginalString) &&
                Equals(Email, m.Email) &&
                Equals(CommonName, m.CommonName);
        }

        public override int GetHashCode()
        {
            return address.OriginalString.GetHashCode();
        }
    }
}
