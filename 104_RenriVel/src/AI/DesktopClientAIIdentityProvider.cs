/*
 * Supplies the client AI identity string by asking the update manager's singleton for a personal
 * string, passing false.
 */
using RenriVel.Protocols.AI;
using RenriVel.Updates;

namespace RenriVel.AI;

internal sealed class DesktopClientAIIdentityProvider : IClientAIIdentityProvider
{
    public string GeneratePersonalString() =>
        UpdateManager.Instance.GeneratePersonalString(false);
}
