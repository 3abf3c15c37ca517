/*
 * Orders ContactEmail values by preference, then by a priority given to the purpose's group, then
 * by purpose text with digit runs compared as numbers. CompareInternal computes that order, and
 * the public Compare only chooses its sign: the Comparer instance returns the negated result and
 * Descending returns it unchanged. Both instances are created on first access and cached in static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.Contact
{
    public class ContactEmailComparer : IComparer<ContactEmail>
    {
        /// <summary>
        /// Invariant culture, so the order of purposes does not shift with the current culture.
        /// </summary>
        private static readonly CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
        private static ContactEmailComparer comparer;
        private static ContactEmailComparer descending;
        private readonly bool isDescending;

        protected ContactEmailComparer(bool isDescending)
        {
            this.isDescending = isDescending;
        }

        public static ContactEmailComparer Comparer
        {
            get { return comparer ?? (comparer = new ContactEmailComparer(false)); }
        }

        public static ContactEmailComparer Descending
        {
            get { return descending ?? (descending = new ContactEmailComparer(true)); }
        }

        /// <summary>
        /// For example, if CompareInternal(x, y) is -1, Comparer returns 1 and Descending returns
        /// -1.
        /// </summary>
        public int Compare(ContactEmail x, ContactEmail y)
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

        /// <summary>
        /// Equal references give 0 before any property is read, and null sorts below any instance.
        /// </summary>
        private static int CompareInternal(ContactEmail x, ContactEmail y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // A lower preference value sorts first here: 10 against 50 gives -1.
            if (x.Preference != y.Preference)
            {
                if (x.Preference < y.Preference)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            string gx = GetGroup(x.Purpose);
            string gy = GetGroup(y.Purpose);

            // The operands are swapped so that a higher group priority gives a negative result:
            // purpose "WORK_2" (group WORK, priority 2) against "HOME" (priority 1) gives 1 - 2 =
            // -1.
            int gxp = GetGroupPriority(gy) - GetGroupPriority(gx);
            if (gxp != 0)
            {
                return gxp;
            }

            // On these platforms the culture comparison is used as is, without the digit-run
            // splitting below.
            if (OperatingSystem.IsIOS() || OperatingSystem.IsTvOS() || OperatingSystem.IsMacCatalyst())
            {
                return compareInfo.Compare(x.Purpose, y.Purpose);
            }

            return CompareNumericOrdering(compareInfo, x.Purpose, y.Purpose);
        }

        /// <summary>
        /// The culture comparison with runs of digits compared by their numeric value (net48 has no
        /// CompareOptions.NumericOrdering).
        /// </summary>
        private static int CompareNumericOrdering(CompareInfo compareInfo, string x, string y)
        {
            if (x == null || y == null)
            {
                return compareInfo.Compare(x, y);
            }

            // The capturing group makes Split keep the digit runs, so they always sit at odd
            // indices, even when the text starts with a digit and index 0 is an empty string.
            string[] xRuns = System.Text.RegularExpressions.Regex.Split(x, "([0-9]+)");
            string[] yRuns = System.Text.RegularExpressions.Regex.Split(y, "([0-9]+)");
            for (int i = 0; i < xRuns.Length && i < yRuns.Length; i++)
            {
                int result;
                if (i % 2 == 1)
                {
                    // Odd runs are the digit runs: fewer significant digits is the smaller number.
                    string xDigits = xRuns[i].TrimStart('0'), yDigits = yRuns[i].TrimStart('0');
                    // After trimming zeros, a longer run is the larger number and equal lengths
                    // compare by character: "a10" against "a9" gives runs "10" and "9", lengths 2
                    // and 1, so the result is 1; "007" and "7" both become "7" and tie.
                    result = xDigits.Length != yDigits.Length ? xDigits.Length - yDigits.Length : string.CompareOrdinal(xDigits, yDigits);
                }
                else
                {
                    result = compareInfo.Compare(xRuns[i], yRuns[i]);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            // Every shared run tied, so the text with more runs sorts later.
            return xRuns.Length - yRuns.Length;
        }

        /// <summary>
        /// Matching is case-sensitive, and any other group scores 0, below HOME.
        /// </summary>
        protected static int GetGroupPriority(string group)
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

        /// <summary>
        /// Cuts at the last underscore: "WORK_2" gives "WORK", "A_B_C" gives "A_B", and a purpose
        /// with no underscore is returned whole. Purpose is never null here because the
        /// ContactEmail constructor rejects null.
        /// </summary>
        protected static string GetGroup(string purpose)
        {
            int i = purpose.LastIndexOf('_');
            if (i != -1)
            {
                purpose = purpose.Substring(0, i);
            }

            return purpose;
        }
    }
}
