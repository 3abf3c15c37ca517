/*
 * Executes any application command asynchronously; the cancellation token is optional.
 */
using LiteDB;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.CommandPalette
{
    public interface ICommandPaletteMediator
    {
        Task ExecuteAsync(IApplicationCommand command, CancellationToken cancellationToken = default);
    }
}
