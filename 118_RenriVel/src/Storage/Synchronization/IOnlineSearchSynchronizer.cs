/*
 * Server-side search returning up to limit items across the given folders for one query condition,
 * awaitable and cancellable.
 */
using RenriVel.Storage.Application;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Synchronization;

public interface IOnlineSearchSynchronizer<TItem> {
    Task<IReadOnlyList<TItem>> SearchForItemsAsync(IReadOnlyList<Folder> folders, QueryCondition condition, int limit, CancellationToken cancellationToken);
}
