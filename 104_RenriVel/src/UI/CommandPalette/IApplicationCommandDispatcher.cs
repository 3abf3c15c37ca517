/*
 * Pairs the command Type a dispatcher serves with an asynchronous, cancellable execute method that
 * takes the non-generic command interface.
 */
using RenriVel.Commands;
using RenriVel.Logging;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    public interface IApplicationCommandDispatcher
    {
        Type CommandType { get; }
        Task ExecuteAsync(IApplicationCommand command, CancellationToken cancellationToken);
    }
}
