/*
 * Cursor-paged chat message search within a channel, plus clearing of the search cache, which
 * reports a bool.
 */
using RenriVel.IM;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts;

public interface IChatAccountWithSearch : IIMAccount
{
    Task<ChatPage> SearchMessages(string query, string nextPageCursor, Contact.ContactIM currentChannel, CancellationToken cancellationToken);

    bool RemoveSearchCache();
}
