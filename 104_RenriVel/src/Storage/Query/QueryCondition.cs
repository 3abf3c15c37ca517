using System;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Base class for any query condition.
    /// </summary>
    [Serializable]
    public abstract class QueryCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryCondition"/> class.
        /// </summary>
        protected QueryCondition()
        {

        }
    }
}
