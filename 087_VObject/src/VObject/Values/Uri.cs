/*
 * URI value that keeps the original text and, when that text parses, the System.Uri built from it.
 * Text that cannot be parsed is still kept, with Address null and IsValid false. Equality and
 * hashing use only the text.
 */
using System;
using Utility;

namespace VObject.Values
{
    public class Uri : Value
    {
        private readonly string value;
        private readonly System.Uri address;

        public Uri(System.Uri address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            // OriginalString keeps the text as written, so Value matches whatever created the
            // System.Uri.
            this.value = address.OriginalString;
            this.address = address;
        }

        public Uri(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.value = value;
            // When parsing fails, TryCreate sets address to null instead of throwing.
            System.Uri.TryCreate(value, UriKindEx.RelativeOrAbsolute, out this.address);
        }

        public string Value
        {
            get
            {
                return value;
            }
        }

        public System.Uri Address
        {
            get
            {
                return address;
            }
        }

        public bool IsValid
        {
            get
            {
                return address != null;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var uri = obj as Uri;
            // Compares the text, so two strings that name the same resource but differ in spelling
            // or case are unequal.
            return uri != null && Equals(uri.value, value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
