/*
 * Holds a non-null System.Uri as an immutable calendar address Value, with equality and hashing
 * taken from the wrapped Uri.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class CalAddress : Value
    {
        private readonly System.Uri value;

        public CalAddress(System.Uri value)
        {
            // Null is rejected here, so Address, Equals and GetHashCode never see a null value.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.value = value;
        }

        public virtual System.Uri Address
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var address = obj as CalAddress;
            // Uses System.Uri's == operator, which compares the two URIs by value rather than by
            // reference.
            return address != null && address.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
