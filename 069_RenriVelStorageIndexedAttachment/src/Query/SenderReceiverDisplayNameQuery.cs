/*
 * Matches text in the senderReceiverDisplayName field: phrase true requests an exact match, false
 * a contains match.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class SenderReceiverDisplayNameQuery : FieldQuery<string>
    {
        public SenderReceiverDisplayNameQuery(string body, bool phrase) : base("senderReceiverDisplayName",
            body, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
