/*
 * Contract for a disposable command queue. Commands are added with an optional priority and
 * in-place flag, and background commands can be moved up or down. The queue exposes its culture,
 * disposal state, an idle event and an unhandled-exception event.
 */
using System;
using System.Globalization;
using System.Threading;

namespace RenriVel.Commands
{
    public interface ISynchronizationQueue : IDisposable
    {
        bool CanRunInPlace { get; }
        bool IsDisposing { get; }
        bool IsDisposed { get; }
        CultureInfo Culture { get; set; }

        event Func<WaitHandle[], int> Idle;
        event EventHandler<CommandExceptionEventArgs> UnhandledException;

        void AddCommand(Command command);
        void AddCommand(Command command, OperationPriority priority, bool? runInPlace = null);
        bool PrioritizeBackgroundCommand(Command command);
        bool DeprioritizeBackgroundCommand(Command command);
        IDisposable RunInPlace();
    }
}
