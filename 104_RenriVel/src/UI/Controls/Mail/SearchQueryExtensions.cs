using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Reading the search terms of a combined query, for highlighting them in the mail lists.
    /// </summary>
    public static class SearchQueryExtensions
    {
        /// <summary>
        /// The <typeparamref name="TQuery"/> terms of the query, also in its nested combined queries;
        /// null when it holds none.
        /// </summary>
        public static IEnumerable<TQuery>? GetValueFromSearchConditionQuery<TQuery>(this BooleanQuery query) where TQuery : QueryCondition
        {
            var found = new List<TQuery>();
            Collect(query, found);
            return found.Count > 0 ? found : null;
        }

        private static void Collect<TQuery>(BooleanQuery query, List<TQuery> found) where TQuery : QueryCondition
        {
            foreach (var condition in query.Conditions)
            {
                if (condition is TQuery term)
                    found.Add(term);
                else if (condition is BooleanQuery nested)
                    Collect(nested, found);
            }
        }
    }
}
