/*
 * Matches records whose conversationOid field equals any of the given numeric ids.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

internal class ConversationOidQuery : ListQuery<ulong>
{
    public ConversationOidQuery(IReadOnlyCollection<ulong> conversationOids) :
        base("conversationOid", conversationOids)
    {

    }
}
