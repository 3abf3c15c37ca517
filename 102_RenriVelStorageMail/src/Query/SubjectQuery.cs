/*
 * String condition on subject: an exact match when phrase is true, and otherwise a match on
 * whether it contains the given text.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class SubjectQuery : StringFieldQuery
    {
        public SubjectQuery(string subject, bool phrase) : base("subject", subject, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
