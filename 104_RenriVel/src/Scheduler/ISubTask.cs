/*
 * A sub task is set up with a cancellation token and a completion callback; Finish returns further
 * sub tasks, and WaitOnCancel is a flag.
 */
using RenriVel.Commands;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RenriVel.Scheduler
{
    public interface ISubTask
    {
        string Name { get; }
        bool WaitOnCancel { get; }
        void Init(CancellationToken token, Action<CompletionEventArgs> completed);
        IEnumerable<ISubTask> Finish();
    }
}
