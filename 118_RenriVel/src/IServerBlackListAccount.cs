/*
 * Server-side block and allow lists. Each list has a capability flag and cancellable async calls
 * that get or set it as a list of strings; the set call returns a string.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using System.Collections.Generic;

namespace RenriVel;

public interface IServerBlackListAccount : IAccount
{
    bool CanSynchronizeBlackList { get; }
    Task<List<string>> GetBlackListAsync(CancellationToken cancellationToken);
    Task<string> SetBlackListAsync(List<string> list, CancellationToken cancellationToken);

    bool CanSynchronizeWhiteList { get; }
    Task<List<string>> GetWhiteListAsync(CancellationToken cancellationToken);
    Task<string> SetWhiteListAsync(List<string> list, CancellationToken cancellationToken);
}
