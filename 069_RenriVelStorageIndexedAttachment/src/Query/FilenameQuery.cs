/*
 * Matches text in the name field: phrase true requests an exact match, false a contains match.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class FilenameQuery : FieldQuery<string>
    {
        public FilenameQuery(string body, bool phrase) : base("name", body, phrase ? QueryMatchType.MatchExact :
            QueryMatchType.MatchContains)
        {
        }
    }
}
