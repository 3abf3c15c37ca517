/*
 * Orders ContactIM values by an ordinal comparison of their Purpose strings. A cached Comparer
 * instance negates that result and a cached Descending instance returns it unchanged.
 */
using System.Collections.Generic;

namespace RenriVel.Contact
{
    public class ContactIMComparer : IComparer<ContactIM>
    {
        private static ContactIMComparer comparer;
        private static ContactIMComparer descending;
        private readonly bool isDescending;

        protected ContactIMComparer(bool isDescending)
        {
            this.isDescending = isDescending;
        }

        public static ContactIMComparer Comparer
        {
            get { return comparer ?? (comparer = new ContactIMComparer(false)); }
        }

        public static ContactIMComparer Descending
        {
            get { return descending ?? (descending = new ContactIMComparer(true)); }
        }

        /// <summary>
        /// Descending passes the ordinal result through; the other instance flips its sign.
        /// </summary>
        public int Compare(ContactIM x, ContactIM y)
        {
            if (isDescending)
            {
                return CompareInternal(x, y);
            }
            else
            {
                return -CompareInternal(x, y);
            }
        }

        private static int CompareInternal(ContactIM x, ContactIM y)
        {
            // A null contact and a null purpose both become null here, and CompareOrdinal puts
            // null before any string.
            return string.CompareOrdinal(x?.Purpose, y?.Purpose);
        }
    }
}
