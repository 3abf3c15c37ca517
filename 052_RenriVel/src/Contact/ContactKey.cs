/*
 * Holds one key entry of a contact: a purpose, a preference in 1..100, an optional media type, and
 * either an address URI or raw content bytes. Each constructor fills one of Address and Content
 * and leaves the other null. The With methods pick the constructor by checking Content, so a copy
 * keeps the same form. Setters are private, so values are set only through the constructors.
 */
using System;

namespace RenriVel.Contact
{
    public class ContactKey
    {
        #region Constructor

        /// <summary>
        /// MediaType is not checked and may be null; the same holds in the content constructor.
        /// </summary>
        public ContactKey(string purpose, int preference, string mediaType, Uri address)
        {
            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            // A preference outside 1..100 throws ArgumentOutOfRangeException after the null checks
            // have passed.
            if (preference < 1 || preference > 100)
            {
                throw new ArgumentOutOfRangeException("preference");
            }

            Purpose = purpose;
            Preference = preference;
            MediaType = mediaType;
            Address = address;
        }

        public ContactKey(string purpose, int preference, string mediaType, byte[] content)
        {
            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            if (preference < 1 || preference > 100)
            {
                throw new ArgumentOutOfRangeException("preference");
            }

            Purpose = purpose;
            Preference = preference;
            MediaType = mediaType;
            Content = content;
        }

        #endregion

        #region Properties

        public string Purpose { get; private set; }

        public int Preference { get; private set; }

        public string MediaType { get; private set; }

        public Uri Address { get; private set; }

        public byte[] Content { get; private set; }

        #endregion

        #region WithXXX

        public ContactKey WithPurpose(string purpose)
        {
            if (purpose == Purpose)
            {
                return this;
            }

            // Content being set means the byte form; otherwise Address is non-null and the URI
            // form is rebuilt. A null purpose throws from the constructor.
            if (Content != null)
            {
                return new ContactKey(purpose, Preference, MediaType, Content);
            }
            else
            {
                return new ContactKey(purpose, Preference, MediaType, Address);
            }
        }

        public ContactKey WithPreference(int preference)
        {
            if (preference == Preference)
            {
                return this;
            }

            // Takes the same branch as WithPurpose, so an out-of-range preference throws from
            // whichever constructor is chosen.
            if (Content != null)
            {
                return new ContactKey(Purpose, preference, MediaType, Content);
            }
            else
            {
                return new ContactKey(Purpose, preference, MediaType, Address);
            }
        }

        #endregion

        #region Equals

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            ContactKey k = obj as ContactKey;
            if (k == null)
            {
                return false;
            }

            // Content goes through object.Equals, which compares arrays by reference: keys built
            // from two arrays with the same bytes are unequal, while a With copy shares the array
            // and stays equal on content.
            return Equals(Content, k.Content) &&
                Equals(Address, k.Address) &&
                Equals(MediaType, k.MediaType) &&
                Purpose == k.Purpose &&
                Preference == k.Preference;
        }

        #endregion

        #region GetHashCode

        /// <summary>
        /// Equal keys have equal purposes, so hashing the purpose alone keeps the Equals contract.
        /// </summary>
        public override int GetHashCode()
        {
            return Purpose.GetHashCode();
        }

        #endregion
    }
}
