/*
 * Query matching items whose conversationId field length is not 36.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Imap
{
    internal class RegularLengthConversationIdQuery : FieldLengthQuery
    {
        public RegularLengthConversationIdQuery()
            : base("conversationId", 36, QueryMatchType.NotEqualTo)
        {
        }
    }
}
