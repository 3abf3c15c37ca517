using System.Collections.Generic;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Searches for items that have attendees
    /// </summary>
    public class HasAttendeesQuery() : QueryCondition
    {
        /// <summary>
        /// Only names the attendees property as used; the matching rule comes from the
        /// QueryCondition base.
        /// </summary>
        protected override IEnumerable<string> GetUsedPropertyNames()
        {
            yield return "attendees";
        }
    }
}
