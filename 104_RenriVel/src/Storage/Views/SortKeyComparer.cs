using System;
using System.Collections.Generic;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Views
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A sort key pairs the per-field key values with a tie-breaking Value. For a virtual view the
    /// Value is the item's Oid.
    /// </summary>
    public struct SortKey
    {
        private IComparable value;

        private IComparable[] keys;

        /// <summary>
        /// Constructor for a SortKey pair
        /// </summary>
        /// <param name="value"></param>
        /// <param name="keys"></param>
        public SortKey(IComparable value, IComparable[] keys)
        {
            this.value = value;
            this.keys = keys;
        }

        public IComparable Value
        {
            get { return this.value; }
        }

        public ulong Oid
        {
            // This cast is valid only for keys whose Value is a boxed ulong, as in virtual views.
            get { return (ulong)this.value; }
        }

        public IComparable[] Keys
        {
            get { return this.keys; }
        }
    }

    class SortKeyComparer : Comparer<SortKey>
    {
        private SortField[] sortFields;
        private readonly bool reverseNullComparision;

        public SortKeyComparer(params SortField[] sortFields)
        {
            this.sortFields = sortFields;
        }

        /// <summary>
        /// With reverseNullComparision, null Values sort before non-null ones.
        /// </summary>
        public SortKeyComparer(bool reverseNullComparision, params SortField[] sortFields) : this(sortFields)
        {
            this.reverseNullComparision = reverseNullComparision;
        }

        /// <summary>
        /// Compare function for comparing the sort key pairs.
        /// </summary>
        /// <param name="x">The first sort key to compare</param>
        /// <param name="y">The second sort key to compare</param>
        /// <returns>0 if the sort keys are equal, otherwise less than zero
        /// if x is less than y and greater than zero if x is greater then y.</returns>
        public override int Compare(SortKey x, SortKey y)
        {
            int rc;

            for (int i = 0; i < sortFields.Length; ++i)
            {
                SortField sortField = sortFields[i];
                SortFieldCallback callback;

                IComparable xKey, yKey;

                // A localization callback maps a raw key to its displayed form before comparison,
                // so sorting follows what the user sees.
                if ((callback = sortField.LocalizationCallback) != null)
                {
                    xKey = callback(x.Keys[i]);
                    yKey = callback(y.Keys[i]);
                }
                else
                {
                    xKey = x.Keys[i];
                    yKey = y.Keys[i];
                }

                // Strings compare case-insensitively, so "abc" and "ABC" tie and fall through to
                // the next field.
                if (xKey is string)
                {
                    rc = String.Compare(xKey as string, yKey as string, true);
                }
                else
                {
                    rc = xKey.CompareTo(yKey);
                }

                if (rc != 0)
                {
                    if (sortField.Sort == SortField.SortOrder.Descending)
                    {
                        return -rc;
                    }
                    return rc;
                }
            }

            // When all fields tie, Value breaks the tie so the order is deterministic. Null Values
            // sort after non-null ones, or before them with reverseNullComparision; for example,
            // (null, 5) returns 1.
            if (x.Value == null)
            {
                if (y.Value != null)
                {
                    return reverseNullComparision ? -1 : 1;
                }
                return 0;
            }

            if (y.Value == null)
            {
                return reverseNullComparision ? 1 : -1;
            }

            return x.Value.CompareTo(y.Value);
        }

        /// <summary>
        /// Sort comparison function that is used to compare sort keys.
        /// </summary>
        /// <param name="x">The first sort key to compare.</param>
        /// <param name="y">The second sort key to compare.</param>
        /// <returns>Zero if both keys are equal, less than zero if
        /// x is less than y, otherwise greater then zero if x is great than
        /// y based on the first comparison.</returns>
        public int ComparePrimary(SortKey x, SortKey y)
        {
            // Only the first field is compared, with its direction applied. With no sort fields,
            // all keys compare equal.
            if (sortFields.Length > 0)
            {
                int rc;
                SortField sortField = sortFields[0];

                SortFieldCallback callback = sortField.LocalizationCallback;
                IComparable xKey = (callback != null) ? callback(x.Keys[0]) : x.Keys[0];
                IComparable yKey = (callback != null) ? callback(y.Keys[0]) : y.Keys[0];

                if (xKey is string)
                {
                    rc = String.Compare((xKey as string), (yKey as string), true);
                }
                else
                {
                    rc = xKey.CompareTo(yKey);
                }

                if (sortField.Sort != SortField.SortOrder.Descending)
                {
                    return rc;
                }
                return -rc;
            }

            return 0;
        }

        /// <summary>
        /// Function to compare only the values stored in the sort key
        /// without taking into account that the sorting may be in
        /// descending order.
        /// </summary>
        /// <param name="xValue">The first value to compare.</param>
        /// <param name="yValue">The second value to compare.</param>
        /// <returns>Zero if the values are equal, less than zero if
        /// xValue is less than yValue, other greater than zero if
        /// xValue is greater than yValue</returns>
        public int ComparePrimaryValuesIgnoreOrder(IComparable xValue, IComparable yValue)
        {
            // This assumes at least one sort field and ignores Descending, so callers apply the
            // direction themselves.
            SortField sortField = sortFields[0];

            SortFieldCallback callback = sortField.LocalizationCallback;
            if (callback != null)
            {
                xValue = callback(xValue);
                yValue = callback(yValue);
            }

            if (xValue is string)
            {
                return String.Compare((xValue as string), (yValue as string), true);
            }

            return xValue.CompareTo(yValue);
        }
    }
}
