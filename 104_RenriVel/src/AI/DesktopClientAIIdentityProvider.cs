using RenriVel.Protocols.AI;
using RenriVel.Updates;

namespace RenriVel.AI;

internal sealed class DesktopClientAIIdentityProvider : IClientAIIdentityProvider
{
    /// <summary>
    /// Both flags are passed as false.
    /// </summary>
    public string GeneratePersonalString() =>
        UpdateManager.Instance.GeneratePersonalString(false, false);
}
