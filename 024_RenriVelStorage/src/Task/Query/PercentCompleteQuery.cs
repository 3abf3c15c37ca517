/*
 * Matches the "percentComplete" column; the uint argument is widened to ulong for
 * FieldQuery<ulong>.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Task.Query
{
    public class PercentCompleteQuery : FieldQuery<ulong>
    {
        public PercentCompleteQuery(uint percentComplete) : base("percentComplete", percentComplete)
        {
        }
    }
}
