/*
 * Typed handler for one command type; the in modifier lets a handler of a base command stand in
 * for derived commands.
 */
using RenriVel.Logging;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.CommandPalette
{
    public interface IApplicationCommandHandler<in TCommand> where TCommand : IApplicationCommand
    {
        Task HandleAsync(TCommand command, CancellationToken cancellationToken);
    }
}
