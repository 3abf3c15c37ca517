/*
 * Chooses one dispatcher for each command from the list copied at construction, and passes it the
 * command and the cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// Routes a command to the dispatcher registered for its type (the most derived one that
    /// accepts it).
    /// </summary>
    public class CommandPaletteMediator : ICommandPaletteMediator
    {
        private readonly IReadOnlyList<IApplicationCommandDispatcher> dispatchers;

        public CommandPaletteMediator(IEnumerable<IApplicationCommandDispatcher> dispatchers)
        {
            this.dispatchers = dispatchers.ToList();
        }

        public Task ExecuteAsync(IApplicationCommand command, CancellationToken cancellationToken = default)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            Type commandType = command.GetType();
            // Among dispatchers whose CommandType accepts the command, class types come before
            // interfaces, and the deepest class then wins. For a class B derived from A, a
            // dispatcher for B (depth 3, counting object) beats one for A (depth 2). Ties keep
            // list order.
            IApplicationCommandDispatcher dispatcher = dispatchers
                .Where(d => d.CommandType.IsAssignableFrom(commandType))
                .OrderBy(d => d.CommandType.IsInterface ? 1 : 0)
                .ThenByDescending(d => Depth(d.CommandType))
                .FirstOrDefault();
            if (dispatcher == null)
                throw new InvalidOperationException("No dispatcher is registered for the command " + commandType.Name + ".");

            return dispatcher.ExecuteAsync(command, cancellationToken);
        }

        /// <summary>
        /// Counts the type and each of its base classes up to object. An interface counts 1, as it
        /// has no base type.
        /// </summary>
        private static int Depth(Type type)
        {
            int depth = 0;
            for (Type t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }
    }
}
