/*
 * Matches text in the parentItemSubject field: phrase true requests an exact match, false a
 * contains match.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class ItemSubjectQuery : FieldQuery<string>
    {
        public ItemSubjectQuery(string body, bool phrase) : base("parentItemSubject", body,
            phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
