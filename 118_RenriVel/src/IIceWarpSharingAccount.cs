/*
 * Attempts to add a shared account by email, with cancellation.
 */
using RenriVel.Collections;

namespace RenriVel;

public interface IIceWarpSharingAccount
{
    void TryAddSharedAccount(string email, CancellationToken cancellationToken);
}
