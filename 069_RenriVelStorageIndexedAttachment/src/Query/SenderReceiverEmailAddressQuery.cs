/*
 * Matches text in the senderReceiverEmailAddress field: phrase true requests an exact match, false
 * a contains match.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class SenderReceiverEmailAddressQuery : FieldQuery<string>
    {
        public SenderReceiverEmailAddressQuery(string body, bool phrase) : base("senderReceiverEmailAddress",
            body, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
