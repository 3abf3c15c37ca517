/*
 * Date queries on the parentItemDate field, all built through the DateQuery base.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class ParentItemDateQuery : DateQuery
    {
        /// <summary>
        /// Builds a query from a single date.
        /// </summary>
        public ParentItemDateQuery(DateTime dateTime) : base("parentItemDate", dateTime)
        {
        }

        /// <summary>
        /// Builds a query from a min and max date.
        /// </summary>
        public ParentItemDateQuery(DateTime min, DateTime max) : base("parentItemDate", min, max)
        {
        }

        /// <summary>
        /// Like the min and max form, but also passes an explicit inclusive flag to the base.
        /// </summary>
        public ParentItemDateQuery(DateTime min, DateTime max, bool inclusive) : base("parentItemDate", min,
            max, inclusive)
        {
        }
    }
}
