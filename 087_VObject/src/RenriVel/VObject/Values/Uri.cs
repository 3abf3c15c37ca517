/*
 * URI value that always keeps the text form and, when the text parses, the System.Uri form too;
 * equality and hashing use only the text.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class Uri
        : Value
    {
        readonly string value;
        readonly System.Uri address;

        public Uri(System.Uri address)
        {
            if (address == null) { throw new ArgumentNullException(nameof(address)); }
            // OriginalString keeps the text as the caller wrote it rather than a normalized form.
            value = address.OriginalString;
            this.address = address;
        }

        public Uri(string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            this.value = value;
            // When parsing fails, TryCreate sets address to null, so IsValid is false while Value
            // still holds the text.
            System.Uri.TryCreate(value, UriKindEx.RelativeOrAbsolute, out address);
        }
        
        public string Value { get { return value; } }

        public System.Uri Address { get { return address; } }

        public bool IsValid => address != null;

        #region Overrides

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Uri rhs = obj as Uri;
            return rhs != null && Equals(rhs.value, value);
        }
        #endregion
    }
}
