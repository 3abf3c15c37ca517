using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// A query condition that matches all items; 1 == 1
    /// </summary>
    [Serializable]
    public class TrueQuery : QueryCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrueQuery"/> class.
        /// </summary>
        public TrueQuery()
        {
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // A fixed value, because every TrueQuery equals every other one and equal objects must
            // share a hash code.
            return 1799342478;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">The <paramref name="obj"/> parameter is null.</exception>
        public override bool Equals(object obj)
        {
            TrueQuery that = obj as TrueQuery;
            // Any two TrueQuery instances are equal; objects of other types fall back to reference
            // equality.
            if (that == null) return base.Equals(obj);
            return true;
        }
    }
}
