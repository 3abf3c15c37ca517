/*
 * Matches text in the content field: phrase true requests an exact match, false a contains match.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class ContentQuery : FieldQuery<string>
    {
        public ContentQuery(string body, bool phrase) : base("content", body, phrase ? QueryMatchType.MatchExact : 
            QueryMatchType.MatchContains)
        {
        }
    }
}
