/*
 * Holds one homepage entry of a contact as an immutable value: a URL string, a purpose and a
 * description, each of which the constructor requires to be non-null. Equality compares all three
 * as strings, while the hash uses the URL alone.
 */
using System;

namespace RenriVel.Contact
{
    public sealed class ContactHomepage
    {
        private readonly string url;
        private readonly string purpose;
        private readonly string description;

        public ContactHomepage(string url, string purpose, string description)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }

            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            this.url = url;
            this.purpose = purpose;
            this.description = description;
        }

        public string Url
        {
            get { return url; }
        }

        public string Purpose
        {
            get { return purpose; }
        }

        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Url cannot be null after construction, so this is true only for an empty URL string.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(Url);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            ContactHomepage h = obj as ContactHomepage;
            if (h == null)
            {
                return false;
            }

            return Url == h.Url &&
                Purpose == h.Purpose &&
                Description == h.Description;
        }

        /// <summary>
        /// Equal instances have equal Url strings, so hashing the URL alone keeps the Equals
        /// contract.
        /// </summary>
        public override int GetHashCode()
        {
            return Url.GetHashCode();
        }
    }
}
