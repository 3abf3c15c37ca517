/*
 * Defines how a packaged startup task's state is read, enabled or disabled asynchronously; each
 * call returns the resulting state rather than a success flag.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Licensing.MicrosoftStore
{
    internal interface IPackagedStartupTaskRegistration
    {
        Task<PackagedStartupTaskState> GetStateAsync(CancellationToken cancellationToken);
        Task<PackagedStartupTaskState> RequestEnableAsync(CancellationToken cancellationToken);
        Task<PackagedStartupTaskState> DisableAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Every member has an explicit number, so reordering members does not change cast or stored
    /// values.
    /// </summary>
    internal enum PackagedStartupTaskState
    {
        Disabled = 0,
        DisabledByUser = 1,
        Enabled = 2,
        DisabledByPolicy = 3,
        EnabledByPolicy = 4,
        Unknown = 5,
    }
}
