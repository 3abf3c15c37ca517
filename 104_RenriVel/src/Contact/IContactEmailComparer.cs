/*
 * Orders IContactEmail entries by primary flag, then by a priority group taken from the Purpose
 * text, then by the full Purpose string. Two shared instances are created on first use and reused.
 * Compare flips the sign of CompareInternal for Ascending, so Comparer puts primary and
 * higher-priority entries after the others, while Descending puts them first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.Contact
{
    internal class IContactEmailComparer : IComparer<IContactEmail>
    {
        static IContactEmailComparer comparer;
        static IContactEmailComparer descending;
        SortOrder order;

        /// <summary>
        /// Protected, so outside subclasses the two static properties are the only way to get an
        /// instance; a subclass passing SortOrder.None makes Compare throw.
        /// </summary>
        protected IContactEmailComparer(SortOrder order)
        {
            this.order = order;
        }

        public static IContactEmailComparer Comparer
        {
            get
            {
                if (comparer == null)
                {
                    comparer = new IContactEmailComparer(SortOrder.Ascending);
                }
                return comparer;
            }
        }

        public static IContactEmailComparer Descending
        {
            get
            {
                if (descending == null)
                {
                    descending = new IContactEmailComparer(SortOrder.Descending);
                }
                return descending;
            }
        }

        public int Compare(IContactEmail x, IContactEmail y)
        {
            switch (this.order)
            {
                case SortOrder.Ascending:
                    return -CompareInternal(x, y);
                case SortOrder.Descending:
                    return CompareInternal(x, y);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A negative result means x comes first in this raw order. A primary address beats a
        /// non-primary one before Purpose is looked at.
        /// </summary>
        static int CompareInternal(IContactEmail x, IContactEmail y)
        {
            if (x.IsPrimary != y.IsPrimary)
            {
                if (!x.IsPrimary) return 1;
                return -1;
            }
            string group1 = getGroup(x.Purpose);
            string group2 = getGroup(y.Purpose);
            // Subtracts x's priority from y's, so the higher priority gives a negative result:
            // EMAIL (3) against HOME (1) gives 1 - 3 = -2, putting x first.
            int groupCompare = getGroupPriority(group2) - getGroupPriority(group1);
            if (groupCompare != 0)
            {
                return groupCompare;
            }
            else
            {
                return string.Compare(x.Purpose, y.Purpose);
            }
        }

        protected static int getGroupPriority(string group)
        {
            switch (group)
            {
                case "EMAIL":
                    return 3;
                case "WORK":
                    return 2;
                case "HOME":
                    return 1;
                default:
                    return 0;
            }
        }

        protected static string getGroup(string purpose)
        {
            // Cuts at the last underscore, so "WORK_2" becomes "WORK"; a purpose with no
            // underscore is used whole, and unknown groups get priority 0.
            int indexOfThird = purpose.LastIndexOf('_');
            if (indexOfThird != -1)
            {
                purpose = purpose.Substring(0, indexOfThird);
            }
            return purpose;
        }

    }
}
